/*
 * Runs the title screen as a mode state machine paced by Fader0 fades. Mode 0 waits for the
 * fade-in and hides the fader image; mode 2 starts a fade-out, mode 3 waits for it, and mode 4
 * resets GM and loads Scene00; modes 5 and 6 wait for a fade and rebuild the screen through
 * TitleActive. TitleActive shows the title panel or, when GM.state is no longer Title, the result
 * panel, saving a newly reached stage for a signed-in user.
 */
using UnityEngine;
using UnityEngine.UI;
using GameJolt.API;
using GameJolt.API.Core;
using GameJolt.API.Objects;
using GameJolt.UI;
using System;

public class Title : MonoBehaviour {

	private GameObject fader0;
	private GameObject panelTitle;
	private GameObject panelResult;
	private GameObject buttonCont;
	private GameObject buttonSignIn;
	private GameObject welcome;
	private GM gm;
	public int mode;

	//Fix the compile error on Web Player platform.
	private static Action<bool> ac;

	// Use this for initialization
	void Start () {
		panelTitle = GameObject.Find ("Panel_Title");
		panelResult = GameObject.Find ("Panel_Result");
		buttonCont = GameObject.Find ("Button_Continue");
		buttonSignIn = GameObject.Find ("Button_SignIn");
		welcome = GameObject.Find ("Welcome");
		fader0 = GameObject.Find ("Fader0");
		gm = GameObject.Find ("GM").GetComponent<GM> ();
		TitleActive ();
	}
	
	// Update is called once per frame
	void Update () {
		// Modes 2, 5 and 6 are set only from outside this class; nothing here assigns them.
		switch (mode) {
		case 0:
			if (fader0.GetComponent<Fader0>().fadeEnd) {
				mode = 1;
				fader0.GetComponent<Image>().enabled = false; 
			}
			break;
		case 1:
			break;
		case 2:
			mode = 3;
			fader0.GetComponent<Image>().enabled = true;
			fader0.GetComponent<Fader0>().FadeOut();
			break;
		case 3:
			if (fader0.GetComponent<Fader0>().fadeEnd) {
				mode = 4;
			}
			break;
		case 4:
			GM.state = GM.Gamestate.SystemCheck;
			GameObject.Find("GM").GetComponent<GM>().ResetGame();
			Application.LoadLevel ("Scene00");
			break;
		case 5:
			if (fader0.GetComponent<Fader0>().fadeEnd) {
				// Returning GM to Title state first makes TitleActive show the title panel instead
				// of the results.
				GM.state = GM.Gamestate.Title;
				TitleActive();
			}
			break;
		case 6:
			if (fader0.GetComponent<Fader0>().fadeEnd) {
				TitleActive();
			}
			break;
		}
	}

	public void TitleActive () {
		fader0.GetComponent<Fader0> ().FadeIn ();
		mode = 0;
		if (GM.state == GM.Gamestate.Title) {
			panelTitle.SetActive (true);
			panelResult.SetActive (false);
			if (MonoSingleton<Manager>.Instance.CurrentUser == null) {
				buttonSignIn.transform.FindChild ("Text").GetComponent<Text> ().text = "SIGN IN";
				welcome.GetComponent<Text> ().text = string.Empty;
			} else {
				buttonSignIn.transform.FindChild ("Text").GetComponent<Text> ().text = "SIGN OUT";
				welcome.GetComponent<Text> ().text = "Welcome, " + MonoSingleton<Manager>.Instance.CurrentUser.Name;
			}
			buttonCont.transform.FindChild ("Text").GetComponent<Text> ().text = "STAGE " + gm.contStage;
			// Continue is offered only to a signed-in user whose saved stage is past the first.
			if (gm.contStage > 1 && MonoSingleton<Manager>.Instance.CurrentUser != null) {
				buttonCont.GetComponent<Button>().interactable = true;
			} else {
				buttonCont.GetComponent<Button>().interactable = false;
			}
		} else {
			panelTitle.SetActive (false);
			panelResult.SetActive (true);
			panelResult.GetComponent<Result>().ResultCalc ();
			// The saved stage only rises: contStage 3 and stage 5 store "5" under "stage", while
			// stage 2 leaves it at 3.
			if (gm.stage > gm.contStage && MonoSingleton<Manager>.Instance.CurrentUser != null) {
				gm.contStage = gm.stage;
				DataStore.Set("stage", gm.contStage.ToString(), false, (bool success) =>
				{
					Debug.Log("Data Saved!");
				});
			}
		}
	}

}
