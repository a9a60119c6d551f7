using UnityEngine;

/// <summary>
/// Sun angle a in degrees, advancing at speed per second; one turn of 360 is a day.
/// </summary>
public class gWeather : MonoBehaviour {
	public float a;
	public float speed = 1f;

	void Update () {
		a = (a + Time.deltaTime*speed) % 360f;
	}
}
