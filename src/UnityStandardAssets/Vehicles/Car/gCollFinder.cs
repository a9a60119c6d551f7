/*
 * Brakes the parent Rigidbody while any collider is inside this trigger: each physics step
 * multiplies its velocity by 0.9 until every collider that entered has left. SelectByPlayer
 * destroys this sensor object.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car {
	public class gCollFinder : MonoBehaviour {
		Rigidbody rb;
		bool isStop;
		int inside;
		public CarAIControl carAI;

		void Start () {
			rb = transform.parent.GetComponent<Rigidbody>();
		}

		void FixedUpdate () {
			if (isStop) {
				rb.velocity *= 0.9f;
			}
		}

		void OnTriggerEnter(Collider coll) {
			inside++;
			isStop = true;
		}

		void OnTriggerExit(Collider coll) {
			isStop = --inside > 0;
		}

		public void SelectByPlayer() {
			Destroy(gameObject);
		}
	}
}
