/*
 * Runs the level-making tools as scenes through Game.Run: LevelCreator, LevelImporter and
 * FileManager, plus the PositionTester in Main. It checks their printed text and the files they
 * write into the data folder. All splits the output by echoed command, so a test can read the nth
 * run of one command. Lines turns a printed grid into rows and columns, where placed words can be
 * looked up. City is a two-puzzle JSON used as the importer's input files.
 */
using System.Text.RegularExpressions;
using Xunit;

public class ToolTests
{
    // What each run of this command printed, in order.
    static string[] All(string output, string command) => output.Replace("\r", "").Split("\n> ").Where(s => s.StartsWith(command + "\n")).ToArray();

    // The rows of a printed grid, and its columns read downwards.
    static string[] Lines(string grid)
    {
        // Rows are the text between "| " and " |", with spaces removed. Empty cells print as '.',
        // so splitting a line on '.' yields the runs of letters.
        var rows = Regex.Matches(grid, @"\| (.*) \|").Select(m => m.Groups[1].Value.Replace(" ", "")).ToArray();
        // Each column is character c of every row, so every row must be at least as long as the
        // first row.
        var cols = Enumerable.Range(0, rows[0].Length).Select(c => new string(rows.Select(r => r[c]).ToArray()));
        return rows.Concat(cols).ToArray();
    }

    [Fact]
    public void LevelCreatorLaysOutEachLineAndSolvesAPuzzleAgain()
    {
        // The doubled backslash sends a literal \n into the field, so the creator receives two
        // lines, one per puzzle, and prints 2/2. The lowercase kal is still expected in the grid
        // as KAL.
        string output = Game.Run(Game.NewData(), "type inputField KALE,kal,ELA,AL\\nTAŞ,AŞ\nclick SolveButton\nshow messageText\nwait 60\nshow messageText\n"
            + "type puzzleIndexInputField 0\nclick ShowButton\nshow puzzleInfoText\nshow grid\n"
            + "type puzzleIndexInputField 1\nclick ShowButton\nclick SolveAgainButton\nshow puzzleInfoText\nwait 20\nshow puzzleInfoText\nshow grid\n", "LevelCreator");
        string[] message = All(output, "show messageText"), info = All(output, "show puzzleInfoText"), grid = All(output, "show grid");
        Assert.Contains("\"KALEis solving\"", message[0]);
        Assert.Contains("==============2/2==============", output);
        Assert.Contains("\"==== all done ========\"", message[1]);
        // Puzzle1's size is only bounded, at 3 to 9 rows and 4 to 9 columns. The test then checks
        // that each word appears as a dot-separated run in some row or column of the grid.
        Assert.Matches("Puzzle1 [3-9]x[4-9] KALE : 4 words", info[0]);
        var lines = Lines(grid[0]);
        foreach (var word in new[] { "KALE", "KAL", "ELA", "AL" })
            Assert.Contains(lines, l => l.Split('.').Contains(word));
        Assert.Contains("\"Puzzle2 is solving\"", info[1]);
        Assert.Contains("Puzzle2 2x3 TAŞ : 2 words", info[2]);
        Assert.Contains(Lines(grid[1]), l => l.Split('.').Contains("TAŞ"));
    }

    [Fact]
    public void LevelCreatorRefusesEmptyWordsAndABadPuzzleIndex()
    {
        // The index range runs from 0 to 57, so 58 is the first index to be refused.
        string output = Game.Run(Game.NewData(), "click SolveButton\nshow messageText\ntype puzzleIndexInputField 58\nclick ShowButton\nshow puzzleInfoText\n", "LevelCreator");
        Assert.Contains("\"words field can not be empty\"", Game.After(output, "show messageText"));
        Assert.Contains("\"puzzle index must be 0-57\"", Game.After(output, "show puzzleInfoText"));
    }

