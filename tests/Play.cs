using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's world is static, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as example/ starts it, from a fresh world, with its commands.
/// </summary>
public class Play
{
	public Play() {
		Game.Start();
	}

	protected static string Run(params string[] commands) {
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			foreach(string command in commands) {
				Game.Command(command);
			}
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static string Move(float x, float y) {
		return "move " + x.ToString(CultureInfo.InvariantCulture) + " " + y.ToString(CultureInfo.InvariantCulture);
	}

	protected static void WaitUntil(Func<bool> condition) {
		for(int frame = 0; frame < 10000 && !condition(); frame++) {
			Run("wait 0.02");
		}
		Assert.True(condition());
	}

	// From the Menu to the bar, where both clients have arrived.
	protected static void StartBar() {
		Run("click", "wait 1.5");
	}

	protected static Client InSlot(int slot) {
		foreach(Client client in Engine.All<Client>()) {
			if(client.transform.position.x == slot * 6 - 3) {
				return client;
			}
		}
		return null;
	}

	protected static void Pick(int slot) {
		Run(Move(slot * 6 - 3, 0), "wait 1.5", "click");
	}

	protected static GameObject Grab(string name) {
		foreach(Object ingredient in Engine.All<Object>()) {
			if(ingredient.name == name) {
				Vector3 position = ingredient.transform.position;
				Run(Move(position.x, position.y), "wait 1.5", "click");
				return ingredient.gameObject;
			}
		}
		return null;
	}

	protected static void Pour() {
		Run("down 1", "wait 0.3", "up 1", "wait 0.1");
	}

	// Picks the client on the left and waits for the Booze step at the table.
	protected static void ToTheTable() {
		StartBar();
		Pick(0);
		Run("wait 3.1");
	}

	// Mixes the booze and juice of the client on the left.
	protected static void MixToGoodies() {
		ToTheTable();
		Grab(GameState.Instance.Booze);
		Pour();
		Run("click");
		Grab(GameState.Instance.Juice);
		Pour();
		Run("click");
	}

	// Drops the wanted goodie above the glass.
	protected static GameObject DropGoodie() {
		GameObject goodie = Grab(GameState.Instance.Goodies);
		Run(Move(5.5f, 1), "wait 1.5", "click", "wait 1");
		return goodie;
	}
}
