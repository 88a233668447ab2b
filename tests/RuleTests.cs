/*
 * Checks the branches the jobs rely on: a click on no client, a client leaving before or during
 * the mix, a grab that misses and a goodie dropped off the glass. Each test reaches its state
 * through Play's helpers and checks which step GameState stays at or returns to.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
	[Fact]
	public void AClickOnNoClientPicksNothing() {
		StartBar();
		// x = 0 lies between the slots at -3 and 3, and 3.1 s would otherwise reach the Booze
		// step.
		Run(Move(0, 0), "wait 1.5", "click", "wait 3.1");
		Assert.True(GameState.Instance.ClientSelected == null);
		Assert.Equal(string.Empty, GameState.Instance.Booze);
		Assert.Equal(GameState.State.ChooseClient, GameState.Instance.Step);
	}

	[Fact]
	public void AClientStormingOffBeforeTheMixFreesTheHand() {
		StartBar();
		Client client = InSlot(0);
		// The late click picks a client that storms off before the table loads.
		Run(Move(-3, 0), "wait 28", "click");
		Assert.Same(client.gameObject, GameState.Instance.ClientSelected);

		WaitUntil(delegate { return InSlot(0) != null && InSlot(0) != client; });
		Run("wait 3");
		// The pending move to BarTable is dropped, and the bar waits for a new pick.
		Assert.Equal("BarService", Application.loadedLevelName);
		Assert.Equal(GameState.State.ChooseClient, GameState.Instance.Step);

		// The cursor is still at slot 0, so this click picks the new client there.
		Run("click");
		Assert.Same(InSlot(0).gameObject, GameState.Instance.ClientSelected);
		Run("wait 3.1");
		Assert.Equal(GameState.State.Booze, GameState.Instance.Step);
	}

	[Fact]
	public void ARageQuitDuringTheMixAbandonsTheDrink() {
		ToTheTable();
		Grab(GameState.Instance.Booze);
		Pour();
		Assert.Equal(GameState.State.Juice, GameState.Instance.Step);

		WaitUntil(delegate { return GameState.Instance.Life < 4; });
		Run("wait 0.1");
		Assert.Equal("BarService", Application.loadedLevelName);
		// A rage quit at the table leads back to the bar and drops the half-mixed drink.
		Assert.Equal(GameState.State.ChooseClient, GameState.Instance.Step);
	}

	[Fact]
	public void AMissedGrabHoldsNothing() {
		ToTheTable();
		// Nothing lies at (6, -1): the grab animation still plays, but no ingredient is parented
		// and nothing is poured.
		Run(Move(6, -1), "wait 1.5", "click", "down 1", "wait 0.5", "up 1", "wait 0.1");
		Assert.True(Engine.All<TimCroutte>()[0].GetComponent<Animator>().GetBool("tryusebottle"));
		foreach(Object ingredient in Engine.All<Object>()) {
			Assert.Null(ingredient.transform.parent);
		}
		Assert.Equal(string.Empty, GameState.Instance.Cocktails[0]);
		Assert.Equal(GameState.State.Booze, GameState.Instance.Step);
	}

	[Fact]
	public void AGoodieDroppedBesideTheGlassIsNotAdded() {
		MixToGoodies();
		GameObject goodie = Grab(GameState.Instance.Goodies);
		Run(Move(0, 1), "wait 1.5", "click", "wait 1.5");
		Assert.True(goodie.activeInHierarchy);
		// A goodie that misses the glass stays active and keeps falling below -3 without being
		// added.
		Assert.True(goodie.transform.position.y < -3);
		Assert.Equal(string.Empty, GameState.Instance.Cocktails[2]);
		Assert.Equal(GameState.State.Goodies, GameState.Instance.Step);
	}
}
