// A stand-in for the Unity engine, which is not on these machines: the components and assets that
// the game uses, with only the members that it calls. Nothing is drawn or heard here.
using System.Collections.Generic;

namespace UnityEngine {

	public class Renderer : Component {
		// A value here, so that a clone's renderer has its own material, as renderer.material
		// gives each renderer its own in Unity.
		public Material material;
	}

	public struct Material {
		public Texture2D mainTexture;
	}

	public class Texture2D : Object {
	}

	public class Animator : Component {
		// The face is not drawn here, so the value is not kept.
		public void SetInteger (string name, int value) {
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		// What it has played, for the start to print.
		public List<AudioClip> played = new List<AudioClip> ();

		public void PlayOneShot (AudioClip clip) {
			played.Add (clip);
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

	public class Button : Component {
	}
}
