/*
 * Combat checks on the first stage: each test builds a new Game and takes it through the title,
 * the ready sequence and the jump (Stage1), then steers it with host commands such as wait, press
 * and hold, or by placing the ship directly with Game.Place and Game.Face. Assertions read static
 * game state such as ShipMove.energy, ShipMove.shield, GM.numbers and GM.score, along with
 * component fields, target-sight images and the text the screen command prints. FirstFighter
 * supplies a live fighter by waiting until one appears.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class CombatTests
	{
		static Game Stage1 ()
		{
			return new Game ().ToReady ().Jump ();
		}

		static EnemyMove FirstFighter (Game g)
		{
			// Polls in half-second steps of game time, then takes whichever tagged fighter the
			// lookup lists first.
			while (GameObject.FindGameObjectsWithTag ("EnemyFighter").Length == 0)
				g.Do ("wait 0.5");
			return GameObject.FindGameObjectsWithTag ("EnemyFighter") [0].GetComponent<EnemyMove> ();
		}

		[Fact]
		public void LasersCostEnergyAndTakeThreeShieldAHitAndAMissFlashes ()
		{
			Game g = Stage1 ();
			GameObject cruiser = Game.Face ("Cruiser", 50).gameObject;
			float energy = ShipMove.energy;
			g.Do ("hold Fire 0.3", "wait 1");
			// Each shot is taken to cost one energy, so the rounded drop counts the shots; a drop
			// from 100.0 to 96.0 gives 4.
			int shots = (int)Math.Round (energy - ShipMove.energy);
			Assert.InRange (shots, 3, 5);
			// Each hit takes 3 of the cruiser's 30 shield points, so 4 shots give a sight fill of
			// (30 - 12) / 30 = 0.6, compared to three decimals.
			Assert.Equal ((30 - 3 * shots) / 30f, Game.Sight (cruiser).fillAmount, 3);

			// Aimed at the allied base from 40 away, a single shot is expected to leave a
			// FlashVoid clone, the effect of a miss.
			Game.Face ("AllyBase", 40);
			g.Do ("press Fire", "wait 0.5");
			Assert.NotNull (Game.Find ("FlashVoid(Clone)"));
		}

		// A quick second press enters target mode; the torpedo follows its target as it moves.
		[Fact]
		public void TorpedoesLockAnEnemyInViewAndHomeOnIt ()
		{
			Game g = Stage1 ();
			Transform cruiser = Game.Face ("Cruiser", 100);
			// A press followed within 0.2 s by a hold enters target mode, and a green channel of 0
			// in the cruiser's sight marks the lock.
			g.Do ("press Fire");
			Input.Hold ("Fire", true);
			g.Do ("wait 0.2");
			Assert.True (Game.Ship.targetMode);
			Assert.Equal (0f, Game.Sight (cruiser.gameObject).color.g);
			// Releasing Fire launches the torpedo; right after, the charge must sit between 150
			// and 153 and the missile gauge line must start with (8.
			Input.Hold ("Fire", false);
			g.Do ("wait 0.1");
			Assert.InRange (ShipMove.missileCharge, 150, 153);
			Assert.NotNull (Game.Find ("PhotonTorpedo(Clone)"));
			Assert.Contains ("gauge MissileGray: (8", g.Screen ());
			// 200 steps of 0.02 s give 4 s of game time while the cruiser slides 0.2 per step, 40
			// units sideways in all, so only a torpedo that turns after it can hit.
			for (int i = 0; i < 200; i++) {
				cruiser.position += cruiser.right * 0.2f;
				g.Do ("wait 0.02");
			}
			// 30 less 3 (one laser hit, as in the test above) and 15 (the torpedo) leaves 12, a
			// fill of 0.4.
			Assert.Equal ((30 - 3 - 15) / 30f, Game.Sight (cruiser.gameObject).fillAmount, 3);
		}

		[Fact]
		public void LockOnStopsAtSixAndAtTheTorpedoCharge ()
		{
			Stage1 ();
			ShipMove ship = Game.Ship;
			GameObject cruiser = Game.Find ("Cruiser");
			// The array initializer runs the three calls left to right: with a charge of 60 the
			// first two locks are granted and the third refused. Raising the charge to 180 grants
			// four more, six in all, and the seventh is refused.
			ShipMove.missileCharge = 60;
			Assert.Equal (new[] { true, true, false }, new[] { ship.LockOn (cruiser), ship.LockOn (cruiser), ship.LockOn (cruiser) });
			ShipMove.missileCharge = 180;
			for (int i = 0; i < 4; i++)
				Assert.True (ship.LockOn (cruiser));
			Assert.False (ship.LockOn (cruiser));
		}

		[Fact]
		public void FightersChaseFireAndLaunchMissiles ()
		{
			Game g = Stage1 ();
			bool caution = false, warning = false;
			float lowest = 100;
			// Up to 600 steps of 0.1 s, one minute of game time, ending early once both warnings
			// have shown; lowest tracks the smallest shield seen, starting from 100.
			for (int i = 0; i < 600 && !(caution && warning); i++) {
				g.Do ("wait 0.1");
				string screen = g.Screen ();
				caution |= screen.Contains ("CAUTION: LOCKED ON");
				warning |= screen.Contains ("WARNING: INCOMING MISSILE");
				lowest = Math.Min (lowest, ShipMove.shield);
			}
			Assert.True (caution);
			Assert.True (warning);
			// At least 4 shield points must have been lost at some moment.
			Assert.True (lowest <= 96);
			Assert.NotNull (Game.Find ("EnemyMissile(Clone)"));
		}

		// The barrel only pitches up (270..359) and comes within 15 degrees.
		[Fact]
		public void TurretsAndLaunchersAimFireLockAndCanBeShotDown ()
		{
			Game g = Stage1 ();
			Transform turret = Game.Find ("Turret").transform, player = Game.Find ("Player").transform;
			Transform barrel = turret.FindChild ("TurretBase/TurretBody/BarrelBody");
			// The ship is put 60 above the turret and 120 toward negative z, at rest, and the
			// barrel is checked every step of the next 4 s.
			Game.Place (turret.position + new Vector3 (0, 60, -120));
			for (int i = 0; i < 200; i++) {
				g.Do ("wait 0.02");
				Assert.InRange (barrel.localRotation.eulerAngles.x, 270, 359);
			}
			Assert.True (Vector3.Angle (barrel.forward, player.position - barrel.position) < 15);
			// A shield below 97 means turret fire reached the ship within those 4 s.
			Assert.True (ShipMove.shield < 97);

			Transform launcher = Game.Find ("Launcher").transform;
			// From 60 above and 100 toward positive z, the launcher should hold its lock after 3 s
			// and have fired a missile 3.5 s later.
			Game.Place (launcher.position + new Vector3 (0, 60, 100));
			g.Do ("wait 3");
			Assert.True (launcher.GetComponent<EnemyStable> ().locked);
			Assert.Contains ("CAUTION: LOCKED ON", g.Screen ());
			g.Do ("wait 3.5");
			Assert.NotNull (Game.Find ("EnemyMissile(Clone)"));

			// A second of fire from 30 away destroys the launcher; the test expects it counted in
			// index 1 of GM.numbers and GM.score with 2000 points, against index 0 and 1000 points
			// for a fighter below.
			Game.Face ("Launcher", 30);
			g.Do ("hold Fire 1", "wait 0.5");
			Assert.Null (Game.Find ("Launcher"));
			Assert.Equal (1, GM.numbers [1]);
			Assert.Equal (2000, GM.score [1]);
		}

		[Fact]
		public void ADestroyedFighterExplodesCountsAndFreesItsSpawnPoint ()
		{
			Game g = Stage1 ();
			EnemyMove fighter = FirstFighter (g);
			SpawnPoint spawn = Game.Get<SpawnPoint> ("SpawnPoint");
			int available = spawn.available;
			// Six points of damage leave the fighter standing after a frame. One more destroys it,
			// hiding its renderer and spawning the explosion at once, while the object itself is
			// gone only after the next frame.
			fighter.Hit (6);
			g.Do ("wait 0.02");
			Assert.True (fighter);
			fighter.Hit (1);
			Assert.False (fighter.GetComponentInChildren<Renderer> ().enabled);
			Assert.NotNull (Game.Find ("Explosion(Clone)"));
			g.Do ("wait 0.02");
			Assert.False (fighter);
			// The kill counts once in index 0 at 1000 points, the spawn point reports one fewer
			// available, and GM.numberShips reads 1.
			Assert.Equal (1, GM.numbers [0]);
			Assert.Equal (1000, GM.score [0]);
			Assert.Equal (available - 1, spawn.available);
			Assert.Equal (1, Game.Gm.numberShips);
		}

		// The caution hides once no enemy that had the ship locked is left.
		[Fact]
		public void ADestroyedEnemyReleasesItsLockOnTheShip ()
		{
			Game g = Stage1 ();
			EnemyMove fighter = FirstFighter (g);
			GameObject launcher = Game.Find ("Launcher");
			// Both enemies are registered as locking the ship; destroying only the fighter must
			// leave the caution up, because the launcher still holds its lock.
			Game.Ship.LockedOn (fighter.gameObject);
			Game.Ship.LockedOn (launcher);
			fighter.Hit (100);
			g.Do ("wait 0.02");
			Assert.Contains ("CAUTION: LOCKED ON", g.Screen ());
			launcher.GetComponent<EnemyStable> ().Hit (100);
			g.Do ("wait 0.02");
			Assert.DoesNotContain ("CAUTION: LOCKED ON", g.Screen ());
		}

		[Fact]
		public void EnemyTorpedoesWearDownAnAllyThenTurnOnThePlayer ()
		{
			Game g = Stage1 ();
			VesselAlly ally = Game.Get<VesselAlly> ("AllyBase");
			TorpedoLauncher launcher = Game.Get<TorpedoLauncher> ("TorpedoLauncher");
			// After 7 s of the enemy torpedo launcher's fire, the ally's shield stands at 9.
			g.Do ("wait 7");
			Assert.Equal (9, ally.shield);
			// A torpedo aimed at another that strikes the ally takes from the ally's shield.
			GameObject stray = UnityEngine.Object.Instantiate (launcher.torpedo, ally.transform.position, Quaternion.identity);
			stray.GetComponent<PhotonTorpedoShip> ().target = Game.Find ("Player");
			g.Do ("wait 0.1");
			Assert.Equal (8, ally.shield);
			// With a single point left, the next torpedo destroys the ally. The launcher must then
			// switch its target to the player, whose shield must drop below 15 within the
			// following 10 s (100 steps of 0.1 s).
			ally.shield = 1;
			g.Do ("wait 7");
			Assert.False (ally);
			Assert.Same (Game.Find ("Player"), launcher.target);
			float lowest = 100;
			for (int i = 0; i < 100; i++) {
				g.Do ("wait 0.1");
				lowest = Math.Min (lowest, ShipMove.shield);
			}
			Assert.True (lowest < 15);
		}

		[Fact]
		public void AnExplosionAreaDrainsTheShieldWhileInside ()
		{
			Game g = Stage1 ();
			// The shield is reset to 50 before each second, so the two readings differ only by the
			// area's drain: 2.5 points a second more inside than outside, compared to one decimal.
			ShipMove.shield = 50;
			g.Do ("wait 1");
			float outside = ShipMove.shield;
			Game.Place (Game.Find ("ExplosionArea").transform.position);
			ShipMove.shield = 50;
			g.Do ("wait 1");
			Assert.Equal (outside - 2.5f, ShipMove.shield, 1);
		}

		// Enemy lasers cost 4; the guide message hides on leaving; a fast pass does not dock.
		[Fact]
		public void EnemyLasersGuideAreaAndFastPasses ()
		{
			Game g = Stage1 ();
			Transform player = Game.Find ("Player").transform;
			// A turret laser spawned 20 ahead of the ship and facing back at it must hit within
			// 0.3 s, leaving the shield between 96 and 97.5.
			UnityEngine.Object.Instantiate (Game.Get<EnemyMove> ("Turret").laser, player.position + player.forward * 20, Quaternion.LookRotation (-player.forward));
			g.Do ("wait 0.3");
			Assert.InRange (ShipMove.shield, 96, 97.5f);

			ShipMove.energy = 4000;
			g.Do ("wait 5");
			Transform carrier = Game.Find ("Booster").transform;
			// At 30 along the Booster's forward axis the docking guide shows, and at 60 it is gone
			// again.
			Game.Place (carrier.position + carrier.forward * 30);
			g.Do ("wait 0.1");
			Assert.Contains ("PROCEED TO THE DOCKING BAY", g.Screen ());
			Game.Place (carrier.position + carrier.forward * 60);
			g.Do ("wait 0.1");
			Assert.DoesNotContain ("PROCEED TO THE DOCKING BAY", g.Screen ());

			// Placed 8 behind the carrier and moving through it at 20 a second, the ship must
			// still be Playing a second later, so a fast pass does not start docking.
			Game.Place (carrier.position - carrier.forward * 8);
			player.GetComponent<Rigidbody> ().velocity = carrier.forward * 20;
			g.Do ("wait 1");
			Assert.Equal (GM.Gamestate.Playing, GM.state);
		}

		[Fact]
		public void FightersTurnAwayFromObstaclesThenResumeTheChase ()
		{
			Game g = Stage1 ();
			EnemyMove fighter = FirstFighter (g);
			Transform cruiser = Game.Find ("Cruiser").transform, f = fighter.transform;
			// Placed 16 behind the cruiser, facing along its forward axis and at rest, the fighter
			// has the cruiser straight ahead.
			f.position = cruiser.position - cruiser.forward * 16;
			f.rotation = Quaternion.LookRotation (cruiser.forward);
			fighter.GetComponent<Rigidbody> ().velocity = Vector3.zero;
			g.Do ("wait 0.04");
			// The test expects mode 1 within two frames and mode 2 when that ends. A second later
			// the heading must be more than 20 degrees off the cruiser, and after 1.1 s more the
			// mode must be 0, the chase.
			Assert.Equal (1, fighter.mode);
			while (fighter.mode == 1)
				g.Do ("wait 0.02");
			Assert.Equal (2, fighter.mode);
			g.Do ("wait 1");
			Assert.True (Vector3.Angle (f.forward, cruiser.position - f.position) > 20);
			g.Do ("wait 1.1");
			Assert.Equal (0, fighter.mode);
		}
	}
}
