// Stand-in for Unity's player: the scene list, the frame loop (Awake, Start, the fixed steps' FixedUpdate and physics, Update, then
// coroutines and Invoke timers), Time, Application, Debug, PlayerPrefs, Screen and Input; not a rebuild. The host registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	static class Engine {
		internal const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<Job> jobs = new List<Job>();
		static double clock, fixedClock;

		// A coroutine (routine) or an Invoke timer (method), due at time at, not before frame.
		internal class Job {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string method;
			public float at;
			public int frame;
		}

		internal static bool Call(MonoBehaviour b, string name, object value = null) {
			MethodInfo m = b.GetType().GetMethod(name, flags);
			if (m == null) {
				return false;
			}
			m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			return true;
		}

		internal static void Resume(Job job) {
			if (!job.routine.MoveNext()) {
				jobs.Remove(job);
				return;
			}
			job.frame = Time.frameCount;
			job.at = Time.time + (job.routine.Current is WaitForSeconds w ? w.seconds : 0f);
		}

		internal static void Each(string name, List<MonoBehaviour> live = null) {
			foreach (MonoBehaviour b in live ?? Object.FindObjectsOfType<MonoBehaviour>().ToList()) {
				if (b.enabled && b.gameObject.activeInHierarchy) {
					Call(b, name);
				}
			}
		}

		internal static void Frame() {
			Time.frameCount++;
			// A frame lasts one fixed step, or 1/captureFramerate when that is set, scaled by
			// timeScale, while Unity's deltaTime follows real time unless captureFramerate is set.
			Time.deltaTime = (Time.captureFramerate > 0 ? 1f / Time.captureFramerate : Time.fixedDeltaTime) * Time.timeScale;
			Time.time += Time.deltaTime;
			clock += Time.deltaTime;
			float frame = Time.deltaTime;
			List<MonoBehaviour> live = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();
			// Awake and Start reach only enabled behaviours here, whether or not their object is
			// active, while Unity calls Awake on a disabled script of an active object and sends
			// neither to an inactive object.
			foreach (MonoBehaviour b in live.Where(b => !b.awoken)) {
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (MonoBehaviour b in live.Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			// Fixed steps catch up with the frame's time: none, one or several in a frame.
			for (Time.deltaTime = Time.fixedDeltaTime; fixedClock + Time.fixedDeltaTime <= clock; fixedClock += Time.fixedDeltaTime) {
				Each("FixedUpdate", live);
				// Unlike Unity, a body only moves by its velocity and spin, with no gravity, drag
				// or collisions.
				foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>().Where(r => !r.isKinematic)) {
					r.transform.position += r.velocity * Time.deltaTime;
					r.transform.Rotate(r.angularVelocity.x * Time.deltaTime, r.angularVelocity.y * Time.deltaTime, r.angularVelocity.z * Time.deltaTime);
				}
			}
			Time.deltaTime = frame;
			Each("Update", live);
			foreach (Job j in jobs.ToList()) {
				if (!j.owner.gameObject.activeInHierarchy) {
					jobs.Remove(j);
				} else if (j.frame < Time.frameCount && j.at <= Time.time) {
					if (j.routine != null) {
						Resume(j);
					} else {
						jobs.Remove(j);
						Call(j.owner, j.method);
					}
				}
			}
			foreach (GameObject g in GameObject.all.Where(g => g.dead)) {
				g.transform.parent = null;
			}
			GameObject.all.RemoveAll(g => g.dead);
			if (Application.async != null && (Application.async.progress += Time.deltaTime) >= 1f) {
				Application.async.isDone = true;
				Application.LoadLevel(Application.async.level);
			}
			if (Application.next >= 0) {
				Application.loadedLevel = Application.next;
				Application.next = -1;
				Application.async = null;
				GameObject.all.Clear();
				jobs.Clear();
				Debug.Log("Loaded scene " + Application.scenes[Application.loadedLevel].Key);
				Application.scenes[Application.loadedLevel].Value();
			}
		}
	}

	public static class Application {
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static int next = -1;
		internal static AsyncOperation async;
		public static int loadedLevel;
		public static bool isQuit;

		// The host's part: scenes in build order, then frames.
		public static void AddScene(string name, Action build) {
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void Run(int frames) {
			for (int i = 0; i < frames && !isQuit; i++) {
				Engine.Frame();
			}
		}

		public static void LoadLevel(int index) {
			next = index;
		}

		public static void LoadLevel(string name) {
			LoadLevel(scenes.FindIndex(s => s.Key == name));
		}

		// Progress rises to 1 over a second; then the scene is loaded.
		public static AsyncOperation LoadLevelAsync(string name) {
			return async = new AsyncOperation { level = scenes.FindIndex(s => s.Key == name) };
		}

		public static void OpenURL(string url) {
			// Only logs the URL, where Unity opens it.
			Debug.Log("OpenURL " + url);
		}

		public static void Quit() {
			Engine.Each("OnApplicationQuit");
			PlayerPrefs.Save();
			isQuit = true;
		}
	}

	public class AsyncOperation {
		internal int level;
		public bool isDone;
		public float progress;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		/// <summary>
		/// A constant here, while in Unity fixedDeltaTime can be set.
		/// </summary>
		public const float fixedDeltaTime = 0.02f;
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1f;
		public static int frameCount;
		// Frames a second when set; else a frame is one fixed step.
		public static int captureFramerate;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	// Kept in the file at path, a setting; read on first use, written by Save and on quitting.
	public static class PlayerPrefs {
		static string _path = Path.Combine(Path.GetTempPath(), "playerprefs.txt");
		static Dictionary<string, string> data;

		public static string path {
			get { return _path; }
			set { _path = value; data = null; }
		}

		static Dictionary<string, string> Data() {
			return data ??= File.Exists(_path) ? File.ReadAllLines(_path).Select(l => l.Split('=', 2)).ToDictionary(l => l[0], l => l[1]) : new Dictionary<string, string>();
		}

		static double Get(string key) {
			return Data().TryGetValue(key, out string v) ? double.Parse(v, CultureInfo.InvariantCulture) : 0;
		}

		public static void SetInt(string key, int value) {
			Data()[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static int GetInt(string key) {
			return (int)Get(key);
		}

		public static void SetFloat(string key, float value) {
			Data()[key] = value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key) {
			return (float)Get(key);
		}

		public static void Save() {
			File.WriteAllLines(_path, Data().Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Screen {
		public static int sleepTimeout;
		/// <summary>
		/// Fixed values here, while Unity reports the actual screen size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	// The host taps with Tap; the button is down for that frame only.
	public static class Input {
		public static Vector3 mousePosition;
		static int _tap = -1;

		public static void Tap(Vector3 position) {
			mousePosition = position;
			_tap = Time.frameCount + 1;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && _tap == Time.frameCount;
		}
	}
}
