// Stand-in for Google Mobile Ads' RewardBasedVideoAd and Reward (GoogleMobileAds.Api), written for this project from its callers.
// No ad network is reached: a video loads at once, and showing it is printed, rewards and closes.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        bool loaded;

        RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("AdMob rewarded video shown");
            if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}
