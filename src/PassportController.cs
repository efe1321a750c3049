/*
 * Drives an animated passport UI in which city stamps are shown on pages the player has unlocked.
 * At Start the distinct city names are collected from the puzzle list, and the count of unlocked
 * cities is worked out from the highest puzzle index. The passport slides in and out with
 * LeanTween, and pages flip in two 90-degree stages, tracked by two shared page indices. Animate
 * chains these coroutines to flip to a city's page, stamp it, flip back and close. The stamp date
 * is saved in PlayerPrefs under "Stamped-" plus the city name and reloaded by setCitiesStamps. A
 * separate game-over panel scales in and out and resets the current puzzle index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class PassportController : MonoBehaviour
{
    public GameObject passport;
    /// <summary>
    /// Right-hand page transforms, flipped forward in array order. getCityStamp searches them under
    /// the names "page1" to "pageN".
    /// </summary>
    public Transform[] pages;
    public Transform LeftPage1;
    public Transform LeftPage2;
    public Transform LeftPageCover;
    public Button NextButton;
    public Button PreButton;
    public Button closebutton;
    public Text finishDateText;

    public GameObject gameoverpanel;

    public GameObject okbutton;
    /// <summary>
    /// Index of the next page to flip forward. It is kept between 0 and pages.Length - 1.
    /// </summary>
    public int turningleftpageindex;
    /// <summary>
    /// Index of the next page to flip back. TurnPageNext sets it to the page just turned, and it
    /// never drops below 0.
    /// </summary>
    public int turningrightpageindex;

    /// <summary>
    /// Starts at -1 so that adding the unlocked count in SetCities gives the index of the last
    /// unlocked city. A value below 0 makes setCitiesStamps do nothing.
    /// </summary>
    public int openedcityindex = -1;
    /// <summary>
    /// Screen that was active before the passport opened, restored by ClosePassPortPanel.
    /// </summary>
    public GameManager.Screens currentScreen;

    public string debugcity;

    public List<string> cities;

    private void Start()
    {
        SetCities();
    }

    private void SetCities()
    {
        cities = new List<string>();

        // Reads only every 54th puzzle entry and keeps the first occurrence of each upper-level
        // name, so the cities stay in puzzle-list order.
        for (var i = 0; i < GameDataController.instance.puzzleList.Count; i += 54)
        {
            if (!cities.Contains(GameDataController.instance.puzzleList[i].puzzleUpperLevel))
                cities.Add(GameDataController.instance.puzzleList[i].puzzleUpperLevel);
        }
        // Integer division. For example, a highestPuzzleIndex of 120 gives 120 / 54 = 2, so the
        // index becomes -1 + 2 = 1 and cities 0 and 1 are treated as unlocked.
        openedcityindex += GameDataController.instance.highestPuzzleIndex / 54;
    }

    public IEnumerator Animate(string city)
    {
        // The back button stays blocked for the whole scripted sequence. The navigation buttons
        // hidden below are shown again in PassportOutPage's completion callback.
        GameManager.instance.backButtonDisabled = true;

        NextButton.gameObject.SetActive(false);
        PreButton.gameObject.SetActive(false);
        closebutton.gameObject.SetActive(false);

        var indexofcity = cities.IndexOf(city);
        // Five cities share each page. For example, city index 7 gives page index 1, so two flips
        // are made (cover plus one page) to reach it.
        var pageindex = indexofcity / 5;
        setCitiesStamps();

        yield return new WaitForSeconds(1f);

        // PassportIntoPage resets both page indices to 0, which the flip counts below rely on.
        yield return StartCoroutine(PassportIntoPage());

        yield return StartCoroutine(TurnPage(pageindex + 1));

        yield return StartCoroutine(StampPage(city));

        yield return StartCoroutine(TurnPageBack(pageindex + 1));

        // PassportOutPage returns after one frame while its 0.5 s slide keeps running, so the back
        // button is re-enabled before the passport has fully left.
        yield return StartCoroutine(PassportOutPage());

        GameManager.instance.backButtonDisabled = false;
    }

    private IEnumerator PassportIntoPage()
    {
        passport.transform.parent.gameObject.SetActive(true);
        // The parent is reset to full scale because PassportOutPage shrinks it to zero on close.
        passport.transform.parent.localScale = Vector2.one;
        yield return new WaitForSeconds(0.01f);
        SoundManager.instance.PlaySoundFx("shuffleorposcard");
        turningleftpageindex = 0;
        turningrightpageindex = 0;
        PreButton.interactable = false;
        NextButton.interactable = true;
        setCitiesStamps();
        Debug.Log("passport into page");
        // Slides the passport from x = 1200 to 0 over 0.5 s. The coroutine waits only 0.3 s, so
        // callers go on while the ease-out-back overshoot settles.
        LeanTween.value(1200, 0, 0.5f).setOnUpdate(val =>
        {
            passport.GetComponent<RectTransform>().anchoredPosition =
                new Vector2(val, 0);
        }).setEaseOutBack();
        yield return new WaitForSeconds(0.3f);
    }

    public void OpenPassPortPanel()
    {
        if (GameManager.instance.ActiveScreen == GameManager.Screens.WelcomeScreen)
            FirebaseAnalytics.LogEvent("ce_passport_click_main");

        if (GameManager.instance.ActiveScreen == GameManager.Screens.MainLevelScreen)
            FirebaseAnalytics.LogEvent("ce_passport_click_level");

        currentScreen = GameManager.instance.ActiveScreen;
        GameManager.instance.ActiveScreen = GameManager.Screens.PassportPanel;

        StartCoroutine(PassportIntoPage());
    }

    public void ClosePassPortPanel()
    {
        GameManager.instance.ActiveScreen = currentScreen;
        StartCoroutine(PassportOutPage());
    }

    private IEnumerator PassportOutPage()
    {
        SoundManager.instance.PlaySoundFx("shuffleorposcard");
        // Slides the passport out to x = -1200. The completion callback then hides it and returns
        // every page to its closed pose: left faces at 90 degrees (edge-on) and right pages at 0.
        LeanTween.value(0, -1200, 0.5f).setOnUpdate(val =>
        {
            passport.GetComponent<RectTransform>().anchoredPosition =
                new Vector2(val, 0);
        }).setEaseInBack().setOnComplete(() =>
        {
            passport.transform.parent.localScale = Vector2.zero;
            passport.transform.parent.gameObject.SetActive(false);
            LeftPage1.rotation = Quaternion.Euler(0, 90, 0);
            LeftPage2.rotation = Quaternion.Euler(0, 90, 0);
            LeftPageCover.rotation = Quaternion.Euler(0, 90, 0);
            foreach (var t in pages) t.rotation = Quaternion.Euler(0, 0, 0);
            NextButton.gameObject.SetActive(true);
            PreButton.gameObject.SetActive(true);
            closebutton.gameObject.SetActive(true);
        });
        yield return null;
    }

    private IEnumerator TurnPage(int pageindex)
    {
        // Each flip starts after a 0.5 s gap, which is the length of TurnPageNext's two 0.25 s
        // tweens.
        for (var i = 0; i < pageindex; i++)
        {
            TurnPageNext();
            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(1f);
    }

    public void TurnPageNext()
    {
        // Setting enabled to false blocks clicks only while the tweens run. interactable holds
        // whether a direction is available at all.
        NextButton.enabled = false;
        PreButton.enabled = false;
        var turningPage = pages[turningleftpageindex];
        turningrightpageindex = turningleftpageindex;

        Transform turningpageLeft;
        // Chooses the left face that finishes the flip. Index 0 uses the cover, 1 uses LeftPage1,
        // and every later page reuses LeftPage2.
        if (turningleftpageindex == 0)
            turningpageLeft = LeftPageCover;
        else if (turningleftpageindex == 1)
            turningpageLeft = LeftPage1;
        else
            turningpageLeft = LeftPage2;

        turningleftpageindex++;
        // At the last page the index is pulled back so it stays a valid array index, and Next is
        // turned off. The buttons are also re-enabled here at once, ahead of the tween callback.
        if (turningleftpageindex == pages.Length)
        {
            turningleftpageindex--;
            NextButton.interactable = false;
            PreButton.interactable = true;
            NextButton.enabled = true;
            PreButton.enabled = true;
        }
        else
        {
            NextButton.interactable = true;
            PreButton.interactable = true;
        }

        SoundManager.instance.PlaySoundFx("pageturn");
        // The right page turns 90 degrees to edge-on, then the left face turns 90 degrees from
        // edge-on to face-up. LeftPage2 is then put back edge-on so it can be reused for the next
        // page.
        LeanTween.rotateAroundLocal(turningPage.gameObject, Vector3.up, 90f, 0.25f).setOnComplete(() =>
        {
            LeanTween.rotateAroundLocal(turningpageLeft.gameObject, Vector3.up, 90f, 0.25f).setOnComplete(() =>
            {
                LeftPage2.rotation = Quaternion.Euler(0, 90, 0);
                NextButton.enabled = true;
                PreButton.enabled = true;
            });
        });
    }

    public void TurnPagePre()
    {
        NextButton.enabled = false;
        PreButton.enabled = false;
        // Mirrors TurnPageNext. It flips back the page last turned forward and makes that page the
        // next one to turn forward.
        var turningPage = pages[turningrightpageindex];
        turningleftpageindex = turningrightpageindex;
        Transform turninpageRight;
        if (turningrightpageindex == 0)
            turninpageRight = LeftPageCover;
        else if (turningrightpageindex == 1)
        {
            turninpageRight = LeftPage1;
            // The left face is first set fully open at 180 degrees so that turning it -90 degrees
            // brings it edge-on before the right page swings back.
            LeftPage1.rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            turninpageRight = LeftPage2;
            LeftPage2.rotation = Quaternion.Euler(0, 180, 0);
        }

        turningrightpageindex--;

        // If the index is below 0, the cover is already closed, so the index is clamped to 0 and
        // Previous is turned off.
        if (turningrightpageindex == -1)
        {
            turningrightpageindex = 0;
            PreButton.interactable = false;
            NextButton.interactable = true;
            NextButton.enabled = true;
            PreButton.enabled = true;
        }
        else
        {
            PreButton.interactable = true;
            NextButton.interactable = true;
        }

        SoundManager.instance.PlaySoundFx("pageturn");
        LeanTween.rotateAroundLocal(turninpageRight.gameObject, Vector3.up, -90f, 0.25f).setOnComplete(() =>
        {
            LeanTween.rotateAroundLocal(turningPage.gameObject, Vector3.up, -90f, 0.25f).setOnComplete(() =>
            {
                LeftPage2.rotation = Quaternion.Euler(0, 90, 0);
                NextButton.enabled = true;
                PreButton.enabled = true;
            });
        });
    }

    private IEnumerator TurnPageBack(int pageindex)
    {
        for (var i = 0; i < pageindex; i++)
        {
            TurnPagePre();
            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(1f);
    }

    private IEnumerator StampPage(string city)
    {
        // The found transform's name is its last path segment, so stamp.name below equals city
        // when passed to GetFormattedDate.
        var stampTransform = getCityStamp(city);
        if (stampTransform != null)
        {
            var stamp = stampTransform.gameObject;
            stamp.GetComponentInChildren<Text>().text = GetFormattedDate(stamp.name);
            // The date is saved before the animation, so it is stored even if the sequence is
            // interrupted.
            setCityAsStamped(city);
            yield return new WaitForSeconds(1.5f);
            // A copy of the stamp is made at ten times scale, under the stamp's grandparent. It
            // shrinks to normal size to look like it is pressed down. After that it is hidden, the
            // real stamp is shown and wobbles once, and then the copy is destroyed.
            var buyutulmusStamp = Instantiate(stamp, stamp.transform.localPosition, Quaternion.identity);
            buyutulmusStamp.transform.SetParent(stamp.transform.parent.parent, false);
            buyutulmusStamp.transform.localScale = new Vector2(10, 10);
            buyutulmusStamp.SetActive(true);
            SoundManager.instance.PlaySoundFx("stamp", 0.2f);
            LeanTween.scale(buyutulmusStamp, Vector2.one, 0.25f).setEaseInExpo().setOnComplete(() =>
            {
                buyutulmusStamp.SetActive(false);
                stamp.transform.localScale = Vector2.one;
                LeanTween.rotateAround(stamp, Vector3.forward, -10f, 0.05f).setDelay(0.05f).setEaseOutCubic()
                    .setLoopPingPong(1).setOnComplete(() => { Destroy(buyutulmusStamp); });
            });
            stamp.transform.SetParent(stamp.transform.parent, false);
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            Debug.Log("getcitystapm is null in stamp page");
        }

        yield return new WaitForSeconds(1.5f);
    }

    public string GetFormattedDate(string city)
    {
        var now = DateTime.Now;

        // Every format uses en-US so that month names come out in English whatever the device
        // culture is.
        var newformat_5 = now.ToString("d MMM         yyyy",
            CultureInfo.CreateSpecificCulture("en-US"));
        var newformatonly_MMM_yyyy = now.ToString("MMM yyyy",
            CultureInfo.CreateSpecificCulture("en-US"));

        var dayformat = now.ToString("dd-MM-yyyy",
            CultureInfo.CreateSpecificCulture("en-US"));
        var dayformatonly = now.ToString("dd.MM.yyyy",
            CultureInfo.CreateSpecificCulture("en-US"));

        // Chooses a date layout by city name. ISTANBUL and any name not listed give dd.MM.yyyy,
        // PARIS gives dd-MM-yyyy, the three listed US/Russian cities give day, month name and year
        // split by wide spacing, and ARGA gives only month and year.
        switch (city)
        {
            case "ISTANBUL":
                return dayformatonly;
            case "PARIS":
                return dayformat;
            case "MOSCOW":
                return newformat_5;
            case "SAN FRANCISCO":
                return newformat_5;
            case "NEW YORK":
                return newformat_5;
            case "ARGA":
                return newformatonly_MMM_yyyy;
            default:
                return dayformatonly;
        }
    }

    public void OpenGameOverPanel()
    {
        GameManager.instance.backButtonDisabled = true;
        var dateguncel = DateTime.Now;
        finishDateText.text = dateguncel.ToString("dd.MM.yyyy",
            CultureInfo.CreateSpecificCulture("tr-Tr"));
        SoundManager.instance.PlaySoundFx("pop");

        // Both the panel and the OK button start at zero scale so they can pop in. The OK button
        // follows one second after the panel finishes.
        gameoverpanel.transform.localScale = Vector2.zero;
        okbutton.transform.localScale = Vector2.zero;

        gameoverpanel.SetActive(true);
        LeanTween.value(0, 1f, .4f).setOnUpdate(val =>
        {
            gameoverpanel.transform.localScale =
                new Vector2(val, val);
        }).setEaseOutBack().setOnComplete(() =>
        {
            LeanTween.value(0, 1, 0.4f).setDelay(1).setOnUpdate(val =>
            {
                okbutton.transform.localScale =
                    new Vector2(val, val);
            }).setEaseOutBack().setOnComplete(() =>
            {
                GameDataController.instance.currentPuzzleIndex = 0;
            });
        });
    }


    public void setCityAsStamped(string city)
    {
        // The key is shared with setCitiesStamps, which reads this saved date back whenever the
        // passport opens.
        PlayerPrefs.SetString("Stamped-" + city, GetFormattedDate(city));
    }

    public void setCitiesStamps()
    {
        if (openedcityindex < 0)
            return;
        // Covers cities 0 to openedcityindex inclusive. A city with no saved key gets empty stamp
        // text but is still scaled to full size.
        for (var i = 0; i <= openedcityindex; i++)
        {
            var stampTransform = getCityStamp(cities[i]);
            if (stampTransform != null)
            {
                if (PlayerPrefs.HasKey("Stamped-" + cities[i]))
                {
                    Debug.Log(PlayerPrefs.GetString("Stamped-" + cities[i], "date yok"));
                    stampTransform.GetComponentInChildren<Text>().text =
                        PlayerPrefs.GetString("Stamped-" + cities[i], string.Empty);
                }
                else
                {
                    Debug.Log(PlayerPrefs.GetString("Stamped-" + cities[i],
                                  "Stamped-" + cities[i] + " key yok"));
                    stampTransform.GetComponentInChildren<Text>().text = string.Empty;
                }
                stampTransform.localScale = Vector2.one;
            }
            else
            {
                Debug.Log("city not found " + cities[i]);
            }
        }
    }

    public Transform getCityStamp(string city)
    {
        Transform stampTransform = null;
        // Tries "page1/CITY" to "pageN/CITY" under the passport, where N is pages.Length, and
        // returns the first match. It returns null if no page holds a child with that name.
        for (var i = 1; i <= pages.Length; i++)
        {
            string citypath = "page" + i + "/" + city;
            stampTransform = passport.transform.Find(citypath);
            if (stampTransform != null)
            {
                return stampTransform;
            }
        }

        return null;
    }

    public void CloseGameoverPanel()
    {
        SoundManager.instance.PlayButtonClick();
        // Reverses the pop-in. The back button is released only after the 0.4 s shrink completes.
        LeanTween.value(1, 0f, .4f).setOnUpdate(val =>
        {
            gameoverpanel.transform.localScale =
                new Vector2(val, val);
        }).setEaseInBack().setOnComplete(() =>
        {
            gameoverpanel.gameObject.SetActive(false);
            GameDataController.instance.currentPuzzleIndex = 0;
            GameManager.instance.backButtonDisabled = false;
        });
    }
}
