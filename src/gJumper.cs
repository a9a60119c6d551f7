/*
 * Allows jumping while a contact on this object's collider tagged JUMPER touches something. After
 * that object leaves contact, canJump lasts five more physics steps.
 */
using UnityEngine;

public class gJumper : MonoBehaviour {
	public int t;
	public bool canJump;
	GameObject go;

	void FixedUpdate () {
		if (go == null) {
			if (t > 0) {
				t--;
				if (t <= 0) {
					canJump = false;
				}
			}
		}
	}

	void OnCollisionExit(Collision coll) {
		if (coll.collider.gameObject == go) {
			go = null;
		}
	}

	void OnCollisionStay(Collision coll) {
		bool _cj = false;
		foreach(ContactPoint _cp in coll.contacts) {
			if (_cp.thisCollider.tag == "JUMPER") {
				canJump = true;
				t = 5;
				_cj = true;
			}
		}
		if (_cj) {
			go = coll.collider.gameObject;
		}
	}
}
