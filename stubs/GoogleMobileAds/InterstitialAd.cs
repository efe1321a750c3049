// Stand-in for Google Mobile Ads' InterstitialAd (GoogleMobileAds.Api), written for this project from its callers.
// No ad network is reached: the ad loads at once, and showing it prints it and closes it at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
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
            Debug.Log("AdMob interstitial " + adUnitId + " shown");
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }

        // Releases the ad: it no longer loads, shows or calls its handlers.
        public void Destroy()
        {
            loaded = false;
            OnAdClosed = null;
        }
    }
}
