// A stand-in for Unity's UnityEngine.UI and UnityEngine.SceneManagement, not the engine: only the
// members that the game's scripts, play/ and the tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Slider : Behaviour {
		float current;
		public float maxValue = 1;

		/// <summary>Held between 0 and maxValue.</summary>
		public float value {
			get { return current; }
			set { current = Math.Clamp (value, 0, maxValue); }
		}
	}

	public class Button : Behaviour {
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public class ButtonClickedEvent {
			List<Action> calls = new List<Action> ();

			public void AddListener (Action call) => calls.Add (call);

			public void Invoke () {
				foreach (Action call in calls) {
					call ();
				}
			}
		}
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	/// <summary>A load happens at the end of the frame: the old objects go and the host's builder makes the new.</summary>
	public static class SceneManager {
		internal static Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		internal static string active, pending;

		/// <summary>The host's part: what Unity's scene file would hold, made in code.</summary>
		public static void AddBuilder (string sceneName, Action build) => builders [sceneName] = build;

		public static void LoadScene (string sceneName) => pending = sceneName;

		public static Scene GetActiveScene () => new Scene { name = active };
	}
}
