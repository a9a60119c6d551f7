/*
 * After SetDeath, this shows the wasted overlays and, for five seconds, lifts the camera from 5 to
 * 10 above the player's death spot while it sways. Between seconds 1 and 2 it fades in the text,
 * and after second 2 it fades in the images. It then sometimes shows an ad and reloads the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gDeathCam : MonoBehaviour {
	public Image wastedImg;
	public Image wastedImgEpic;
	public GameObject wastedTxt;
	public Text w1;
	public Text w2;

	void SetDeath() {
		StartCoroutine("DCam");
	}

	IEnumerator DCam() {
		Vector3 _pos = GameObject.Find("player").transform.position;
		wastedImg.enabled = true;
		wastedTxt.SetActive(true);
		wastedImgEpic.enabled = true;

		yield return null;

		float t = 0;
		while (t <= 5) {
			if (t > 2f) {
				// Alpha grows quadratically, so t = 3.5 gives 0.25, and the epic image gets a
				// quarter of that.
				wastedImg.color = new Color(1f,1f,1f,(t-2f)/3f*(t-2f)/3f);
				wastedImgEpic.color = new Color(1f,1f,1f,(t-2f)/3f*(t-2f)/3f/4f);
			}

			float _ca = 0;
			if (t >= 1f && t <= 2f) {
				_ca = t-1f;
				w1.color = new Color(1f,0,0,_ca);
				w2.color = new Color(0,0,0,_ca);
			}

			transform.position = _pos + new Vector3(0,5,0) + new Vector3(0,t,0);
			transform.LookAt(_pos);
			transform.Rotate(0,Mathf.Sin(t)*(5f+t*3f),0);
			yield return null;
			t += Time.deltaTime;
		}

		// Range over integers returns 0 to 9, so values 4 to 9 show the ad, 6 times in 10.
		if (Random.Range(0,10) > 3) {
			MyGlob.Instance.ShowSimpleAds();
		}
		Application.LoadLevel(Application.loadedLevel);
	}
}
