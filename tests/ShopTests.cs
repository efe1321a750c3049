// Hints, the in-game watch button, the shop and its panels, the no-ads purchase, AdMob and the cross-promotion.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;
using static Game;

public class ShopTests
{
    // A returning player at that puzzle index who has had today's daily gift; Credit20: 20 coins as ObscuredPrefs keeps them.
    const string Credit20 = ",\"JkpVUg9C\":\"cUI=\"";
    /// <summary>
    /// The more text is pasted inside the JSON object just before the closing brace, so it must
    /// start with its own comma, as Credit20 does. DailyGiftPreviousDay is set to today's day of
    /// year, so no daily gift is due.
    /// </summary>
    static string Prefs(int highest, string more = "") =>
        $"{{\"HighestPuzzleIndex\":{highest},\"DailyGiftPreviousDay\":{DateTime.Now.DayOfYear},\"isTimeToOpenDailyInformPanel\":1{more}}}";

    /// <summary>
    /// A null prefs keeps the prefs that an earlier run saved in the same folder. The Bayram and
    /// no-ads tests rely on this to check what persists.
    /// </summary>
    static string Play(string data, string prefs, string commands)
    {
        if (prefs != null)
            SetPrefs(data, prefs);
        return Run(data, "wait 4\nclick PlayButtonInMainScreen\nwait 3\n" + commands);
    }

    /// <summary>
    /// Each word is given as letters separated by spaces. Every space becomes " LetterContainer/",
    /// so "K A P" turns into one drag over the K, A and P letters, followed by a two-second wait.
    /// </summary>
    static string Trace(params string[] words) => string.Concat(words.Select(w => "drag LetterContainer/" + w.Replace(" ", " LetterContainer/") + "\nwait 2\n"));
    /// <summary>
    /// The tests count each K-to-U drag as one wrong word: five leave the watch button hidden, and
    /// a sixth shows it. The drags have no waits between them.
    /// </summary>
    static string Wrong(int n) => string.Concat(Enumerable.Repeat("drag LetterContainer/K LetterContainer/U\n", n));
    /// <summary>
    /// Closed cells print as '_', so the count is the number of cells still hidden.
    /// </summary>
    static int Hidden(string grid) => grid.Count(c => c == '_');

