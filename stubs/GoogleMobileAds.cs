// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): no ad network; it prints
// what it would show and raises the plug-in's events. A load completes at once; an interstitial is
// loaded from a load until it is shown, and closes on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {

	public enum AdPosition { Top, Bottom }

	public enum Gender { Unknown, Male, Female }

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class AdRequest {
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder {
			public Builder AddTestDevice(string deviceId) { return this; }
			public Builder AddKeyword(string keyword) { return this; }
			public Builder SetGender(Gender gender) { return this; }
			public Builder SetBirthday(DateTime birthday) { return this; }
			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { return this; }
			public Builder AddExtra(string key, string value) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	/// <summary>The events and the load that the banner and the interstitial share.</summary>
	public class AdView {
		protected string adUnitId;
		protected bool loaded;
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public void LoadAd(AdRequest request) {
			loaded = true;
			if (AdLoaded != null)
				AdLoaded(this, EventArgs.Empty);
		}

		protected void Open() {
			if (AdOpened != null)
				AdOpened(this, EventArgs.Empty);
		}

		protected void Close() {
			if (AdClosing != null)
				AdClosing(this, EventArgs.Empty);
			if (AdClosed != null)
				AdClosed(this, EventArgs.Empty);
		}
	}

	public class BannerView : AdView {
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
		}

		public void Show() {
			Debug.Log("[Ads] AdMob banner shown");
		}

		public void Hide() {
			Debug.Log("[Ads] AdMob banner hidden");
		}
	}

	public class InterstitialAd : AdView {
		public InterstitialAd(string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public bool IsLoaded() {
			return loaded;
		}

		public void Show() {
			if (!loaded)
				return;
			loaded = false;
			Debug.Log("[Ads] AdMob interstitial shown");
			Open();
			Engine.After(0, null, Close);
		}
	}
}
