/*
 * Reads commands one line at a time from standard input and turns each into whole engine frames,
 * messages sent to scene objects, a scene load or a query. Main first builds the scenes through
 * Scenes.Start, which loads Menu, and prints the visible state once. After that, Run prints the
 * state again after every command that succeeds. Run is public, so tests can drive the same
 * commands without a console. Time only moves in frames of Host.step seconds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the host's part. It loads the Menu, then turns each typed command into frames,
/// key presses, button clicks and contacts, and prints what the player would see.
/// </summary>
public static class Program {
	private const string usage = "commands: click METHOD | hold KEYS SECONDS | press KEY | wait SECONDS | crash | load SCENE | look NAME";
	private static readonly KeyCode[] none = new KeyCode[0];

	public static void Main () {
		Scenes.Start ();
		Show ();
		// The loop ends when ReadLine returns null at the end of input.
		for (string line; (line = Console.ReadLine ()) != null;) {
			Run (line);
		}
	}

	public static void Run (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words [0]) {
			case "click":
				// The handlers run on a snapshot of the objects, so objects a handler creates
				// don't disturb the walk. A load the handler asks for happens only at the end of
				// the following frame: "click gameStart" reaches Level1 after the single frame
				// below.
				foreach (GameObject gameObject in Host.objects.ToArray ()) {
					gameObject.SendMessage (words [1]);
				}
				Frames (1, none, none);
				break;
			case "hold":
				// "hold W,D 0.5" runs 25 frames with W and D held on each of them.
				Frames (Seconds (words [2]), Keys (words [1]), none);
				break;
			case "press":
				// The key counts as pressed for exactly one frame, and Input.GetKey also reports
				// it as down during that frame.
				Frames (1, none, Keys (words [1]));
				break;
			case "wait":
				Frames (Seconds (words [1]), none, none);
				break;
			case "crash":
				// The player's craft is the one that flies; a scene's collider is what it meets.
				GameObject player = Host.objects.FirstOrDefault (o => o.GetComponent<FlyerMovement> () != null || o.GetComponent<PlayerMovement> () != null);
				Collider obstacle = Host.objects.Select (o => o.GetComponent<Collider> ()).FirstOrDefault (c => c != null);
				// OnCollisionEnter is sent even when the scene has no collider, while
				// OnTriggerEnter needs both a craft and a collider.
				player?.SendMessage ("OnCollisionEnter", new Collision ());
				if (player != null && obstacle != null) {
					player.SendMessage ("OnTriggerEnter", obstacle);
				}
				Frames (1, none, none);
				break;
			case "load":
				Host.Load (Array.FindIndex (Host.scenes, scene => scene.name == words [1]));
				break;
			case "look":
				GameObject[] found = Host.objects.Where (o => o.name.StartsWith (words [1])).ToArray ();
				Console.WriteLine (words [1] + ": " + found.Length + (found.Length == 0 ? "" : string.Format (
					", first active {0}, position {1}, angles {2}, scale {3}", found [0].activeSelf,
					found [0].transform.position, found [0].transform.eulerAngles, found [0].transform.localScale)));
				break;
			default:
				throw new FormatException ();
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			Console.WriteLine (usage);
			return;
		}
		Show ();
	}

	private static int Seconds (string text) {
		// Converts seconds to frames: "0.5" is 0.5 / 0.02 = 25 frames. "0.01" gives 0.5, which
		// Math.Round takes to the even 0, so no frame runs.
		return (int)Math.Round (float.Parse (text) / Host.step);
	}

	private static KeyCode[] Keys (string text) {
		return text.Split (',').Select (Enum.Parse<KeyCode>).ToArray ();
	}

	private static void Frames (int count, KeyCode[] held, KeyCode[] pressed) {
		for (int i = 0; i < count; i++) {
			Host.Frame (held, pressed);
		}
	}

	private static void Show () {
		// Application.loadedLevel is the index into Host.scenes. The Sky material is printed by
		// its _Tint colour and every other material by its main colour.
		Console.WriteLine ("== " + Host.scenes [Application.loadedLevel].name + string.Format (", time {0:F2}", Time.time));
		foreach (GameObject gameObject in Host.objects.Where (o => o.activeSelf)) {
			Text text = gameObject.GetComponent<Text> ();
			Slider slider = gameObject.GetComponent<Slider> ();
			Animator animator = gameObject.GetComponent<Animator> ();
			if (text != null && text.enabled) {
				Console.WriteLine (gameObject.name + ": " + text.text);
			}
			if (slider != null) {
				Console.WriteLine (string.Format ("{0}: {1:F0} of {2:F0}", gameObject.name, slider.value, slider.maxValue));
			}
			if (animator != null) {
				Console.WriteLine (gameObject.name + ": playing " + animator.state);
			}
		}
		foreach (Material material in Scenes.materials) {
			Console.WriteLine (material.name + ": " + (material.name == "Sky" ? "tint " + material.GetColor ("_Tint") : material.color));
		}
		Console.WriteLine ("Fog: " + RenderSettings.fogColor + ", end " + RenderSettings.fogEndDistance);
	}
}
