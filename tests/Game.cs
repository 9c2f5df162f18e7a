// A game started on the host, driven by the host's commands, as a player would type them.
using System.IO;
using Example;
using UnityEngine;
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

		// What the screen shows now.
		public string Screen ()
		{
			screen.GetStringBuilder ().Clear ();
			host.Screen ();
			return screen.ToString ();
		}

		public static GameObject Find (string name)
		{
			return GameObject.Find (name);
		}

		// From the title through the systems check to the ship ready on the carrier.
		public Game ToReady ()
		{
			return Do ("click Button_Start", "wait 12");
		}

		// Take-off and the jump into the next stage, then a few seconds of play.
		public Game Jump ()
		{
			return Do ("press Fire", "wait 9");
		}
	}
}
