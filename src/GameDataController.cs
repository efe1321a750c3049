/*
 * Keeps the word game's persistent player data in one scene-wide instance: the sorted regular and
 * daily puzzle lists, progress indexes, credit, score, in-progress puzzle state, one-time panel
 * flags, the no-ads marker and local notifications. Awake loads the puzzle assets; Start then
 * reads the saved indexes, score and credit from PlayerPrefs or ObscuredPrefs. During play,
 * IncreaseCurrentPuzzleIndex advances progress and the check methods classify level boundaries.
 * SetPuzzleState and GetPuzzleState save and restore found words, hints and extra words as
 * comma-joined strings, with separate keys for daily and regular puzzles. OnApplicationPause saves
 * all prefs and schedules notifications when the app pauses, and cancels them when it resumes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;
using Firebase.Auth;
using Firebase.Database;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameDataController : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake; other scripts and this class reach the shared data through
    /// it.
    /// </summary>
    public static GameDataController instance = null;

    [HideInInspector]
    public List<WordGame.Puzzle> puzzleList;

    [HideInInspector]
    public List<WordGame.Puzzle> DailyPuzzleList;

    /// <summary>
    /// Stored as ObscuredInt and persisted through ObscuredPrefs by InitCredit and SaveCredit; the
    /// methods ending in 1 use plain PlayerPrefs instead.
    /// </summary>
    public ObscuredInt credit;
    public ObscuredInt score;

    /// <summary>
    /// Positions in the current puzzle's PuzzleWords whose isFound flag was set, rebuilt by
    /// SetPuzzleState and parsed back by GetPuzzleState.
    /// </summary>
    public List<int> foundPuzzleWordIndexes = new List<int>();
    /// <summary>
    /// Position in puzzleList; IncreaseCurrentPuzzleIndex sets it to -1 after the last puzzle, and
    /// the notification code treats -1 as a separate case.
    /// </summary>
    public ObscuredInt currentPuzzleIndex  =-1;
    /// <summary>
    /// Furthest puzzle position reached; it gates ads, panels and analytics events, and is set to
    /// puzzleList.Count once the whole list is finished.
    /// </summary>
    public ObscuredInt highestPuzzleIndex = 0;
    /// <summary>
    /// -1 means there is no saved in-progress puzzle for the active puzzle type.
    /// </summary>
    public int PuzzleIndexToSave;
    public int swipeLetterThresholdIndex = 10;

    /// <summary>
    /// HintWordIndexes and HintWordCharcterIndexes are persisted together as comma-joined strings
    /// under separate keys.
    /// </summary>
    public List<int> HintWordIndexes = new List<int>();
    public List<int> HintWordCharcterIndexes= new List<int>();
    /// <summary>
    /// Names of the sub-level and upper level filled in by the checkIsLevelFinished methods for the
    /// caller to read after the return code.
    /// </summary>
    public string willOpenSubLevel = string.Empty;
    public string willOpenUpperLevel = string.Empty;

void Awake()
{
   
     //Check if instance already exists
     if (instance == null)
     {
         //If not, set instance to this
         instance = this;
        
     }
     //If instance already exists and it's not this:
     else if (instance != this)
     {
         //Then destroy this. This enforces our singleton pattern.
         Destroy(gameObject);    
     }

     // Loads the puzzle lists here so they exist before Start and the other methods index into
     // them.
     SetList();
                     
   }


    void SetList()
    {
        // Sorting by name length first keeps numeric names in numeric order: "1","10","2" becomes
        // "1","2","10", while a plain string sort would put "10" before "2".
        puzzleList = Resources.LoadAll<WordGame.Puzzle>("GameData").ToList().OrderBy(a => a.name.Length).ThenBy(a=>a.name).ToList();
        DailyPuzzleList = Resources.LoadAll<WordGame.Puzzle>("DailyPuzzles").ToList().OrderBy(a => a.name.Length).ThenBy(a => a.name).ToList();
    }

    /// <summary>
    /// Linear scan that keeps puzzleList order, so the result stays sorted; an unknown level name
    /// gives an empty list.
    /// </summary>
    public List<WordGame.Puzzle> getPuzzles(string levelName)
    {
        List<WordGame.Puzzle> p=new List<WordGame.Puzzle>();
        for(int i =0;i<puzzleList.Count;i++)
        {
            if(puzzleList[i].puzzleLevel==levelName)
            {
                p.Add(puzzleList[i]);
            }
        }

        return p;
    }

    /// <summary>
    /// Order matters: the highest index is read before the current index, and InitCredit writes to
    /// GameManager's shop button, so that instance must already exist.
    /// </summary>
    void Start()
    {
        
        RegisterForNotifications();
        // Overwritten straight away by InitCurrentPuzzleIndex with the saved value, which defaults
        // to 0.
        currentPuzzleIndex = -1;
        swipeLetterThresholdIndex = 10;
        InitHighestPuzzleIndex();
        InitCurrentPuzzleIndex();

        InitScore();
        InitCredit();
    }
    public WordGame.Puzzle getCurrentPuzzle()
    {
      // Instantiate returns a copy of the puzzle asset, so changes made during play leave the
      // loaded asset in puzzleList untouched.
      try
      {
        return Instantiate(puzzleList[currentPuzzleIndex]);
      }
      catch (Exception e)
      {
        // Any failure, such as an index of -1 or one past the end, logs the error, resets progress
        // to the first puzzle and returns a copy of it.
        Debug.LogError(e);
        currentPuzzleIndex = 0;
        return Instantiate(puzzleList[0]);
      }
    }

    /// <summary>
    /// Moves to the next puzzle and records new high points. Example with 100 puzzles: index 99
    /// becomes 100, which wraps to -1, and highestPuzzleIndex becomes 100 and is saved. Index 10
    /// with highest 9 makes highest 10, saves it and pushes the status to the database.
    /// </summary>
    public void IncreaseCurrentPuzzleIndex()
    {
        currentPuzzleIndex++;
        
        if(currentPuzzleIndex==puzzleList.Count)
        {
            currentPuzzleIndex = -1;
        }
        if(currentPuzzleIndex==-1)
        {
            highestPuzzleIndex = puzzleList.Count;
            PlayerPrefs.SetInt("HighestPuzzleIndex", highestPuzzleIndex);
        }
        // Never true right after the wrap, because -1 cannot exceed a non-negative highest index.
        if (currentPuzzleIndex > highestPuzzleIndex)
        {
            highestPuzzleIndex = currentPuzzleIndex;
            PlayerPrefs.SetInt("HighestPuzzleIndex", highestPuzzleIndex);
            FirebaseDatabaseController.instance.UpdateStatus();
        }

      

        SendLevelEventFirebase();
    }

    /// <summary>
    /// Each milestone event is logged once per install; its PlayerPrefs key blocks repeats even if
    /// the game is replayed from the start.
    /// </summary>
    private void SendLevelEventFirebase()
    {
        if (highestPuzzleIndex >= 9 &&
            !PlayerPrefs.HasKey("ce_level_complete_9"))
        {
            PlayerPrefs.SetInt("ce_level_complete_9", 1);
            FirebaseAnalytics.LogEvent("ce_level_complete_9");
        }

        if (highestPuzzleIndex >= 54  &&
            !PlayerPrefs.HasKey("ce_level_complete_54"))
        {
            PlayerPrefs.SetInt("ce_level_complete_54", 1);
            FirebaseAnalytics.LogEvent("ce_level_complete_54");
        }
    }


    /// <summary>
    /// Looks one puzzle ahead. It returns -1 when the current puzzle is the last one, -2 when the
    /// next puzzle starts a new level inside the same upper level, -3 when both the level and the
    /// upper level change, and 0 when the level stays the same. Example: current in level A of
    /// upper U and next in level B of U gives -2, with willOpenSubLevel set to B.
    /// </summary>
    public int checkIsLevelFinished()
    {
        int nextPuzzleIndex = currentPuzzleIndex + 1;

        if (nextPuzzleIndex == puzzleList.Count)
        {
            // At the end of the list, the upper level of the last puzzle is the one reported.
            willOpenUpperLevel = puzzleList[puzzleList.Count - 1].puzzleUpperLevel;
            return -1;
        }
        if (puzzleList[nextPuzzleIndex].puzzleLevel != puzzleList[currentPuzzleIndex].puzzleLevel &&
            puzzleList[nextPuzzleIndex].puzzleUpperLevel == puzzleList[currentPuzzleIndex].puzzleUpperLevel)
        {
            willOpenSubLevel = instance.puzzleList[nextPuzzleIndex].puzzleLevel;
            return -2;
        }

        if (puzzleList[nextPuzzleIndex].puzzleLevel != puzzleList[currentPuzzleIndex].puzzleLevel &&
            puzzleList[nextPuzzleIndex].puzzleUpperLevel != puzzleList[currentPuzzleIndex].puzzleUpperLevel)
        {
            willOpenSubLevel = instance.puzzleList[nextPuzzleIndex].puzzleLevel;
            willOpenUpperLevel = puzzleList[currentPuzzleIndex].puzzleUpperLevel;
            return -3;
        }
        return 0;

    }

   /// <summary>
   /// Same classification as checkIsLevelFinished, but it compares the current puzzle with the one
   /// before it, so it is meant for use after the index has already advanced. -1 means progress has
   /// wrapped past the end of the list.
   /// </summary>
   public  int checkIsLevelFinishedForNext()
   {
        int previousPuzzleIndex = currentPuzzleIndex - 1;

        if (currentPuzzleIndex == -1)
        {
            willOpenUpperLevel = puzzleList[puzzleList.Count - 1].puzzleUpperLevel;
            return -1;
        }
        if (puzzleList[previousPuzzleIndex].puzzleLevel != puzzleList[currentPuzzleIndex].puzzleLevel &&
            puzzleList[previousPuzzleIndex].puzzleUpperLevel == puzzleList[currentPuzzleIndex].puzzleUpperLevel)
        {
            willOpenSubLevel = instance.puzzleList[currentPuzzleIndex].puzzleLevel;
            return -2;
        }

        if (puzzleList[previousPuzzleIndex].puzzleLevel != puzzleList[currentPuzzleIndex].puzzleLevel &&
            puzzleList[previousPuzzleIndex].puzzleUpperLevel != puzzleList[currentPuzzleIndex].puzzleUpperLevel)
        {
            willOpenSubLevel = instance.puzzleList[currentPuzzleIndex].puzzleLevel;
            willOpenUpperLevel = puzzleList[previousPuzzleIndex].puzzleUpperLevel;
            return -3;
        }
        return 0;

    }

    /// <summary>
    /// Creates the key with 0 on first launch, then loads the saved value, so a fresh install
    /// starts at position 0.
    /// </summary>
    public void InitHighestPuzzleIndex()
    {
        if (!PlayerPrefs.HasKey("HighestPuzzleIndex"))
        {
            PlayerPrefs.SetInt("HighestPuzzleIndex", 0);
        }
        highestPuzzleIndex = PlayerPrefs.GetInt("HighestPuzzleIndex",0);
       
    }

    public void InitCurrentPuzzleIndex()
    {
        if (!PlayerPrefs.HasKey("CurrentPuzzleIndex"))
        {
            PlayerPrefs.SetInt("CurrentPuzzleIndex", 0);
        }
        currentPuzzleIndex = PlayerPrefs.GetInt("CurrentPuzzleIndex", 0);

    }


    /// <summary>
    /// Saves the open puzzle so it can be resumed. Both branches rebuild foundPuzzleWordIndexes
    /// from the level's isFound flags and store it, the hint lists and the extra words as
    /// comma-joined strings under the keys for the active type. Example: words 0 and 2 found gives
    /// "0,2". It does nothing when no level is loaded.
    /// </summary>
    public void SetPuzzleState()
    {
        if (LevelManager.instance.level == null)
        {
            Debug.Log("level is null returning");
            return;
        }

        if (LevelManager.instance.puzzleType == LevelManager.PuzzleType.DailyPuzzle)
        {
            PlayerPrefs.SetInt("DailyPuzzleCathcedStampsCount", DailyPuzzleController.instance.cathcedStampsCount);
            PlayerPrefs.SetInt("DailyPuzzleIndexToSave", DailyPuzzleFinishController.instance.DailyPuzzleIndex);
            // For daily puzzles the saved index is the daily puzzle's own index; this field only
            // mirrors the regular index in memory.
            PuzzleIndexToSave = currentPuzzleIndex;
            Debug.LogFormat("set puzzle index to save {0} {1}:", PuzzleIndexToSave, DailyPuzzleController.instance.cathcedStampsCount);

            foundPuzzleWordIndexes.Clear();

            for (int i = 0; i < LevelManager.instance.level.PuzzleWords.Count; i++)
            {
                if (LevelManager.instance.level.PuzzleWords[i].isFound)
                {
                    foundPuzzleWordIndexes.Add(i);

                }
            }
            
            PlayerPrefs.SetString("DailyHintWordIndexes", string.Join(",", HintWordIndexes.Select(x => x.ToString()).ToArray()));
            PlayerPrefs.SetString("DailyHintWordCharcterIndexes", string.Join(",", HintWordCharcterIndexes.Select(x => x.ToString()).ToArray()));
            // Distinct drops repeated positions before joining, so each found word is written
            // once.
            PlayerPrefs.SetString("DailyPuzzleWordIndexes", string.Join(",", foundPuzzleWordIndexes.Distinct().Select(x => x.ToString()).ToArray()));
            PlayerPrefs.SetString("DailyPuzzleExtraWord", string.Join(",", LevelManager.instance.foundExtraWords.ToArray()));
        }
        else if (LevelManager.instance.puzzleType == LevelManager.PuzzleType.RegularPuzzle)
        {
            // Only this branch writes currentPuzzleIndex to prefs, so GetPuzzleState can restore
            // the regular puzzle position.
            PlayerPrefs.SetInt("PuzzleIndexToSave", currentPuzzleIndex);
            PuzzleIndexToSave = currentPuzzleIndex;

            foundPuzzleWordIndexes.Clear();

            for (int i = 0; i < LevelManager.instance.level.PuzzleWords.Count; i++)
            {
                if (LevelManager.instance.level.PuzzleWords[i].isFound)
                {
                    foundPuzzleWordIndexes.Add(i);

                }
            }

            PlayerPrefs.SetString("HintWordIndexes", string.Join(",", HintWordIndexes.Select(x => x.ToString()).ToArray()));
            PlayerPrefs.SetString("HintWordCharcterIndexes", string.Join(",", HintWordCharcterIndexes.Select(x => x.ToString()).ToArray()));
            PlayerPrefs.SetString("PuzzleWordIndexes", string.Join(",", foundPuzzleWordIndexes.Distinct().Select(x => x.ToString()).ToArray()));
            PlayerPrefs.SetString("PuzzleExtraWord", string.Join(",", LevelManager.instance.foundExtraWords.ToArray()));
        }
    }


    /// <summary>
    /// Reverse of SetPuzzleState for the active puzzle type. A saved index of -1 means nothing is
    /// stored, so the in-memory and saved state are cleared instead. RemoveEmptyEntries turns an
    /// empty saved string into an empty list rather than a list holding one blank entry.
    /// </summary>
    public void GetPuzzleState()
    {
        if (LevelManager.instance.puzzleType == LevelManager.PuzzleType.DailyPuzzle)
        {
            PuzzleIndexToSave = PlayerPrefs.GetInt("DailyPuzzleIndexToSave", -1);
            if (PuzzleIndexToSave == -1)
            {
                ResetPuzzleState();
                Debug.Log("setpuzzle state return -1");
                return;
            }


            DailyPuzzleController.instance.cathcedStampsCount =
                PlayerPrefs.GetInt("DailyPuzzleCathcedStampsCount", 0);

            // Restores the daily puzzle's index in its finish controller; the regular branch
            // restores currentPuzzleIndex instead.
            DailyPuzzleFinishController.instance.DailyPuzzleIndex = PuzzleIndexToSave;

            foundPuzzleWordIndexes = PlayerPrefs.GetString("DailyPuzzleWordIndexes", string.Empty).Split(new string[] { "," },
                StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();

            HintWordIndexes = PlayerPrefs.GetString("DailyHintWordIndexes", string.Empty).Split(new string[] { "," },
              StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();

            HintWordCharcterIndexes = PlayerPrefs.GetString("DailyHintWordCharcterIndexes", string.Empty).Split(new string[] { "," },
             StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();

            LevelManager.instance.foundExtraWords = PlayerPrefs.GetString("DailyPuzzleExtraWord", string.Empty).Split(new string[] { "," },
              StringSplitOptions.RemoveEmptyEntries).ToList();
        }
        else if (LevelManager.instance.puzzleType == LevelManager.PuzzleType.RegularPuzzle)
        {
            PuzzleIndexToSave = PlayerPrefs.GetInt("PuzzleIndexToSave", -1);
            if (PuzzleIndexToSave == -1)
            {
                ResetPuzzleState();
                Debug.Log("setpuzzle state return -1");
                return;
            }

            currentPuzzleIndex = PuzzleIndexToSave;

            foundPuzzleWordIndexes = PlayerPrefs.GetString("PuzzleWordIndexes", string.Empty).Split(new string[] { "," },
                StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();

            HintWordIndexes = PlayerPrefs.GetString("HintWordIndexes", string.Empty).Split(new string[] { "," },
               StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();

            HintWordCharcterIndexes = PlayerPrefs.GetString("HintWordCharcterIndexes", string.Empty).Split(new string[] { "," },
             StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();

            LevelManager.instance.foundExtraWords = PlayerPrefs.GetString("PuzzleExtraWord", string.Empty).Split(new string[] { "," },
              StringSplitOptions.RemoveEmptyEntries).ToList();
        }


    }

    /// <summary>
    /// Only refreshes PuzzleIndexToSave from prefs for the active type, without loading any word or
    /// hint data.
    /// </summary>
    public void GetSavedPuzzleIndexToSave()
    {
        if (LevelManager.instance.puzzleType == LevelManager.PuzzleType.DailyPuzzle)
        {
            PuzzleIndexToSave = PlayerPrefs.GetInt("DailyPuzzleIndexToSave", -1);
        }
        else if (LevelManager.instance.puzzleType == LevelManager.PuzzleType.RegularPuzzle)
        {
            PuzzleIndexToSave = PlayerPrefs.GetInt("PuzzleIndexToSave", -1);
        }
        Debug.LogFormat("{0}   {1} ", PuzzleIndexToSave, LevelManager.instance.puzzleType);
    }
    /// <summary>
    /// Clears the saved state for the active type. Any type other than DailyPuzzle falls into the
    /// regular branch. The in-memory lists are emptied as well, and PlayerPrefs.Save writes the
    /// change to storage at once.
    /// </summary>
    public void ResetPuzzleState()
    {
        if (LevelManager.instance.puzzleType == LevelManager.PuzzleType.DailyPuzzle)
        {
            PlayerPrefs.SetInt("DailyPuzzleIndexToSave", -1);
            PlayerPrefs.SetString("DailyPuzzleWordIndexes", string.Empty);
            PlayerPrefs.SetString("DailyHintWordIndexes", string.Empty);
            PlayerPrefs.SetString("DailyHintWordCharcterIndexes", string.Empty);
            PlayerPrefs.SetString("DailyPuzzleExtraWord", string.Empty);
        }
        else
        {
            PlayerPrefs.SetString("PuzzleWordIndexes", string.Empty);
            PlayerPrefs.SetString("HintWordIndexes", string.Empty);
            PlayerPrefs.SetString("HintWordCharcterIndexes", string.Empty);
            PlayerPrefs.SetString("PuzzleExtraWord", string.Empty);
            PlayerPrefs.SetInt("PuzzleIndexToSave",-1);
        }

        foundPuzzleWordIndexes.Clear();
        HintWordIndexes.Clear();
        HintWordCharcterIndexes.Clear();

        PuzzleIndexToSave = -1;
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Same clearing as the daily branch of ResetPuzzleState, but it does not depend on
    /// LevelManager's current puzzle type.
    /// </summary>
    public void ResetDailyPuzzleState()
    {
       
        PlayerPrefs.SetInt("DailyPuzzleIndexToSave", -1);
        PlayerPrefs.SetString("DailyPuzzleWordIndexes", string.Empty);
        PlayerPrefs.SetString("DailyHintWordIndexes", string.Empty);
        PlayerPrefs.SetString("DailyHintWordCharcterIndexes", string.Empty);
        PlayerPrefs.SetString("DailyPuzzleExtraWord", string.Empty);

        foundPuzzleWordIndexes.Clear();
        HintWordIndexes.Clear();
        HintWordCharcterIndexes.Clear();

        PuzzleIndexToSave = -1;
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Moves credit held under the plain PlayerPrefs "Credit" key into ObscuredPrefs and deletes
    /// the plain key, so the move happens once. A new install starts with the remote-config initial
    /// coin amount. The value is shown on the welcome shop button with thousands separators ("N0").
    /// </summary>
    public void InitCredit()
    {
        if (PlayerPrefs.HasKey("Credit"))
        {
            int tempCredit = PlayerPrefs.GetInt("Credit", RemoteConfigController.initial_coin);
            PlayerPrefs.DeleteKey("Credit");
            ObscuredPrefs.SetInt("Credit", tempCredit);
        }
        if (!ObscuredPrefs.HasKey("Credit"))
        {
            ObscuredPrefs.SetInt("Credit", RemoteConfigController.initial_coin);
        }
        credit = ObscuredPrefs.GetInt("Credit", RemoteConfigController.initial_coin);
        GameManager.instance.ShopButtonInWelcomeScreen.GetComponentInChildren<UnityEngine.UI.Text>().text =
            credit.ToString("N0");
    }
    /// <summary>
    /// Plain PlayerPrefs variant of InitCredit, with the same initial coin default.
    /// </summary>
    public void InitCredit1()
    {
        if (!PlayerPrefs.HasKey("Credit"))
        {
            PlayerPrefs.SetInt("Credit", RemoteConfigController.initial_coin);
        }
        credit = PlayerPrefs.GetInt("Credit", RemoteConfigController.initial_coin);
        GameManager.instance.ShopButtonInWelcomeScreen.GetComponentInChildren<UnityEngine.UI.Text>().text = credit.ToString("N0");
    }
    public void SaveCredit()
    {
        ObscuredPrefs.SetInt("Credit", credit);
        ObscuredPrefs.Save();
    }
    public void SaveCredit1()
    {
        PlayerPrefs.SetInt("Credit", credit);
        PlayerPrefs.Save();
    }


    /// <summary>
    /// Moves the plain PlayerPrefs score to ObscuredPrefs, as InitCredit does for credit; without
    /// either key the score is 0.
    /// </summary>
    public void InitScore()
    {
        if (PlayerPrefs.HasKey("Score"))
        {
            int tempScore = PlayerPrefs.GetInt("Score", 0);
            PlayerPrefs.DeleteKey("Score");
            ObscuredPrefs.SetInt("Score", tempScore);
        }
        score = ObscuredPrefs.GetInt("Score", 0);
    }
    public void InitScore1()
    {
        if (!PlayerPrefs.HasKey("Score"))
        {
            PlayerPrefs.SetInt("Score", 0);
        }
        score = PlayerPrefs.GetInt("Score", 0);
    }
    /// <summary>
    /// Writes and reports the score only when it beats the stored value, so the saved score is a
    /// best score and the leaderboard is called only for a new best.
    /// </summary>
    public void SaveScore1()
    {
        if (score > PlayerPrefs.GetInt("Score", 0))
        {
            PlayerPrefs.SetInt("Score", score);
            LeaderBoardManager.instance.ReportScore(score);
        }
    }
    public void SaveScore()
    {
        if (score > ObscuredPrefs.GetInt("Score", 0))
        {
            ObscuredPrefs.SetInt("Score", score);
            LeaderBoardManager.instance.ReportScore(score);
        }
    }

    /// <summary>
    /// Persists the current position, which InitCurrentPuzzleIndex reads on the next launch.
    /// </summary>
    public void setCurrentPuzzleIndex()
    {
        PlayerPrefs.SetInt("CurrentPuzzleIndex", currentPuzzleIndex);
    }

    /// <summary>
    /// A puzzle matches on both puzzleName and LettersInPuzzle; the first match is returned, and -1
    /// is returned when none matches. This lets a copy from getCurrentPuzzle be mapped back to its
    /// list position.
    /// </summary>
    public int getPuzzleIndex(WordGame.Puzzle p)
    {
        for(int i =0;i<puzzleList.Count;i++)
        {
            if(puzzleList[i].puzzleName==p.puzzleName&&puzzleList[i].LettersInPuzzle==p.LettersInPuzzle)
            {
                return i;
            }
        }
        return -1;
    }

    private void OnApplicationPause(bool ispaused)
    {
        // Both stores are written to storage before reminders are scheduled, because the app may
        // be closed while it is paused.
        if (ispaused)
        {
            PlayerPrefs.Save();
            ObscuredPrefs.Save();
            SetNotification();
        }
        else
        {
          // On resume every pending notification is cancelled; the next pause schedules fresh
          // ones.
          CancelAllNotifications();
        }
    }

    /// <summary>
    /// Returns true only once. The flag is set to 1 on the first call, and a stored 0 also counts
    /// as not yet shown. The same pattern is used by the other isFirstTime and isTimeTo checks.
    /// </summary>
    public bool isFirstTimeBonusWord()
    {

        if (!PlayerPrefs.HasKey("isFirstTimeBonusWord"))
        {
            PlayerPrefs.SetInt("isFirstTimeBonusWord", 1);
            return true;
        }
        else
        {
            if (PlayerPrefs.GetInt("isFirstTimeBonusWord", 0) == 0)
            {
                PlayerPrefs.SetInt("isFirstTimeBonusWord", 1);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The dictionary panel is offered only from puzzle position 3 onward, and then only once.
    /// </summary>
    public bool isFirstTimeDictionaryInformPnael()
    {
        if (highestPuzzleIndex < 3)
        {
            return false;
        }
        if (!PlayerPrefs.HasKey("isFirstTimeDictionaryInformPnael"))
        {
            PlayerPrefs.SetInt("isFirstTimeDictionaryInformPnael", 1);
            return true;
        }
        else
        {
            if (PlayerPrefs.GetInt("isFirstTimeDictionaryInformPnael", 0) == 0)
            {
                PlayerPrefs.SetInt("isFirstTimeDictionaryInformPnael", 1);
                return true;
            }
        }
        return false;
    }

    public bool isFirstTimeExtraWord()
    {

        if (!PlayerPrefs.HasKey("isFirstTimeExtraWord"))
        {
            PlayerPrefs.SetInt("isFirstTimeExtraWord", 1);
            return true;
        }
        else
        {
            if (PlayerPrefs.GetInt("isFirstTimeExtraWord", 0) == 0)
            {
                PlayerPrefs.SetInt("isFirstTimeExtraWord", 1);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each of the three remote-config positions can open the rate panel once, tracked by its own
    /// key. The DontAskAgainRatePanel key, when present, blocks all of them.
    /// </summary>
    public bool isTimeToOpenRatePanel()
    {
        if (PlayerPrefs.HasKey("DontAskAgainRatePanel"))
        {
            return false;
        }
        if (currentPuzzleIndex == RemoteConfigController.rate_index)
        {
            if (!PlayerPrefs.HasKey("rateUsThresholdIndex"))
            {
                PlayerPrefs.SetInt("rateUsThresholdIndex", 1);
                return true;
            }
            else
            {
                if (PlayerPrefs.GetInt("rateUsThresholdIndex", 0) == 0)
                {
                    PlayerPrefs.SetInt("rateUsThresholdIndex", 1);
                    return true;
                }
            }
        }

        if (currentPuzzleIndex == RemoteConfigController.rate_index_2)
        {
            if (!PlayerPrefs.HasKey("rateUsThresholdIndex1"))
            {
                PlayerPrefs.SetInt("rateUsThresholdIndex1", 1);
                return true;
            }
            else
            {
                if (PlayerPrefs.GetInt("rateUsThresholdIndex1", 0) == 0)
                {
                    PlayerPrefs.SetInt("rateUsThresholdIndex1", 1);
                    return true;
                }
            }
        }
        if (currentPuzzleIndex == RemoteConfigController.rate_index_3)
        {
            if (!PlayerPrefs.HasKey("rateUsThresholdIndex2"))
            {
                PlayerPrefs.SetInt("rateUsThresholdIndex2", 1);
                return true;
            }
            else
            {
                if (PlayerPrefs.GetInt("rateUsThresholdIndex2", 0) == 0)
                {
                    PlayerPrefs.SetInt("rateUsThresholdIndex2", 1);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shows once after the highest position reaches swipeLetterThresholdIndex, which Start sets to
    /// 10.
    /// </summary>
    public bool isTimeToOpenSetswipepanelrate()
    {
        if (highestPuzzleIndex >= swipeLetterThresholdIndex)
        {
            if (!PlayerPrefs.HasKey("swipeLetterThresholdIndex"))
            {
                PlayerPrefs.SetInt("swipeLetterThresholdIndex", 1);
                return true;
            }
            else
            {
                if (PlayerPrefs.GetInt("swipeLetterThresholdIndex", 0) == 0)
                {
                    PlayerPrefs.SetInt("swipeLetterThresholdIndex", 1);
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the saved highest index from PlayerPrefs rather than the field. It shows once from
    /// position 12 onward, and the key is set on that first call.
    /// </summary>
    public bool isTimeToOpenBayramPanel()
    {
        if (PlayerPrefs.GetInt("HighestPuzzleIndex", 0) < 12)
        {
            return false;
        }
        if (!PlayerPrefs.HasKey("BayramOfferShowed"))
        {
            PlayerPrefs.SetInt("BayramOfferShowed", 1);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the saved highest index against the remote-config DailyInformIndex and returns true
    /// only on the first qualifying call.
    /// </summary>
    public bool isTimeToOpenDailyInformPanel()
    {
        if (PlayerPrefs.GetInt("HighestPuzzleIndex", 0) >= RemoteConfigController.DailyInformIndex)
        {
            if (!PlayerPrefs.HasKey("isTimeToOpenDailyInformPanel"))
            {

                Debug.Log("true 1");
                PlayerPrefs.SetInt("isTimeToOpenDailyInformPanel", 1);
                return true;
            }
            else
            {
              

                if (PlayerPrefs.GetInt("isTimeToOpenDailyInformPanel", 0) == 0)
                {

                    Debug.Log("true 2");

                    PlayerPrefs.SetInt("isTimeToOpenDailyInformPanel", 1);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Stores a SHA-256 hex string of "OpenAds", the salt text and the device identifier under
    /// "noads", which isAdsRemoved later recomputes and compares. It then refreshes the level UI
    /// and resolution and closes the banner and cross-promo ads.
    /// </summary>
    public void RemoveAds()
    {
        string uniqueID = SystemInfo.deviceUniqueIdentifier;


        string firstKey = "YOUR_NOADS_SALT";
        string secondKey = firstKey + uniqueID;   

        System.Security.Cryptography.SHA256Managed crypt = new System.Security.Cryptography.SHA256Managed();  
        string hash = string.Empty;  
        byte[] crypto = crypt.ComputeHash(System.Text.Encoding.UTF8.GetBytes("OpenAds"+secondKey), 0,  
            System.Text.Encoding.UTF8.GetByteCount("OpenAds"+secondKey));  
        foreach (byte bit in crypto)  
        {  
            // "x2" writes each byte as two lowercase hex digits, giving a 64-character string for
            // the 32-byte hash.
            hash += bit.ToString("x2");  
        }

        PlayerPrefs.SetString("noads", hash);
        PlayerPrefs.Save();
        LevelManager.instance.setWordBagButton();
        LevelManager.instance.SetGameResolution();
        AdsController.instance.CloseAdmobBanner();
        AdsController.instance.CloseCrossBannerAds();
    }

    /// <summary>
    /// adsno 1 means banner and 2 means interstitial. Each counts as removed while the player's
    /// highest position is below the remote-config start. Example: banner_ads_begin 5 with highest
    /// 3 returns true. Any other number returns false unless ads were removed outright.
    /// </summary>
    public bool isAdsRemoved(int adsno)
    {
        if (isAdsRemoved())
        {
            return true;
        }

        if (adsno == 1)
        {
            return RemoteConfigController.banner_ads_begin > instance.highestPuzzleIndex;
        }
        if (adsno == 2)
        {
            return RemoteConfigController.interstitial_ads_begin > instance.highestPuzzleIndex;
        }

        return false;
    }

    /// <summary>
    /// True in test mode, or when the stored "noads" string equals the hash recomputed for this
    /// device; with no stored value the empty default never matches.
    /// </summary>
    public bool isAdsRemoved()
    {

        if (LevelManager.instance.isTestModeOn)
        {
            return true;
        }
        string uniqueID = SystemInfo.deviceUniqueIdentifier;


        string firstKey = "YOUR_NOADS_SALT";
        string secondKey = firstKey + uniqueID;   

        System.Security.Cryptography.SHA256Managed crypt = new System.Security.Cryptography.SHA256Managed();  
        string hash = string.Empty;  
        byte[] crypto = crypt.ComputeHash(System.Text.Encoding.UTF8.GetBytes("OpenAds"+secondKey), 0,  
            System.Text.Encoding.UTF8.GetByteCount("OpenAds"+secondKey));  
        foreach (byte bit in crypto)  
        {  
            hash += bit.ToString("x2");  
        }


        string isremoved = PlayerPrefs.GetString("noads",string.Empty);

        if (isremoved == hash)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Schedules nothing when the notification setting is 0; otherwise it schedules a weekly
    /// reminder and a reminder a few days out.
    /// </summary>
    public void SetNotification()
    {

        if (SettingsController.instance.AllowNotification == 0)
        {
            return;
        }

        SetRepeatNotification();
        SetNextDayNotification();


    }

    /// <summary>
    /// Sets a weekly repeating reminder for the coming Saturday at 18:55. With no saved regular
    /// progress or no found words, it uses a message from the type 3 or type 1 list. Otherwise it
    /// uses a type 2 message that names the shortest unfound word of the current puzzle. Each list
    /// comes from remote config as text separated by '-'.
    /// </summary>
    void SetRepeatNotification()
    {
       
        DateTime closestSaturday = GetClosestSaturday();
        TimeSpan ts = closestSaturday - DateTime.Now;

        // Reads the regular puzzle's saved index, whatever puzzle type is active, and also
        // refreshes the field.
        int puzzleIndexToSave = PuzzleIndexToSave = PlayerPrefs.GetInt("PuzzleIndexToSave", -1);

        string message = string.Empty;

        if (puzzleIndexToSave == -1 || foundPuzzleWordIndexes.Count == 0)
        {
            // && binds tighter than ||, so when currentPuzzleIndex is -1 the type 3 message is
            // always chosen. Otherwise it is chosen by a coin flip, and only when the reminder is
            // at least 24 hours away. Random.Range(0, 2) on ints returns 0 or 1.
            if (currentPuzzleIndex == -1 || Random.Range(0, 2) == 0 && ts.TotalHours >= 24)
            {
                string[] type3parts = RemoteConfigController.noti_type_3.Split(new string[] { "-" },
                    StringSplitOptions.RemoveEmptyEntries);

                message = type3parts[Random.Range(0, type3parts.Count())];
            }
            else
            {
                string[] type1parts = RemoteConfigController.noti_type_1.Split(new string[] { "-" },
                        StringSplitOptions.RemoveEmptyEntries);

                // "***" in the template is replaced with the current puzzle's upper-level display
                // text.
                message = type1parts[Random.Range(0, type1parts.Count())]
              .Replace("***", puzzleList[currentPuzzleIndex].puzzleUpperDisplay);
            }

        }

        else
        {

            List<string> remainingWords = new List<string>();
            for (int j = 0; j < puzzleList[currentPuzzleIndex].PuzzleWords.Count; j++)
            {
                if (!foundPuzzleWordIndexes.Contains(j))
                {
                    remainingWords.Add(puzzleList[currentPuzzleIndex].PuzzleWords[j].word);
                }
            }
            // When several unfound words share the shortest length, FirstOrDefault takes the
            // earliest one in PuzzleWords order.
            int minLength = remainingWords.Min(y => y.Length);
            string shortestWord = remainingWords.FirstOrDefault(x => x.Length == minLength);


            string[] type2parts = RemoteConfigController.noti_type_2.Split(new string[] { "-" },
                        StringSplitOptions.RemoveEmptyEntries);
            message = type2parts[Random.Range(0, type2parts.Count())]
                .Replace("***", "\"" + shortestWord + "\"");
        }



        var notificationParams = new NotificationParams
        {
            Id = NotificationIdHandler.GetNotificationId(),
            Delay = ts,
            
            Title = "Kelime Gezmece",        
            
            Message = message,
            Ticker = message,
            Sound = true,
            Vibrate = true,
            Vibration = new[] { 500, 500, 500 },
            Light = true,
            LightOnMs = 1000, 
            LightOffMs = 1000,
            LightColor = Color.magenta,           
            SmallIcon = NotificationIcon.Heart,
            SmallIconColor = new Color32(232, 78, 46, 255),          
            LargeIcon = "app_icon",         
            ExecuteMode = NotificationExecuteMode.Exact,   
            Repeat = true,           
            RepeatInterval = TimeSpan.FromDays(7)
        };

        NotificationManager.SendCustom(notificationParams); 
    }

    /// <summary>
    /// Sends a one-time reminder at GetNextNotificationTime and picks its message with the same
    /// type 3 or type 1 rule as the weekly reminder.
    /// </summary>
    void SetNextDayNotification()
    {

        string message = string.Empty;
        DateTime nextTime = GetNextNotificationTime();
        TimeSpan ts = nextTime - DateTime.Now;

        if (currentPuzzleIndex == -1 || Random.Range(0, 2) == 0&& ts.TotalHours >= 24)
        {
            string[] type3parts = RemoteConfigController.noti_type_3.Split(new string[] { "-" },
                StringSplitOptions.RemoveEmptyEntries);

             message = type3parts[Random.Range(0, type3parts.Count())];
        }
        else
        {
            string[] type1parts = RemoteConfigController.noti_type_1.Split(new string[] { "-" },
                    StringSplitOptions.RemoveEmptyEntries);

            message = type1parts[Random.Range(0, type1parts.Count())]
              .Replace("***", puzzleList[currentPuzzleIndex].puzzleUpperDisplay);
        }

        NotificationManager.SendWithAppIcon(ts
            , "Kelime Gezmece"
            , message
            , new Color32(232, 78, 46, 255)
            , NotificationIcon.Heart
            , false);
    }

    /// <summary>
    /// Starts from midnight today, moves to tomorrow from 19:00 onward, then walks forward to a
    /// Saturday and adds 18:55. Example: Saturday at 20:00 gives the following Saturday; Saturday
    /// at 10:00 gives the same day at 18:55.
    /// </summary>
    DateTime GetClosestSaturday()
    {
        DateTime now = DateTime.Today;

        if (DateTime.Now.Hour > 18)
        {
            now = now.AddDays(1);
        }

        while (now.DayOfWeek != DayOfWeek.Saturday)
        {
            now = now.AddDays(1);
        }

        return now.AddHours(18).AddMinutes(55);
    }

    /// <summary>
    /// Returns 18:55 on the day that is next_notification_day_count days after today, with one
    /// extra day when today is Thursday. Example with a count of 1: Wednesday gives Thursday 18:55,
    /// and Thursday gives Saturday 18:55.
    /// </summary>
    DateTime GetNextNotificationTime()
    {
        DateTime now = DateTime.Today;

        DateTime returndatetime;
        
        DateTime t = DateTime.Now;

        int notificationdaycount = RemoteConfigController.next_notification_day_count;
        if (t.DayOfWeek == DayOfWeek.Thursday)
        {
            returndatetime = now.AddDays(notificationdaycount + 1).AddHours(18).AddMinutes(55);
        }
        else
        {
            returndatetime = now.AddDays(notificationdaycount).AddHours(18).AddMinutes(55);
        }

       

        return returndatetime;
    }

    void RegisterForNotifications()
    {
    
    }

    public void CancelAllNotifications()
    {
        NotificationManager.CancelAll();
    }

    /// <summary>
    /// Shows once, and only when the highest position equals the remote-config DontLikeAdsIndex
    /// exactly, so a player who moves past that position without the check running there never sees
    /// it.
    /// </summary>
    public bool isTimeToShowNoAdsPanel()
    {
        if (PlayerPrefs.GetInt("isFirstTimeNoAdsPanel", 0) == 0 && highestPuzzleIndex == RemoteConfigController.DontLikeAdsIndex)
        {
            PlayerPrefs.SetInt("isFirstTimeNoAdsPanel", 1);
            return true;
        }
        return false;
    }
}
