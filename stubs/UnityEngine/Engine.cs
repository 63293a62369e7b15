// A stand-in for the Unity engine's player loop, not the engine: the frame that play/ and the
// tests run, lifecycle calls and messages by name, Invoke, coroutines and plain box physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Object> destroyed = new List<Object> ();
		internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)> ();
		static List<Routine> routines = new List<Routine> ();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static int frame;

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float until;
			public int from;
			public bool endOfFrame;
		}

		/// <summary>Takes the object and its children out of the scene, as a prefab to copy.</summary>
		public static GameObject Prefab (GameObject gameObject) {
			foreach (GameObject g in Tree (gameObject)) {
				objects.Remove (g);
			}
			return gameObject;
		}

		/// <summary>One frame of step seconds, scaled by Time.timeScale.</summary>
		public static void Frame (float step) {
			frame++;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			AwakeAll ();
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.started && b.enabled).ToList ()) {
				b.started = true;
				Call (b, "Start");
			}
			Physics ();
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.started).ToList ()) {
				if (b.enabled && b.gameObject.activeInHierarchy) {
					Call (b, "Update");
				}
			}
			foreach (var invoke in invokes.Where (i => i.time <= Time.time).ToList ()) {
				invokes.Remove (invoke);
				if (!invoke.owner.gameObject.destroyed) {
					Call (invoke.owner, invoke.method);
				}
			}
			foreach (Routine r in routines.Where (r => !r.endOfFrame && r.from < frame && r.until <= Time.time).ToList ()) {
				Resume (r);
			}
			foreach (Routine r in routines.Where (r => r.endOfFrame).ToList ()) {
				Resume (r);
			}
			foreach (Object o in destroyed) {
				if (o is GameObject g) {
					g.transform.parent = null;
					foreach (GameObject part in Tree (g)) {
						part.destroyed = true;
						objects.Remove (part);
					}
				} else if (o is Component c) {
					c.gameObject.components.Remove (c);
				}
			}
			destroyed.Clear ();
			if (SceneManager.pending != null) {
				LoadScene ();
			}
			Input.EndFrame ();
		}

		static void LoadScene () {
			foreach (GameObject g in objects) {
				g.destroyed = true;
			}
			objects.Clear ();
			invokes.Clear ();
			routines.Clear ();
			touching.Clear ();
			SceneManager.active = SceneManager.pending;
			SceneManager.pending = null;
			SceneManager.builders [SceneManager.active] ();
			AwakeAll ();
		}

		internal static IEnumerable<GameObject> Live () => objects.Where (g => g.activeInHierarchy);

		static IEnumerable<MonoBehaviour> Behaviours () => Live ().SelectMany (g => g.components.OfType<MonoBehaviour> ());

		static IEnumerable<GameObject> Tree (GameObject g) => g.transform.children.SelectMany (c => Tree (c.gameObject)).Prepend (g);

		static void AwakeAll () {
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.awoken).ToList ()) {
				b.awoken = true;
				Call (b, "Awake");
			}
		}

		/// <summary>Calls a method by name, private ones too, as Unity's messages do.</summary>
		internal static object Call (object target, string name, params object[] args) {
			Type type = target.GetType ();
			if (!methods.TryGetValue ((type, name), out MethodInfo method)) {
				method = methods [(type, name)] = type.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return method?.Invoke (target, args);
		}

		static void Send (GameObject g, string message, object arg) {
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToList ()) {
				Call (b, message, arg);
			}
		}

		internal static void Resume (Routine r) {
			routines.Remove (r);
			if (r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy || !r.steps.MoveNext ()) {
				return;
			}
			r.from = frame;
			r.until = r.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			r.endOfFrame = r.steps.Current is WaitForEndOfFrame;
			routines.Add (r);
		}

		internal static GameObject Copy (GameObject original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in map.Values.OfType<Component> ()) {
				for (Type t = c.GetType (); t != typeof (Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out Object counterpart)) {
							f.SetValue (c, counterpart);
						}
					}
				}
			}
			AwakeAll ();
			return copy;
		}

		static GameObject CopyTree (GameObject original, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject (original.name) { tag = original.tag, active = original.active };
			map [original] = copy;
			map [original.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where (c => !(c is Transform))) {
				Component clone = c.Clone ();
				map [c] = clone;
				if (clone is MonoBehaviour b) {
					b.awoken = b.started = false;
				}
				copy.components.Add (clone);
			}
			foreach (Transform child in original.transform.children) {
				CopyTree (child.gameObject, copy.transform, map);
			}
			return copy;
		}

		/// <summary>
		/// Moves the bodies, then sends the messages for boxes that start or go on overlapping. A pair
		/// counts when one side has a body and the two are not in the same tree; nothing is pushed back.
		/// </summary>
		static void Physics () {
			float dt = Time.deltaTime;
			// Bodies move once a frame by the frame's scaled step, where Unity steps its physics
			// on a fixed timestep.
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D> ()) {
				body.velocity = body.velocity + Vector2.up * (-9.81f * body.gravityScale * dt);
				body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
			}
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)> ();
			BoxCollider2D[] boxes = Object.FindObjectsOfType<BoxCollider2D> ();
			for (int i = 0; i < boxes.Length; i++) {
				for (int j = i + 1; j < boxes.Length; j++) {
					BoxCollider2D a = boxes [i], b = boxes [j];
					if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy
						|| a.attachedRigidbody == null && b.attachedRigidbody == null || Root (a) == Root (b) || !Overlap (a, b)) {
						continue;
					}
					now.Add ((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					// Unlike Unity, which also sends OnCollisionStay2D and the Exit messages, this
					// stub sends only the Enter messages and OnTriggerStay2D; a pair that stops
					// overlapping simply drops out of touching.
					if (!touching.Contains ((a, b))) {
						Send (a.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D { gameObject = b.gameObject });
						Send (b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : new Collision2D { gameObject = a.gameObject });
					} else if (trigger) {
						Send (a.gameObject, "OnTriggerStay2D", b);
						Send (b.gameObject, "OnTriggerStay2D", a);
					}
				}
			}
			touching = now;
		}

		static Transform Root (Component c) => c.transform.parent == null ? c.transform : Root (c.transform.parent);

		static bool Overlap (BoxCollider2D a, BoxCollider2D b) {
			Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.localScale, sb = b.transform.localScale;
			// An axis-aligned test on localScale alone, unlike Unity, which turns the box with the
			// object's rotation and uses its world scale.
			return Math.Abs (pa.x - pb.x) * 2 < Math.Abs (a.size.x * sa.x) + Math.Abs (b.size.x * sb.x)
				&& Math.Abs (pa.y - pb.y) * 2 < Math.Abs (a.size.y * sa.y) + Math.Abs (b.size.y * sb.y);
		}
	}
}
