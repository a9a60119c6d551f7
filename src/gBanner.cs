/*
 * Enables the banner canvas seven seconds after start and opens links passed in.
 */
using UnityEngine;

public class gBanner : MonoBehaviour {

	public Canvas bannerCanvas;

	private void Start()
	{
		Invoke("ShowBanner", 7f);
	}

	private void ShowBanner()
	{
		bannerCanvas.enabled = true;
	}

	public void OpenURL(string url)
	{
		Application.OpenURL(url);
	}
}
