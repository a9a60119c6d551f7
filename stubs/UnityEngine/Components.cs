// Stand-in for Unity's built-in components: Transform, plain physics (no gravity, no contacts: trigger and collision
// messages come from whoever plays the scene), Camera, Animation, AudioSource and renderers; not a rebuild.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		internal List<Transform> children = new List<Transform>();
		Transform _parent;

		public Transform parent {
			get { return _parent; }
			// Setting parent in this stub keeps localPosition and localRotation, so the object's
			// world place shifts with the new parent; Unity's parent setter keeps the world
			// position and rotation instead.
			set {
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
			}
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 forward {
			get { return rotation * new Vector3(0f, 0f, 1f); }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
		}

		public Transform FindChild(string name) {
			return children.FirstOrDefault(c => c.gameObject.name == name);
		}

		public void Rotate(float x, float y, float z) {
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}

		public void LookAt(Vector3 worldPosition) {
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}
	}

	public class RectTransform : Transform {
	}

	public enum ForceMode {
		Impulse
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool isKinematic;

		public void AddForce(Vector3 force, ForceMode mode) {
			velocity += force / mass;
		}

		// In degrees per second about the body's own axes.
		public void AddRelativeTorque(float x, float y, float z) {
			angularVelocity += new Vector3(x, y, z) / mass;
		}
	}

	// Taken as a sphere of radius around its position by Physics.Raycast.
	public class Collider : Behaviour {
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider {
	}

	public class BoxCollider : Collider {
	}

	public struct ContactPoint {
		public Collider thisCollider;
	}

	public class Collision {
		public Vector3 relativeVelocity;
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public static class Physics {
		// The nearest enabled collider along the ray; one that holds the ray's start is skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit { distance = maxDistance };
			direction = direction.normalized;
			foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled)) {
				Vector3 p = c.transform.position - origin;
				float along = Vector3.Dot(p, direction);
				float off = Vector3.Dot(p, p) - along * along;
				if (p.magnitude > c.radius && off <= c.radius * c.radius) {
					float d = along - Mathf.Sqrt(c.radius * c.radius - off);
					if (d >= 0f && d <= hitInfo.distance) {
						hitInfo = new RaycastHit { collider = c, distance = d };
					}
				}
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
		}
	}

	public class Camera : Behaviour {
		/// <summary>
		/// Any camera on an active object that is tagged MainCamera is returned, even one that is
		/// disabled; Unity's Camera.main returns only an enabled camera.
		/// </summary>
		public static Camera main {
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
		}

		// A pinhole with a field of view of 60 degrees: the screen's centre looks along forward.
		public Ray ScreenPointToRay(Vector3 position) {
			float k = Mathf.Tan(30f * Mathf.Deg2Rad) / (Screen.height * 0.5f);
			return new Ray(transform.position, transform.rotation * new Vector3((position.x - Screen.width * 0.5f) * k, (position.y - Screen.height * 0.5f) * k, 1f));
		}
	}

	// Each clip plays for one second.
	public class Animation : Behaviour {
		public string clip;
		float _end;

		public bool isPlaying {
			get { return clip != null && Time.time < _end; }
		}

		public void Play(string animation) {
			clip = animation;
			_end = Time.time + 1f;
		}

		public void CrossFade(string animation) {
			Play(animation);
		}

		public bool IsPlaying(string animation) {
			return isPlaying && clip == animation;
		}

		public void Stop() {
			clip = null;
		}
	}

	public class AudioSource : Behaviour {
		public float pitch = 1f;
		public bool isPlaying;

		/// <summary>
		/// isPlaying turns true and stays true here, even on a disabled source; in Unity it turns
		/// false when the clip ends, and a disabled source does not play.
		/// </summary>
		public void Play() {
			isPlaying = true;
		}
	}

	public class SkinnedMeshRenderer : Behaviour {
	}

	public class Canvas : Behaviour {
	}
}
