using UnityEngine;

/// <summary>
/// Game scene's global: the player, kill count, wanted level, take sound, ads and what each object keeps in PlayerPrefs.
/// </summary>
public class MyGlob : MonoBehaviour {
	public static MyGlob	Instance;
	public Transform		player;
	public int				death;
	public int				policeStars;
	public AudioSource		sndTake;

	void Awake () {
		Instance = this;
	}

	// The player is loaded with the scene and saved when the app pauses or quits.
	void Start () {
		player.SendMessage("Load");
	}

	void OnApplicationPause (bool paused) {
		if (paused) {
			player.SendMessage("Save");
		}
	}

	void OnApplicationQuit () {
		player.SendMessage("Save");
	}

	public void sndTAKE () {
		sndTake.Play();
	}

	public void ShowSimpleAds () {
		Heyzap.HZInterstitialAd.Show();
	}

	public int GetKey (GameObject go) {
		return PlayerPrefs.GetInt("key_"+go.name);
	}

	public void SetKey (GameObject go, int v) {
		PlayerPrefs.SetInt("key_"+go.name,v);
	}

	// Called once for each hidden pack found.
	public void CheckMoneyPacks () {
		int n = PlayerPrefs.GetInt("money_packs")+1;
		PlayerPrefs.SetInt("money_packs",n);
		Debug.Log("Money packs found: "+n);
	}
}
