// A stand-in for the Unity engine, which is not on these machines: time, screen, links, scenes and
// the sign-in and leaderboard service, with only the members that the game calls.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

	public static class Time {
		public static float timeScale = 1f;

		// One frame is 1/60 s of game time.
		public static float deltaTime {
			get { return timeScale / 60f; }
		}
	}

	public static class Screen {
		// There is no window here.
		public static void SetResolution (int width, int height, bool fullscreen) {
		}
	}

	public static class Application {
		// The addresses asked for, for the start to print.
		public static List<string> opened = new List<string> ();

		public static void OpenURL (string url) {
			opened.Add (url);
		}
	}

	// The sign-in and leaderboard service: signed out unless the start signs the player in.
	public static class Social {
		public static LocalUser localUser = new LocalUser ();
		// Each score sent, as "<leaderboard id> <score>".
		public static List<string> reported = new List<string> ();

		public static void ReportScore (long score, string board, Action<bool> callback) {
			reported.Add (board + " " + score);
			callback (true);
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	public class LocalUser {
		public bool authenticated;
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		// The scene is loaded at the end of this frame.
		public static void LoadScene (string sceneName) {
			Engine.next_scene = sceneName;
		}
	}
}

namespace UnityEngine.Advertisements {

	// toilet.cs imports this namespace and calls nothing in it.
	static class Advertisement {
	}
}
