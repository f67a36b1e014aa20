// Stand-ins for the ad services (InMobi, StartApp, AdColony, Vungle): each prints what it was asked.
// No ad is ever available: banner requests fail with an error event and videos are unavailable, so
// the game's own fallback chains run.
using System;
using UnityEngine;

public enum InMobiAdPosition { TopCenter, BottomCenter }
public enum InMobiAdSize { Banner_320x50 }
public enum IMErrorCode { NO_FILL }

public static class InMobiAndroidManager {
	public static event Action<IMErrorCode> onBannerRequestFailedEvent;
	public static event Action onBannerRequestSucceededEvent;
	internal static void BannerRequestFailed(IMErrorCode error) { if (onBannerRequestFailedEvent != null) onBannerRequestFailedEvent(error); }
}

public static class InMobiAndroid {
	public static void initialize(string appId) { Host.Say("InMobi: initialize"); }
	public static void createBanner(InMobiAdPosition position, string appId, InMobiAdSize size, int refreshInterval) {
		Host.Say("InMobi: banner " + size + " at " + position + " requested");
		// Every banner request fails with NO_FILL within this call; the real SDK answers later,
		// after a network request.
		InMobiAndroidManager.BannerRequestFailed(IMErrorCode.NO_FILL);
	}
}

namespace StartApp {
	public static class StartAppWrapper {
		public enum BannerType { AUTOMATIC }
		public enum BannerPosition { BOTTOM, TOP }
		public static void init() { Host.Say("StartApp: init"); }
		public static void loadAd() { Host.Say("StartApp: load ad"); }
		public static void addBanner(BannerType type, BannerPosition position) { Host.Say("StartApp: banner " + type + " at " + position); }
		public static void showAd(bool exitAd = false) { Host.Say("StartApp: show " + (exitAd ? "exit ad" : "ad")); }
		public static void doHome() { Host.Say("StartApp: home"); }
	}
}

public static class AdColony {
	public static void Configure(string appVersion, string appId, string[] zoneIds) { Host.Say("AdColony: configure"); }
	/// <summary>
	/// Always false here; the real SDK answers true once a video has loaded.
	/// </summary>
	public static bool IsVideoAvailable(string zoneId) { return false; }
	public static void ShowVideoAd(string zoneId) { Host.Say("AdColony: show video"); }
}

public static class VungleAndroid {
	public static void init(string appId) { Host.Say("Vungle: init"); }
	public static bool isVideoAvailable() { return false; }
	public static void displayAdvert() { Host.Say("Vungle: display advert"); }
}
