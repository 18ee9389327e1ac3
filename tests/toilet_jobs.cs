// The toilet jobs, played through the example's GameMobile scene as the start joins it, with the
// engine stand-in's frames driving toilet.cs. Random is seeded so that each run repeats.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Engine state is static and is shared by every test. Each new Player calls Engine.Load, which
/// kills the previous scene's objects and clears the pending Invokes and Destroys before a fresh
/// GameMobile is built. Engine.time is never reset.
/// </summary>
public class toilet_jobs {

	/// <summary>
	/// At game over the mail's comment text must equal this.
	/// </summary>
	const string leaving = "Mr. Rich: Я устал от Вашей некомпетентности, я ухожу!";

	// The scene, started past the warm-up.
	static Player Play (int seed, bool signed_in = false) {
		// Seeding comes before Player, so every Random draw made by the scene repeats. The tap
		// clicks at (360, 635) with no button and runs one frame, which ends the warm-up.
		UnityEngine.Random.InitState (seed);
		Player player = new Player (signed_in);
		player.Do ("tap");
		return player;
	}

	// Runs frames until done, or limit frames; returns all that was printed.
	static string Until (Player player, Func<bool> done, int limit = 3000) {
		System.Text.StringBuilder printed = new System.Text.StringBuilder ();
		// done is checked before each frame, so when it is already true no frame runs and "" comes
		// back. The default limit of 3000 frames is 50 s of game time. Reaching the limit does not
		// fail the test.
		for (int f = 0; f < limit && !done (); f++) {
			printed.AppendLine (player.Do ("1"));
		}
		return printed.ToString ();
	}

	static float X (Player player) {
		return player.scene.game.transform.position.x;
	}

	/// <summary>
	/// Throws if the timer text is not an integer.
	/// </summary>
	static int Timer (Player player) {
		return int.Parse (player.scene.game.timer.text);
	}

	// How far a tap in the next frame lands from the round's target, in hit tolerances: the swatch
	// of the pipe's colour under the pointer, the size frame, or the pipe.
	static float Off (toilet game) {
		float hrd = game.GetComponent<sounds_script> ().hrd;
		if (game.palitra.activeSelf) {
			return Math.Abs (game.pointer.transform.position.x - game.color_choose[game.i].transform.position.x) / 30f;
		}
		if (Engine.objects.Exists (go => go.name == "scale(Clone)")) {
			return Math.Abs (game.transform.localScale.x - game.scale_factor) / (0.05f * hrd);
		}
		return Math.Abs (game.transform.position.x - game.pos_pipe.x) / (0.2f * hrd);
	}

	// Waits until a tap in the next frame would surely hit, or surely miss; a mail needs no wait.
	static string Aim (Player player, bool hit) {
		toilet game = player.scene.game;
		// When a mail is open, Aim returns at once, so the following tap only closes it.
		return Until (player, () => game.mail.activeSelf || (hit ? Off (game) < 0.5f : Off (game) > 2f));
	}

	// Aims, taps, and waits out the second after a judged tap.
	static string Tap (Player player, bool hit) {
		// 61 frames are 61 / 60 ≈ 1.017 s, just past the 1 s life of a message bubble.
		return Aim (player, hit) + player.Do ("tap") + "\n" + player.Do ("61") + "\n";
	}

	// A hit on the colour or size round in play adds 6 s and a point; a miss on the next costs 3 s.
	static void Judge (Player player, Func<bool> round, string praise, string complaint) {
		toilet game = player.scene.game;
		int score = game.score;
		// The timer is read only after aiming, so the change is due to the tap alone.
		Aim (player, true);
		int before = Timer (player);
		string hit = player.Do ("tap");
		Assert.Equal (before + 6, Timer (player));
		Assert.Equal (score + 1, game.score);
		Assert.Contains ("bubble: " + praise, hit);
		player.Do ("61");
		// Hits are tapped until a round of the same kind comes back, so the miss is judged on that
		// kind.
		while (!round ()) {
			Tap (player, true);
		}
		Aim (player, false);
		before = Timer (player);
		string miss = player.Do ("tap");
		Assert.Equal (before - 3, Timer (player));
		Assert.Contains ("bubble: " + complaint, miss);
	}

