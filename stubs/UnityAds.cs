// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): prints what it would show.
namespace UnityEngine.Advertisements {

	public static class Advertisement {
		public static void Initialize(string appId, bool testMode) {
			Debug.Log("[Ads] Unity Ads initialized");
		}

		public static void Show() {
			Debug.Log("[Ads] Unity Ads video shown");
		}
	}
}
