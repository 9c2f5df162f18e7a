// A game started on the host, driven by the host's commands, as a player would type them.
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Tests
{
	public class Game
	{
		public readonly StringWriter screen = new StringWriter ();
		public readonly Host host;

		public Game ()
		{
			Debug.log = TextWriter.Null;
			Debug.errors = 0;
			host = new Host (screen);
			Do ("wait 2");
		}

		public Game Do (params string[] commands)
		{
			foreach (string c in commands)
				host.Command (c);
			return this;
		}

		// What a command prints now.
		string Printed (string command)
		{
			screen.GetStringBuilder ().Clear ();
			host.Command (command);
			return screen.ToString ();
		}

		// What the screen shows now.
		public string Screen ()
		{
			return Printed ("screen");
		}

		// What `look NAME` prints now.
		public string Look (string name)
		{
			return Printed ("look " + name);
		}

		public static GameObject Find (string name)
		{
			return GameObject.Find (name);
		}

		public static T Get<T> (string name)
		{
			return Find (name).GetComponent<T> ();
		}

		public static ShipMove Ship { get { return Get<ShipMove> ("Player"); } }

		public static GM Gm { get { return Get<GM> ("GM"); } }

		public Game SignIn (string name)
		{
			return Do ("click Button_SignIn", "signin " + name + " token", "wait 2.5");
		}

		// The ship is shot down: sparks, the fade, and the title with the results.
		public Game Fail ()
		{
			Ship.Hit (200, true);
			return Do ("wait 6");
		}

		// From the title through the systems check to the ship ready on the carrier.
		public Game ToReady ()
		{
			return Do ("click Button_Start", "wait 12");
		}

		// Signed in with that stage saved, Continue and the jump from the carrier land there.
		public Game ContinueAt (int stage)
		{
			SignIn ("Eve");
			GameJolt.API.DataStore.Set ("stage", stage.ToString (), false, ok => { });
			Do ("click Button_SignIn", "wait 2.5");
			SignIn ("Eve");
			return Do ("click Button_Continue", "wait 13.5").Jump ();
		}

		// Puts the ship there, at rest.
		public static void Place (Vector3 position)
		{
			Find ("Player").transform.position = position;
			Find ("Player").GetComponent<Rigidbody> ().velocity = Vector3.zero;
		}

		// Puts the ship that far from the object, facing it.
		public static Transform Face (string name, float distance)
		{
			Transform target = Find (name).transform, player = Find ("Player").transform;
			Vector3 toTarget = (target.position - player.position).normalized;
			Place (target.position - toTarget * distance);
			player.rotation = Quaternion.LookRotation (toTarget);
			return target;
		}

		// The fill of the target sight over that enemy: its shield left.
		public static Image Sight (GameObject enemy)
		{
			foreach (Image i in Engine.Find<Image> ())
				if (i.GetComponent<TargetSight> () != null && i.GetComponent<TargetSight> ().target == enemy)
					return i;
			return null;
		}

		// Each fighter shot down, one a frame, then the enemy ships: the stage is cleared.
		public Game ClearStage ()
		{
			foreach (string tag in new[] { "EnemyFighter", "EnemyShip" })
				foreach (GameObject enemy in GameObject.FindGameObjectsWithTag (tag)) {
					enemy.GetComponent<EnemyMove> ().Hit (100);
					Do ("wait 0.02");
				}
			return this;
		}

		// Take-off and the jump into the next stage, then a few seconds of play.
		public Game Jump ()
		{
			return Do ("press Fire", "wait 9");
		}
	}
}
