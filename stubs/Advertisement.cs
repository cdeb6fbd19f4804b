// Stand-in for Unity Ads (UnityEngine.Advertisements): no ads are served. An ad is ready once the SDK
// is initialized; showing it prints a line and uses it up.
using System;

namespace UnityEngine.Advertisements {

	public static class Advertisement {
		static bool ready;

		public static void Initialize (string gameId) {
			ready = true;
			Console.WriteLine ("ad: Unity Ads started");
		}
		public static bool IsReady () { return ready; }
		public static void Show () {
			ready = false;
			Console.WriteLine ("ad: Unity Ads shown");
		}
	}
}
