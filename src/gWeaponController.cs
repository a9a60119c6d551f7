/*
 * Runs the player's weapons. SetWeapon picks the current slot. Fire spends one round, starts that
 * slot's cooldown, and then either raycasts from the holder along its forward for a Bot-tagged
 * collider or throws a copy of the slot's grenade template. Update counts every slot's cooldown
 * down, including slots not in use.
 */
using UnityEngine;

/// <summary>
/// Player's weapon holder: eight slots; types 0 and 1 hit along the aim, 2 and 3 are thrown.
/// </summary>
public class gWeaponController : MonoBehaviour {
	[System.Serializable]
	public class Weapon {
		public int			nums;
		public int			typeW;
		public bool			isReady = true;
		public float		_distance;
		public int			damage;
		public float		delay;
		public GameObject	granade;
		public float		_wait;
	}

	public Weapon[]		weapons;
	public Weapon		currW;
	public float		throwSpeed = 15f;

	void Update () {
		foreach (Weapon w in weapons) {
			if (!w.isReady) {
				w._wait -= Time.deltaTime;
				// Once _wait drops to zero or below, the slot is ready again; any leftover below
				// zero is overwritten by the next shot.
				w.isReady = w._wait <= 0;
			}
		}
	}

	public void SetWeapon (int id) {
		currW = weapons[id];
	}

	public void LookAtTarget (Vector3 pos) {
		transform.LookAt(pos);
	}

	public void Fire () {
		if (!currW.isReady || currW.nums <= 0) {
			return;
		}
		// Counts above 9000 are endless.
		if (currW.nums <= 9000) {
			currW.nums--;
		}
		currW.isReady = false;
		currW._wait = currW.delay;
		if (currW.typeW < 2) {
			RaycastHit hit;
			// The nearest collider within _distance wins, so a wall in front blocks a bot behind
			// it; with slot 2, a bot 10 units ahead takes 25.
			if (Physics.Raycast(transform.position,transform.forward,out hit,currW._distance) && hit.collider.tag == "Bot") {
				hit.collider.GetComponent<gBotCharacter>().Damage(currW.damage);
			}
		} else {
			// The copy appears one unit ahead of the holder.
			GameObject _g = (GameObject)Instantiate(currW.granade,transform.position+transform.forward,transform.rotation);
			_g.GetComponent<Rigidbody>().velocity = transform.forward*throwSpeed;
		}
	}
}
