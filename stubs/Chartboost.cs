// Stand-in for the Chartboost SDK (ChartboostSDK): prints what it would cache and show.
using UnityEngine;

namespace ChartboostSDK {

	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default");
		string name;

		CBLocation(string name) {
			this.name = name;
		}

		public override string ToString() {
			return name;
		}
	}

	public static class Chartboost {
		public static void cacheInterstitial(CBLocation location) {
			Debug.Log("[Ads] Chartboost interstitial cached at " + location);
		}

		public static void showInterstitial(CBLocation location) {
			Debug.Log("[Ads] Chartboost interstitial shown at " + location);
		}
	}
}
