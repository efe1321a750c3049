/*
 * Checks the daily puzzle, the daily gift, pause notifications, settings and the rate panel by
 * running the host on command scripts. Each test writes a PlayerPrefs.json built from Prefs and
 * Daily and runs it through Start. It then cuts snapshots from the printed text with After, which
 * takes what follows the last "> command" line up to the next one and gives an empty string when
 * nothing was printed, as for a hidden panel. Tests that check stored values pass their own data
 * directory and read it back with Saved.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;
using static Game;

public class DailyTests
{
    static readonly string Today = Day(0);

    static string Day(int offset)
    {
        // The invariant culture keeps the yyyy-MM-dd form whatever the machine's settings; Day(-1)
        // is yesterday.
        return DateTime.Now.AddDays(offset).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    // A returning player at puzzle index N, the daily puzzle announced, the daily gift last had on giftDay (-1: today; 0: never).
    static string Prefs(int index, string more = "", int giftDay = -1, int announced = 1)
    {
        // more is spliced in before the closing brace, so it must begin with a comma. giftDay -1
        // writes today's DayOfYear, so today's gift counts as already had; 0 matches no DayOfYear,
        // which starts at 1, so the gift is due. announced 0 leaves the daily announcement still
        // to show.
        return "{\"HighestPuzzleIndex\":" + index + ",\"CurrentPuzzleIndex\":" + index + ",\"DailyGiftPreviousDay\":" + (giftDay < 0 ? DateTime.Now.DayOfYear : giftDay)
            + ",\"isFirstTimeDictionaryInformPnael\":1,\"isTimeToOpenDailyInformPanel\":" + announced + more + "}";
    }

    // The daily puzzle of that day is the first one (SOKAK, KAS, KASK, KOK); a saved state: its found words, one stamp caught.
    static string Daily(string day, string found = null)
    {
        // Starts with a comma so it can be passed as Prefs' more; with found, the state is stored
        // under a key ending in the day, so Daily(Today, "0,1,2") restores three found words and
        // one caught stamp.
        return ",\"DailyPuzzleIndex\":0,\"DailyPuzzleDate\":\"" + day + "\"" + (found == null ? "" : ",\"DailyPuzzleState" + day
            + "\":1,\"DailyPuzzleIndexToSave\":0,\"DailyPuzzleWordIndexes\":\"" + found + "\",\"DailyPuzzleCathcedStampsCount\":1");
    }

    const string OpenDaily = "wait 3\nclick DailyPuzzleButtonInMainScreen\nwait 3\n", Play = "wait 3\nclick PlayButtonInMainScreen\nwait 2\n";

    static string Start(string prefs, string commands, string data = null)
    {
        // Prefs are written before the run because the host reads them at start; a caller that
        // reads Saved afterwards passes its own directory.
        data ??= NewData();
        SetPrefs(data, prefs);
        return Run(data, commands);
    }

    static string Trace(string letters)
    {
        return "drag LetterContainer/" + letters.Replace(" ", " LetterContainer/") + "\n";
    }

    static string Saved(string data)
    {
        // The host writes a space after each colon, so checks on this file match "key": value
        // rather than the compact form Prefs writes.
        return File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"));
    }

    [Fact]
    public void DailyPuzzleFirstShownBlocksTheWelcomeScreenUntilItIsPlayed()
    {
        // With announced 0 the welcome screen is held: Play is off until the daily puzzle has been
        // opened, and Escape there must not send the app to the background.
        string output = Start(Prefs(4, Daily(Today), -1, 0), "wait 3\nshow WellcomeScreen\nkey Escape\nclick DailyPuzzleButtonInMainScreen\nwait 3\nshow glg\n"
            + "show DailyPuzzlesliderContainer\nclick BackButton\nwait 3\nshow welcomepanel\n");
        string blocked = After(output, "show WellcomeScreen");
        Assert.Contains("PlayButtonInMainScreen \"OYNA\" [button off]", blocked);
        Assert.Contains("DailyPuzzleButtonInMainScreen \"GÜNLÜK BULMACA\" [button]", blocked);
        Assert.Contains("GÜNLÜK BULMACA AÇILDI", blocked);
        Assert.DoesNotContain("moveTaskToBack", output);
        // The stamp marks its cell with *, so the * is removed before matching the closed rows and
        // is checked on its own on the next line.
        Assert.Matches(@"^glg\n  \| _ _ _ _ _ \|\n  \| \. \. _ \. \. \|", After(output, "show glg").Replace("*", ""));
        Assert.Contains("*", After(output, "show glg"));
        Assert.Contains("StampCountText \"0/4\"", After(output, "show DailyPuzzlesliderContainer"));
        Assert.Contains("PlayButtonInMainScreen \"OYNA\" [button]", After(output, "show welcomepanel"));
        Assert.DoesNotContain("BlockPanel", After(output, "show welcomepanel"));
    }

    [Fact]
    public void ComingBackRestoresTheDailyPuzzleTheStampsWordCatchesItTheFinishShowsTheCalendar()
    {
        // Calendar cells are named Day plus the day of the month, e.g. Day7 on the 7th.
        string day = "Day" + DateTime.Now.Day;
        // KOK is the only word left, so tracing it finishes the puzzle and catches a second stamp;
        // the finish then reports two stars, as many as the stamps caught.
        string output = Start(Prefs(4, Daily(Today, "0,1,2")), OpenDaily + "show glg\nshow DailyPuzzlesliderContainer\n"
            + Trace("K O K2") + "wait 2\nshow TopBar/DailyPuzzlesliderContainer\nwait 8\nshow DailyPuzzleInfoText\ninspect " + day + " GainedStar\n"
            + "inspect " + day + " isplayed\ninspect " + day + " NowDayofMonth\nclick DailyPuzzleFinishCloseButton\nwait 3\n"
            + "click DailyPuzzleButtonInMainScreen\nwait 1\nshow BG/DailyPuzzleInfoText\n");
        Assert.Matches(@"\| S O K A K \|\n  \| \. \. A \. \. \|\n  \| K A S K \. \|\n(.|\n)*_\*", After(output, "show glg"));
        Assert.Contains("StampCountText \"1/4\"", After(output, "show DailyPuzzlesliderContainer"));
        Assert.Contains("StampCountText \"2/4\"", After(output, "show TopBar/DailyPuzzlesliderContainer"));
        Assert.Contains("ÇÖZÜLDÜ!\\n2 YILDIZ KAZANDIN", After(output, "show DailyPuzzleInfoText"));
        Assert.Equal("2\n", After(output, "inspect " + day + " GainedStar"));
        Assert.Equal("true\n", After(output, "inspect " + day + " isplayed"));
        Assert.Equal(DateTime.Now.Day + "\n", After(output, "inspect " + day + " NowDayofMonth"));
        Assert.Contains("ÇÖZÜLDÜ!", After(output, "show BG/DailyPuzzleInfoText"));
    }

    [Fact]
    public void AHintOnTheStampsCellOpensItAndPutsTheStampOnAnotherCell()
    {
        string output = Start(Prefs(4, Daily(Today)), OpenDaily + "click PickUpHintButton\nwait 1\ndown plane\nwait 2\n"
            + "show glg\nshow DailyPuzzlesliderContainer\nshow ShopButton\n");
        // One * and one open letter remain, so the hint opened the stamp's cell and moved the
        // stamp instead of catching it; 160 is the starting 200 less the hint's price.
        Assert.Single(Regex.Matches(After(output, "show glg"), @"\*"));
        Assert.Single(Regex.Matches(After(output, "show glg"), "[KOAS]"));
        Assert.Contains("StampCountText \"0/4\"", After(output, "show DailyPuzzlesliderContainer"));
        Assert.Contains("Text \"160\"", After(output, "show ShopButton"));
    }

    [Fact]
    public void AnotherDayGivesTheNextDailyPuzzleAndResetsTheSavedState()
    {
        string data = NewData();
        // The saved date is yesterday, so index 1 replaces the puzzle and the saved word 3 is
        // dropped: a new grid, an M among the letters, no stamps, and today's date saved.
        string output = Start(Prefs(4, Daily(Day(-1), "3")), OpenDaily + "show glg\nshow LetterContainer\n"
            + "show DailyPuzzlesliderContainer\n", data);
        Assert.Contains("| _ _ _ _ _ |\n  | _ . . . _ |", After(output, "show glg").Replace("*", ""));
        Assert.Contains("M\n", After(output, "show LetterContainer"));
        Assert.Contains("StampCountText \"0/4\"", After(output, "show DailyPuzzlesliderContainer"));
        Assert.Contains("\"DailyPuzzleDate\": \"" + Today + "\"", Saved(data));
        Assert.Contains("\"DailyPuzzleIndex\": 1", Saved(data));
    }

    [Fact]
    public void DailyGiftOpensOnANewDayAndCollectAddsTheCoinsOfTheBoxOpened()
    {
        // giftDay 0 makes the gift due; after Gift2 the regex group captures the TOPLA amount,
        // which must lie between 20 and 50 and is added to the starting 200 on Collect.
        string output = Start(Prefs(4, "", 0), "wait 2\nshow DailyGiftController\nclick Gift2\nwait 4\nshow DailyGiftPanel/BG\nclick CollectButton\nwait 5\n"
            + "show DailyGiftPanel\nshow ShopButtonInWelcomeScreen\n");
        Assert.Matches(@"Gift1 \[button\](.|\n)*Gift2 \[button\](.|\n)*Gift3 \[button\]", After(output, "show DailyGiftController"));
        Assert.DoesNotContain("CoinImagBig", After(output, "show DailyGiftController"));
        int gift = int.Parse(Regex.Match(After(output, "show DailyGiftPanel/BG"), "coincountText \"TOPLA (\\d+)\"(.|\n)*2X TOPLA").Groups[1].Value);
        Assert.InRange(gift, 20, 50);
        Assert.Equal("", After(output, "show DailyGiftPanel"));
        Assert.Contains("Text \"" + (200 + gift) + "\"", After(output, "show ShopButtonInWelcomeScreen"));
    }

    [Fact]
    public void TheTwiceButtonAddsDoubleTheGiftComesOnceADayAndNotOnTheFirstDay()
    {
        // first gets no prefs at all, standing for a player's first day.
        string data = NewData(), first = NewData();
        string output = Start(Prefs(4, "", 0), "wait 2\nclick Gift1\nwait 4\nshow coincountText\nclick DoubleCollectButton\nwait 6\nshow ShopButtonInWelcomeScreen\n", data);
        int gift = int.Parse(Regex.Match(After(output, "show coincountText"), "TOPLA (\\d+)").Groups[1].Value);
        Assert.Contains("Text \"" + (200 + 2 * gift) + "\"", After(output, "show ShopButtonInWelcomeScreen"));
        Assert.Equal("", After(Run(data, "wait 2\nshow DailyGiftPanel\n"), "show DailyGiftPanel"));
        // A second run on the same day shows no gift, and neither does a first day, which saves
        // today's DayOfYear so the gift waits until the next day.
        Assert.Equal("", After(Run(first, "wait 2\nshow DailyGiftPanel\n"), "show DailyGiftPanel"));
        Assert.Contains("\"DailyGiftPreviousDay\": " + DateTime.Now.DayOfYear, Saved(first));
    }

    [Fact]
    public void PauseSendsTheWeeklyAndNextDayNotificationsResumeCancelsThem()
    {
        string output = Start(Prefs(2), Play + Trace("K U Ş") + "wait 3\npause\nresume\n");
        // Captures each notification's text after its days.hh:mm:ss delay; the first must quote
        // AŞK, and the second must hold one of the listed words.
        var sent = Regex.Matches(After(output, "pause"), @"Notification in \d+\.\d\d:\d\d:\d\d: Kelime Gezmece - (.*)\n");
        Assert.Equal(2, sent.Count);
        Assert.Contains("\"AŞK\"", sent[0].Groups[1].Value);
        Assert.Matches("İSTANBUL|özledi|zamanı|unutma", sent[1].Groups[1].Value);
        Assert.Contains("Notifications cancelled", After(output, "resume"));
    }

    [Fact]
    public void SettingsPanelOpensClosesKeepsTheNotificationSwitchAndHoldsTheFacebookLogin()
    {
        string data = NewData();
        // The toggle goes from on to off, the login text goes from Giriş Yap to Çıkış Yap, and the
        // panel is closed once by its button and once by Escape.
        string output = Start(Prefs(2), "wait 3\nclick SettingsButtonInMainScreen\nwait 1\nshow SettingsPanel\nclick NotificationToggle\n"
            + "click FacebookLoginButtonOnSettingsScreen\nwait 1\nshow SettingsPanel/BG\nclick SettingsCloseButton\nwait 1\nshow settingandshoppanel\n"
            + "click SettingsButtonInMainScreen\nwait 1\nkey Escape\nwait 1\nshow Canvas/settingandshoppanel\npause\n", data);
        Assert.Contains("NotificationToggle \"BİLDİRİMLER\" [on]", After(output, "show SettingsPanel"));
        Assert.Contains("FacebookLoginButtonOnSettingsScreen [button]\n      Text \"Giriş Yap\"", After(output, "show SettingsPanel"));
        Assert.Contains("NotificationToggle \"BİLDİRİMLER\" [off]", After(output, "show SettingsPanel/BG"));
        Assert.Contains("Text \"Çıkış Yap\"", After(output, "show SettingsPanel/BG"));
        Assert.Equal("settingandshoppanel\n", After(output, "show settingandshoppanel"));
        Assert.Equal("settingandshoppanel\n", After(output, "show Canvas/settingandshoppanel"));
        // With notifications off, pause sends none and 0 is saved.
        Assert.DoesNotContain("Notification in", After(output, "pause"));
        Assert.Contains("\"AllowNotification\": 0", Saved(data));
    }

    /// <summary>
    /// Finishes puzzle index 3 with DİN, DİZ and DENİZ; the 10-second wait lets the finish play out
    /// before the rate panel is read.
    /// </summary>
    static readonly string FinishIstanbul4 = Play + Trace("D İ N") + Trace("D İ Z") + "wait 3\n" + Trace("D E N İ Z") + "wait 10\nshow RatePanel\n";

    [Fact]
    public void RatePanelOpensAfterTheFinishAtRateIndexAndRatingOpensTheStore()
    {
        string data = NewData();
        string output = Start(Prefs(3), FinishIstanbul4 + "click RateButton\nwait 1\nshow settingandshoppanel\n", data);
        Assert.Contains("RateButton \"DEĞERLENDİR\" [button]", After(output, "show RatePanel"));
        // Rating prints the store link it opens and saves the don't-ask flag.
        Assert.Contains("OpenURL: market://details?id=", After(output, "click RateButton"));
        Assert.Equal("settingandshoppanel\n", After(output, "show settingandshoppanel"));
        Assert.Contains("\"DontAskAgainRatePanel\": 1", Saved(data));
    }

    [Fact]
    public void RatePanelOpensAgainAtRateIndex2ButNeverAfterDontAskAgain()
    {
        string output = Start(Prefs(6), Play + Trace("H A L") + "wait 3\n"
            + Trace("H A L I") + "wait 10\nshow RatePanel\nclick RateLaterButton\nwait 1\nshow settingandshoppanel\n");
        Assert.Contains("RateLaterButton \"SONRA\" [button]", After(output, "show RatePanel"));
        Assert.Equal("settingandshoppanel\n", After(output, "show settingandshoppanel"));
        // With that flag already 1, the same finish shows no rate panel.
        Assert.Equal("", After(Start(Prefs(3, ",\"DontAskAgainRatePanel\":1"), FinishIstanbul4), "show RatePanel"));
    }
}
