/*
 * Converts word-puzzle data between JSON text files in Application.persistentDataPath and
 * WordGame.Puzzle objects, and checks puzzle words against the keys of a bundled resource. The
 * serializable PuzzleList, Puzzle and PuzzleWord classes mirror the JSON shape that JsonUtility
 * reads and writes. The import methods parse JSON into these classes and copy each entry's grid
 * size, letters and word placements into WordGame puzzles, either existing ones or clones of
 * puzzlePrefab that are appended to gamepuzzles; all of them except ImportOnlyPuzzleWords shuffle
 * the letters. ExportCityPuzzles turns gamepuzzles back into JSON, and the two word-check methods
 * write their results to text files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WordGame;

namespace LevelImporter
{   
    /// <summary>
    /// Wraps the list in an object because JsonUtility cannot read or write a bare top-level JSON
    /// array, so the file must hold an object with a puzzles key.
    /// </summary>
    [Serializable]
    public class PuzzleList
    {
        public List<Puzzle> puzzles;

    }

    /// <summary>
    /// JSON form of one puzzle; JsonUtility fills fields only when their names match the JSON keys
    /// exactly, including case. puzzleOrderNumber feeds the start-index range in Import and
    /// NewImport, and ExportCityPuzzles rewrites it and puzzleName.
    /// </summary>
    [Serializable]
    public class Puzzle
    {
        public int puzzleOrderNumber;
        public int row;
        public int column;
        public string puzzleName;
        public string LettersInPuzzle;
        public List<PuzzleWord> PuzzleWords;
    }



    /// <summary>
    /// JSON form of one placed word; every import and the export copy these five fields one by one
    /// to or from WordGame.PuzzleWord.
    /// </summary>
    [Serializable]
    public class PuzzleWord
    {
        public int startRow;
        public int startColumn;
        public string word;
        public bool isHorizontal;
        public bool isBonusWord;
    }

    /// <summary>
    /// Public methods take no parameters and read their inputs from the serialized fields below,
    /// reporting early exits through infoText or NewInfoText, so each can be bound directly to a
    /// button click.
    /// </summary>
    public class LevelImporter : MonoBehaviour
    {

        /// <summary>
        /// Read by Import and ImportOnlyPuzzleWordsMulti as a file name relative to
        /// Application.persistentDataPath.
        /// </summary>
        [SerializeField] public InputField fileNameInputField;
        /// <summary>
        /// This and the next four fields feed Import only: an integer start index, comma-separated
        /// puzzle names and colors, and three level strings copied into every created puzzle.
        /// </summary>
        [SerializeField] public InputField startIndexInputField;
        [SerializeField] public InputField puzzelNamesInputField;
        [SerializeField] public InputField puzzleColorsInputField;
        [SerializeField] public InputField puzzleLevelNameInputField;
        [SerializeField] public InputField puzzleUpperLevelInputField;
        [SerializeField] public InputField puzzleUpperLeveDispayInputField;
        /// <summary>
        /// Holds the JSON of a single Puzzle object, not a PuzzleList, for ImportOnlyPuzzleWords.
        /// </summary>
        [SerializeField] public InputField SinglePuzzleWordsInput;
        /// <summary>
        /// File name in persistentDataPath of the word list checked by FindWordsNotIncludeDict.
        /// </summary>
        [SerializeField] public InputField DictionaryFileName;

        [Space(20)]
        [Header("New Import")]
        [SerializeField] public Text NewInfoText;
        [SerializeField] public Button ConfirmButton;
        /// <summary>
        /// File name in persistentDataPath read by NewImport, which expects seven lines, and
        /// CreateDailyPuzzles, which expects two.
        /// </summary>
        [SerializeField] public InputField NewFileInputField;

        /// <summary>
        /// Status output for Import, ImportOnlyPuzzleWordsMulti and FindWordsNotIncludeDict.
        /// </summary>
        [SerializeField] public Text infoText;

        /// <summary>
        /// Last loaded JSON puzzle list; LoadFromDisc, NewImport and CreateDailyPuzzles replace it
        /// wholesale, and the import loops walk it in order.
        /// </summary>
        [SerializeField] public List<Puzzle> jsonPuzzles = new List<Puzzle>();

        /// <summary>
        /// Existing puzzle that ImportOnlyPuzzleWords overwrites in place.
        /// </summary>
        public WordGame.Puzzle singlePuzzle;

        /// <summary>
        /// wordPuzzles holds existing puzzles that ImportOnlyPuzzleWordsMulti updates pairwise with
        /// jsonPuzzles by list index.
        /// </summary>
        [Space(20)]
        [Header("ImportOnlyPuzzleWords Puzzles")]
        [SerializeField]
        public List<WordGame.Puzzle> wordPuzzles = new List<WordGame.Puzzle>();
        /// <summary>
        /// Template cloned with Instantiate once per JSON puzzle in Import, NewImport and
        /// CreateDailyPuzzles.
        /// </summary>
        public WordGame.Puzzle puzzlePrefab;
        /// <summary>
        /// Next order number for ExportCityPuzzles; it goes up by one per exported puzzle and keeps
        /// its new value afterward.
        /// </summary>
        public int puzzleStartNo;
        /// <summary>
        /// Numeric base of the export file name, so 5 writes 5.json.
        /// </summary>
        public int filenameForExport;

        /// <summary>
        /// gamepuzzles collects every puzzle created by Import, NewImport and CreateDailyPuzzles
        /// and is not cleared anywhere here, so repeated imports add to it; ExportCityPuzzles
        /// serializes all of it.
        /// </summary>
        [Space(20)]
        [Header("Export Puzzles")]
        [SerializeField] public List<WordGame.Puzzle> gamepuzzles = new List<WordGame.Puzzle>();



        /// <summary>
        /// Replaces singlePuzzle's grid size, letters and words with those parsed from
        /// SinglePuzzleWordsInput, clearing the old words first so only the parsed ones remain.
        /// Name and level fields stay as they were, and the letters keep their given order.
        /// </summary>
        public void ImportOnlyPuzzleWords()
        {
            Puzzle jpuzzle = JsonUtility.FromJson<Puzzle>(SinglePuzzleWordsInput.text);

            singlePuzzle.columnCount = jpuzzle.column;
            singlePuzzle.rowCount = jpuzzle.row;
            singlePuzzle.LettersInPuzzle = jpuzzle.LettersInPuzzle;

            singlePuzzle.PuzzleWords.Clear();
            for (int i = 0; i < jpuzzle.PuzzleWords.Count; i++)
            {
                WordGame.PuzzleWord pw = new WordGame.PuzzleWord();
                pw.word = jpuzzle.PuzzleWords[i].word;
                pw.isBonusWord = jpuzzle.PuzzleWords[i].isBonusWord;
                pw.isHorizontal = jpuzzle.PuzzleWords[i].isHorizontal;
                pw.startColumn = jpuzzle.PuzzleWords[i].startColumn;
                pw.startRow = jpuzzle.PuzzleWords[i].startRow;

                singlePuzzle.PuzzleWords.Add(pw);
            }
        }


        /// <summary>
        /// Loads the file named in fileNameInputField and copies the Nth JSON puzzle onto
        /// wordPuzzles[N], giving each a fresh word list and shuffled letters. If the JSON holds
        /// more puzzles than wordPuzzles, or a slot is null, the loop stops there; leftover
        /// wordPuzzles entries are left untouched.
        /// </summary>
        public void ImportOnlyPuzzleWordsMulti()
        {
            if (string.IsNullOrEmpty(fileNameInputField.text))
            {
                infoText.text = fileNameInputField.name + " is empty";
                return;
            }

            LoadFromDisc(fileNameInputField.text);

            // Created once before the loop so all puzzles draw from one sequence instead of
            // reseeding per puzzle.
            System.Random random = new System.Random();
            int index = 0;
            foreach (Puzzle jpuzzle in jsonPuzzles)
            {
                WordGame.Puzzle sp = index < wordPuzzles.Count ? wordPuzzles[index] : null;
    if (sp == null) { break; }

                List<WordGame.PuzzleWord> PuzzleWords = new List<WordGame.PuzzleWord>();
                foreach (PuzzleWord jpw in jpuzzle.PuzzleWords)
                {
                    WordGame.PuzzleWord spw = new WordGame.PuzzleWord();

                    spw.startRow = jpw.startRow;
                    spw.startColumn = jpw.startColumn;
                    spw.isBonusWord = jpw.isBonusWord;
                    spw.isHorizontal = jpw.isHorizontal;
                    spw.word = jpw.word;


                    PuzzleWords.Add(spw);
                }

                sp.LettersInPuzzle = jpuzzle.LettersInPuzzle;
                sp.columnCount = jpuzzle.column;
                sp.rowCount = jpuzzle.row;

                // Assigns a new list instead of clearing the old one, so any other reference to
                // the previous list keeps its contents.
                sp.PuzzleWords = PuzzleWords;

                string letters = sp.LettersInPuzzle;

                char[] lettersarray = letters.ToCharArray();
                int n = lettersarray.Length;
                // Fisher–Yates shuffle: n walks down from the last index and each position swaps
                // with a random index at or below it, giving every order equal odds. For "ABC",
                // index 2 swaps with one of 0..2, then index 1 with one of 0..1; strings of length
                // 0 or 1 skip the loop.
                while (n > 1)
                {
                    n--;
                    int k = random.Next(n + 1);
                    char value = lettersarray[k];
                    lettersarray[k] = lettersarray[n];
                    lettersarray[n] = value;
                }
                string newletters = new string(lettersarray);
                sp.LettersInPuzzle = newletters;


                index++;
            }
        }



        public void RenameDailyPuzzles()
        {
            int puzzleNo = 1;
            foreach (WordGame.Puzzle p in wordPuzzles)
            {
                puzzleNo++;
            }

        }

        /// <summary>
        /// Builds new puzzles from a seven-line file: start index, comma-separated names,
        /// comma-separated colors, level name, upper level, upper level display, and a PuzzleList
        /// JSON on the last line. A different line count or a first line that is not an integer
        /// stops with a message in NewInfoText.
        /// </summary>
        public void NewImport()
        {
            NewInfoText.text = "start...";

            if (string.IsNullOrEmpty(NewFileInputField.text))
            {
                NewInfoText.text = NewFileInputField.name + " is empty";
                return;
            }

            string path = Path.Combine(Application.persistentDataPath, NewFileInputField.text);

            if (!File.Exists(path))
            {
                NewInfoText.text = NewFileInputField.text + " is not exist";
                return;
            }

            string[] lines = File.ReadAllLines(path);

            if (lines.Length != 7)
            {
                NewInfoText.text = NewFileInputField.text + " file line is not 7";
                return;
            }

            int value;
            if (!int.TryParse(lines[0], out value))
            {
                NewInfoText.text = string.Format("start index is not parsed {0} ", lines[0]);
                return;
            }


            // Splits on commas and drops empty entries, so "A,,B" gives two names; ReadAllLines
            // has already removed the line breaks.
            var puzzelNames = lines[1].Split(new[] { "\r", "\n", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            var colorNames = lines[2].Split(new[] { "\r", "\n", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();

            var puzzleLevelName = lines[3];
            var puzzleUpperLevel = lines[4];
            var puzzleUpperLeveDispay = lines[5];

            PuzzleList pl = JsonUtility.FromJson<PuzzleList>(lines[6]);
            jsonPuzzles = pl.puzzles;
            // Each name and each color covers a group of nine puzzles: 18 puzzles pass with two
            // names, 19 need a third. An empty puzzle list passes this check and then makes First
            // below throw.
            if (jsonPuzzles.Count > 9 * puzzelNames.Count || jsonPuzzles.Count > 9 * colorNames.Count)
            {
                NewInfoText.text = "puzzle names or colors are less than one for each 9 puzzles";
                return;
            }

            int minvalue, maxvalue;

            // When the smallest puzzleOrderNumber equals the start index, the range comes from the
            // data, so orders 1..27 with start 1 give 1 and 27; otherwise it is a fixed window of
            // 54 beginning at the start index.
            if (jsonPuzzles.OrderBy(a => a.puzzleOrderNumber).First().puzzleOrderNumber == value)
            {
                minvalue = jsonPuzzles.OrderBy(a => a.puzzleOrderNumber).First().puzzleOrderNumber;
                maxvalue = jsonPuzzles.OrderByDescending(a => a.puzzleOrderNumber).First().puzzleOrderNumber;
            }
            else
            {
                minvalue = value;
                maxvalue = value + 53;
            }


            // Integer division: maxvalue 107 gives 1 and 108 gives 2.
            var coverPuzzleCount = maxvalue / 54;

            System.Random random = new System.Random();
            int index = 0;
            foreach (Puzzle jpuzzle in jsonPuzzles)
            {
                // Each JSON puzzle becomes a new clone of puzzlePrefab; no existing puzzle is
                // changed.
                WordGame.Puzzle newPuzzle = Instantiate(puzzlePrefab);

                List<WordGame.PuzzleWord> PuzzleWords = new List<WordGame.PuzzleWord>();
                foreach (PuzzleWord jpw in jpuzzle.PuzzleWords)
                {
                    WordGame.PuzzleWord spw = new WordGame.PuzzleWord();

                    spw.startRow = jpw.startRow;
                    spw.startColumn = jpw.startColumn;
                    spw.isBonusWord = jpw.isBonusWord;
                    spw.isHorizontal = jpw.isHorizontal;
                    spw.word = jpw.word;


                    PuzzleWords.Add(spw);
                }

                newPuzzle.LettersInPuzzle = jpuzzle.LettersInPuzzle;
                newPuzzle.columnCount = jpuzzle.column;
                newPuzzle.rowCount = jpuzzle.row;

                newPuzzle.PuzzleWords = PuzzleWords;

                // Indexes 0..8 use the first name with suffixes 1..9, and index 9 starts the
                // second name at 1. Upper-casing uses Turkish rules, so i becomes İ and ı becomes
                // I.
                newPuzzle.puzzleName = puzzelNames[index / 9].ToUpper(new CultureInfo("tr-TR", false)) + " " + ((index % 9) + 1).ToString();


                newPuzzle.LevelColor = colorNames[index / 9];
                // Group number counted from 1: index 9 with level name "L" gives "L2".
                newPuzzle.puzzleLevel = puzzleLevelName + (index / 9 + 1).ToString();
                newPuzzle.puzzleUpperLevel = puzzleUpperLevel;
                newPuzzle.puzzleUpperDisplay = puzzleUpperLeveDispay;

                string letters = newPuzzle.LettersInPuzzle;

                char[] lettersarray = letters.ToCharArray();
                int n = lettersarray.Length;
                while (n > 1)
                {
                    n--;
                    int k = random.Next(n + 1);
                    char letter = lettersarray[k];
                    lettersarray[k] = lettersarray[n];
                    lettersarray[n] = letter;
                }
                string newletters = new string(lettersarray);
                newPuzzle.LettersInPuzzle = newletters;
                gamepuzzles.Add(newPuzzle);


                index++;
            }
            NewInfoText.text = "Ends";
        }

        /// <summary>
        /// Builds new puzzles from a two-line file, an integer start index and a PuzzleList JSON;
        /// the index is only checked for parsing. Words, grid and letters come from the JSON, while
        /// name, color and level fields are copied from a clone of a randomly chosen puzzle in the
        /// scene's PuzzleTester.
        /// </summary>
        public void CreateDailyPuzzles()
        {
            NewInfoText.text = "start...";

            if (string.IsNullOrEmpty(NewFileInputField.text))
            {
                NewInfoText.text = NewFileInputField.name + " is empty";
                return;
            }

            string path = Path.Combine(Application.persistentDataPath, NewFileInputField.text);

            if (!File.Exists(path))
            {
                NewInfoText.text = NewFileInputField.text + " is not exist";
                return;
            }

            string[] lines = File.ReadAllLines(path);

            if (lines.Length != 2)
            {
                NewInfoText.text = NewFileInputField.text + " file line is not 2";
                return;
            }

            int value;
            if (!int.TryParse(lines[0], out value))
            {
                NewInfoText.text = string.Format("start index is not parsed {0} ", lines[0]);
                return;
            }

            PuzzleList pl = JsonUtility.FromJson<PuzzleList>(lines[1]);
            jsonPuzzles = pl.puzzles;

            System.Random random = new System.Random();
            int index = 0;
            foreach (Puzzle jpuzzle in jsonPuzzles)
            {
                WordGame.Puzzle newPuzzle = Instantiate(puzzlePrefab);
                // Random.Range with int arguments excludes the maximum, so any index from 0 to
                // Count - 1 can come up. Each puzzle draws independently, so one source can be
                // chosen more than once.
                WordGame.Puzzle oldPuzzle = Instantiate(FindObjectOfType<PuzzleTester>().AllPuzzles[UnityEngine.Random.Range(0, FindObjectOfType<PuzzleTester>().AllPuzzles.Count)]);

                List<WordGame.PuzzleWord> PuzzleWords = new List<WordGame.PuzzleWord>();
                foreach (PuzzleWord jpw in jpuzzle.PuzzleWords)
                {
                    WordGame.PuzzleWord spw = new WordGame.PuzzleWord();

                    spw.startRow = jpw.startRow;
                    spw.startColumn = jpw.startColumn;
                    spw.isBonusWord = jpw.isBonusWord;
                    spw.isHorizontal = jpw.isHorizontal;
                    spw.word = jpw.word;


                    PuzzleWords.Add(spw);
                }

                newPuzzle.LettersInPuzzle = jpuzzle.LettersInPuzzle;
                newPuzzle.columnCount = jpuzzle.column;
                newPuzzle.rowCount = jpuzzle.row;

                newPuzzle.PuzzleWords = PuzzleWords;

                newPuzzle.puzzleName = oldPuzzle.puzzleName;

                newPuzzle.LevelColor = oldPuzzle.LevelColor;
                newPuzzle.puzzleLevel = oldPuzzle.puzzleLevel;
                newPuzzle.puzzleUpperLevel = oldPuzzle.puzzleUpperLevel;
                newPuzzle.puzzleUpperDisplay = oldPuzzle.puzzleUpperDisplay;

                string letters = newPuzzle.LettersInPuzzle;

                char[] lettersarray = letters.ToCharArray();
                int n = lettersarray.Length;
                while (n > 1)
                {
                    n--;
                    int k = random.Next(n + 1);
                    char letter = lettersarray[k];
                    lettersarray[k] = lettersarray[n];
                    lettersarray[n] = letter;
                }
                string newletters = new string(lettersarray);
                newPuzzle.LettersInPuzzle = newletters;
                gamepuzzles.Add(newPuzzle);


                index++;
            }
            NewInfoText.text = "Ends";

        }

        /// <summary>
        /// Same conversion as NewImport, but the file name, start index, names, colors and level
        /// strings come from the UI fields, and the JSON is read by LoadFromDisc. Fields are
        /// checked in order, and the first empty or unparsable one stops the run with its message
        /// in infoText.
        /// </summary>
        public void Import()
        {


            if (string.IsNullOrEmpty(fileNameInputField.text))
            {
                infoText.text = fileNameInputField.name + " is empty";
                return;
            }

            if (string.IsNullOrEmpty(startIndexInputField.text))
            {
                infoText.text = startIndexInputField.name + " is empty";
                return;
            }

            int value;
            if (!int.TryParse(startIndexInputField.text, out value))
            {
                infoText.text = startIndexInputField.name + " parse edemedi";
                return;
            }

            if (string.IsNullOrEmpty(puzzelNamesInputField.text))
            {
                infoText.text = puzzelNamesInputField.name + " is empty";
                return;
            }



            // Plain split keeps empty entries, so "A,,B" gives three names with an empty middle
            // one, and each counts toward the nine-per-name check.
            var puzzelNames = puzzelNamesInputField.text.Split(new[] { ',' }).ToList();


            if (string.IsNullOrEmpty(puzzleColorsInputField.text))
            {
                infoText.text = puzzleColorsInputField.name + " is empty";
                return;
            }

            var colorNames = puzzleColorsInputField.text.Split(new[] { ',' }).ToList();

            if (string.IsNullOrEmpty(puzzleLevelNameInputField.text))
            {
                infoText.text = puzzleLevelNameInputField.name + " is empty";
                return;
            }
            string puzzleLevelName = puzzleLevelNameInputField.text;

            if (string.IsNullOrEmpty(puzzleUpperLevelInputField.text))
            {
                infoText.text = puzzleUpperLevelInputField.name + " is empty";
                return;
            }
            string puzzleUpperLevel = puzzleUpperLevelInputField.text;

            if (string.IsNullOrEmpty(puzzleUpperLeveDispayInputField.text))
            {
                infoText.text = puzzleUpperLeveDispayInputField.name + " is empty";
                return;
            }
            string puzzleUpperLeveDispay = puzzleUpperLeveDispayInputField.text;


            // A missing file makes File.ReadAllText inside LoadFromDisc throw instead of setting
            // infoText.
            LoadFromDisc(fileNameInputField.text);
            if (jsonPuzzles.Count > 9 * puzzelNames.Count || jsonPuzzles.Count > 9 * colorNames.Count)
            {
                infoText.text = "puzzle names or colors are less than one for each 9 puzzles";
                return;
            }

            // Order numbers are shifted by the start index: orders 1..18 with start 100 give 101
            // and 118, so coverPuzzleCount is 118 / 54 = 2.
            int minvalue = jsonPuzzles.OrderBy(a => a.puzzleOrderNumber).First().puzzleOrderNumber + value;
            int maxvalue = jsonPuzzles.OrderByDescending(a => a.puzzleOrderNumber).First().puzzleOrderNumber + value;
            var coverPuzzleCount = maxvalue / 54;

            System.Random random = new System.Random();
            int index = 0;
            foreach (Puzzle jpuzzle in jsonPuzzles)
            {
                WordGame.Puzzle newPuzzle = Instantiate(puzzlePrefab);

                List<WordGame.PuzzleWord> PuzzleWords = new List<WordGame.PuzzleWord>();
                foreach (PuzzleWord jpw in jpuzzle.PuzzleWords)
                {
                    WordGame.PuzzleWord spw = new WordGame.PuzzleWord();

                    spw.startRow = jpw.startRow;
                    spw.startColumn = jpw.startColumn;
                    spw.isBonusWord = jpw.isBonusWord;
                    spw.isHorizontal = jpw.isHorizontal;
                    spw.word = jpw.word;

                    PuzzleWords.Add(spw);
                }

                newPuzzle.LettersInPuzzle = jpuzzle.LettersInPuzzle;
                newPuzzle.columnCount = jpuzzle.column;
                newPuzzle.rowCount = jpuzzle.row;

                newPuzzle.PuzzleWords = PuzzleWords;

                newPuzzle.puzzleName = puzzelNames[index / 9].ToUpper(new CultureInfo("tr-TR", false)) + " " + ((index % 9) + 1).ToString();


                newPuzzle.LevelColor = colorNames[index / 9];
                newPuzzle.puzzleLevel = puzzleLevelName + (index / 9 + 1).ToString();
                newPuzzle.puzzleUpperLevel = puzzleUpperLevel;
                newPuzzle.puzzleUpperDisplay = puzzleUpperLeveDispay;

                string letters = newPuzzle.LettersInPuzzle;

                char[] lettersarray = letters.ToCharArray();
                int n = lettersarray.Length;
                while (n > 1)
                {
                    n--;
                    int k = random.Next(n + 1);
                    char letter = lettersarray[k];
                    lettersarray[k] = lettersarray[n];
                    lettersarray[n] = letter;
                }
                string newletters = new string(lettersarray);
                newPuzzle.LettersInPuzzle = newletters;
                gamepuzzles.Add(newPuzzle);

                index++;
            }
        }

        /// <summary>
        /// Reads the whole file at persistentDataPath/filename as one PuzzleList JSON and replaces
        /// jsonPuzzles with its list.
        /// </summary>
        private void LoadFromDisc(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);

            PuzzleList pl = JsonUtility.FromJson<PuzzleList>(File.ReadAllText(path));

            jsonPuzzles = pl.puzzles;
        }


        /// <summary>
        /// Reads the word list named in DictionaryFileName, splits it on line breaks and commas,
        /// removes duplicates, and writes the entries that are not keys of the Config/tdksozluk
        /// resource to OlmayanKelimeler.txt as one comma-separated line.
        /// </summary>
        public void FindWordsNotIncludeDict()
        {
            Debug.Log("started...");

            if (string.IsNullOrEmpty(DictionaryFileName.text))
            {
                infoText.text = DictionaryFileName.name + " is empty";
                return;
            }

            string path = Path.Combine(Application.persistentDataPath, DictionaryFileName.text);
            string dic = string.Empty;

            // A missing file is only logged; dic stays empty, so the output file is still written,
            // with no words.
            if (File.Exists(path))
            {
                dic = File.ReadAllText(path);
            }
            else
            {
                Debug.Log("file yok..." + path);
            }

            var hepsi = dic.Split(new[] { "\r", "\n", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();

            var farkli = hepsi.Distinct().ToList();

            Debug.Log(farkli.Count);

            string path2 = Path.Combine(Application.persistentDataPath, "OlmayanKelimeler.txt");
            // A StreamWriter built from a path alone overwrites any existing file, and this one is
            // opened before the resource is parsed.
            TextWriter tw = new StreamWriter(path2);

            var d = Resources.Load<TextAsset>("Config/tdksozluk");

            var tdk = JsonUtility.FromJson<TDKSozluk>(d.text);

            // Keeps the first value for a repeated key; only key presence is used later, compared
            // with the default case-sensitive ordinal string equality.
            Dictionary<string, string> mydic = new Dictionary<string, string>();
            for (int i = 0; i < tdk.items.Length; i++)
            {
                if (!mydic.ContainsKey(tdk.items[i].key))
                {
                    mydic.Add(tdk.items[i].key, tdk.items[i].value);
                }

            }

            List<string> olmayanlar = new List<string>();

            foreach (var item in farkli)
            {
                if (!mydic.ContainsKey(item))
                {
                    olmayanlar.Add(item);
                }
            }

            tw.Write(string.Join(",", olmayanlar.ToArray()));
            tw.Close();


            Debug.Log("end...");
        }

        /// <summary>
        /// Writes the puzzles in gamepuzzles, in list order, as a PuzzleList JSON file named
        /// filenameForExport plus .json in persistentDataPath. Each is renamed Level_N with order
        /// number N, counting up from puzzleStartNo: start 10 with three puzzles yields Level_10 to
        /// Level_12 and leaves puzzleStartNo at 13. Color and level fields of the WordGame puzzles
        /// are not written.
        /// </summary>
        public void ExportCityPuzzles()
        {
            string path = Path.Combine(Application.persistentDataPath, filenameForExport + ".json");
            TextWriter tw = new StreamWriter(path);

            List<Puzzle> jpuzzles = new List<Puzzle>();
            for (int j = 0; j < gamepuzzles.Count; j++)
            {
                Puzzle jp = new Puzzle();
                WordGame.Puzzle p = gamepuzzles[j];

                jp.column = p.columnCount;
                jp.row = p.rowCount;
                jp.LettersInPuzzle = p.LettersInPuzzle;
                // The name is built before the post-increment below, so name and order number
                // share the same N.
                jp.puzzleName = "Level_" + puzzleStartNo;
                jp.puzzleOrderNumber = puzzleStartNo++;

                List<PuzzleWord> jpuzzlewords = new List<PuzzleWord>();
                foreach (WordGame.PuzzleWord pw in p.PuzzleWords)
                {
                    PuzzleWord jpwd = new PuzzleWord();

                    jpwd.startRow = pw.startRow;
                    jpwd.startColumn = pw.startColumn;
                    jpwd.isBonusWord = pw.isBonusWord;
                    jpwd.isHorizontal = pw.isHorizontal;
                    jpwd.word = pw.word;

                    jpuzzlewords.Add(jpwd);
                }

                jp.PuzzleWords = jpuzzlewords;

                jpuzzles.Add(jp);
            }

            tw.Write(JsonUtility.ToJson(new PuzzleList { puzzles = jpuzzles }));
            tw.Close();

            Debug.Log("End...");
        }

        /// <summary>
        /// Collects the distinct words, bonus words included, of all puzzles in the scene's
        /// PuzzleTester.AllPuzzles and writes those missing from the Config/tdksozluk keys to
        /// sondortsehirolmayanlar.txt. Each repeated resource key and each missing word is also
        /// logged.
        /// </summary>
        public void FindWordNotIncludeDictionary()
        {
            Debug.Log("Start...");

            var allWords = new List<string>();
            foreach (var p in FindObjectOfType<PuzzleTester>().AllPuzzles)
            {
                allWords.AddRange(p.PuzzleWords.Select(a => a.word));
            }

            var farkli = allWords.Distinct().ToList();

            string path = Path.Combine(Application.persistentDataPath, "sondortsehirolmayanlar.txt");
            TextWriter tw = new StreamWriter(path);

            var d = Resources.Load<TextAsset>("Config/tdksozluk");
            var tdk = JsonUtility.FromJson<TDKSozluk>(d.text);

            Dictionary<string, string> mydic = new Dictionary<string, string>();
            for (int i = 0; i < tdk.items.Length; i++)
            {
                if (mydic.ContainsKey(tdk.items[i].key))
                {
                    Debug.Log(tdk.items[i].key + " zaten var...");
                }
                else
                {
                    mydic.Add(tdk.items[i].key, tdk.items[i].value);
                }

            }

            List<string> olmayanlar = new List<string>();

            foreach (var item in farkli)
            {
                if (!mydic.ContainsKey(item))
                {
                    Debug.Log(item + " yok");
                    olmayanlar.Add(item);
                }
            }

            tw.Write(string.Join(",", olmayanlar.ToArray()));
            tw.Close();

            Debug.Log("End...");
        }

    }
}