	[Fact]
	public void warm_up_sways_with_the_timer_still_until_the_first_click () {
		UnityEngine.Random.InitState (1);
		Player player = new Player (false);
		float low = 0f, high = 0f;
		// 300 frames are 5 s of warm-up, in which the timer must stay at 30 and the mail must stay
		// up.
		for (int f = 0; f < 300; f++) {
			string screen = player.Do ("1");
			Assert.Contains (" timer=30 ", screen);
			Assert.Contains ("\nmail: ", screen);
			low = Math.Min (low, X (player));
			high = Math.Max (high, X (player));
		}
		Assert.InRange (low, -1.1f, -0.9f);
		Assert.InRange (high, 0.9f, 1.1f);
		Assert.DoesNotContain ("mail: ", player.Do ("tap"));
		// 120 frames are 2 s, so the timer falls from 30 to somewhere between 27 and 29.
		player.Do ("120");
		Assert.InRange (Timer (player), 27, 29);
	}

	[Fact]
	public void pipe_hit_adds_three_seconds_and_a_point_and_the_pipe_moves_behind () {
		Player player = Play (2);
		toilet game = player.scene.game;
		Aim (player, true);
		int before = Timer (player);
		string hit = player.Do ("tap");
		Assert.Equal (1, game.score);
		Assert.Equal (before + 3, Timer (player));
		Assert.Contains ("sound: success", hit);
		Assert.Contains (game.good_txt, praise => hit.Contains ("bubble: " + praise));
		float x = X (player), pipe = game.pos_pipe.x;
		player.Do ("61");
		Assert.NotEqual (pipe, game.pos_pipe.x);
		// A negative product means the new pipe lies on the opposite side of x from where the
		// toilet is heading.
		Assert.True ((game.pos_pipe.x - x) * (X (player) - x) < 0f);
		while (game.score < 5) {
			Tap (player, true);
		}
		Assert.Equal (1, game.level);
	}

	[Fact]
	public void miss_costs_the_penalty_of_its_score_bracket_and_turns_the_toilet () {
		// Each pair is a starting score and the seconds a miss costs: 0 costs 5, 15 costs 10, 30
		// costs 15, 60 costs 20 and 100 costs 30.
		foreach (int[] bracket in new[] { new[] { 0, 5 }, new[] { 15, 10 }, new[] { 30, 15 }, new[] { 60, 20 }, new[] { 100, 30 } }) {
			Player player = Play (3);
			toilet game = player.scene.game;
			game.score = bracket[0];
			Aim (player, false);
			float x = X (player);
			// One frame is run to learn the toilet's direction before the miss.
			player.Do ("1");
			float way = X (player) - x;
			int before = Timer (player);
			string miss = player.Do ("tap");
			Assert.Equal (before - bracket[1], Timer (player));
			Assert.Equal (bracket[0], game.score);
			Assert.Contains ("sound: fail", miss);
			Assert.Contains (game.bad_txt, complaint => miss.Contains ("bubble: " + complaint));
			if (bracket[0] == 0) {
				x = X (player);
				player.Do ("61");
				Assert.True ((X (player) - x) * way < 0f);
			}
		}
	}

	[Fact]
	public void colour_play_shows_its_tutorial_then_judges_the_colour_under_the_pointer () {
		Player player = Play (4);
		toilet game = player.scene.game;
		// Starting at 2 leaves few hits before the colour round's mail.
		game.score = 2;
		while (!game.mail.activeSelf) {
			Tap (player, true);
		}
		Assert.Contains ("цветом", game.comment.text);
		int score = game.score;
		// The tutorial tap scores nothing and plays no sound, but shows the pipe's colour.
		string tutorial = player.Do ("tap");
		Assert.Equal (score, game.score);
		Assert.DoesNotContain ("sound:", tutorial);
		Assert.Contains (" pipecolour=" + game.color_textures[game.i].name, tutorial);
		System.Collections.Generic.HashSet<string> colours = new System.Collections.Generic.HashSet<string> ();
		// In 240 frames, or 4 s, the toilet's texture must pass through all 12 colours.
		for (int f = 0; f < 240; f++) {
			string screen = player.Do ("1");
			colours.Add (screen.Substring (screen.IndexOf (" colour=")).Split (' ')[1]);
		}
		Assert.Equal (12, colours.Count);
		Judge (player, () => game.palitra.activeSelf, "Интересное сочетание. Давайте продолжим.", "Может вам монитор протереть? Цвета-то не сопадают!");
	}

