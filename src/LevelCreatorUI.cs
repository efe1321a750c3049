/*
 * Lets a user pick one of LevelCreator's puzzles by typed index, draws its letter grid as
 * instantiated cells, and asks LevelCreator to solve it again. ChoosePuzzle checks the index and
 * calls ShowPuzzle. ShowPuzzle clears the grid, lays every word onto a row-by-column table and
 * builds one cell per table entry. SolveAgain starts LevelCreator's solve coroutine only while the
 * trying flag is clear, and sets that flag itself.
 */
using UnityEngine;
using UnityEngine.UI;
using WordGame;

public class LevelCreatorUI : MonoBehaviour
{
    public static LevelCreatorUI instance;
    public LevelCreator levelCreator;
    public Puzzle puzzle;
    public bool trying;
    public GridLayoutGroup grid;
    public GameObject cellPrefab;
    public InputField puzzleIndexInputField;
    public Text puzzleInfoText;
    public Color emptyCellColor = new Color(1f, 1f, 1f, 0f);
    public Color letterCellColor = Color.white;

    void Awake()
    {
        instance = this;
    }

    public void ChoosePuzzle()
    {
        int index;
        // Rejects text that is not an integer or is outside the puzzles array. With 5 puzzles the
        // message reads "0-4".
        if (!int.TryParse(puzzleIndexInputField.text, out index) || index < 0 || index >= levelCreator.puzzles.Length)
        {
            puzzleInfoText.text = "puzzle index must be 0-" + (levelCreator.puzzles.Length - 1);
            return;
        }
        puzzle = levelCreator.puzzles[index];
        ShowPuzzle();
    }

    public void ShowPuzzle()
    {
        clearGrid();
        // Every cell starts with characterNumber -1 and character '0', and cells that no word
        // covers keep these starting values.
        BoardItem[,] cells = new BoardItem[puzzle.rowCount, puzzle.columnCount];
        for (int i = 0; i < puzzle.rowCount; i++)
        {
            for (int j = 0; j < puzzle.columnCount; j++)
            {
                BoardItem item = new BoardItem();
                item.row = i;
                item.column = j;
                item.characterNumber = -1;
                item.character = '0';
                cells[i, j] = item;
            }
        }
        foreach (PuzzleWord word in puzzle.PuzzleWords)
        {
            for (int k = 0; k < word.word.Length; k++)
            {
                // Horizontal words advance the column and vertical words advance the row. For
                // example, a horizontal word starting at (2,1) puts its third letter (k = 2) at
                // (2,3).
                BoardItem item = word.isHorizontal ? cells[word.startRow, word.startColumn + k] : cells[word.startRow + k, word.startColumn];
                item.character = word.word[k];
                item.characterNumber = k;
            }
        }

        // Fixing the column count makes the layout wrap children every columnCount cells, which
        // matches the row-major order in which foreach walks a 2D array.
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        grid.constraintCount = puzzle.columnCount;
        foreach (BoardItem item in cells)
        {
            GameObject cell = Instantiate(cellPrefab);
            cell.name = "cell_" + item.row + "_" + item.column;
            cell.transform.SetParent(grid.transform, false);
            cell.GetComponent<Image>().color = item.isEmpty() ? emptyCellColor : letterCellColor;
            Text text = cell.GetComponentInChildren<Text>();
            text.enabled = true;
            text.text = item.isEmpty() ? string.Empty : item.character.ToString();
        }
        puzzleInfoText.text = puzzle.name + " " + puzzle.rowCount + "x" + puzzle.columnCount + " " + puzzle.LettersInPuzzle + " : " + puzzle.PuzzleWords.Count + " words";
    }

    public void clearGrid()
    {
        // Each child is unparented before Destroy because Destroy only takes effect at the end of
        // the frame. Without the unparenting, childCount would never drop and this loop would not
        // end.
        while (grid.transform.childCount > 0)
        {
            GameObject child = grid.transform.GetChild(0).gameObject;
            child.transform.SetParent(null);
            Destroy(child);
        }
    }

    public void SolveAgain()
    {
        // Does nothing while a solve is marked as running or no puzzle has been chosen, so two
        // solve coroutines cannot be started from here.
        if (trying || puzzle == null)
        {
            return;
        }
        trying = true;
        puzzleInfoText.text = puzzle.name + " is solving";
        levelCreator.StartCoroutine(levelCreator.SolvePuzzleAgain(puzzle));
    }
}
