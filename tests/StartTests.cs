/*
 * Reloading a scene must keep the first ship and GM: one Player with energy still at 20000 after
 * Scene00 reloads, and one GM keeping GM.numbers after Title reloads.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void ReloadedSceneCopiesOfGMAndShipDestroyThemselvesBeforeStart ()
		{
			Game g = new Game ().ToReady ();
			Assert.Equal (20000f, ShipMove.energy);
			Application.LoadLevel ("Scene00");
			g.Do ("wait 0.04");
			Assert.Single (GameObject.FindGameObjectsWithTag ("Player"));
			Assert.Equal (20000f, ShipMove.energy);

			GM.numbers [0] = 7;
			Application.LoadLevel ("Title");
			g.Do ("wait 0.04");
			Assert.Equal (7, GM.numbers [0]);
			Assert.Single (Engine.Find<GM> ());
		}
	}
}
