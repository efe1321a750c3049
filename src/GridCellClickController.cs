/*
 * Turns a swipe that starts on a grid cell into opening the dictionary definition of the word
 * running through that cell. The caller sets gcc and both touch positions and then calls
 * HandleSwipe. It measures the swipe against a threshold taken from the cell's on-screen width and
 * picks a direction, and it opens the matching PuzzleWord's definition only once that word is
 * found. Its inputs are then cleared for the next swipe.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WordGame;

public class GridCellClickController : MonoBehaviour
{
    public static GridCellClickController instance = null;
    public GridCellController gcc;
    /// <summary>
    /// A Resistance below this counts as not yet computed.
    /// </summary>
    const float ResistanceEpsilon = 0.01f;
    public float Resistance;
    public float Resistance1;
    public float Resistance2;
    public SwipeDirection Direction;
    public Vector3 touchPositonStart;
    public Vector3 touchPositonEnd;

    private void Awake()
    {
        //Check if instance already exists
        if (instance == null)

            //if not, set instance to this
            instance = this;

        //If instance already exists and it's not this:
        else if (instance != this)

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GridCellClickController.
            Destroy(gameObject);

        Resistance = 0;
    }

    /// <summary>
    /// Runs once, since Awake sets Resistance to 0: the cell's rect width times the canvas x scale,
    /// with a threshold 1.1 times that, so a width of 100 at scale 0.5 gives 50 and a threshold of
    /// 55.
    /// </summary>
    void CalculateResistance()
    {
        if (Math.Abs(Resistance) < ResistanceEpsilon)
        {
            Vector3 canvasScale = gcc.GetComponentInParent<Canvas>().transform.localScale;
            Resistance = gcc.gameObject.GetComponent<RectTransform>().rect.width * canvasScale.x;
            Resistance1 = Resistance * 1.1f;
        }
    }

    public void HandleSwipe()
    {
        // Only a swipe starting on a word's first letter is handled; the inputs are then left
        // untouched.
        if (!gcc.isFirstLetterOfWord)
            return;
        CalculateResistance();

        Vector2 swipeLen = touchPositonEnd - touchPositonStart;


        // Horizontal needs rightward travel past the threshold that exceeds the vertical travel;
        // vertical needs downward travel, which is negative y.
        if (swipeLen.x > Resistance1 && Mathf.Abs(swipeLen.y) < Mathf.Abs(swipeLen.x))
        {
            Direction = SwipeDirection.Horizontal;
        }
        else if (-swipeLen.y > Resistance1 && Mathf.Abs(swipeLen.x) < Mathf.Abs(swipeLen.y))
        {
            Direction = SwipeDirection.Vertical;
        }

        // If neither test passed, Direction keeps its value on entry, which is None after an
        // earlier call.
        if (Direction == SwipeDirection.Horizontal)
        {
            PuzzleWord pw = getPuzzleWord(gcc.HorizontalWord, true);
            if (pw != null && pw.isFound)
            {
                DictionaryController.instance.OpenDefinitonInGame(gcc.HorizontalWord);
            }

        }
        else if (Direction == SwipeDirection.Vertical)
        {
            PuzzleWord pw = getPuzzleWord(gcc.VerticalWord, false);
            if (pw != null && pw.isFound)
            {
                DictionaryController.instance.OpenDefinitonInGame(gcc.VerticalWord);
            }
        }

        gcc = null;
        touchPositonEnd = Vector3.zero;
        touchPositonStart = Vector3.zero;
        Direction = SwipeDirection.None;
    }

    /// <summary>
    /// Linear search over the current level's words, matching both the text and the orientation;
    /// returns null when nothing matches.
    /// </summary>
    public PuzzleWord getPuzzleWord(string word, bool isHorizontal)
    {
        for (int i = 0; i < LevelManager.instance.level.PuzzleWords.Count; i++)
        {
            if (word == LevelManager.instance.level.PuzzleWords[i].word && LevelManager.instance.level.PuzzleWords[i].isHorizontal == isHorizontal)
            {
                return LevelManager.instance.level.PuzzleWords[i];
            }
        }
        return null;
    }
}
