using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    public static SettingsController instance = null;
    public GameObject SettingsPanel;
    public Toggle NotificationToggle;
    public int AllowNotification = 1;
    GameManager.Screens previousScreen;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        AllowNotification = PlayerPrefs.GetInt("AllowNotification", 1);
    }

    void Start()
    {
        NotificationToggle.isOn = AllowNotification == 1;
        NotificationToggle.onValueChanged.AddListener(SetAllowNotification);
    }

    public void SetAllowNotification(bool isOn)
    {
        AllowNotification = isOn ? 1 : 0;
        PlayerPrefs.SetInt("AllowNotification", AllowNotification);
        PlayerPrefs.Save();
    }

    public void OpenSettingsPanel()
    {
        SoundManager.instance.PlaySoundFx("pop");
        previousScreen = GameManager.instance.ActiveScreen;
        GameManager.instance.ActiveScreen = GameManager.Screens.SettingsPanel;

        LeanTween.cancel(SettingsPanel);
        Transform bg = SettingsPanel.transform.Find("BG");
        bg.localScale = Vector2.zero;
        Color color = SettingsPanel.GetComponent<Image>().color;
        SettingsPanel.SetActive(true);
        LeanTween.value(SettingsPanel, 0f, 0.5f, 0.4f).setOnUpdate((float val) =>
        {
            SettingsPanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });
        LeanTween.value(SettingsPanel, 0f, 1f, 0.4f).setOnUpdate((float val) =>
        {
            bg.localScale = new Vector2(val, val);
        }).setEaseOutBack();
    }

    public void CloseSettingsPanel()
    {
        SoundManager.instance.PlayButtonClick();
        GameManager.instance.ActiveScreen = previousScreen;

        LeanTween.cancel(SettingsPanel);
        Transform bg = SettingsPanel.transform.Find("BG");
        Color color = SettingsPanel.GetComponent<Image>().color;
        LeanTween.value(SettingsPanel, 0.5f, 0f, 0.4f).setOnUpdate((float val) =>
        {
            SettingsPanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });
        LeanTween.value(SettingsPanel, 1f, 0f, 0.4f).setOnUpdate((float val) =>
        {
            bg.localScale = new Vector2(val, val);
        }).setEaseInBack().setOnComplete(() =>
        {
            SettingsPanel.SetActive(false);
        });
    }
}
