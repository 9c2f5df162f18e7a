/*
 * Docks the player when it enters this trigger while the game is Playing and the ship is slower
 * than 3. The state becomes Docked, the HUD reports success and resets navigation, and the
 * player's rigidbody turns kinematic to hold it still.
 */
using UnityEngine;

public class Docking : MonoBehaviour
{
		GameObject HUDControl;

		void Start ()
		{
				HUDControl = GameObject.Find ("HUDControl");
		}

		void OnTriggerEnter (Collider col)
		{
				if (col.tag != "Player")
						return;
				if (GM.state != GM.Gamestate.Playing)
						return;
	
				// A speed of 2.9 docks and 3 does not. A ship that enters too fast gets no second
				// check until it leaves and re-enters.
				if (ShipMove.speed < 3) {
						GM.state = GM.Gamestate.Docked;
			Color col2 = new Color (0.5f, 1f, 0, 0.8f);
			HUDControl.GetComponent<HUDControl> ().FrontMessage (col2, "DOCKING SUCCEEDED", false);
						HUDControl.GetComponent<HUDControl> ().navMode = 0;
						HUDControl.GetComponent<HUDControl> ().NavTarget ();
						GameObject.Find ("Player").GetComponent<Rigidbody> ().isKinematic = true;
				}
		}
}
