// Stand-in for the AdMob plugin (admob): no ads are served. An interstitial is ready once loaded;
// showing it prints a line, uses it up and reports it closed, as when the viewer closes it. A banner
// prints a line when it comes up or goes away.
using System;
using System.Collections.Generic;

namespace admob {

	public delegate void AdmobEventHandler (string eventName, string msg);

	public class AdSize {
		public readonly int width, height;
		public AdSize (int width, int height) { this.width = width; this.height = height; }
	}

	public static class AdPosition {
		public const int TOP_RIGHT = 3;
	}

	public static class AdmobEvent {
		public const string onAdClosed = "onAdClosed";
	}

	public class Admob {
		static Admob instance;
		bool interstitialReady;
		readonly HashSet<string> banners = new HashSet<string> ();
		public event AdmobEventHandler interstitialEventHandler;

		public static Admob Instance () {
			if (instance == null)
				instance = new Admob ();
			return instance;
		}

		public void initAdmob (string bannerId, string interstitialId) { Console.WriteLine ("ad: AdMob started"); }
		public void loadInterstitial () { interstitialReady = true; }
		public bool isInterstitialReady () { return interstitialReady; }

		public void showInterstitial () {
			interstitialReady = false;
			Console.WriteLine ("ad: AdMob interstitial shown");
			if (interstitialEventHandler != null)
				interstitialEventHandler (AdmobEvent.onAdClosed, "");
		}

		public void showNativeBannerRelative (AdSize size, int position, int marginY, string adUnitId, string name) {
			if (banners.Add (name))
				Console.WriteLine ("ad: banner " + name + " shown");
		}
		public void removeNativeBanner (string name) {
			if (banners.Remove (name))
				Console.WriteLine ("ad: banner " + name + " removed");
		}
	}
}
