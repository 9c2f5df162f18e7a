using UnityEngine;
using Xunit;

namespace Tests
{
	// The rules the jobs rest on, through the scripts as the scenes join them.
	public class RuleTests
	{
		// A ship falling while fighters fly does not clear the stage; the last fighter then does.
		[Fact]
		public void TheLastFighterClearsAStageWhoseShipsAreGone ()
		{
			Game g = new Game ().ToReady ().Jump ();
			while (GameObject.FindGameObjectsWithTag ("EnemyFighter").Length == 0)
				g.Do ("wait 0.5");
			Game.Get<EnemyMove> ("Cruiser").Hit (31);
			g.Do ("wait 0.02");
			Assert.Equal (0, Game.Gm.numberShips);
			Assert.False (Game.Gm.stageAccomplished);
			g.ClearStage ();
			Assert.True (Game.Gm.stageAccomplished);
		}

		// Docked after a refuel, a cleared stage gives no bonus.
		[Fact]
		public void ARefuelledShipLosesTheNoRefuelBonus ()
		{
			Game g = new Game ().ToReady ().Jump ();
			Game.Find ("SpawnPoint").SetActive (false);
			Game.Get<EnemyMove> ("Turret").Hit (100);
			Game.Get<EnemyStable> ("Launcher").Hit (100);
			ShipMove.energy = 4000;
			g.Do ("wait 5");
			Game.Place (Game.Find ("Booster").transform.position);
			g.Do ("wait 17", "press Fire", "wait 9").ClearStage ();
			Assert.True (Game.Get<BoosterShip> ("Booster").isRefueled);
			ShipMove.energy = 15000;
			g.Do ("wait 5");
			Game.Place (Game.Find ("Booster").transform.position);
			g.Do ("wait 10.5");
			Assert.Equal (GM.Gamestate.SystemCheck, GM.state);
			Assert.Equal (0, GM.numbers [3]);
			Assert.Equal (0, GM.score [3]);
		}

		// Docking works only while playing: the ship sits in the bay through the systems check.
		[Fact]
		public void DockingOnlyWhilePlaying ()
		{
			Game g = new Game ().ToReady ();
			Assert.Equal (GM.Gamestate.SystemCheck, GM.state);
			Assert.DoesNotContain ("DOCKING SUCCEEDED", g.Screen ());
		}

		[Fact]
		public void EnergyBelowZeroDestroysTheShip ()
		{
			Game g = new Game ().ToReady ().Jump ();
			ShipMove.energy = -1;
			g.Do ("wait 0.04");
			Assert.Equal (GM.Gamestate.Destroyed, GM.state);
		}

		// A newer bottom-left message keeps its own three seconds.
		[Fact]
		public void ANewerBottomLeftMessageOutlastsTheOlder ()
		{
			Game g = new Game ().ToReady ().Jump ();
			g.Do ("press F12", "wait 2", "press F11", "wait 1.5");
			Assert.Contains ("LeftBottomText: Keyboard / Gamepad Mode", g.Screen ());
			g.Do ("wait 1.6");
			Assert.DoesNotContain ("LeftBottomText", g.Screen ());
		}
	}
}
