/*
 * Exercises the level menu, back navigation, the inform panels, sub-level and city finishes, the
 * passport and the welcome glow by feeding command scripts to the host and reading snapshots with
 * Game.After. Start marks the one-time panels as seen so they don't cover the screens under test,
 * and Trace turns whole words into one drag each. A puzzle's shown name is one more than its
 * index, so index 2 appears as İSTANBUL 3.
 */
using Xunit;

public class MenuTests
{
    // A returning player at puzzle `highest` who has seen the one-time panels (daily gift, rate, no-ads, informs).
    static string Start(int highest, string commands, string prefs = "")
    {
        // Today's DayOfYear keeps the daily gift closed and the flags keep the rate, no-ads and
        // inform panels shut; prefs is spliced in before the closing brace, so it must begin with
        // a comma.
        string data = Game.NewData();
        Game.SetPrefs(data, "{\"HighestPuzzleIndex\":" + highest + ",\"CurrentPuzzleIndex\":" + highest + ",\"DailyGiftPreviousDay\":" + DateTime.Now.DayOfYear
            + ",\"DontAskAgainRatePanel\":1,\"isFirstTimeNoAdsPanel\":1,\"isTimeToOpenDailyInformPanel\":1,\"isFirstTimeDictionaryInformPnael\":1" + prefs + "}");
        return Game.Run(data, "wait 4\n" + commands);
    }

    /// <summary>
    /// Each character becomes its own LetterContainer path, e.g. "KUL" gives drag LetterContainer/K
    /// LetterContainer/U LetterContainer/L, followed by wait 3 so the word settles before the next
    /// drag.
    /// </summary>
    static string Trace(params string[] words) =>
        string.Concat(words.Select(w => "drag " + string.Join(" ", w.Select(c => "LetterContainer/" + c)) + "\nwait 3\n"));

    [Fact]
    public void LevelMenuListsTheSubLevelsAndOpensAPuzzle()
    {
        // At highest 9 the first sub-level is done, so istanbul2 is open at %0 while istanbul6 and
        // paris2 stay locked; isFirstTimeBonusWord keeps the bonus panel off the opened puzzle.
        string output = Start(9, "click PlayButtonInMainScreen\nwait 2\nclick LevelButton\nwait 1\nshow MainLevelContent\nclick MainLevelContent/istanbul1\nwait 2\nshow GridLayout\nclick GridLayout/1\nwait 2\nshow LevelNameText\n", ",\"isFirstTimeBonusWord\":1");
        string menu = Game.After(output, "show MainLevelContent");
        Assert.Contains("istanbul2 [button]\n    bgImage\n      Text \"istanbul2\"\n    percentageText \"%0\"", menu);
        Assert.Contains("istanbul6 [button]\n    lockImage", menu);
        Assert.Contains("paris2 [button]\n    lockImage", menu);
        string puzzles = Game.After(output, "show GridLayout");
        Assert.Contains("\"K\"\n      letterPrefab(Clone) \"U\"\n      letterPrefab(Clone) \"L\"\n      letterPrefab(Clone) \"O\"", puzzles);
        // Splitting on the button text gives one more piece than there are buttons, so 10 pieces
        // mean 9 puzzles.
        Assert.Equal(9, puzzles.Split("PuzzleButtonPrefab(Clone) [button]").Length - 1);
        // GridLayout/1 is the second puzzle, shown as İSTANBUL 2.
        Assert.Contains("\"İSTANBUL 2\"", Game.After(output, "show LevelNameText"));
    }

    [Fact]
    public void LockedSubLevelsAndPuzzlesDoNotOpen()
    {
        // At highest 2, istanbul2 and puzzle 3 are locked: clicking istanbul2 leaves the sub-level
        // list in place, and clicking puzzle 3 leaves the header at İSTANBUL.
        string output = Start(2, "click PlayButtonInMainScreen\nwait 2\nclick LevelButton\nwait 1\nclick MainLevelContent/istanbul2\nwait 1\nshow levelpanel/MainLevel\nclick MainLevelContent/istanbul1\nwait 2\nshow GridLayout\nclick GridLayout/3\nwait 2\nshow MainMenuPanel/levelpanel/headerText\n", ",\"isFirstTimeBonusWord\":1");
        Assert.Contains("MainLevelContent", Game.After(output, "show levelpanel/MainLevel"));
        Assert.Contains("\"A\"\n      letterPrefab(Clone) \"K\"\n      letterPrefab(Clone) \"U\"", Game.After(output, "show GridLayout"));
        Assert.Contains("[button]\n    lockImage\n      Lock", Game.After(output, "show GridLayout"));
        Assert.Contains("\"İSTANBUL\"", Game.After(output, "show MainMenuPanel/levelpanel/headerText"));
    }

