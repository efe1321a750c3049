/*
 * Counts wrong word attempts down toward two thresholds. After
 * WrongWordTresholdForHighlightHintButton misses (3 by default) it asks LevelManager to highlight
 * the hint button and restarts that count. After WrongWordTresholdForWatchButton misses (6) it
 * shows the in-game watch button, if a rewarded video is loaded. The watch count is not restarted
 * when it fires; ResetTresholdValuesForWatchButtonForNewLevel restarts it, hides the button and
 * lets it be shown again.
 */
using UnityEngine;

public class WatchButtonController : MonoBehaviour
{
    public static WatchButtonController instance = null;
    public int WrongWordTresholdForHighlightHintButton = 3;
    public int WrongWordTresholdForWatchButton = 6;
    public float WatchDurationToDisappear = 10f;
    public bool showWathcButtonInGame;
    public int numberOfWrongWordForHighlight;
    public int numberOfWrongWordForWatch;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        // Both counters start from the inspector thresholds.
        ResetTresholdValuesForHighlightHintButton();
        ResetTresholdValuesForWatchButton();
    }

    public void DecreaseNumberOfWrongWord()
    {
        // Traces under two letters are not counted as wrong words.
        if (TraceManager.instance.CollectedString.Length < 2)
            return;
        numberOfWrongWordForHighlight--;
        numberOfWrongWordForWatch--;
        if (numberOfWrongWordForHighlight <= 0)
        {
            LevelManager.instance.HighlightHintButton();
            ResetTresholdValuesForHighlightHintButton();
        }
        // The watch count keeps dropping below zero, so each later miss checks again until a video
        // is loaded or the button has been shown.
        if (numberOfWrongWordForWatch <= 0 && !showWathcButtonInGame && AdsController.instance.rewardBasedVideo.IsLoaded())
        {
            showWathcButtonInGame = true;
            LevelManager.instance.ShowWatchButtonInGame();
        }
    }

    public void ResetTresholdValuesForHighlightHintButton()
    {
        numberOfWrongWordForHighlight = WrongWordTresholdForHighlightHintButton;
    }

    public void ResetTresholdValuesForWatchButton()
    {
        numberOfWrongWordForWatch = WrongWordTresholdForWatchButton;
    }

    public void ResetTresholdValuesForWatchButtonForNewLevel()
    {
        ResetTresholdValuesForWatchButton();
        GameObject watchButton = LevelManager.instance.WatchButtonInGame.gameObject;
        LeanTween.cancel(watchButton);
        // Scale zero hides the button until it is shown again.
        watchButton.transform.localScale = Vector2.zero;
        showWathcButtonInGame = false;
    }
}
