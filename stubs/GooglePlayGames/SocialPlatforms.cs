// Stand-in for the Unity engine's social API (UnityEngine.SocialPlatforms), written for this project from its callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        string userName { get; }

        string id { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);

        void ShowLeaderboardUI();
    }

    // Sign-in succeeds at once; the best score per leaderboard is kept in memory.
    public class Local : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser();
        private readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool success = user.authenticated;
            if (success)
            {
                long best;
                if (!scores.TryGetValue(board, out best) || score > best)
                {
                    scores[board] = score;
                }
                Debug.Log("Leaderboard " + board + ": reported " + score + ", best " + scores[board]);
            }
            if (callback != null)
            {
                callback(success);
            }
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards:");
            foreach (string board in scores.Keys)
            {
                ShowLeaderboardUI(board);
            }
        }

        public void ShowLeaderboardUI(string board)
        {
            long best;
            if (scores.TryGetValue(board, out best))
            {
                Debug.Log("Leaderboard " + board + ": 1. " + user.userName + " " + best);
            }
            else
            {
                Debug.Log("Leaderboard " + board + ": no scores");
            }
        }
    }

    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public string userName { get; private set; }

        public string id { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            userName = "Local Player";
            id = "local";
            Debug.Log("Social: signed in as " + userName);
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>
    /// Unlike Unity's Game Center platform, this only inherits the in-memory local platform, so
    /// scores and leaderboards stay in the log.
    /// </summary>
    public class GameCenterPlatform : Local
    {
    }
}
