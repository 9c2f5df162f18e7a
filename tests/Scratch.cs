using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class Scratch
	{
		readonly ITestOutputHelper o;
		public Scratch (ITestOutputHelper o) { this.o = o; }

		[Fact]
		public void Explore ()
		{
			Game g = new Game ().ToReady ().Do ("press Fire");
			for (int i = 0; i < 20; i++) {
				g.Do ("wait 0.5");
				GameObject p = Game.Find ("Player"); if (p == null) break;
				o.WriteLine ($"t={Time.time:F1} {Application.loadedLevelName} state={GM.state} pos={p.transform.position} rot={p.transform.rotation.eulerAngles} w={p.GetComponent<Rigidbody>().angularVelocity} v={ShipMove.speed:F1}");
			}
		}
	}
}
