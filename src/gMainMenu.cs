/*
 * Menu that starts the ad service, fetches a video ad and shows it once when available, using
 * isShow. Its buttons load the "loading" scene, quit after an interstitial, or open a link.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class gMainMenu : MonoBehaviour {
	bool isShow;

	void Start () {
		Time.timeScale = 1f;
		Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
		Heyzap.HZVideoAd.Fetch();
	}

	void Update () {
		if (!isShow) {
			if (Heyzap.HZVideoAd.IsAvailable()) {
				Heyzap.HZVideoAd.Show();
				isShow = true;
			}
		}
	}

	public void LoadLoadingScene() {
		Application.LoadLevel("loading");
	}

	public void Exit() {
		ShowSimpleAds();
		Application.Quit();
	}

	public void ShowSimpleAds() {
		Heyzap.HZInterstitialAd.Show();
	}


	public void OpenURL(string s) {
		Application.OpenURL(s);
	}
}
