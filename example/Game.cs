// The host's part that Unity plays: starts the game on the Menu and runs its frames, with the mouse
// from commands typed on standard input, one a line; "look" prints the screen and what is heard.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// One host frame in seconds; "wait 1" runs Math.Round(1 / 0.02) = 50 frames, and every click
	/// runs two of them.
	/// </summary>
	public const float FrameTime = 0.02f;

	public static void Main() {
		Start();
		string line;
		while((line = Console.ReadLine()) != null) {
			Command(line);
		}
	}

	/// <summary>
	/// NewWorld must run before Load: it clears the objects and static fields and installs
	/// Scenes.Build, which Load then calls for the Menu.
	/// </summary>
	public static void Start() {
		Engine.NewWorld(Scenes.Build);
		Engine.Load("Menu");
	}

	/// <summary>
	/// Repeated spaces are dropped; any line that matches no command form is echoed after "cannot
	/// read" and changes nothing.
	/// </summary>
	public static void Command(string line) {
		string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float x;
		float y;
		int button;
		if(words.Length == 3 && words[0] == "move" && Parse(words[1], out x) && Parse(words[2], out y)) {
			Input.mousePosition = new Vector3(x, y, 0);
		} else if(words.Length == 1 && words[0] == "click") {
			// Button 0 is held for exactly one frame, so GetMouseButtonDown is true in it; the
			// frame after the release lets scripts see GetMouseButtonUp.
			Input.SetMouseButton(0, true);
			Engine.Frame(FrameTime);
			Input.SetMouseButton(0, false);
			// On the Menu the first active PlayButton is taken, which throws when there is none,
			// and its two handlers run between the two frames.
			if(Application.loadedLevelName == "Menu") {
				// The Play button's onClick list.
				PlayButton play = Engine.All<PlayButton>()[0];
				play.OnClick();
				play.StartGame();
			}
			Engine.Frame(FrameTime);
		} else if(words.Length == 2 && (words[0] == "down" || words[0] == "up") && int.TryParse(words[1], out button) && (button == 0 || button == 1)) {
			Input.SetMouseButton(button, words[0] == "down");
		} else if(words.Length == 2 && words[0] == "wait" && Parse(words[1], out x) && x >= 0) {
			// x / 0.02 is rounded to whole frames: "wait 0.3" runs 15, and any wait under 0.01 s
			// runs none.
			for(int i = (int)Math.Round(x / FrameTime); i > 0; i--) {
				Engine.Frame(FrameTime);
			}
		} else if(words.Length == 1 && words[0] == "look") {
			Look();
		} else {
			Console.WriteLine("cannot read: " + line);
		}
	}

	static void Look() {
		Console.WriteLine("level " + Application.loadedLevelName);
		foreach(Text text in Engine.All<Text>()) {
			Console.WriteLine(text.name + ": " + text.text);
		}
		if(GameState.Instance != null) {
			Console.WriteLine("lives " + GameState.Instance.Life);
		}
		foreach(Renderer renderer in Engine.All<Renderer>()) {
			// Disabled renderers, such as the hidden ingredient layers, are skipped, while every
			// active Image is listed whatever its enabled flag.
			if(renderer.enabled) {
				Console.WriteLine("shown " + Describe(renderer.gameObject, renderer.material));
			}
		}
		foreach(Image image in Engine.All<Image>()) {
			Console.WriteLine("shown " + Describe(image.gameObject, image.material));
		}
		foreach(AudioSource source in Engine.All<AudioSource>()) {
			if(source.isPlaying) {
				string line = "heard " + source.name + " " + source.clip.name;
				if(source.pitch != 1) {
					line += " pitch " + Number(source.pitch);
				}
				if(source.pan != 0) {
					line += " pan " + Number(source.pan);
				}
				Console.WriteLine(line);
			}
		}
	}

	static string Describe(GameObject shown, Material material) {
		Transform transform = shown.transform;
		var sprite = shown.GetComponent<SpriteRenderer>();
		string line = shown.name;
		if(sprite != null && sprite.sprite != null) {
			line += " sprite " + sprite.sprite.name;
		}
		line += " at " + Vector(transform.position);
		// Equality allows a small tolerance; for a turn a about z, atan2(z, w) = a/2, so 90
		// degrees gives pi/4, times 360/pi = 90.
		if(transform.rotation != Quaternion.identity) {
			line += " tilt " + Number((float)(Math.Atan2(transform.rotation.z, transform.rotation.w) * 360 / Math.PI));
		}
		if(sprite != null && (sprite.color.r != 1 || sprite.color.g != 1 || sprite.color.b != 1)) {
			line += " tint " + Vector(new Vector3(sprite.color.r, sprite.color.g, sprite.color.b));
		}
		// HasProperty stays false until something calls SetFloat("_Nervous") on this material.
		if(material.HasProperty("_Nervous")) {
			line += " nervous " + Number(material.GetFloat("_Nervous"));
		}
		var particles = shown.GetComponent<ParticleSystem>();
		if(particles != null && particles.isPlaying) {
			line += " particles";
		}
		return line;
	}

	static string Vector(Vector3 v) {
		return "(" + Number(v.x) + ", " + Number(v.y) + ", " + Number(v.z) + ")";
	}

	/// <summary>
	/// Invariant culture and at most two decimals, with trailing zeros dropped: 2 prints "2" and
	/// 0.126 prints "0.13".
	/// </summary>
	static string Number(float f) {
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Invariant culture, so "0.5" reads the same under any system culture.
	/// </summary>
	static bool Parse(string word, out float value) {
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}
}