    [Fact]
    public void APuzzleButtonKeepsTheSavedStateOnlyOfItsOwnPuzzle()
    {
        const string menu = "click LevelButton\nwait 1\nclick MainLevelContent/istanbul1\nwait 2\n";
        // DENİZ is found in puzzle 3 before the menu is used; reopening 3 keeps it, but opening 2
        // in between leaves 3 empty. The later grid is read as gameplaypanel/glg because After
        // matches a command by its exact text.
        string output = Start(3, "click PlayButtonInMainScreen\nwait 2\n" + Trace("DENİZ") + menu + "click GridLayout/3\nwait 3\nshow glg\n"
            + menu + "click GridLayout/2\nwait 3\n" + menu + "click GridLayout/3\nwait 3\nshow gameplaypanel/glg\n");
        Assert.Contains("| D E N İ Z |", Game.After(output, "show glg"));
        Assert.Contains("| _ _ _ _ _ |", Game.After(output, "show gameplaypanel/glg"));
    }

    [Fact]
    public void ReplayingAnEarlierPuzzleAddsNoScoreAndNoCoins()
    {
        // Puzzle 0 is replayed from highest 3, so its words score nothing and the coins stay at
        // the starting 200.
        string output = Start(3, "click PlayButtonInMainScreen\nwait 2\nclick LevelButton\nwait 1\nclick MainLevelContent/istanbul1\nwait 2\nclick GridLayout/0\nwait 3\n"
            + Trace("KUL", "OKUL", "KOL") + "wait 10\nshow TopBar\nshow FinishLevelPanel\n");
        Assert.Contains("ScoreText \"0\"", Game.After(output, "show TopBar"));
        Assert.Contains("Text \"200\"", Game.After(output, "show TopBar"));
        Assert.Contains("nextButton \"SONRAKİ\" [button]", Game.After(output, "show FinishLevelPanel"));
    }

    [Fact]
    public void BackLeavesEachMenuScreenAndMovesTheAppToTheBackgroundFromTheWelcomeScreen()
    {
        // After matches the last Escape, the one sent on the welcome screen.
        string output = Start(3, "click PlayButtonInMainScreen\nwait 2\nclick LevelButton\nwait 1\nclick MainLevelContent/istanbul1\nwait 2\nclick GridLayout/0\nwait 3\n"
            + "click BackButton\nwait 2\nshow GridLayout\nclick MainMenuBackButton\nwait 1\nshow levelpanel/MainLevel\nkey Escape\nwait 1\nshow WellcomeScreen/PlayButtonInMainScreen\nkey Escape\nwait 1\n");
        Assert.Contains("\"K\"\n      letterPrefab(Clone) \"U\"", Game.After(output, "show GridLayout"));
        Assert.Contains("istanbul1 [button]", Game.After(output, "show levelpanel/MainLevel"));
        Assert.Contains("\"OYNA\" [button]", Game.After(output, "show WellcomeScreen/PlayButtonInMainScreen"));
        Assert.Contains("Android: app moved to background", Game.After(output, "key Escape"));
    }

    [Fact]
    public void BackIsHeldWhileAnInformPanelIsOpen()
    {
        // Index 2 without isFirstTimeBonusWord opens the bonus panel; Escape while it is open
        // keeps the puzzle, and only once the panel is closed does Escape return to the welcome
        // screen.
        string output = Start(2, "click PlayButtonInMainScreen\nwait 3\nkey Escape\nwait 1\nshow BonusWordInformPanel\nshow LevelNameText\nclick BonusWordInformCloseButton\nwait 1\nshow Canvas/BonusWordInformPanel\nkey Escape\nwait 1\nshow PlayButtonInMainScreen\n");
        Assert.Contains("\"Bonus kelimeyi bul, altınları kazan!\"", Game.After(output, "show BonusWordInformPanel"));
        Assert.Contains("\"İSTANBUL 3\"", Game.After(output, "show LevelNameText"));
        Assert.Equal("", Game.After(output, "show Canvas/BonusWordInformPanel"));
        Assert.Contains("\"OYNA\" [button]", Game.After(output, "show PlayButtonInMainScreen"));
    }

