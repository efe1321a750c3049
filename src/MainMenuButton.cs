/*
 * Drives one main-menu level button, whose lock state and completion percentage come from the
 * puzzles in GameDataController.puzzleList that belong to puzzleLevelName. Each time the button is
 * enabled, setPercentage recomputes that state, then OnEnableCall shows the button as locked or
 * open, or plays an unlock sequence when this level has just been reached. That sequence may first
 * run the passport stamp animation for an upper level that is not yet stamped in PlayerPrefs, and
 * it clears the willOpenSubLevel and willOpenUpperLevel flags so it plays only once. Clicking an
 * unlocked button opens its sub-level panel through GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

using UnityEngine.SceneManagement;


public class MainMenuButton : MonoBehaviour
{

    public GameObject GridLayout;
    public GameObject GridLayoutBG;
    public Button buttonComponent;
    public string puzzleLevelName;
    public GameObject PuzzleButtonPrefab;
    public Text percentageText;
    /// <summary>
    /// Set by setPercentage only when the player's highest puzzle index falls inside this level's
    /// range of puzzles.
    /// </summary>
    bool isTextShown = false;

    bool locked = false;
    /// <summary>
    /// Fraction of this level's puzzles finished, from 0 to 1, shown through the "P0" format.
    /// </summary>
    float per = 0f;

    public Text headerText;



    void Start()
    {
    }

    void OnEnable()
    {
        // Runs as a coroutine because the unlock path waits for the passport animation and for
        // timed delays.
        StartCoroutine(OnEnableCall());


    }


    void OnDisable()
    {
        if (percentageText.gameObject.activeSelf)
        {
            // Resets the scale to zero so that the scale-up tween replays the next time the button
            // is enabled.
            percentageText.gameObject.transform.localScale = Vector2.zero;
        }

    }

    IEnumerator OnEnableCall()
    {
        setPercentage();
        // Locked buttons never get a click listener, because the listener is attached only in the
        // else branch.
        if (locked)
        {
            gameObject.transform.Find("lockImage").gameObject.SetActive(true);
            gameObject.transform.Find("bgImage").gameObject.SetActive(false);
        }
        else
        {
            // The unlock animation plays only when the player is on their newest puzzle and this
            // level is the one flagged to open.
            if (GameDataController.instance.highestPuzzleIndex == GameDataController.instance.currentPuzzleIndex &&
                GameDataController.instance.willOpenSubLevel==puzzleLevelName)
            {

                // Cleared first so that enabling the button again later does not replay the unlock
                // animation.
                GameDataController.instance.willOpenSubLevel = string.Empty;
                if (GameDataController.instance.willOpenUpperLevel != string.Empty && string.IsNullOrEmpty(PlayerPrefs.GetString("Stamped-" + GameDataController.instance.willOpenUpperLevel, string.Empty)))
                {
                    yield return StartCoroutine(FindObjectOfType<PassportController>().Animate(GameDataController.instance.willOpenUpperLevel));

                    GameDataController.instance.willOpenUpperLevel = string.Empty;
                }

                yield return new WaitForSeconds(1f);


                GameObject bgImage = gameObject.transform.Find("bgImage").gameObject;
                GameObject lockImage = gameObject.transform.Find("lockImage").gameObject;
                lockImage.SetActive(true);
                SoundManager.instance.PlaySoundFx("lock");
                // Spins the lock two full turns over 0.7 seconds, then hides it; the one-second
                // wait below lets the spin finish before the background appears.
                LeanTween.rotateZ(lockImage, 720, 0.7f).setOnComplete(() =>
                {
                    lockImage.SetActive(false);
                });
                yield return new WaitForSeconds(1f);
                bgImage.SetActive(true);
                if (isTextShown)
                {
                    percentageText.gameObject.SetActive(true);
                    percentageText.text = per.ToString("P0");
                    LeanTween.scale(percentageText.gameObject, Vector2.one, 0.5f).setEaseOutBack();
                }
                



            }
            else

            {
                gameObject.transform.Find("bgImage").gameObject.SetActive(true);
                gameObject.transform.Find("lockImage").gameObject.SetActive(false);
                if (isTextShown)
                {
                    percentageText.gameObject.SetActive(true);
                    percentageText.text = per.ToString("P0");
                    LeanTween.scale(percentageText.gameObject, Vector2.one, 0.5f).setEaseOutBack();
                }

                if (GameDataController.instance.willOpenSubLevel == puzzleLevelName)
                {
                    if (GameDataController.instance.willOpenUpperLevel != string.Empty && string.IsNullOrEmpty(PlayerPrefs.GetString("Stamped-" + GameDataController.instance.willOpenUpperLevel, string.Empty)))
                    {

                        // Cleared only when a stamp is still pending, so the flag stays set
                        // otherwise.
                        GameDataController.instance.willOpenSubLevel = string.Empty;

                        yield return StartCoroutine(FindObjectOfType<PassportController>().Animate(GameDataController.instance.willOpenUpperLevel));

                        // A highest index equal to the list count means every puzzle is finished,
                        // so the game over panel follows the final stamp.
                        if (GameDataController.instance.highestPuzzleIndex == GameDataController.instance.puzzleList.Count)
                        {
                            FindObjectOfType<PassportController>().OpenGameOverPanel();
                        }


                    }
                }
            }
            // Clearing first keeps repeated OnEnable calls from stacking duplicate HandleClick
            // handlers.
            buttonComponent.onClick.RemoveAllListeners();
            buttonComponent.onClick.AddListener(HandleClick);
        }



        yield return null;
    }

    IEnumerator OnDisableCall()
    {
        if (percentageText.gameObject.activeSelf)
        {
            percentageText.gameObject.transform.localScale = Vector2.zero;
        }
        yield return null;
    }


    void ClearLayout()
    {
        while (GridLayout.transform.childCount > 0)
        {
            GameObject frame = GridLayout.transform.GetChild(0).gameObject;
            // Destroy only takes effect at the end of the frame, so the child is detached first to
            // lower childCount; without this, the loop would never end.
            frame.transform.SetParent(null);
            Destroy(frame);
        }
    }


    public void HandleClick()
    {
        SoundManager.instance.PlaySoundFx("pop");

        GameManager.instance.OpenSubLevelPanel(puzzleLevelName);


    }

    void setPercentage()
    {
        // Both flags are reset here because this runs again on every enable.
        isTextShown = false;

        locked = false;

        int finishedPuzzleCount = 0;
        int totalPuzzleCount = 0;

        bool firstPuzzle = true;

        int fIndex = 0;
        int lIndex = 0;



        // Example: with this level's puzzles at indices 3 to 7 and highestPuzzleIndex 5, total is
        // 5, finished is 2 (indices 3 and 4), per is 0.4, and the text is shown.
        for (int i = 0; i < GameDataController.instance.puzzleList.Count; i++)
        {
            if (GameDataController.instance.puzzleList[i].puzzleLevel == puzzleLevelName)
            {
                if (firstPuzzle)
                {
                    firstPuzzle = false;
                    fIndex = i;
                    if (i > GameDataController.instance.highestPuzzleIndex)
                    {

                        // Returns early, so per keeps its value from the last run.
                        locked = true;
                        return;
                    }
                }


                totalPuzzleCount++;
                if (i < GameDataController.instance.highestPuzzleIndex)
                {

                    finishedPuzzleCount++;
                }

                lIndex = i;

            }
        }

        if (fIndex <= GameDataController.instance.highestPuzzleIndex && lIndex >= GameDataController.instance.highestPuzzleIndex)
        {

            isTextShown = true;

        }


        // The sum stays 0 when no puzzle matches this level, or when its only puzzle is at index
        // 0; both cases lock the button.
        if(fIndex+lIndex==0)
        {
            locked = true;
        }

        per = (float)finishedPuzzleCount / totalPuzzleCount;

    }
}
