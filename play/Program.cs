// The start: plays the host's part. Registers the two scenes, loads the home scene, then reads one
// command a line, runs frames and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Stands in for the host: builds scenes through Scenes, drives Engine frame by frame and feeds it
/// input from console commands.
/// </summary>
public static class Program {

	/// <summary>
	/// Prints the home scene once before any input, then runs one command and one printout for each
	/// non-blank line until the input ends, when ReadLine gives null.
	/// </summary>
	static void Main () {
		Scenes.Register ();
		Load ("Hitup_HomeScene");
		Print ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			// Only the first two words count, so "click Play extra" runs click with the argument
			// Play.
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0) {
				Command (words [0], words.Length > 1 ? words [1] : "");
				Print ();
			}
		}
	}

	/// <summary>Loads a scene and runs the frame that starts it.</summary>
	public static void Load (string scene) {
		// The load is only requested here; the first frame completes it and builds the scene, and
		// the second runs the new behaviours' Start and their first Update.
		SceneManager.LoadScene (scene);
		Run (2);
	}

	/// <summary>Runs frames of 1/60 s.</summary>
	public static void Run (int frames) {
		for (int i = 0; i < frames; i++) {
			Engine.Frame (1f / 60);
		}
	}

	public static void Command (string verb, string arg) {
		switch (verb) {
		case "click":
			// Only buttons on live objects are found, so a button under an inactive menu answers
			// "no button".
			Button button = Object.FindObjectsOfType<Button> ().FirstOrDefault (b => b.gameObject.name == arg);
			if (button == null) {
				Console.WriteLine ("no button " + arg);
				return;
			}
			button.onClick.Invoke ();
			// Two frames, so that a scene load asked for by the click completes and starts, as in
			// Load.
			Run (2);
			break;
		case "down":
			Input.mousePosition = new Vector3 (float.Parse (arg, CultureInfo.InvariantCulture), 0, 0);
			// One frame, so the press edge is seen by exactly one round of Update before the frame
			// ends it.
			Input.SetMouseButton (true);
			Run (1);
			break;
		case "up":
			Input.SetMouseButton (false);
			Run (1);
			break;
		case "key":
			// Space is held for one frame only.
			Input.SetKey (KeyCode.Space, true);
			Run (1);
			Input.SetKey (KeyCode.Space, false);
			break;
		case "wait":
			// Seconds become frames at 60 a second: "wait 1.5" runs 90 frames.
			Run ((int)Math.Round (float.Parse (arg, CultureInfo.InvariantCulture) * 60));
			break;
		default:
			Console.WriteLine ("commands: click NAME, down X, up, key space, wait S");
			break;
		}
	}

	/// <summary>What the screen shows: texts, the slider, images, buttons, and the sprites and bursts in view.</summary>
	static void Print () {
		// Time.time keeps growing across scene loads; it is never reset.
		Console.WriteLine ($"== {SceneManager.GetActiveScene ().name}, time {Time.time:0.00}");
		// Empty texts are skipped, and line breaks become " / " so that each text prints on one
		// line.
		foreach (Text text in Object.FindObjectsOfType<Text> ().Where (t => t.text != "")) {
			Console.WriteLine (text.gameObject.name + ": " + text.text.Replace ("\n", " / "));
		}
		foreach (Slider slider in Object.FindObjectsOfType<Slider> ()) {
			Console.WriteLine ($"Slider: {slider.value:0.0} of {slider.maxValue}");
		}
		foreach (Image image in Object.FindObjectsOfType<Image> ().Where (i => i.enabled && i.sprite != null)) {
			Console.WriteLine (image.gameObject.name + ": image " + image.sprite.name);
		}
		Console.WriteLine ("Buttons: " + string.Join (" ", Object.FindObjectsOfType<Button> ().Select (b => b.gameObject.name)));
		foreach (SpriteRenderer sprite in Object.FindObjectsOfType<SpriteRenderer> ().Where (s => s.enabled)) {
			Vector3 p = sprite.transform.position;
			TextMesh label = sprite.gameObject.GetComponentInChildren<TextMesh> ();
			// Only sprites near the view are listed: a bullet at (0, 10.5) is left out.
			if (Math.Abs (p.x) <= 6 && Math.Abs (p.y) <= 10) {
				Console.WriteLine ($"  {sprite.gameObject.name} at ({p.x:0.0}, {p.y:0.0}) turned {sprite.transform.rotation.eulerAngles.z:0} {sprite.color}" + (label == null ? "" : " [" + label.text + "]"));
			}
		}
		foreach (ParticleSystem burst in Object.FindObjectsOfType<ParticleSystem> ().Where (b => b.isPlaying)) {
			Vector3 p = burst.transform.position;
			Console.WriteLine ($"  {burst.gameObject.name} bursts at ({p.x:0.0}, {p.y:0.0}) in {burst.main.startColor}");
		}
	}
}
