// The GameMobile scene, built in code as the scene file would hold it: plain values, no art. The
// textures and sound clips are blank placeholders named by what they stand for.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the object tree that toilet reads, wiring each field of game to a new GameObject. Every
/// GameObject registers itself in Engine.objects when constructed, so building this class fills the
/// live scene. The prefabs are then taken back out with Engine.Prefab, so only their clones count
/// as scene objects.
/// </summary>
public class GameMobile {

	// Where the call screen rests, out of view below the screen.
	public const float call_rest = -150f;
	/// <summary>
	/// The toilet component on the "toilet" object. Player and the tests reach every other part of
	/// the scene through its fields.
	/// </summary>
	public toilet game;
	// Each on-screen button by its command, with the handler its click calls.
	public Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)> ();

	public GameMobile () {
		GameObject canvas = new GameObject ("canvas");
		GameObject obj = new GameObject ("toilet");
		obj.transform.position = new Vector3 (0f, 0f, -2.71f);
		// Material is a struct, so this renderer starts with a null mainTexture, which
		// Player.Colour prints as "-".
		obj.AddComponent<Renderer> ();
		// Player.Screen reads the played list of this AudioSource, so it must sit on the same
		// object as sounds_script.
		obj.AddComponent<AudioSource> ();
		sounds_script sounds = obj.AddComponent<sounds_script> ();
		sounds.msg = new AudioClip { name = "msg" };
		sounds.success = new AudioClip { name = "success" };
		sounds.fail = new AudioClip { name = "fail" };
		sounds.over = new AudioClip { name = "over" };
		// With hrd at 1 the pipe tolerance is ±0.2 and the size tolerance is ±0.05. With hrd at 2
		// they become ±0.4 and ±0.1.
		sounds.hrd = 1f;
		game = obj.AddComponent<toilet> ();
		game.canvas = canvas;
		game.speed = 0.03f;
		game.left = Place ("left", null, 1f, 0f);
		game.right = Place ("right", null, -1f, 0f);
		game.left_statue = Place ("left_statue", null, 1f, 0f);
		game.right_statue = Place ("right_statue", null, -1f, 0f);

		GameObject pipe = new GameObject ("pipe");
		pipe.AddComponent<Renderer> ();
		// The end piece becomes a child of pipe. Engine.Prefab walks the children, so both objects
		// leave Engine.objects, and Player finds only "pipe(Clone)".
		Place ("pipe_end", pipe.transform, 0f, 0f).AddComponent<Renderer> ();
		game.pipe_pref = Engine.Prefab (pipe);
		// Clones of these props destroy themselves 4 s after their Start, which is 240 frames at
		// 1/60 s each.
		game.disco_pref = Engine.Prefab (Passing ("disco", 4f));
		game.statue_pref = Engine.Prefab (Passing ("statue", 4f));
		game.scale_pref = Engine.Prefab (new GameObject ("scale"));
		// Bubble already returns a prefab. Player.Run spots the clones by the names
		// "gd_msg(Clone)" and "bd_msg(Clone)".
		game.gd_msg = Bubble ("gd_msg");
		game.bd_msg = Bubble ("bd_msg");

		game.score_text = Label ("score", canvas.transform, "0");
		// The text must stay a bare integer, because the tests int.Parse it.
		game.timer = Label ("timer", canvas.transform, "30");
		game.face = Place ("face", canvas.transform, 620f, 1200f);
		game.face.AddComponent<Animator> ();
		// Button registers the button under its name, so Player.Do("pause") can click it while it
		// and all of its parents are active.
		Button ("pause", canvas.transform, 60f, 1200f, game.Pause_btn);
		game.mail = Place ("mail", canvas.transform, 360f, 800f);
		game.comment = Label ("comment", game.mail.transform, "Mr. Rich: Здравствуйте! Поставьте унитаз точно под трубу. Коснитесь экрана, когда он окажется под ней.");
		game.error = Place ("error", canvas.transform, 360f, 635f);
		// While error is inactive, its "ok" child fails Player.Shown, and Player.Do answers "not
		// on screen: ok".
		game.error.SetActive (false);
		Button ("ok", game.error.transform, 360f, 500f, game.Comm);
		game.exit_menu = Place ("exit_menu", canvas.transform, 360f, 635f);
		game.exit_menu.SetActive (false);
		Button ("return", game.exit_menu.transform, 360f, 700f, game.Return_btn);
		Button ("exit", game.exit_menu.transform, 360f, 560f, game.Exit_btn);
		game.end_screen = Place ("end_screen", canvas.transform, 360f, 635f);
		game.end_screen.SetActive (false);
		game.end_score_txt = Label ("end_score", game.end_screen.transform, "");
		game.prof = Label ("prof", game.end_screen.transform, "");
		// Button returns its GameObject so the job label can be hung under the url button.
		game.prof_button = Label ("prof_button", Button ("url", game.end_screen.transform, 360f, 500f, game.Url_btn).transform, "");
		Button ("restart", game.end_screen.transform, 360f, 360f, game.Restart_btn);

		// The palette: 12 swatches 60 wide side by side across the 720 of the screen.
		string[] colours = { "white", "black", "red", "orange", "yellow", "green", "cyan", "blue", "violet", "pink", "brown", "grey" };
		game.palitra = Place ("palitra", canvas.transform, 360f, 300f, 720f);
		game.palitra.SetActive (false);
		game.color_choose = new GameObject[12];
		game.color_textures = new Texture2D[12];
		for (int k = 0; k < 12; k++) {
			// The x position is 30 + 60k. For k = 0 it is 30 and for k = 11 it is 690: the centres
			// of twelve 60-wide swatches from 0 to 720.
			game.color_choose[k] = Place (colours[k], game.palitra.transform, 30f + 60f * k, 300f, 60f);
			game.color_textures[k] = new Texture2D { name = colours[k] };
		}
		// These are created empty: 12 null RectTransforms and 12 zeros.
		game.rect_color = new RectTransform[12];
		game.color_size = new float[12];
		game.pointer = Place ("pointer", canvas.transform, 360f, 300f, 10f);
		game.pointer.SetActive (false);

		// skype.Start records this y as its resting bottom. Player.Screen prints the call only
		// while the y is above call_rest.
		game.skype_obj = Place ("call", canvas.transform, 360f, call_rest, 720f);
		// At skype's 10 units a frame, the rise from -150 to 150 takes 30 frames.
		game.skype_obj.AddComponent<skype> ().top = 150f;
		game.sk_txt = Label ("sk_txt", game.skype_obj.transform, "");

		// The arrays are only sized here, and every entry starts as null.
		game.prof_txt = new string[5];
		game.good_txt = new string[20];
		game.bad_txt = new string[21];
		game.long_txt = new string[31];
	}

	/// <summary>
	/// The RectTransform replaces the Transform when it is added. The position must therefore be
	/// set after it, or the new transform would keep a zero position. Setting parent also adds the
	/// object to the parent's children, which Prefab, Kill and Instantiate walk.
	/// </summary>
	static GameObject Place (string name, Transform parent, float x, float y, float width = 0f) {
		GameObject go = new GameObject (name);
		if (width > 0f) {
			go.AddComponent<RectTransform> ().rect.width = width;
		}
		go.transform.position = new Vector3 (x, y, 0f);
		go.transform.parent = parent;
		return go;
	}
	/// <summary>
	/// The label takes its parent's position, so parent must not be null.
	/// </summary>
	static Text Label (string name, Transform parent, string text) {
		Text label = Place (name, parent, parent.position.x, parent.position.y).AddComponent<Text> ();
		label.text = text;
		return label;
	}
	// A prop or bubble that goes away by itself after life seconds.
	static GameObject Passing (string name, float life) {
		GameObject go = new GameObject (name);
		go.AddComponent<destroy_time> ().life = life;
		return go;
	}
	// A message bubble prefab: its text in a child, gone a second after it shows.
	static GameObject Bubble (string name) {
		GameObject go = Passing (name, 1f);
		Label ("text", go.transform, "");
		return Engine.Prefab (go);
	}
	/// <summary>
	/// A second button with the same name replaces the first in buttons.
	/// </summary>
	GameObject Button (string name, Transform parent, float x, float y, Action click) {
		GameObject go = Place (name, parent, x, y);
		go.AddComponent<Button> ();
		buttons[name] = (go, click);
		return go;
	}
}
