/*
 * Clears the accomplished flag and the first four numbers and score entries, shows Fader0 and
 * fades it out, then sets Title's mode to 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_Return : MonoBehaviour {
	
	private GameObject fader0;
	
	// Use this for initialization
	void Start () {
		fader0 = GameObject.Find("Fader0");
	}
	
	public void ReturnPressed(){
		GM.isAccomplished = false;
		for(int ctr = 0; ctr < 4; ctr++){
			GM.numbers[ctr] = 0;
			GM.score[ctr] = 0;
		}
		fader0.GetComponent<Image>().enabled = true;
		fader0.GetComponent<Fader0>().FadeOut();
		GameObject.Find("Title").GetComponent<Title>().mode = 5;
	}
}
