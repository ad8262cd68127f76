// A plain stand-in for the Unity engine: time, input, saved values, scene loading and the host's
// frame loop. The caller builds the scenes, sets each frame's keys and delivers contacts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode {
		UpArrow, DownArrow, RightArrow, LeftArrow, W, A, S, D, Escape
	}

	public static class Input {
		internal static ICollection<KeyCode> held = new KeyCode[0];
		internal static ICollection<KeyCode> pressed = new KeyCode[0];

		public static bool GetKey (KeyCode key) {
			return held.Contains (key) || pressed.Contains (key);
		}

		public static bool GetKeyDown (KeyCode key) {
			return pressed.Contains (key);
		}
	}

	/// <summary>
	/// Kept in memory and written to PlayerPrefs.txt in the working folder on Save, one line a key
	/// ("key f 1.5" or "key i 3"), so values survive between runs.
	/// </summary>
	public static class PlayerPrefs {
		private const string file = "PlayerPrefs.txt";
		private static Dictionary<string, object> values = Read ();

		private static Dictionary<string, object> Read () {
			Dictionary<string, object> read = new Dictionary<string, object> ();
			if (File.Exists (file)) {
				foreach (string[] parts in File.ReadAllLines (file).Select (line => line.Split (' '))) {
					read [parts [0]] = parts [1] == "f"
						? (object)float.Parse (parts [2], CultureInfo.InvariantCulture)
						: int.Parse (parts [2], CultureInfo.InvariantCulture);
				}
			}
			return read;
		}

		public static bool HasKey (string key) {
			return values.ContainsKey (key);
		}

		public static float GetFloat (string key) {
			return values.TryGetValue (key, out object value) && value is float f ? f : 0;
		}

		public static int GetInt (string key) {
			return values.TryGetValue (key, out object value) && value is int i ? i : 0;
		}

		public static void SetFloat (string key, float value) {
			values [key] = value;
		}

		public static void SetInt (string key, int value) {
			values [key] = value;
		}

		public static void DeleteAll () {
			values.Clear ();
		}

		public static void Save () {
			File.WriteAllLines (file, values.Select (pair => pair.Key + (pair.Value is float ? " f " : " i ")
				+ Convert.ToString (pair.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		/// <summary>The load is carried out at the end of the frame.</summary>
		public static void LoadLevel (int index) {
			Host.pending = index;
		}

		public static void LoadLevel (string name) {
			LoadLevel (Array.FindIndex (Host.scenes, scene => scene.name == name));
		}
	}

	public static class RenderSettings {
		public static Color fogColor { get; set; }
		public static float fogEndDistance { get; set; }
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	/// <summary>
	/// The host's part of the engine: the scenes in build order, each built by a function of the caller,
	/// and the frame loop that runs the scripts.
	/// </summary>
	public static class Host {
		public const int framesPerSecond = 50;
		public const float step = 1f / framesPerSecond;
		public static (string name, Action build)[] scenes = new (string, Action)[0];
		/// <summary>The objects of the loaded scene.</summary>
		public static List<GameObject> objects = new List<GameObject> ();
		internal static int pending = -1;
		private static long frameCount;

		/// <summary>
		/// Drops the old objects, builds the scene, then wakes each behaviour once.
		/// </summary>
		public static void Load (int index) {
			pending = -1;
			objects = new List<GameObject> ();
			Application.loadedLevel = index;
			scenes [index].build ();
			foreach (GameObject gameObject in objects.ToArray ()) {
				Wake (gameObject);
			}
		}

		internal static void Wake (GameObject gameObject) {
			if (gameObject.activeSelf) {
				foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour> ().ToArray ()) {
					Call (behaviour, "Awake", null);
				}
			}
		}

		/// <summary>
		/// One frame: time steps on, bodies move by their velocity, enabled behaviours of active objects
		/// get Start once and then Update, and a load asked for during the frame is carried out.
		/// </summary>
		public static void Frame (ICollection<KeyCode> held, ICollection<KeyCode> pressed) {
			Input.held = held;
			Input.pressed = pressed;
			Time.deltaTime = step;
			Time.time = (float)((double)++frameCount / framesPerSecond);
			foreach (GameObject gameObject in objects.Where (o => o.activeSelf)) {
				Rigidbody body = gameObject.GetComponent<Rigidbody> ();
				if (body != null) {
					gameObject.transform.position += body.velocity * step;
				}
			}
			foreach (MonoBehaviour behaviour in Running ().Where (b => !b.started)) {
				behaviour.started = true;
				Call (behaviour, "Start", null);
			}
			foreach (MonoBehaviour behaviour in Running ()) {
				Call (behaviour, "Update", null);
			}
			if (pending >= 0) {
				Load (pending);
			}
		}

		private static IEnumerable<MonoBehaviour> Running () {
			return objects.ToArray ().SelectMany (o => o.components.OfType<MonoBehaviour> ().ToArray ())
				.Where (b => b.enabled && b.gameObject.activeSelf);
		}

		internal static void Call (MonoBehaviour behaviour, string methodName, object value) {
			MethodInfo method = behaviour.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				object[] arguments = method.GetParameters ().Length == 0 ? null : new[] { value };
				method.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			}
		}
	}
}
