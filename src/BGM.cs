/*
 * Sets the level of the second AudioSource on this object from keypad keys, keeping the level and
 * mute flag in the GM object's fields. Start applies the stored level, or silence if muted. Plus
 * and minus step the level by 0.1 and unmute; zero toggles mute. Each change is shown through the
 * HUD's LeftBottomText coroutine.
 */
using UnityEngine;

public class BGM : MonoBehaviour {
	private AudioSource[] audioSource;
	private HUDControl hud;
	private GM gm;

	// Use this for initialization
	void Start () {
		audioSource = GetComponents<AudioSource>();
		hud = GameObject.Find("HUDControl").GetComponent<HUDControl>();
		gm = GameObject.Find("GM").GetComponent<GM>();
		if (gm.mute) {
			audioSource[1].volume = 0;
		} else {
			audioSource[1].volume = gm.masterVolume;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.KeypadPlus)) {	
			// Testing against 0.95 rather than 1.0 stops at the top even with float drift: at 0.9
			// the level steps to about 1.0, then stays there.
			if (gm.masterVolume < 0.95f) {
				gm.masterVolume += 0.1f;
			}
			audioSource[1].volume = gm.masterVolume;
			string display = "BGM Volume " + (int)(gm.masterVolume * 10) + " / 10";
			hud.StartCoroutine("LeftBottomText",display);
			gm.mute = false;
		}
		if (Input.GetKeyDown(KeyCode.KeypadMinus)) {	
			if (gm.masterVolume > 0.05f) {
				gm.masterVolume -= 0.1f;
			}
			audioSource[1].volume = gm.masterVolume;
			string display = "BGM Volume " + (int)(gm.masterVolume * 10) + " / 10";
			hud.StartCoroutine("LeftBottomText",display);
			gm.mute = false;
		}
		if (Input.GetKeyDown(KeyCode.Keypad0)) {	
			if (gm.mute) {
				audioSource[1].volume = gm.masterVolume;
				hud.StartCoroutine("LeftBottomText", "BGM ON");
				gm.mute = false;
			} else {
				audioSource[1].volume = 0;
				hud.StartCoroutine("LeftBottomText", "BGM OFF");
				gm.mute = true;
			}
		}
	}
}
