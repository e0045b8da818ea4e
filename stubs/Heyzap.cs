// Stand-in for the Heyzap SDK (HeyzapAds, HZInterstitialAd, HZIncentivizedAd): prints what it would
// show. A fetch makes a rewarded video available; showing it tells the listener "show" and then
// "incentivized_result_complete" on the next frame, as the SDK does.
using UnityEngine;

namespace Heyzap {

	public static class HeyzapAds {
		public const int FLAG_NO_OPTIONS = 0;

		public static void start(string publisherId, int options) {
			Debug.Log("[Ads] Heyzap started");
		}
	}
}

public static class HZInterstitialAd {
	public static void show(string tag) {
		Debug.Log("[Ads] Heyzap interstitial shown");
	}
}

public static class HZIncentivizedAd {
	public delegate void AdDisplayListener(string state, string tag);
	static AdDisplayListener listener;
	static bool available;

	public static void fetch(string tag) {
		available = true;
	}

	public static bool isAvailable(string tag) {
		return available;
	}

	public static void show(string tag) {
		if (!available)
			return;
		available = false;
		Debug.Log("[Ads] Heyzap rewarded video shown");
		Engine.After(0, null, () => {
			if (listener != null) {
				listener("show", tag);
				listener("incentivized_result_complete", tag);
			}
		});
	}

	public static void setDisplayListener(AdDisplayListener displayListener) {
		listener = displayListener;
	}
}
