/*
 * Singleton that, when the daily puzzle is first announced, turns off every other interactable
 * button on the welcome screen, shows a panel with a message and disables the back button.
 * UnBlockForDailyPuzzle undoes exactly that. The two calls share blockedButtons and isBlocked, so
 * unblocking touches only the buttons the last block turned off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlockUIController : MonoBehaviour
{
    public static BlockUIController instance = null;
    public GameObject BlockPanel;
    public Text BlockInformText;
    public bool isBlocked;
    List<Button> blockedButtons = new List<Button>();

    /// <summary>
    /// The first instance becomes the shared one; any later copy destroys its whole object, so
    /// instance keeps pointing at the first.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    // The first time the daily puzzle is shown, only its button stays usable on the welcome screen.
    public void BlockForDailyPuzzle()
    {
        GameObject dailyButton = GameManager.instance.DailyPuzzleButtonInMainScreen;
        // Cleared before collecting, so a second block without an unblock between forgets the
        // earlier list rather than adding to it.
        blockedButtons.Clear();
        foreach (Button button in GameManager.instance.WellcomeScreen.GetComponentsInChildren<Button>(true))
        {
            // Only buttons that were interactable are disabled and recorded, so unblocking won't
            // enable a button that was already off.
            if (button.gameObject != dailyButton && button.interactable)
            {
                button.interactable = false;
                blockedButtons.Add(button);
            }
        }
        BlockInformText.text = "GÜNLÜK BULMACA AÇILDI!\nHer gün yeni bir bulmaca seni bekliyor.";
        BlockPanel.SetActive(true);
        GameManager.instance.backButtonDisabled = true;
        isBlocked = true;
    }

    public void UnBlockForDailyPuzzle()
    {
        // Unblocking when nothing is blocked does nothing, so it is harmless to call on every exit
        // path.
        if (!isBlocked)
            return;

        foreach (Button button in blockedButtons)
        {
            button.interactable = true;
        }
        blockedButtons.Clear();
        BlockPanel.SetActive(false);
        GameManager.instance.backButtonDisabled = false;
        isBlocked = false;
    }
}
