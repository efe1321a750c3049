/*
 * Drives a paid hint that works in two steps: the player enters a pick-up mode, then chooses a
 * cell. PickUpHint toggles the mode from the gameplay screen after checking credit against
 * PickUpHintCost and that LevelManager offers at least one cell. While the mode is on,
 * ActiveScreen is PickUpHintScreen, the info panel is shown and the button pulses.
 * SelectPickedUpBoosterCell accepts selectedCellforPickUp only if it is still an available cell,
 * then leaves the mode and starts LevelManager's hint coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PickUpHintController : MonoBehaviour
{
    public static PickUpHintController instance = null;
    public Button PickUpHintButton;
    public GameObject PickUpInfoPanel;
    public int PickUpHintCost = 40;
    public Image selectedCellforPickUp;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public void PickUpHint()
    {
        SoundManager.instance.PlayButtonClick();
        // Pressing the button again while the mode is on cancels the mode.
        if (GameManager.instance.ActiveScreen == GameManager.Screens.PickUpHintScreen)
        {
            ClosePickUpMode();
            return;
        }
        if (GameManager.instance.ActiveScreen != GameManager.Screens.Gameplayscreen)
            return;
        if (GameDataController.instance.credit < PickUpHintCost)
        {
            // With the default cost of 40, a credit of 39 ends up here and LevelManager's no-hint
            // response is shown instead.
            LevelManager.instance.StartCoroutine(LevelManager.instance.PopulateNoHint());
            return;
        }
        if (LevelManager.instance.FindAllAvailableCellForPickUpBooster().Count == 0)
            return;
        // Clears the previous selection so that a cell picked in an earlier round cannot be
        // accepted now.
        selectedCellforPickUp = null;
        GameManager.instance.ActiveScreen = GameManager.Screens.PickUpHintScreen;
        PickUpInfoPanel.SetActive(true);
        // Any running tween on the button is cancelled first so that ping-pong loops do not stack.
        LeanTween.cancel(PickUpHintButton.gameObject);
        LeanTween.scale(PickUpHintButton.gameObject, new Vector2(1.2f, 1.2f), 0.3f).setLoopPingPong();
    }

    public void SelectPickedUpBoosterCell()
    {
        if (GameManager.instance.ActiveScreen != GameManager.Screens.PickUpHintScreen ||
            !LevelManager.instance.FindAllAvailableCellForPickUpBooster().Contains(selectedCellforPickUp))
            return;
        ClosePickUpMode();
        LevelManager.instance.StartCoroutine(LevelManager.instance.PopulatePickUpHint());
    }

    void ClosePickUpMode()
    {
        GameManager.instance.ActiveScreen = GameManager.Screens.Gameplayscreen;
        PickUpInfoPanel.SetActive(false);
        LeanTween.cancel(PickUpHintButton.gameObject);
        PickUpHintButton.transform.localScale = Vector2.one;
    }

    /// <summary>
    /// Charges PickUpHintCost through MultiHintController.TakeCreditForHint. The caller must run
    /// the returned enumerator, for example as a coroutine.
    /// </summary>
    public IEnumerator setCurrentCreditForPickUpHint()
    {
        return MultiHintController.TakeCreditForHint(PickUpHintCost);
    }

    public void ShowButton()
    {
        PickUpHintButton.GetComponentInChildren<Text>(true).text = PickUpHintCost.ToString();
        LevelManager.instance.ShowButton(PickUpHintButton.gameObject);
    }

    public void HideButton()
    {
        // Leaving the mode when the button is hidden keeps ActiveScreen and the pulsing button
        // from being left in pick-up state.
        if (GameManager.instance.ActiveScreen == GameManager.Screens.PickUpHintScreen)
            ClosePickUpMode();
        LevelManager.instance.HideButton(PickUpHintButton.gameObject);
    }
}
