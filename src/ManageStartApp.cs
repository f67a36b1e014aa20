/*
 * Drives several ad SDKs from one persistent object: ManagedInitAds starts them when a network is
 * reachable, then banners and interstitials are shown through a provider index with fallback.
 * Interstitials try AdColony, then Vungle, then StartApp, while banner failure callbacks move from
 * Amazon to InMobi and from InMobi to StartApp. The static indices and failure flags are shared
 * across these calls, and ManagedInitAds must run before anything is shown.
 */
using UnityEngine;

public class ManageStartApp : MonoBehaviour {

	/// <summary>
	/// Banner provider: 1 is InMobi, 2 is StartApp, and any other value creates no banner.
	/// </summary>
	private static int BannerAdType;
	/// <summary>
	/// Interstitial provider: 0 is AdColony, 1 is Vungle, 2 is StartApp.
	/// </summary>
	private static int InterstitialAdType;
	private bool isStartAppInited;
	private bool isTopBanner = false;
	public bool amazonFailed;
	public bool inmobiFailed;
	public bool samsungFailed;
	public bool isShowingBanner;
	private bool exitedWithExitAdButton;
	
	private string InmobiAppID = "YOUR_INMOBI_APP_ID";
	private string VungleID = "YOUR_VUNGLE_APP_ID";
	private string ADCAppID = "YOUR_ADCOLONY_APP_ID";
	private string ADCZoneID = "YOUR_ADCOLONY_ZONE_ID";
	
	void OnEnable() {
		
		InMobiAndroidManager.onBannerRequestFailedEvent += onBannerRequestFailedEvent;
		InMobiAndroidManager.onBannerRequestSucceededEvent += onBannerRequestSucceededEvent;
	}
	
	void OnDisable() {
		
		InMobiAndroidManager.onBannerRequestFailedEvent -= onBannerRequestFailedEvent;
		InMobiAndroidManager.onBannerRequestSucceededEvent -= onBannerRequestSucceededEvent;
	}
	
	void Start () {
		// Keeps this object across scene loads, so its event subscriptions, flags and exit
		// handling stay live.
		DontDestroyOnLoad(this);
		BannerAdType = 0;
		InterstitialAdType = 0;
	}

	public void ManagedInitAds () {

		if (Application.internetReachability != NetworkReachability.NotReachable) {
			print("ManagedInitAds");
			
			//Inmobi
			InMobiAndroid.initialize(InmobiAppID);
			
			//StartApp
			if (!isStartAppInited) {
				// The guard makes StartApp initialize only once, while the loadAd call below runs
				// on every call to preload an ad.
				StartApp.StartAppWrapper.init();
				isStartAppInited = true;
			}
			StartApp.StartAppWrapper.loadAd();
			
			//AdColony
			AdColony.Configure("version:1.0.0,store:google", ADCAppID, new string[] { ADCZoneID });
			
			//Vungle
			VungleAndroid.init(VungleID);
		}
	}

	public void ManagedShowBanner () {
		
		// Stops a second banner from being created. StartApp sets this flag at once, but InMobi
		// sets it only in its success event.
		if (!isShowingBanner) {
			print("ManagedShowBanner - isTopBanner:" + isTopBanner + "-" + BannerAdType);
			switch (BannerAdType) {
			case 1:
				//Inmobi
				if (isTopBanner) {
					InMobiAndroid.createBanner(InMobiAdPosition.TopCenter, InmobiAppID, InMobiAdSize.Banner_320x50, 20);
				} else {
					InMobiAndroid.createBanner(InMobiAdPosition.BottomCenter, InmobiAppID, InMobiAdSize.Banner_320x50, 20);
				}
				break;
			case 2:
				//StartApp
				if (isTopBanner) {
					StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC,	StartApp.StartAppWrapper.BannerPosition.TOP);
				} else {
					StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC, StartApp.StartAppWrapper.BannerPosition.BOTTOM);
				}
				isShowingBanner = true;
				break;
			}
		}
	}
	public void ManagedShowInterstitial () {
		
		print("ManagedShowInterstitial");
		switch (InterstitialAdType) {
		case 0:
			// Each unavailable provider calls ManagedLoadNextInterstitialAdProvider, which
			// re-enters this method with the next index. For example, if 0 fails and then 1 fails,
			// index 2 shows StartApp.
			if (AdColony.IsVideoAvailable(ADCZoneID)) {
				AdColony.ShowVideoAd(ADCZoneID);
			} else {
				print("AdColony Failed");
				ManagedLoadNextInterstitialAdProvider(1);
			}
			break;
		case 1:
			if (VungleAndroid.isVideoAvailable()) {
				VungleAndroid.displayAdvert();
			} else {
				print("Vungle Failed");
				ManagedLoadNextInterstitialAdProvider(2);
			}
			break;
		case 2:
			StartApp.StartAppWrapper.showAd();
			StartApp.StartAppWrapper.loadAd();
			break;
		}
		// Runs after any nested call returns, so every new request starts again from AdColony.
		InterstitialAdType = 0;
	}
	
	public void ManagedLoadNextBannerAdProvider(int index) {
		BannerAdType = index;
		ManagedShowBanner ();
	}
	public void ManagedLoadNextInterstitialAdProvider(int index) {
		InterstitialAdType = index;
		ManagedShowInterstitial ();
	}
	
	//Inmobi Events
	void onBannerRequestFailedEvent(IMErrorCode error) {
		// The flag makes the switch to StartApp happen only once, even if InMobi reports more
		// failures.
		if (!inmobiFailed) {
			print("Inmobi onBannerRequestFailedEvent: " + error);
			inmobiFailed = true;
			ManagedLoadNextBannerAdProvider(2);
		}
	}
	
	void onBannerRequestSucceededEvent() {
		print("Inmobi: onBannerRequestSucceededEvent");
		isShowingBanner = true;
	}
	
	void OnAmazonFailed(string message) {
		if (!amazonFailed) {
			print("OnAmazonFailed:" + message);
			amazonFailed = true;
			ManagedLoadNextBannerAdProvider(1);
		}
	}
	
	public void ManagedShowAdAndExit() {
		exitedWithExitAdButton = true;
		StartApp.StartAppWrapper.showAd(true);
	}
	
	void OnApplicationPause (bool pauseStatus) {
		// Only after ManagedShowAdAndExit: pausing calls doHome, and resuming preloads another
		// StartApp ad.
		if (exitedWithExitAdButton) {
			if (pauseStatus) {
				StartApp.StartAppWrapper.doHome();
			} else {
				StartApp.StartAppWrapper.loadAd();
			}
		}
	}
}
