/*
 * Lays out comma-separated word lists on a rectangular letter grid as a crossword and saves the
 * result into Puzzle assets. SolvePuzzle splits the input field into one line per puzzle and
 * starts PlaceAllWordsToBoard, which sizes the grid from the words and then places the longest
 * remaining word each frame at a random valid start point. Start points come from
 * getAllStartPoing, and the letters are written by placeWordHorizantally or placeWordVertically.
 * If a word cannot be placed, the board and word list are reset, and the grid grows after enough
 * attempts. SolvePuzzleAgain runs the same loop for one existing Puzzle and then hands it to
 * LevelCreatorUI. All methods share the row, column and board fields, so the bounds must be set
 * before InitializeWordBoard rebuilds the board.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WordGame;

/// <summary>
/// Grid generator component: the board list is row-major with row * column cells, and every lookup
/// and bounds check reads the current row and column fields.
/// </summary>
public class LevelCreator : MonoBehaviour {
    /// <summary>
    /// Current grid height. It is set by Start, initBoardBounds and the growth steps, and each
    /// puzzle saves it as rowCount.
    /// </summary>
    public int row;
    public int column;
    public int selectedrow;
    public int selectedcolumn;
    public int wordcountnumber;
    /// <summary>
    /// Words of the puzzle being built, upper-cased and trimmed. Placement restarts from a fresh
    /// copy of this list.
    /// </summary>
    public List<string> words;
    /// <summary>
    /// One entry per non-empty input line; entry c is solved into puzzles[c].
    /// </summary>
    public List<string> wordslist;
    /// <summary>
    /// Cells in row-major order, so the cell at (r, c) sits at index column * r + c (see
    /// getBoardItem).
    /// </summary>
    public List<BoardItem> board = new List<BoardItem>();
    public Text messageText;
    public InputField inputField;
    public Puzzle puzzle;
    /// <summary>
    /// Target assets, matched to input lines by index; a line without a matching asset stops the
    /// run.
    /// </summary>
    public Puzzle[] puzzles;
    public int levelNameStartIndex;
    public bool changePuzzleNumber;

    /// <summary>
    /// Builds a default 5 by 5 empty board so the grid exists before any solve.
    /// </summary>
    void Start() {
        row = 5;
        column = 5;
        InitializeWordBoard();
    }
    /// <summary>
    /// Runs one frame after it starts and trims a spare edge from each puzzle. A product stays 1
    /// only when no factor is 0, so multEndColumn stays 1 when no horizontal word ends exactly at
    /// columnCount. In that case the last column is unused and columnCount drops by one.
    /// </summary>
    IEnumerator checkPuzzle() {

        yield return null;
        foreach (Puzzle puzzle in puzzles) {
            // Products of all start rows and start columns; any word starting at 0 makes the
            // product 0.
            int multStartRow = 1;
            int multStartColumn = 1;

            int multEndRow = 1;
            int multEndColumn = 1;

            foreach (var puzzleword in puzzle.PuzzleWords) {
                multStartRow *= puzzleword.startRow;
                multStartColumn *= puzzleword.startColumn;
                if (puzzleword.isHorizontal) {
                    // Example: a word of length 3 at startColumn 2 in a 5-column puzzle ends on
                    // the last column (2 + 3 == 5), so the column is in use.
                    if (puzzleword.startColumn + puzzleword.word.Count() == puzzle.columnCount) {
                        multEndColumn *= 0;
                    }
                } else {
                    if (puzzleword.startRow + puzzleword.word.Count() == puzzle.rowCount) {
                        multEndRow *= 0;
                    }
                }
            }
            if (multStartRow == 1) {
                Debug.Log(puzzle.name + "start row fazla");
            }
            if (multStartColumn == 1) {
                Debug.Log(puzzle.name + "start column fazla");
            }
            if (multEndRow == 1) {
                Debug.Log(puzzle.name + " end row fazla");
                // Shrinks only the saved size; the stored word positions are left as they are.
                puzzle.rowCount--;
            }
            if (multEndColumn == 1) {
                Debug.Log(puzzle.name + " end column fazla");
                puzzle.columnCount--;
            }
        }
        Debug.Log(" bitti...");

    }
    /// <summary>
    /// Entry point for the solve button: each input line becomes one puzzle. For example,
    /// "A,B\nC,D" gives two lines and fills puzzles[0] and puzzles[1].
    /// </summary>
    public void SolvePuzzle() {
        var stringcontaier = inputField.text;
        if (string.IsNullOrEmpty(stringcontaier)) {
            messageText.text = "words field can not be empty";
            return;
        }
        Debug.Log(stringcontaier);
        try {
            // Splits only on "\n", with empty lines dropped. Any exception is shown in messageText
            // and stops the run before the coroutine starts.
            wordslist = new List<string>(stringcontaier.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries));

        } catch (System.Exception e) {
            Debug.Log(e);
            messageText.text = e.Message;
            return;
        }

        // Runs as a coroutine so that each placement attempt can yield a frame.
        StartCoroutine(PlaceAllWordsToBoard());
    }
    /// <summary>
    /// Rebuilds the board for the current row and column values, so callers change the bounds
    /// first. Every cell gets the '0' character, which the placement methods treat as a free cell.
    /// </summary>
    public void InitializeWordBoard() {
        board.Clear();
        for (int i = 0; i < row; i++) {

            for (int j = 0; j < column; j++) {
                BoardItem bottem = new BoardItem();
                bottem.row = i;
                bottem.column = j;
                bottem.characterNumber = -1;

                bottem.character = '0';

                board.Add(bottem);

            }

        }
    }
    /// <summary>
    /// Logs the grid with a line break every column cells. For example, a 2 by 3 grid prints two
    /// lines of three "[X] " entries.
    /// </summary>
    void PrintWordBoard() {
        string tosay = string.Empty;
        for (int i = 0; i < board.Count; i++) {
            if (i % column == 0) {
                tosay += "\n";
            }
            tosay += "[" + (board[i].character.ToString()) + "] ";

        }
        Debug.Log(tosay);
    }

    /// <summary>
    /// Maps (rowpos, columnpos) to a row-major index. Coordinates outside the grid either land on
    /// another cell or throw from the List indexer, so callers check the bounds first.
    /// </summary>
    BoardItem getBoardItem(int rowpos, int columnpos) {
        int index = column * rowpos + columnpos;

        return board[index];
    }
    /// <summary>
    /// Writes word to the right from startPoint. The first letter is written without a check, and
    /// each later cell must be '0' or already hold the same letter. Returns false at the first
    /// conflicting cell.
    /// </summary>
    bool placeWordHorizantally(string word, BoardItem startPoint) {
        int row = startPoint.row;
        int column = startPoint.column;
        startPoint.character = word[0];
        for (int i = 1; i < word.Length; i++) {

            // A matching letter counts as a crossing with a word already on the board and is
            // simply written again.
            if (getBoardItem(row, column + i).character == '0' || getBoardItem(row, column + i).character == word[i]) {
                getBoardItem(row, column + i).character = word[i];

            } else {
                for (int j = i - 1; j < 0; j--) {
                    getBoardItem(row, column + j).character = '0';

                }
                return false;
            }
        }
        return true;

    }
    /// <summary>
    /// Vertical counterpart of placeWordHorizantally: it walks down the rows from startPoint with
    /// the same '0'-or-same-letter rule.
    /// </summary>
    bool placeWordVertically(string word, BoardItem startPoint) {
        int row = startPoint.row;
        int column = startPoint.column;
        startPoint.character = word[0];
        for (int i = 1; i < word.Length; i++) {

            if (getBoardItem(row + i, column).character == '0' || getBoardItem(row + i, column).character == word[i]) {
                getBoardItem(row + i, column).character = word[i];

            } else {
                for (int j = i - 1; j < 0; j--) {
                    getBoardItem(row + j, column).character = '0';

                }

                return false;
            }
        }

        return true;

    }

    /// <summary>
    /// Collects empty cells with an empty cell to the left (horizontal) or above (vertical) whose
    /// run to the grid edge is at least wordLength long.
    /// </summary>
    List<BoardItem> getAllStartPoing(int wordLength, bool horizontal) {
        List<BoardItem> allPoints = new List<BoardItem>();

        foreach (var boardItem in board) {
            if (boardItem.isEmpty()) {
                if (horizontal && boardItem.column - 1 >= 0 && getBoardItem(boardItem.row, boardItem.column - 1).isEmpty()) {
                    if (this.column - boardItem.column >= wordLength) {
                        for (int i = 0; i < wordLength; i++) {
                            if (getBoardItem(boardItem.row, boardItem.column + i).isEmpty()) {

                            } else {
                                continue;
                            }
                        }

                        allPoints.Add(boardItem);
                    }
                } else if (boardItem.row - 1 >= 0 && getBoardItem(boardItem.row - 1, boardItem.column).isEmpty()) {
                    if (this.row - boardItem.row >= wordLength) {

                        for (int i = 0; i < wordLength; i++) {
                            if (getBoardItem(boardItem.row + i, boardItem.column).isEmpty()) {

                            } else {
                                continue;
                            }
                        }


                        allPoints.Add(boardItem);
                    }
                }
            }
        }

        return allPoints;
    }
    /// <summary>
    /// True when the cells directly above and below are empty, so a letter placed here touches no
    /// vertical neighbour. On the top or bottom row only the one cell inside the grid is checked.
    /// </summary>
    bool isUpAndDownCellEmpty(BoardItem boardItem) {
        if (boardItem.row == 0) {
            return getBoardItem(boardItem.row + 1, boardItem.column).isEmpty();
        } else if (boardItem.row == this.row - 1) {
            return getBoardItem(boardItem.row - 1, boardItem.column).isEmpty();
        } else {
            return getBoardItem(boardItem.row - 1, boardItem.column).isEmpty() && getBoardItem(boardItem.row + 1, boardItem.column).isEmpty();
        }
    }
    /// <summary>
    /// Horizontal version of isUpAndDownCellEmpty: it checks the cells to the left and right, and
    /// only one side on the first or last column.
    /// </summary>
    bool isLeftAndRightCellEmpty(BoardItem boardItem) {
        if (boardItem.column == 0) {
            return getBoardItem(boardItem.row, boardItem.column + 1).isEmpty();

        } else if (boardItem.column == this.column - 1) {
            return getBoardItem(boardItem.row, boardItem.column - 1).isEmpty();
        } else {
            return getBoardItem(boardItem.row, boardItem.column - 1).isEmpty() && getBoardItem(boardItem.row, boardItem.column + 1).isEmpty();
        }
    }
    /// <summary>
    /// Checks the cell just past the word's end so that the word does not run into other letters.
    /// When the word ends on the grid edge, there is no such cell and the result is true.
    /// </summary>
    bool isLastCellEmpty(BoardItem boardItem, int wordLength, bool horizontal) {
        if (horizontal) {
            // Example: with column 5, a start at column 1 and length 3, 1 + 3 = 4 <= 4, so cell
            // (row, 4) is checked.
            if (boardItem.column + wordLength <= this.column - 1) {
                return getBoardItem(boardItem.row, boardItem.column + wordLength).isEmpty();
            } else {
                return true;
            }
        } else {
            if (boardItem.row + wordLength <= this.row - 1) {
                return getBoardItem(boardItem.row + wordLength, boardItem.column).isEmpty();
            } else {
                return true;
            }
        }
    }
    /// <summary>
    /// Returns every cell where word could start in the given direction. The word must fit before
    /// the edge, the cell after its end and the cell before its start must be empty or off-grid,
    /// and each covered cell must either be empty with empty side neighbours or already hold the
    /// same letter. Unless first is true, at least one letter must be shared with the board.
    /// </summary>
    List<BoardItem> getAllStartPoing(string word, bool horizontal, bool first) {
        int wordLength = word.Length;
        List<BoardItem> allPoints = new List<BoardItem>();

        foreach (var boardItem in board) {
            int conneted = 0;
            if (horizontal) {
                // Fit check: for example, with column 5, a 3-letter word may start at columns 0 to
                // 2.
                if (this.column - boardItem.column >= wordLength) {

                    if (!isLastCellEmpty(boardItem, wordLength, horizontal))
                        continue;

                    bool imnull = false;
                    // A start on the left edge has no preceding cell to check; other starts need
                    // an empty cell to their left (see the else branch).
                    if (boardItem.column == 0) {

                        conneted = 0;
                        for (int i = 0; i < wordLength; i++) {
                            // An empty cell with a letter above or below would put this word
                            // beside another one, so the start is rejected.
                            if (getBoardItem(boardItem.row, boardItem.column + i).isEmpty() && !isUpAndDownCellEmpty(getBoardItem(boardItem.row, boardItem.column + i))) {
                                imnull = true;
                                break;
                            } else if (!getBoardItem(boardItem.row, boardItem.column + i).isEmpty()) {
                                // An occupied cell must hold the same letter; each match adds one
                                // to conneted. For example, 'A' already at (2,1) lets "AT" start
                                // at (2,1) with conneted 1.
                                if (word[i] != getBoardItem(boardItem.row, boardItem.column + i).character) {
                                    imnull = true;
                                    break;
                                } else {
                                    conneted += 1;
                                }
                            } else {

                            }
                        }
                        if (imnull) {
                            continue;
                        }
                        // The first word has nothing to cross, so it may start anywhere it fits;
                        // every later word must share at least one letter with the board.
                        if (conneted > 0 || first) {
                            allPoints.Add(boardItem);
                        }
                    } else {
                        //boardItem.column != 0
                        if (getBoardItem(boardItem.row, boardItem.column - 1).isEmpty()) {

                            conneted = 0;
                            for (int i = 0; i < wordLength; i++) {
                                if (getBoardItem(boardItem.row, boardItem.column + i).isEmpty() && !isUpAndDownCellEmpty(getBoardItem(boardItem.row, boardItem.column + i))) {
                                    imnull = true;
                                    break;
                                } else if (!getBoardItem(boardItem.row, boardItem.column + i).isEmpty()) {
                                    if (word[i] != getBoardItem(boardItem.row, boardItem.column + i).character) {
                                        imnull = true;
                                        break;
                                    } else {
                                        conneted += 1;
                                    }
                                } else {

                                }
                            }
                            if (imnull) {
                                continue;
                            }

                            if (conneted > 0 || first) {
                                allPoints.Add(boardItem);
                            }
                        } else {

                        }
                    }



                } else {

                }
            } else {//vertical solvig...

                bool imnull = false;
                // Vertical search: same rules as the horizontal one, with rows and columns swapped
                // and side neighbours checked by isLeftAndRightCellEmpty.
                if (this.row - boardItem.row >= wordLength) {
                    if (!isLastCellEmpty(boardItem, wordLength, horizontal))
                        continue;

                    if (boardItem.row == 0) {

                        conneted = 0;
                        for (int i = 0; i < wordLength; i++) {
                            if (getBoardItem(boardItem.row + i, boardItem.column).isEmpty() && !isLeftAndRightCellEmpty(getBoardItem(boardItem.row + i, boardItem.column))) {
                                imnull = true;
                                break;
                            } else if (!getBoardItem(boardItem.row + i, boardItem.column).isEmpty()) {
                                if (word[i] != getBoardItem(boardItem.row + i, boardItem.column).character) {
                                    imnull = true;
                                    break;
                                } else {
                                    conneted += 1;
                                }
                            } else {

                            }
                        }
                        if (imnull) {
                            continue;
                        }
                        if (conneted > 0 || first) {
                            allPoints.Add(boardItem);
                        }
                    } else {
                        //boardItem.row != 0
                        if (getBoardItem(boardItem.row - 1, boardItem.column).isEmpty()) {

                            conneted = 0;
                            for (int i = 0; i < wordLength; i++) {
                                if (getBoardItem(boardItem.row + i, boardItem.column).isEmpty() && !isLeftAndRightCellEmpty(getBoardItem(boardItem.row + i, boardItem.column))) {
                                    imnull = true;
                                    break;
                                } else if (!getBoardItem(boardItem.row + i, boardItem.column).isEmpty()) {
                                    if (word[i] != getBoardItem(boardItem.row + i, boardItem.column).character) {
                                        imnull = true;
                                        break;
                                    } else {
                                        conneted += 1;
                                    }
                                } else {

                                }
                            }
                            if (imnull) {
                                continue;
                            }


                            if (conneted > 0 || first) {
                                allPoints.Add(boardItem);
                            }
                        } else {

                        }
                    }


                } else {

                }

            }

        }

        return allPoints;
    }

    /// <summary>
    /// Picks the starting grid from the words: it begins one row shorter than the longest word is
    /// wide and grows while the grid has fewer cells than the total letter count. The first growth
    /// is a row, and then columns and rows take turns.
    /// </summary>
    void initBoardBounds() {
        // Throws on an empty word list because First has nothing to return.
        int maxlength = words.OrderByDescending(s => s.Length).Select(s => s.Length).First();
        int sum = words.Select(x => x.Length).Sum();
        column = maxlength;
        row = column - 1;
        bool firsted = false;
        // Example: four 3-letter words give sum 12 and a 2 by 3 grid. 12 > 6 adds a row (3 by 3),
        // 12 > 9 adds a column (3 by 4), and then 12 > 12 is false.
        while (sum > row * column) {
            if (firsted)
                column++;
            else
                row++;

            firsted = !firsted;
        }
    }
    /// <summary>
    /// Grows the grid by one: a column when it is square, otherwise a row.
    /// </summary>
    void setBoardBounds() {
        if (row == column) {
            column++;
        } else {
            row++;
        }
    }
    /// <summary>
    /// Solves each input line in turn, one placement attempt per frame. A failed word restarts the
    /// whole line on a cleared board, and when tryCount has reached 200 the grid is enlarged before
    /// the restart. When all the line's words are placed, the grid size and words[0] are saved into
    /// the matching puzzle.
    /// </summary>
    IEnumerator PlaceAllWordsToBoard() {
        for (int c = 0; c < wordslist.Count(); c++) {

            // One line holds comma-separated words; empty pieces are dropped before trimming.
            words = new List<string>(wordslist[c].Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries));
            // Upper-cases with Turkish culture rules, so 'i' becomes 'İ' rather than 'I'.
            words = words.ConvertAll(d => d.ToUpper(new CultureInfo("tr-TR", false)));
            words = words.ConvertAll(d => d.Trim());
            // Lines beyond the length of puzzles get no target, which ends the whole run at the
            // null check below.
            puzzle = c < puzzles.Length ? puzzles[c] : null;
            messageText.text = words[0] + "is solving";
            if (puzzle == null) {
                Debug.Log("puzzle is null");
                yield break;
            }
            // Sizing must come before InitializeWordBoard, which reads row and column.
            initBoardBounds();
            InitializeWordBoard();
            int tryCount = 0;
            // Words still to place; a restart refills it from words.
            List<string> wordstoplace = new List<string>(words);
            bool first = true;
            // Replaces any previous word list in the asset; it is filled only with successful
            // placements.
            puzzle.PuzzleWords = new List<PuzzleWord>();
            do {
                if (wordstoplace.Count == 0) {
                    break;
                }

                // Yields one frame per attempt so a long search spreads over frames.
                yield return null;
                var wordtoPlace = wordstoplace[UnityEngine.Random.Range(0, wordstoplace.Count)];
                // The longest remaining word is placed next, so long words go on the board while
                // there is still room.
                wordtoPlace = wordstoplace.OrderByDescending(s => s.Length).First();
                PuzzleWord puzzleWord = new PuzzleWord();
                puzzleWord.word = wordtoPlace;

                // Tries a random direction first, and the other direction only if that fails.
                bool horizantal = UnityEngine.Random.Range(0, 2) == 0;
                bool isPlaced = false;
                if (horizantal) {
                    List<BoardItem> points = getAllStartPoing(wordtoPlace, horizantal, first);

                    while (points.Count > 0 && !isPlaced) {

                        int item = UnityEngine.Random.Range(0, points.Count);
                        isPlaced = placeWordHorizantally(wordtoPlace, points[item]);
                        puzzleWord.startRow = points[item].row;
                        puzzleWord.startColumn = points[item].column;
                        puzzleWord.isHorizontal = true;


                    }
                }
                if (!horizantal) {
                    List<BoardItem> points = getAllStartPoing(wordtoPlace, horizantal, first);
                    while (points.Count > 0 && !isPlaced) {
                        int item = UnityEngine.Random.Range(0, points.Count);
                        isPlaced = placeWordVertically(wordtoPlace, points[item]);

                        puzzleWord.startRow = points[item].row;
                        puzzleWord.startColumn = points[item].column;

                    }
                }
                // The first direction gave no placement, so the other direction is tried with a
                // fresh start-point search.
                if (!isPlaced) {
                    if (!horizantal) {
                        List<BoardItem> points = getAllStartPoing(wordtoPlace, true, first);
                        while (points.Count > 0 && !isPlaced) {
                            int item = UnityEngine.Random.Range(0, points.Count);
                            isPlaced = placeWordHorizantally(wordtoPlace, points[item]);
                            puzzleWord.startRow = points[item].row;
                            puzzleWord.startColumn = points[item].column;
                            puzzleWord.isHorizontal = true;
                        }
                    }
                    if (horizantal) {
                        List<BoardItem> points = getAllStartPoing(wordtoPlace, false, first);
                        while (points.Count > 0 && !isPlaced) {
                            int item = UnityEngine.Random.Range(0, points.Count);

                            isPlaced = placeWordVertically(wordtoPlace, points[item]);
                            puzzleWord.startRow = points[item].row;
                            puzzleWord.startColumn = points[item].column;

                        }
                    }
                }
                // Any unplaced word discards the whole attempt: the board, the remaining words and
                // the saved word list are all reset.
                if (!isPlaced) {

                    // tryCount counts every pass since the last growth, successful ones included,
                    // so the grid grows on the first failure after 200 passes.
                    if (tryCount < 200) {
                        wordstoplace = new List<string>(words);
                        InitializeWordBoard();
                        puzzle.PuzzleWords = new List<PuzzleWord>();
                        first = true;
                    } else {
                        // Enlarges the grid and resets tryCount so that the next 200 passes run on
                        // the bigger board.
                        setBoardBounds();
                        Debug.Log("TRYING TO SOLVE");
                        wordstoplace = new List<string>(words);
                        puzzle.PuzzleWords = new List<PuzzleWord>();
                        InitializeWordBoard();
                        first = true;
                        tryCount = 0;
                    }
                } else {
                    // After one word is placed, later words must cross existing letters (see
                    // getAllStartPoing).
                    first = false;
                    wordstoplace.Remove(wordtoPlace);
                    puzzle.PuzzleWords.Add(puzzleWord);
                }
                tryCount++;
            } while (wordstoplace.Count > 0);
            PrintWordBoard();
            Debug.Log("==============" + (c + 1) + "/" + wordslist.Count() + "==============");
            // The saved size is the final grid size, including any growth.
            puzzle.rowCount = row;
            puzzle.columnCount = column;
            // Stores the whole first entry of the line as the puzzle's letters.
            puzzle.LettersInPuzzle = words[0];
        }
        messageText.text = "==== all done ========";

    }
    /// <summary>
    /// Regenerates a single puzzle from its stored words, with the same loop as
    /// PlaceAllWordsToBoard. The retry limit is 500, and the growth rule differs once the grid is
    /// taller than 6 rows. When done, it passes the result to LevelCreatorUI and clears that
    /// component's trying flag.
    /// </summary>
    public IEnumerator SolvePuzzleAgain(Puzzle puzzle) {

        // Clears the UI grid and waits a frame before rebuilding.
        FindObjectOfType<LevelCreatorUI>().clearGrid();
        yield return null;

        // Takes the words from the puzzle's saved placements before that list is replaced below.
        words = new List<string>();
        foreach (PuzzleWord item in puzzle.PuzzleWords) {
            words.Add(item.word);
        }
        if (puzzle == null) {
            Debug.Log("puzzle is null");
            yield break;
        }
        // Re-sizes from the words, so any earlier growth or trimming of the saved size is not
        // kept.
        initBoardBounds();
        InitializeWordBoard();
        int tryCount = 0;
        List<string> wordstoplace = new List<string>(words);
        bool first = true;
        puzzle.PuzzleWords = new List<PuzzleWord>();
        // Logs the starting grid size of the regeneration.
        Debug.Log(" Start TRYING TO SOLVE " + row + " " + column);
        do {
            if (wordstoplace.Count == 0) {
                break;
            }

            yield return null;
            var wordtoPlace = wordstoplace[UnityEngine.Random.Range(0, wordstoplace.Count)];
            wordtoPlace = wordstoplace.OrderByDescending(s => s.Length).First();
            PuzzleWord puzzleWord = new PuzzleWord();
            puzzleWord.word = wordtoPlace;

            bool horizantal = UnityEngine.Random.Range(0, 2) == 0;
            bool isPlaced = false;
            if (horizantal) {
                List<BoardItem> points = getAllStartPoing(wordtoPlace, horizantal, first);

                while (points.Count > 0 && !isPlaced) {

                    int item = UnityEngine.Random.Range(0, points.Count);
                    isPlaced = placeWordHorizantally(wordtoPlace, points[item]);
                    puzzleWord.startRow = points[item].row;
                    puzzleWord.startColumn = points[item].column;
                    puzzleWord.isHorizontal = true;

                }
            }
            if (!horizantal) {
                List<BoardItem> points = getAllStartPoing(wordtoPlace, horizantal, first);
                while (points.Count > 0 && !isPlaced) {
                    int item = UnityEngine.Random.Range(0, points.Count);
                    isPlaced = placeWordVertically(wordtoPlace, points[item]);
                    puzzleWord.startRow = points[item].row;
                    puzzleWord.startColumn = points[item].column;

                }
            }
            if (!isPlaced) {
                if (!horizantal) {
                    List<BoardItem> points = getAllStartPoing(wordtoPlace, true, first);
                    while (points.Count > 0 && !isPlaced) {
                        int item = UnityEngine.Random.Range(0, points.Count);
                        isPlaced = placeWordHorizantally(wordtoPlace, points[item]);
                        puzzleWord.startRow = points[item].row;
                        puzzleWord.startColumn = points[item].column;
                        puzzleWord.isHorizontal = true;
                    }
                }
                if (horizantal) {
                    List<BoardItem> points = getAllStartPoing(wordtoPlace, false, first);
                    while (points.Count > 0 && !isPlaced) {
                        int item = UnityEngine.Random.Range(0, points.Count);

                        isPlaced = placeWordVertically(wordtoPlace, points[item]);
                        puzzleWord.startRow = points[item].row;
                        puzzleWord.startColumn = points[item].column;
                    }
                }
            }
            if (!isPlaced) {

                // Up to 500 passes run at one size before the grid grows.
                if (tryCount < 500) {
                    wordstoplace = new List<string>(words);
                    InitializeWordBoard();
                    puzzle.PuzzleWords = new List<PuzzleWord>();
                    first = true;
                } else {
                    // On grids taller than 6 rows, columns grow until they are at least 2 more
                    // than the rows, and then a row is added. For example, 7 by 8 becomes 7 by 9,
                    // and 7 by 9 becomes 8 by 9.
                    if (row > 6) {
                        if ((column - row) < 2) {
                            column++;
                        } else {
                            row++;
                        }
                    } else {
                        setBoardBounds();
                    }




                    Debug.Log("TRYING TO SOLVE " + row + " " + column);
                    wordstoplace = new List<string>(words);
                    puzzle.PuzzleWords = new List<PuzzleWord>();
                    InitializeWordBoard();
                    first = true;
                    tryCount = 0;
                }
            } else {
                // Records the placed word and requires later words to connect to the board.
                first = false;
                wordstoplace.Remove(wordtoPlace);
                puzzle.PuzzleWords.Add(puzzleWord);
            }
            tryCount++;
        } while (wordstoplace.Count > 0);
        PrintWordBoard();
        // Saves the final size; LetterInPuzzle is left unchanged here.
        puzzle.rowCount = row;
        puzzle.columnCount = column;
        messageText.text = "==== all done ========";
        // Hands the regenerated puzzle to the UI, redraws it and marks the regeneration as
        // finished.
        FindObjectOfType<LevelCreatorUI>().puzzle = puzzle;
        FindObjectOfType<LevelCreatorUI>().ShowPuzzle();
        FindObjectOfType<LevelCreatorUI>().trying = false;
    }
}