    /// <summary>
    /// In the first puzzle, KAL has no isHorizontal. In the second, AŞ is marked as a bonus word,
    /// and the export is expected to write it with isHorizontal false.
    /// </summary>
    const string City = "{\"puzzles\":[{\"puzzleOrderNumber\":1,\"row\":3,\"column\":4,\"LettersInPuzzle\":\"KALE\",\"PuzzleWords\":[{\"startRow\":0,\"startColumn\":0,\"word\":\"KALE\",\"isHorizontal\":true},{\"startRow\":0,\"startColumn\":0,\"word\":\"KAL\"}]},"
        + "{\"puzzleOrderNumber\":2,\"row\":2,\"column\":3,\"LettersInPuzzle\":\"TAŞ\",\"PuzzleWords\":[{\"startRow\":0,\"startColumn\":0,\"word\":\"TAŞ\",\"isHorizontal\":true},{\"startRow\":0,\"startColumn\":1,\"word\":\"AŞ\",\"isBonusWord\":true}]}]}";

    [Fact]
    public void LevelImporterImportsCityAndDailyPuzzlesAndExportsThem()
    {
        string data = Game.NewData();
        File.WriteAllText(Path.Combine(data, "city.json"), City);
        // new.txt has seven lines: a count, names, a color, upper-case names, then the JSON.
        // daily.txt has two lines, and the Confirm path rejects it for not having 7.
        File.WriteAllText(Path.Combine(data, "new.txt"), "1\nizmir\n#00FF00\nizmir\nIZMIR\nİZMİR\n" + City + "\n");
        File.WriteAllText(Path.Combine(data, "daily.txt"), "1\n" + City + "\n");
        string output = Game.Run(data, "type fileNameInputField city.json\ntype startIndexInputField 1\ntype puzzelNamesInputField ankara\ntype puzzleColorsInputField #FF0000\n"
            + "type puzzleLevelNameInputField ankara\ntype puzzleUpperLevelInputField ANKARA\ntype puzzleUpperLeveDispayInputField ANKARA\nclick ImportButton\n"
            + "type NewFileInputField new.txt\nclick ConfirmButton\nshow NewInfoText\ntype NewFileInputField daily.txt\nclick DailyButton\n"
            + "inspect LevelImporter gamepuzzles\nclick ExportButton\n", "LevelImporter");
        Assert.Contains("\"Ends\"", Game.After(output, "show NewInfoText"));
        string made = Game.After(output, "inspect LevelImporter gamepuzzles");
        Assert.Contains("\"puzzleUpperLevel\":\"ANKARA\",\"puzzleUpperDisplay\":\"ANKARA\",\"puzzleLevel\":\"ankara1\",\"rowCount\":3,\"columnCount\":4,\"puzzleName\":\"ANKARA 1\"", made);
        Assert.Contains("\"puzzleLevel\":\"izmir1\",\"rowCount\":2,\"columnCount\":3,\"puzzleName\":\"İZMİR 2\"", made);
        // The fifth and sixth lines of the dump are the daily puzzles. Their level and name are
        // expected to come from the existing istanbul or paris sets, not from the input.
        foreach (var daily in made.Split('\n').Skip(4).Take(2))
            Assert.Matches("\"puzzleLevel\":\"(istanbul[1-6]|paris[12])\",\"rowCount\":\\d,\"columnCount\":\\d,\"puzzleName\":\"(İSTANBUL|PARİS) [1-9]\"", daily);
        string export = File.ReadAllText(Path.Combine(data, "0.json"));
        // Each puzzle's letters are sorted before comparing, so the order in which the letters are
        // stored does not matter. AEKL stands for KALE and ATŞ for TAŞ, and each pair appears
        // three times.
        var letters = Regex.Matches(export, "\"LettersInPuzzle\":\"(\\w+)\"").Select(m => string.Concat(m.Groups[1].Value.Order())).ToArray();
        Assert.Equal(new[] { "AEKL", "ATŞ", "AEKL", "ATŞ", "AEKL", "ATŞ" }, letters);
        Assert.Contains("\"puzzleName\":\"Level_5\",\"LettersInPuzzle\"", export);
        Assert.Contains("{\"startRow\":0,\"startColumn\":1,\"word\":\"AŞ\",\"isHorizontal\":false,\"isBonusWord\":true}", export);
    }

