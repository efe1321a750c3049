/*
 * Runs the gameplay screen of a crossword-style word puzzle, for both regular puzzles and the
 * daily puzzle. An entry point (InitializeLevel, InitializeDailyPuzzle, OpenLevel or Next) sets
 * `level` and refreshes the HUD. InitializeBoard then starts loadGrid, which clears the grid,
 * sizes it, fills it from the pool and restores saved progress from GameDataController. Traced
 * strings arrive in LookUpWordInPuzzle, and hint boosters reveal single cells; both end in
 * CheckCompletedWordAfterHint and CheckGameOver, and then GameOver runs the finish sequence.
 * GridCellObjects is the shared board, and a cell counts as revealed exactly when its child Text
 * is enabled. Each change to progress is written back through GameDataController.SetPuzzleState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using Firebase;
using Firebase.Analytics;
using Firebase.Database;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.UI;

/// <summary>
/// Singleton component. Other controllers reach it through LevelManager.instance, and most of its
/// visual work is LeanTween tweens whose completion callbacks put scale, colour or position back to
/// a known resting value.
/// </summary>
public class LevelManager : MonoBehaviour
{


    /// <summary>
    /// Chooses between the regular and daily branches in InitializeBoard, loadGrid, GameOver and
    /// ShowButtons, and decides whether a revealed cell carrying a "plane" child advances the daily
    /// plane.
    /// </summary>
    public enum PuzzleType
    {
        RegularPuzzle = 0,
        DailyPuzzle = 1
    }

    Vector2 resolution;
    public float x;

    public float y;
    public GridLayoutGroup glg;
    /// <summary>
    /// Board cells indexed [row, column], sized rowCount by columnCount in loadGrid. Every reveal,
    /// completion and restore check reads the cell's child Text enabled flag rather than any
    /// separate state.
    /// </summary>
    public Image[,] GridCellObjects;
    public Image GridCellPrefab;
    public Image CoinImage;
    public Image CoinImageWidth;

    /// <summary>
    /// The puzzle being played. For the daily puzzle it is a clone made with Instantiate; regular
    /// puzzles use whatever getCurrentPuzzle returns, and isFound flags are set directly on its
    /// PuzzleWords during play.
    /// </summary>
    public WordGame.Puzzle level;
    /// <summary>
    /// Set in Awake to the first LevelManager created; the rest of the game and the classes here
    /// reach it through this field.
    /// </summary>
    public static LevelManager instance = null;
    /// <summary>
    /// Parsed from level.LevelColor by setLevelColor and painted onto the cells of every found
    /// word. Black is used when parsing fails.
    /// </summary>
    public Color LevelColor;
    public Image CollectedStringPanel;
    public GameObject CelebrationPanel;

    public Button ShopButton;
    public Button BackButton;
    public Button LevelButton;
    public Button SettingsButton;
    public Button WordBagButton;
    public Button ShuffleButton;
    public Button cityFinishCollectButton;
    public Button cityFinishWatch2XButton;


    public Text LevelNameText;
    public Text ScoreText;
    public GameObject FinishLevelPanel;
    public GameObject nextButton;
    /// <summary>
    /// Handle of the endless pulse on the next button, kept so that CloseFinishLevel can cancel
    /// that one tween by id.
    /// </summary>
    LTDescr nextButtonanim;

    public GameObject ControlsPanel;
    public GameObject CollectedStringObjectsPanel;
    public Text AnimateletterPrefab;
    public Canvas canvas;
    /// <summary>
    /// Extra dictionary words found in the current puzzle. It is cleared on a fresh puzzle,
    /// restored from the comma-separated PlayerPrefs value "PuzzleExtraWord" on resume, and at the
    /// finish each entry is paid out as one coin by UpdateCreditWithFoundWords.
    /// </summary>
    public List<string> foundExtraWords;
    public GameObject extraWordPanel;
    public Text extraWordText;

    public GameObject gamePlayBG;

    public Text FinishLevelPanelLevelText;
    public Text FinishLevelPanelUpplerlevel;
    public Text FinishLevelEpisodeText;

    public GameObject cityFinishInfoPanel;

    public Image highlightImage;
    public Color darkCellcolor;
    public Color pinkMaskColor;

    public RectTransform gameplaypanel;
    public RectTransform welcomepanel;
    public RectTransform levelpanel;
    public RectTransform settingandshoppanel;
    public RectTransform tutulinespanel;

    /// <summary>
    /// Counts ordinary word finds since the last celebration; DecideCelebrate forces a celebration
    /// on every fourth one.
    /// </summary>
    int celebCount;
    public bool firstWordFound;
    /// <summary>
    /// Handle of the running CheckLastWord or PopulateLastWordInPuzzle coroutine, so that a newer
    /// find or a game over can stop a pending last-word highlight.
    /// </summary>
    public Coroutine co;
    /// <summary>
    /// Supplies grid cell objects in loadGrid and takes them back in clearGrid.
    /// </summary>
    public BoardObjectPool pool;
    public GameObject dictionarybutton;
    public GameObject shareWithFacebookButton;
    public RawImage gameplaybgRawImage;
    public Text hintText;
    /// <summary>
    /// When true, hintText shows the first unfound word of the puzzle.
    /// </summary>
    public bool isTestModeOn = false;


    public CanvasGroup LetterContainerCanvasGroup;
    public Button WatchButtonInGame;

    /// <summary>
    /// Decides the branch taken by the shared board code; it must be set before an Initialize
    /// method runs.
    /// </summary>
    public PuzzleType puzzleType;

    public GameObject WarningPanel;
    public Text warningText;


    /// <summary>
    /// Keeps the first instance. A later duplicate destroys its own GameObject, so that one manager
    /// owns the board.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        SetGamePlayIphoneX();
    }


    /// <summary>
    /// Two quick pulses to 1.2 scale and back, the second 0.075 s after the first. Cancelling the
    /// button's tweens first and snapping it to scale one keeps repeated calls from stacking
    /// scales.
    /// </summary>
    public void HighlightHintButton()
    {
        LeanTween.cancel(RandomHintController.instance.RandomHintButton.gameObject);
        RandomHintController.instance.RandomHintButton.gameObject.transform.localScale = Vector2.one;
        LeanTween.scale(RandomHintController.instance.RandomHintButton.gameObject, new Vector2(1.2f, 1.2f), 0.2f).
            setLoopPingPong(1).
            setOnComplete(() => {
                LeanTween.scale(RandomHintController.instance.RandomHintButton.gameObject, new Vector2(1.2f, 1.2f), 0.2f).
                setDelay(0.075f).
                setLoopPingPong(1).
            setOnComplete(() => {
                RandomHintController.instance.RandomHintButton.gameObject.transform.localScale = Vector2.one;
            });
            });

    }

    /// <summary>
    /// Starts or resumes the daily puzzle. The saved index must be read first, because
    /// PuzzleIndexToSave of -1 means no saved progress: the fresh path clears extra words and logs
    /// the start event, while any other value resumes through GetPuzzleState. setLevelColor runs
    /// before InitializeBoard, so the restore step inside loadGrid can paint found words in the
    /// parsed colour.
    /// </summary>
    public void InitializeDailyPuzzle()
    {

        DisableGamePlayButtons(true);
        gamePlayBG.transform.parent.gameObject.SetActive(true);
        GameDataController.instance.GetSavedPuzzleIndexToSave();
        DailyPuzzleFinishController.instance.SetDailyPuzzleIndex();
        Debug.LogFormat("puzzle index to save {0}:", GameDataController.instance.PuzzleIndexToSave);
        if (GameDataController.instance.PuzzleIndexToSave != -1)
        {
            GameDataController.instance.GetPuzzleState();
            // Shows foundExtraWords as it stands after GetPuzzleState; the list itself is not
            // reloaded here.
            WordBagButton.GetComponentInChildren<Text>().text = foundExtraWords.Count.ToString();
        }
        else
        {
            foundExtraWords = new List<string>();
            WordBagButton.GetComponentInChildren<Text>().text = string.Empty;
            FirebaseAnalytics.LogEvent("ce_daily_puzzle_start");
        }

        // Clones the entry picked by DailyPuzzleIndex, which must be set by SetDailyPuzzleIndex
        // above before this line runs.
        level = Instantiate(GameDataController.instance.DailyPuzzleList[DailyPuzzleFinishController.instance.DailyPuzzleIndex]);
        SoundManager.instance.PlayGamePlayBG();
        StartCoroutine(SetBackgroundImage());
        SetGameResolution();
        setWordBagButton();
        // The banner is requested only while isAdsRemoved(1) is false; SetGameResolution above has
        // already laid the panels out for that state.
        if (!GameDataController.instance.isAdsRemoved(1))
            AdsController.instance.ShowAdmobBanner();

        ShopButton.GetComponentInChildren<Text>().text = GameDataController.instance.credit.ToString("N0");
        ScoreText.text = GameDataController.instance.score.ToString("N0");
        setLevelColor();
        LevelNameText.gameObject.SetActive(false);
        DailyPuzzleController.instance.DailyPuzzlesliderContainer.gameObject.SetActive(true);
        // Puts the celebration panel back at half scale and hidden, which is the start state
        // Celebrate's grow tween expects.
        CelebrationPanel.transform.localScale = new Vector2(0.5f, 0.5f);
        CelebrationPanel.SetActive(false);
        CloseFinishLevel();
        InitializeBoard();
        TraceManager.instance.InitTraceManger();
        UILetterController.instance.InitLettersForGame();
        StartCoroutine(ShowButtons());
        ShowControlsPanel();
        if (GameDataController.instance.isFirstTimeDictionaryInformPnael())
        {
            DictionaryTutorial.instance.OpenDictionaryPanelInGame();
        }
        // Points the daily slider at the freshly cloned level, after the board has been set up.
        DailyPuzzleController.instance.SetSlider(level);
    }

    /// <summary>
    /// The word bag button is visible only when the PlayerPrefs flag equals 1. A missing key reads
    /// as 0, so the button stays hidden until that flag has been written.
    /// </summary>
    public void setWordBagButton()
    {
        if (PlayerPrefs.GetInt("isFirstTimeExtraWord", 0) == 1)
        {
            WordBagButton.gameObject.SetActive(true);
        }
        else
        {
            WordBagButton.gameObject.SetActive(false);

        }
    }
    // Use this for initialization
    public void Start()
    {
        resolution = new Vector2(Screen.width, Screen.height);
    }

    /// <summary>
    /// Snaps the panel to y 150 and eases it to 0 over 1.5 s, then jumps it back to 150 when the
    /// tween ends. Cancelling first lets a new warning restart the slide, replacing the text,
    /// instead of overlapping an old one.
    /// </summary>
    public void ShowWarningPanel(string text)
    {
        warningText.text = text;
        LeanTween.cancel(WarningPanel);
        RectTransform rc = WarningPanel.GetComponent<RectTransform>();
        rc.anchoredPosition = new Vector2(0, 150);
        LeanTween.value(WarningPanel, rc.anchoredPosition, new Vector2(0, 0), 1.5f).setOnUpdate(
            (Vector2 val) =>
            {
                rc.anchoredPosition = val;
            }).setEaseOutExpo().setOnComplete(
            () => {
                rc.anchoredPosition = new Vector2(0, 150);
            } );
    }

    void SetGamePlayIphoneX()
    {

    }

    /// <summary>
    /// Three pulses to 1.3 scale, each 0.075 s apart. After a 0.5 s pause the child named "Image"
    /// drains its fill from 1 to 0 over WatchDurationToDisappear seconds. When the drain ends, the
    /// button hides itself and resets the controller's thresholds, just as WatchvideoInGame does on
    /// a tap.
    /// </summary>
    internal void ShowWatchButtonInGame()
    {
        WatchButtonInGame.enabled = true;

        LeanTween.cancel(WatchButtonInGame.gameObject);
        // The countdown is drawn by the fill amount of the child Transform named "Image".
        Transform timerImageTransform = WatchButtonInGame.transform.Find("Image");
        Image image = null;
        if (timerImageTransform != null)
        {
            image = timerImageTransform.GetComponent<Image>();
        }
        image.fillAmount = 1;
        WatchButtonInGame.transform.localScale = Vector2.one;
        LeanTween.scale(WatchButtonInGame.gameObject, new Vector2(1.3f, 1.3f), 0.2f).
            setLoopPingPong(1).
            setOnComplete(() => {
                LeanTween.scale(WatchButtonInGame.gameObject, new Vector2(1.3f, 1.3f), 0.2f).
                setDelay(0.075f).
                setLoopPingPong(1).
                setOnComplete(() => {
                    LeanTween.scale(WatchButtonInGame.gameObject, new Vector2(1.3f, 1.3f), 0.2f).
                    setDelay(0.075f).
                    setLoopPingPong(1).
                    setOnComplete(() => {
                        WatchButtonInGame.transform.localScale = Vector2.one;
                        LeanTween.value(WatchButtonInGame.gameObject, 1, 0, WatchButtonController.instance.WatchDurationToDisappear).
                         setDelay(0.5f).
                         setOnUpdate((float value) =>
                         {
                             image.fillAmount = value;
                         }).
                         setOnComplete(() => {
                             LeanTween.cancel(WatchButtonInGame.gameObject);
                             HideButton(WatchButtonInGame.gameObject);
                             WatchButtonController.instance.showWathcButtonInGame = false;
                             WatchButtonController.instance.ResetTresholdValuesForWatchButton(); ;
                         });
                    });
                });
            });
    }

    /// <summary>
    /// Tap handler: disables the button at once so a second tap does nothing, tags the reward
    /// source as in-game, stops the countdown tweens and hides the button.
    /// </summary>
    public void WatchvideoInGame()
    {
        WatchButtonInGame.enabled = false;
        ShopController.instance.rewardedVideoSource = RewardedVideoSource.InGame;
        LeanTween.cancel(WatchButtonInGame.gameObject);
        HideButton(WatchButtonInGame.gameObject);
        WatchButtonController.instance.showWathcButtonInGame = false;
        WatchButtonController.instance.ResetTresholdValuesForWatchButton();
        FirebaseAnalytics.LogEvent("ce_rewarded_game_play");
    }

    /// <summary>
    /// Normalises the stored colour before parsing. For example "FF8800" becomes "#FF8800" and
    /// parses, while "#FF8800" is left as is. Any other form, such as a three-character value with
    /// no '#', goes to TryParseHtmlString unchanged, and a failed parse leaves black. The prefixed
    /// string is written back into level.LevelColor, so a later call sees it already prefixed.
    /// </summary>
    private void setLevelColor()
    {
        if (!level.LevelColor.StartsWith("#") && level.LevelColor.Length == 6)
        {
            level.LevelColor = "#" + level.LevelColor;
        }
        if (!ColorUtility.TryParseHtmlString(level.LevelColor, out LevelColor))
        {
            LevelColor = Color.black;
        }
    }

    /// <summary>
    /// Waits 0.35 s, then celebrates when all words are found, when the word is a bonus word, or
    /// when a word longer than three letters uses every letter in the puzzle. Otherwise only every
    /// fourth ordinary find celebrates. For example, three plain finds leave celebCount at 1, 2 and
    /// 3, and the fourth reaches 4 % 4 == 0. Past the first puzzle, the dictionary button also
    /// appears once exactly one word is found.
    /// </summary>
    public IEnumerator DecideCelebrate(WordGame.PuzzleWord foundWord)
    {
        bool celeb = false;
        yield return new WaitForSeconds(0.35f);
        bool isallfound = true;

        foreach (WordGame.PuzzleWord word in instance.level.PuzzleWords)
        {
            isallfound = isallfound && word.isFound;
        }
        if (isallfound)
        {
            celeb = true;
        }
        else
        {
            if (foundWord.isBonusWord)
            {
                celeb = true;
            }
            else
            {
                if (foundWord.word.Length > 3 && foundWord.word.Length == level.LettersInPuzzle.Length)
                    celeb = true;
            }
        }
        // Because of short-circuiting, the counter is incremented only when no rule fired; any
        // celebration resets it to 0.
        if (celeb || (++celebCount % 4) == 0)
        {
            Celebrate();
            celebCount = 0;
        }
        // A highestPuzzleIndex of 0 skips the dictionary button step below.
        if (GameDataController.instance.highestPuzzleIndex == 0)
        {
            yield break;
        }
        // Counts the found words; exactly one means this was the first find in the puzzle.
        if (instance.level.PuzzleWords.Sum(p => p.isFound ? 1 : 0) == 1)
        {
            DictionaryController.instance.ShowDictionaryButton();
        }
        yield return null;
    }

    /// <summary>
    /// Picks one of the seven praise strings, since Random.Range excludes its upper bound. The
    /// panel grows from 0.5 to full scale after 0.2 s, then fades its alpha from 1 to 0 while y
    /// slides from 100 to 0. Finally it restores y 100, scale 0.5 and alpha 1 and hides, so the
    /// next call starts from the same state.
    /// </summary>
    public void Celebrate()
    {
        List<string> strList = new List<string>() { "GÜZEL!", "HARİKA!", "MÜKEMMEL!", "ETKİLEYİCİ!", "MÜTHİŞ!", "SÜPER!", "MUHTEŞEM!" };
        CelebrationPanel.GetComponentInChildren<Text>().text = strList[UnityEngine.Random.Range(0, strList.Count)];
        CelebrationPanel.SetActive(true);
        CanvasGroup cg = CelebrationPanel.GetComponent<CanvasGroup>();
        LeanTween.scale(CelebrationPanel, Vector2.one, 0.3f).setEaseOutQuint().setDelay(0.2f).setOnComplete(
            () =>
            {
                LeanTween.value(1, 0, 0.3f).setOnUpdate(
                    (float val) =>
                    {
                        cg.alpha = val;
                        CelebrationPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, val * 100);
                    }).setEaseInQuad().setDelay(0.2f).setOnComplete(() =>
                    {
                        CelebrationPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 100);
                        CelebrationPanel.transform.localScale = new Vector2(0.5f, 0.5f);
                        cg.alpha = 1;
                        CelebrationPanel.SetActive(false);
                    });
            });
    }

    /// <summary>
    /// Multi-cell hint. It gathers the unrevealed cells of every unfound word and reveals up to
    /// OpenCellCount of them at random, 0.18 s apart. Each cell is recorded as a (wordIndex,
    /// charIndex) pair so the restore step can find it again. State is saved once after all
    /// reveals; then any word the new letters complete is marked found and animated, and only then
    /// is the cost charged. The button stays disabled throughout so the coroutine cannot run twice
    /// at once.
    /// </summary>
    public IEnumerator PopulateMultiHint()
    {
        bool isplanefound = false;

        MultiHintController.instance.MultiHintButton.enabled = false;
        List<Image> randomCells = new List<Image>();
        foreach (WordGame.PuzzleWord word in level.PuzzleWords)
        {
            if (!word.isFound)
            {
                if (word.isHorizontal)
                {
                    for (int i = word.startColumn; i < word.word.Length + word.startColumn; i++)
                    {
                        if (!GridCellObjects[word.startRow, i].gameObject.GetComponentInChildren<Text>().enabled)
                        {
                            randomCells.Add(GridCellObjects[word.startRow, i]);
                        }
                    }
                }
                else
                {
                    for (int i = word.startRow; i < word.word.Length + word.startRow; i++)
                    {
                        if (!GridCellObjects[i, word.startColumn].gameObject.GetComponentInChildren<Text>().enabled)
                        {
                            randomCells.Add(GridCellObjects[i, word.startColumn]);
                        }
                    }
                }
            }
        }
        yield return null;
        // A cell where two unfound words cross was added once for each word; Distinct keeps it to
        // a single entry so it cannot be picked twice.
        randomCells = randomCells.Distinct().ToList();
        if (randomCells.Count > 0)
        {

            // For example, with OpenCellCount 3 and only 2 hidden cells left, 2 cells are
            // revealed.
            int cellcount = Mathf.Min(randomCells.Count, MultiHintController.instance.OpenCellCount);
            Debug.Log(cellcount);
            while (cellcount > 0)
            {


                int index = UnityEngine.Random.Range(0, randomCells.Count);
                Image hintCell = randomCells[index];

                // The cell carries the indexes of the last word written over it in loadGrid; at a
                // crossing that is the later word, and that word's position still maps back to the
                // same cell on restore.
                GameDataController.instance.HintWordIndexes.Add(hintCell.GetComponent<GridCellController>().wordIndex);
                GameDataController.instance.HintWordCharcterIndexes.Add(hintCell.GetComponent<GridCellController>().charIndex);
                // Removing the pick keeps the cells revealed by one use distinct.
                randomCells.RemoveAt(index);
                SoundManager.instance.PlaySoundFx("hintletterappear");
                hintCell.transform.localScale = Vector2.one;
                LeanTween.scale(hintCell.gameObject, new Vector2(1.2f, 1.2f), 0.1f).setLoopPingPong(1).
                    setOnComplete(() =>
                    {
                        hintCell.transform.localScale = Vector2.one;
                    }
                    );
                hintCell.gameObject.GetComponentInChildren<Text>().enabled = true;


                // A revealed cell no longer carries its bonus coin or daily plane, so neither can
                // be collected later by the word animation.
                Transform coin = hintCell.transform.Find("coin");
                if (coin != null)
                {
                    coin.SetParent(null);
                    Destroy(coin.gameObject);
                }
                Transform plane = hintCell.transform.Find("plane");
                if (plane != null)
                {
                    isplanefound = true;
                    plane.SetParent(null);
                    Destroy(plane.gameObject);
                }
                // Hinted letters are black, or white on dark levels, and not LevelColor, which
                // marks them as revealed but not part of a found word.
                if (isDarkLevel())
                {
                    hintCell.gameObject.GetComponentInChildren<Text>().color = Color.white;

                }
                else
                {
                    hintCell.gameObject.GetComponentInChildren<Text>().color = Color.black;
                }
                cellcount--;
                    yield return new WaitForSeconds(0.18f);
            }

            GameDataController.instance.SetPuzzleState();
            Debug.Log("after cell count ");
            List<int> foundWords = CheckCompletedWordAfterHint();
            Debug.Log("after cell count " + foundWords.Count);
            if (foundWords.Count > 0)
            {
                foreach (int index in foundWords)
                {
                    // Each completed word is awaited in turn, so the reveal animations run one
                    // after another. The game-over check follows each one.
                    level.PuzzleWords[index].isFound = true;
                    GameDataController.instance.SetPuzzleState();
                    StartCoroutine(DecideCelebrate(level.PuzzleWords[index]));
                    yield return StartCoroutine(PopulateWordInPuzzleAfterHint(index));

                    if (CheckGameOver())
                    {
                        GameOver();
                    }
                }
            }
            yield return StartCoroutine(MultiHintController.instance.setCurrentCreditForMultiHint());
        }
        // A plane removed from a hinted cell moves the daily puzzle on to its next plane.
        if (isplanefound)
        {
            StartCoroutine(DailyPuzzleController.instance.SetNextPlane());
        }

        MultiHintController.instance.MultiHintButton.enabled = true;
        FirebaseAnalytics.LogEvent("ce_booster_multi_click");
    }

    /// <summary>
    /// Starts or resumes a regular puzzle. On a fresh start, currentPuzzleIndex follows
    /// highestPuzzleIndex: with 40 puzzles, a highest of 40 wraps to 0, a highest of 12 gives 12,
    /// and a value above 40 leaves the index unchanged. The saved hint and found state is then
    /// reset before the puzzle is fetched.
    /// </summary>
    public void InitializeLevel()
    {
        DisableGamePlayButtons(true);
        gamePlayBG.transform.parent.gameObject.SetActive(true);
        GameDataController.instance.GetSavedPuzzleIndexToSave();
        if (GameDataController.instance.PuzzleIndexToSave != -1)
        {
            GameDataController.instance.GetPuzzleState();
            WordBagButton.GetComponentInChildren<Text>().text = foundExtraWords.Count.ToString();
        }
        else
        {
            if (GameDataController.instance.highestPuzzleIndex == GameDataController.instance.puzzleList.Count)
            {
                GameDataController.instance.currentPuzzleIndex = 0;
            }
            else if (GameDataController.instance.highestPuzzleIndex <= GameDataController.instance.puzzleList.Count - 1)
            {
                GameDataController.instance.currentPuzzleIndex = GameDataController.instance.highestPuzzleIndex;
            }
            foundExtraWords = new List<string>();
            WordBagButton.GetComponentInChildren<Text>().text = string.Empty;
            GameDataController.instance.ResetPuzzleState();
        }
        // Fetched after the index decision above, so it is the puzzle that the resume or fresh
        // path selected.
        level = GameDataController.instance.getCurrentPuzzle();
        SoundManager.instance.PlayGamePlayBG();
        StartCoroutine(SetBackgroundImage());
        SetGameResolution();
        setWordBagButton();
        if (!GameDataController.instance.isAdsRemoved(1))
            AdsController.instance.ShowAdmobBanner();

        ShopButton.GetComponentInChildren<Text>().text = GameDataController.instance.credit.ToString("N0");
        ScoreText.text = GameDataController.instance.score.ToString("N0");
        setLevelColor();
        LevelNameText.gameObject.SetActive(true);
        DailyPuzzleController.instance.DailyPuzzlesliderContainer.gameObject.SetActive(false);
        LevelNameText.text = level.puzzleName;
        CelebrationPanel.transform.localScale = new Vector2(0.5f, 0.5f);
        CelebrationPanel.SetActive(false);
        CloseFinishLevel();
        InitializeBoard();
        TraceManager.instance.InitTraceManger();
        UILetterController.instance.InitLettersForGame();
        StartCoroutine(ShowButtons());
        ShowControlsPanel();
        if (GameDataController.instance.isFirstTimeDictionaryInformPnael())
        {
            DictionaryTutorial.instance.OpenDictionaryPanelInGame();
        }

        // The extra panel opens only when isTimeToOpenBayramPanel reports true, and only on this
        // entry point.
        if (GameDataController.instance.isTimeToOpenBayramPanel())
            ShopController.instance.OpenBayramPanel();

    }

    /// <summary>
    /// Acts only when the Image already has a sprite whose name differs from level.puzzleLevel. It
    /// then loads the sprite from the prefab at Resources "Prefabs/&lt;puzzleLevel&gt;". If
    /// PlayerPrefs marks a saved "&lt;puzzleLevel&gt;.jpg" for this level, that file is read from
    /// persistentDataPath and shown in gameplaybgRawImage, and the sprite Image is hidden so the
    /// raw image shows through.
    /// </summary>
    private IEnumerator SetBackgroundImage()
    {
        if (gamePlayBG.GetComponent<Image>().sprite != null && gamePlayBG.GetComponent<Image>().sprite.name != level.puzzleLevel)
        {
            gamePlayBG.SetActive(true);
            Sprite bg = Resources.Load<GameObject>("Prefabs/" + level.puzzleLevel).GetComponent<SpriteRenderer>().sprite;
            if (bg != null)
            {
                gamePlayBG.GetComponent<Image>().sprite = bg;
            }
        
            // Without the PlayerPrefs marker the prefab sprite stays as the background.
            if (!PlayerPrefs.HasKey("SavedImage" + level.puzzleLevel + ".jpg"))
            {
                yield break;
            }
            WWW www = new WWW("file:///" + System.IO.Path.Combine(Application.persistentDataPath, level.puzzleLevel + ".jpg"));

            yield return www;

            if (www.error != null)
            {
                Debug.LogError(www.error + " with " + level.puzzleLevel);
            }
            else
            {
                var imageTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                // A square 8-pixel texture is discarded, and the sprite background set above stays
                // active.
                if (www.texture.width == www.texture.height && www.texture.width == 8)
                {
                    Destroy(imageTexture);
                    www.Dispose();
                    yield break;
                }
                www.LoadImageIntoTexture(imageTexture);
                gameplaybgRawImage.texture = imageTexture;
                gamePlayBG.SetActive(false);
            }
            www.Dispose();
        }
    }

    /// <summary>
    /// True only for the listed puzzleLevel keys; comparison is exact and case-sensitive.
    /// </summary>
    public bool isPinkFilter()
    {
        if (level.puzzleLevel == "moscow3" ||
                    level.puzzleLevel == "moscow6" ||
                        level.puzzleLevel == "moscow5" ||
                            level.puzzleLevel == "sanfrancisco6" ||
                            level.puzzleLevel == "sanfrancisco3" ||
                            level.puzzleLevel == "paris4" ||
                            level.puzzleLevel == "london3" ||
                        level.puzzleLevel == "london6" ||
                    level.puzzleLevel == "sanfrancisco2" ||
            level.puzzleLevel == "tokyo3" ||
            level.puzzleLevel == "tokyo6" ||
            level.puzzleLevel == "venezia1" ||
            level.puzzleLevel == "venezia3" ||
            level.puzzleLevel == "venezia5" ||
            level.puzzleLevel == "istanbul5" ||
            level.puzzleLevel == "venezia6" ||
            level.puzzleLevel == "newyork4" ||
            level.puzzleLevel == "newyork6")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The listed puzzleLevel keys get darkCellcolor cell backgrounds in loadGrid, white hinted
    /// letters and white last-word highlights; every other level uses black letters and
    /// darkCellcolor highlights.
    /// </summary>
    internal bool isDarkLevel()
    {

        if (level.puzzleLevel == "london5" ||
level.puzzleLevel == "rome6" ||
level.puzzleLevel == "cape5" ||
level.puzzleLevel == "toronto2" ||
level.puzzleLevel == "moscow1" ||
level.puzzleLevel == "barcelona4" ||
level.puzzleLevel == "copenhagen2" ||
level.puzzleLevel == "copenhagen3" ||
level.puzzleLevel == "copenhagen5" ||
level.puzzleLevel == "madrid5" ||
level.puzzleLevel == "sanfrancisco5" ||
level.puzzleLevel == "hanoi2" ||
level.puzzleLevel == "copenhagen1" ||
level.puzzleLevel == "dubrovnik6" ||
level.puzzleLevel == "istanbul2" ||
level.puzzleLevel == "istanbul3" ||
level.puzzleLevel == "buenos5" ||
level.puzzleLevel == "vienna2" ||
level.puzzleLevel == "vienna4" ||
level.puzzleLevel == "isfahan5" ||
level.puzzleLevel == "tokyo2" ||
level.puzzleLevel == "agra6" ||
level.puzzleLevel == "havana3" ||
level.puzzleLevel == "havana5" ||
level.puzzleLevel == "newyork3" ||
level.puzzleLevel == "washington1")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Opens the current puzzle without reading or resetting saved progress: extra words are
    /// cleared and no saved index is read. Buttons are shown before the board is built, and letters
    /// are set up before the trace manager.
    /// </summary>
    public void OpenLevel()
    {
        DisableGamePlayButtons(true);

        foundExtraWords = new List<string>();
        level = GameDataController.instance.getCurrentPuzzle();
        SoundManager.instance.PlayGamePlayBG();
        StartCoroutine(SetBackgroundImage());
        SetGameResolution();
        setWordBagButton();
        if (!GameDataController.instance.isAdsRemoved(1))
            AdsController.instance.ShowAdmobBanner();
        ShopButton.GetComponentInChildren<Text>().text = GameDataController.instance.credit.ToString("N0");
        WordBagButton.GetComponentInChildren<Text>().text = string.Empty;
        ScoreText.text = GameDataController.instance.score.ToString("N0");
        setLevelColor();
        LevelNameText.gameObject.SetActive(true);
        DailyPuzzleController.instance.DailyPuzzlesliderContainer.gameObject.SetActive(false);
        LevelNameText.text = level.puzzleName;
        CelebrationPanel.transform.localScale = new Vector2(0.5f, 0.5f);
        CelebrationPanel.SetActive(false);
        CloseFinishLevel();
        StartCoroutine(ShowButtons());

        InitializeBoard();
        UILetterController.instance.InitLettersForGame();
        TraceManager.instance.InitTraceManger();
        ShowControlsPanel();
        if (GameDataController.instance.isFirstTimeDictionaryInformPnael())
        {
            DictionaryTutorial.instance.OpenDictionaryPanelInGame();
        }
    }

    /// <summary>
    /// Both branches reset the hint-highlight and watch-button thresholds, mark the gameplay screen
    /// active and start loadGrid. Only regular puzzles report a level start, numbered from 1:
    /// currentPuzzleIndex 0 is reported as level 1.
    /// </summary>
    public void InitializeBoard()
    {
        if (puzzleType == PuzzleType.DailyPuzzle)
        {
            WatchButtonController.instance.ResetTresholdValuesForHighlightHintButton();
            WatchButtonController.instance.ResetTresholdValuesForWatchButtonForNewLevel();
            GameManager.instance.ActiveScreen = GameManager.Screens.Gameplayscreen;
            StartCoroutine(loadGrid());
        }
        else
        {
            AnalyticsEvent.LevelStart(GameDataController.instance.currentPuzzleIndex + 1);
            WatchButtonController.instance.ResetTresholdValuesForHighlightHintButton();
            WatchButtonController.instance.ResetTresholdValuesForWatchButtonForNewLevel();

            GameManager.instance.ActiveScreen = GameManager.Screens.Gameplayscreen;
            StartCoroutine(loadGrid());
        }
    }

    /// <summary>
    /// Fixes the column count and picks a square cell size that fits the container. A margin of 1.5
    /// cells is used when the smaller side of the grid is 3, otherwise 0.5. Example: a 900x900 rect
    /// with 5 columns and 4 rows gives 900/5.5 = 163.6 and 900/4.5 = 200. Because 200 x 5 = 1000
    /// does not fit in 900, the width-based 163.6 is used.
    /// </summary>
    IEnumerator setGrid()
    {
        Vector3 canvasScale = canvas.transform.localScale;
        glg.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        glg.constraintCount = level.columnCount;

        float width = glg.gameObject.GetComponent<RectTransform>().rect.width;
        float height = glg.gameObject.GetComponent<RectTransform>().rect.height;
        float cellsizeWidth;
        float cellsizeHeight;
        // Example of the 3 case: a 3x3 grid in 900x900 gives 900/4.5 = 200 for both, and 200 x 3 =
        // 600 fits, so cells are 200.
        if (Mathf.Min(level.columnCount, level.rowCount) == 3)
        {
            cellsizeWidth = width / (level.columnCount + 1.5f);
            cellsizeHeight = height / (level.rowCount + 1.5f);
        } else
        {
            cellsizeWidth = width / (level.columnCount + 0.5f);
            cellsizeHeight = height / (level.rowCount + 0.5f);
        }
        // The larger candidate is used only if that size times the other dimension's count still
        // fits; otherwise the smaller candidate is taken.
        if (cellsizeWidth > cellsizeHeight)
        {
            if (cellsizeWidth * level.rowCount < height)
            
            {
                glg.cellSize = new Vector2(cellsizeWidth,cellsizeWidth);
            } else
            {
                glg.cellSize = new Vector2(cellsizeHeight, cellsizeHeight);

            }
        } else
        {
            if (cellsizeHeight * level.columnCount < width)
            {
                glg.cellSize = new Vector2(cellsizeHeight, cellsizeHeight);
            }
            else
            {
                glg.cellSize = new Vector2(cellsizeWidth, cellsizeWidth);

            }
        }
        glg.childAlignment = TextAnchor.UpperCenter;
        glg.startAxis = GridLayoutGroup.Axis.Horizontal;
        // Integer division, so 7 columns give 20/7 = 2 and spacing (4, 2); more than 20 columns
        // give zero spacing.
        int spacesing = 20 / level.columnCount;
        glg.spacing = new Vector2(spacesing * 2, spacesing);

        yield return null;


    }
    /// <summary>
    /// Finish animation. Row by row, one row per frame, each cell at full scale fades out while
    /// sliding down, then drops to zero scale. Cells that belong to no word never left zero scale
    /// in loadGrid, so they are skipped. The y offset subtracts the growing value on every update,
    /// so the drop adds up over the frames. A final 1 s wait gives the last tweens time to end.
    /// </summary>
    public IEnumerator clearGridAnimate()
    {
        for (int i = 0; i < level.rowCount; i++)
        {
            for (int j = 0; j < level.columnCount; j++)
            {
                if (GridCellObjects[i, j] != null)
                {

                    if(GridCellObjects[i, j].transform.localScale.x == 1)
                    {
                        Image cell = GridCellObjects[i, j];
                        Color c = cell.color;
                        LeanTween.value(0, 100, 0.2f).setEaseInCirc().setOnUpdate(
                            (float val) =>
                            {
                                c.a = 1 - val/100;
                                cell.color = c;
                                cell.transform.localPosition = new Vector2(cell.transform.localPosition.x,cell.transform.localPosition.y-val);
                            }
                            ).setOnComplete(() =>
                            {
                                cell.transform.localScale = Vector2.zero;
                            });
                    }
                }
            }
            yield return null;
        }
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Hides the container at zero scale and hands every child back to the pool. The loop ends only
    /// when ReturnObject takes the child out of glg's children. The scale comes back to one one
    /// frame later.
    /// </summary>
    public IEnumerator clearGrid()
    {

        glg.transform.localScale = Vector2.zero;
        if (glg.transform.childCount > 0)
        {
            Transform _glgTransform = glg.transform;
            while (_glgTransform.childCount > 0)
            {
                pool.ReturnObject(_glgTransform.GetChild(0).gameObject);
            }
        }
        yield return null;
        glg.transform.localScale = Vector2.one;
    }
    /// <summary>
    /// Builds the board. It clears the old cells, sizes the layout, then takes rowCount x
    /// columnCount cells from the pool at zero scale. Cells are added row by row, matching the
    /// layout's horizontal start axis, so GridCellObjects[i, j] sits at row i, column j. Each word
    /// then grows its cells to full scale and writes its letters, one word per frame. Last, saved
    /// progress is restored.
    /// </summary>
    IEnumerator loadGrid()
    {
        yield return StartCoroutine(clearGrid());
        GridCellObjects = new Image[level.rowCount, level.columnCount];
        yield return StartCoroutine(setGrid());
        GridCellObjects = new Image[level.rowCount, level.columnCount];
        for (int i = 0; i < level.rowCount; i++)
        {
            for (int j = 0; j < level.columnCount; j++)
            {
                GameObject go = pool.GetObject();
                go.transform.localScale = Vector2.zero;
                go.transform.SetParent(glg.transform, false);
                GridCellObjects[i, j] = go.GetComponent<Image>();
                // Dark levels colour every cell; cells outside words stay at zero scale and are
                // never seen.
                if (isDarkLevel())
                {
                    go.GetComponent<Image>().color = darkCellcolor;
                }
            }
        }
        int wordi = 0;
        foreach (WordGame.PuzzleWord word in level.PuzzleWords)
        {
            int charIndex = 0;
            {
                // Example: a horizontal "CAT" at row 1, column 2 fills [1,2], [1,3] and [1,4] with
                // charIndex 0, 1 and 2. At a crossing, the later word overwrites the letter and
                // the indexes.
                if (word.isHorizontal)
                {
                    for (int i = word.startColumn; i < word.word.Length + word.startColumn; i++)
                    {
                        LeanTween.scale(GridCellObjects[word.startRow, i].gameObject, Vector2.one, 0.25f);
                        if (charIndex == 0)
                        {
                            // Only the first cell of a word is flagged and given the whole word,
                            // horizontal or vertical.
                            GridCellObjects[word.startRow, i].gameObject.GetComponent<GridCellController>().isFirstLetterOfWord = true;
                            GridCellObjects[word.startRow, i].gameObject.GetComponent<GridCellController>().HorizontalWord = word.word;
                        }
                        GridCellObjects[word.startRow, i].gameObject.GetComponent<GridCellController>().charIndex = charIndex;
                        GridCellObjects[word.startRow, i].gameObject.GetComponent<GridCellController>().wordIndex = wordi;


                        // A coin is attached only while playing the highest unlocked puzzle, so
                        // replayed puzzles show no bonus coins.
                        if (word.isBonusWord && GameDataController.instance.highestPuzzleIndex == GameDataController.instance.currentPuzzleIndex)
                        {
                            Image coin = Instantiate(CoinImage);
                            coin.name = "coin";
                            coin.transform.SetParent(GridCellObjects[word.startRow, i].transform, false);
                            // Letters are written now but shown only later, when the reveal code
                            // enables the Text.
                            GridCellObjects[word.startRow, i].gameObject.GetComponentInChildren<Text>().text = word.word[charIndex++].ToString();
                        }
                        else
                        {
                            GridCellObjects[word.startRow, i].gameObject.GetComponentInChildren<Text>().text = word.word[charIndex++].ToString();
                        }
                    }
                }
                else
                {
                    for (int i = word.startRow; i < word.word.Length + word.startRow; i++)
                    {
                        LeanTween.scale(GridCellObjects[i, word.startColumn].gameObject, Vector2.one, 0.25f);
                        if (charIndex == 0)
                        {
                            GridCellObjects[i, word.startColumn].gameObject.GetComponent<GridCellController>().isFirstLetterOfWord = true;
                            GridCellObjects[i, word.startColumn].gameObject.GetComponent<GridCellController>().VerticalWord = word.word;
                        }
                        GridCellObjects[i, word.startColumn].gameObject.GetComponent<GridCellController>().charIndex = charIndex;
                        GridCellObjects[i, word.startColumn].gameObject.GetComponent<GridCellController>().wordIndex = wordi;

                        if (word.isBonusWord && GameDataController.instance.highestPuzzleIndex == GameDataController.instance.currentPuzzleIndex)
                        {
                            Image coin = Instantiate(CoinImage);
                            coin.name = "coin";
                            coin.transform.SetParent(GridCellObjects[i, word.startColumn].transform, false);
                            GridCellObjects[i, word.startColumn].gameObject.GetComponentInChildren<Text>().text = word.word[charIndex++].ToString();
                        }
                        else
                        {
                            GridCellObjects[i, word.startColumn].gameObject.GetComponentInChildren<Text>().text = word.word[charIndex++].ToString();
                        }

                    }
                }
            }
            // Checked for every bonus word, once that word's cells are laid out.
            if (word.isBonusWord && GameDataController.instance.isFirstTimeBonusWord())
            {
                GameManager.instance.OpenBonusWordInformPanel();
            }
            charIndex = 0;
            wordi++;
            yield return null;
        }
        // Restore step. The daily puzzle defers to SetDailyPuzzleState. A regular puzzle restores
        // only when the saved index is the one being played; otherwise it starts clean with the
        // dictionary button hidden.
        if (puzzleType == PuzzleType.DailyPuzzle)
        {
            SetDailyPuzzleState();

        }
        else if (GameDataController.instance.PuzzleIndexToSave == GameDataController.instance.currentPuzzleIndex)
        {
            // Empty entries are dropped, so "" gives an empty list and "AB,,CD" gives two words.
            foundExtraWords = PlayerPrefs.GetString("PuzzleExtraWord", string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // Each hint entry is a (word index, character index) pair, turned back into a cell.
            // Example: a horizontal word at row 2, column 1 with charIndex 3 maps to [2, 4]; a
            // vertical one maps to [5, 1].
            for (int i = 0; i < GameDataController.instance.HintWordIndexes.Count; i++)
            {
                var word = level.PuzzleWords[GameDataController.instance.HintWordIndexes[i]];
                Debug.Log(word.word);
                var charIndex = GameDataController.instance.HintWordCharcterIndexes[i];
                Image image;
                if (word.isHorizontal)
                {
                    image = GridCellObjects[word.startRow, word.startColumn + charIndex];
                }
                else
                {
                    image = GridCellObjects[charIndex + word.startRow, word.startColumn];
                }
                image.gameObject.GetComponentInChildren<Text>().enabled = true;
                if (isDarkLevel())
                {
                    image.gameObject.GetComponentInChildren<Text>().color = Color.white;

                }
                else
                {
                    image.gameObject.GetComponentInChildren<Text>().color = Color.black;
                }
            }
            if (GameDataController.instance.foundPuzzleWordIndexes.Count > 0 || foundExtraWords.Count > 0)
            {
                DictionaryController.instance.ShowDictionaryButton();
            }
            else
            {
                DictionaryController.instance.HideDictionaryButton();
            }
            // Words recorded as found get LevelColor cells, white letters, isFound set and their
            // remaining coins removed, matching what PopulateWordInPuzzle leaves behind.
            foreach (int wordIndex in GameDataController.instance.foundPuzzleWordIndexes)
            {
                WordGame.PuzzleWord word = level.PuzzleWords[wordIndex];
                if (word.isHorizontal)
                {
                    for (int i = word.startColumn; i < word.word.Length + word.startColumn; i++)
                    {
                        GridCellObjects[word.startRow, i].gameObject.GetComponentInChildren<Text>().color = Color.white;
                        GridCellObjects[word.startRow, i].color = LevelColor;
                        GridCellObjects[word.startRow, i].gameObject.GetComponentInChildren<Text>().enabled = true;
                        word.isFound = true;
                        if (word.isBonusWord && GridCellObjects[word.startRow, i].transform.Find("coin") != null)
                        {
                            Destroy(GridCellObjects[word.startRow, i].transform.Find("coin").gameObject);
                        }
                    }
                }
                else
                {
                    for (int i = word.startRow; i < word.word.Length + word.startRow; i++)
                    {
                        GridCellObjects[i, word.startColumn].gameObject.GetComponentInChildren<Text>().color = Color.white;
                        GridCellObjects[i, word.startColumn].color = LevelColor;
                        GridCellObjects[i, word.startColumn].gameObject.GetComponentInChildren<Text>().enabled = true;
                        word.isFound = true;
                        if (word.isBonusWord && GridCellObjects[i, word.startColumn].transform.Find("coin") != null)
                        {
                            Destroy(GridCellObjects[i, word.startColumn].transform.Find("coin").gameObject);
                        }
                    }
                }
            }
            // The word bag is forced visible whenever extra words were restored, regardless of the
            // PlayerPrefs flag read by setWordBagButton.
            if (foundExtraWords.Count > 0)
            {
                WordBagButton.gameObject.SetActive(true);
                WordBagButton.GetComponentInChildren<Text>().text = foundExtraWords.Count.ToString("N0");
                extraWordText.text = string.Join(", ", foundExtraWords.ToArray());
            }

        }
        else
        {
            DictionaryController.instance.HideDictionaryButton();
        }
    }

    /// <summary>
    /// Same restore as the regular branch of loadGrid, except extra words are not reread from
    /// PlayerPrefs here, and on resume the daily plane moves on to the next one. A fresh daily
    /// puzzle instead places its planes through SetPlaneIntoPuzzle.
    /// </summary>
    public void SetDailyPuzzleState()
    {
        if (GameDataController.instance.PuzzleIndexToSave != -1)
        {
            for (int i = 0; i < GameDataController.instance.HintWordIndexes.Count; i++)
            {
                var word = level.PuzzleWords[GameDataController.instance.HintWordIndexes[i]];
                var charIndex = GameDataController.instance.HintWordCharcterIndexes[i];
                Image image;
                if (word.isHorizontal)
                {
                    image = GridCellObjects[word.startRow, word.startColumn + charIndex];
                }
                else
                {
                    image = GridCellObjects[charIndex + word.startRow, word.startColumn];
                }
                image.gameObject.GetComponentInChildren<Text>().enabled = true;
                if (isDarkLevel())
                {
                    image.gameObject.GetComponentInChildren<Text>().color = Color.white;

                }
                else
                {
                    image.gameObject.GetComponentInChildren<Text>().color = Color.black;
                }
            }
            if (GameDataController.instance.foundPuzzleWordIndexes.Count > 0 || foundExtraWords.Count > 0)
            {
                DictionaryController.instance.ShowDictionaryButton();
            }
            else
            {
                DictionaryController.instance.HideDictionaryButton();
            }
            foreach (int wordIndex in GameDataController.instance.foundPuzzleWordIndexes)
            {
                WordGame.PuzzleWord word = level.PuzzleWords[wordIndex];
                if (word.isHorizontal)
                {
                    for (int i = word.startColumn; i < word.word.Length + word.startColumn; i++)
                    {
                        GridCellObjects[word.startRow, i].gameObject.GetComponentInChildren<Text>().color = Color.white;
                        GridCellObjects[word.startRow, i].color = LevelColor;
                        GridCellObjects[word.startRow, i].gameObject.GetComponentInChildren<Text>().enabled = true;
                        word.isFound = true;
                        if (word.isBonusWord && GridCellObjects[word.startRow, i].transform.Find("coin") != null)
                        {
                            Destroy(GridCellObjects[word.startRow, i].transform.Find("coin").gameObject);
                        }
                    }
                }
                else
                {
                    for (int i = word.startRow; i < word.word.Length + word.startRow; i++)
                    {
                        GridCellObjects[i, word.startColumn].gameObject.GetComponentInChildren<Text>().color = Color.white;
                        GridCellObjects[i, word.startColumn].color = LevelColor;
                        GridCellObjects[i, word.startColumn].gameObject.GetComponentInChildren<Text>().enabled = true;
                        word.isFound = true;
                        if (word.isBonusWord && GridCellObjects[i, word.startColumn].transform.Find("coin") != null)
                        {
                            Destroy(GridCellObjects[i, word.startColumn].transform.Find("coin").gameObject);
                        }
                    }
                }
            }
            if (foundExtraWords.Count > 0)
            {
                WordBagButton.gameObject.SetActive(true);
                WordBagButton.GetComponentInChildren<Text>().text = foundExtraWords.Count.ToString("N0");
                extraWordText.text = string.Join(", ", foundExtraWords.ToArray());
            }
            StartCoroutine(DailyPuzzleController.instance.SetNextPlane());
        }
        else
        {

            DictionaryController.instance.HideDictionaryButton();
            DailyPuzzleController.instance.SetPlaneIntoPuzzle(level);
        }
    }


    /// <summary>
    /// True when no word has isFound false; an empty word list counts as finished.
    /// </summary>
    public bool CheckGameOver()
    {
        foreach (WordGame.PuzzleWord word in level.PuzzleWords)
        {
            if (!word.isFound)
                return false;
        }

        return true;
    }


    /// <summary>
    /// Reveal for a newly traced word. After the collected-string panel pulses and hides, each
    /// letter flies from CollectedStringObjectsPanel to its cell, growing to the cell size. Letters
    /// start 0.1 s plus 0.05 s times their position apart, so the third letter starts at 0.2 s. On
    /// arrival the cell shows the letter in LevelColor and pulses; bonus coins fly to the shop for
    /// one credit each, and a daily plane advances.
    /// </summary>
    public IEnumerator PopulateWordInPuzzle(int index)
    {
        // Test mode shows the next unfound word, read after isFound has already been set for this
        // one.
        if (isTestModeOn)
        {
            List<WordGame.PuzzleWord> notFoundedWord = (from q in level.PuzzleWords
                                                    where q.isFound == false
                                                                    select q).ToList();
        
            if (notFoundedWord.Count > 0)
            {
          
                hintText.text = notFoundedWord.First().word;
            }
        }

        Vector3 shopposition = Vector3.zero;
        CollectedStringPanel.transform.localScale = Vector2.one;
        LeanTween.scale(CollectedStringPanel.gameObject, new Vector2(1.2f, 1.2f), 0.1f).setEaseOutQuart().
            setLoopPingPong(1).
            setOnComplete(() =>
            {
                CollectedStringPanel.transform.localScale = Vector2.one;
                CollectedStringPanel.gameObject.SetActive(false);
            });
        WordGame.PuzzleWord word = level.PuzzleWords[index];

        yield return new WaitForSeconds(0.25f);
        List<GameObject> PuzzleWordGameObjects = new List<GameObject>();
        if (word.isHorizontal)
        {
            for (int i = word.startColumn; i < word.word.Length + word.startColumn; i++)
            {
                PuzzleWordGameObjects.Add(GridCellObjects[word.startRow, i].gameObject);
            }
        }
        else
        {
            for (int i = word.startRow; i < word.word.Length + word.startRow; i++)
            {
                PuzzleWordGameObjects.Add(GridCellObjects[i, word.startColumn].gameObject);
            }
        }
        SoundManager.instance.PlayWordsGoToPuzzle();
        for (int i = 0; i < PuzzleWordGameObjects.Count; i++)
        {
            GameObject go = PuzzleWordGameObjects[i];
            GameObject textobject = Instantiate(AnimateletterPrefab.gameObject);
            textobject.GetComponent<Text>().text = go.GetComponentInChildren<Text>().text;
            textobject.transform.SetParent(CollectedStringObjectsPanel.transform, false);
            float height = textobject.GetComponent<RectTransform>().rect.height;
            float cellsize = glg.cellSize.x;
            Vector2 sizeDelta = textobject.GetComponent<RectTransform>().sizeDelta;

            // Removes the last-word highlight overlay added by PopulateLastWordInPuzzle.
            Transform highlightimage = go.transform.Find("highlight");
            if (highlightimage != null)
            {
                highlightimage.SetParent(null);
                Destroy(highlightimage.gameObject);
            }
            LeanTween.value(height, cellsize, 0.35f).setOnUpdate(
                (float val) =>
                {
                    // SetParent with the default setting keeps world position, so the letter
                    // leaves the panel's layout and flies freely on the canvas.
                    textobject.transform.SetParent(canvas.transform);
                    sizeDelta = new Vector2(val, val);
                    textobject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
                }).setDelay(0.1f + 0.05f * i);

            LeanTween.move(textobject, go.transform.position, 0.35f).setEaseInQuad().
                setDelay(0.1f + 0.05f * i).setOnComplete(() =>
            {
                Destroy(textobject);
                go.GetComponentInChildren<Text>().enabled = true;
                go.GetComponent<Image>().color = LevelColor;
                go.GetComponentInChildren<Text>().color = Color.white;
                LeanTween.scale(go, new Vector2(1.2f, 1.2f), 0.15f).setLoopPingPong(1).
                    setOnComplete(() =>
                    {
                        go.transform.localScale = Vector2.one;
                        if (word.isBonusWord)
                        {
                            // Coins pay only on the highest unlocked puzzle, or when
                            // currentPuzzleIndex is -1.
                            if (GameDataController.instance.highestPuzzleIndex == GameDataController.instance.currentPuzzleIndex || GameDataController.instance.currentPuzzleIndex == -1)
                            {
                                Vector3 canvasScale = ShopButton.GetComponentInParent<Canvas>().transform.localScale;
                                float wix = ShopButton.GetComponent<RectTransform>().rect.width / 2 * canvasScale.x;
                                float wiy = ShopButton.GetComponent<RectTransform>().rect.height / 2 * canvasScale.y;
                                shopposition = (ShopButton.transform.position + new Vector3(-wix, wiy));

                                Transform coin = go.transform.Find("coin");
                                if (coin != null)
                                {
                                    // The int overload excludes the maximum: a 1080-pixel-wide
                                    // screen gives 135 to 215, used to bend the coin's four-point
                                    // path toward the shop's coin spot.
                                    int rand = UnityEngine.Random.Range(Screen.width / 8, Screen.width / 5);

                                    Vector3[] path = {
                                        coin.gameObject.transform.position,
                                        new Vector3(shopposition.x-rand/2, shopposition.y+rand/2, 0),
                                        new Vector3(coin.gameObject.transform.position.x,coin.gameObject.transform.position.y-rand,0),
                                        ShopController.instance.coinposofshop.position

                                    };
                                    coin.transform.SetParent(canvas.transform);
                                    SoundManager.instance.PlaySoundFx("coinfirst");
                                    LeanTween.scale(coin.gameObject, new Vector2(0.6f, 0.6f), 0.5f);
                                    LeanTween.move(coin.gameObject, path, 0.5f).setDelay(0.02f * i).setOnComplete(() =>
                                    {
                                        SoundManager.instance.PlayIncreaseCoin(0.25f);
                                        Destroy(coin.gameObject, 0.2f);
                                        // Each coin adds and saves one credit as it lands, so the
                                        // label climbs one at a time.
                                        GameDataController.instance.credit += 1;
                                        ShopButton.GetComponentInChildren<Text>().text = GameDataController.instance.credit.ToString("N0");
                                        GameDataController.instance.SaveCredit();
                                    });
                                }
                            }
                        }
                        if (puzzleType == PuzzleType.DailyPuzzle && go.transform.Find("plane") != null)
                        {

                            StartCoroutine(DailyPuzzleController.instance.AnimatePlaneSetNext(go));
                        }
                    });
            });
        }

        // Waits long enough for the last letter to land and pulse. For 5 letters the wait is 0.45
        // + 0.5 = 0.95 s, while the last letter needs 0.1 + 0.2 + 0.35 s to fly plus 0.3 s to
        // pulse.
        float del = 0.45f + (0.1f * word.word.Length);

        yield return new WaitForSeconds(del);

        // Letters placed by this word may complete crossing words that hints had partly revealed;
        // those are marked found and revealed in turn.
        List<int> foundWords = CheckCompletedWordAfterHint();
        if (foundWords.Count > 0)
        {
            foreach (int wordindex in foundWords)
            {
                level.PuzzleWords[wordindex].isFound = true;
                GameDataController.instance.SetPuzzleState();
                if (CheckGameOver())
                {
                    GameOver();
                }
                yield return StartCoroutine(PopulateWordInPuzzleAfterHint(wordindex));
            }
        }
    }

    /// <summary>
    /// Marks the unrevealed cells of the one remaining word with an overlay named "highlight",
    /// white on dark levels and darkCellcolor otherwise, and pulses every cell of the word 0.05 s
    /// apart. Both reveal coroutines later remove the overlay by that name.
    /// </summary>
    public IEnumerator PopulateLastWordInPuzzle(WordGame.PuzzleWord word)
    {
      
        yield return new WaitForSeconds(0.25f);
        List<Image> PuzzleWordGameObjects = new List<Image>();
        if (word.isHorizontal)
        {
            for (int i = word.startColumn; i < word.word.Length + word.startColumn; i++)
            {
                PuzzleWordGameObjects.Add(GridCellObjects[word.startRow, i]);
            }
        }
        else
        {
            for (int i = word.startRow; i < word.word.Length + word.startRow; i++)
            {
                PuzzleWordGameObjects.Add(GridCellObjects[i, word.startColumn]);
            }
        }

        for (int i = 0; i < PuzzleWordGameObjects.Count; i++)
        {
            GameObject go = PuzzleWordGameObjects[i].gameObject;
            if (!PuzzleWordGameObjects[i].gameObject.GetComponentInChildren<Text>().enabled)
            {
                Image cellHighlight = Instantiate(highlightImage);
                if (isDarkLevel())
                {
                    cellHighlight.color = Color.white;
                }
                else
                {
                    cellHighlight.color = darkCellcolor;
                }
                cellHighlight.name = "highlight";
                cellHighlight.transform.SetParent(PuzzleWordGameObjects[i].transform, false);
            }
            LeanTween.scale(go, new Vector2(1.2f, 1.2f), 0.15f).setLoopPingPong(1).
                setOnComplete(() =>
                {
                    go.transform.localScale = Vector2.one;
                });
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Reveal used when a word is completed by hints or crossings: there are no flying letters.
    /// Each cell, one frame apart, is shown in LevelColor with white text, loses its highlight and
    /// pulses. Bonus coins and daily planes are handled in the pulse's completion callback, as in
    /// PopulateWordInPuzzle.
    /// </summary>
    public IEnumerator PopulateWordInPuzzleAfterHint(int index)
    {
        Vector3 shopposition = Vector3.zero;
        WordGame.PuzzleWord word = level.PuzzleWords[index];

        yield return new WaitForSeconds(0.25f);
        List<GameObject> PuzzleWordGameObjects = new List<GameObject>();
        if (word.isHorizontal)
        {
            for (int i = word.startColumn; i < word.word.Length + word.startColumn; i++)
            {
                PuzzleWordGameObjects.Add(GridCellObjects[word.startRow, i].gameObject);
            }
        }
        else
        {
            for (int i = word.startRow; i < word.word.Length + word.startRow; i++)
            {
                PuzzleWordGameObjects.Add(GridCellObjects[i, word.startColumn].gameObject);
            }
        }
        // The shop offset is computed only for a bonus word on the highest puzzle; otherwise
        // shopposition stays at zero.
        if (word.isBonusWord && GameDataController.instance.highestPuzzleIndex == GameDataController.instance.currentPuzzleIndex)
        {
            Vector3 canvasScale = ShopButton.GetComponentInParent<Canvas>().transform.localScale;
            float wi = ShopButton.GetComponent<RectTransform>().rect.width / 2 * canvasScale.x;
            shopposition = (ShopButton.transform.position - new Vector3(-wi, wi));
        }
        SoundManager.instance.PlayWordsGoToPuzzle();
        for (int i = 0; i < PuzzleWordGameObjects.Count; i++)
        {
            yield return null;

            GameObject go = PuzzleWordGameObjects[i];
            go.GetComponentInChildren<Text>().enabled = true;
            go.GetComponent<Image>().color = LevelColor;
            go.GetComponentInChildren<Text>().color = Color.white;
           
         
                Transform highlightimage = go.transform.Find("highlight");
            if (highlightimage != null)
            {
                highlightimage.SetParent(null);
                Destroy(highlightimage.gameObject);
            }
                LeanTween.scale(go, new Vector2(1.2f, 1.2f), 0.15f).setLoopPingPong(1).
                setOnComplete(() =>
                {
                    go.transform.localScale = Vector2.one;
                    if (word.isBonusWord)
                    {
                        if (GameDataController.instance.highestPuzzleIndex == GameDataController.instance.currentPuzzleIndex || GameDataController.instance.currentPuzzleIndex == -1)
                        {
                            Transform coin = go.transform.Find("coin");
                            if (coin != null)
                            {
                                int rand = UnityEngine.Random.Range(Screen.width / 8, Screen.width / 5);
                                Vector3[] path = {
                                    coin.gameObject.transform.position,
                                        new Vector3(shopposition.x-rand/2, shopposition.y-rand/2,0),
                                        new Vector3(coin.gameObject.transform.position.x,coin.gameObject.transform.position.y-rand,0),
                                        ShopController.instance.coinposofshop.position

                                };
                              
                                coin.transform.SetParent(canvas.transform);
                                LeanTween.move(coin.gameObject, path, 0.5f).setDelay(0.02f * i).setOnComplete(() =>
                                {
                                    Destroy(coin.gameObject, 0.2f);
                                    GameDataController.instance.credit++;

                                    GameDataController.instance.SaveCredit();
                                    ShopButton.GetComponentInChildren<Text>().text = GameDataController.instance.credit.ToString("N0");

                                });
                            }
                        }
                    }
                    if (puzzleType == PuzzleType.DailyPuzzle && go.transform.Find("plane") != null)
                    {
                        StartCoroutine(DailyPuzzleController.instance.AnimatePlaneSetNext(go));
                    }
                });
        }
    }

    /// <summary>
    /// Finish payout for extra words. One coin per word flies from the word bag to the shop, 0.05 s
    /// apart, while the bag label counts down. For 3 words the label shows 2, 1 and 0, then is
    /// cleared. Each landing adds and saves one credit. rand is drawn once, so all coins follow the
    /// same curve.
    /// </summary>
    public IEnumerator UpdateCreditWithFoundWords()
    {
        Vector3 WordbagButtonposition = Vector3.zero;
        Vector3 canvasScale = ShopButton.GetComponentInParent<Canvas>().transform.localScale;
        float wi = WordBagButton.GetComponent<RectTransform>().rect.width / 2 * canvasScale.x;
        WordbagButtonposition = ((Vector2)WordBagButton.transform.position + new Vector2(wi, wi));
        wi = ShopButton.GetComponent<RectTransform>().rect.width / 2 * canvasScale.x;
        float wix = ShopButton.GetComponent<RectTransform>().rect.width / 2 * canvasScale.x;
        float wiy = ShopButton.GetComponent<RectTransform>().rect.height / 2 * canvasScale.y;
        Vector2 shopposition = (ShopButton.transform.position + new Vector3(-wix, wiy));
        int count = foundExtraWords.Count;

        int rand = UnityEngine.Random.Range(Screen.width / 8, Screen.width / 5);
        SoundManager.instance.PlaySoundFx("coinfirst");
        for (int i = 0; i < foundExtraWords.Count; i++)
        {
            Image coin = Instantiate(CoinImageWidth, WordbagButtonposition, Quaternion.identity);
            coin.transform.position = WordbagButtonposition;
            coin.transform.SetParent(canvas.transform);
            coin.transform.localScale = Vector2.one;
            Vector3[] path = {
                        coin.gameObject.transform.position,
                        new Vector3(shopposition.x+rand/2, shopposition.y+rand/2,0),
                        new Vector3(coin.gameObject.transform.position.x+rand,coin.gameObject.transform.position.y+rand,0),
                        ShopController.instance.coinposofshop.position
                        };
            LeanTween.move(coin.gameObject, path, 0.5f).setEaseInQuad().setOnComplete(() =>
            {
                SoundManager.instance.PlayIncreaseCoin(0.5f);
                Destroy(coin.gameObject, 0.1f);
                SoundManager.instance.PlayIncreaseCoin(0.35f);
                GameDataController.instance.credit += 1;
                GameDataController.instance.SaveCredit();
                ShopButton.GetComponentInChildren<Text>().text = GameDataController.instance.credit.ToString("N0");
            });
            yield return new WaitForSeconds(0.05f);
            Text t = WordBagButton.GetComponentInChildren<Text>();
            t.text = (--count).ToString();
        }
        WordBagButton.GetComponentInChildren<Text>().text = string.Empty;


    }

    /// <summary>
    /// Feedback for re-tracing an already found word. Each cell's brightness flashes from its
    /// current HSV value to 1 and back, and the cell shakes along the word's direction. The shake
    /// goes x0 to x0 - 10, then ping-pongs to x0 + 10 and back, then moves +10 to return to x0.
    /// Each step's target is taken from the position when its callback runs.
    /// </summary>
    public IEnumerator PopulateFoundWordInPuzzle(int index)
    {
        CollectedStringPanel.transform.localScale = Vector2.one;
        LeanTween.scale(CollectedStringPanel.gameObject, new Vector2(1.2f, 1.2f), 0.1f).setEaseOutQuart().
            setLoopPingPong(1).
            setOnComplete(() =>
            {
                CollectedStringPanel.transform.localScale = Vector2.one;
                CollectedStringPanel.gameObject.SetActive(false);
            });
        WordGame.PuzzleWord word = level.PuzzleWords[index];

        yield return new WaitForSeconds(0.25f);
        float H, S, V;
        Color color = GridCellObjects[word.startRow, word.startColumn].color;
        Color.RGBToHSV(color, out H, out S, out V);
        if (word.isHorizontal)
        {

            for (int i = word.startColumn; i < word.word.Length + word.startColumn; i++)
            {
                Image go = GridCellObjects[word.startRow, i];

                LeanTween.value(V, 1, 0.1f).setEaseOutExpo().
                        setLoopPingPong(1).
                        setOnUpdate(
                        (float value) =>
                        {
                        go.color = Color.HSVToRGB(H, S, value);
                        });
                LeanTween.moveLocalX(go.gameObject, go.transform.localPosition.x - 10, 0.035f).setOnComplete(() =>
                {
                    LeanTween.moveLocalX(go.gameObject, go.transform.localPosition.x + 20, 0.035f).setLoopPingPong(1).setOnComplete(() =>
                    {
                        LeanTween.moveLocalX(go.gameObject, go.transform.localPosition.x + 10, 0.035f);
                    });
                });
            }
        }
        else
        {

            for (int i = word.startRow; i < word.word.Length + word.startRow; i++)
            {
                Image go = GridCellObjects[i, word.startColumn];

                LeanTween.value(V, 1, 0.15f).setEaseOutExpo().
                    setLoopPingPong(1).
                    setOnUpdate(
                        (float value) =>
                        {
                            go.color = Color.HSVToRGB(H, S, value);
                        });
                LeanTween.moveLocalY(go.gameObject, go.transform.localPosition.y - 10, 0.035f).setOnComplete(() =>
                {
                    LeanTween.moveLocalY(go.gameObject, go.transform.localPosition.y + 20, 0.035f).setLoopPingPong(1).setOnComplete(() =>
                    {
                        LeanTween.moveLocalY(go.gameObject, go.transform.localPosition.y + 10, 0.035f);
                    });
                });
            }
        }
    }

    /// <summary>
    /// Feedback for an extra word already in the bag: the collected string pulses and hides, and
    /// the word bag pulses. No credit or state changes.
    /// </summary>
    public IEnumerator PopulateFoundWordExtraWord()
    {
        CollectedStringPanel.transform.localScale = Vector2.one;
        LeanTween.scale(CollectedStringPanel.gameObject, new Vector2(1.2f, 1.2f), 0.1f).setEaseOutQuart().
            setLoopPingPong(1).
            setOnComplete(() =>
            {
                CollectedStringPanel.transform.localScale = Vector2.one;
                CollectedStringPanel.gameObject.SetActive(false);
            });


        LeanTween.scale(WordBagButton.gameObject, new Vector2(1.2f, 1.2f), 0.35f).setEaseInBack().
                    setLoopPingPong(1).
                    setOnComplete(() =>
                    {
                        WordBagButton.transform.localScale = Vector2.one;
                    });

        yield return null;
    }

    /// <summary>
    /// Flies each letter of a new extra word from the collected-string panel to a point offset from
    /// the word bag, shrinking toward wi - 100. With a 300-wide bag at canvas scale 1, wi is 150,
    /// so letters end at size 50. After 0.4 s the bag label shows the count, which already includes
    /// this word because LookUpWordInPuzzle adds it before starting here.
    /// </summary>
    public IEnumerator PopulateWordExtraWord(string word)
    {
        Vector3 WordbagButtonposition = Vector3.zero;
        Vector3 canvasScale = ShopButton.GetComponentInParent<Canvas>().transform.localScale;
        float wi = WordBagButton.GetComponent<RectTransform>().rect.width / 2 * canvasScale.x;
        WordbagButtonposition = ((Vector2)WordBagButton.transform.position + new Vector2(wi, wi));
       
        CollectedStringPanel.transform.localScale = Vector2.one;
        LeanTween.scale(CollectedStringPanel.gameObject, new Vector2(1.2f, 1.2f), 0.1f).setEaseOutQuart().
            setLoopPingPong(1).
            setOnComplete(() =>
            {
                CollectedStringPanel.transform.localScale = Vector2.one;
                CollectedStringPanel.gameObject.SetActive(false);
            });

        yield return new WaitForSeconds(0.25f);

        for (int i = 0; i < word.Length; i++)
        {
            GameObject textobject = Instantiate(AnimateletterPrefab.gameObject);
            textobject.GetComponent<Text>().text = word[i].ToString();
            textobject.transform.SetParent(CollectedStringObjectsPanel.transform, false);
            float height = textobject.GetComponent<RectTransform>().rect.height;
            float cellsize = wi-100;
            Vector2 sizeDelta = textobject.GetComponent<RectTransform>().sizeDelta;


            LeanTween.value(height, cellsize, 0.35f).setOnUpdate(
                (float val) =>
                {
                    textobject.transform.SetParent(canvas.transform);
                    sizeDelta = new Vector2(val, val);
                    textobject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
                });

            LeanTween.move(textobject, WordbagButtonposition, 0.35f).setEaseInQuad().
                setOnComplete(() =>
                {
                    Destroy(textobject);

                });
        }

        yield return new WaitForSeconds(0.4f);
        WordBagButton.GetComponentInChildren<Text>().text = foundExtraWords.Count.ToString();

        LeanTween.scale(WordBagButton.gameObject, new Vector2(1.2f, 1.2f), 0.35f).setEaseInBack().
            setLoopPingPong(1);

        yield return null;
    }



    /// <summary>
    /// Wrong-word feedback. A collected string longer than one letter shakes by -15, +30 and back,
    /// then +15, ending where it started, and then hides; a single letter just hides.
    /// </summary>
    public IEnumerator PopulateNoWord()
    {
        if (TraceManager.instance.CollectedString.Length > 1)
        {
            var go = CollectedStringPanel.gameObject;
            LeanTween.moveLocalX(go, go.transform.localPosition.x - 15, 0.035f).setOnComplete(() =>
            {
                LeanTween.moveLocalX(go, go.transform.localPosition.x + 30, 0.035f).setLoopPingPong(1).setOnComplete(() =>
                {
                    LeanTween.moveLocalX(go, go.transform.localPosition.x + 15, 0.035f).setOnComplete(()=> go.SetActive(false));
                });
            });
        }
        else
        {
            CollectedStringPanel.gameObject.SetActive(false);
        }

        yield return null;
    }

    /// <summary>
    /// Feedback when the player cannot afford a hint: a "nocoin" sound and one pulse of the shop
    /// button. Nothing is charged.
    /// </summary>
    public IEnumerator PopulateNoHint()
    {
       
        SoundManager.instance.PlaySoundFx("nocoin");
        ShopButton.transform.localScale = Vector2.one;
        LeanTween.scale(ShopButton.gameObject, new Vector2(1.2f, 1.2f), 0.2f).setLoopPingPong(1).
            setOnComplete(() =>
            {
                ShopButton.gameObject.transform.localScale = Vector2.one;
            });
        yield return null;
    }

    /// <summary>
    /// Single-cell hint: reveals one random unrevealed cell of an unfound word. No Distinct is
    /// applied, so a cell where two unfound words cross is listed twice and is twice as likely to
    /// be picked. The pick is saved at once; then completed words are revealed, and the cost is
    /// charged last.
    /// </summary>
    public IEnumerator PopulateHint()
    {
        RandomHintController.instance.RandomHintButton.enabled = false;
        List<Image> randomCells = new List<Image>();

        foreach (WordGame.PuzzleWord word in level.PuzzleWords)
        {
            if (!word.isFound)
            {
                if (word.isHorizontal)
                {
                    for (int i = word.startColumn; i < word.word.Length + word.startColumn; i++)
                    {
                        if (!GridCellObjects[word.startRow, i].gameObject.GetComponentInChildren<Text>().enabled)
                        {
                            randomCells.Add(GridCellObjects[word.startRow, i]);
                        }
                    }
                }
                else
                {
                    for (int i = word.startRow; i < word.word.Length + word.startRow; i++)
                    {
                        if (!GridCellObjects[i, word.startColumn].gameObject.GetComponentInChildren<Text>().enabled)
                        {
                            randomCells.Add(GridCellObjects[i, word.startColumn]);
                        }
                    }
                }
            }
        }
        yield return null;
        if (randomCells.Count > 0)
        {
            SoundManager.instance.PlaySoundFx("hintletterappear");
       
            // The upper bound is exclusive, so every listed cell can be picked.
            Image hintCell = randomCells[UnityEngine.Random.Range(0, randomCells.Count)];
            hintCell.transform.localScale = Vector2.one;
            GameDataController.instance.HintWordIndexes.Add(hintCell.GetComponent<GridCellController>().wordIndex);
            GameDataController.instance.HintWordCharcterIndexes.Add(hintCell.GetComponent<GridCellController>().charIndex);
            GameDataController.instance.SetPuzzleState();
            hintCell.transform.localScale = Vector2.one;
            LeanTween.scale(hintCell.gameObject, new Vector2(1.2f, 1.2f), 0.1f).setLoopPingPong(1).
                setOnComplete(() =>
                {
                    hintCell.transform.localScale = Vector2.one;
                }
                );
            hintCell.gameObject.GetComponentInChildren<Text>().enabled = true;

            Transform coin = hintCell.transform.Find("coin");
            if (coin != null)
            {
                coin.SetParent(null);
                Destroy(coin.gameObject);
            }
            Transform plane = hintCell.transform.Find("plane");
            if (plane != null)
            {
                plane.SetParent(null);
                Destroy(plane.gameObject);
                // Unlike the multi and pick-up hints, the next plane is started straight away
                // rather than after the completion pass.
                StartCoroutine(DailyPuzzleController.instance.SetNextPlane());


            }
            if (isDarkLevel())
            {
                hintCell.gameObject.GetComponentInChildren<Text>().color = Color.white;

            }
            else
            {
                hintCell.gameObject.GetComponentInChildren<Text>().color = Color.black;
            }
            List<int> foundWords = CheckCompletedWordAfterHint();
            if (foundWords.Count > 0)
            {
                foreach (int index in foundWords)
                {
                    level.PuzzleWords[index].isFound = true;
                    GameDataController.instance.SetPuzzleState();
                    if (CheckGameOver())
                    {
                        GameOver();
                    }
                    yield return StartCoroutine(PopulateWordInPuzzleAfterHint(index));
                }
            }
            yield return StartCoroutine(setCurrentCreditForHint());
        }
        RandomHintController.instance.RandomHintButton.enabled = true;
        FirebaseAnalytics.LogEvent("ce_booster_hint_click");
    }

    /// <summary>
    /// Returns the indexes of unfound words whose cells are all revealed, without marking them;
    /// callers set isFound themselves. With no such word the list is empty.
    /// </summary>
    public List<int> CheckCompletedWordAfterHint()
    {
        List<int> foundWord = new List<int>();
        foreach (WordGame.PuzzleWord word in level.PuzzleWords)
        {
            if (!word.isFound)
            {
                if (word.isHorizontal)
                {
                    bool isAllCharFound = true;
                    for (int i = word.startColumn; i < word.word.Length + word.startColumn; i++)
                    {
                        if (!GridCellObjects[word.startRow, i].gameObject.GetComponentInChildren<Text>().enabled)
                        {
                            isAllCharFound = false;
                            break;
                        }
                    }
                    if (isAllCharFound)
                    {
                        foundWord.Add(level.PuzzleWords.IndexOf(word));
                    }
                }
                else
                {
                    bool isAllCharFound = true;
                    for (int i = word.startRow; i < word.word.Length + word.startRow; i++)
                    {
                        if (!GridCellObjects[i, word.startColumn].gameObject.GetComponentInChildren<Text>().enabled)
                        {
                            isAllCharFound = false;
                            break;
                        }
                    }
                    if (isAllCharFound)
                    {
                        foundWord.Add(level.PuzzleWords.IndexOf(word));
                    }
                }
            }
        }
        return foundWord;
    }

    /// <summary>
    /// Deducts RandomHintCost at once, then counts the shop label down from the old to the new
    /// credit over 0.5 s, rounding up. For example, 120 with a cost of 25 shows 120 down to 95,
    /// then the exact value, and the credit is saved.
    /// </summary>
    public IEnumerator setCurrentCreditForHint()
    {
        int uiCredit = GameDataController.instance.credit;
        GameDataController.instance.credit -= RemoteConfigController.RandomHintCost;
        int currentCredit = GameDataController.instance.credit;
        yield return null;
        ShopButton.GetComponentInChildren<Image>().gameObject.transform.localScale = Vector2.one;

        LeanTween.value(uiCredit, currentCredit, 0.5f).setOnUpdate((float val) =>
        {
            ShopButton.GetComponentInChildren<Text>().text = Mathf.CeilToInt(val).ToString("N0");
        }).setOnComplete(() =>
        {
            ShopButton.GetComponentInChildren<Text>().text = GameDataController.instance.credit.ToString("N0");

        });
        GameDataController.instance.SaveCredit();
    }

    /// <summary>
    /// Stores the screen's ratio to 1080x1920 in x and y. The drag threshold is raised to at least
    /// dpi / 10: at 480 dpi it becomes at least 48 pixels. Multi-touch is turned off.
    /// </summary>
    public void setResolution1()
    {

        x = Screen.width / 1080.0f;
        y = Screen.height / 1920.0f;
        int pixelDragSence = UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold;
        UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold = Mathf.Max(pixelDragSence, (int)(Screen.dpi / 10f));
        UnityEngine.Input.multiTouchEnabled = false;
    }

    /// <summary>
    /// The first call records whether ads are removed and lays out the panels. Later calls lay them
    /// out again only when isAdsRemoved(1) has changed since the last layout.
    /// </summary>
    public void SetGameResolution()
    {
        Debug.Log("SetGameResolution");
        if (!AdsController.instance.firstbannerQuery)
        {
            Debug.Log("firstbannerQuery");
            AdsController.instance.firstbannerQuery = true;
            AdsController.instance.prebannerQuery = GameDataController.instance.isAdsRemoved(1);
            SetGameLayoutForBanner();
        }

        if (AdsController.instance.prebannerQuery != GameDataController.instance.isAdsRemoved(1))
        {
            Debug.Log("farkli");
            AdsController.instance.prebannerQuery = GameDataController.instance.isAdsRemoved(1);
            SetGameLayoutForBanner();
        }
    }
    /// <summary>
    /// Raises the bottom anchor of the screen panels by the share of screen height the banner
    /// needs. A known iOS banner height is divided by Screen.height; otherwise bannerheight in dp
    /// is divided by the screen height in dp. Example: 1920 pixels at 480 dpi is 640 dp, so a 50 dp
    /// banner gives 0.078, or 0.117 with the notch factor of 1.5. Removed ads force 0.
    /// </summary>
    void SetGameLayoutForBanner()
    {
        int dpHeight = PixelToDP1(Screen.height, true);
        float anchorminy = 0f;
        if (AdsController.instance.bannerheightForios > 0)
        {
            Debug.Log("banner height  geldi" + AdsController.instance.bannerheightForios);
            if (AdsController.instance.hasDeviceNotch)
            {
                anchorminy = (AdsController.instance.bannerheightForios * 1.5f) / Screen.height;
            }
            else
            {
                anchorminy = AdsController.instance.bannerheightForios / Screen.height;
            }
        }
        else
        {

            if (AdsController.instance.hasDeviceNotch)
            {
                anchorminy = (AdsController.instance.bannerheight * 1.5f) / dpHeight;
            }
            else
            {
                anchorminy = (float)AdsController.instance.bannerheight / dpHeight;

            }
        }


        if (GameDataController.instance.isAdsRemoved(1))
        {
            anchorminy = 0;
        }
        Debug.Log("anchorminy " + anchorminy);
        gameplaypanel.anchorMin = new Vector2(0f, anchorminy);
        gameplaypanel.offsetMin = new Vector2(0, 0);

        welcomepanel.anchorMin = new Vector2(0f, anchorminy);
        welcomepanel.offsetMin = new Vector2(0, 0);

        settingandshoppanel.anchorMin = new Vector2(0f, anchorminy);
        settingandshoppanel.offsetMin = new Vector2(0, 0);

        tutulinespanel.anchorMin = new Vector2(0f, anchorminy);

    }

    /// <summary>
    /// Converts pixels to density-independent points at 160 per inch, rounding down: 1920 pixels at
    /// 480 dpi gives 640.
    /// </summary>
    int PixelToDP1(int pixel, bool isHeight = true)
    {
        return Mathf.FloorToInt((pixel * 160) / Screen.dpi);
    }

    /// <summary>
    /// Next-button handler. It moves on to the puzzle already selected by
    /// IncreaseCurrentPuzzleIndex at the end of OpenFinishLevel. A negative result from
    /// checkIsLevelFinishedForNext returns the player to the level panel instead: -1 opens the last
    /// puzzle's level, any other negative value the current puzzle's. Otherwise it reloads the HUD
    /// and board as InitializeLevel does, without reading saved state.
    /// </summary>
    internal void Next()
    {
        SoundManager.instance.PlayButtonClick();
        DisableGamePlayButtons(true);
        if (GameDataController.instance.highestPuzzleIndex == 1)
        {
            FindObjectOfType<GameManager>().OpenSecondLevelInformPanel();
        }
        if (!GameDataController.instance.isAdsRemoved(2))
            AdsController.instance.ShowInterstitialAds();

        // Cleared before the early return too, so the next puzzle starts with an empty word bag
        // either way.
        foundExtraWords = new List<string>();
        int control = GameDataController.instance.checkIsLevelFinishedForNext();
        if (control < 0)
        {
            if (control == -1)
            {
                GameDataController.instance.willOpenSubLevel = GameDataController.instance.puzzleList[GameDataController.instance.puzzleList.Count - 1].puzzleLevel;
                GameManager.instance.OpenMainLevelPanel();

                StartCoroutine(clearGrid());
            }
            else
            {
                GameDataController.instance.willOpenSubLevel = GameDataController.instance.puzzleList[GameDataController.instance.currentPuzzleIndex].puzzleLevel;
                GameManager.instance.OpenMainLevelPanel();

                StartCoroutine(clearGrid());
            }



            return;
        }


        level = GameDataController.instance.getCurrentPuzzle();
        SoundManager.instance.PlayGamePlayBG();
        StartCoroutine(SetBackgroundImage());
        SetGameResolution();
        setWordBagButton();
        if (!GameDataController.instance.isAdsRemoved(1))
            AdsController.instance.ShowAdmobBanner();
        ShopButton.GetComponentInChildren<Text>().text = GameDataController.instance.credit.ToString("N0");
        WordBagButton.GetComponentInChildren<Text>().text = string.Empty;
        LevelNameText.text = level.puzzleName;
        CloseFinishLevel();
        StartCoroutine(ShowButtons());

        InitializeBoard();
        UILetterController.instance.InitLettersForGame();
        ShowControlsPanel();
        if (GameDataController.instance.isFirstTimeDictionaryInformPnael())
        {
            DictionaryTutorial.instance.OpenDictionaryPanelInGame();
        }
        GameManager.instance.backButtonDisabled = false;
        SettingsButton.enabled = true;
        ShopButton.enabled = true;

        if (GameDataController.instance.isTimeToShowNoAdsPanel())
        {
            ShopController.instance.OpenDontLikeAdsPanel();
        }
    }

    /// <summary>
    /// Debug path that marks every word found and finishes the puzzle.
    /// </summary>
    public void GameoverDebug()
    {

        StartCoroutine(LookUpWordInPuzzleDebug());

    }

    /// <summary>
    /// Checks credit against RandomHintCost before starting the hint, so setCurrentCreditForHint
    /// never charges more than the player has.
    /// </summary>
    public void ShowHint()
    {
        if (GameDataController.instance.credit >= RemoteConfigController.RandomHintCost)
        {
            StartCoroutine(PopulateHint());
        }
        else
        {
            StartCoroutine("PopulateNoHint");
        }
    }

    /// <summary>
    /// Marks and reveals every word 1 s apart, then calls GameOver. Words are not added to
    /// foundPuzzleWordIndexes here.
    /// </summary>
    public IEnumerator LookUpWordInPuzzleDebug()
    {
        foreach (WordGame.PuzzleWord word in level.PuzzleWords)
        {

            word.isFound = true;
            int index = level.PuzzleWords.IndexOf(word);
            StartCoroutine(PopulateWordInPuzzle(index));
            yield return new WaitForSeconds(1.0f);
        }
        GameOver();
    }

    /// <summary>
    /// Matches the traced string exactly against the puzzle words. A repeat shakes the word; a new
    /// word is recorded, saved and animated, and the pending last-word watcher is restarted.
    /// GameOver runs at once, while the reveal is still in flight; OpenFinishLevel waits 1.5 s
    /// before clearing the grid. Unmatched strings that are dictionary keys become extra words, and
    /// anything else counts as wrong.
    /// </summary>
    public void LookUpWordInPuzzle(string collectedString)
    {
        foreach (WordGame.PuzzleWord word in level.PuzzleWords)
        {

            if (collectedString == word.word)
            {
                if (word.isFound)
                {
                    SoundManager.instance.CorrectWordButFound();
                    StartCoroutine(PopulateFoundWordInPuzzle(level.PuzzleWords.IndexOf(word)));
                }
                else
                {
                    SoundManager.instance.CorrectWord();
                    word.isFound = true;
                    int index = level.PuzzleWords.IndexOf(word);
                    GameDataController.instance.foundPuzzleWordIndexes.Add(index);
                    GameDataController.instance.SetPuzzleState();
                    // Stops any earlier watcher so only one last-word countdown runs.
                    if (co != null)
                        StopCoroutine(co);
                    co = StartCoroutine(CheckLastWord());
                    StartCoroutine(DecideCelebrate(word));
                    StartCoroutine(PopulateWordInPuzzle(index));
                    WatchButtonController.instance.ResetTresholdValuesForHighlightHintButton();
                    if (CheckGameOver())
                    {
                        if (co != null)
                            StopCoroutine(co);
                        GameOver();
                    }
                }

                // Only the first match is handled; returning here skips the extra-word branch.
                return;
            }
        }
        if (DictionaryController.instance.tdkdictionary.ContainsKey(collectedString))
        {
            if (foundExtraWords.Contains(collectedString))
            {
                StartCoroutine(PopulateFoundWordExtraWord());
            }
            else
            {
                WatchButtonController.instance.ResetTresholdValuesForHighlightHintButton();
                if (GameDataController.instance.isFirstTimeExtraWord())
                {
                    GameManager.instance.OpenExtraWordInformPanel();
                    WordBagButton.gameObject.SetActive(true);
                }
                foundExtraWords.Add(collectedString);
                // The dictionary button appears on the first extra word only if no puzzle word has
                // been found yet; otherwise DecideCelebrate has already shown it.
                if (foundExtraWords.Count == 1)
                {
                    if (instance.level.PuzzleWords.Sum(p => p.isFound ? 1 : 0) == 0)
                    {
                        DictionaryController.instance.ShowDictionaryButton();
                    }
                }
                StartCoroutine(PopulateWordExtraWord(collectedString));
                GameDataController.instance.SetPuzzleState();
            }
        }
        else
        {
            // Only strings that match no puzzle word and no dictionary key count against the
            // wrong-word threshold.
            WatchButtonController.instance.DecreaseNumberOfWrongWord();
            SoundManager.instance.WrongWord();
            StartCoroutine("PopulateNoWord");
        }
    }

    /// <summary>
    /// When exactly one index is missing from foundPuzzleWordIndexes, waits 3 s and highlights the
    /// first missing word. Example: 6 words with 5 recorded highlights the remaining one. The
    /// highlight is skipped while highestPuzzleIndex is 1 or less. A newer find stops this through
    /// co.
    /// </summary>
    public IEnumerator CheckLastWord()
    {
        int foundword = -1;
        if (GameDataController.instance.foundPuzzleWordIndexes.Count == level.PuzzleWords.Count - 1)
        {
            yield return new WaitForSeconds(3.0f);
            for (int i = 0; i < level.PuzzleWords.Count; i++)
            {
                yield return null;
                if (!GameDataController.instance.foundPuzzleWordIndexes.Contains(i))
                {
                    foundword = i;
                    break;
                }
            }
        }

        if (foundword != -1 && GameDataController.instance.highestPuzzleIndex >1)
        {
            co = StartCoroutine(PopulateLastWordInPuzzle(level.PuzzleWords[foundword]));
        }
    }


    /// <summary>
    /// Despite its name, passing true enables the buttons, the dictionary button and letter
    /// raycasts and clears backButtonDisabled; passing false turns them all off. Initialize methods
    /// pass true and GameOver passes false.
    /// </summary>
    void DisableGamePlayButtons(bool disable)
    {
        BackButton.enabled = disable;
        LevelButton.enabled = disable;
        SettingsButton.enabled = disable;
        ShuffleButton.enabled = disable;
        WordBagButton.enabled = disable;
        ShopButton.enabled = disable;

        DictionaryController.instance.dictionarybutton.GetComponent<Button>().enabled = disable;
        
        LetterContainerCanvasGroup.blocksRaycasts = disable;
        GameManager.instance.backButtonDisabled = !disable;

    }
    /// <summary>
    /// Locks the controls, then ends the puzzle. Both branches clear the saved progress so a
    /// finished puzzle is not resumed; the daily puzzle is marked solved and its gift panel opens,
    /// while a regular puzzle reports completion and runs OpenFinishLevel.
    /// </summary>
    public void GameOver()
    {
        DisableGamePlayButtons(false);
        if (puzzleType == PuzzleType.DailyPuzzle)
        {
            FirebaseAnalytics.LogEvent("ce_daily_puzzle_finish");
            StartCoroutine(DailyPuzzleFinishController.instance.OpenDailyGiftFinishPanelAfterFinish());
            GameDataController.instance.ResetPuzzleState();
            DailyPuzzleFinishController.instance.SetDailyPuzzleState(DailyPuzzleFinishController.DailyPuzzleState.Solved);
        }
        else if (puzzleType == PuzzleType.RegularPuzzle)
        {

            AnalyticsEvent.LevelComplete(GameDataController.instance.currentPuzzleIndex + 1);
            GameDataController.instance.ResetPuzzleState();
            StartCoroutine(OpenFinishLevel());
        }


    }
    /// <summary>
    /// Adds the current puzzle's score, or the last puzzle's when currentPuzzleIndex is negative.
    /// The label counts up over 1 s, and the new total is stored and saved only after that second.
    /// </summary>
    IEnumerator UpdateScore()
    {
        int score = 0;
        if (GameDataController.instance.currentPuzzleIndex < 0)
        {
            score = GameDataController.instance.puzzleList[GameDataController.instance.puzzleList.Count - 1].score();
        }
        else
        {
            score = GameDataController.instance.puzzleList[GameDataController.instance.currentPuzzleIndex].score();
        }
        int fromscore = GameDataController.instance.score;
        int toscore = fromscore + score;
        SoundManager.instance.PlayIncreasePoint(1.0f);
        LeanTween.value(fromscore, toscore, 1f).setOnUpdate(
                    (float val) =>
                    {
                        ScoreText.text = val.ToString("N0");
                    });


        yield return new WaitForSeconds(1f);

        GameDataController.instance.score = toscore;
        GameDataController.instance.SaveScore();
    }

    /// <summary>
    /// Finish sequence. It reads the level-finished result before any wait, hides the HUD, and
    /// animates the grid away and the finish panel in. Score and extra-word coins are paid only on
    /// the highest puzzle or when currentPuzzleIndex is -1, so replays earn nothing. A negative
    /// result on the highest puzzle shows the section-complete panel with collect buttons;
    /// otherwise the next button pulses. Last, it reports the score and advances
    /// currentPuzzleIndex, which Next relies on.
    /// </summary>
    public IEnumerator OpenFinishLevel()
    {
        GameManager.instance.ActiveScreen = GameManager.Screens.LevelFinishPanel;
        extraWordPanel.transform.localScale = Vector2.zero;
        int control = GameDataController.instance.checkIsLevelFinished();
        yield return new WaitForSeconds(1.5f);

        SoundManager.instance.PlaySoundFx("finishpuzzle");
        StartCoroutine(HideButtons());
        // On a replay the word bag hides here, since no coins will fly from it.
        if (GameDataController.instance.getPuzzleIndex(level) != GameDataController.instance.highestPuzzleIndex && GameDataController.instance.currentPuzzleIndex != -1)
        {
            HideButton(WordBagButton.gameObject);
        }
        DictionaryController.instance.HideDictionaryButton();
        HideControlsPanel();

        yield return StartCoroutine(clearGridAnimate());
        StartCoroutine(clearGrid());

        FinishLevelPanelLevelText.gameObject.SetActive(true);
        FinishLevelPanelUpplerlevel.gameObject.SetActive(true);
        FinishLevelEpisodeText.gameObject.SetActive(true);
        FinishLevelPanelUpplerlevel.text = level.puzzleUpperDisplay;
        FinishLevelPanelLevelText.text = level.puzzleName;
        FinishLevelPanel.SetActive(true);
        cityFinishCollectButton.gameObject.SetActive(false);
        cityFinishWatch2XButton.gameObject.SetActive(false);
        SoundManager.instance.PlaySoundFx("shuffleorposcard", 0.25f);

        LeanTween.value(0, 1f, 0.4f).setDelay(0.5f).setOnUpdate(
            (float val) =>
            {
                FinishLevelPanel.gameObject.transform.localScale = new Vector2(val, val);
            }).setEaseOutBack().setOnComplete(() =>
            {
                FinishLevelPanel.transform.localScale = Vector2.one;
            });

        yield return new WaitForSeconds(1.0f);
        yield return new WaitForSeconds(0.5f);
        if (GameDataController.instance.getPuzzleIndex(level) == GameDataController.instance.highestPuzzleIndex || GameDataController.instance.currentPuzzleIndex == -1)
        {
            yield return StartCoroutine(UpdateScore());
            if (foundExtraWords.Count > 0)
            {
                yield return new WaitForSeconds(0.25f);
                yield return StartCoroutine(UpdateCreditWithFoundWords());
                yield return new WaitForSeconds(0.25f);
            }
        }
        if (control < 0 && GameDataController.instance.getPuzzleIndex(level) == GameDataController.instance.highestPuzzleIndex)
        {

            yield return new WaitForSeconds(0.5f);
            cityFinishInfoPanel.transform.localScale = new Vector2(0, 1);
            cityFinishInfoPanel.SetActive(true);
            LeanTween.scaleX(cityFinishInfoPanel, 1, 0.5f).setOnComplete(() =>
            {
                cityFinishInfoPanel.transform.localScale = Vector2.one;
            }).setEaseInBack();
            // Drops the last two characters of the name: "ABC 1" becomes "ABC".
            string levelname = level.puzzleName.Substring(0, level.puzzleName.Length - 2);
            cityFinishInfoPanel.GetComponentInChildren<Text>().text = levelname + " BÖLÜMÜNÜ BİTİRDİN!";
            FinishLevelPanelLevelText.text = level.puzzleUpperDisplay;
            FinishLevelPanelUpplerlevel.gameObject.SetActive(false);
            FinishLevelEpisodeText.gameObject.SetActive(false);

            cityFinishCollectButton.gameObject.transform.localScale = Vector2.zero;
            cityFinishWatch2XButton.gameObject.transform.localScale = Vector2.zero;
            yield return new WaitForSeconds(0.5f);
            cityFinishCollectButton.GetComponentInChildren<Text>().text = "TOPLA " + RemoteConfigController.level_finish_gift_coin;
            cityFinishCollectButton.gameObject.SetActive(true);

            LeanTween.scale(cityFinishCollectButton.gameObject, Vector2.one, 0.5f).setOnComplete(() =>
            {
                cityFinishCollectButton.enabled = true;
                cityFinishCollectButton.transform.localScale = Vector2.one;
            }).setEaseInBack();
            // The doubled offer is shown only when either rewarded-video source is ready; both
            // outcomes are logged.
            if (Advertisement.IsReady("rewardedVideo") || AdsController.instance.rewardBasedVideo.IsLoaded())
            {
                Analytics.CustomEvent("SectionComplete", new Dictionary<string, object>
                {
                    {"DoubleOfferLoaded", 1 }
                });
                cityFinishWatch2XButton.GetComponentInChildren<Text>().text = "TOPLA " + RemoteConfigController.level_finish_gift_coin * 2;
                cityFinishWatch2XButton.gameObject.SetActive(true);
                LeanTween.scale(cityFinishWatch2XButton.gameObject, Vector2.one, 0.5f).setOnComplete(() =>
                {
                    cityFinishWatch2XButton.enabled = true;
                    cityFinishWatch2XButton.transform.localScale = Vector2.one;
                }).setEaseOutBack();
            }
            else
            {
                Analytics.CustomEvent("SectionComplete", new Dictionary<string, object>
                {
                    {"DoubleOfferNotLoaded", 1 }
                });
            }
            // The next button waits until a reward is collected; both finish paths shown here then
            // bring it back with a pulse.
            nextButton.SetActive(false);
            dictionarybutton.transform.localScale = Vector2.zero;
            shareWithFacebookButton.transform.localScale = Vector2.zero;

        }
        else
        {
            nextButton.SetActive(true);
            SoundManager.instance.PlaySoundFx("pop", 0.2f);
            LeanTween.scale(nextButton, Vector2.one, 0.5f).setOnComplete(() =>
            {
                nextButtonanim = LeanTween.scale(nextButton, new Vector2(1.15f, 1.15f), 1.35f).setEaseInExpo().setLoopPingPong();

            }).setEaseInBack();
            LeanTween.scale(dictionarybutton, Vector2.one, 0.5f).setOnComplete(() =>
            {
                dictionarybutton.transform.localScale = Vector2.one;
            }).setEaseInBack();
        }


        if (GameDataController.instance.isTimeToOpenRatePanel())
        {
            FindObjectOfType<RateController>().OpenRatePanel();
        }
        LeaderBoardManager.instance.ReportScore(GameDataController.instance.score);
        GameDataController.instance.IncreaseCurrentPuzzleIndex();
    }

    /// <summary>
    /// Disables both reward buttons at once so the reward cannot be claimed twice.
    /// </summary>
    public void OnCityFinishCollectButtonClicked()
    {
        cityFinishCollectButton.enabled = false;
        cityFinishWatch2XButton.enabled = false;
        StartCoroutine(cityFinishCollectButtonClicked());
    }
    /// <summary>
    /// Hides the doubled-reward button and starts the rewarded video tagged as the finish-screen
    /// doubled reward.
    /// </summary>
    public void OnCityFinishWatch2XButtonClicked()
    {
        cityFinishWatch2XButton.enabled = false;
        cityFinishWatch2XButton.gameObject.SetActive(false);
        ShopController.instance.rewardedVideoSource = RewardedVideoSource.FinishPuzzle2X;
        ShopController.instance.WatchRevardedVideo();
        FirebaseAnalytics.LogEvent("ce_rewarded_section_end_double");
    }

    /// <summary>
    /// Clears the section-complete panel 1.5 s after it is started and brings back the next and
    /// dictionary buttons, as the end of cityFinishCollectButtonClicked does.
    /// </summary>
    public IEnumerator AfterGettingCoinFinishScreen()
    {
        yield return new WaitForSeconds(1.5f);
        cityFinishInfoPanel.SetActive(false);
        cityFinishCollectButton.gameObject.SetActive(false);
        cityFinishWatch2XButton.gameObject.SetActive(false);
        nextButton.SetActive(true);
        SoundManager.instance.PlaySoundFx("pop", 0.2f);

        LeanTween.scale(nextButton, Vector2.one, 0.5f).setOnComplete(() =>
        {
            nextButtonanim = LeanTween.scale(nextButton, new Vector2(1.15f, 1.15f), 1.35f).setEaseInExpo().setLoopPingPong();

        }).setEaseInBack();
        LeanTween.scale(dictionarybutton, Vector2.one, 0.5f).setOnComplete(() =>
        {
            dictionarybutton.transform.localScale = Vector2.one;
        }).setEaseInBack();
    }
    /// <summary>
    /// Flies 9 coins from the collect button to the shop, one per frame. Each landing raises the
    /// shown label by a ninth of the gift, so 45 coins show 5 more per coin. The real credit is
    /// added and saved once, 1 s after the last coin starts, and the label is then reset to that
    /// exact value.
    /// </summary>
    IEnumerator cityFinishCollectButtonClicked()
    {
        yield return new WaitForSeconds(0.5f);
        Vector3 coinpos = Vector3.zero;
        Vector3 canvasScale = ShopButton.GetComponentInParent<Canvas>().transform.localScale;
        float wix = ShopButton.GetComponent<RectTransform>().rect.width / 2 * canvasScale.x;
        float wiy = ShopButton.GetComponent<RectTransform>().rect.height / 2 * canvasScale.y;
        Vector2 shopposition = (ShopButton.transform.position + new Vector3(-wix, wiy));

        wix = cityFinishCollectButton.GetComponent<RectTransform>().rect.width / 2 * canvasScale.x;
        wiy = cityFinishCollectButton.GetComponent<RectTransform>().rect.height / 2 * canvasScale.y;

        Vector2 coinpos1 = (cityFinishCollectButton.transform.position + new Vector3(0, wiy));

        int rand = UnityEngine.Random.Range(Screen.width / 10, Screen.width / 8);
        Vector3 r = new Vector3(shopposition.x + rand / 2, shopposition.y + rand / 2, 0);
        Vector2 rr = (cityFinishCollectButton.transform.position + new Vector3(rand, rand));

        float floatcredit = GameDataController.instance.credit;
        int coinCount = RemoteConfigController.level_finish_gift_coin;
        SoundManager.instance.PlaySoundFx("coinfirst");
        for (int i = 0; i < 9; i++)
        {

            coinpos = new Vector2(Screen.width / 2, Screen.height / 2);
            Image coin = Instantiate(CoinImageWidth, coinpos1, Quaternion.identity);
            coin.transform.SetParent(ShopButton.GetComponentInParent<Canvas>().transform);
            coin.transform.position = coinpos1;
            coin.transform.localScale = Vector2.one;
            Vector3[] path = {
                        coinpos1,
                        r,
                        rr,
                        ShopController.instance.coinposofshop.position

                        };
            LeanTween.move(coin.gameObject, path, 0.5f).setEaseInQuad().setOnComplete(() =>
            {
                SoundManager.instance.PlayIncreaseCoin(0.5f);
                Destroy(coin.gameObject, 0.1f);
                SoundManager.instance.PlayIncreaseCoin(0.75f);
                floatcredit += coinCount / 9.0f;
                ShopButton.GetComponentInChildren<Text>().text = floatcredit.ToString("N0");

            });

            yield return null;
        }
        yield return new WaitForSeconds(1.0f);
        GameDataController.instance.credit += coinCount;
        GameDataController.instance.SaveCredit();
        ShopButton.GetComponentInChildren<Text>().text = GameDataController.instance.credit.ToString("N0");
        cityFinishInfoPanel.SetActive(false);
        cityFinishCollectButton.gameObject.SetActive(false);
        cityFinishWatch2XButton.gameObject.SetActive(false);
        nextButton.SetActive(true);
        SoundManager.instance.PlaySoundFx("pop", 0.2f);

        LeanTween.scale(nextButton, Vector2.one, 0.5f).setOnComplete(() =>
        {
            nextButtonanim = LeanTween.scale(nextButton, new Vector2(1.15f, 1.15f), 1.35f).setEaseInExpo().setLoopPingPong();

        }).setEaseInBack();
        LeanTween.scale(dictionarybutton, Vector2.one, 0.5f).setOnComplete(() =>
        {
            dictionarybutton.transform.localScale = Vector2.one;
        }).setEaseInBack();
    }

    /// <summary>
    /// Returns the finish screen to its hidden starting state and cancels the next-button pulse by
    /// its id, so a later puzzle starts without it.
    /// </summary>
    public void CloseFinishLevel()
    {
        ScoreText.transform.parent.localScale = new Vector2(0.5f, 0.5f);
        if (nextButtonanim != null)
            LeanTween.cancel(nextButtonanim.id);
        nextButton.transform.localScale = Vector2.zero;
        nextButton.SetActive(false);
        dictionarybutton.transform.localScale = Vector2.zero;
        shareWithFacebookButton.transform.localScale = Vector2.zero;
        FinishLevelPanel.SetActive(false);
        FinishLevelPanel.transform.localScale = Vector2.zero;
        cityFinishInfoPanel.SetActive(false);
        cityFinishCollectButton.gameObject.SetActive(false);

    }

    /// <summary>
    /// The word bag stays visible when extra words were found, because UpdateCreditWithFoundWords
    /// flies coins from it.
    /// </summary>
    public IEnumerator HideButtons()
    {
        LevelNameText.gameObject.SetActive(false);
        HideButton(BackButton.gameObject);
        HideButton(LevelButton.gameObject);
        if (WatchButtonController.instance.showWathcButtonInGame)
        {
            LeanTween.cancel(WatchButtonInGame.gameObject);
            HideButton(WatchButtonInGame.gameObject);
            WatchButtonController.instance.showWathcButtonInGame = false;
        }
        if (foundExtraWords.Count == 0)
        {
            HideButton(WordBagButton.gameObject);
        }
        HideButton(ShuffleButton.gameObject);
        MultiHintController.instance.HideButton();
        PickUpHintController.instance.HideButton();
        RandomHintController.instance.HideButton();
        yield return null;
    }

    /// <summary>
    /// Cancels any running tween on the object before shrinking it, so an earlier pulse cannot grow
    /// it back.
    /// </summary>
    public void HideButton(GameObject g)
    {
        LeanTween.cancel(g);
        LeanTween.scale(g, Vector2.zero, 0.35f).setOnComplete(() =>
        {
            g.transform.localScale = Vector2.zero;

        });
    }

    /// <summary>
    /// The level name and level button appear only for regular puzzles; the tutorial starts while
    /// highestPuzzleIndex is 0.
    /// </summary>
    public IEnumerator ShowButtons()
    {
        if (puzzleType == PuzzleType.RegularPuzzle)
        {
            LevelNameText.gameObject.SetActive(true);
            ShowButton(LevelButton.gameObject);
        }
        else
        {
            LevelNameText.gameObject.SetActive(false);
        }
        ShowButton(ShopButton.gameObject);
        ShowButton(BackButton.gameObject);
        ShowButton(WordBagButton.gameObject);
        ShowButton(ShuffleButton.gameObject);
        MultiHintController.instance.ShowButton();
        PickUpHintController.instance.ShowButton();

        RandomHintController.instance.ShowButton();
        if (GameDataController.instance.highestPuzzleIndex == 0)
            TutorialController.instance.StartTutorial();
        yield return null;
    }

    /// <summary>
    /// Cancels running tweens on the object first, so a pending HideButton tween cannot undo the
    /// grow.
    /// </summary>
    public void ShowButton(GameObject g)
    {
        LeanTween.cancel(g);
        LeanTween.scale(g, Vector2.one, 0.35f).setOnComplete(() =>
        {
            g.transform.localScale = Vector2.one;

        });
    }

    /// <summary>
    /// Grows the children named "LetterContainer" and "LetterContainerBG"; both must exist under
    /// ControlsPanel.
    /// </summary>
    public void ShowControlsPanel()
    {
        if (isTestModeOn)
        {
           
            hintText.gameObject.SetActive(true);
            hintText.text = (from q in level.PuzzleWords where q.isFound == false select q).First().word;
        }
        else
        {
            hintText.gameObject.SetActive(false);
        }

        LeanTween.scale(ControlsPanel.transform.Find("LetterContainer").gameObject, Vector2.one, 0.5f);
        LeanTween.scale(ControlsPanel.transform.Find("LetterContainerBG").gameObject, Vector2.one, 0.5f);
    }

    /// <summary>
    /// Shrinks the same two named children; hintText is hidden in both modes.
    /// </summary>
    public void HideControlsPanel()
    {
        if (isTestModeOn)
        {
            hintText.gameObject.SetActive(false);
        }
        else
        {
            hintText.gameObject.SetActive(false);
            
        }

        LeanTween.scale(ControlsPanel.transform.Find("LetterContainer").gameObject, Vector2.zero, 0.5f);
        LeanTween.scale(ControlsPanel.transform.Find("LetterContainerBG").gameObject, Vector2.zero, 0.5f);
    }

    /// <summary>
    /// Toggles the extra-word list above the word bag; a zero scale means the list is closed.
    /// Opening disables the other HUD buttons and refreshes the list text; closing enables them
    /// again. Scale and alpha change together over 0.5 s.
    /// </summary>
    public void ShowExtraWordsPanel()
    {
        SoundManager.instance.PlayButtonClick();
        float numbertofade;
        float numbertofade1;
        LeanTweenType ease = LeanTweenType.easeOutBack;
        // Places the list just above the bag: the bag's height added to its anchored y.
        float pos = WordBagButton.GetComponent<RectTransform>().rect.height + WordBagButton.GetComponent<RectTransform>().anchoredPosition.y;
        extraWordPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(WordBagButton.GetComponent<RectTransform>().anchoredPosition.x, pos);
        if (extraWordPanel.transform.localScale == Vector3.zero)
        {
            GameManager.instance.backButtonDisabled = true;
            SettingsButton.enabled = false;
            BackButton.enabled = false;
            ShuffleButton.enabled = false;
            ShopButton.enabled = false;
            numbertofade = 0f;
            numbertofade1 = 1f;
            extraWordText.text = string.Join(", ", foundExtraWords.ToArray());
        }
        else
        {
            numbertofade = 1f;
            numbertofade1 = 0f;
            ease = LeanTweenType.easeInBack;
            GameManager.instance.backButtonDisabled = false;
            SettingsButton.enabled = true;
            BackButton.enabled = true;
            ShuffleButton.enabled = true;
            ShopButton.enabled = true;
        }
        CanvasGroup cg = extraWordPanel.GetComponent<CanvasGroup>();
        LeanTween.value(numbertofade, numbertofade1, 0.5f).setEase(ease).setOnUpdate(
                    (float val) =>
                    {
                        extraWordPanel.transform.localScale = new Vector2(val, val);

                        cg.alpha = val;
                    });
    }

    /// <summary>
    /// Always closes the list and re-enables the HUD buttons, without checking whether it was open.
    /// </summary>
    public void HideExtraWordsPanel()
    {
        GameManager.instance.backButtonDisabled = false;
        SettingsButton.enabled = true;
        BackButton.enabled = true;
        ShuffleButton.enabled = true;
        ShopButton.enabled = true;
        CanvasGroup cg = extraWordPanel.GetComponent<CanvasGroup>();
        LeanTween.value(1f, 0, 0.5f).setEaseInBack().setOnUpdate(
                    (float val) =>
                    {
                        extraWordPanel.transform.localScale = new Vector2(val, val);

                        cg.alpha = val;
                    });
    }

    /// <summary>
    /// Same collection as the hint coroutines: cells shared by two unfound words appear twice in
    /// the result.
    /// </summary>
    internal List<Image> FindAllAvailableCellForPickUpBooster()
    {
        List<Image> randomCells = new List<Image>();

        foreach (WordGame.PuzzleWord word in level.PuzzleWords)
        {
            if (!word.isFound)
            {
                if (word.isHorizontal)
                {
                    for (int i = word.startColumn; i < word.word.Length + word.startColumn; i++)
                    {
                        if (!GridCellObjects[word.startRow, i].gameObject.GetComponentInChildren<Text>().enabled)
                        {
                            randomCells.Add(GridCellObjects[word.startRow, i]);
                        }
                    }
                }
                else
                {
                    for (int i = word.startRow; i < word.word.Length + word.startRow; i++)
                    {
                        if (!GridCellObjects[i, word.startColumn].gameObject.GetComponentInChildren<Text>().enabled)
                        {
                            randomCells.Add(GridCellObjects[i, word.startColumn]);
                        }
                    }
                }
            }
        }
        return randomCells;
    }

    /// <summary>
    /// Reveals the cell the pick-up controller selected and saves it as a hint pair before anything
    /// else. Here the cost is charged before the completion check, unlike the multi and random
    /// hints. Completed words are then marked found, celebrated and revealed, and a removed plane
    /// advances the daily puzzle afterwards.
    /// </summary>
    internal IEnumerator PopulatePickUpHint()
    {
        bool isplanefound = false;

        GameObject hintCell = PickUpHintController.instance.selectedCellforPickUp.gameObject;
        GameDataController.instance.HintWordIndexes.Add(hintCell.GetComponent<GridCellController>().wordIndex);
        GameDataController.instance.HintWordCharcterIndexes.Add(hintCell.GetComponent<GridCellController>().charIndex);
        GameDataController.instance.SetPuzzleState();
        SoundManager.instance.PlaySoundFx("hintletterappear");

        hintCell.transform.localScale = Vector2.one;
        LeanTween.scale(hintCell.gameObject, new Vector2(1.2f, 1.2f), 0.1f).setLoopPingPong(1).
            setOnComplete(() =>
            {
                hintCell.transform.localScale = Vector2.one;
            }
            );
        hintCell.gameObject.GetComponentInChildren<Text>().enabled = true;

        Transform coin = hintCell.transform.Find("coin");
        if (coin != null)
        {
            coin.SetParent(null);
            Destroy(coin.gameObject);
        }
        Transform plane = hintCell.transform.Find("plane");

        if (plane != null)
        {
            isplanefound = true;
            plane.SetParent(null);
            Destroy(plane.gameObject);
        }
        if (isDarkLevel())
        {
            hintCell.gameObject.GetComponentInChildren<Text>().color = Color.white;

        }
        else
        {
            hintCell.gameObject.GetComponentInChildren<Text>().color = Color.black;
        }
        yield return StartCoroutine(PickUpHintController.instance.setCurrentCreditForPickUpHint());
        List<int> foundWords = CheckCompletedWordAfterHint();
        if (foundWords.Count > 0)
        {

            foreach (int index in foundWords)
            {
                level.PuzzleWords[index].isFound = true;
                GameDataController.instance.SetPuzzleState();
                StartCoroutine(DecideCelebrate(level.PuzzleWords[index]));
                if (CheckGameOver())
                {
                    GameOver();
                }
                yield return StartCoroutine(PopulateWordInPuzzleAfterHint(index));
            }
        }
        if (isplanefound)
        {
            StartCoroutine(DailyPuzzleController.instance.SetNextPlane());
        }
        FirebaseAnalytics.LogEvent("ce_booster_pick_click");
    }

}
