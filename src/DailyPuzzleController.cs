/*
 * Runs the daily puzzle's stamps: a "plane" object is placed on a random hidden letter cell of
 * LevelManager's current level, and when that word is found it flies to the slider. The caught
 * count lives in cathcedStampsCount and is saved to PlayerPrefs on each change. SetSlider shows it
 * against the word count, and GainedStars turns it into stars. SetPlaneIntoPuzzle starts a puzzle.
 * AnimatePlaneSetNext counts a catch and, through SetNextPlane, places the next stamp after a
 * short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyPuzzleController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys its own object.
    /// </summary>
    public static DailyPuzzleController instance = null;
    public GameObject DailyPuzzlesliderContainer;
    public Slider StampSlider;
    public Text StampCountText;
    public Image PlaneImage;
    public int cathcedStampsCount;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    // One stamp can be caught per word at most.
    public void SetSlider(WordGame.Puzzle level)
    {
        StampSlider.minValue = 0;
        StampSlider.maxValue = level.PuzzleWords.Count;
        StampSlider.value = cathcedStampsCount;
        StampCountText.text = cathcedStampsCount + "/" + level.PuzzleWords.Count;
    }

    public int GainedStars(WordGame.Puzzle level)
    {
        int words = level.PuzzleWords.Count;
        // Stars are 3 × caught ÷ words rounded up, capped at 3. With 8 words and 3 caught, (9 + 7)
        // / 8 = 2. With none caught, (0 + 7) / 8 = 0, and catching every word gives exactly 3.
        return Mathf.Min(3, (3 * cathcedStampsCount + words - 1) / words);
    }

    // A new daily puzzle: no stamp caught yet, the first one goes on a hidden cell.
    public void SetPlaneIntoPuzzle(WordGame.Puzzle level)
    {
        cathcedStampsCount = 0;
        PlayerPrefs.SetInt("DailyPuzzleCathcedStampsCount", cathcedStampsCount);
        SetSlider(level);
        PutPlane();
    }

    public IEnumerator SetNextPlane()
    {
        yield return new WaitForSeconds(0.3f);
        PutPlane();
    }

    // The word over the stamp's cell is found: the stamp flies to the slider.
    public IEnumerator AnimatePlaneSetNext(GameObject cell)
    {
        // The stamp is looked up before it is re-parented to the canvas. Once it leaves the cell,
        // PutPlane no longer sees a stamp in the grid and may place the next one.
        Transform plane = cell.transform.Find("plane");

        cathcedStampsCount++;
        // Saved right away, before the flight ends, so the count survives even if the animation is
        // cut short.
        PlayerPrefs.SetInt("DailyPuzzleCathcedStampsCount", cathcedStampsCount);
        SoundManager.instance.PlaySoundFx("pop");
        plane.SetParent(LevelManager.instance.canvas.transform);
        GameObject planeObject = plane.gameObject;
        LeanTween.scale(planeObject, new Vector2(1.5f, 1.5f), 0.5f);
        LeanTween.move(planeObject, DailyPuzzlesliderContainer.transform.position, 0.5f).setEaseInQuad().setOnComplete(() =>
        {
            Destroy(planeObject);
            // The slider only updates when the stamp lands, so the bar moves as the stamp arrives.
            SetSlider(LevelManager.instance.level);
        });
        // The next stamp is placed 0.3 s in, while this one is still flying (0.5 s).
        yield return StartCoroutine(SetNextPlane());
    }

    void PutPlane()
    {
        LevelManager lm = LevelManager.instance;
        // Only daily puzzles get stamps; the call is a no-op for every other puzzle type.
        if (lm.puzzleType != LevelManager.PuzzleType.DailyPuzzle)
            return;

        List<Image> foundCells = new List<Image>();
        List<Image> hiddenCells = new List<Image>();
        foreach (WordGame.PuzzleWord word in lm.level.PuzzleWords)
        {
            foreach (Image cell in CellsOf(word))
            {
                // If any cell of any word already holds a stamp, nothing is placed, so at most one
                // stamp is on the board at a time.
                if (cell.transform.Find("plane") != null)
                    return;
                if (word.isFound)
                    foundCells.Add(cell);
                else if (!cell.GetComponentInChildren<Text>().enabled && !hiddenCells.Contains(cell))
                    hiddenCells.Add(cell);
            }
        }
        // A cell that also belongs to a found word is dropped. With no hidden cell left, no stamp
        // is placed.
        hiddenCells.RemoveAll(c => foundCells.Contains(c));
        if (hiddenCells.Count == 0)
            return;

        Image target = hiddenCells[Random.Range(0, hiddenCells.Count)];
        Image plane = Instantiate(PlaneImage);
        plane.name = "plane";
        plane.transform.SetParent(target.transform, false);
        // Starts at zero scale and grows in with an overshoot.
        plane.transform.localScale = Vector2.zero;
        LeanTween.scale(plane.gameObject, Vector2.one, 0.3f).setEaseOutBack();
    }

    /// <summary>
    /// One cell per letter, read from GridCellObjects[row, column], walking right from the start
    /// for a horizontal word and down for a vertical one.
    /// </summary>
    List<Image> CellsOf(WordGame.PuzzleWord word)
    {
        LevelManager lm = LevelManager.instance;
        List<Image> cells = new List<Image>();
        for (int i = 0; i < word.word.Length; i++)
        {
            if (word.isHorizontal)
                cells.Add(lm.GridCellObjects[word.startRow, word.startColumn + i]);
            else
                cells.Add(lm.GridCellObjects[word.startRow + i, word.startColumn]);
        }
        return cells;
    }
}
