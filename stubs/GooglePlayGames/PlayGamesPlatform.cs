// Stand-in for Google Play Games plugin's PlayGamesPlatform (GooglePlayGames), written for this project from its callers.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform instance;

        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
                }
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance != null)
            {
                return;
            }
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            if (DebugLogEnabled)
            {
                Debug.Log("PlayGames: activated");
            }
            return Instance;
        }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            // The silent flag is ignored and sign-in succeeds at once through the local user,
            // where Google Play Games may show UI or fail.
            localUser.Authenticate(callback);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
