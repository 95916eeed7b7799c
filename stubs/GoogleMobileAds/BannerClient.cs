/*
 * A plain stand-in for the ad plugin's platform banner client: it reaches no ad network and
 * prints what a real banner would be, when it is created and when an ad is loaded into it.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal class BannerClient : IGoogleMobileAdsBannerClient
    {
        string banner;

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            banner = "banner " + adUnitId + " " + adSize.Width + "x" + adSize.Height + " at " + position;
            Debug.Log("Ad stand-in: " + banner + " created (no ad network)");
        }

        public void LoadAd(AdRequest request) => Debug.Log("Ad stand-in: ad requested for " + banner);

        public void ShowBannerView() => Debug.Log("Ad stand-in: " + banner + " shown");

        public void HideBannerView() => Debug.Log("Ad stand-in: " + banner + " hidden");

        public void DestroyBannerView() => Debug.Log("Ad stand-in: " + banner + " destroyed");
    }
}
