// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour); not a rebuild.
// A prefab is an inactive root: it takes no part in the scene, and Instantiate makes an active copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool dead;

		/// <summary>
		/// Marks the object and its children dead at once, so == null holds immediately; Unity
		/// destroys at the end of the frame, and its Destroy also accepts components.
		/// </summary>
		public static void Destroy(GameObject go) {
			go.dead = true;
			foreach (Transform c in go.transform.children) {
				Destroy(c.gameObject);
			}
		}

		/// <summary>
		/// Only a GameObject can be copied here; Unity's Instantiate also accepts a component and
		/// returns the copy's matching component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<object, object>();
			GameObject go = Copy(((GameObject)original).transform, null, map);
			foreach (Component c in map.Values.OfType<Component>()) {
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (var f in t.GetFields(Engine.flags | System.Reflection.BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if (v != null && map.ContainsKey(v)) {
							f.SetValue(c, map[v]);
						}
					}
				}
			}
			go.activeSelf = true;
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}

		static GameObject Copy(Transform src, Transform parent, Dictionary<object, object> map) {
			var go = new GameObject(src.gameObject.name) { tag = src.gameObject.tag, activeSelf = src.gameObject.activeSelf };
			go.components.Clear();
			map[src.gameObject] = go;
			foreach (Component c in src.gameObject.components) {
				var n = (Component)c.MemberwiseClone();
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			go.transform = (Transform)map[src];
			go.transform.children = new List<Transform>();
			go.transform.parent = parent;
			foreach (Transform c in src.children) {
				Copy(c, go.transform, map);
			}
			return go;
		}

		public static T[] FindObjectsOfType<T>() {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}

		static bool Gone(Object o) {
			return o is null || o.dead || o is Component c && c.gameObject.dead;
		}

		public static bool operator ==(Object a, Object b) {
			return ReferenceEquals(a, b) || Gone(a) && Gone(b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name, params Type[] components) {
			this.name = name;
			transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			all.Add(this);
			foreach (Type t in components.Where(t => t != typeof(RectTransform))) {
				AddComponent(t);
			}
		}

		public bool activeInHierarchy {
			get { return activeSelf && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public Component AddComponent(Type t) {
			var c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		// Calls the method on every script of the object, private ones too; Unity logs an error when none has it.
		public void SendMessage(string methodName, object value = null) {
			bool got = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
				got |= Engine.Call(b, methodName, value);
			}
			if (!got) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name) {
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			// The object itself and all children are searched whether active or not; Unity's
			// GetComponentInChildren skips inactive objects by default.
			return GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		public void SendMessage(string methodName, object value = null) {
			gameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		// Runs the coroutine to its first yield now, the rest in the frames after.
		public void StartCoroutine(string methodName) {
			var job = new Engine.Job { owner = this, routine = (IEnumerator)GetType().GetMethod(methodName, Engine.flags).Invoke(this, null) };
			Engine.jobs.Add(job);
			Engine.Resume(job);
		}

		public void Invoke(string methodName, float time) {
			Engine.jobs.Add(new Engine.Job { owner = this, method = methodName, at = Time.time + time });
		}
	}
}
