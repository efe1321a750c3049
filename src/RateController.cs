/*
 * Opens and closes the rate panel, remembering the screen that was active so that closing restores
 * it. Rate opens the store page for this app's identifier. Both Rate and DontAskAgain then set a
 * PlayerPrefs flag and close the panel.
 */
using UnityEngine;

public class RateController : MonoBehaviour
{
    public static RateController instance = null;
    public GameObject RatePanel;
    GameManager.Screens previousScreen;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public void OpenRatePanel()
    {
        SoundManager.instance.PlaySoundFx("pop");
        previousScreen = GameManager.instance.ActiveScreen;
        GameManager.instance.ActiveScreen = GameManager.Screens.RatePanel;
        ShopController.ShowPanel(RatePanel);
    }

    // Rating opens the game's store page; after it, or after "don't ask again", GameDataController.isTimeToOpenRatePanel stays false.
    public void Rate()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
        DontAskAgain();
    }

    public void DontAskAgain()
    {
        PlayerPrefs.SetInt("DontAskAgainRatePanel", 1);
        // Save writes the flag immediately, so it is kept even if the app is closed right
        // afterwards.
        PlayerPrefs.Save();
        CloseRatePanel();
    }

    public void CloseRatePanel()
    {
        SoundManager.instance.PlayButtonClick();
        GameManager.instance.ActiveScreen = previousScreen;
        ShopController.HidePanel(RatePanel);
    }
}
