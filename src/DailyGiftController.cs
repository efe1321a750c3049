/*
 * Shows a once-per-day gift panel where the player picks one of three pulsing boxes and receives a
 * random coin amount. It waits for a network-sourced date from TimerController and stores the last
 * gift day-of-year in PlayerPrefs. On a new day, CheckDailyGift opens the panel, and
 * SelectDailyGift starts a chain of nested LeanTween callbacks that opens the box and then reveals
 * the collect buttons. Collect hands the amount to ShopController's coin animation, while the
 * double option requests a rewarded video instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Networking;
using System;

public class DailyGiftController : MonoBehaviour
{
    public GameObject DailyGiftPanel;
    public GameObject[] Buttons;
    public GameObject CollectButton;
    public GameObject DoubleCollectButton;
    public GameObject CoinImagBig;
    public Text picktext;
    public Text CongText;
    public Text coincountText;
    public Text DoublecoincountText;
    /// <summary>
    /// Set by animateSelectedButton and read by its later tween callbacks.
    /// </summary>
    GameObject selectedButton;
    /// <summary>
    /// Chosen only once the opening animation is underway, so the collect labels and Collect both
    /// read the value picked there.
    /// </summary>
    public int credittoadd;
    /// <summary>
    /// Hold the looping pulse tweens from animateButtons so a selection can cancel them.
    /// </summary>
    LTDescr b1, b2, b3;

    DateTime currentDate;

void Start()
{
    StartCoroutine(CheckDailyGift());
}

    /// <summary>
    /// Parses the HTTP Date response header, which has RFC 1123 form such as "Mon, 01 Jan 2024
    /// 10:00:00 GMT", as UTC. DateTime.MinValue stands for an unknown date, the same sentinel
    /// CheckDailyGift waits on.
    /// </summary>
    IEnumerator GetNistTimeWithWWW()
    {
        using (WWW www = new WWW("http://www.google.com"))
        {
            yield return www;

            if (www.responseHeaders.Count > 0)
            {
                if (www.responseHeaders.ContainsKey("date"))
                {
                    currentDate = DateTime.ParseExact(www.responseHeaders["date"], "ddd, dd MMM yyyy HH:mm:ss 'GMT'", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.AssumeUniversal).ToUniversalTime();
                }
                else
                {
                    currentDate = DateTime.MinValue;
                }
            }
            else
            {
                currentDate = DateTime.MinValue;
            }
            Debug.Log("==========www==========" + currentDate + "==================== " + Time.realtimeSinceStartup);
        }
    }
    public IEnumerator CheckDailyGift()
    {
        // Waits one frame before reading the shared TimerController date.
        yield return null;
        // MinValue means the date is not known yet, so this polls every frame and never continues
        // if no date arrives.
        while (TimerController.instance.currentDate==DateTime.MinValue)
        {
            yield return null;
        }
        currentDate =TimerController.instance.currentDate;

        string predayKey = "DailyGiftPreviousDay";
        int dayofyear = currentDate.DayOfYear;

        // A player with no puzzle progress gets no gift today; recording today means the first
        // gift can appear only on a later day.
        if (PlayerPrefs.GetInt("HighestPuzzleIndex", 0) == 0)
        {
            PlayerPrefs.SetInt(predayKey, dayofyear);
            yield break;
        }

        int preday = PlayerPrefs.GetInt(predayKey, 0);
        // Handles a year wrap by adding the previous year's length. For example, preday 360 and
        // today 3 after a 365-day year gives 3 + 365 - 360 = 8.
        int diff = preday > dayofyear ? dayofyear + new DateTime(currentDate.Year - 1, 12, 31).DayOfYear - preday : dayofyear - preday;

        // preday 0 means no day was ever stored, so no gap is logged.
        if (preday != 0 && diff > 6)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("ce_returned_within_7_days", "day", diff);
        }

        // This is the same stored day as preday, so a second launch on the same day shows nothing.
        if (PlayerPrefs.GetInt(predayKey, 0) == dayofyear) { yield break; }
        PlayerPrefs.SetInt(predayKey, dayofyear);
        // The buttons start at zero scale and are grown by tweens after the box opens. CongText
        // starts nearly transparent so it can fade in later.
        CollectButton.transform.localScale = Vector2.zero;
        DoubleCollectButton.transform.localScale = Vector2.zero;
        CollectButton.GetComponent<Button>().enabled = true;
        CongText.canvasRenderer.SetAlpha(0.01f);

        animateButtons();
        OpenDailyGiftPanel();

    }

    /// <summary>
    /// Range with int bounds excludes 11, so this yields 20 to 50 in steps of 5.
    /// </summary>
    int getRandomCredit()
    {
        return 5 * UnityEngine.Random.Range(4, 11);
    }

    public void SelectDailyGift(int index)
    {
        // Disabling every box stops a second pick while the animation runs.
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].GetComponent<Button>().enabled = false;
        }

        StartCoroutine(animateSelectedButton(index));
    }

    /// <summary>
    /// Disabling the button first stops repeated clicks from starting more coin animations while
    /// the panel closes.
    /// </summary>
    public void Collect()
    {
        CollectButton.GetComponent<Button>().enabled = false;
        SoundManager.instance.PlayButtonClick();
        CloseDailyGiftPanel();
        StartCoroutine(ShopController.instance.AnimateCoin(credittoadd));
    }

    public void OnDailyGiftWatch2XButtonClicked()
    {
        DoubleCollectButton.GetComponent<Button>().enabled = false;
        // Sets the video source before the request so ShopController can attribute the video to
        // the daily gift.
        ShopController.instance.rewardedVideoSource = RewardedVideoSource.DailyGift2X;
        ShopController.instance.WatchRevardedVideo();
        CloseDailyGiftPanel();
        Firebase.Analytics.FirebaseAnalytics.LogEvent("ce_rewarded_daily_double");
    }

    IEnumerator animateSelectedButton(int buttonindex)
    {
        // Stops the pulse loops so they do not fight the selection tweens.
        LeanTween.cancel(b1.id);
        LeanTween.cancel(b2.id);
        LeanTween.cancel(b3.id);
        // Hides one unselected box per frame. If buttonindex matches no box, selectedButton keeps
        // its earlier value.
        for (int i = 0; i < Buttons.Length; i++)
        {
            yield return null;
            if (i != buttonindex)
            {
                Buttons[i].transform.localScale = Vector2.zero;
            }
            else
            {
                selectedButton = Buttons[i];
            }
        }
        yield return null;
        Vector2 anpos = selectedButton.GetComponent<RectTransform>().anchoredPosition;
        
        SoundManager.instance.PlaySoundFx("dailygiftboxbring");
        // Slides the chosen box to the panel origin, x 0 and y 0, over 0.5 s.
        LeanTween.value(anpos.x, 0f, 0.5f).setOnUpdate((float val) =>
        {
            selectedButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(val, 0f);
        });
        picktext.CrossFadeAlpha(0f, 0.7f, false);
        LeanTween.scale(selectedButton, new Vector2(0.8f, 0.8f), 0.5f).setEaseInCubic().setOnComplete(() =>
        {
            // Each step starts in the previous tween's completion callback: the box scales, the
            // "kapak" child rotates, then the coin rises.
            LeanTween.rotateAroundLocal(selectedButton.transform.Find("kapak").gameObject, Vector3.forward, 100f, 0.5f).setEaseInCubic().setOnComplete(() =>
            {
                CoinImagBig.SetActive(true);
                SoundManager.instance.PlaySoundFx("dailygiftboxopen");
                // Spins the "isik" child in a clamped loop while the coin is shown.
                LeanTween.rotateAroundLocal(CoinImagBig.transform.Find("isik").gameObject, Vector3.forward, 500f, 20f).setLoopClamp();
                LeanTween.moveLocalY(CoinImagBig, CoinImagBig.transform.localPosition.y + 100f, 0.5f).setEaseOutQuart().setOnComplete(()=> {
                    selectedButton.GetComponent<Image>().CrossFadeAlpha(0f, 0.7f, false);
                    selectedButton.transform.Find("kapak").gameObject.GetComponent<Image>().CrossFadeAlpha(0f, 0.7f, false);
                    credittoadd = getRandomCredit();
                    CongText.CrossFadeAlpha(1f, 1.7f, false);
                    // The coin rises 100 and then drops 140, ending 40 below where it started.
                    LeanTween.moveLocalY(CoinImagBig, CoinImagBig.transform.localPosition.y-140f, 0.4f).setEaseOutQuart().setDelay(0.3f).setOnComplete(()=> {
                        selectedButton.GetComponent<Image>().color = new Color(0, 0, 0, 0);
                    });
                    SoundManager.instance.PlaySoundFx("dailygiftcoinoutbox",0.25f);
                    LeanTween.scale(CoinImagBig, new Vector2(3f, 3f), 0.4f).setEaseOutQuart().setDelay(0.3f).setOnComplete(() => {
                        // For example, credittoadd 35 shows 35 on the collect label and 70 on the
                        // double label.
                        coincountText.text ="TOPLA "+ credittoadd;
                        DoublecoincountText.text = "TOPLA " + credittoadd*2;
                        CollectButton.SetActive(true);
                        CollectButton.GetComponent<Button>().enabled = true;
                        LeanTween.scale(CollectButton, Vector2.one, 0.3f).setEaseOutBack();

                        // The double button appears only if either ad source has a rewarded video
                        // ready; otherwise only the single collect remains.
                        if ((UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo") || AdsController.instance.rewardBasedVideo.IsLoaded()))
                        {
                            Analytics.CustomEvent("DailyGift", new Dictionary<string, object>
                    {
                        { "DoubleOfferLoaded", 1 },
                    });

                            DoubleCollectButton.SetActive(true);
                            DoubleCollectButton.GetComponent<Button>().enabled = true;
                            LeanTween.scale(DoubleCollectButton, Vector2.one, 0.3f).setEaseOutBack();
                        }
                        else
                        {
                            Analytics.CustomEvent("DailyGift", new Dictionary<string, object>
                    {
                        { "DoubleOfferNotLoaded", 1 },
                    });
                        }
                    });
                });
            });
        });
    }

    /// <summary>
    /// Assumes Buttons has at least three entries.
    /// </summary>
    void animateButtons()
    {
        b1=LeanTween.scale(Buttons[0], new Vector2(.55f, .55f), 0.5f).setEaseInCubic().setLoopPingPong();
        b2 = LeanTween.scale(Buttons[1], new Vector2(.55f, .55f), 0.5f).setEaseInCubic().setLoopPingPong() ;
        b3 = LeanTween.scale(Buttons[2], new Vector2(.55f, .55f), 0.5f).setEaseInCubic().setLoopPingPong();
    }

    public void OpenDailyGiftPanel()
    {
        SoundManager.instance.PlaySoundFx("pop");
        // Blocks the back button while the panel is open; CloseDailyGiftPanel clears the flag.
        GameManager.instance.backButtonDisabled = true;

        Transform bg = DailyGiftPanel.transform.Find("BG");
        // The background grows from zero with an overshooting ease, while the panel image fades to
        // alpha 0.5 and keeps its color.
        bg.localScale = Vector2.zero;
        DailyGiftPanel.gameObject.transform.localScale = Vector2.one;

        Color color = DailyGiftPanel.GetComponent<Image>().color;
        DailyGiftPanel.gameObject.SetActive(true);
        LeanTween.value(0, 0.5f, 0.4f).setOnUpdate((float val) =>
        {
            DailyGiftPanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });

        LeanTween.value(0, 1, 0.4f).setOnUpdate((float val) =>
        {
            bg.localScale = new Vector2(val, val);
        }).setEaseOutBack().setOnComplete(() =>
        {

        });
    }

    public void CloseDailyGiftPanel()
    {
        // The back button is re-enabled at once, while the panel deactivates only after the 0.4 s
        // shrink completes.
        GameManager.instance.backButtonDisabled = false;
        SoundManager.instance.PlayButtonClick();
        
        Transform bg = DailyGiftPanel.transform.Find("BG");

        Color color = DailyGiftPanel.GetComponent<Image>().color;
        LeanTween.value(0.5f, 0, 0.4f).setOnUpdate((float val) =>
        {
            DailyGiftPanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });

        LeanTween.value(1, 0f, 0.4f).setOnUpdate((float val) =>
        {
            bg.localScale = new Vector2(val, val);
        }).setEaseInBack().setOnComplete(() =>
        {
            DailyGiftPanel.gameObject.SetActive(false);
        });
    }

}