    [Fact]
    public void LevelImporterReportsEmptyFieldsMissingFilesAndWrongLineCounts()
    {
        string data = Game.NewData();
        File.WriteAllText(Path.Combine(data, "daily.txt"), "1\n" + City + "\n");
        // The errors come one per step: an empty file name, an unparsable start index "x", an
        // empty file field, a missing none.txt, a two-line daily.txt given to Confirm, and a
        // dictionary check with no dictionary name.
        string output = Game.Run(data, "click ImportButton\nshow infoText\ntype fileNameInputField city.json\ntype startIndexInputField x\nclick ImportButton\nshow infoText\n"
            + "click ConfirmButton\nshow NewInfoText\ntype NewFileInputField none.txt\nclick DailyButton\nshow NewInfoText\n"
            + "type NewFileInputField daily.txt\nclick ConfirmButton\nshow NewInfoText\nclick NotInDictButton\nshow infoText\n", "LevelImporter");
        Assert.Contains("\"fileNameInputField is empty\"", All(output, "show infoText")[0]);
        Assert.Contains("\"startIndexInputField parse edemedi\"", All(output, "show infoText")[1]);
        Assert.Contains("\"NewFileInputField is empty\"", All(output, "show NewInfoText")[0]);
        Assert.Contains("\"none.txt is not exist\"", All(output, "show NewInfoText")[1]);
        Assert.Contains("\"daily.txt file line is not 7\"", All(output, "show NewInfoText")[2]);
        Assert.Contains("\"DictionaryFileName is empty\"", All(output, "show infoText")[2]);
    }

    [Fact]
    public void LevelImporterOverwritesPuzzleWordsAndListsWordsMissingFromTheDictionary()
    {
        string data = Game.NewData();
        // Replacing KAL with ZIRT gives words.json one word that is missing from the dictionary.
        // list.txt repeats KALE and packs two words into one comma line.
        File.WriteAllText(Path.Combine(data, "words.json"), City.Replace("\"KAL\"", "\"ZIRT\""));
        File.WriteAllText(Path.Combine(data, "list.txt"), "KALE\nKAL\nOKUL,FOO\nKALE\n");
        string output = Game.Run(data, "type SinglePuzzleWordsInput {\"row\":2,\"column\":3,\"LettersInPuzzle\":\"TAŞ\",\"PuzzleWords\":[{\"word\":\"TAŞ\",\"isHorizontal\":true}]}\n"
            + "click ImportWordsButton\ninspect LevelImporter singlePuzzle\ntype fileNameInputField words.json\nclick ImportWordsMultiButton\ninspect LevelImporter wordPuzzles\n"
            + "click PuzzlesNotInDictButton\ntype DictionaryFileName list.txt\nclick NotInDictButton\n", "LevelImporter");
        Assert.Contains("\"rowCount\":2,\"columnCount\":3,\"puzzleName\":null,\"LettersInPuzzle\":\"TAŞ\",\"LevelColor\":null,\"PuzzleWords\":[{\"startRow\":0,\"startColumn\":0,\"word\":\"TAŞ\"", Game.After(output, "inspect LevelImporter singlePuzzle"));
        var puzzles = Game.After(output, "inspect LevelImporter wordPuzzles").Split('\n');
        // Importing the multi file overwrites the first puzzles' words and size but keeps their
        // names. puzzles[2] is expected to keep KUŞAK because the file holds only two puzzles.
        Assert.Contains("\"puzzleName\":\"İSTANBUL 2\"", puzzles[1]);
        Assert.Contains("\"rowCount\":2,\"columnCount\":3", puzzles[1]);
        Assert.Contains("\"word\":\"KUŞAK\"", puzzles[2]);
        Assert.Equal("ZIRT,TAŞ,AŞ", File.ReadAllText(Path.Combine(data, "sondortsehirolmayanlar.txt")));
        // Only KAL and FOO from the list are reported as missing. The repeated KALE and the
        // comma-split OKUL are expected to be in the dictionary.
        Assert.Equal("KAL,FOO", File.ReadAllText(Path.Combine(data, "OlmayanKelimeler.txt")));
    }

    [Fact]
    public void LevelCreatorStopsAtThePuzzlesItHasWhenGivenMoreLines()
    {
        // Fifty-nine lines ask for one puzzle more than the 58 indexes, so the last line is
        // expected to print "puzzle is null" after 58/59.
        string lines = string.Concat(Enumerable.Repeat("TAŞ,AŞ\\n", 59));
        string output = Game.Run(Game.NewData(), "type inputField " + lines + "\nclick SolveButton\nwait 100\n", "LevelCreator");
        Assert.Contains("==============58/59==============\npuzzle is null", output.Replace("\r", ""));
    }

