// A stand-in for the Unity engine's parts and services, not the engine: only the members that the
// game's scripts, play/ and the tests call. The screen is blank and the speaker is not rebuilt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BigGustave;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public float gravityScale = 1, mass = 1;
		public Vector2 velocity;

		/// <summary>An impulse adds force / mass to the velocity.</summary>
		public void AddForce (Vector2 force, ForceMode2D mode) {
			velocity = velocity + force * (1 / mass);
		}

		/// <summary>The plain physics has no spin, so the position does not matter.</summary>
		public void AddForceAtPosition (Vector2 force, Vector2 position, ForceMode2D mode) {
			AddForce (force, mode);
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D> ();
	}

	/// <summary>A box at the object's position, scaled by its localScale; rotation is ignored.</summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2 (1, 1);
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Behaviour {
		public Color color = Color.white;
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>A burst plays for a second of scaled time.</summary>
	public class ParticleSystem : Component {
		Color startColor = Color.white;
		float playedAt = float.NegativeInfinity;

		public void Play () {
			playedAt = Time.time;
		}

		public bool isPlaying => Time.time - playedAt < 1;

		public MainModule main => new MainModule { system = this };

		public struct MainModule {
			internal ParticleSystem system;

			public Color startColor {
				get { return system.startColor; }
				set { system.startColor = value; }
			}
		}
	}

	public class AudioClip : Object { }

	/// <summary>Sounds are only recorded: the last clip played stays playing.</summary>
	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
		}
	}

	/// <summary>No animation is rebuilt: the menu simply shows.</summary>
	public class Animator : Component {
		public void Play (int stateNameHash) { }
	}

	public class Camera : Behaviour {
		public static Camera main => GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> ();

		/// <summary>The stand-in's screen is measured in world units.</summary>
		public Vector3 ScreenToWorldPoint (Vector3 position) => position;
	}

	public class Texture2D : Object {
		int width, height;
		Color[] pixels;

		public Texture2D (int width, int height, TextureFormat format, bool mipChain) {
			this.width = width;
			this.height = height;
			pixels = Enumerable.Repeat (Color.white, width * height).ToArray ();
		}

		/// <summary>The stand-in's screen is blank: the pixels read are black.</summary>
		public void ReadPixels (Rect source, int destX, int destY) {
			for (int y = 0; y < source.height && destY + y < height; y++) {
				for (int x = 0; x < source.width && destX + x < width; x++) {
					pixels [(destY + y) * width + destX + x] = new Color (0, 0, 0);
				}
			}
		}

		public void Apply () { }

		public byte[] EncodeToPNG () {
			PngBuilder png = PngBuilder.Create (width, height, false);
			for (int i = 0; i < pixels.Length; i++) {
				Color c = pixels [i];
				png.SetPixel ((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), i % width, height - 1 - i / width);
			}
			return png.Save ();
		}
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen {
		public static int width = 360, height = 640;
	}

	/// <summary>The host presses and releases; the edges last for one frame.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		static bool held, down, up;
		static HashSet<KeyCode> keys = new HashSet<KeyCode> ();

		public static bool GetMouseButtonDown (int button) => down;
		public static bool GetMouseButtonUp (int button) => up;
		public static bool GetKey (KeyCode key) => keys.Contains (key);

		public static void SetMouseButton (bool pressed) {
			down |= pressed && !held;
			up |= !pressed && held;
			held = pressed;
		}

		public static void SetKey (KeyCode key, bool pressed) {
			if (pressed) {
				keys.Add (key);
			} else {
				keys.Remove (key);
			}
		}

		internal static void EndFrame () {
			down = up = false;
		}
	}

	public static class Application {
		/// <summary>The folder in UNITY_PERSISTENT_DATA_PATH, else one in the user's local data.</summary>
		public static string persistentDataPath => Environment.GetEnvironmentVariable ("UNITY_PERSISTENT_DATA_PATH")
			?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "unity-player");
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	/// <summary>Kept as key=value lines in a file in persistentDataPath, written on each Set.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		static string FilePath => Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (File.Exists (FilePath)) {
						foreach (string line in File.ReadAllLines (FilePath)) {
							int split = line.IndexOf ('=');
							values [line.Substring (0, split)] = line.Substring (split + 1);
						}
					}
				}
				return values;
			}
		}

		static void Set (string key, string value) {
			Values [key] = value;
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllLines (FilePath, values.Select (p => p.Key + "=" + p.Value));
		}

		public static bool HasKey (string key) => Values.ContainsKey (key);

		public static void SetInt (string key, int value) => Set (key, value.ToString (CultureInfo.InvariantCulture));
		public static void SetFloat (string key, float value) => Set (key, value.ToString (CultureInfo.InvariantCulture));
		public static void SetString (string key, string value) => Set (key, value);

		public static int GetInt (string key) => Values.TryGetValue (key, out string v) ? int.Parse (v, CultureInfo.InvariantCulture) : 0;
		public static float GetFloat (string key) => Values.TryGetValue (key, out string v) ? float.Parse (v, CultureInfo.InvariantCulture) : 0;
		public static string GetString (string key) => Values.TryGetValue (key, out string v) ? v : "";

		public static void DeleteAll () {
			values = new Dictionary<string, string> ();
			if (File.Exists (FilePath)) {
				File.Delete (FilePath);
			}
		}
	}
}