    [Fact]
    public void TheFirstExtraWordAndTheSecondLevelOpenTheirInformPanels()
    {
        // Fresh data starts in puzzle 0: KUL goes to the bag and opens the extra-word panel, OKUL
        // and KOL finish the puzzle, and 201 is the starting 200 plus one for the bag word.
        string output = Game.Run(Game.NewData(), "wait 4\n" + Trace("KUL") + "show ExtraWordInformPanel\nclick ExtraWordInformCloseButton\nwait 1\n" + Trace("OKUL", "KOL")
            + "wait 8\nshow TopBar\nclick nextButton\nwait 1\nshow SecondLevelInfoPanel\nclick SecondLevelInfoCloseButton\nwait 1\nshow Canvas/SecondLevelInfoPanel\nshow Canvas/ExtraWordInformPanel\n");
        Assert.Contains("\"Bulmacada olmayan kelimeler kelime torbasına girer.\"", Game.After(output, "show ExtraWordInformPanel"));
        Assert.Contains("ScoreText \"7\"", Game.After(output, "show TopBar"));
        Assert.Contains("Text \"201\"", Game.After(output, "show TopBar"));
        Assert.Contains("\"Tebrikler! Yeni bölüm seni bekliyor.\"", Game.After(output, "show SecondLevelInfoPanel"));
        Assert.Equal("", Game.After(output, "show Canvas/SecondLevelInfoPanel") + Game.After(output, "show Canvas/ExtraWordInformPanel"));
    }

    [Fact]
    public void FinishingASubLevelCollectsTheGiftAndUnlocksTheNextSubLevel()
    {
        // Highest 8 is the last puzzle of istanbul1, so KURT, KUR and TUR finish the sub-level.
        // Collecting 25 gives 225, and istanbul2 still shows its lock 1.5 seconds after next but
        // shows %0 a few seconds later.
        string output = Start(8, "click PlayButtonInMainScreen\nwait 2\n" + Trace("KURT", "KUR", "TUR") + "wait 10\nshow FinishLevelPanel\nclick cityFinishCollectButton\nwait 4\nshow ShopButton\n"
            + "click nextButton\nwait 1.5\nshow MainLevelContent/istanbul2\nwait 3\nshow MainLevelContent\n");
        Assert.Contains("Text \"İSTANBUL BÖLÜMÜNÜ BİTİRDİN!\"\n  cityFinishCollectButton [button]\n    Text \"TOPLA 25\"", Game.After(output, "show FinishLevelPanel"));
        Assert.Contains("\"225\"", Game.After(output, "show ShopButton"));
        Assert.Contains("lockImage", Game.After(output, "show MainLevelContent/istanbul2"));
        Assert.Contains("percentageText \"%0\"\n  istanbul3", Game.After(output, "show MainLevelContent"));
    }

    [Fact]
    public void FinishingACityDoublesTheGiftByVideoAndStampsThePassport()
    {
        // Highest 53 is the last İstanbul puzzle: the 2X button plays the rewarded video and pays
        // 50, giving 250. Next stamps ISTANBUL with today's date in dd.MM.yyyy and opens paris1.
        string output = Start(53, "click PlayButtonInMainScreen\nwait 2\n" + Trace("KÖR", "KÖPRÜ") + "wait 10\nshow FinishLevelPanel\nclick cityFinishWatch2XButton\nwait 4\nshow ShopButton\n"
            + "click nextButton\nwait 5\nshow PassportPanel\nwait 10\nshow MainLevelContent/paris1\nclick MainMenuPassportButton\nwait 1\nshow page1\n");
        Assert.Contains("AdMob rewarded video shown", output);
        Assert.Contains("Text \"İSTANBUL BÖLÜMÜNÜ BİTİRDİN!\"", Game.After(output, "show FinishLevelPanel"));
        Assert.Contains("\"250\"", Game.After(output, "show ShopButton"));
        string date = DateTime.Now.ToString("dd.MM.yyyy");
        Assert.Contains("ISTANBUL\n        Text \"" + date + "\"", Game.After(output, "show PassportPanel"));
        Assert.Contains("percentageText \"%0\"", Game.After(output, "show MainLevelContent/paris1"));
        Assert.Contains("ISTANBUL\n    Text \"" + date + "\"", Game.After(output, "show page1"));
    }

