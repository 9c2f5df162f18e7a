/*
 * Drives whole stages through the Game harness: each test starts at the title or at a chosen
 * stage, moves simulated time on with Do steps, and checks both the static state on ShipMove and
 * GM and the text that g.Screen() reports. The flow runs from the systems check in the carrier
 * scene, through take-off and the hyperspace jump, to play, docking, destruction and the fortress
 * ending. Each assertion after a wait depends on the scripts' own delays, so changing a delay in
 * the game means changing the waits here.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StageTests
	{
		[Fact]
		public void SystemsCheckRefillsTheShipAndOpensTheGate ()
		{
			// Clicking start and waiting 1.5 s reaches the carrier scene with the systems check
			// under way; 10.5 s more lets the refill finish.
			Game g = new Game ().Do ("click Button_Start", "wait 1.5");
			Assert.Contains ("Text_FrontMessage: CHECKING SYSTEMS", g.Screen ());
			g.Do ("wait 10.5");
			string screen = g.Screen ();
			Assert.Contains ("Text_FrontMessage: ALL  SYSTEMS  GREEN||READY  FOR  TAKE-OFF", screen);
			// Full shield and full energy both show as a fill of 0.75, and a full missile charge
			// puts the gray gauge at (100, 0).
			Assert.Contains ("image ShieldColor: fill 0.75", screen);
			Assert.Contains ("image EnergyColor: fill 0.75", screen);
			Assert.Contains ("gauge MissileGray: (100.0, 0.0)", screen);
			Assert.True (Game.Get<BoosterShip> ("Booster").gateOpened);
			// The refill stops at each maximum.
			Assert.Equal (100f, ShipMove.shield);
			Assert.Equal (180f, ShipMove.missileCharge);
			Assert.Equal (20000f, ShipMove.energy);
		}

		[Fact]
		public void TakeOffClosesTheGateAndJumpsIntoTheNextStage ()
		{
			// ToReady leaves the ship at the end of the systems check; Fire starts take-off, and
			// the jump message shows 4.5 s later.
			Game g = new Game ().ToReady ().Do ("press Fire", "wait 4.5");
			Assert.Contains ("JUMPING  INTO  HYPERSPACE", g.Screen ());
			g.Do ("wait 1");
			// One second into the jump the ship is past speed 60 and the carrier's GateOpen flag
			// is false again.
			Assert.True (ShipMove.speed > 60);
			Assert.False (Game.Get<Animator> ("Booster").GetBool ("GateOpen"));
			g.Do ("wait 4");
			// Four seconds on, Scene01 is loaded in the Playing state with one ship to destroy.
			Assert.Equal ("Scene01", Application.loadedLevelName);
			Assert.Equal (GM.Gamestate.Playing, GM.state);
			Assert.Equal (1, Game.Gm.numberShips);
			// The new stage's HUD starts at full shield, full charge and zero thrust.
			string screen = g.Screen ();
			Assert.Contains ("image ShieldColor: fill 0.75 RGBA(0.5, 1, 0, 0.8)", screen);
			Assert.Contains ("gauge MissileGray: (100.0, 0.0)", screen);
			Assert.Contains ("gauge ThrustGrayPositive: (24.0, 0.0)", screen);
			Assert.Contains ("gauge ThrustGrayNegative: (-75.0, 0.0)", screen);
			Transform player = Game.Find ("Player").transform;
			// The ship must arrive within 1 degree of the stage's heading and within 100 units of
			// its resting point, both taken from Scenes.
			Assert.True (Quaternion.Angle (player.rotation, Scenes.Heading (1)) < 1);
			Assert.True (Vector3.Distance (player.position, Scenes.Rest (1)) < 100);
		}

		[Fact]
		public void LowEnergyBringsTheCarrierBackForASlowDocking ()
		{
			Game g = new Game ().ToReady ().Jump ();
			// With energy at 4000, five seconds are enough for the BoosterShip object to appear.
			ShipMove.energy = 4000;
			g.Do ("wait 5");
			Transform carrier = Game.Find ("Booster").transform;
			Assert.NotNull (Game.Find ("BoosterShip"));
			// Placed 30 units ahead of the carrier the ship only gets the approach hint; placed at
			// the carrier itself it docks within 0.1 s.
			Game.Place (carrier.position + carrier.forward * 30);
			g.Do ("wait 0.1");
			Assert.Contains ("SLOW DOWN ENOUGH AND||PROCEED TO THE DOCKING BAY", g.Screen ());
			Game.Place (carrier.position);
			g.Do ("wait 0.1");
			Assert.Equal (GM.Gamestate.Docked, GM.state);
			Assert.Contains ("DOCKING SUCCEEDED", g.Screen ());
			// Ten seconds give the refuel, seven more the gate, then Fire and 9 s bring the ship
			// back into Scene01 with energy above 19000.
			g.Do ("wait 10");
			Assert.True (Game.Get<BoosterShip> ("Booster").isRefueled);
			g.Do ("wait 7", "press Fire", "wait 9");
			Assert.Equal (GM.Gamestate.Playing, GM.state);
			Assert.True (ShipMove.energy > 19000);
			Assert.Equal ("Scene01", Application.loadedLevelName);
		}

		[Fact]
		public void AClearedStageDocksWithTheBonusAndJumpsOn ()
		{
			Game g = new Game ().ToReady ().Jump ().ClearStage ();
			ShipMove.energy = 15000;
			Assert.Contains ("MISSION  ACCOMPLISHED||RETURN  TO  THE  BOOSTER  SHIP", g.Screen ());
			Assert.True (Game.Gm.stageAccomplished);
			// Docking after a cleared stage puts 1 and 3000 into slot 3 of GM.numbers and GM.score
			// within 10.5 s.
			g.Do ("wait 5");
			Game.Place (Game.Find ("Booster").transform.position);
			g.Do ("wait 10.5");
			Assert.Equal (1, GM.numbers [3]);
			Assert.Equal (3000, GM.score [3]);
			// Seven more seconds and Jump take the ship on to Scene02.
			g.Do ("wait 7").Jump ();
			Assert.Equal ("Scene02", Application.loadedLevelName);
			// Docked with energy already at its maximum, the gate still opens.
			g.ClearStage ().Do ("wait 5");
			Game.Place (Game.Find ("Booster").transform.position);
			g.Do ("wait 0.1");
			// Energy is forced to its maximum after docking, so the refill has nothing to add; 17
			// s later the jump still reaches Scene03.
			ShipMove.energy = ShipMove.maxEnergy;
			g.Do ("wait 17").Jump ();
			Assert.Equal ("Scene03", Application.loadedLevelName);
		}

		[Fact]
		public void ADestroyedShipEndsTheGameWithMissionFailed ()
		{
			Game g = new Game ().ToReady ().Jump ();
			// A hit of 200 destroys the ship: within 0.1 s the state is Destroyed, the UI camera's
			// damaged flag is set, a spark exists and the shield fill reads 0.
			Game.Ship.Hit (200, true);
			g.Do ("wait 0.1");
			Assert.Equal (GM.Gamestate.Destroyed, GM.state);
			Assert.True (Game.Get<Animator> ("UICamera").GetBool ("damaged"));
			Assert.NotNull (Game.Find ("Spark(Clone)"));
			Assert.Contains ("image ShieldColor: fill 0 ", g.Screen ());
			// Five seconds later the title scene shows the failed result.
			g.Do ("wait 5");
			Assert.Equal ("Title", Application.loadedLevelName);
			Assert.Contains ("Text_Mission: MISSION FAILED", g.Screen ());
		}

		[Fact]
		public void TheFortressFallsAndTheShipEscapesThroughTheExit ()
		{
			// ContinueAt(6) starts straight in the fortress stage.
			Game g = new Game ().ContinueAt (6);
			Assert.Equal ("Scene06", Application.loadedLevelName);
			Evacuate exit = Game.Get<Evacuate> ("Evacuate");
			// A hit of 16 on every shield generator clears the exit within 0.1 s; reaching the
			// exit then switches to Ending with the external camera raised to depth 10.
			foreach (GameObject generator in GameObject.FindGameObjectsWithTag ("ShieldGenerator"))
				generator.GetComponent<EnemyMove> ().Hit (16);
			g.Do ("wait 0.1");
			Assert.True (exit.cleared);
			Game.Place (exit.transform.position);
			g.Do ("wait 0.1");
			Assert.Equal (GM.Gamestate.Ending, GM.state);
			Assert.Equal (10, Game.Get<Camera> ("ExternalCamera").depth);
			g.Do ("wait 3");
			// Three seconds in, the first shutter has moved to a z between 0 and 0.05.
			Assert.InRange (Game.Find ("Shutter0").transform.localPosition.z, 0, 0.05f);
			g.Do ("wait 12");
			string screen = g.Screen ();
			Assert.Contains ("Text_Mission: MISSION ACCOMPLISHED", screen);
			Assert.Contains ("Number_Fortress: 3", screen);
			// The total is the fortress score plus the bonus: 26000 + 15000 = 41000.
			Assert.Contains ("Score_Fortress: 26000", screen);
			Assert.Contains ("Score_Bonus: 15000", screen);
			Assert.Contains ("Score_Total: 41000", screen);
		}
	}
}
