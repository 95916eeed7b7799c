/*
 * When the component starts, it builds one top-positioned banner view and loads an ad into it with
 * an empty request. The view is destroyed with the component.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour {
	private BannerView bannerView;

	// Use this for initialization
	public void Start () {
		this.RequestBanner ();
	}
	
	private void RequestBanner()
	{
		string adUnitId = "YOUR_AD_UNIT_ID";
		
		// Create a 320x50 banner at the top of the screen.
		bannerView = new BannerView (adUnitId, AdSize.Banner, AdPosition.Top);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder ().Build ();
		// Load the banner with the request.
		bannerView.LoadAd (request);
		
	}

	public void OnDestroy () {
		bannerView.Destroy ();
	}
	
}