	[Fact]
	public void size_play_shows_its_tutorial_then_judges_the_size_against_the_frame () {
		Player player = Play (5);
		toilet game = player.scene.game;
		game.score = 4;
		string seen = "";
		while (!seen.Contains ("size: target=")) {
			seen = Tap (player, true);
		}
		Assert.Contains ("\nmail: Попробуем изменить размер.", seen);
		int timer = Timer (player);
		float scale = game.transform.localScale.x;
		// For 30 frames of the size tutorial the timer stands still while the scale changes.
		player.Do ("30");
		Assert.Equal (timer, Timer (player));
		Assert.NotEqual (scale, game.transform.localScale.x);
		int score = game.score;
		Assert.DoesNotContain ("sound:", player.Do ("tap"));
		Assert.Equal (score, game.score);
		Judge (player, () => Engine.objects.Exists (go => go.name == "scale(Clone)"), "Неплохой размерчик.", "Вы что, габаритов не видете?");
	}

	[Fact]
	public void client_mail_after_both_tutorials_freezes_the_toilet_until_a_tap () {
		Player player = Play (6);
		toilet game = player.scene.game;
		string seen = "";
		// At most 60 hit taps are made, stopping at a mail whose text is one of long_txt.
		for (int k = 0; k < 60 && !(game.mail.activeSelf && Array.IndexOf (game.long_txt, game.comment.text) >= 0); k++) {
			seen = Tap (player, true);
		}
		Assert.Contains ("sound: msg", seen);
		Assert.Contains ("\nmail: " + game.comment.text, seen);
		Assert.Equal (5, game.score % 6);
		float x = X (player), scale = game.transform.localScale.x;
		int timer = Timer (player);
		// For 120 frames the mail holds the position, the scale and the timer still.
		Assert.Contains ("mail: ", player.Do ("120"));
		Assert.Equal (x, X (player));
		Assert.Equal (scale, game.transform.localScale.x);
		Assert.Equal (timer, Timer (player));
		Assert.DoesNotContain ("mail: ", player.Do ("tap"));
		player.Do ("10");
		Assert.True (X (player) != x || game.transform.localScale.x != scale);
	}

	[Fact]
	public void random_event_calls_then_its_prop_goes_and_the_next_arming_brings_another () {
		Player player = Play (7);
		toilet game = player.scene.game;
		game.score = 4;
		Func<bool> prop = () => Engine.objects.Exists (go => go.name == "disco(Clone)" || go.name == "statue(Clone)");
		string seen = Until (player, prop);
		seen += Until (player, () => game.skype_obj.GetComponent<skype> ().up);
		Assert.Contains (seen.Contains ("prop: disco") ? "call: Cмотрите как я придумал - диско шар в туалете!" : "call: Я тут статую нашел! Красиво?!", seen);
		Until (player, () => game.skype_obj.GetComponent<skype> ().init);
		Assert.DoesNotContain ("call: ", player.Do ("1"));
		Until (player, () => !prop ());
		Assert.DoesNotContain ("prop: ", player.Do ("1"));
		// Raising the score to 9 lets the next arming bring another prop.
		game.score = 9;
		Assert.Contains ("prop: ", Until (player, prop) + player.Do ("1"));
	}

