/*
 * A persistent singleton that, two seconds after start, configures and activates Google Play Games
 * and, if the user is not yet authenticated, requests sign-in, setting isActivate on success.
 * ReportScore posts to the Android leaderboard through Unity's Social API only when signed in, and
 * ShowLeaderboard plays a click sound, logs a Firebase Analytics event and opens the Play Games
 * leaderboard UI when signed in.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class LeaderBoardManager : MonoBehaviour
{
    public static LeaderBoardManager instance = null;

    public string LeaderboardIdForAndroid = "YOUR_ANDROID_LEADERBOARD_ID";
    public string LeaderboardIdForIOS = "YOUR_IOS_LEADERBOARD_ID";

    public bool isActivate = false;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        Debug.Log("Awake of leadarboard...");
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(2f);
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                                                                          .Build();
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.InitializeInstance(config);
        // Activate makes Play Games the active Social platform, which is why Social.localUser and
        // Social.ReportScore below go through it.
        PlayGamesPlatform.Activate();

        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.Authenticate((bool success) => {
                if (success)
                {
                    isActivate = true;
                    Debug.Log("Signed in as: " + Social.localUser.userName);
                }
                else
                {
                    Debug.Log("++++++++++++++++++ Authentication failed");
                }
            }, true);
        }
        yield return null;

        AuthenticateToGameCenter();
    }

    public void AuthenticateToGameCenter()
    {
    }

    public void ReportScore(long score)
    {
        // When not signed in, the score is dropped without being queued or retried.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, LeaderboardIdForAndroid, (bool success) => {
                if (success)
                {
                    Debug.Log("Update Score Success");
                }
                else
                {
                    Debug.Log("Update Score Fail");
                }
            });
        }
    }

    public void ShowLeaderboard()
    {
        SoundManager.instance.PlayButtonClick();
        Firebase.Analytics.FirebaseAnalytics.LogEvent("ce_leaderboard_click");

        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderboardIdForAndroid);
        }
        else
        {
            Debug.Log("Cannot show leaderboard: not authenticated");
        }
    }
}
