// Stand-in for Unity Standard Assets' CrossPlatformInputManager: axes and buttons that the host sets.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Dictionary<string, int> down = new Dictionary<string, int>();

		public static float GetAxis(string name) {
			return axes.GetValueOrDefault(name);
		}

		public static bool GetButton(string name) {
			return down.ContainsKey(name);
		}

		// Holds only in the frame the button went down.
		public static bool GetButtonDown(string name) {
			return down.GetValueOrDefault(name, -1) == Time.frameCount;
		}

		public static void SetAxis(string name, float value) {
			axes[name] = value;
		}

		public static void SetButtonDown(string name) {
			down[name] = Time.frameCount + 1;
		}

		public static void SetButtonUp(string name) {
			down.Remove(name);
		}
	}
}
