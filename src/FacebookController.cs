/*
 * Connects the game to the Facebook SDK and keeps Facebook-related UI in step with the login
 * state. Awake initialises or activates the SDK, and the init callback then refreshes the
 * settings-screen login button. Login and logout go through the settings button, and a successful
 * login also starts the Firebase sign-in coroutine. Invites are sent as app requests, logging in
 * first when needed, and the result decides which invite-panel elements show. The invite panel is
 * opened and closed with LeanTween fades and scales, and the screen that was active before it
 * opened is restored on close.
 */
using System;
using System.Collections.Generic;
using Firebase.Analytics;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class FacebookController : MonoBehaviour
{
    public static FacebookController instance = null;
    /// <summary>
    /// Read permissions asked for both by the settings-screen login and by the login that
    /// AppRequest starts when the user is logged out.
    /// </summary>
    private static readonly List<string> perms = new List<string>() { "email", "public_profile" };
    public Transform FinishPanel;
    public GameObject FacebookInvitePanel;
    public Text InformText;
    public Text InformTextAfterInvite;
    public Button FacebookInviteButton;
    public Button CollectButton;
    public Button FacebookShareButton;
    public Image FacebookIconOnShareButton;
    public Text FacebookTextOnShareButton;
    public Text FacebookInfoTextOnShareButton;
    public GameObject FacebookLoginButtonOnSettingsScreen;
    public GameObject FreeCoinImageInWelcomeScreen;
    /// <summary>
    /// Static, so the flag is shared by every instance: Start resets it to false and
    /// OpenFacebookPanel sets it to true.
    /// </summary>
    public static bool firstClickInvite;
    /// <summary>
    /// Screen that was active when the invite panel opened, so CloseFacebookPanel can restore it.
    /// </summary>
    public GameManager.Screens currentScreen;
    public GameObject FacebookConnectButtonOnMainmenu;
    private void Awake()
    {
        instance = this;
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }
    private void Start()
    {
        firstClickInvite = false;
    }
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
        SetLoginButtonOnSettingsScreen();
    }
    /// <summary>
    /// The SDK calls this when its own UI covers or uncovers the game: timeScale 0 pauses
    /// time-based updates while hidden, and 1 resumes them.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    #region Login / Logout
    private void LoginToFaceBook()
    {
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }
    private void LogOutToFacebook()
    {
        Debug.Log("log out to facebook");
        FB.LogOut();
        // Signs out of Firebase as well, so the two sessions do not drift apart.
        FirebaseDatabaseController.instance.auth.SignOut();
        var text = FacebookLoginButtonOnSettingsScreen.transform.Find("Text").gameObject.GetComponent<Text>();
        text.text = "Giriş Yap";
        FacebookConnectButtonOnMainmenu.gameObject.SetActive(true);
        // Re-enabled here directly because logout has no callback to go through
        // SetLoginButtonOnSettingsScreen.
        FacebookLoginButtonOnSettingsScreen.GetComponent<Button>().interactable = true;

    }
    private void AuthCallback(ILoginResult result)
    {
        // Started whatever the login result was; the button is then refreshed from FB.IsLoggedIn,
        // so a cancelled login shows the not-logged-in label again.
        StartCoroutine(FirebaseDatabaseController.instance.LoginFirebaseWithFacebook());
        SetLoginButtonOnSettingsScreen();
    }
    internal void SetLoginButtonOnSettingsScreen()
    {
        var text = FacebookLoginButtonOnSettingsScreen.transform.Find("Text").gameObject.GetComponent<Text>();

        if (FB.IsLoggedIn)
        {
            text.text = "Çıkış Yap";
            FacebookConnectButtonOnMainmenu.gameObject.SetActive(false);

        }
        else
        {
            text.text = "Giriş Yap";
            FacebookConnectButtonOnMainmenu.gameObject.SetActive(true);

        }
        // Undoes the disable done in LoginButtonOnSettingsScreen, once the label reflects the
        // current state.
        FacebookLoginButtonOnSettingsScreen.GetComponent<Button>().interactable = true;

    }
    public void LoginButtonOnSettingsScreen()
    {
        // Disabled until logout finishes or the login callback runs, so a second tap cannot start
        // another login or logout.
        FacebookLoginButtonOnSettingsScreen.GetComponent<Button>().interactable = false;

        var text = FacebookLoginButtonOnSettingsScreen.transform.Find("Text").gameObject.GetComponent<Text>();
        Debug.Log(text.text + " " + FB.IsLoggedIn);
        if (FB.IsLoggedIn)
        {
            Debug.Log("Çıkış Yapılıyor...");
            text.text = "Çıkış Yapılıyor...";
          
            LogOutToFacebook();
        }
        else
        {
            Debug.Log("giris Yapılıyor...");
            text.text = "Giriş Yapılıyor...";
            LoginToFaceBook();

        }
    } 
    #endregion 



    #region  Menu
    public void SetFacebookShareIconAndText()
    {
        FacebookShareButton.enabled = true;
        FacebookIconOnShareButton.gameObject.SetActive(true);
        FacebookTextOnShareButton.gameObject.SetActive(true);
        FacebookInfoTextOnShareButton.gameObject.SetActive(false);

    }
    public void AppRequest()
    {
        SoundManager.instance.PlayButtonClick();
        if (FB.IsLoggedIn)
        {
            string message = "Eğlenceli ve Eğitici Kelime Oyunu";
            // The app_non_users filter limits the friend picker to people who do not use the app
            // yet.
            List<object> filters = new List<object> { "app_non_users" };
            FB.AppRequest(message, null, filters, null, null, null, null, CallBackAppResult);
            FirebaseAnalytics.LogEvent("ce_facebook_share_click");

        }
        else
        {


            FB.LogInWithReadPermissions(perms,
        result =>
        {
            // A failed or cancelled login sends no request and skips the Firebase sign-in.
            if (!FB.IsLoggedIn)
                return;
            #region APPREQUEST

            string message = "Eğlenceli ve Eğitici Kelime Oyunu";
            List<object> filters = new List<object> { "app_non_users" };
            FB.AppRequest(message, null, filters, null, null, null, null, CallBackAppResult);
            FirebaseAnalytics.LogEvent("ce_facebook_share_click");
            #endregion
            StartCoroutine(FirebaseDatabaseController.instance.LoginFirebaseWithFacebook());
        }
        );

        }
    }
    private void CallBackAppResult(IAppRequestResult result)
    {
        Debug.Log("app request result : " + result.RawResult);
        // A cancelled request shows the invite button again so the user can retry; a request that
        // returns an error changes nothing.
        if (result.Cancelled)
        {
            InformText.gameObject.SetActive(true);
            FacebookInviteButton.gameObject.SetActive(true);
        }
        else if (String.IsNullOrEmpty(result.Error))
        {
            CollectButton.enabled = true;
            FirebaseAnalytics.LogEvent("ce_facebook_share_done");
            InformText.gameObject.SetActive(true);

        }
    }

    public void OpenFacebookPanel()
    {
        // The video watch panel is closed first so the two panels are never open at the same time.
        if (GameManager.instance.ActiveScreen == GameManager.Screens.WatchPanel)
        {
            ShopController.instance.CloseVideoPanel();
        }
        firstClickInvite = true;
        FreeCoinImageInWelcomeScreen.SetActive(false);
        InformTextAfterInvite.gameObject.SetActive(false);
        InformText.gameObject.SetActive(true);
        FacebookInviteButton.gameObject.SetActive(true);
        // Must be saved before ActiveScreen is overwritten on the next line, or CloseFacebookPanel
        // would restore the invite panel itself.
        currentScreen = GameManager.instance.ActiveScreen;
        GameManager.instance.ActiveScreen = GameManager.Screens.FacebookInvitePanel;
        SoundManager.instance.PlaySoundFx("pop");

        Transform bg = FacebookInvitePanel.transform.Find("BG");

        // BG starts at zero scale so the ease-out-back tween can grow it to full size with a
        // slight overshoot.
        bg.localScale = Vector2.zero;
        FacebookInvitePanel.gameObject.transform.localScale = Vector2.one;
        // The original colour is captured once so the tweens change only the alpha and keep the
        // RGB channels.
        Color color = FacebookInvitePanel.GetComponent<Image>().color;
        FacebookInvitePanel.gameObject.SetActive(true);

        // Over 0.4 seconds the overlay fades from alpha 0 to 0.5, for example reaching about 0.25
        // halfway.
        LeanTween.value(0, 0.5f, 0.4f).setOnUpdate((val) =>
        {
            FacebookInvitePanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);

        });

        LeanTween.value(0, 1f, 0.4f).setOnUpdate((val) =>
        {
            bg.localScale = new Vector2(val, val);
        }).setEaseOutBack().setOnComplete(() =>
        {

        });

    }

    /// <summary>
    /// Reverses OpenFacebookPanel and relies on it having set currentScreen first.
    /// </summary>
    public void CloseFacebookPanel()
    { 
        GameManager.instance.ActiveScreen = currentScreen;
        SoundManager.instance.PlayButtonClick();
        Transform bg = FacebookInvitePanel.transform.Find("BG");
        Color color = FacebookInvitePanel.GetComponent<Image>().color;

        LeanTween.value(0.5f, 0f, 0.4f).setOnUpdate((val) =>
        {
            FacebookInvitePanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);

        });
        LeanTween.value(1, 0, 0.4f).setOnUpdate((val) =>
        {
            bg.localScale = new Vector2(val, val);
        }).setEaseInBack().setOnComplete(() =>
        {
            // The panel is deactivated only after the shrink finishes, so the closing animation
            // stays visible.
            FacebookInvitePanel.gameObject.SetActive(false);
        });

    }
    #endregion

}
