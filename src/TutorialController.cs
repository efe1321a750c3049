/*
 * Points a new player at their first word. StartTutorial runs MoveHand, which picks the first
 * puzzle word that is neither found nor a bonus word, maps each of its characters to a letter tile
 * from UILetterController, and keeps moving the Hand object across those tiles in order. While
 * isTutorialOn is set, Update shows the panel only on the gameplay screen. Update also calls
 * EndTutorial once the level is null, any word is found or highestPuzzleIndex is above zero.
 * EndTutorial stops the coroutine, cancels the hand tween and hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// Singleton: a second copy destroys its own GameObject in Awake.
    /// </summary>
    public static TutorialController instance = null;
    public GameObject TutorialPanel;
    public Text TutorialText;
    public GameObject Hand;
    public bool isTutorialOn;
    Coroutine handRoutine;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        TutorialPanel.SetActive(false);
    }

    public void StartTutorial()
    {
        // Stops an earlier MoveHand so two loops never tween the hand at once.
        if (handRoutine != null)
            StopCoroutine(handRoutine);
        isTutorialOn = true;
        handRoutine = StartCoroutine(MoveHand());
    }

    IEnumerator MoveHand()
    {
        // Waits one frame before reading LevelManager and UILetterController state.
        yield return null;
        WordGame.PuzzleWord word = LevelManager.instance.level.PuzzleWords.FirstOrDefault(w => !w.isFound && !w.isBonusWord);
        if (word == null || LevelManager.instance.level.PuzzleWords.Any(w => w.isFound))
        {
            // Cleared first so EndTutorial does not try to stop the coroutine that is calling it;
            // yield break then ends it.
            handRoutine = null;
            EndTutorial();
            yield break;
        }
        TutorialText.text = "Harfleri sırayla birleştirerek " + word.word + " kelimesini bul!";
        List<GameObject> path = new List<GameObject>();
        foreach (char c in word.word)
        {
            // Skipping tiles already in path maps repeated letters to separate tiles: for ANA with
            // tiles A, N, A it takes the first A, then N, then the second A. A character with no
            // tile is skipped, so path can be shorter than the word.
            GameObject letter = UILetterController.instance.Letters.FirstOrDefault(l => !path.Contains(l) && l.GetComponentInChildren<Text>().text == c.ToString());
            if (letter != null)
                path.Add(letter);
        }
        TutorialPanel.SetActive(GameManager.instance.ActiveScreen == GameManager.Screens.Gameplayscreen);
        // Repeats until stopped from outside: each tile gets a 0.4 s move and a 0.6 s wait, with
        // another 0.6 s pause after the last tile.
        while (path.Count > 0)
        {
            foreach (GameObject letter in path)
            {
                // A destroyed tile compares equal to null in Unity, which ends the loop.
                if (letter == null)
                    yield break;
                LeanTween.cancel(Hand);
                LeanTween.move(Hand, letter.transform.position, 0.4f).setEaseInQuad();
                yield return new WaitForSeconds(0.6f);
            }
            yield return new WaitForSeconds(0.6f);
        }
    }

    void Update()
    {
        if (!isTutorialOn)
            return;
        if (LevelManager.instance.level == null || LevelManager.instance.level.PuzzleWords.Any(w => w.isFound) || GameDataController.instance.highestPuzzleIndex > 0)
        {
            EndTutorial();
            return;
        }
        bool show = GameManager.instance.ActiveScreen == GameManager.Screens.Gameplayscreen;
        // Toggles only on a change, not every frame.
        if (TutorialPanel.activeSelf != show)
            TutorialPanel.SetActive(show);
    }

    public void EndTutorial()
    {
        isTutorialOn = false;
        if (handRoutine != null)
            StopCoroutine(handRoutine);
        handRoutine = null;
        LeanTween.cancel(Hand);
        TutorialPanel.SetActive(false);
    }
}
