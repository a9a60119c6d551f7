// Stand-in for Unity Standard Assets' car (CarAIControl on the car's root): a free car accelerates forward to a
// cruise speed; the player's car goes by the Horizontal and Vertical axes; a car left by the player stays parked.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Vehicles.Car {
	public class CarAIControl : MonoBehaviour {
		public float cruiseSpeed = 8f;
		public float maxSpeed = 20f;
		public float steer = 60f;
		bool byPlayer;
		bool parked;

		void FixedUpdate() {
			Rigidbody rb = GetComponent<Rigidbody>();
			if (byPlayer) {
				rb.velocity = transform.forward * CrossPlatformInputManager.GetAxis("Vertical") * maxSpeed;
				transform.Rotate(0f, CrossPlatformInputManager.GetAxis("Horizontal") * steer * Time.deltaTime, 0f);
			} else if (!parked && rb.velocity.magnitude < cruiseSpeed) {
				rb.velocity += transform.forward * Time.deltaTime * 4f;
			}
		}

		void SelectByPlayer() {
			byPlayer = true;
			GetComponentInChildren<gCollFinder>()?.SelectByPlayer();
		}

		void UnSelectByPlayer() {
			byPlayer = false;
			parked = true;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
	}
}
