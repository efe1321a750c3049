/*
 * Keeps the daily puzzle's per-day state and stars in PlayerPrefs under keys ending in the day
 * (yyyy-MM-dd), and picks today's puzzle index from the saved day and index. Today comes from
 * TimerController's current date. SetDailyPuzzleIndex must run before today's state is read, so a
 * new day first clears the old state; GetDailyPuzzleState and ShowDailyPuzzle do that. Finishing a
 * puzzle saves its stars and opens the month calendar panel. Closing the panel then goes back to
 * the welcome screen or to the screen it was opened from.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class DailyPuzzleFinishController : MonoBehaviour
{
    public static DailyPuzzleFinishController instance = null;
    public enum DailyPuzzleState { NotStarted, Solving, Solved };

    public int DailyPuzzleIndex;
    public GameObject DailyPuzzleFinishPanel;
    public Transform CalendarContent;
    public GameObject CalendarItemPrefab;
    public Text MonthText;
    public Text DailyPuzzleInfoText;
    /// <summary>
    /// Where CloseDailyGiftFinishPanel returns to when the panel wasn't opened by finishing a
    /// puzzle.
    /// </summary>
    GameManager.Screens previousScreen;
    /// <summary>
    /// True only while the panel shown came from OpenDailyGiftFinishPanelAfterFinish.
    /// </summary>
    bool openedAfterFinish;

    /// <summary>
    /// Indexed by Month - 1, so January is element 0.
    /// </summary>
    static readonly string[] months = { "OCAK", "ŞUBAT", "MART", "NİSAN", "MAYIS", "HAZİRAN", "TEMMUZ", "AĞUSTOS", "EYLÜL", "EKİM", "KASIM", "ARALIK" };
    /// <summary>
    /// Formatted with the invariant culture, so keys are the same on every device locale.
    /// </summary>
    const string DateFormat = "yyyy-MM-dd";

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    DateTime Today()
    {
        return TimerController.instance.currentDate.Date;
    }

    string DayKey(DateTime day)
    {
        return day.ToString(DateFormat, CultureInfo.InvariantCulture);
    }

    // Today's puzzle: the list is walked one puzzle a day. A new day resets the saved daily state.
    public void SetDailyPuzzleIndex()
    {
        DateTime today = Today();
        int count = GameDataController.instance.DailyPuzzleList.Count;
        string savedDay = PlayerPrefs.GetString("DailyPuzzleDate", string.Empty);
        if (savedDay == string.Empty)
        {
            // First run: the index is the days since a fixed start day, modulo the list length.
            // For example, 400 days with 30 puzzles gives 400 % 30 = 10.
            DailyPuzzleIndex = (int)(today - new DateTime(2018, 1, 1)).TotalDays % count;
        }
        else
        {
            // Whole days between the saved day and today, negative if the date went back.
            int passedDays = (int)(today - DateTime.ParseExact(savedDay, DateFormat, CultureInfo.InvariantCulture)).TotalDays;
            DailyPuzzleIndex = PlayerPrefs.GetInt("DailyPuzzleIndex", 0);
            // Same day: the saved index and state are kept and nothing is written.
            if (passedDays == 0)
                return;

            // The double modulo keeps the index in [0, count) even for negative days. For example,
            // index 2, −5 days and 30 puzzles gives (−3 % 30 + 30) % 30 = 27.
            DailyPuzzleIndex = ((DailyPuzzleIndex + passedDays) % count + count) % count;
            GameDataController.instance.ResetDailyPuzzleState();
            DailyPuzzleController.instance.cathcedStampsCount = 0;
            PlayerPrefs.SetInt("DailyPuzzleCathcedStampsCount", 0);
            // Only today's keys are cleared; older days keep theirs, so the calendar can still
            // show them.
            PlayerPrefs.DeleteKey("DailyPuzzleState" + DayKey(today));
            PlayerPrefs.DeleteKey("DailyPuzzleStars" + DayKey(today));
        }
        // Reached on the first run and on each new day, so the saved day then always equals today.
        PlayerPrefs.SetString("DailyPuzzleDate", DayKey(today));
        PlayerPrefs.SetInt("DailyPuzzleIndex", DailyPuzzleIndex);
        PlayerPrefs.Save();
    }

    public DailyPuzzleState GetDailyPuzzleState()
    {
        // Applies a possible day change first, so yesterday's Solved state is never read as
        // today's.
        SetDailyPuzzleIndex();
        return StateOf(Today());
    }

    DailyPuzzleState StateOf(DateTime day)
    {
        return (DailyPuzzleState)PlayerPrefs.GetInt("DailyPuzzleState" + DayKey(day), (int)DailyPuzzleState.NotStarted);
    }

    public void SetDailyPuzzleState(DailyPuzzleState state)
    {
        PlayerPrefs.SetInt("DailyPuzzleState" + DayKey(Today()), (int)state);
        PlayerPrefs.Save();
    }

    // On the welcome screen: the button from RemoteConfigController.DailyInformIndex on; the first time it blocks the rest.
    public IEnumerator ShowDailyPuzzle()
    {
        GameObject button = GameManager.instance.DailyPuzzleButtonInMainScreen;
        DailyPuzzleController.instance.DailyPuzzlesliderContainer.SetActive(false);
        // Cancels earlier tweens on the button, so showing the screen again doesn't stack pulse
        // loops.
        LeanTween.cancel(button);
        // The button stays hidden until the player's highest puzzle index reaches
        // RemoteConfigController.DailyInformIndex.
        if (GameDataController.instance.highestPuzzleIndex < RemoteConfigController.DailyInformIndex)
        {
            button.SetActive(false);
            yield break;
        }

        SetDailyPuzzleIndex();
        button.SetActive(true);
        LeanTween.scale(button, Vector2.one, 0.3f).setEaseOutBack();
        yield return new WaitForSeconds(0.3f);

        if (StateOf(Today()) != DailyPuzzleState.Solved)
        {
            // The button keeps pulsing while today's puzzle is unsolved.
            LeanTween.scale(button, new Vector2(1.1f, 1.1f), 0.85f).setEaseOutCubic().setLoopPingPong();
        }
        if (GameDataController.instance.isTimeToOpenDailyInformPanel())
        {
            BlockUIController.instance.BlockForDailyPuzzle();
        }
    }

    public IEnumerator OpenDailyGiftFinishPanelAfterFinish()
    {
        yield return new WaitForSeconds(2f);

        // Stars come from the stamps caught and are stored under today's key, after a 2 s delay.
        PlayerPrefs.SetInt("DailyPuzzleStars" + DayKey(Today()), DailyPuzzleController.instance.GainedStars(LevelManager.instance.level));
        PlayerPrefs.Save();
        SoundManager.instance.PlaySoundFx("finishpuzzle");
        StartCoroutine(LevelManager.instance.HideButtons());
        LevelManager.instance.HideControlsPanel();
        DictionaryController.instance.HideDictionaryButton();
        OpenDailyGiftFinishPanel();
        // Set after OpenDailyGiftFinishPanel, which resets it to false. Only this path makes
        // closing return to the welcome screen.
        openedAfterFinish = true;
    }

    // The calendar of this month: a CalendarItem a day, stars gained, played, today marked.
    public void OpenDailyGiftFinishPanel()
    {
        SoundManager.instance.PlaySoundFx("pop");
        openedAfterFinish = false;
        // Saved before the active screen is switched to the calendar, so a normal close can
        // restore it.
        previousScreen = GameManager.instance.ActiveScreen;
        GameManager.instance.ActiveScreen = GameManager.Screens.DailyPuzzleFinsihScreen;
        GameManager.instance.backButtonDisabled = false;

        DateTime today = Today();
        MonthText.text = months[today.Month - 1] + " " + today.Year;
        if (StateOf(today) == DailyPuzzleState.Solved)
        {
            DailyPuzzleInfoText.text = "BUGÜNÜN BULMACASI ÇÖZÜLDÜ!\n" + PlayerPrefs.GetInt("DailyPuzzleStars" + DayKey(today), 0) + " YILDIZ KAZANDIN. YARIN YENİ BULMACA SENİ BEKLİYOR.";
        }
        else
        {
            DailyPuzzleInfoText.text = "BUGÜNÜN BULMACASI SENİ BEKLİYOR.";
        }

        // Each old item is detached before Destroy. Destroy only takes effect at the end of the
        // frame, so without the detach childCount would never drop and the loop would not end.
        while (CalendarContent.childCount > 0)
        {
            GameObject old = CalendarContent.GetChild(0).gameObject;
            old.transform.SetParent(null);
            Destroy(old);
        }
        for (int day = 1; day <= DateTime.DaysInMonth(today.Year, today.Month); day++)
        {
            DateTime date = new DateTime(today.Year, today.Month, day);
            GameObject go = Instantiate(CalendarItemPrefab);
            // Kept inactive while its day, stars and played flag are set and it is parented, then
            // activated.
            go.SetActive(false);
            CalendarItem item = go.GetComponent<CalendarItem>();
            item.GainedStar = PlayerPrefs.GetInt("DailyPuzzleStars" + DayKey(date), 0);
            item.NowDayofMonth = today.Day;
            item.ItemDayofMonth = day;
            // Played covers both Solving and Solved; days with no saved key read as NotStarted.
            item.isplayed = StateOf(date) != DailyPuzzleState.NotStarted;
            go.name = "Day" + day;
            go.transform.SetParent(CalendarContent, false);
            go.SetActive(true);
        }

        Transform bg = DailyPuzzleFinishPanel.transform.Find("BG");
        bg.localScale = Vector2.zero;
        // The color is read once. The overlay's alpha goes from 0 to 0.5 while BG scales from 0 to
        // 1, and the close animation runs the same values backwards.
        Color color = DailyPuzzleFinishPanel.GetComponent<Image>().color;
        DailyPuzzleFinishPanel.SetActive(true);
        LeanTween.value(0, 0.5f, 0.4f).setOnUpdate((float val) =>
        {
            DailyPuzzleFinishPanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });
        LeanTween.value(0, 1f, 0.4f).setOnUpdate((float val) =>
        {
            bg.localScale = new Vector2(val, val);
        }).setEaseOutBack();
    }

    public void CloseDailyGiftFinishPanel()
    {
        SoundManager.instance.PlayButtonClick();
        Transform bg = DailyPuzzleFinishPanel.transform.Find("BG");
        Color color = DailyPuzzleFinishPanel.GetComponent<Image>().color;
        LeanTween.value(0.5f, 0f, 0.4f).setOnUpdate((float val) =>
        {
            DailyPuzzleFinishPanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });
        LeanTween.value(1f, 0f, 0.4f).setOnUpdate((float val) =>
        {
            bg.localScale = new Vector2(val, val);
        }).setEaseInBack().setOnComplete(() =>
        {
            DailyPuzzleFinishPanel.SetActive(false);
        });

        // After finishing, closing goes to the welcome screen and closes the banner; otherwise it
        // restores the screen saved when the panel opened.
        if (openedAfterFinish)
        {
            openedAfterFinish = false;
            StartCoroutine(GameManager.instance.OpenWellcomeScreen());
            AdsController.instance.CloseAdmobBanner();
        }
        else
        {
            GameManager.instance.ActiveScreen = previousScreen;
        }
    }
}