    static int FreePort()
    {
        // Port 0 lets the system pick a free loopback port. The port is read and then released, so
        // a test can either serve on it or, when nothing listens there, count on the connection
        // being refused.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>
    /// CallerFilePath is filled in with this source file's path, so the stubs folder is found next
    /// to tests/ whatever the working directory is.
    /// </summary>
    static string Here([CallerFilePath] string path = "") => Path.GetDirectoryName(path);

    [Fact]
    public void RandomHintAndMultiHintOpenCellsForTheirCost()
    {
        // From 200 coins, the random hint is expected to leave 5 cells hidden and 175 coins, a
        // cost of 25. The multi hint then leaves 2 hidden and 115 coins, a cost of 60. Each show
        // uses its own spelling of the path, so After can find each output on its own.
        string output = Run(NewData(), "wait 4\nclick RandomHintButton\nwait 3\nshow gameplaypanel/glg\nshow ShopButton\n"
            + "click MultiHintButton\nwait 4\nshow Canvas/gameplaypanel/glg\nshow TopBar/ShopButton\n");
        Assert.Equal(5, Hidden(After(output, "show gameplaypanel/glg")));
        Assert.Contains("\"175\"", After(output, "show ShopButton"));
        Assert.Equal(2, Hidden(After(output, "show Canvas/gameplaypanel/glg")));
        Assert.Contains("\"115\"", After(output, "show TopBar/ShopButton"));
    }

    [Fact]
    public void PickedUpCellsThatCompleteAWordFindItAndStayAfterARestart()
    {
        string data = NewData();
        string pick = string.Concat(Enumerable.Range(1, 3).Select(i => $"click PickUpHintButton\nwait 1\ndown glg/{i}\nwait 2\n"));
        // The first down on glg/0 comes before the pick-up hint, so it must open nothing. Then
        // four picks, on cells 0 to 3, complete OKUL and cost 160 of the 200 coins, leaving 40.
        // Picking up the last letter is expected to find the word.
        string output = Run(data, "wait 4\ndown glg/0\nwait 1\nshow glg\nclick PickUpHintButton\nshow PickUpInfoPanel\ndown glg/0\nwait 2\n" + pick
            + "wait 2\nshow gameplaypanel/glg\nshow ShopButton\n");
        Assert.Contains("| _ _ _ _ |", After(output, "show glg"));
        Assert.Contains("Harfini açmak", After(output, "show PickUpInfoPanel"));
        Assert.Contains("| O K U L |", After(output, "show gameplaypanel/glg"));
        Assert.Contains("\"40\"", After(output, "show ShopButton"));
        // Rerunning on the same folder checks that the opened cells were saved. The second row, ".
        // _ . .", is expected to have one cell still hidden.
        output = Run(data, "wait 4\nshow glg\n");
        Assert.Contains("| O K U L |\n  | . _ . . |", After(output, "show glg"));
    }

    [Fact]
    public void HintsCostingMoreThanTheCreditOpenNothing()
    {
        // With 20 coins none of the three hints can be paid for. The grid must print the same
        // before and after, the pick-up panel must not open, and the credit must stay at 20.
        string output = Play(NewData(), Prefs(1, Credit20), "show glg\nclick RandomHintButton\nclick MultiHintButton\nclick PickUpHintButton\nwait 3\n"
            + "show PickUpInfoPanel\nshow gameplaypanel/glg\nshow ShopButton\n");
        Assert.Equal(After(output, "show glg"), After(output, "show gameplaypanel/glg"));
        Assert.Equal("", After(output, "show PickUpInfoPanel"));
        Assert.Contains("\"20\"", After(output, "show ShopButton"));
    }

    [Fact]
    public void WatchButtonGivesTheInGameRewardAndUnusedDisappears()
    {
        // Six wrong words show the watch button, and watching pays 25 coins (200 to 225) and
        // removes it. Six more wrong words bring it back, and left alone for 11 seconds it
        // disappears from the panel.
        string output = Run(NewData(), "wait 4\n" + Wrong(6) + "wait 1\nshow WatchButtonInGame\nclick WatchButtonInGame\nwait 3\nshow ShopButton\n"
            + "show gameplaypanel/WatchButtonInGame\n" + Wrong(6) + "wait 2\nshow Canvas/gameplaypanel/WatchButtonInGame\nwait 11\nshow gameplaypanel\n");
        Assert.Contains("WatchButtonInGame [button]", After(output, "show WatchButtonInGame"));
        Assert.Contains("\"225\"", After(output, "show ShopButton"));
        Assert.Equal("", After(output, "show gameplaypanel/WatchButtonInGame"));
        Assert.Contains("WatchButtonInGame [button]", After(output, "show Canvas/gameplaypanel/WatchButtonInGame"));
        Assert.DoesNotContain("WatchButtonInGame", After(output, "show gameplaypanel"));
    }

    [Fact]
    public void ANewBoardRestartsTheWrongWordCount()
    {
        // Five wrong words, leaving the board and five more on a new board show no button, so the
        // count restarts with each board. One more word makes six on the new board, and the button
        // appears.
        string output = Run(NewData(), "wait 4\n" + Wrong(5) + "wait 1\nclick BackButton\nwait 2\nclick PlayButtonInMainScreen\nwait 3\n"
            + Wrong(5) + "wait 1\nshow WatchButtonInGame\n" + Wrong(1) + "wait 1\nshow gameplaypanel/WatchButtonInGame\n");
        Assert.Equal("", After(output, "show WatchButtonInGame"));
        Assert.Contains("WatchButtonInGame [button]", After(output, "show gameplaypanel/WatchButtonInGame"));
    }

    [Fact]
    public void ShopFailsTheUnpaidNoAdsPurchaseAndItsVideoPanelRewards()
    {
        // The no-ads purchase fails while Billing.Store.Paid is false. The free-coin video then
        // closes the shop, so settingandshoppanel prints nothing below its name, and adds 25
        // coins.
        string output = Run(NewData(), "wait 4\nclick TopBar/ShopButton\nwait 1\nshow ShopPanel\nclick NoAdsButton\nwait 1\nshow ShopPanel/BG\n"
            + "click FreeCoinButton\nwait 1\nshow VideoPanel\nclick WatchVideoButton\nwait 3\nshow settingandshoppanel\nshow ShopButton\n");
        Assert.Contains("ShopCreditText \"200\"", After(output, "show ShopPanel"));
        Assert.Contains("ShopMessageText \"SATIN ALMA BAŞARISIZ: Ödeme alınamadı.\"", After(output, "show ShopPanel/BG"));
        Assert.Contains("WatchVideoButton \"İZLE\" [button]", After(output, "show VideoPanel"));
        Assert.Equal("settingandshoppanel\n", After(output, "show settingandshoppanel"));
        Assert.Contains("\"225\"", After(output, "show ShopButton"));
    }

    [Fact]
    public void BayramPanelOpensOnceAndItsGiftIsCollected()
    {
        string data = NewData();
        // At puzzle index 12 the Bayram panel opens, and its gift raises 200 coins to 300. The
        // second Play reuses the saved prefs, and the panel does not open again.
        string output = Play(data, Prefs(12), "show BayramPanel\nclick BayramCollectButton\nwait 3\nshow ShopButton\n");
        Assert.Contains("BayramText \"İYİ BAYRAMLAR!\\n100 ALTIN HEDİYE\"", After(output, "show BayramPanel"));
        Assert.Contains("\"300\"", After(output, "show ShopButton"));
        Assert.Equal("", After(Play(data, null, "show BayramPanel\n"), "show BayramPanel"));
    }

    [Fact]
    public void NextAfterTheFifthPuzzleShowsTheInterstitialAndTheDontLikeAdsPanel()
    {
        // At index 4, the fifth puzzle, solving KAP and KAPI finishes the board. Pressing next is
        // expected to show the interstitial and then the DontLikeAds panel, whose buy button fails
        // like the unpaid shop purchase.
        string output = Play(NewData(), Prefs(4), Trace("K A P", "K A P I") + "wait 4\nclick nextButton\nwait 3\n"
            + "show DontLikeAdsPanel\nclick DontLikeAdsBuyButton\nwait 1\nshow DontLikeAdsPanel/BG\n");
        Assert.Contains("AdMob interstitial", After(output, "click nextButton"));
        Assert.Contains("DontLikeAdsBuyButton \"REKLAMLARI KALDIR\" [button]", After(output, "show DontLikeAdsPanel"));
        Assert.Contains("Ödeme alınamadı.", After(output, "show DontLikeAdsPanel/BG"));
    }

    [Fact]
    public void NoAdsBeforeTheirPuzzleIndex()
    {
        // Finishing the first puzzle with OKUL and KOL moves on to İSTANBUL 2. The banner anchor
        // stays at 0, and no AdMob line appears anywhere in the run.
        string output = Run(NewData(), "wait 4\n" + Trace("O K U L", "K O L") + "wait 4\nclick nextButton\nwait 3\nshow LevelNameText\n");
        Assert.Contains("anchorminy 0\n", output);
        Assert.Contains("İSTANBUL 2", After(output, "show LevelNameText"));
        Assert.DoesNotContain("AdMob", output);
    }

    [Fact]
    public void PaidNoAdsPurchaseRemovesTheBannerAndItsSpace()
    {
        string data = NewData();
        SetPrefs(data, Prefs(2));
        // Paid is static and shared by every run, so it is reset in finally even when the run
        // throws.
        Billing.Store.Paid = true;
        string output;
        try
        {
            output = RunHere(data, "wait 4\nclick PlayButtonInMainScreen\nwait 3\nclick TopBar/ShopButton\nwait 1\nclick NoAdsButton\nwait 1\nshow ShopPanel\n");
        }
        finally
        {
            Billing.Store.Paid = false;
        }
        // Before the purchase, the banner space is printed as anchorminy 0,078125, with a comma as
        // the decimal separator. The purchase line is followed by the anchor dropping to 0 and the
        // banner being hidden.
        Assert.Contains("anchorminy 0,078125\nAdMob banner YOUR_ADMOB_BANNER_ID loaded", After(output, "click PlayButtonInMainScreen"));
        Assert.Contains("purchased\nSetGameResolution\nfarkli\nanchorminy 0\nAdMob banner hidden", After(output, "click NoAdsButton"));
        Assert.DoesNotContain("NoAdsButton", After(output, "show ShopPanel"));
        // A fresh run on the same folder must keep the banner space at 0 and load no banner, so
        // the purchase is saved.
        output = Play(data, null, "");
        Assert.Contains("anchorminy 0\n", output);
        Assert.DoesNotContain("AdMob banner", output);
    }

    [Fact]
    public void CrossPromotionShowsTheDialogAndTheBannersInTurnFromTheFileServer()
    {
        int port = FreePort();
        string folder = Path.Combine(Here(), "..", "stubs", "CrossPromotion");
        // python3 must be on the PATH. Its http.server serves the stub folder on the loopback port
        // found above.
        using var server = Process.Start(new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 --directory \"{folder}\"")
        { RedirectStandardOutput = true, RedirectStandardError = true });
        try
        {
            // The loop makes up to 50 connect attempts, with the sleep in the loop's increment
            // adding 100 ms after each failed try, for about five seconds in all. A successful
            // connect breaks out at once.
            for (int i = 0; i < 50; i++, Thread.Sleep(100))
                try { new TcpClient("127.0.0.1", port).Dispose(); break; } catch (SocketException) { }
            string data = NewData();
            SetPrefs(data, Prefs(1));
            // The --web option maps downloads.example to the local server. The dialog's yes button
            // and four banner clicks, 10 seconds apart, should open five store links. These are
            // checked in order against apps, which shows the banners rotating.
            string output = Run(data, "wait 7\nshow DialogAdsPanel\nclick DialogYesButton\nwait 1\nshow Canvas/DialogAdsPanel\nclick CrossBannerAds\nwait 10\n"
                + "click CrossBannerAds\nwait 10\nclick CrossBannerAds\nwait 10\nclick CrossBannerAds\nclick CrossBannerCloseButton\nwait 11\nshow WellcomeScreen\n",
                "Main", $"--web downloads.example=127.0.0.1:{port}");
            Assert.Contains("DialogYesButton [button]", After(output, "show DialogAdsPanel"));
            Assert.Equal("", After(output, "show Canvas/DialogAdsPanel"));
            string[] apps = { "kelimeavi", "kelimeavi", "sayibulmaca", "harfkutusu", "kelimeavi" };
            Assert.Equal(apps.Select(a => "market://details?id=com.example." + a), Regex.Matches(output, "OpenURL: (.*)").Select(m => m.Groups[1].Value));
            Assert.DoesNotContain("CrossBannerAds", After(output, "show WellcomeScreen"));
        }
        finally
        {
            // Kill in finally stops the server even when an assertion fails. WaitForExit lets the
            // process end before server is disposed.
            server.Kill();
            server.WaitForExit();
        }
    }

    [Fact]
    public void CrossPromotionGivesUpQuietlyWithTheServerDown()
    {
        string data = NewData();
        SetPrefs(data, Prefs(1));
        // Nothing listens on the fresh port, so the download is refused. The test expects the
        // refusal to be printed without any "error:" line, no banner and no dialog, and play to go
        // on to İSTANBUL 2.
        string output = Run(data, "wait 7\nshow WellcomeScreen\nclick PlayButtonInMainScreen\nwait 3\nshow LevelNameText\n", "Main", $"--web downloads.example=127.0.0.1:{FreePort()}");
        Assert.Contains("Cannot connect to destination host", output);
        Assert.DoesNotContain("error:", output);
        Assert.DoesNotContain("CrossBannerAds", After(output, "show WellcomeScreen"));
        Assert.DoesNotContain("DialogAdsPanel", output);
        Assert.Contains("İSTANBUL 2", After(output, "show LevelNameText"));
    }
}
