/*
 * Plays each job from a fresh world with Play's text commands and checks the text that Run
 * returns, with its load, level, heard and shown lines, and the static GameState and Engine lists.
 * Helpers in Play build on one another: StartBar, then Pick or ToTheTable, then MixToGoodies and
 * DropGoodie. Each test replays the earlier steps of the game to reach the one it checks. Tests
 * rely on the waits in these helpers to land at the right moment.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of ../shared/JOBS.md.
/// </summary>
public class JobTests : Play
{
	[Fact]
	public void PlayStartsAGameFromTheMenu() {
		Assert.Contains("load Bar", Run("click"));
		// The click's sound shows up in the output of a later look, not in the click's own output.
		Assert.Contains("heard StayAliveSound click_", Run("look"));

		string bar = Run("wait 0.1", "look");
		Assert.Contains("load BarService", bar);
		Assert.Contains("level BarService", bar);
		Assert.Contains("heard StayAliveSound click_", bar);
		Assert.Contains("heard GameState bar_music", bar);
		Assert.Contains("heard GameState ambiance", bar);
	}

	[Fact]
	public void ClientsArriveInTheirSlotsAndWait() {
		string entering = Run("click", "wait 0.1", "look");
		Assert.Contains(" Spawn 0", entering);
		Assert.Contains(" Spawn 1", entering);
		// Clients appear at x = -8 and 8, outside the slots that InSlot finds at slot * 6 - 3 (-3
		// and 3), so they are found there only after walking in.
		Assert.Matches(@"shown Client\(Clone\) sprite client_\w at \(-8, 0, 0\) tint", entering);
		Assert.Matches(@"shown Client\(Clone\) sprite client_\w at \(8, 0, 0\) tint", entering);

		// By 1.5 s after the click both clients stand in their slots, and WaitingTime then drops
		// by one per waited second, compared to two decimal places.
		Run("wait 1.4");
		float left = InSlot(0).WaitingTime;
		float right = InSlot(1).WaitingTime;
		Run("wait 1");
		Assert.Equal(left - 1, InSlot(0).WaitingTime, 2);
		Assert.Equal(right - 1, InSlot(1).WaitingTime, 2);
	}

	[Fact]
	public void PickingAClientShowsItsOrderThenTheBoozeStep() {
		StartBar();
		Client client = InSlot(0);
		Pick(0);
		Assert.Contains("heard ClientChoose voice_", Run("look"));
		Assert.Same(client.gameObject, GameState.Instance.ClientSelected);
		// The order is drawn from these fixed lists when the client is picked.
		Assert.Contains(GameState.Instance.Booze, new[] { "Booze1", "Booze2", "Booze3" });
		Assert.Contains(GameState.Instance.Juice, new[] { "hot_juice", "caca_juice", "orange_juice", "je_juice" });
		Assert.Contains(GameState.Instance.Goodies, new[] { "pickle", "glacon", "olive", "parasol", "slice", "sucre_morceau" });

		// Two seconds after the pick, the order's three ingredients are shown and the time face
		// copies the picked client's _Nervous value, with the step still ChooseClient.
		string order = Run("wait 2", "look");
		Assert.Contains("shown Ingredient1 sprite " + GameState.Instance.Booze + " ", order);
		Assert.Contains("shown Ingredient2 sprite " + GameState.Instance.Juice + " ", order);
		Assert.Contains("shown Ingredient3 sprite " + GameState.Instance.Goodies + " ", order);
		Assert.Equal(client.Head.renderer.material.GetFloat("_Nervous"), GameState.Instance.TimeFace.material.GetFloat("_Nervous"));
		Assert.Equal(GameState.State.ChooseClient, GameState.Instance.Step);

		// At 3 s after the pick, BarTable loads and the step becomes Booze, which is why
		// ToTheTable waits 3.1 s.
		Assert.Contains("load BarTable", Run("wait 1"));
		Assert.Equal(GameState.State.Booze, GameState.Instance.Step);
	}

	[Fact]
	public void ImpatientClientsRageQuitAndCostLives() {
		StartBar();
		Client client = InSlot(1);
		Run("wait 15");
		// _Nervous is the used share of patience: with a RageQuitTimer of 25 and 10 s of
		// WaitingTime left, (25 - 10) / 25 = 0.6, checked to three places.
		Assert.Equal((client.RageQuitTimer - client.WaitingTime) / client.RageQuitTimer, client.Head.renderer.material.GetFloat("_Nervous"), 3);

		WaitUntil(delegate { return GameState.Instance.Life < 4; });
		string quit = Run("look");
		Assert.Contains("heard GameState life_lost_", quit);
		// Lives start at 4, so the first loss shows Fail3 and not yet Fail2.
		Assert.Contains("shown Fail3 ", quit);
		Assert.DoesNotContain("shown Fail2 ", quit);

		// Both clients have left: each later one is 5 s less patient.
		Assert.Contains(" Spawn 1", Run("wait 0.1"));
		// Two lost lives out of four leave 2.
		Assert.Equal(2, GameState.Instance.Life);
		Assert.Equal(2, Engine.All<Client>().Count);
		foreach(Client next in Engine.All<Client>()) {
			Assert.False(next.HaveRageQuit);
			Assert.Equal(20, next.RageQuitTimer);
		}

		WaitUntil(delegate { return GameState.Instance.Life == 1; });
		// Only the last life switches the music to its fast version.
		Assert.Contains("heard GameState bar_music_fast", Run("look"));
	}

	[Fact]
	public void BoozeAndJuiceArePouredIntoTheGlass() {
		ToTheTable();
		string booze = GameState.Instance.Booze;
		GameObject bottle = Grab(booze);
		// A grabbed bottle is parented to the hand, and the click later unparents it.
		Assert.NotNull(bottle.transform.parent);

		string pouring = Run("down 1", "wait 0.1", "look");
		Assert.Contains("shown " + booze + " sprite " + booze + " at", pouring);
		Assert.Matches("shown " + booze + " .* particles", pouring);
		Assert.Contains("heard TimCroutte pour", pouring);
		// After 0.1 s of pouring, the step has not yet advanced; the Pour helper holds for 0.3 s,
		// which is enough.
		Assert.Equal(GameState.State.Booze, GameState.Instance.Step);

		string poured = Run("wait 0.2", "up 1", "wait 0.1", "look");
		Assert.Equal(booze, GameState.Instance.Cocktails[0]);
		Assert.Contains("heard One shot audio win_booze", poured);
		Assert.Equal(GameState.State.Juice, GameState.Instance.Step);

		float height = bottle.transform.position.y;
		Run("click", "wait 0.5");
		Assert.Null(bottle.transform.parent);
		// Freed, the bottle falls under the stub's gravity, about 9.81 × 0.5² / 2 ≈ 1.2 units in
		// 0.5 s, so it ends more than 1 unit lower.
		Assert.True(bottle.transform.position.y < height - 1);

		Grab(GameState.Instance.Juice);
		Pour();
		Assert.Equal(GameState.Instance.Juice, GameState.Instance.Cocktails[1]);
		Assert.Contains("heard One shot audio win_juice", Run("look"));
		Assert.Equal(GameState.State.Goodies, GameState.Instance.Step);
	}

	[Fact]
	public void TheGoodieDroppedIntoTheGlassGarnishesIt() {
		MixToGoodies();
		var verre = Engine.All<Verre>()[0];
		// Maps each goodie name to the garnish renderer that the glass shows for it.
		var garnishes = new Dictionary<string, Renderer> { { "pickle", verre.Pickle.renderer }, { "glacon", verre.Glacon.renderer },
			{ "olive", verre.Olive.renderer }, { "parasol", verre.Parasol.renderer }, { "slice", verre.Slice.renderer }, { "sucre_morceau", verre.Sucre.renderer } };
		string goodies = GameState.Instance.Goodies;

		GameObject goodie = DropGoodie();
		// The goodie that lands in the glass is deactivated, and only its matching garnish is
		// shown.
		Assert.False(goodie.activeInHierarchy);
		Assert.True(garnishes[goodies].enabled);
		Assert.Equal(goodies, GameState.Instance.Cocktails[2]);
		Assert.Equal(GameState.State.ServeClient, GameState.Instance.Step);
		string served = Run("look");
		Assert.Contains("level BarService", served);
		Assert.Contains("heard GameState win_goodies", served);
	}

	[Fact]
	public void TheServedDrinkEarnsTipsForTheClientsPatienceLeft() {
		MixToGoodies();
		DropGoodie();
		string drink = Run("look");
		Assert.Contains("shown Drink sprite drink", drink);
		// Each of the three poured ingredients is drawn as its own layer sprite on the drink.
		foreach(string layer in GameState.Instance.Cocktails) {
			Assert.Contains("shown " + layer + " sprite " + layer + "_layer", drink);
		}

		Client client = GameState.Instance.ClientSelected.GetComponent<Client>();
		float patience = client.WaitingTime;
		Run("wait 4");
		// While the drink is being served, the client's WaitingTime is frozen and no tips are paid
		// during the first 4 s.
		Assert.Equal(patience, client.WaitingTime);
		Assert.Equal(0, GameState.Instance.Tips);

		string tipped = Run("wait 1", "look");
		// Tips are three per second of patience left, truncated: 12.4 s left gives (int)37.2 = 37,
		// shown as "TipsText: 37$".
		int tips = (int)(3 * patience);
		Assert.True(tips > 0);
		Assert.Equal(tips, GameState.Instance.Tips);
		Assert.Contains("TipsText: " + tips + "$", tipped);
		Assert.DoesNotContain("shown Drink ", tipped);
		Assert.Equal(GameState.State.ChooseClient, GameState.Instance.Step);

		Assert.Contains(" Spawn 0", Run("wait 1.1"));
		// == is used rather than Assert.Null, since a destroyed object equals null only through
		// its overloaded operator.
		Assert.True(client == null);
		Assert.NotNull(InSlot(1));
	}

	[Fact]
	public void TheLastLifeLostEndsTheGameUntilTheFloorIsScrubbed() {
		StartBar();
		WaitUntil(delegate { return Application.loadedLevelName == "GameOver"; });
		Run("wait 0.1");
		Assert.Empty(Engine.All<Client>());
		// Game over clears the clients and the GameState and resets the rage-quit decrease.
		Assert.True(GameState.Instance == null);
		Assert.Equal(0, Client.RageQuitTimerDecrease);
		Assert.Matches(@"heard Music game_over_music pitch [\d.]+", Run("look"));

		string scrubbed = "";
		// Each pass scrubs left, then right, for 1 s, with up to 12 passes, stopping once the
		// level changes back to Bar.
		for(int i = 0; i < 12 && Application.loadedLevelName == "GameOver"; i++) {
			scrubbed += Run(Move(-6, 0), "wait 0.5", "look", Move(6, 0), "wait 0.5", "look");
		}
		Assert.Contains("heard TimCroutteGameOver sponge_left", scrubbed);
		Assert.Contains("heard TimCroutteGameOver sponge_right", scrubbed);
		Assert.Contains("shown Vomit sprite vomit_2", scrubbed);
		Assert.Contains("shown Vomit sprite vomit_3", scrubbed);
		Assert.Contains("load Bar", scrubbed);
		// The restarted game has a new GameState with full lives.
		Assert.Equal(4, GameState.Instance.Life);
	}

	[Fact]
	public void TheBarHasItsAmbience() {
		Run("click", "wait 0.04");
		var neon = Engine.All<Neon>()[0];
		AudioSource walla = Engine.All<WallaManager>()[0].audio;
		var wallas = new List<float>();
		bool lit = true;
		float since = Time.time;
		int darkPhases = 0;
		// Samples every 0.02 s up to 25 s and records when the walla sound starts and when the
		// neon switches.
		while(Time.time < 25) {
			bool wallaPlaying = walla.isPlaying;
			Run("wait 0.02");
			if(walla.isPlaying && !wallaPlaying) {
				wallas.Add(Time.time);
				Assert.NotEqual(0, walla.pan);
			}
			if(neon.renderer.enabled != lit) {
				lit = !lit;
				if(!lit) {
					// The neon just went dark, so since spans the lit phase: 1 to 3 s, give or
					// take one 0.02 s frame and rounding.
					Assert.InRange(Time.time - since, 0.97f, 3.03f);
					Assert.Contains("heard One shot audio buzz_", Run("look"));
					darkPhases++;
				} else if(darkPhases > 1) {
					// The first dark phase ends on its first frame.
					Assert.InRange(Time.time - since, 0.09f, 0.23f);
				}
				since = Time.time;
			}
		}
		Assert.True(darkPhases > 5);
		// The first walla starts 5 to 10 s in, the next 8 to 13 s later.
		Assert.InRange(wallas[0], 5, 10.1f);
		Assert.InRange(wallas[1] - wallas[0], 8, 13.05f);

		foreach(Light light in Engine.All<Light>()) {
			// For a turn only about z, z = sin(θ/2) and w = cos(θ/2), so atan2 gives θ/2 in
			// radians and × 360 / π turns it into θ in degrees: θ = 20° gives z = sin 10°, w = cos
			// 10°, back to 20.
			float tilt = (float)(Math.Atan2(light.transform.rotation.z, light.transform.rotation.w) * 360 / Math.PI);
			Assert.InRange(Math.Abs(tilt), 0.001f, 26);
		}

		Pick(0);
		// Walking to the picked client plays a step sound within 3.7 s.
		Assert.Contains("heard One shot audio step_", Run("wait 3.7", "look"));
	}

	[Fact]
	public void TheDebugOverlayShowsTheStepRecipeTipsAndMix() {
		ToTheTable();
		GameState state = GameState.Instance;
		Grab(state.Booze);
		Pour();
		// The overlay ends with the three cocktail layers, each followed by a space, so with only
		// the booze poured it reads booze, then two spaces for the empty juice and goodie layers.
		Assert.Contains("MenuDebug: Juice Cocktail: " + state.Booze + " " + state.Juice + " " + state.Goodies + " Tips: 0" + state.Booze + "  " + Environment.NewLine, Run("look"));
	}
}