    [Fact]
    public void FinishingTheLastPuzzleStampsTheLastCityAndOpensTheGameOverPanel()
    {
        // Highest 57 is the last puzzle. The PARIS stamp on page1 shows its date with dashes while
        // finishDateText uses dots; TAMAM closes the game-over panel and a last Escape reaches the
        // welcome screen.
        string output = Start(57, "click PlayButtonInMainScreen\nwait 2\n" + Trace("GÜNEŞ", "GÜN", "ŞEN") + "wait 10\nclick cityFinishCollectButton\nwait 4\nclick nextButton\nwait 5\nshow page1\nwait 10\n"
            + "key Escape\nwait 1\nshow PassportController\nclick okbutton\nwait 1\nshow gameoverpanel\nkey Escape\nwait 1\nshow PlayButtonInMainScreen\n");
        Assert.Contains("PARIS\n    Text \"" + DateTime.Now.ToString("dd-MM-yyyy") + "\"", Game.After(output, "show page1"));
        Assert.Contains("finishDateText \"" + DateTime.Now.ToString("dd.MM.yyyy") + "\"\n    okbutton \"TAMAM\" [button]", Game.After(output, "show PassportController"));
        Assert.Equal("", Game.After(output, "show gameoverpanel"));
        Assert.Contains("\"OYNA\" [button]", Game.After(output, "show PlayButtonInMainScreen"));
    }

    [Fact]
    public void PassportPanelTurnsItsPagesAndCloses()
    {
        // Next starts on and Pre off; two Next clicks turn Next off, and two Pre clicks turn Pre
        // off again. After Escape only the controller's name prints, so the panel is closed.
        string output = Start(4, "click PassportButton\nwait 1\nshow PassportPanel\nclick NextButton\nwait 1\nclick NextButton\nwait 1\nshow PassportPanel/NextButton\nclick PreButton\nwait 1\nclick PreButton\nwait 1\nshow PassportPanel/PreButton\nkey Escape\nwait 1\nshow PassportController\n");
        string panel = Game.After(output, "show PassportPanel");
        Assert.Contains("    page1\n    page2\n", panel);
        Assert.Contains("NextButton \">\" [button]\n  PreButton \"<\" [button off]\n  closebutton \"KAPAT\" [button]", panel);
        Assert.Contains("[button off]", Game.After(output, "show PassportPanel/NextButton"));
        Assert.Contains("[button off]", Game.After(output, "show PassportPanel/PreButton"));
        Assert.Equal("PassportController\n", Game.After(output, "show PassportController"));
    }

    [Fact]
    public void APlayerPastACitySeesItsSavedStampDateAndNoStampOfTheNextCity()
    {
        // A stamp date saved as Stamped-ISTANBUL is shown as stored; at highest 54 nothing of
        // PARIS appears yet.
        string output = Start(54, "click PassportButton\nwait 1\nshow PassportPanel\n", ",\"Stamped-ISTANBUL\":\"03.05.2026\"");
        Assert.Contains("    page1\n      ISTANBUL\n        Text \"03.05.2026\"\n    page2\n", Game.After(output, "show PassportPanel"));
        Assert.DoesNotContain("PARIS", Game.After(output, "show PassportPanel"));
    }

    [Fact]
    public void TheWelcomeScreenGlows()
    {
        // Eight snapshots at waits of 0.1 to 0.8 seconds, 3.6 seconds in all, sample the glow; the
        // pattern needs glow1, glow2 or glow3 under glows in at least one of them.
        string output = Start(4, string.Concat(Enumerable.Range(0, 8).Select(i => "wait 0." + (i + 1) + "\nshow Parilti\n")));
        Assert.Matches("glows\n    glow[123]", output);
    }
}
