/*
 * Loading screen that picks one of two image sets and fades and drifts it. After 3 s it loads
 * "game" asynchronously, polling every half second to fill the progress bar. The background fades
 * in over 0.5 s and the picture over 0.25 s. They fade out during 5 to 6 s and 5.5 to 6.5 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gLoader : MonoBehaviour {
	public Image[] back;
	public Image[] img;
	public RectTransform[] imgR;
	private float t;
	private int id;
	public Image progress;

	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// With integer bounds the maximum is exclusive, so id is 0 or 1. All three arrays need two
		// entries.
		id = Random.Range(0,2);
		Time.timeScale = 1f;
		StartCoroutine("StartL");
	}

	void Update () {
		t += Time.deltaTime;
		imgR[id].localPosition += new Vector3(Time.deltaTime*50f,Time.deltaTime*5f,0);
		imgR[id].localScale += new Vector3(Time.deltaTime*0.03f,Time.deltaTime*0.03f,0);


		if (t <= 0.5f) {
			back[id].color = new Color(1f,1f,1f,t*2f);
		}
		if (t <= 0.25f) {
			img[id].color = new Color(1f,1f,1f,t*4f);
		}


		if (t >= 5f && t <= 6f) {
			back[id].color = new Color(1f,1f,1f,6f-t);
		}
		if (t >= 5.5f && t <= 6.5f) {
			img[id].color = new Color(1f,1f,1f,6.5f-t);
		}
	}

	IEnumerator StartL() {
		yield return new WaitForSeconds(3f);
		AsyncOperation async = Application.LoadLevelAsync("game");
		while (!async.isDone) {
			yield return new WaitForSeconds(0.5f);
			Debug.LogWarning(async.progress*100f);
			progress.fillAmount = async.progress;
		}
		yield return new WaitForSeconds(3f);
	}
}
