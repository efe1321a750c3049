/*
 * Runs the AdMob banner, interstitial and rewarded video through one kept instance, plus
 * cross-promotion from ImageDownloader. Awake settles the singleton, sizes the banner and hooks
 * the rewarded-video events, and Start requests the first interstitial and rewarded video, each of
 * which requests a new one when it closes. Update counts down the cross-promotion banner's time,
 * swaps in ImageDownloader's next texture, and opens the promotion dialog once on the welcome
 * screen. The dialog saves GameManager's active screen on open and restores it on close, and a
 * rewarded video pays out through ShopController.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class AdsController : MonoBehaviour
{
    public static AdsController instance = null;

    public string bannerAdUnitId = "YOUR_ADMOB_BANNER_ID";
    public string interstitialAdUnitId = "YOUR_ADMOB_INTERSTITIAL_ID";
    public string rewardedVideoAdUnitId = "YOUR_ADMOB_REWARDED_VIDEO_ID";

    public BannerView bannerView;
    public InterstitialAd interstitial;
    public RewardBasedVideoAd rewardBasedVideo;

    // Banner layout, read by LevelManager.SetGameResolution / SetGameLayoutForBanner.
    public int bannerheight;
    public float bannerheightForios;
    public bool hasDeviceNotch;
    public bool firstbannerQuery;
    public bool prebannerQuery;

    // Cross-promotion: ImageDownloader's banners in turn, and its dialog once.
    public GameObject CrossBannerAds;
    public RawImage CrossBannerImage;
    public GameObject DialogAdsPanel;
    public RawImage DialogMainImage;
    public RawImage DialogYesButton;
    public RawImage DialogCancelButton;
    bool crossBannerClosed;
    bool dialogShown;
    GameManager.Screens previousScreen;

    /// <summary>
    /// A later copy destroys itself and returns, so it never subscribes to the shared
    /// rewarded-video events.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // AdMob's smart banner is 32, 50 or 90 dp high by the screen's height in dp.
        int dpHeight = Mathf.FloorToInt(Screen.height * 160 / Screen.dpi);
        bannerheight = dpHeight <= 400 ? 32 : dpHeight <= 720 ? 50 : 90;
        // A screen taller than 2:1 counts as notched; 2280×1080 is about 2.11, while 1920×1080 is
        // 1.78.
        hasDeviceNotch = (float)Screen.height / Screen.width > 2f;

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    void Start()
    {
        RequestInterstitial();
        RequestRewardBasedVideo();
    }

    void Update()
    {
        if (!RemoteConfigController.ShowCrosspromobBanner || ImageDownloader.instance == null)
            return;

        ImageDownloader downloader = ImageDownloader.instance;
        if (!crossBannerClosed && downloader.isReadyToSetImages)
        {
            // Counts down only while the banner is not closed and images are ready. At zero the
            // next banner is fetched and shown if it has a texture.
            downloader.bannerDurationCounter -= Time.deltaTime;
            if (downloader.bannerDurationCounter <= 0)
            {
                downloader.changeBanner();
                if (downloader.activeTexture != null)
                {
                    CrossBannerImage.texture = downloader.activeTexture;
                    CrossBannerAds.SetActive(true);
                }
            }
        }

        // Opens once per instance, and only on the welcome screen while its back button is
        // enabled.
        if (!dialogShown && downloader.isReadyToSetDialogImages &&
            GameManager.instance.ActiveScreen == GameManager.Screens.WelcomeScreen && !GameManager.instance.backButtonDisabled)
        {
            OpenDialogAdsPanel();
        }
    }

    public void ShowAdmobBanner()
    {
        if (GameDataController.instance.isAdsRemoved(1))
            return;

        // The first call creates and loads the banner; later calls just show it again.
        if (bannerView == null)
        {
            bannerView = new BannerView(bannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        else
        {
            bannerView.Show();
        }
    }

    public void CloseAdmobBanner()
    {
        if (bannerView != null)
            bannerView.Hide();
    }

    void RequestInterstitial()
    {
        // The previous interstitial is destroyed before a new one is made, and its close handler
        // requests the next.
        if (interstitial != null)
            interstitial.Destroy();
        interstitial = new InterstitialAd(interstitialAdUnitId);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitialAds()
    {
        // When nothing is loaded, this call shows nothing and starts a new load instead.
        if (interstitial.IsLoaded())
            interstitial.Show();
        else
            RequestInterstitial();
    }

    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        RequestInterstitial();
    }

    void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoAdUnitId);
    }

    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
            rewardBasedVideo.Show();
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Skips any copy that is not the kept instance.
        if (instance != this)
            return;
        ShopController.instance.GiveVideoReward();
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        if (instance != this)
            return;
        RequestRewardBasedVideo();
    }

    public void OnCrossBannerClicked()
    {
        Application.OpenURL(ImageDownloader.instance.GooglePlayOrAppStoreLink);
    }

    public void CloseCrossBannerAds()
    {
        crossBannerClosed = true;
        CrossBannerAds.SetActive(false);
    }

    public void OpenDialogAdsPanel()
    {
        dialogShown = true;
        ImageDownloader downloader = ImageDownloader.instance;
        DialogMainImage.texture = downloader.promoteMain;
        DialogYesButton.texture = downloader.promoteYes;
        DialogCancelButton.texture = downloader.promoteCancel;
        // previousScreen is what CloseDialogAdsPanel restores.
        previousScreen = GameManager.instance.ActiveScreen;
        GameManager.instance.ActiveScreen = GameManager.Screens.DialogAdPanel;
        SoundManager.instance.PlaySoundFx("pop");
        DialogAdsPanel.SetActive(true);
    }

    public void OnDialogYesClicked()
    {
        Application.OpenURL(ImageDownloader.instance.GooglePlayOrAppStoreLinkForDialog);
        CloseDialogAdsPanel();
    }

    public void CloseDialogAdsPanel()
    {
        SoundManager.instance.PlayButtonClick();
        GameManager.instance.ActiveScreen = previousScreen;
        DialogAdsPanel.SetActive(false);
    }
}
