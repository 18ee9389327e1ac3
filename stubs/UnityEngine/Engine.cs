// A stand-in for the Unity engine, which is not on these machines. Not one of Unity's members: the
// engine's frame loop, and this frame's input, which the start sets.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine {

	public static class Engine {
		// The scene's objects, clones included; a prefab is taken out of it.
		public static List<GameObject> objects = new List<GameObject> ();
		// Game time in seconds.
		public static double time;
		// Builds the scene of that name; set by the start.
		public static Action<string> load;
		internal static string next_scene;
		internal static List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)> ();
		internal static List<(GameObject obj, double due)> destroys = new List<(GameObject, double)> ();

		public static GameObject Prefab (GameObject go) {
			foreach (Transform t in go.GetComponentsInChildren<Transform> ()) {
				objects.Remove (t.gameObject);
			}
			return go;
		}

		// A click for this frame: on the game when button is null, else on that on-screen button,
		// which is then selected and under the pointer.
		public static void Click (Vector3 position, GameObject button) {
			Input.mouse_down = true;
			Input.mouse_position = position;
			EventSystem.current.currentSelectedGameObject = button;
			EventSystem.current.pointer_over = button != null;
		}

		// One frame: Start once on each behaviour of an active object before its first Update, then
		// Update on each, then the due Invokes and Destroys, then a scene that was asked for.
		public static void Frame () {
			time += Time.deltaTime;
			List<MonoBehaviour> live = new List<MonoBehaviour> ();
			foreach (GameObject go in objects.FindAll (go => go.activeSelf)) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour b) {
						live.Add (b);
					}
				}
			}
			foreach (MonoBehaviour b in live) {
				if (!b.started) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (MonoBehaviour b in live) {
				Call (b, "Update");
			}
			foreach (var due in invokes.FindAll (i => i.due <= time)) {
				invokes.Remove (due);
				if (due.target) {
					Call (due.target, due.method);
				}
			}
			foreach (var due in destroys.FindAll (d => d.due <= time)) {
				destroys.Remove (due);
				Kill (due.obj);
			}
			Input.mouse_down = false;
			EventSystem.current.currentSelectedGameObject = null;
			EventSystem.current.pointer_over = false;
			if (next_scene != null) {
				Load (next_scene);
			}
		}
		// The scene's objects are destroyed, and the start builds the scene of that name.
		public static void Load (string name) {
			next_scene = null;
			foreach (GameObject go in objects.ToArray ()) {
				Kill (go);
			}
			invokes.Clear ();
			destroys.Clear ();
			load (name);
		}
		static void Kill (GameObject go) {
			foreach (Transform t in go.GetComponentsInChildren<Transform> ()) {
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) {
					c.destroyed = true;
				}
				objects.Remove (t.gameObject);
			}
			go.transform.parent = null;
		}
		static void Call (MonoBehaviour b, string method) {
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) {
				m.Invoke (b, null);
			}
		}
	}
}
