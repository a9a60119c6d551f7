using UnityEngine;

/// <summary>
/// Mission counters on the main camera; only mission 4, the ammo bought, is counted.
/// </summary>
public class gMissions : MonoBehaviour {
	public int count;

	void AddMission4Counter () {
		count++;
	}
}
