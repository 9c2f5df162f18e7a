/*
 * Handles keys that apply only in Playing. F11 unlocks the cursor and F12 locks it for mouse
 * steering. F13 flips the ship's vertical control. Each switch shows a short note through
 * HUDControl. The Pause button toggles the time scale.
 */
using UnityEngine;

public class MouseCursor : MonoBehaviour {


	private GameObject player;
	private GameObject HUDControl;
	bool pause;


		

	// Use this for initialization
	void Start () {

		Cursor.lockState = CursorLockMode.None;
		player = GameObject.Find ("Player");
		HUDControl = GameObject.Find ("HUDControl");

		pause = false;
	}
	
	// Update is called once per frame
	void Update () {
		switch(GM.state){

		case GM.Gamestate.Playing:
			if(Input.GetKeyDown(KeyCode.F11)){
				Cursor.lockState = CursorLockMode.None;
				HUDControl.GetComponent<HUDControl>().StartCoroutine("LeftBottomText", "Keyboard / Gamepad Mode");
			}
	
			if(Input.GetKeyDown(KeyCode.F12)){
				Cursor.lockState = CursorLockMode.Locked;
				HUDControl.GetComponent<HUDControl>().StartCoroutine("LeftBottomText", "Mouse Mode");
			}
	
			if(Input.GetKeyDown(KeyCode.F13)){
				HUDControl.GetComponent<HUDControl>().StartCoroutine("LeftBottomText", "Inverted Vertical Control");
				// Multiplying by -1 flips the sign each time, so pressing F13 twice restores the
				// original direction.
				player.GetComponent<ShipMove>().invertY *= -1;
			}
	

			// A time scale of 0 stops FixedUpdate and scaled waits; the toggle is only read while
			// the state is Playing.
			if (Input.GetButtonDown ("Pause")) {
				if (pause == true) {
					Time.timeScale = 1;
					pause = false;
				} else {
					Time.timeScale = 0;
					pause = true;
				}
			}
			break;
		}
		}
}
