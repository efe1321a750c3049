/*
 * Runs the shop and its sibling panels (video, bayram and dont-like-ads), the no-ads purchase
 * through Billing.Store, rewarded-video rewards and the animated coin payout. OpenPanel and
 * ClosePanel keep GameManager.ActiveScreen in step with the visible panel and remember in
 * previousScreen where to return. Callers set rewardedVideoSource before a video is shown, and
 * GiveVideoReward reads it to choose the amount and the follow-up. Every coin reward in this class
 * goes through AnimateCoin, which adds and saves the credit before it animates anything.
 */
using System.Collections;
using Billing;
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    public static ShopController instance = null;
    public const string NoAdsProductId = "kelimegezmece.noads";

    public GameObject ShopPanel;
    public Text ShopCreditText;
    public Text ShopMessageText;
    public GameObject NoAdsButton;
    public GameObject VideoPanel;
    public Button WatchVideoButton;
    public GameObject BayramPanel;
    public Text BayramText;
    public GameObject DontLikeAdsPanel;
    public Text DontLikeAdsMessageText;
    public Transform coinposofshop;
    public RewardedVideoSource rewardedVideoSource;
    GameManager.Screens previousScreen;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public void OpenShopPanel()
    {
        // "N0" adds thousands separators and shows no decimals, using the current culture. For
        // example, 12500 shows as "12,500" under an English culture.
        ShopCreditText.text = GameDataController.instance.credit.ToString("N0");
        ShopMessageText.text = string.Empty;
        NoAdsButton.SetActive(!GameDataController.instance.isAdsRemoved());
        OpenPanel(ShopPanel, GameManager.Screens.ShopPanel);
    }

    public void CloseShopPanel()
    {
        ClosePanel(ShopPanel);
    }

    public void OpenVideoPanel()
    {
        // The button's state is set only when the panel opens, so a video that finishes loading
        // while the panel is open leaves the button disabled.
        WatchVideoButton.interactable = AdsController.instance.rewardBasedVideo.IsLoaded();
        OpenPanel(VideoPanel, GameManager.Screens.WatchPanel);
    }

    public void CloseVideoPanel()
    {
        ClosePanel(VideoPanel);
    }

    public void WatchVideoInPanel()
    {
        rewardedVideoSource = RewardedVideoSource.WatchPanel;
        WatchRevardedVideo();
    }

    public void OpenBayramPanel()
    {
        BayramText.text = "İYİ BAYRAMLAR!\n" + RemoteConfigController.bayram_gift_coin + " ALTIN HEDİYE";
        OpenPanel(BayramPanel, GameManager.Screens.BayramPanel);
    }

    public void CloseBayramPanel()
    {
        ClosePanel(BayramPanel);
    }

    public void CollectBayramGift()
    {
        CloseBayramPanel();
        StartCoroutine(AnimateCoin(RemoteConfigController.bayram_gift_coin));
    }

    public void OpenDontLikeAdsPanel()
    {
        DontLikeAdsMessageText.text = string.Empty;
        OpenPanel(DontLikeAdsPanel, GameManager.Screens.DontLikeAdsPanel);
    }

    public void CloseDontLikeAdsPanel()
    {
        ClosePanel(DontLikeAdsPanel);
    }

    public void BuyNoAds()
    {
        SoundManager.instance.PlayButtonClick();
        Store.Purchase(NoAdsProductId, OnNoAdsPurchased, OnPurchaseFailed);
    }

    void OnNoAdsPurchased(string productId)
    {
        GameDataController.instance.RemoveAds();
        NoAdsButton.SetActive(false);
        ShopMessageText.text = "REKLAMLAR KALDIRILDI. TEŞEKKÜRLER!";
        // If the purchase was made from the dont-like-ads panel, that panel closes and the screen
        // before it is restored.
        if (GameManager.instance.ActiveScreen == GameManager.Screens.DontLikeAdsPanel)
            CloseDontLikeAdsPanel();
    }

    void OnPurchaseFailed(string productId, string reason)
    {
        ShopMessageText.text = "SATIN ALMA BAŞARISIZ: " + reason;
        // The failure message is copied to both panels' texts because either panel can start the
        // purchase.
        DontLikeAdsMessageText.text = ShopMessageText.text;
    }

    // Shows the rewarded video; AdsController calls GiveVideoReward when it has been watched.
    public void WatchRevardedVideo()
    {
        if (AdsController.instance.rewardBasedVideo.IsLoaded())
        {
            AdsController.instance.ShowRewardBasedVideo();
        }
        else if (rewardedVideoSource == RewardedVideoSource.DailyGift2X)
        {
            StartCoroutine(AnimateCoin(FindObjectOfType<DailyGiftController>().credittoadd));
        }
        else if (rewardedVideoSource != RewardedVideoSource.FinishPuzzle2X)
        {
            LevelManager.instance.ShowWarningPanel("ŞU AN İZLENECEK VİDEO YOK");
        }
    }

    public void GiveVideoReward()
    {
        // With the default remote values, InGame and WatchPanel pay 25. FinishPuzzle2X pays 25 × 2
        // = 50 and also moves LevelManager on to its finish screen. DailyGift2X pays twice the
        // daily gift's credittoadd.
        switch (rewardedVideoSource)
        {
            case RewardedVideoSource.InGame:
                StartCoroutine(AnimateCoin(RemoteConfigController.rewarded_video_coin));
                break;
            case RewardedVideoSource.WatchPanel:
                CloseVideoPanel();
                StartCoroutine(AnimateCoin(RemoteConfigController.rewarded_video_coin));
                break;
            case RewardedVideoSource.FinishPuzzle2X:
                StartCoroutine(AnimateCoin(RemoteConfigController.level_finish_gift_coin * 2));
                StartCoroutine(LevelManager.instance.AfterGettingCoinFinishScreen());
                break;
            case RewardedVideoSource.DailyGift2X:
                StartCoroutine(AnimateCoin(FindObjectOfType<DailyGiftController>().credittoadd * 2));
                break;
        }
    }

    // The credit is added at once; coins fly from the middle of the screen to coinposofshop and count it up.
    public IEnumerator AnimateCoin(int count)
    {
        // The old credit is captured before the addition so that the per-coin counts below can
        // climb from it.
        int startCredit = GameDataController.instance.credit;
        GameDataController.instance.credit += count;
        GameDataController.instance.SaveCredit();

        // Uses one coin per 5 credits, kept between 1 and 10. For example, 3 gives 1 coin, 25
        // gives 5 and 100 gives 10.
        int coinCount = Mathf.Clamp(count / 5, 1, 10);
        Vector3 from = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Transform canvas = LevelManager.instance.canvas.transform;
        SoundManager.instance.PlaySoundFx("coinfirst");
        for (int i = 1; i <= coinCount; i++)
        {
            // Multiplying before dividing makes the last coin show exactly startCredit + count.
            // For example, adding 25 to 200 with 5 coins shows 205, 210, 215, 220 and 225.
            int shownCredit = startCredit + count * i / coinCount;
            Image coin = Instantiate(LevelManager.instance.CoinImageWidth, from, Quaternion.identity);
            coin.transform.SetParent(canvas);
            coin.transform.position = from;
            coin.transform.localScale = Vector2.one;
            // shownCredit and coin are declared inside the loop, so each completion callback
            // captures its own coin and count.
            LeanTween.move(coin.gameObject, coinposofshop.position, 0.5f).setEaseInQuad().setOnComplete(() =>
            {
                SoundManager.instance.PlayIncreaseCoin(0.1f);
                Destroy(coin.gameObject);
                SetCreditTexts(shownCredit.ToString("N0"));
            });
            yield return new WaitForSeconds(0.05f);
        }
        // Waits out the last coin's 0.5 s flight, then sets the texts from the stored credit so
        // they end on the real value.
        yield return new WaitForSeconds(0.5f);
        SetCreditTexts(GameDataController.instance.credit.ToString("N0"));
    }

    void SetCreditTexts(string credit)
    {
        LevelManager.instance.ShopButton.GetComponentInChildren<Text>().text = credit;
        GameManager.instance.ShopButtonInWelcomeScreen.GetComponentInChildren<Text>().text = credit;
        ShopCreditText.text = credit;
    }

    /// <summary>
    /// Returns null when the screen is not one of this shop's four panels.
    /// </summary>
    GameObject PanelOf(GameManager.Screens screen)
    {
        switch (screen)
        {
            case GameManager.Screens.ShopPanel: return ShopPanel;
            case GameManager.Screens.WatchPanel: return VideoPanel;
            case GameManager.Screens.BayramPanel: return BayramPanel;
            case GameManager.Screens.DontLikeAdsPanel: return DontLikeAdsPanel;
        }
        return null;
    }

    // One of this shop's panels at a time: opening one from another replaces it, closing goes back to the screen before.
    void OpenPanel(GameObject panel, GameManager.Screens screen)
    {
        // When one shop panel replaces another, previousScreen is kept. For example, going
        // gameplay → shop → video and then closing the video returns to gameplay.
        GameObject openPanel = PanelOf(GameManager.instance.ActiveScreen);
        if (openPanel != null)
            HidePanel(openPanel);
        else
            previousScreen = GameManager.instance.ActiveScreen;
        GameManager.instance.ActiveScreen = screen;
        SoundManager.instance.PlaySoundFx("pop");
        ShowPanel(panel);
    }

    // The panels beside the shop (shop, settings, rate) open by fading in their backdrop and scaling up their BG, and hide the reverse way.
    public static void ShowPanel(GameObject panel)
    {
        // Cancelling first stops a running HidePanel tween from deactivating the panel after it
        // has been shown again.
        LeanTween.cancel(panel);
        // The panel must have an Image and a child named BG. The backdrop alpha rises to 0.5 while
        // BG scales from 0 to 1, both over 0.4 s.
        Transform bg = panel.transform.Find("BG");
        bg.localScale = Vector2.zero;
        // The colour is read once so that only its alpha changes during the tween.
        Color color = panel.GetComponent<Image>().color;
        panel.SetActive(true);
        LeanTween.value(panel, 0f, 0.5f, 0.4f).setOnUpdate((float val) =>
        {
            panel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });
        LeanTween.value(panel, 0f, 1f, 0.4f).setOnUpdate((float val) =>
        {
            bg.localScale = new Vector2(val, val);
        }).setEaseOutBack();
    }

    void ClosePanel(GameObject panel)
    {
        SoundManager.instance.PlayButtonClick();
        GameManager.instance.ActiveScreen = previousScreen;
        HidePanel(panel);
    }

    public static void HidePanel(GameObject panel)
    {
        LeanTween.cancel(panel);
        Transform bg = panel.transform.Find("BG");
        Color color = panel.GetComponent<Image>().color;
        LeanTween.value(panel, 0.5f, 0f, 0.4f).setOnUpdate((float val) =>
        {
            panel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });
        // Only the scale tween deactivates the panel when it completes; it ends at the same time
        // as the backdrop fade from 0.5 to 0.
        LeanTween.value(panel, 1f, 0f, 0.4f).setOnUpdate((float val) =>
        {
            bg.localScale = new Vector2(val, val);
        }).setEaseInBack().setOnComplete(() =>
        {
            panel.SetActive(false);
        });
    }
}
