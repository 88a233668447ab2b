// The host's part that Unity plays: the game's scenes set up in plain C#, with the scripts of src/
// wired as the scene files would wire them, and the clips that fire their animation events. Art
// and sounds are named placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Engine.Load calls Build with each level name after clearing the old root objects; every Build
/// method only creates objects, and each MonoBehaviour gets Awake as it is added.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Hand turns these into the masks 1 &lt;&lt; 8 = 256 for clients and 1 &lt;&lt; 9 = 512 for
	/// ingredients.
	/// </summary>
	public const int ClientLayer = 8;
	public const int IngredientLayer = 9;

	// Named as GameState's recipe names, so that SetIngredient(obj.name) records them.
	public static readonly string[] Ingredients = { "Booze1", "Booze2", "Booze3", "hot_juice", "caca_juice", "orange_juice", "je_juice", "pickle", "glacon", "olive", "parasol", "slice", "sucre_morceau" };

	/// <summary>
	/// An unknown name still prints its load line but builds nothing, leaving an empty scene.
	/// </summary>
	public static void Build(string level) {
		Console.WriteLine("load " + level);
		switch(level) {
		case "Menu":
			BuildMenu();
			break;
		case "Bar":
			BuildBar();
			break;
		case "BarService":
			BuildBarService();
			break;
		case "BarTable":
			BuildBarTable();
			break;
		case "GameOver":
			BuildGameOver();
			break;
		}
	}

	static void BuildMenu() {
		Make("PlayButton", null, 0, 0, "play_button").AddComponent<PlayButton>().ClickSound = Clips(0.5f, "click_1", "click_2");
		GameObject sound = Make("StayAliveSound", null, 0, 0, null);
		sound.AddComponent<AudioSource>();
		sound.AddComponent<StayAliveSound>();
	}

	static void BuildBar() {
		// Everything of the Bar hangs under this root, so the next level load destroys it with all
		// its children at once.
		GameObject bar = Make("GameState", null, 0, 0, null);
		Animator animator = bar.AddComponent<Animator>();
		// One half-second clip per GameState.State name; setting a step's trigger plays step sound
		// 0 when that half second has passed.
		foreach(string step in Enum.GetNames(typeof(GameState.State))) {
			animator.AddClip(step, 0.5f, delegate(GameObject owner) { owner.GetComponent<GameState>().PlayStepSound(0); });
		}
		// Music, ambiance, then the life-loss sound.
		bar.AddComponent<AudioSource>().loop = true;
		bar.AddComponent<AudioSource>().loop = true;
		bar.AddComponent<AudioSource>();

		var state = bar.AddComponent<GameState>();
		state.MusicBar = new AudioClip("bar_music", 60);
		state.MusicBarFast = new AudioClip("bar_music_fast", 60);
		state.Ambiance = new AudioClip("ambiance", 60);
		state.LooseLife = Clips(1, "life_lost_1", "life_lost_2");
		state.StepSound = Clips(0.5f, "step_1", "step_2");
		state.WinSound = Clips(1, "win_booze", "win_juice", "win_goodies");
		// Each ClientPrefab call removes its prefab from the live scene, so clients appear only as
		// clones.
		state.Prefabs = new GameObject[] { ClientPrefab("client_a"), ClientPrefab("client_b") };

		state.Drink = Make("Drink", bar.transform, 0, -1, "drink");
		state.Drink.renderer.enabled = false;
		foreach(string name in Ingredients) {
			// Each layer is a child named exactly as the ingredient, with that name plus _layer as
			// its sprite, so "pickle" gets "pickle_layer"; all start hidden at (0, -1).
			Make(name, state.Drink.transform, 0, -1, name + "_layer").renderer.enabled = false;
		}
		state.Fails = new GameObject[4];
		for(int i = 0; i < state.Fails.Length; i++) {
			// Four markers along y = 4 at x = 3, 4, 5 and 6, all hidden.
			state.Fails[i] = Make("Fail" + i, bar.transform, 3 + i, 4, "fail");
			state.Fails[i].renderer.enabled = false;
		}
		state.TipsText = Make("TipsText", bar.transform, -6, 4, null).AddComponent<Text>();
		state.TimeFace = Make("TimeFace", bar.transform, -4, 4, null).AddComponent<Image>();

		GameObject overlay = Make("MenuDebug", bar.transform, 0, 5, null);
		// menuDebug gets its GameState and Text after its Awake has already run, since
		// AddComponent sends Awake at once.
		var menuDebug = overlay.AddComponent<MenuDebug>();
		menuDebug.GameState = state;
		menuDebug.DebugText = overlay.AddComponent<Text>();
	}

	/// <summary>
	/// Builds a client template: Engine.Prefab takes it and its children out of the live list, and
	/// Instantiate later copies it, moving any MonoBehaviour field that points at a template part
	/// to the clone's own part.
	/// </summary>
	static GameObject ClientPrefab(string sprite) {
		GameObject prefab = Make("Client", null, 0, 0, sprite);
		prefab.layer = ClientLayer;
		prefab.AddComponent<Collider>().size = new Vector3(2, 4, 1);
		Animator animator = prefab.AddComponent<Animator>();
		for(int i = 0; i < 2; i++) {
			// slot copies i because each delegate captures the variable, not its value; capturing
			// i itself would give both delegates the final value 2.
			int slot = i;
			// arrive_0 moves the client to x = 0 * 6 - 3 = -3 and arrive_1 to 3, one second after
			// the trigger.
			animator.AddClip("arrive_" + slot, 1, delegate(GameObject owner) {
				// Slot 0 left of the centre, slot 1 right of it.
				owner.transform.position = new Vector3(slot * 6 - 3, 0, 0);
				owner.GetComponent<Client>().Arrived(slot);
			});
			animator.AddClip("ragequit_" + slot, 1, delegate(GameObject owner) { owner.GetComponent<Client>().Quit(); });
		}
		var client = prefab.AddComponent<Client>();
		// Long enough to serve one drink.
		client.RageQuitTimer = 30;
		client.Head = Make("Head", prefab.transform, 0, 1.5f, "head");

		GameObject choose = Make("ClientChoose", prefab.transform, 0, 3, null);
		animator = choose.AddComponent<Animator>();
		// All three clips share the display parameter, so one SetTrigger("display") starts them
		// together and the three ingredients show at 0.5, 1 and 1.5 seconds.
		animator.AddClip("display", 0.5f, delegate(GameObject owner) { owner.GetComponent<ChooseClient>().DisplayIngredient1(); });
		animator.AddClip("display", 1, delegate(GameObject owner) { owner.GetComponent<ChooseClient>().DisplayIngredient2(); });
		animator.AddClip("display", 1.5f, delegate(GameObject owner) { owner.GetComponent<ChooseClient>().DisplayIngredient3(); });
		choose.AddComponent<AudioSource>();
		var chooseClient = choose.AddComponent<ChooseClient>();
		chooseClient.Voices = Clips(1, "voice_1", "voice_2");
		chooseClient.Ingredient1 = RecipeSprite("Ingredient1", choose, -1);
		chooseClient.Ingredient2 = RecipeSprite("Ingredient2", choose, 0);
		chooseClient.Ingredient3 = RecipeSprite("Ingredient3", choose, 1);
		chooseClient.Booze1 = new Sprite("Booze1");
		chooseClient.Booze2 = new Sprite("Booze2");
		chooseClient.Booze3 = new Sprite("Booze3");
		chooseClient.HotJuice = new Sprite("hot_juice");
		chooseClient.CacaJuice = new Sprite("caca_juice");
		chooseClient.OrangeJuice = new Sprite("orange_juice");
		chooseClient.JeJuice = new Sprite("je_juice");
		chooseClient.Pickle = new Sprite("pickle");
		chooseClient.Glacon = new Sprite("glacon");
		chooseClient.Olive = new Sprite("olive");
		chooseClient.Parasol = new Sprite("parasol");
		chooseClient.Slice = new Sprite("slice");
		chooseClient.SucreMorceau = new Sprite("sucre_morceau");
		client.ChooseClient = chooseClient;

		Engine.Prefab(prefab);
		return prefab;
	}

	static SpriteRenderer RecipeSprite(string name, GameObject parent, float x) {
		// The cast holds because a non-null sprite name makes Make add a SpriteRenderer, the first
		// Renderer on the object.
		Renderer renderer = Make(name, parent.transform, x, 3, "recipe").renderer;
		renderer.enabled = false;
		return (SpriteRenderer)renderer;
	}

	/// <summary>
	/// BarService and BarTable each build their own hand; only BarTable's gets the glass as its
	/// Drink.
	/// </summary>
	static TimCroutte Hand() {
		GameObject hand = Make("TimCroutte", null, 0, 0, "hand");
		hand.AddComponent<Animator>();
		AudioSource pour = hand.AddComponent<AudioSource>();
		pour.clip = new AudioClip("pour", 1);
		pour.loop = true;
		var timCroutte = hand.AddComponent<TimCroutte>();
		timCroutte.Index = Make("Index", hand.transform, 0, 0, null);
		timCroutte.Anchor = Make("Anchor", hand.transform, 0, 0, null);
		timCroutte.GillesLayer = 1 << ClientLayer;
		timCroutte.Layer = 1 << IngredientLayer;
		timCroutte.LiquorLoop = pour.clip;
		return timCroutte;
	}

	static void BuildBarService() {
		Hand();
		Make("WallaManager", null, 0, 0, null).AddComponent<WallaManager>().Wallas = Clips(3, "walla_1", "walla_2", "walla_3");
		Make("Neon", null, 0, 3.5f, "neon").AddComponent<Neon>().Clips = Clips(0.3f, "buzz_1", "buzz_2");
		Make("Light1", null, -4, 4.5f, "light").AddComponent<Light>();
		Make("Light2", null, 4, 4.5f, "light").AddComponent<Light>();
	}

	static void BuildBarTable() {
		GameObject glass = Make("Verre", null, 5.5f, -2, "glass");
		Collider trigger = glass.AddComponent<Collider>();
		trigger.isTrigger = true;
		// Deep enough to catch a goodie dropped from the hand at any depth.
		trigger.size = new Vector3(2, 1.5f, 40);
		var verre = glass.AddComponent<Verre>();
		// Make takes world coordinates, so the drink and garnishes sit on the glass at x = 5.5
		// whatever the parent.
		verre.Drink = Make("Drink", glass.transform, 5.5f, -2, "glass_drink");
		verre.Pickle = Make("Pickle", glass.transform, 5.5f, -1.5f, "pickle_garnish");
		verre.Glacon = Make("Glacon", glass.transform, 5.5f, -1.5f, "glacon_garnish");
		verre.Olive = Make("Olive", glass.transform, 5.5f, -1.5f, "olive_garnish");
		verre.Parasol = Make("Parasol", glass.transform, 5.5f, -1.5f, "parasol_garnish");
		verre.Slice = Make("Slice", glass.transform, 5.5f, -1.5f, "slice_garnish");
		verre.Sucre = Make("Sucre", glass.transform, 5.5f, -1.5f, "sucre_garnish");

		// Shelf positions: i = 0 at x = -3.5 up to i = 6 at 4.3 on y = 1.5, then goodies i = 7 to
		// 12 from -3.5 to 3.0 on y = 0.3.
		for(int i = 0; i < Ingredients.Length; i++) {
			// Booze and juice on the shelf, the goodies below it.
			GameObject ingredient = i < 7 ? Make(Ingredients[i], null, -3.5f + 1.3f * i, 1.5f, Ingredients[i])
				: Make(Ingredients[i], null, -3.5f + 1.3f * (i - 7), 0.3f, Ingredients[i]);
			ingredient.layer = IngredientLayer;
			ingredient.AddComponent<Collider>();
			ingredient.AddComponent<Rigidbody>().isKinematic = true;
			var obj = ingredient.AddComponent<Object>();
			// The type follows the order of Ingredients: three booze, four juices, then six
			// goodies; reordering that array changes both the type and the shelf place.
			obj.ObjectType = i < 3 ? Object.Type.Booze : i < 7 ? Object.Type.Juice : Object.Type.Goodies;
			obj.ParticleSystem = ingredient.AddComponent<ParticleSystem>();
		}
		// Created after the ingredients, so its Awake runs with them already in the scene.
		Hand().Drink = verre;
	}

	static void BuildGameOver() {
		Sprite[] stages = { new Sprite("vomit_1"), new Sprite("vomit_2"), new Sprite("vomit_3") };
		SpriteRenderer floor = Make("Vomit", null, 0, -2, null).AddComponent<SpriteRenderer>();
		floor.sprite = stages[0];
		GameObject sponge = Make("TimCroutteGameOver", null, 0, 0, "sponge");
		sponge.AddComponent<AudioSource>();
		var scrub = sponge.AddComponent<TimCroutteGameOver>();
		scrub.GameOver = floor;
		scrub.Sprites = stages;
		scrub.SpongeSounds = Clips(0.5f, "sponge_right", "sponge_left");

		GameObject music = Make("Music", null, 0, 0, null);
		AudioSource source = music.AddComponent<AudioSource>();
		source.clip = new AudioClip("game_over_music", 60);
		source.loop = true;
		// Started while building, so the music counts from this level's load time and loops.
		source.Play();
		music.AddComponent<GameOver>();
	}

	/// <summary>
	/// Parent is set before position so the given (x, y) is a world point; localPosition becomes it
	/// minus the parent's position. Without a sprite no renderer is added, so renderer is null.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x, float y, string sprite) {
		var gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		gameObject.transform.position = new Vector3(x, y, 0);
		if(sprite != null) {
			gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
		}
		return gameObject;
	}

	static AudioClip[] Clips(float length, params string[] names) {
		var clips = new AudioClip[names.Length];
		for(int i = 0; i < names.Length; i++) {
			clips[i] = new AudioClip(names[i], length);
		}
		return clips;
	}
}
