// A stand-in for the Unity engine, which is not on these machines: its objects, components and
// behaviours, with only the members that the game calls.
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object tests false and compares equal to null.
		public static implicit operator bool (Object o) {
			return !ReferenceEquals (o, null) && !o.destroyed;
		}
		public static bool operator == (Object a, Object b) {
			return a ? ReferenceEquals (a, b) : !b;
		}
		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		// Clones the prefab with its components and children, as a scene object at that position.
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject clone = Copy (original, null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			return clone;
		}
		static GameObject Copy (GameObject original, Transform parent) {
			GameObject go = new GameObject (original.name);
			go.components.Clear ();
			go.SetActive (original.activeSelf);
			foreach (Component c in original.components) {
				Component copy = (Component)c.MemberwiseClone ();
				copy.gameObject = go;
				go.components.Add (copy);
				if (copy is Transform t) {
					t.children = new List<Transform> ();
					t.parent = parent;
					go.transform = t;
				}
			}
			foreach (Transform child in original.transform.children) {
				Copy (child.gameObject, go.transform);
			}
			return go;
		}
		// The object goes at the end of the frame in which t seconds of game time have passed.
		public static void Destroy (GameObject obj, float t = 0f) {
			if (obj) {
				Engine.destroys.Add ((obj, Engine.time + t));
			}
		}
	}

	public class GameObject : Object {
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		private bool active = true;

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}
		// A RectTransform takes the place of the Transform, as in Unity.
		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			if (c is Transform t) {
				components.Remove (transform);
				transform = t;
			}
			components.Add (c);
			return c;
		}
		public T GetComponent<T> () where T : Component {
			foreach (Component c in components) {
				if (c is T found) {
					return found;
				}
			}
			return null;
		}
		public T GetComponentInChildren<T> () where T : Component {
			T[] all = GetComponentsInChildren<T> ();
			return all.Length > 0 ? all[0] : null;
		}
		// The object's own components first, then its children's, depth first.
		public T[] GetComponentsInChildren<T> () where T : Component {
			List<T> found = new List<T> ();
			foreach (Component c in components) {
				if (c is T t) {
					found.Add (t);
				}
			}
			foreach (Transform child in transform.children) {
				found.AddRange (child.gameObject.GetComponentsInChildren<T> ());
			}
			return found.ToArray ();
		}
		public void SetActive (bool value) {
			active = value;
		}
		public bool activeSelf {
			get { return active; }
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}
		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	// Positions are kept as they are set: a child does not follow its parent.
	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		internal List<Transform> children = new List<Transform> ();
		private Transform parent_transform;

		public Transform parent {
			get { return parent_transform; }
			set {
				if (parent_transform != null) {
					parent_transform.children.Remove (this);
				}
				parent_transform = value;
				if (value != null) {
					value.children.Add (this);
				}
			}
		}
		// Nothing is drawn here, so the turn is not kept.
		public void Rotate (Vector3 eulers) {
		}
	}

	public class RectTransform : Transform {
		public Rect rect;
	}

	public class MonoBehaviour : Component {
		internal bool started;

		// Calls the named method, private too, once that much game time has passed.
		public void Invoke (string methodName, float time) {
			Engine.invokes.Add ((this, methodName, Engine.time + time));
		}
	}
}
