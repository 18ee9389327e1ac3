// The toilet jobs, played through the example's GameMobile scene as the start joins it, with the
// engine stand-in's frames driving toilet.cs. Random is seeded so that each run repeats.
using System;
using UnityEngine;
using Xunit;

public class toilet_jobs {

	const string leaving = "Mr. Rich: Я устал от Вашей некомпетентности, я ухожу!";

	// The scene, started past the warm-up.
	static Player Play (int seed, bool signed_in = false) {
		UnityEngine.Random.InitState (seed);
		Player player = new Player (signed_in);
		player.Do ("tap");
		return player;
	}

	// Runs frames until done, or limit frames; returns all that was printed.
	static string Until (Player player, Func<bool> done, int limit = 3000) {
		string printed = "";
		for (int f = 0; f < limit && !done (); f++) {
			printed += player.Do ("1") + "\n";
		}
		return printed;
	}

	static float X (Player player) {
		return player.scene.game.transform.position.x;
	}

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
		return Until (player, () => game.mail.activeSelf || (hit ? Off (game) < 0.5f : Off (game) > 2f));
	}

	// Aims, taps, and waits out the second after a judged tap.
	static string Tap (Player player, bool hit) {
		return Aim (player, hit) + player.Do ("tap") + "\n" + player.Do ("61") + "\n";
	}

	[Fact]
	public void warm_up_sways_with_the_timer_still_until_the_first_click () {
		UnityEngine.Random.InitState (1);
		Player player = new Player (false);
		float low = 0f, high = 0f;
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
		player.Do ("120");
		Assert.InRange (Timer (player), 27, 29);
	}
}
