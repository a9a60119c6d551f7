/*
 * Gives each test a base class with fresh global state and simulated input. The constructor sends
 * console output to a private log, points PlayerPrefs at a new temp file and calls Host.Register.
 * Dispose releases the buttons, zeroes the axes and resets the capture frame rate, so input set in
 * one test does not carry into the next. The helpers load scenes, run frames, and find, spawn or
 * hit scene objects.
 */
using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the start program's scenes as a player would, with its own PlayerPrefs file and log.
public abstract class Play : IDisposable {
	/// <summary>
	/// Holds everything written to Console during this test, and Log returns its text so far.
	/// </summary>
	readonly StringWriter _log = new StringWriter();

	protected Play() {
		Console.SetOut(_log);
		PlayerPrefs.path = Path.GetTempFileName();
		Application.isQuit = false;
		Host.Register();
	}

	public void Dispose() {
		foreach (string b in new[] { "Jump", "Fire", "Submit" }) {
			CrossPlatformInputManager.SetButtonUp(b);
		}
		Axis("Horizontal", 0f);
		Axis("Vertical", 0f);
		Time.captureFramerate = 0;
	}

	protected string Log {
		get { return _log.ToString(); }
	}

	protected static void Load(string scene) {
		Application.LoadLevel(scene);
		// Runs two frames after the load, before the caller looks up objects in the new scene.
		Frames(2);
	}

	protected static void Frames(int n) {
		Application.Run(n);
	}

	protected static T Find<T>(string name) {
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static gCharacter Player {
		get { return Find<gCharacter>("player"); }
	}

	protected static void Axis(string name, float value) {
		CrossPlatformInputManager.SetAxis(name, value);
	}

	// Held for n frames.
	protected static void Press(string button, int n = 1) {
		CrossPlatformInputManager.SetButtonDown(button);
		Frames(n);
		CrossPlatformInputManager.SetButtonUp(button);
	}

	protected static T Spawn<T>(GameObject prefab, Vector3 pos) {
		return ((GameObject)UnityEngine.Object.Instantiate(prefab, pos, Quaternion.identity)).GetComponent<T>();
	}

	protected static gBotCharacter Bot(Vector3 pos) {
		// Uses the first prefab in the path finder's bots list; the bot's body is made kinematic
		// and one frame is run before it is returned.
		gBotCharacter bot = Spawn<gBotCharacter>(Find<gBotPathFinder>("pathFinder").bots[0], pos);
		bot.rigidBody.isKinematic = true;
		Frames(1);
		return bot;
	}

	// A collision at speed, by the car's collider unless another is given.
	protected static void Hit(Component target, float speed, Collider by = null, Rigidbody body = null) {
		// Speed becomes the x component of relativeVelocity. The collider defaults to
		// car/body/collider, and rigidbody stays null unless one is given.
		target.SendMessage("OnCollisionEnter", new Collision { collider = by ?? CarCollider("car"), rigidbody = body, relativeVelocity = new Vector3(speed, 0f, 0f) });
	}

	protected static Collider CarCollider(string car) {
		return GameObject.Find(car).transform.FindChild("body").FindChild("collider").GetComponent<Collider>();
	}
}
