// Stand-in for Google Mobile Ads' BannerView (GoogleMobileAds.Api), written for this project from its callers.
// No ad network is reached: the banner loads at once, and showing or hiding it is printed.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public bool IsShowing { get; private set; }
        readonly string adUnitId;
        readonly AdSize adSize;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.adSize = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            IsShowing = true;
            Debug.Log("AdMob banner " + adUnitId + " loaded (" + adSize + ", " + position + ")");
        }

        public void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            Debug.Log("AdMob banner shown");
        }

        public void Hide()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            Debug.Log("AdMob banner hidden");
        }
    }
}
