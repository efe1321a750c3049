/*
 * Drives the word game's menu flow through one persisting instance. ActiveScreen records which
 * screen or panel is showing, and prescreen records where gameplay was entered from; Back reads
 * both to choose a close or navigation call. Start either jumps straight into a tutorial level or
 * shows the welcome screen. Opening and closing the welcome screen run as coroutines that toggle
 * it and animate its buttons with LeanTween. The level menu switches between main and sub level
 * views and fills a grid with puzzle buttons, while three inform panels share a fade-and-scale
 * animation that blocks Back while they are shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WordGame;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys itself, so other scripts reach the manager
    /// only through this field.
    /// </summary>
    public static GameManager instance = null;
    /// <summary>
    /// Each open and close routine stores one of these in ActiveScreen, and Back maps it to a close
    /// call; values with no branch in Back make it do nothing beyond the click sound.
    /// </summary>
    public enum Screens { Gameplayscreen, WelcomeScreen, MainLevelScreen, SubLevelScreen, SettingsPanel,ShopPanel,RatePanel,WatchPanel,DialogAdPanel,DictionaryPanelMain,DictionaryPanelSub,DictionaryTutorialPanel,FacebookInvitePanel,DontLikeAdsPanel,LevelFinishPanel,OfferWallScreen,PickUpHintScreen, DailyPuzzleFinsihScreen, PassportPanel, BayramPanel};
    /// <summary>
    /// Where gameplay returns to on Back; only WellcomeScreen and SubLevelScreen are acted on
    /// there.
    /// </summary>
    public PreviousScreen prescreen;
    public GameObject WellcomeScreen;
    public GameObject MainMenuPanel;
    /// <summary>
    /// True while the main level list shows and false on the sub level view;
    /// BackButtonOnMainMenuPanel uses it to choose between the welcome screen and the main list.
    /// </summary>
    public bool isMainLevelPanelOpened = false;
    public Image BackgroundImage;
    public GameObject SettingsButtonInMainScreen;
    public GameObject LeaderBoardInMainScreen;
    public GameObject ShopButtonInWelcomeScreen;
    public GameObject FaceBookInviteButtonInWelcomeScreen;
    public Text ScoreTextInMainScreen;
    public GameObject PlayButtonInMainScreen;
    public GameObject DailyPuzzleButtonInMainScreen;
    public GameObject BonusWordInformPanel;
    public GameObject ExtraWordInformPanel;
    public RawImage GridLayoutBGCDN;
    public Transform MainLevelContent;
    public Screens ActiveScreen = Screens.WelcomeScreen;
    public int BackgroundImageIndex = 1;
    /// <summary>
    /// While true, Back returns right after the click sound; set for the tutorial and the inform
    /// panels and cleared when those panels close.
    /// </summary>
    public bool backButtonDisabled;
    public GameObject GridLayoutBG;
    public Text headerText;
    public GameObject GridLayout;
    public GameObject PuzzleButtonPrefab;
    /// <summary>
    /// Number of active children under MainLevelContent, filled by CalculateScrollLength and used
    /// as the divisor for the main level scroll position.
    /// </summary>
    private int MainMenuPanelLength;
    public GameObject SecondLevelInfoPanel;
    public enum PreviousScreen { WellcomeScreen, MainLevelScreen, SubLevelScreen };
    public ScrollRect scrollRect;

    void Awake()
    {
        //Check if instance already exists
        if (instance == null)

            //if not, set instance to this
            instance = this;

        //If instance already exists and it's not this:
        else if (instance != this)

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
            Destroy(gameObject);
    }
    void Start()
    {
        SoundManager.instance.PlayGameMenuBG();
        // When highestPuzzleIndex is zero, the welcome screen is skipped, the first regular level
        // opens with Back disabled and the tutorial starts.
        if (GameDataController.instance.highestPuzzleIndex == 0)
        {
            LevelManager.instance.puzzleType = LevelManager.PuzzleType.RegularPuzzle;
            instance.backButtonDisabled = true;
            instance.ActiveScreen = Screens.Gameplayscreen;
            StartCoroutine(CloseWellcomeScreen());
            LevelManager.instance.InitializeLevel();
            this.prescreen = PreviousScreen.WellcomeScreen;
            TutorialController.instance.StartTutorial();
        }
        else
        {
            // Any other value destroys the tutorial object outright, so a TutorialController must
            // be present in the scene.
            Destroy(FindObjectOfType<TutorialController>().gameObject);
        instance.ActiveScreen = Screens.WelcomeScreen;
            instance.BackgroundImageIndex = 1;
            StartCoroutine(OpenWellcomeScreen());
        }

        // Must run before OpenMainLevelPanel, which reads MainMenuPanelLength to place the scroll
        // view.
        CalculateScrollLength();


    }


    public void Closemainmenuforcloud()
    {
        StartCoroutine(CloseWellcomeScreen());
    }
    public void PlayDailyPuzzle()
    {
        // Stops any tween still running on the daily puzzle button before the menu is left.
        LeanTween.cancel(DailyPuzzleButtonInMainScreen.gameObject);
        BlockUIController.instance.UnBlockForDailyPuzzle();
        LevelManager.instance.puzzleType = LevelManager.PuzzleType.DailyPuzzle;

        // A daily puzzle that is already solved reopens its finish panel instead of starting
        // again; otherwise it is marked Solving and gameplay starts with the welcome screen as the
        // return target.
        if (DailyPuzzleFinishController.instance.GetDailyPuzzleState()== DailyPuzzleFinishController.DailyPuzzleState.Solved)
        {
            DailyPuzzleFinishController.instance.OpenDailyGiftFinishPanel();
        }
        else
        {
            DailyPuzzleFinishController.instance.SetDailyPuzzleState(DailyPuzzleFinishController.DailyPuzzleState.Solving);
            SoundManager.instance.PlaySoundFx("start");
            instance.ActiveScreen = Screens.Gameplayscreen;
            StartCoroutine(CloseWellcomeScreen());
            LevelManager.instance.InitializeDailyPuzzle();
            this.prescreen = PreviousScreen.WellcomeScreen;
            DailyPuzzleController.instance.DailyPuzzlesliderContainer.gameObject.SetActive(true);
            // The banner appears only while isAdsRemoved(1) is false, the same check Play makes.
            if (!GameDataController.instance.isAdsRemoved(1))
            {
                AdsController.instance.ShowAdmobBanner();
            }
        }
    }

    /// <summary>
    /// Android Back Button Pressed
    /// </summary>
    void Update()
    {
        // GetKeyUp is true only in the frame the key is released, so one press calls Back once.
        if (Input.GetKeyUp(KeyCode.Escape)) 
        {
            Back();
        }
    }

    public IEnumerator OpenWellcomeScreen()
    {
        // The if covers only the banner close; everything after it always runs.
        if (RemoteConfigController.ShowCrosspromobBanner)
        AdsController.instance.CloseAdmobBanner();
        SoundManager.instance.PlayGameMenuBG();
        instance.ActiveScreen = Screens.WelcomeScreen;
        // "N0" adds group separators and drops decimals, so a credit of 12345 shows as 12,345
        // under an English culture.
        ShopButtonInWelcomeScreen.GetComponentInChildren<Text>().text = GameDataController.instance.credit.ToString("N0");
        ScoreTextInMainScreen.text = GameDataController.instance.score.ToString("N0");
        WellcomeScreen.SetActive(true);
        // Waits one frame after activating the screen before clearing the grid and hiding the
        // gameplay controls and buttons.
        yield return null;
        StartCoroutine(LevelManager.instance.clearGrid());
        LevelManager.instance.HideControlsPanel();
        StartCoroutine(LevelManager.instance.HideButtons());
        // The staggered waits reveal the score, play button, daily puzzle button and invite button
        // one after another, growing each from the zero scale that CloseWellcomeScreen leaves.
        yield return new WaitForSeconds(0.2f);
        LeanTween.scale(ScoreTextInMainScreen.gameObject, Vector2.one, 0.3f).setEaseOutBack();
        yield return new WaitForSeconds(0.1f);
        LeanTween.scale(PlayButtonInMainScreen, Vector2.one, 0.3f).setEaseOutBack();

        // The scale-in just started is cancelled and replaced by a half-second scale to 1 that
        // then loops between 1 and 1.1 as a pulse; CloseWellcomeScreen cancels this loop.
        LeanTween.cancel(PlayButtonInMainScreen.gameObject);
        LeanTween.scale(PlayButtonInMainScreen, new Vector2(1f, 1f), 0.5f).setOnComplete(() => 
        {
            LeanTween.scale(PlayButtonInMainScreen, new Vector2(1.1f, 1.1f), 0.85f).setEaseOutCubic().setLoopPingPong();
        }).setEaseOutExpo();

        yield return new WaitForSeconds(0.1f);
        StartCoroutine(DailyPuzzleFinishController.instance.ShowDailyPuzzle());


        yield return new WaitForSeconds(0.1f);
        LeanTween.scale(FaceBookInviteButtonInWelcomeScreen, Vector2.one, 0.3f).setEaseOutBack().setOnComplete(()=> {

           
        });
    }

    public IEnumerator CloseWellcomeScreen()
    {
        // Hides the screen first, then after a frame stops the play button pulse and zeroes the
        // button scales so the next OpenWellcomeScreen animates them from nothing.
        WellcomeScreen.SetActive(false);
       
        yield return null;


        LeanTween.cancel(PlayButtonInMainScreen.gameObject);
        ScoreTextInMainScreen.transform.localScale = Vector2.zero;
        PlayButtonInMainScreen.transform.localScale = Vector2.zero;
        FaceBookInviteButtonInWelcomeScreen.transform.localScale = Vector2.zero;
        DailyPuzzleButtonInMainScreen.transform.localScale = Vector2.zero;
    }

    /// <summary>
    /// Starts a regular level with the welcome screen as the return target, the same steps as the
    /// first-run branch of Start but with the start sound and the banner instead of the tutorial.
    /// </summary>
    public void Play()
    {
        LevelManager.instance.puzzleType = LevelManager.PuzzleType.RegularPuzzle;
        SoundManager.instance.PlaySoundFx("start");
        instance.ActiveScreen = Screens.Gameplayscreen;
        StartCoroutine(CloseWellcomeScreen());
        LevelManager.instance.InitializeLevel();
        this.prescreen = PreviousScreen.WellcomeScreen;
        if (!GameDataController.instance.isAdsRemoved(1))
        {
            AdsController.instance.ShowAdmobBanner();
        }
    }

    public void Back()
    {
        SoundManager.instance.PlayButtonClick();
        if (backButtonDisabled)
            return;

        // Any coroutine LevelManager holds in co is stopped before navigating, so it cannot keep
        // acting on the screen being left.
        if (LevelManager.instance.co != null)
            StopCoroutine(LevelManager.instance.co);
        // On the welcome screen the app is sent to the background; each open panel below is closed
        // through its own controller found in the scene.
        if (instance.ActiveScreen == Screens.WelcomeScreen)
        {
            ApplicationQuit();
        }
        else if (instance.ActiveScreen == Screens.SettingsPanel)
            FindObjectOfType<SettingsController>().CloseSettingsPanel();
        else if (instance.ActiveScreen == Screens.BayramPanel)
            FindObjectOfType<ShopController>().CloseBayramPanel();
        else if (instance.ActiveScreen == Screens.ShopPanel)
            FindObjectOfType<ShopController>().CloseShopPanel();
        else if (instance.ActiveScreen == Screens.PassportPanel)
            FindObjectOfType<PassportController>().ClosePassPortPanel();
        else if (instance.ActiveScreen == Screens.FacebookInvitePanel)
            FindObjectOfType<FacebookController>().CloseFacebookPanel();
        else if (instance.ActiveScreen == Screens.RatePanel)
            FindObjectOfType<RateController>().CloseRatePanel();
        else if (instance.ActiveScreen == Screens.WatchPanel)
            FindObjectOfType<ShopController>().CloseVideoPanel();
        else if (instance.ActiveScreen == Screens.DictionaryPanelMain)
            FindObjectOfType<DictionaryController>().CloseDictionaryPanel();
        else if (instance.ActiveScreen == Screens.DailyPuzzleFinsihScreen)
            FindObjectOfType<DailyPuzzleFinishController>().CloseDailyGiftFinishPanel();
        else if (instance.ActiveScreen == Screens.DialogAdPanel)
            FindObjectOfType<AdsController>().CloseDialogAdsPanel();
        else if (instance.ActiveScreen == Screens.MainLevelScreen)
        {
            MainMenuPanel.SetActive(false);
           
            StartCoroutine(OpenWellcomeScreen());
            AdsController.instance.CloseAdmobBanner();
        }
        else if (instance.ActiveScreen == Screens.DictionaryPanelSub)
        {
            // A dictionary opened for a single word closes completely, otherwise it steps back one
            // level inside the dictionary.
            if (DictionaryController.instance.forOneWord)
                FindObjectOfType<DictionaryController>().CloseDictionaryPanel();
            else
                FindObjectOfType<DictionaryController>().Back();
        }
        else if (instance.ActiveScreen == Screens.SubLevelScreen)
        {
            OpenMainLevelPanel();
        }
        else if (instance.ActiveScreen == Screens.Gameplayscreen)
        {
            // From gameplay the target depends on prescreen; a MainLevelScreen value leads nowhere
            // here.
            if (prescreen == PreviousScreen.WellcomeScreen)
            {
                StartCoroutine(OpenWellcomeScreen());
                AdsController.instance.CloseAdmobBanner();
            }
            if (prescreen == PreviousScreen.SubLevelScreen)
            {
                OpenSubLevelPanel(LevelManager.instance.level.puzzleLevel);
            }
        }
    }

    /// <summary>
    /// Calls moveTaskToBack(true) on the current Android activity through the Java bridge, which
    /// puts the app in the background rather than ending it.
    /// </summary>
    private void ApplicationQuit()
    {

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        activity.Call<bool>("moveTaskToBack", true);
    }

    /// <summary>
    /// Acts only when the grid background already has a sprite whose name differs from the level
    /// name. It first swaps in the sprite of a Resources prefab named after the level, then, if a
    /// PlayerPrefs key marks a saved jpg for that level, loads the file from persistentDataPath
    /// into the RawImage and hides the sprite image.
    /// </summary>
    IEnumerator ChangeSubLevelBackground(string puzzleLevelName)
    {
        if (GridLayoutBG.GetComponent<Image>().sprite != null)
            if (GridLayoutBG.GetComponent<Image>().sprite.name != puzzleLevelName )
            {
                GridLayoutBG.SetActive(true);

                // A prefab with that name and a SpriteRenderer must exist under Resources/Prefabs.
                Sprite bg = Resources.Load<GameObject>("Prefabs/" + puzzleLevelName).GetComponent<SpriteRenderer>().sprite;
                if (bg != null)
                {
                    GridLayoutBG.GetComponent<Image>().sprite = bg;
                }

                if (PlayerPrefs.HasKey("SavedImage" + puzzleLevelName + ".jpg"))
                {
                    WWW www = new WWW("file:///" + Path.Combine(Application.persistentDataPath, puzzleLevelName + ".jpg"));
                    yield return www;
                    if (www.error != null)
                        Debug.LogError(www.error + " with " + puzzleLevelName);

                    else
                    {
                        // The 4-by-4 size is only a starting size; LoadImageIntoTexture resizes
                        // the texture to the loaded image.
                        Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                        // An image exactly 8 by 8 leaves the sprite background in place and ends
                        // the coroutine without using the texture.
                        if (www.texture.width == www.texture.height && www.texture.width == 8)
                        { Destroy(tex); www.Dispose(); yield break; }
                        else
                        {
                            www.LoadImageIntoTexture(tex);
                            GridLayoutBGCDN.texture = tex;
                            GridLayoutBG.SetActive(false);
                        }
                    }
                    www.Dispose();
                }
            }
    }

    /// <summary>
    /// Switches the menu to the sub level view for one upper level and rebuilds the grid with a
    /// button per puzzle, while the background change runs alongside as a coroutine.
    /// </summary>
    public void OpenSubLevelPanel(string puzzleLevelName)
    {
       
        instance.ActiveScreen = Screens.SubLevelScreen;
        SoundManager.instance.PlayGameMenuBG();

        StartCoroutine(ChangeSubLevelBackground(puzzleLevelName));
        ClearLayout();
        GameObject subLevelPanel = MainMenuPanel.transform.Find("levelpanel/SubLevel").gameObject;
        GameObject mainLevelPanel = MainMenuPanel.transform.Find("levelpanel/MainLevel").gameObject;
        subLevelPanel.SetActive(true);
        MainMenuPanel.SetActive(true);
        mainLevelPanel.SetActive(false);

        isMainLevelPanelOpened = false;
        List<Puzzle> puzzles = GameDataController.instance.getPuzzles(puzzleLevelName);
        float delay = 0.1f;
        // The header is the first puzzle's name minus its last two characters, so a
        // seven-character name shows its first five; the list must be non-empty and the name at
        // least two characters long.
        headerText.text = puzzles[0].puzzleName.Substring(0,puzzles[0].puzzleName.Length-2);
        foreach (Puzzle puzzle in puzzles)
        {
            GameObject puzzleButton = GameObject.Instantiate(PuzzleButtonPrefab);
            puzzleButton.transform.SetParent(GridLayout.transform,false);
            puzzleButton.GetComponent<PuzzleButton>().ClearRadialLayout(puzzle);
            // The delay grows before each use, so the buttons get 0.15, 0.2, 0.25 seconds and so
            // on, staggering their entry.
            delay = delay + .05f;
            puzzleButton.GetComponent<PuzzleButton>().setUp(puzzle, delay);
        }
    }

    /// <summary>
    /// Each child is detached before Destroy because Destroy only takes effect at the end of the
    /// frame; without the detach childCount would not drop and the loop would not end.
    /// </summary>
    void ClearLayout()
    {
        while (GridLayout.transform.childCount > 0)
        {
            GameObject toDestroy = GridLayout.transform.GetChild(0).gameObject;
            // remove parent
            toDestroy.transform.SetParent(null);
            Destroy(toDestroy);
        }

    }
    /// <summary>
    /// Counts only children whose own active flag is set, so hidden entries do not stretch the
    /// scroll range.
    /// </summary>
    public void CalculateScrollLength()
    {
        // Calculate length
        int count = 0;
        foreach (Transform child in MainLevelContent)
        {
            if (child.gameObject.activeSelf == true)
            {
                count++;
            }
        }

        this.MainMenuPanelLength = count;
    }
    public void OpenMainLevelPanel()
    {
        SoundManager.instance.PlayButtonClick();
        SettingsButtonInMainScreen.transform.localScale = Vector2.one;

        // With a current level, the list scrolls to the block holding the first puzzle that shares
        // its upper level; without one the scroll position is left as it is.
        if (LevelManager.instance.level != null)
        {
            SoundManager.instance.PlayGameMenuBG();
            string upper = LevelManager.instance.level.puzzleUpperLevel;
            int scrollStartIndex=0;
            for (int i=0; i < GameDataController.instance.puzzleList.Count; i++)
            {
                if (GameDataController.instance.puzzleList[i].puzzleUpperLevel == upper)
                {
                    // Integer division groups indices in blocks of 54: a first match at index 120
                    // gives 2, and no match leaves 0.
                    scrollStartIndex = i/54;
                    break;
                }
            }
            
            headerText.text = "KELİME GEZMECE";
            // update scroll view
            var normalizedValue = (float)scrollStartIndex / (MainMenuPanelLength - 1);
            scrollRect.verticalNormalizedPosition = Mathf.Clamp01(1 - normalizedValue);

            


        }
        // The main level view is shown whether or not a level exists.
        instance.ActiveScreen = Screens.MainLevelScreen;
        GameObject subLevelPanel = MainMenuPanel.transform.Find("levelpanel/SubLevel").gameObject;
        GameObject mainLevelPanel = MainMenuPanel.transform.Find("levelpanel/MainLevel").gameObject;
        subLevelPanel.SetActive(false);
        MainMenuPanel.SetActive(true);
        mainLevelPanel.SetActive(true);
        isMainLevelPanelOpened = true;
    }

    /// <summary>
    /// Handles the on-screen back button inside the level menu: from the main list it returns to
    /// the welcome screen, from a sub level it returns to the main list.
    /// </summary>
    public void BackButtonOnMainMenuPanel()
    {
        SoundManager.instance.PlayButtonClick();
        if (isMainLevelPanelOpened)
        {
            MainMenuPanel.SetActive(false);
            StartCoroutine(OpenWellcomeScreen());
           
            AdsController.instance.CloseAdmobBanner();
        }
        else
        {
            OpenMainLevelPanel();
        }
    }
    /// <summary>
    /// Only hides the menu panel; ActiveScreen is not changed here.
    /// </summary>
    public void LevelMenuToGamePlay()
    {
        MainMenuPanel.SetActive(false);
    }
    /// <summary>
    /// Blocks Back, then over 0.4 seconds fades the overlay alpha from 0 to 0.5 while its BG child
    /// scales from 0 to 1 with an overshoot. The colour is read once, so only alpha changes.
    /// </summary>
    public void OpenBonusWordInformPanel()
    {
        SoundManager.instance.PlaySoundFx("pop");
        instance.backButtonDisabled = true;

        Transform bg = BonusWordInformPanel.transform.Find("BG");
        bg.localScale = Vector2.zero;
        BonusWordInformPanel.gameObject.transform.localScale = Vector2.one;

        Color color = BonusWordInformPanel.GetComponent<Image>().color;
        BonusWordInformPanel.gameObject.SetActive(true);
        LeanTween.value(0f, 0.5f, 0.4f).setOnUpdate(val =>
        {
            BonusWordInformPanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });

        LeanTween.value(0f, 1f, 0.4f).setOnUpdate(val =>
        {
            bg.localScale = new Vector2(val, val);

        }).setEaseOutBack().setOnComplete(() => {

        });
    }

    /// <summary>
    /// Reverses the opening animation and deactivates the panel when the scale-down completes; Back
    /// is re-enabled at the start rather than after the animation.
    /// </summary>
    public void CloseBonusWordInformPanel()
    {
        SoundManager.instance.PlayButtonClick();
        instance.backButtonDisabled = false;

        Transform bg = BonusWordInformPanel.transform.Find("BG");

        Color color = BonusWordInformPanel.GetComponent<Image>().color;
        LeanTween.value(0.5f, 0f, 0.4f).setOnUpdate(val =>
        {
            BonusWordInformPanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });

        LeanTween.value(1f, 0f, 0.4f).setOnUpdate(val =>
        {
            bg.localScale = new Vector2(val, val);

        }).setEaseInBack().setOnComplete(() => {
            BonusWordInformPanel.gameObject.SetActive(false);
        });

    }
    /// <summary>
    /// The same open animation and Back block as the bonus word panel, applied to
    /// ExtraWordInformPanel.
    /// </summary>
    public void OpenExtraWordInformPanel()
    {
        SoundManager.instance.PlaySoundFx("pop");
        instance.backButtonDisabled = true;

        Transform bg = ExtraWordInformPanel.transform.Find("BG");
        bg.localScale = Vector2.zero;
        ExtraWordInformPanel.gameObject.transform.localScale = Vector2.one;

        Color color = ExtraWordInformPanel.GetComponent<Image>().color;
        ExtraWordInformPanel.gameObject.SetActive(true);
        LeanTween.value(0f, 0.5f, 0.4f).setOnUpdate(val =>
        {
            ExtraWordInformPanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });

        LeanTween.value(0f, 1f, 0.4f).setOnUpdate(val =>
        {
            bg.localScale = new Vector2(val, val);

        }).setEaseOutBack().setOnComplete(() => {
            
        });
    }

    /// <summary>
    /// The same close sequence as the bonus word panel, applied to ExtraWordInformPanel.
    /// </summary>
    public void CloseExtraWordInformPanel()
    {
        SoundManager.instance.PlayButtonClick();
        instance.backButtonDisabled = false;

        Transform bg = ExtraWordInformPanel.transform.Find("BG");

        Color color = ExtraWordInformPanel.GetComponent<Image>().color;
        LeanTween.value(0.5f, 0f, 0.4f).setOnUpdate(val =>
        {
            ExtraWordInformPanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });

        LeanTween.value(1f, 0f, 0.4f).setOnUpdate(val =>
        {
            bg.localScale = new Vector2(val, val);

        }).setEaseInBack().setOnComplete(() => {
            ExtraWordInformPanel.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// Same open animation as the other inform panels, but the Back block is set again on every
    /// fade update and on completion, so it holds even if something clears the flag during the
    /// animation.
    /// </summary>
    public void OpenSecondLevelInformPanel()
    {
        instance.backButtonDisabled = true;
        SoundManager.instance.PlaySoundFx("pop");
        Transform bg = SecondLevelInfoPanel.transform.Find("BG");
        bg.localScale = Vector2.zero;
        SecondLevelInfoPanel.gameObject.transform.localScale = Vector2.one;

        Color color = SecondLevelInfoPanel.GetComponent<Image>().color;
        SecondLevelInfoPanel.gameObject.SetActive(true);
        LeanTween.value(0f, 0.5f, 0.4f).setOnUpdate(val =>
        {
            instance.backButtonDisabled = true;
            SecondLevelInfoPanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });

        LeanTween.value(0f, 1f, 0.4f).setOnUpdate(val =>
        {
            bg.localScale = new Vector2(val, val);

        }).setEaseOutBack().setOnComplete(()=> {
            instance.backButtonDisabled = true;
        });
    }
    /// <summary>
    /// Re-enables Back at once, then fades and shrinks the panel and deactivates it when the
    /// scale-down completes.
    /// </summary>
    public void CloseSecondLevelInformPanel()
    {
        SoundManager.instance.PlayButtonClick();
        instance.backButtonDisabled = false;
        Transform bg = SecondLevelInfoPanel.transform.Find("BG");

        Color color = SecondLevelInfoPanel.GetComponent<Image>().color;
        LeanTween.value(0.5f, 0f, 0.4f).setOnUpdate(val =>
        {
            SecondLevelInfoPanel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, val);
        });

        LeanTween.value(1f, 0f, 0.4f).setOnUpdate(val =>
        {
            bg.localScale = new Vector2(val, val);

        }).setEaseInBack().setOnComplete(() => {
            SecondLevelInfoPanel.gameObject.SetActive(false);
        });

    }
    /// <summary>
    /// Hands the request straight to LeaderBoardManager.
    /// </summary>
    public void OpenLeaderBoard()
    {
        LeaderBoardManager.instance.ShowLeaderboard();
    }

}
