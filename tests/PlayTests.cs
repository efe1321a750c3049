/*
 * Checks play inside a puzzle: tracing letters, word rewards, the word bag, wrong-word counting,
 * the finish, saved progress, the dictionary and the tutorial. Play writes the prefs and clicks
 * Play, so each script starts in the player's current puzzle, while Game.Run alone on fresh data
 * starts in the first puzzle. Grids print as rows between bars, with a letter for an open cell, _
 * for a closed one and . for no cell.
 */
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Puzzle index 2, whose words include KUŞAK, KUŞ, AŞK and KAŞ, with UŞAK as an extra word; no
    /// one-time panel is marked seen, so those panels still open.
    /// </summary>
    const string Returning = "{\"HighestPuzzleIndex\":2,\"CurrentPuzzleIndex\":2}";

    static string Play(string data, string prefs, string commands)
    {
        Game.SetPrefs(data, prefs);
        return Game.Run(data, "wait 3\nclick PlayButtonInMainScreen\nwait 2\n" + commands);
    }

    static string Trace(string letters)
    {
        // Space-separated names each become a LetterContainer path; names such as K2 are passed
        // through whole.
        return "drag LetterContainer/" + letters.Replace(" ", " LetterContainer/") + "\n";
    }

    [Fact]
    public void TracingAddsEachLetterOnceStepsBackAndShuffleReorders()
    {
        // After down on K and enter on O, entering K again steps back to K alone. O, L and the
        // used K then give KOL with the repeated K ignored, and up ends the word, which lands in
        // the second column.
        string output = Game.Run(Game.NewData(), "wait 4\nshow LetterContainer\nclick ShuffleButton\nwait 1\nshow ControlsPanel/LetterContainer\n"
            + "down LetterContainer/K\nenter LetterContainer/O\nenter LetterContainer/K\nshow CollectedStringPanel\n"
            + "enter LetterContainer/O\nenter LetterContainer/L\nenter LetterContainer/K\nshow CollectedStringPanel/Text\nup LetterContainer/L\nwait 2\nshow glg\n");
        Assert.NotEqual(Game.After(output, "show LetterContainer"), Game.After(output, "show ControlsPanel/LetterContainer"));
        Assert.Contains("Text \"K\"", Game.After(output, "show CollectedStringPanel"));
        Assert.Contains("Text \"KOL\"", Game.After(output, "show CollectedStringPanel/Text"));
        Assert.Contains("| _ K _ _ |\n  | . O . . |\n  | . L . . |", Game.After(output, "show glg"));
    }

    [Fact]
    public void FoundWordPaysItsBonusCoinsOnceExtraWordGoesToTheBagWrongWordChangesNothing()
    {
        // KAŞ pays its bonus only once: the first find shows a celebration and takes the coins to
        // 203, and the second shows none and leaves 203. AKŞ is no word and opens no cell, and
        // UŞAK goes to the bag, whose button then counts 1 and whose panel closes when clicked.
        string output = Play(Game.NewData(), Returning, "show BonusWordInformPanel\n" + Trace("K A Ş") + "wait 0.5\nshow CelebrationPanel\nwait 3\nshow glg\nshow ShopButton\n"
            + Trace("K A Ş") + "wait 0.5\nshow gameplaypanel/CelebrationPanel\nwait 3\nshow TopBar/ShopButton\n"
            + Trace("A K Ş") + "wait 1\nshow gameplaypanel/glg\n"
            + Trace("U Ş A K") + "wait 1\nshow ExtraWordInformPanel\nclick ExtraWordInformCloseButton\nclick WordBagButton\nwait 1\nshow WordBagButton\nshow extraWordPanel\nclick extraWordPanel\nwait 1\nshow gameplaypanel/extraWordPanel\n");
        Assert.Contains("Bonus kelimeyi bul", Game.After(output, "show BonusWordInformPanel"));
        Assert.Contains("Text \"", Game.After(output, "show CelebrationPanel"));
        Assert.Contains("| _ . . K A Ş |", Game.After(output, "show glg"));
        Assert.Contains("\"203\"", Game.After(output, "show ShopButton"));
        Assert.Equal("", Game.After(output, "show gameplaypanel/CelebrationPanel"));
        Assert.Contains("\"203\"", Game.After(output, "show TopBar/ShopButton"));
        Assert.Contains("| _ _ _ _ _ . |\n  | _ . . _ . . |\n  | _ . . K A Ş |", Game.After(output, "show gameplaypanel/glg"));
        Assert.Contains("Bulmacada olmayan kelimeler", Game.After(output, "show ExtraWordInformPanel"));
        Assert.Contains("Text \"1\"", Game.After(output, "show WordBagButton"));
        Assert.Contains("extraWordText \"UŞAK\"", Game.After(output, "show extraWordPanel"));
        Assert.DoesNotContain("UŞAK", Game.After(output, "show gameplaypanel/extraWordPanel"));
    }

    [Fact]
    public void SixWrongWordsShowTheWatchButtonAOneLetterTapIsNotCounted()
    {
        // Five wrong words at puzzle index 3; the one-letter N after them clears the collected
        // letters without counting, so the watch button appears only after N Z, the sixth.
        string wrong = Trace("Z N D") + Trace("Z N E") + Trace("D Z") + Trace("E Z") + Trace("İ Z");
        string output = Play(Game.NewData(), "{\"HighestPuzzleIndex\":3,\"CurrentPuzzleIndex\":3}", "click DictionaryInformCloseButton\n" + wrong
            + Trace("N") + "show CollectedStringPanel\nshow WatchButtonInGame\n" + Trace("N Z") + "wait 1\nshow gameplaypanel/WatchButtonInGame\n");
        Assert.Equal("", Game.After(output, "show CollectedStringPanel"));
        Assert.Equal("", Game.After(output, "show WatchButtonInGame"));
        Assert.Contains("WatchButtonInGame [button]", Game.After(output, "show gameplaypanel/WatchButtonInGame"));
    }

    [Fact]
    public void LastWordIsHighlightedThenFinishAddsScoreAndBagCoinsAndNextOpensTheNextPuzzle()
    {
        string data = Game.NewData();
        // KUŞAK and KUŞ are found, UŞAK goes to the bag, and AŞK leaves KAŞ as the last word,
        // whose cell 16 is highlighted. Coins end at 204: the starting 200, 3 for KAŞ and 1 for
        // the bag word.
        string output = Play(data, Returning, Trace("K U Ş A K2") + Trace("K U Ş") + Trace("U Ş A K") + "wait 1\nclick ExtraWordInformCloseButton\n"
            + Trace("A Ş K") + "wait 3.5\nshow glg/16\n" + Trace("K A Ş") + "wait 10\nshow gameplaypanel\nclick FinishDictionaryButton\nshow WordListContent\n"
            + "click DictionaryCloseButton\nclick nextButton\nwait 2\nshow LevelNameText\nshow glg\n");
        Assert.Contains("highlight", Game.After(output, "show glg/16"));
        string finish = Game.After(output, "show gameplaypanel");
        Assert.Contains("ScoreText \"", finish);
        Assert.DoesNotContain("ScoreText \"0\"", finish);
        Assert.Contains("Text \"204\"", finish);
        Assert.Contains("FinishLevelEpisodeText \"TAMAMLANDI\"", finish);
        Assert.Contains("nextButton \"SONRAKİ\" [button]", finish);
        Assert.Contains("reported", output);
        foreach (var word in new[] { "KUŞAK", "KUŞ", "AŞK", "KAŞ", "UŞAK" })
            Assert.Contains("Text \"" + word + "\"", Game.After(output, "show WordListContent"));
        Assert.Contains("İSTANBUL 4", Game.After(output, "show LevelNameText"));
        Assert.Contains("| _ _ _ _ _ |", Game.After(output, "show glg"));
        // Finishing index 2 saves 3 as the highest index, and next opens İSTANBUL 4 empty.
        Assert.Contains("\"HighestPuzzleIndex\": 3", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
    }

    [Fact]
    public void QuittingMidPuzzleKeepsFoundWordsHintsExtraWordsCreditAndScore()
    {
        string data = Game.NewData();
        // Starts with 500 coins and a score of 42; the random hint costs 25, leaving 475. The
        // second run reopens the puzzle with KUŞ down the first column, the same 7 closed cells as
        // before quitting, and UŞAK still in the bag.
        string before = Play(data, "{\"HighestPuzzleIndex\":2,\"CurrentPuzzleIndex\":2,\"Credit\":500,\"Score\":42}",
            Trace("K U Ş") + Trace("U Ş A K") + "wait 1\nclick RandomHintButton\nwait 2\nshow glg\n");
        string output = Game.Run(data, "wait 3\nshow WellcomeScreen\nclick PlayButtonInMainScreen\nwait 2\nshow glg\nshow WordBagButton\nclick WordBagButton\nwait 1\nshow extraWordPanel\n");
        string welcome = Game.After(output, "show WellcomeScreen");
        Assert.Contains("ScoreTextInMainScreen \"42\"", welcome);
        Assert.Contains("Text \"475\"", welcome);
        string grid = Game.After(output, "show glg");
        Assert.Contains("| K ", grid);
        Assert.Contains("| U .", grid);
        Assert.Contains("| Ş .", grid);
        Assert.Equal(7, Game.After(before, "show glg").Count(c => c == '_'));
        Assert.Equal(7, grid.Count(c => c == '_'));
        Assert.Contains("Text \"1\"", Game.After(output, "show WordBagButton"));
        Assert.Contains("\"UŞAK\"", Game.After(output, "show extraWordPanel"));
    }

    [Fact]
    public void DictionaryListsFoundWordsAndASwipeOnAFoundWordOpensItsDefinition()
    {
        // The dictionary button stays hidden until a word is found. A 400-unit swipe right from
        // KUŞAK's first cell opens its definition, while a swipe down or one of 10 units opens
        // nothing; closing the list leaves KUŞAK out of the panel.
        string output = Play(Game.NewData(), Returning, "show dictionarybutton\n" + Trace("K U Ş A K2") + "wait 2\nshow gameplaypanel/dictionarybutton\n"
            + "down glg/0 0 0\nup glg/0 400 0\nshow DictionaryPanel\nkey Escape\n"
            + "down glg/0 0 0\nup glg/0 0 -400\nshow Canvas/DictionaryPanel\ndown glg/0 0 0\nup glg/0 10 0\nshow DictionaryPanel/DefinitionPage\n"
            + "click gameplaypanel/dictionarybutton\nshow WordListPage\nclick WordListContent/KUŞAK\nshow DefinitionPage\nclick DictionaryBackButton\nshow Canvas/DictionaryPanel/WordListPage\n"
            + "click DictionaryCloseButton\nshow DictionaryPanel/WordListPage\n");
        Assert.Equal("", Game.After(output, "show dictionarybutton"));
        Assert.Contains("SÖZLÜK", Game.After(output, "show gameplaypanel/dictionarybutton"));
        Assert.Contains("DefinitionWordText \"KUŞAK\"", Game.After(output, "show DictionaryPanel"));
        Assert.Equal("", Game.After(output, "show Canvas/DictionaryPanel"));
        Assert.Equal("", Game.After(output, "show DictionaryPanel/DefinitionPage"));
        Assert.Contains("KUŞAK [button]", Game.After(output, "show WordListPage"));
        Assert.Contains("Bele sarılan uzun kumaş", Game.After(output, "show DefinitionPage"));
        Assert.Contains("KUŞAK [button]", Game.After(output, "show Canvas/DictionaryPanel/WordListPage"));
        Assert.DoesNotContain("KUŞAK", Game.After(output, "show DictionaryPanel/WordListPage"));
    }

    [Fact]
    public void DictionaryInformPanelShowsOnceFromTheFourthPuzzle()
    {
        string data = Game.NewData();
        // Index 3 shows the dictionary panel once: a second run on the same data shows none, and
        // index 2 shows none at all.
        string first = Play(data, "{\"HighestPuzzleIndex\":3,\"CurrentPuzzleIndex\":3}", "show DictionaryInformPanel\nclick DictionaryInformCloseButton\nwait 1\nshow Canvas/DictionaryInformPanel\nquit\n");
        Assert.Contains("ilk harfini sağa ya da aşağı kaydır", Game.After(first, "show DictionaryInformPanel"));
        Assert.Equal("", Game.After(first, "show Canvas/DictionaryInformPanel"));
        string again = Game.Run(data, "wait 3\nclick PlayButtonInMainScreen\nwait 2\nshow DictionaryInformPanel\n");
        Assert.DoesNotContain("DictionaryInformText", Game.After(again, "show DictionaryInformPanel"));
        Assert.DoesNotContain("DictionaryInformText", Game.After(Play(Game.NewData(), Returning, "show DictionaryInformPanel\n"), "show DictionaryInformPanel"));
    }

    [Fact]
    public void TutorialGuidesTheFirstPuzzleUntilAWordIsFoundWithoutDictionaryOrLastWordHighlight()
    {
        // Finding KOL rather than the tutorial's OKUL is enough to close the tutorial; the first
        // puzzle also shows no dictionary button and no highlight on cell 0.
        string output = Game.Run(Game.NewData(), "wait 4\nshow TutorialController\n" + Trace("K O L") + "wait 5\nshow TutorialController/TutorialPanel\nshow dictionarybutton\nshow glg/0\n");
        Assert.Contains("Harfleri sırayla birleştirerek OKUL kelimesini bul!", Game.After(output, "show TutorialController"));
        Assert.Equal("", Game.After(output, "show TutorialController/TutorialPanel"));
        Assert.Equal("", Game.After(output, "show dictionarybutton"));
        Assert.DoesNotContain("highlight", Game.After(output, "show glg/0"));
    }
}
