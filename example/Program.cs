// The start: plays the Unity engine's part for the GameMobile scene and no more. It runs frames,
// takes typed commands one a line and prints what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Player {

	public GameMobile scene;
	public bool ended;
	private List<string> happened = new List<string> ();
	private List<string> made = new List<string> ();
	private HashSet<GameObject> bubbles = new HashSet<GameObject> ();

	public Player (bool signed_in) {
		Social.localUser.authenticated = signed_in;
		Social.reported.Clear ();
		Application.opened.Clear ();
		Engine.load = Load;
		Engine.Load ("GameMobile");
		happened.Clear ();
	}

	// GameMobile is built anew; any other scene is not held here, and the run ends.
	void Load (string name) {
		happened.Add ("scene: " + name);
		scene = name == "GameMobile" ? new GameMobile () : null;
		ended = scene == null;
	}

	// A number runs that many frames; tap clicks the game; a button's name clicks that button.
	public string Do (string command) {
		int frames;
		(GameObject button, Action click) pressed;
		if (int.TryParse (command, out frames)) {
			Run (frames);
		} else if (command == "tap") {
			Engine.Click (new Vector3 (360f, 635f, 0f), null);
			Run (1);
		} else if (scene.buttons.TryGetValue (command, out pressed) && Shown (pressed.button)) {
			Engine.Click (pressed.button.transform.position, pressed.button);
			pressed.click ();
			Run (1);
		} else {
			return "not on screen: " + command;
		}
		return Screen ();
	}

	void Run (int frames) {
		for (int f = 0; f < frames && !ended; f++) {
			Engine.Frame ();
			foreach (GameObject go in Engine.objects) {
				if ((go.name == "gd_msg(Clone)" || go.name == "bd_msg(Clone)") && bubbles.Add (go)) {
					made.Add ("bubble: " + go.GetComponentInChildren<UnityEngine.UI.Text> ().text);
				}
			}
		}
	}

	static bool Shown (GameObject go) {
		for (Transform t = go.transform; t != null; t = t.parent) {
			if (!t.gameObject.activeSelf) {
				return false;
			}
		}
		return true;
	}

	static GameObject Find (string name) {
		return Engine.objects.Find (go => go.name == name);
	}

	static string Number (float f) {
		return f.ToString ("0.00", CultureInfo.InvariantCulture);
	}

	static string Colour (GameObject go) {
		Texture2D texture = go ? go.GetComponent<Renderer> ().material.mainTexture : null;
		return texture ? texture.name : "-";
	}

	// What the screen shows, then what happened since the last print.
	public string Screen () {
		List<string> lines = new List<string> ();
		if (scene != null) {
			toilet game = scene.game;
			GameObject pipe = Find ("pipe(Clone)");
			GameObject scale = Find ("scale(Clone)");
			lines.Add ("score=" + game.score + " timer=" + game.timer.text + " x=" + Number (game.transform.position.x) + " pipe=" + (pipe ? Number (pipe.transform.position.x) : "-") + " scale=" + Number (game.transform.localScale.x) + " colour=" + Colour (game.gameObject) + " pipecolour=" + Colour (pipe));
			if (game.mail.activeSelf) {
				lines.Add ("mail: " + game.comment.text);
			}
			lines.AddRange (made);
			if (scale) {
				lines.Add ("size: target=" + Number (scale.transform.localScale.x));
			}
			if (game.skype_obj.transform.position.y > GameMobile.call_rest) {
				lines.Add ("call: " + game.sk_txt.text);
			}
			foreach (string prop in new[] { "disco", "statue" }) {
				if (Find (prop + "(Clone)")) {
					lines.Add ("prop: " + prop);
				}
			}
			if (game.error.activeSelf) {
				lines.Add ("error");
			}
			if (game.exit_menu.activeSelf) {
				lines.Add ("menu");
			}
			if (game.end_screen.activeSelf) {
				lines.Add ("end: " + game.end_score_txt.text + " | " + game.prof.text + " | " + game.prof_button.text);
			}
			AudioSource audio = game.GetComponent<AudioSource> ();
			lines.AddRange (audio.played.ConvertAll (clip => "sound: " + clip.name));
			audio.played.Clear ();
		}
		lines.AddRange (happened);
		lines.AddRange (Application.opened.ConvertAll (url => "url: " + url));
		lines.AddRange (Social.reported.ConvertAll (score => "leaderboard: " + score));
		made.Clear ();
		happened.Clear ();
		Application.opened.Clear ();
		Social.reported.Clear ();
		return string.Join ("\n", lines);
	}

	// --seed N repeats a run; --signed-in signs the player in to the leaderboard.
	static void Main (string[] args) {
		int seed = Array.IndexOf (args, "--seed");
		if (seed >= 0) {
			UnityEngine.Random.InitState (int.Parse (args[seed + 1]));
		}
		Player player = new Player (Array.IndexOf (args, "--signed-in") >= 0);
		Console.WriteLine (player.Screen ());
		string line;
		while (!player.ended && (line = Console.ReadLine ()) != null) {
			Console.WriteLine (player.Do (line.Trim ()));
		}
	}
}
