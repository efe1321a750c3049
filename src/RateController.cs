using UnityEngine;
using UnityEngine.UI;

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

        LeanTween.cancel(RatePanel);
        Transform bg = RatePanel.transform.Find("BG");
        bg.localScale = Vector2.zero;
        Color color = RatePanel.GetComponent<Image>().color;
        RatePanel.SetActive(true);
        LeanTween.value(RatePanel, 0f, 0.5f, 0.4f).setOnUpdate((float val) =>
        {
            RatePanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });
        LeanTween.value(RatePanel, 0f, 1f, 0.4f).setOnUpdate((float val) =>
        {
            bg.localScale = new Vector2(val, val);
        }).setEaseOutBack();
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
        PlayerPrefs.Save();
        CloseRatePanel();
    }

    public void CloseRatePanel()
    {
        SoundManager.instance.PlayButtonClick();
        GameManager.instance.ActiveScreen = previousScreen;

        LeanTween.cancel(RatePanel);
        Transform bg = RatePanel.transform.Find("BG");
        Color color = RatePanel.GetComponent<Image>().color;
        LeanTween.value(RatePanel, 0.5f, 0f, 0.4f).setOnUpdate((float val) =>
        {
            RatePanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });
        LeanTween.value(RatePanel, 1f, 0f, 0.4f).setOnUpdate((float val) =>
        {
            bg.localScale = new Vector2(val, val);
        }).setEaseInBack().setOnComplete(() =>
        {
            RatePanel.SetActive(false);
        });
    }
}
