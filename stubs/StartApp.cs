// Stand-in for the StartApp SDK (StartApp): no ads are served. An ad is ready once loaded; showing a
// ready one prints a line and uses it up.
using System;

namespace StartApp {

	public static class StartAppWrapper {
		static bool loaded;

		public static void init () { Console.WriteLine ("ad: StartApp started"); }
		public static void loadAd () { loaded = true; }
		public static void showAd () {
			if (loaded)
				Console.WriteLine ("ad: StartApp shown");
			loaded = false;
		}
	}
}
