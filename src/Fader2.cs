/*
 * Helpers for the second fader: removing every Enemy, ending a failed run by resetting shared
 * flags and going back to Title, and hiding the fader's image.
 */
using UnityEngine;

public class Fader2 : MonoBehaviour {

	// Use this for initialization
	void Start () {


	}

	public void EraseAll(){
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject e in enemies) {
			// Each Enemy must carry a VisibleSensor.
			e.GetComponent<VisibleSensor> ().Destroyed (0,0);
		}
	}

	public void Destroyed(){
		
		GM.state = GM.Gamestate.Failed;
		GM.isAccomplished = false;
		ShipMove.isPlayerExisting = false;
		Destroy (GameObject.Find ("Player"));
		Application.LoadLevel ("Title");

	}

	public void FadeEnd(){
		GetComponent<UnityEngine.UI.Image> ().enabled = false;
	}


}