	[Fact]
	public void error_popup_freezes_the_round_until_ok () {
		Player player = Play (8);
		toilet game = player.scene.game;
		game.score = 20;
		Until (player, () => game.error.activeSelf);
		float x = X (player);
		int timer = Timer (player);
		Assert.Contains ("\nerror", player.Do ("tap") + player.Do ("60"));
		Assert.Equal (x, X (player));
		Assert.Equal (timer, Timer (player));
		Assert.Equal (20, game.score);
		// "ok" is clickable only while error is shown.
		Assert.DoesNotContain ("error", player.Do ("ok"));
		player.Do ("10");
		Assert.NotEqual (x, X (player));
	}

	[Fact]
	public void game_over_shows_the_end_screen_and_posts_the_score_when_signed_in () {
		foreach (bool signed_in in new[] { true, false }) {
			Player player = Play (9, signed_in);
			toilet game = player.scene.game;
			// More than 60 s earned first, so the countdown runs on past a minute of play.
			while (signed_in && game.score < 12) {
				Tap (player, true);
			}
			// The limit is 9000 frames, or 150 s, enough for a countdown run past a minute.
			string seen = Until (player, () => game.end_screen.activeSelf, 9000);
			Assert.Equal (leaving, game.comment.text);
			Assert.Contains ("sound: over", seen);
			Assert.Contains (game.prof_txt, job => seen.Contains ("\nend: " + game.score + " | " + job + "? | Стать " + job));
			Assert.Equal (signed_in, seen.Contains ("leaderboard: LEADERBOARD_ID_PLACEHOLDER " + game.score));
		}
	}

	[Fact]
	public void job_button_opens_the_search_for_the_job_shown () {
		Player player = Play (10);
		string seen = Until (player, () => player.scene.game.end_screen.activeSelf);
		Assert.Contains ("end: 0 | Менеджером среднего звена? | Стать Менеджером среднего звена", seen);
		// The opened address carries the job shown on the end screen.
		Assert.Contains ("url: https://www.superjob.ru/vacancy/search/?keywords=Менеджер%20среднего%20звена&ruf=0&sbmit=1", player.Do ("url"));
	}

	[Fact]
	public void pause_return_exit_and_restart_and_a_button_click_is_no_tap () {
		Player player = Play (11, true);
		toilet game = player.scene.game;
		Aim (player, true);
		Assert.Contains ("\nmenu", player.Do ("pause"));
		float x = X (player);
		int timer = Timer (player);
		player.Do ("120");
		Assert.Equal (x, X (player));
		Assert.Equal (timer, Timer (player));
		string back = player.Do ("return");
		Assert.DoesNotContain ("menu", back);
		Assert.DoesNotContain ("sound:", back);
		// The score stays 0 even though Aim waited for a hit. A button click passes that button to
		// Engine.Click, which selects it and puts the pointer over it, so no tap is judged.
		Assert.Equal (0, game.score);
		player.Do ("pause");
		string exit = player.Do ("exit");
		Assert.Contains ("leaderboard: LEADERBOARD_ID_PLACEHOLDER 0", exit);
		Assert.Contains ("scene: Start_menu", exit);
		Assert.True (player.ended);

		player = Play (11);
		// This is signed out, so the end screen comes only when the timer runs out.
		Until (player, () => player.scene.game.end_screen.activeSelf);
		string restart = player.Do ("restart");
		Assert.Contains ("scene: GameMobile", restart);
		Assert.StartsWith ("score=0 timer=30 ", restart);
		Assert.Contains ("\nmail: ", restart);
		Assert.DoesNotContain ("end: ", restart);
	}

	[Fact]
	public void hrd_widens_the_pipe_tolerance () {
		foreach (float hrd in new[] { 1f, 2f }) {
			Player player = Play (12);
			toilet game = player.scene.game;
			game.GetComponent<sounds_script> ().hrd = hrd;
			// The wait ends with the toilet 0.3 ± 0.02 from the pipe. That is outside ±0.2 with
			// hrd 1, so the score stays 0, and inside ±0.4 with hrd 2, so the score becomes 1.
			Until (player, () => Math.Abs (Math.Abs (X (player) - game.pos_pipe.x) - 0.3f) < 0.02f);
			player.Do ("tap");
			Assert.Equal (hrd > 1f ? 1 : 0, game.score);
		}
	}
}
