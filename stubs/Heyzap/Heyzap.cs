// Stand-in for the Heyzap ad SDK, a plain ad network: a fetched video becomes available; showing an ad logs it and
// uses it up. GoogleMobileAds.Api is only named by src/.
using UnityEngine;

namespace Heyzap {
	public static class HeyzapAds {
		public const int FLAG_NO_OPTIONS = 0;
		internal static bool started;

		public static void Start(string publisherId, int flags) {
			started = true;
			Debug.Log("Ads started");
		}
	}

	public static class HZVideoAd {
		static bool _ready;

		public static void Fetch() {
			_ready = HeyzapAds.started;
		}

		public static bool IsAvailable() {
			return _ready;
		}

		public static void Show() {
			if (_ready) {
				_ready = false;
				Debug.Log("Video ad shown");
			}
		}
	}

	public static class HZInterstitialAd {
		public static void Show() {
			Debug.Log("Simple ad shown");
		}
	}
}

namespace GoogleMobileAds.Api {
}
