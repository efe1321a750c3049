/*
 * Drives the social features through Game.Run scripts and checks the printed output: Facebook
 * login and logout, invites, Firebase progress writes, the leaderboard and analytics events. Run
 * rewrites the prefs for a returning player before each start. Finish plays and solves that
 * player's puzzle. Progress reads the Firebase file that the run leaves in the data folder, under
 * the user id that the output printed at sign-in.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

public class SocialTests
{
    // A returning player at İSTANBUL 9 (KURT, KUR, TUR, the last puzzle of istanbul1); giftDay: the day of the year of the last daily gift.
    static string Run(string commands, string data = null, string scene = "Main", int giftDay = 0)
    {
        // A null data gets a fresh folder, so each test keeps its saved state apart unless it
        // passes a folder in.
        data ??= Game.NewData();
        Game.SetPrefs(data, "{\"HighestPuzzleIndex\":8,\"CurrentPuzzleIndex\":8,\"isTimeToOpenDailyInformPanel\":1,\"DailyGiftPreviousDay\":" + (giftDay == 0 ? DateTime.Now.DayOfYear : giftDay) + "}");
        return Game.Run(data, commands, scene);
    }

    /// <summary>
    /// Finish presses play, then drags KURT, KUR and TUR with no waits between them. The single
    /// wait 10 lets the end-of-puzzle flow finish, and several tests read their result with
    /// After(output, "wait 10").
    /// </summary>
    const string Finish = "click PlayButtonInMainScreen\nwait 2\ndrag LetterContainer/K LetterContainer/U LetterContainer/R LetterContainer/T\n"
        + "drag LetterContainer/K LetterContainer/U LetterContainer/R\ndrag LetterContainer/T LetterContainer/U LetterContainer/R\nwait 10\n";

    static JsonElement Progress(string data, string output)
    {
        // Only the first "signed in as" line counts. Without one, user is "", and GetProperty
        // throws instead of returning a record.
        string user = Regex.Match(output, "Firebase: signed in as (\\w+)").Groups[1].Value;
        using var db = JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "firebase-db.json")));
        // Clone is needed because db is disposed when the method returns, and an element that is
        // not cloned would point into freed data.
        return db.RootElement.GetProperty("users").GetProperty(user).Clone();
    }

    [Fact]
    public void SettingsButtonLogsInAndOutAndTheConnectButtonFollows()
    {
        // The same login button is clicked twice under two spellings of its path, so that After
        // can find each click on its own. The first click logs in, and the second logs out of
        // Facebook and signs out of Firebase. The label is expected to switch from Çıkış Yap back
        // to Giriş Yap, and the main-menu connect button is expected to return.
        string output = Run("wait 4\nclick SettingsButtonInMainScreen\nwait 1\nclick FacebookLoginButtonOnSettingsScreen\nwait 1\nshow SettingsPanel\nshow WellcomeScreen\n"
            + "click SettingsPanel/BG/FacebookLoginButtonOnSettingsScreen\nwait 1\nshow settingandshoppanel/SettingsPanel\nshow welcomepanel/WellcomeScreen\n");
        Assert.Contains("Facebook: logged in", Game.After(output, "click FacebookLoginButtonOnSettingsScreen"));
        Assert.Contains("Text \"Çıkış Yap\"", Game.After(output, "show SettingsPanel"));
        Assert.DoesNotContain("FacebookConnectButtonOnMainmenu", Game.After(output, "show WellcomeScreen"));
        string logout = Game.After(output, "click SettingsPanel/BG/FacebookLoginButtonOnSettingsScreen");
        Assert.Contains("Facebook: logged out", logout);
        Assert.Contains("Firebase: signed out", logout);
        Assert.Contains("Text \"Giriş Yap\"", Game.After(output, "show settingandshoppanel/SettingsPanel"));
        Assert.Contains("FacebookConnectButtonOnMainmenu \"FACEBOOK'A BAĞLAN\" [button]", Game.After(output, "show welcomepanel/WellcomeScreen"));
    }

    [Fact]
    public void InviteWithoutALoginLogsInSendsTheRequestAndCollectCloses()
    {
        // Before a login, the invite panel shows its collect button as "[button off]". Clicking
        // invite is expected to log in, send the app request and sign in to Firebase, all from one
        // click. After that, collect is enabled and closes the panel: FacebookController prints
        // its name alone.
        string output = Run("wait 4\nclick FaceBookInviteButtonInWelcomeScreen\nwait 1\nshow FacebookInvitePanel\nshow WellcomeScreen\nclick FacebookInviteButton\nwait 1\n"
            + "show FacebookController/FacebookInvitePanel\nclick FacebookInvitePanel/BG/CollectButton\nwait 1\nshow FacebookController\n");
        string panel = Game.After(output, "show FacebookInvitePanel");
        Assert.Contains("InformText \"Arkadaşlarını", panel);
        Assert.Contains("CollectButton \"TOPLA\" [button off]", panel);
        Assert.DoesNotContain("FreeCoinImageInWelcomeScreen", Game.After(output, "show WellcomeScreen"));
        string invite = Game.After(output, "click FacebookInviteButton");
        Assert.Contains("Facebook: logged in", invite);
        Assert.Contains("app request result", invite);
        Assert.Contains("Firebase user signed in", invite);
        Assert.Contains("CollectButton \"TOPLA\" [button]", Game.After(output, "show FacebookController/FacebookInvitePanel"));
        Assert.Equal("FacebookController\n", Game.After(output, "show FacebookController"));
    }

    [Fact]
    public void InviteFromTheWatchPanelWhileLoggedInSendsAtOnceAndBackCloses()
    {
        // Logging in first through FacebookConnectButtonOnMainmenu means the invite from the
        // shop's video panel sends at once, with no "logged in" line. The shop panel is expected
        // to close when the invite panel opens, and Escape closes the invite panel.
        string output = Run("wait 4\nclick FacebookConnectButtonOnMainmenu\nclick ShopButtonInWelcomeScreen\nwait 1\nclick FreeCoinButton\nwait 1\nclick VideoFacebookButton\nwait 1\n"
            + "show settingandshoppanel\nshow FacebookInvitePanel\nclick FacebookInviteButton\nkey Escape\nwait 1\nshow FacebookController\n");
        Assert.Equal("settingandshoppanel\n", Game.After(output, "show settingandshoppanel"));
        Assert.Contains("FacebookInviteButton", Game.After(output, "show FacebookInvitePanel"));
        string invite = Game.After(output, "click FacebookInviteButton");
        Assert.Contains("Facebook: app request", invite);
        Assert.DoesNotContain("logged in", invite);
        Assert.Equal("FacebookController\n", Game.After(output, "show FacebookController"));
    }

    [Fact]
    public void FinishingANewPuzzleWritesTheProgressUnderTheSignedInUser()
    {
        string data = Game.NewData();
        // Finishing puzzle index 8 while signed in is expected to raise the stored
        // highestPuzzleIndex to 9 and the score to 10.
        string output = Run("wait 4\nclick FacebookConnectButtonOnMainmenu\n" + Finish, data);
        Assert.Contains("highest puzzle 9", Game.After(output, "wait 10"));
        JsonElement progress = Progress(data, output);
        Assert.Equal(9, progress.GetProperty("highestPuzzleIndex").GetInt32());
        Assert.Equal(10, progress.GetProperty("score").GetInt32());
    }

    [Fact]
    public void AfterTheFacebookLogoutAFinishWritesNothing()
    {
        string data = Game.NewData();
        // The record still holds 8 after the logout, so progress is written only while signed in.
        // Progress still finds the user because the earlier connect printed the sign-in line.
        string output = Run("wait 4\nclick FacebookConnectButtonOnMainmenu\nclick SettingsButtonInMainScreen\nwait 1\nclick FacebookLoginButtonOnSettingsScreen\n"
            + "click SettingsCloseButton\nwait 1\n" + Finish, data);
        Assert.DoesNotContain("Firebase: progress", Game.After(output, "wait 10"));
        Assert.Equal(8, Progress(data, output).GetProperty("highestPuzzleIndex").GetInt32());
    }

    [Fact]
    public void LeaderboardShowsTheScoreReportedAtTheFinish()
    {
        // Starting from the Loader scene, the finish ends the istanbul1 set, so
        // cityFinishCollectButton and nextButton must be passed before the main menu and its
        // leaderboard can be reached.
        string output = Run("wait 4\n" + Finish + "click cityFinishCollectButton\nwait 3\nclick nextButton\nwait 2\nclick MainMenuBackButton\nwait 2\nclick LeaderBoardInMainScreen\n", scene: "Loader");
        Assert.Contains("reported 10", Game.After(output, "wait 10"));
        Assert.Contains("Leaderboard kelimegezmece_puan: 1. Local Player 10", Game.After(output, "click LeaderBoardInMainScreen"));
    }

    [Fact]
    public void LeaderboardNeedsTheSignInTwoSecondsAfterTheStartAndStartsEmpty()
    {
        // At 1 s the leaderboard is refused because the player is not authenticated. By 3 s the
        // local player has signed in, and the board shows "no scores".
        string output = Run("wait 1\nclick LeaderBoardInMainScreen\nwait 2\nclick WellcomeScreen/LeaderBoardInMainScreen\n");
        Assert.Contains("Cannot show leaderboard: not authenticated", Game.After(output, "click LeaderBoardInMainScreen"));
        Assert.Contains("Signed in as: Local Player", Game.After(output, "wait 2"));
        Assert.Contains("no scores", Game.After(output, "click WellcomeScreen/LeaderBoardInMainScreen"));
    }

    [Fact]
    public void AnalyticsPrintsTheReturnTheDailyGiftAndTheLevelEvents()
    {
        int today = DateTime.Now.DayOfYear;
        // The stored gift day is set 10 days away from today. It is 10 days earlier after day 180,
        // and 10 days later otherwise, so it stays a valid day of the year. Either way the
        // returned event is expected to report day=10.
        string output = Run("wait 4\nclick Gift1\nwait 3.5\nclick DailyGiftPanel/BG/CollectButton\nwait 3\n" + Finish, giftDay: today > 180 ? today - 10 : today + 10);
        Assert.Contains("Analytics: ce_returned_within_7_days day=10", Game.After(output, "wait 4"));
        Assert.Contains("Analytics: DailyGift DoubleOfferLoaded=1", Game.After(output, "wait 3.5"));
        Assert.Contains("Analytics: level_start level_index=9", Game.After(output, "click PlayButtonInMainScreen"));
        Assert.Contains("Analytics: level_complete level_index=9", output);
        Assert.Contains("Analytics: SectionComplete DoubleOfferLoaded=1", Game.After(output, "wait 10"));
    }
}
