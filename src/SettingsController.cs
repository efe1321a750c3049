/*
 * Holds the notification on/off setting, which is loaded from PlayerPrefs in Awake with a default
 * of 1 and written back on every toggle change. Also opens and closes the settings panel and
 * restores the screen that was active before it opened.
 */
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
        // The toggle is set before the listener is added, so this initial assignment does not
        // trigger SetAllowNotification and a needless save.
        NotificationToggle.isOn = AllowNotification == 1;
        NotificationToggle.onValueChanged.AddListener(SetAllowNotification);
    }

    public void SetAllowNotification(bool isOn)
    {
        // Stored as an int because PlayerPrefs has no bool type. 1 means allowed and 0 means off.
        AllowNotification = isOn ? 1 : 0;
        PlayerPrefs.SetInt("AllowNotification", AllowNotification);
        PlayerPrefs.Save();
    }

    public void OpenSettingsPanel()
    {
        SoundManager.instance.PlaySoundFx("pop");
        previousScreen = GameManager.instance.ActiveScreen;
        GameManager.instance.ActiveScreen = GameManager.Screens.SettingsPanel;
        ShopController.ShowPanel(SettingsPanel);
    }

    public void CloseSettingsPanel()
    {
        SoundManager.instance.PlayButtonClick();
        GameManager.instance.ActiveScreen = previousScreen;
        ShopController.HidePanel(SettingsPanel);
    }
}
