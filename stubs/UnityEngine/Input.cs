// A stand-in for the Unity engine, which is not on these machines: mouse, touch and UI pointer
// input, with only the members that the game calls. The start clicks with the mouse.
using System;

namespace UnityEngine {

	public static class Input {
		internal static bool mouse_down;
		internal static Vector3 mouse_position;

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && mouse_down;
		}
		public static Vector3 mousePosition {
			get { return mouse_position; }
		}
		// There is no touch screen here.
		public static int touchCount {
			get { return 0; }
		}
		public static Touch GetTouch (int index) {
			throw new ArgumentException ("Index out of bounds.");
		}
	}

	public struct Touch {
		public TouchPhase phase;
		public int fingerId;
	}

	public enum TouchPhase {
		Began
	}
}

namespace UnityEngine.EventSystems {

	public class EventSystem {
		public static EventSystem current = new EventSystem ();
		public GameObject currentSelectedGameObject;
		internal bool pointer_over;

		public bool IsPointerOverGameObject () {
			return pointer_over;
		}
		public bool IsPointerOverGameObject (int pointerId) {
			return pointer_over;
		}
	}
}
