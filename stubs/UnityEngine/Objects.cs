// A stand-in for the Unity engine's objects, components and behaviours, not the engine: only the
// members that the game's scripts, play/ and the tests call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;

		public static T Instantiate<T> (T original) where T : Object {
			Transform source = (original as GameObject).transform;
			return Instantiate (original, source.position, source.rotation);
		}

		/// <summary>Copies the whole tree; fields that point into it point at the copy.</summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			return Engine.Copy (original as GameObject, position, rotation) as T;
		}

		/// <summary>The object goes at the end of the frame.</summary>
		public static void Destroy (Object obj) {
			Engine.destroyed.Add (obj);
		}

		public static T[] FindObjectsOfType<T> () where T : Component {
			return Engine.Live ().SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true, destroyed;
		internal List<Component> components = new List<Component> ();

		/// <summary>A new object belongs to the scene; Engine.Prefab keeps one out of it.</summary>
		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) {
			active = value;
		}

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> () {
			T found = GetComponent<T> ();
			foreach (Transform child in transform.children) {
				if (found == null && child.gameObject.activeInHierarchy) {
					found = child.gameObject.GetComponentInChildren<T> ();
				}
			}
			return found;
		}

		public static GameObject Find (string name) {
			return Engine.Live ().FirstOrDefault (g => g.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.Live ().FirstOrDefault (g => g.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		public T GetComponentInParent<T> () {
			T found = GetComponent<T> ();
			return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T> ();
		}

		internal Component Clone () => (Component)MemberwiseClone ();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		/// <summary>Calls the method by name after time seconds of scaled time.</summary>
		public void Invoke (string methodName, float time) {
			Engine.invokes.Add ((this, methodName, Time.time + time));
		}

		/// <summary>Runs the method to its first yield at once, the rest in later frames.</summary>
		public void StartCoroutine (string methodName) {
			Engine.Resume (new Engine.Routine { owner = this, steps = (IEnumerator)Engine.Call (this, methodName) });
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	/// <summary>Position is the parent's position plus localPosition; rotation and scale are the object's own.</summary>
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Transform GetChild (int index) => children [index];

		public void Rotate (Vector3 eulers) {
			rotation = Quaternion.Euler (rotation.eulerAngles + eulers);
		}
	}
}
