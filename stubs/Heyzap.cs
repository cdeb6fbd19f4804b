// Stand-in for the Heyzap SDK (HeyzapAds, HZInterstitialAd): no ads are served. An interstitial is
// available once fetched; showing it prints a line and uses it up.
using System;

public static class HeyzapAds {
	public const int FLAG_NO_OPTIONS = 0;

	public static void start (string publisherId, int flags) { Console.WriteLine ("ad: Heyzap started"); }
}

public static class HZInterstitialAd {
	static bool fetched;

	public static void fetch (string tag) { fetched = true; }
	public static bool isAvailable (string tag) { return fetched; }
	public static void show (string tag) {
		fetched = false;
		Console.WriteLine ("ad: Heyzap interstitial shown");
	}
}
