/*
 * Keeps one ads object alive across scene loads and sends show requests to several ad networks:
 * AdMob banner and interstitial, Unity Ads, Chartboost and Heyzap. Awake enforces the single
 * instance. Start creates and loads the AdMob ads, starts Heyzap and caches a Chartboost
 * interstitial. Other scripts, such as UIManager, then call the public Show methods. Most Show
 * methods first check the NoAds preference, a string compared against "true". The AdMob event
 * handlers only log, except the interstitial close handler, which loads a replacement.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using ChartboostSDK;

public class GoogleMobileAdsImplement : MonoBehaviour
{
	
	/// <summary>
	/// Label that the Heyzap display listener writes to when a rewarded video completes, so it must
	/// be assigned before that event arrives.
	/// </summary>
	public Text callBack;
	/// <summary>
	/// Optional; IncentivizedHeyApp checks it for null before logging a screen through its
	/// GoogleAnalyticsV3 component.
	/// </summary>
	public GameObject googleAnalyticsObj;	
	
	private BannerView bannerView;
	private InterstitialAd interstitial;

	/// <summary>
	/// Sent as the color_bg extra on every AdRequest; because each load builds a new request, a
	/// change here applies from the next load on.
	/// </summary>
	public string adBackgroundColor = "9B30FF";

	/// <summary>
	/// Static, so it outlives scene reloads and records that the first instance has already been
	/// kept.
	/// </summary>
	private static bool objCreated = false;
	void Awake()
	{
		// The first instance persists across scene loads, and any later copy destroys itself.
		// Destroy takes effect at the end of the frame, so the rest of Awake still runs for that
		// copy.
		if (!objCreated) {
			DontDestroyOnLoad(gameObject);
			objCreated = true;
		}else {
			Destroy(gameObject);
		}
		

		
		
				Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", true); // Initialize Unity Ads
		
	}
	public void ShowUnityAds()
	{
		// Ads are suppressed only when the stored string is exactly "true"; a missing key does not
		// match, so ads show.
		if (PlayerPrefs.GetString ("NoAds") == "true") 
		{
			return;
		}
		Advertisement.Show(); // show Advertisement
	}
	
	public void ShowChartboost()
	{
		
		// No NoAds check here; caching right after showing prepares the next interstitial for the
		// same location.
		Chartboost.showInterstitial(CBLocation.Default);
		Chartboost.cacheInterstitial(CBLocation.Default);
				Debug.Log ("Show Chartboost" );
		
	}
	
	
	void Start()
	{


		
		// Both AdMob ads are created only here, so ShowBanner and ShowInterstitial depend on Start
		// having run; ShowBanner uses bannerView without a null check.
		RequestInterstitial();
		RequestBanner();

	 

		// Delays the first show by 1.2 seconds, giving the banner request time to load.
		Invoke("ShowBanner",1.2f);


		Heyzap.HeyzapAds.start ("YOUR_HEYZAP_PUBLISHER_ID",Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
		
		
		// Prefetch so the first ShowChartboost call finds an ad cached.
		Chartboost.cacheInterstitial(CBLocation.Default);

	}

	public void ShowInterstitial()
	{
		if (PlayerPrefs.GetString ("NoAds") == "true") 
		{
			return;
		}

		// If no ad is loaded yet, this call shows nothing and only starts a new request, so a
		// later call can find one ready.
		if (interstitial.IsLoaded()) {
			print("Admob- Showing Interstitial Ad");
			interstitial.Show();
		} else {
			print("Admob- Interstitial is not ready yet.");
			interstitial.LoadAd(createAdRequest());
		}
	}

	public void ShowBanner()
	{
		if (PlayerPrefs.GetString ("NoAds") == "true") 
		{
			return;
		}

		bannerView.Show ();
	}

	public void HideBanner()
	{
		print("Admob- Hide Banner Ad");
		// The null check lets UIManager.Start call this before this object's Start has created the
		// banner.
		if (bannerView != null) {
			bannerView.Hide();
		}

	}
	
	
	public void ShowHeyzApp()
	{
		if (PlayerPrefs.GetString ("NoAds") == "true") 
		{
			return;
		}
		
		HZInterstitialAd.show ("default");
	}

	
	public void IncentivizedHeyApp() { 
		if (PlayerPrefs.GetString ("NoAds") == "true") 
		{
			return;
		}
		
		// Shows only an already fetched ad; the fetch below runs either way, so a later call can
		// find one available.
		if (HZIncentivizedAd.isAvailable ("default")) {
			
			
			HZIncentivizedAd.show ("default"); 
			if ( googleAnalyticsObj != null ) {
				googleAnalyticsObj.GetComponent<GoogleAnalyticsV3>().LogScreen("HeyZapp Watching Video");
			}
			
			// Only incentivized_result_complete changes anything visible, by writing to callBack;
			// the other states log or do nothing.
			HZIncentivizedAd.AdDisplayListener listener = delegate( string adState, string adTag ) {
				if ( adState.Equals("show") ) {
					Debug.Log ("HeyzapAds show");
				}
				if ( adState.Equals("hide") ) {
					Debug.Log (" HeyzapAds hide");
				}
				if ( adState.Equals("click") ) {
					
				}
				if ( adState.Equals("failed") ) {
					
				}
				if ( adState.Equals("available") ) {
				}
				if ( adState.Equals("fetched_failed") ) {
					Debug.Log("HeyzapAds fetched_failed");
				}
				if ( adState.Equals("incentivized_result_complete") ) {
					Debug.Log("HeyzapAds incentivized_result_complete");
					callBack.text = "Heyzapp Call back incentive!";
				}
				if ( adState.Equals("incentivized_result_incomplete") ) {
					
					
				}
				
			};
			HZIncentivizedAd.setDisplayListener(listener);
		}
		// Always requests the next video, whether or not one was shown.
		HZIncentivizedAd.fetch ("default");
		
	}
	
	
		private void RequestBanner()
	{
		
		string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
		
		// Create a smart banner at the bottom of the screen.
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		// Register for ad events.
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;
		// Load a banner ad.
		bannerView.LoadAd(createAdRequest());
		
		
	}
	
	private void RequestInterstitial()
	{
		
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
		
		// Create an interstitial.
		interstitial = new InterstitialAd(adUnitId);
		// Register for ad events.
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		// Load an interstitial ad.
		interstitial.LoadAd(createAdRequest());
	}
	
	private AdRequest createAdRequest()
	{
		// Built fresh for each load: test devices, a keyword, targeting fields and the colour
		// extra.
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
				.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
				.AddKeyword("game")
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", adBackgroundColor)
				.Build();
	}
	
	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		print("Admob- HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("Admob- HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleAdOpened(object sender, System.EventArgs args)
	{
		print("Admob- HandleAdOpened event received");
	}

	void HandleAdClosing(object sender, System.EventArgs args)
	{
		print("Admob- HandleAdClosing event received");
	}

	public void HandleAdClosed(object sender, System.EventArgs args)
	{
		print("Admob- HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, System.EventArgs args)
	{
		print("Admob- HandleAdLeftApplication event received");
	}

	public void HandleInterstitialLoaded(object sender, System.EventArgs args)
	{
		print("Admob- HandleInterstitialLoaded event received.");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("Admob- HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, System.EventArgs args)
	{
		print("Admob- HandleInterstitialOpened event received");
	}

	void HandleInterstitialClosing(object sender, System.EventArgs args)
	{
		print("Admob- HandleInterstitialClosing event received");
	}

	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{
		print("Admob- HandleInterstitialClosed event received");
		// Reloading on close means the next ShowInterstitial finds an ad ready instead of falling
		// back to its own request.
		interstitial.LoadAd(createAdRequest());

	}

	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
	{
		print("Admob- HandleInterstitialLeftApplication event received");
	}

}
