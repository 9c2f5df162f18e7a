/*
 * Flight, HUD and scenery checks: most tests start from Flying, a new Game taken through the ready
 * sequence and the jump plus 4 s more. They then feed input commands (axis values, presses, holds,
 * clicks and mouse drags) and read the ship's transform, ShipMove statics, camera and audio
 * fields, or the lines the screen and look commands print. Several compare a measure taken before
 * and after one change, such as a turn made at rest and at speed, or the ship's position before
 * and after a pause.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class FlightTests
	{
		static Game Flying ()
		{
			return new Game ().ToReady ().Jump ().Do ("wait 4");
		}

		[Fact]
		public void ThrustSteeringAndControlModes ()
		{
			Game g = Flying ();
			Transform player = Game.Find ("Player").transform;
			// Half a second of full thrust brings the forward gauge to 95.0. After 3 s more with
			// the axis back at 0, the speed must still exceed 30 and a Debri clone must have
			// appeared.
			g.Do ("axis Thrust 1", "wait 0.5", "axis Thrust 0");
			Assert.Contains ("gauge ThrustGrayPositive: (95.0, 0.0)", g.Screen ());
			g.Do ("wait 3");
			Assert.True (ShipMove.speed > 30);
			Assert.NotNull (Game.Find ("Debri(Clone)"));
			// A positive Vertical axis is expected to lower the nose, so forward.y must fall by
			// more than 0.02 in a second.
			float pitch = player.forward.y;
			g.Do ("axis Vertical 1", "wait 1", "axis Vertical 0");
			Assert.True (player.forward.y < pitch - 0.02f);
			// Holding ThrustDown for 3 s drives the gauge to its negative end, -95.0.
			g.Do ("hold ThrustDown 3");
			Assert.Contains ("gauge ThrustGrayNegative: (-95.0, 0.0)", g.Screen ());

			// F12, F11 and F13 switch to mouse mode with a locked cursor, to keyboard mode with a
			// free cursor, and to inverted vertical control, each announced in the lower left
			// text.
			g.Do ("press F12");
			Assert.Equal (CursorLockMode.Locked, Cursor.lockState);
			Assert.Contains ("LeftBottomText: Mouse Mode", g.Screen ());
			g.Do ("press F11");
			Assert.Equal (CursorLockMode.None, Cursor.lockState);
			Assert.Contains ("LeftBottomText: Keyboard / Gamepad Mode", g.Screen ());
			g.Do ("press F13");
			Assert.Equal (-1, Game.Ship.invertY);
			Assert.Contains ("LeftBottomText: Inverted Vertical Control", g.Screen ());
		}

		// The same stick turns the ship less at speed.
		[Fact]
		public void TurnsAreSlowerAtSpeed ()
		{
			Game g = Flying ();
			Transform player = Game.Find ("Player").transform;
			Quaternion start = player.rotation;
			g.Do ("axis Horizontal 1", "wait 1", "axis Horizontal 0");
			// The turn made by one second of full stick from rest is the reference.
			float atRest = Quaternion.Angle (start, player.rotation);
			// After 6 s of full thrust, the spin left from the first turn is cleared so the second
			// measure holds only the new turn, which must be under half the first.
			g.Do ("wait 3", "axis Thrust 1", "wait 6");
			player.GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
			start = player.rotation;
			g.Do ("axis Horizontal 1", "wait 1", "axis Horizontal 0");
			Assert.True (Quaternion.Angle (start, player.rotation) < atRest / 2);
		}

		[Fact]
		public void NavigationCyclesTargetKindsAndSteps ()
		{
			// The extra 8 s let fighters appear before navigation is switched on. Each N press
			// moves to the next kind: fighter, cruiser, shield generator (shown with no name and
			// no Nav1 arrow), allied base, then off.
			Game g = Flying ().Do ("wait 8", "press N");
			string screen = g.Screen ();
			Assert.Contains ("NavTypeText: Enemy Fighter", screen);
			Assert.Contains ("NavNameText: Fighter", screen);
			Assert.Contains ("NavDistance: Dist.|", screen);
			g.Do ("press N");
			Assert.Contains ("NavNameText: Cruiser", g.Screen ());
			g.Do ("press N");
			screen = g.Screen ();
			Assert.Contains ("NavTypeText: Shield Generator", screen);
			Assert.DoesNotContain ("arrow Nav1", screen);
			Assert.DoesNotContain ("NavNameText", screen);
			g.Do ("press N");
			Assert.Contains ("NavNameText: AllyBase", g.Screen ());
			g.Do ("press N");
			Assert.Contains ("NavTypeText: NAV Off", g.Screen ());

			// Comma and Period step through the fighters nearest first, wrapping both ways.
			HUDControl hud = Game.Get<HUDControl> ("HUDControl");
			// One more N wraps back to fighters. With at least three, Comma from order 0 wraps to
			// the last, count - 1, and Period from the last wraps to 0.
			g.Do ("press N");
			int count = GameObject.FindGameObjectsWithTag ("EnemyFighter").Length;
			Assert.True (count >= 3);
			g.Do ("press Comma");
			Assert.Equal (count - 1, hud.navOrder);
			g.Do ("press Period");
			Assert.Equal (0, hud.navOrder);
			// Period alone would give order 1, so the 0 expected after M shows that M returns the
			// order to the nearest fighter.
			g.Do ("press Period", "press M");
			Assert.Equal (0, hud.navOrder);
		}

		// A target to the right turns the heading arrow right (-90); one above and ahead points
		// both arrows up.
		[Fact]
		public void NavigationArrowsFollowTheTargetsBearing ()
		{
			// Two N presses select the cruiser, and placing the ship at its own position stops it.
			Game g = Flying ().Do ("press N", "press N");
			Transform player = Game.Find ("Player").transform;
			Game.Place (player.position);
			Vector3 toCruiser = Game.Find ("Cruiser").transform.position - player.position;
			// With the bearing flattened, say toCruiser (0, 0, 1), the cross with up is (-1, 0,
			// 0). Facing that way, the ship's right is (0, 0, 1), so the cruiser is 90 degrees to
			// its right and the heading arrow should read 270.
			toCruiser.y = 0;
			player.rotation = Quaternion.LookRotation (Vector3.Cross (toCruiser, Vector3.up));
			g.Do ("wait 0.04");
			Assert.Contains ("arrow Nav2: 270 degrees", g.Screen ());
			// Pitching 80 degrees about the local x axis tips the nose down, leaving the level
			// cruiser above the nose yet still in front.
			player.rotation = Quaternion.LookRotation (toCruiser) * Quaternion.Euler (80, 0, 0);
			g.Do ("wait 0.04");
			string screen = g.Screen ();
			Assert.Contains ("arrow Nav1: 0 degrees", screen);
			Assert.Contains ("arrow Nav2: 0 degrees", screen);
		}

		[Fact]
		public void MusicVolumeStepsWithinBoundsAndMutes ()
		{
			Game g = Flying ();
			// The second AudioSource on the BGM object is taken as the music.
			AudioSource music = Game.Find ("BGM").GetComponents<AudioSource> () [1];
			// One plus from the start gives 6 of 10, so the volume starts at 5. Six more presses
			// stop at 10 (volume 1), and twelve minus presses stop at 0.
			g.Do ("press KeypadPlus");
			Assert.Contains ("LeftBottomText: BGM Volume 6 / 10", g.Screen ());
			for (int i = 0; i < 6; i++)
				g.Do ("press KeypadPlus");
			Assert.Contains ("LeftBottomText: BGM Volume 10 / 10", g.Screen ());
			Assert.Equal (1f, music.volume, 3);
			for (int i = 0; i < 12; i++)
				g.Do ("press KeypadMinus");
			Assert.InRange (music.volume, -0.001f, 0.001f);
			// Two plus presses give 2 of 10, volume 0.2; Keypad0 mutes to 0, and a second press
			// restores the 0.2.
			g.Do ("press KeypadPlus", "press KeypadPlus", "press Keypad0");
			Assert.Contains ("LeftBottomText: BGM OFF", g.Screen ());
			Assert.Equal (0f, music.volume);
			g.Do ("press Keypad0");
			Assert.Contains ("LeftBottomText: BGM ON", g.Screen ());
			Assert.Equal (0.2f, music.volume, 3);
		}

		[Fact]
		public void RadarRangeKeysAndButtons ()
		{
			Game g = Flying ();
			Camera radar = Game.Get<Camera> ("RaderCamera");
			// Keypad1 and Keypad3 set the radar camera's size to 100 and 300, shown in the range
			// text and the look line; clicking Button_Range2 gives 150.
			g.Do ("press Keypad1");
			Assert.Equal (100, radar.orthographicSize);
			Assert.Contains ("text  RangeText: 100", g.Screen ());
			g.Do ("press Keypad3");
			Assert.Equal (300, radar.orthographicSize);
			Assert.Contains ("RaderCamera: depth 0 field of view 60 size 300", g.Look ("RaderCamera"));
			g.Do ("click Button_Range2");
			Assert.Equal (150, radar.orthographicSize);
			Assert.Contains ("text  RangeText: 150", g.Screen ());
		}

		[Fact]
		public void ExternalCameraTurnsByDragAndZoomsWithinBounds ()
		{
			// Pressing Mouse0 at 600, 400 and dragging 60 pixels right over half a second is
			// expected to yaw the camera pivot by about 29 degrees.
			Game g = Flying ().Do ("mouse 600 400", "hold Mouse0 0.5 660 400");
			Transform pivot = Game.Find ("ExCameraPivot").transform;
			Assert.InRange (pivot.localRotation.eulerAngles.y, 28, 30);
			Camera camera = Game.Get<Camera> ("ExternalCamera");
			// The Thrust axis is expected to zoom the external camera here: +0.1 for 1 s narrows
			// the view to about 20 degrees, and -0.1 for 2 s widens it to about 90, the ends of
			// its range.
			g.Do ("axis Thrust 0.1", "wait 1");
			Assert.InRange (camera.fieldOfView, 18, 22);
			g.Do ("axis Thrust -0.1", "wait 2", "axis Thrust 0");
			Assert.InRange (camera.fieldOfView, 88, 92);
		}

		[Fact]
		public void PauseStopsAndResumesTheGame ()
		{
			// The Thrust axis is left at 1. The ship must stay put while timeScale is 0, and once
			// Pause is pressed a second time it must cover over 10 units in the following second.
			Game g = Flying ().Do ("axis Thrust 1", "wait 1", "press Pause");
			Transform player = Game.Find ("Player").transform;
			Vector3 at = player.position;
			g.Do ("wait 1");
			Assert.Equal (0, Time.timeScale);
			Assert.Equal (at, player.position);
			g.Do ("press Pause", "wait 1");
			Assert.Equal (1, Time.timeScale);
			Assert.True (Vector3.Distance (at, player.position) > 10);
		}

		[Fact]
		public void SceneryTurnsAndEffectsEnd ()
		{
			// At the title, 10 s must turn the title model by 36 to 39 degrees.
			Game g = new Game ();
			Transform model = Game.Find ("TitleModel").transform;
			Quaternion was = model.rotation;
			g.Do ("wait 10");
			Assert.InRange (Quaternion.Angle (was, model.rotation), 36, 39);

			// The same game then goes through the ready sequence and the jump. Over 10 s the
			// planet's yaw must grow by 10 degrees, and the battleship's arm from its centre point
			// must sweep 30.
			g.ToReady ().Jump ();
			Transform planet = Game.Find ("Planet").transform, ship = Game.Find ("BattleShip").transform;
			Vector3 center = Game.Find ("BattleShipCenter").transform.position;
			float yaw = planet.rotation.eulerAngles.y;
			Vector3 arm = ship.position - center;
			g.Do ("wait 10");
			Assert.Equal (yaw + 10, planet.rotation.eulerAngles.y, 1);
			Assert.Equal (30, Vector3.Angle (arm, ship.position - center), 1);

			// A hit with the second argument true sets the damaged flag on the UI camera's
			// animator and leaves a Spark clone; 1.1 s later the flag is clear and the spark is
			// gone.
			Game.Ship.Hit (1, true);
			Assert.True (Game.Get<Animator> ("UICamera").GetBool ("damaged"));
			Assert.Contains ("Spark(Clone): position (3000.0, 2999.9, 3000.1)", g.Look ("Spark(Clone)"));
			g.Do ("wait 1.1");
			Assert.False (Game.Get<Animator> ("UICamera").GetBool ("damaged"));
			Assert.StartsWith ("Spark(Clone): none", g.Look ("Spark(Clone)"));
		}
	}
}