    [Fact]
    public void FileManagerMergesFiltersAndGroupsWordLists()
    {
        string data = Game.NewData();
        // The two lists overlap on kale and add accented forms. Going by the expected files, al
        // (two letters) and kalemlik (eight) are dropped by the merge.
        File.WriteAllText(Path.Combine(data, "tr1.txt"), "kale\nelma\nkal\nal\nkâr\nkalemlik");
        File.WriteAllText(Path.Combine(data, "tr2.txt"), "ela\nkale\nmal\nlale\nkar\nîlan");
        string output = Game.Run(data, "click MergeButton\nwait 1\nclick DeleteButton\nwait 1\nclick Find4WordsButton\nwait 1\nclick CreateNewFileButton\nwait 1\nclick Merge37Button\nwait 5\n", "FileManager");
        string F(string name) => File.ReadAllText(Path.Combine(data, name));
        // Ordinal sorting puts "îlan" last, because î sorts after every ASCII letter.
        Assert.Equal("ela elma kal kale kar kâr lale mal îlan", string.Join(" ", F("MergedList.txt").Split('\n', StringSplitOptions.RemoveEmptyEntries).Order(StringComparer.Ordinal)));
        // The filter turns kâr into kar, so only one kar remains, and it turns îlan into ilan.
        Assert.Equal("ela elma ilan kal kale kar lale mal", string.Join(" ", F("MergedAndFilteredWordList.txt").Split('\n', StringSplitOptions.RemoveEmptyEntries).Order(StringComparer.Ordinal)));
        Assert.Equal("elma\nilan\nkale\nlale\n", F("Word4.txt"));
        // Each four-letter word is listed with shorter words made from its letters: kale gives ela
        // and kal, and elma gives ela and mal.
        Assert.Contains("kale, ela, kal", F("LListof4Word.txt"));
        Assert.Contains("elma, ela, mal", F("LListof4Word.txt"));
        Assert.Contains("kale == kale\nelma\nkal\nal\nkâr\nkalemlik\nEnd...", output.Replace("\r", ""));
    }

    [Fact]
    public void FileManagerReadsAWordListWithWindowsLineEnds()
    {
        string data = Game.NewData();
        // The file has CRLF line ends, and Word4.txt is expected to hold elma and kale with plain
        // \n and no \r.
        File.WriteAllText(Path.Combine(data, "MergedAndFilteredWordList.txt"), "ela\r\nelma\r\nkal\r\nkale\r\nmal\r\n");
        Game.Run(data, "click Find4WordsButton\nwait 1\nclick CreateNewFileButton\nwait 1\n", "FileManager");
        Assert.Equal("elma\nkale\n", File.ReadAllText(Path.Combine(data, "Word4.txt")));
        Assert.Contains("kale, ela, kal", File.ReadAllText(Path.Combine(data, "LListof4Word.txt")));
    }

    [Fact]
    public void PositionTesterShowsPositionsAndGoesToTheShopButton()
    {
        // The tester starts at 420,860, and gui get prints the world corners -50,-50 and 480,920.
        // After gui go and three seconds, the tester is expected at 360,800.
        string output = Game.Run(Game.NewData(), "wait 4\nshow PositionTester\ngui get\ngui go\nwait 3\nshow PositionTester\n");
        Assert.Contains("gui: p :(420.0, 860.0, 0.0)lp :(420.0, 860.0, 0.0)slp :(420.0, 860.0, 0.0)", All(output, "show PositionTester")[0]);
        Assert.Contains("gui: go", All(output, "show PositionTester")[0]);
        Assert.Contains("World Corner 0 : (-50.0, -50.0, 0.0)", Game.After(output, "gui get"));
        Assert.Contains("World Corner 2 : (480.0, 920.0, 0.0)", Game.After(output, "gui get"));
        Assert.Contains("gui: p :(360.0, 800.0, 0.0)", All(output, "show PositionTester")[1]);
    }
}
