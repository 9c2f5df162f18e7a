/*
 * Shows a blinking docking prompt on the HUD while a Player-tagged collider is inside this trigger
 * and clears the front message when it leaves.
 */
using UnityEngine;

public class GuideArea : MonoBehaviour {

	private HUDControl hud;

	// Use this for initialization
	void Start () {
		hud = GameObject.Find ("HUDControl").GetComponent<HUDControl> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Player") {
			Color color = new Color (1.0f, 0.8f, 0, 0.8f);
			hud.FrontMessage (color, "SLOW DOWN ENOUGH AND\n\nPROCEED TO THE DOCKING BAY", true);
		}
	}

	void OnTriggerExit(Collider col){
		if (col.gameObject.tag == "Player") {
			hud.FrontMessageOff ();
		}
	}
}
