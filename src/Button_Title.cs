/*
 * Handles the title screen buttons, which only act while Title.mode is 1. Start and Continue both
 * set mode to 2 and play this object's sound, and differ only in the GM.cont flag they leave for
 * later code. Sign-in toggles the GameJolt session. Signing out resets GM.contStage to 1, and
 * signing in reads the saved "stage" value into it. Both paths fade the screen out through Fader0
 * and set mode 6.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_Title : MonoBehaviour
{
		AudioSource audiosource;
		GameObject startButton;
		GameObject contButton;
		GameObject fader0;
		GM gm;
		Title title;
		private Animator startAnim;
		private Animator contAnim;
		private float waiting;
		private float i;

		void Start ()
		{
				gm = GameObject.Find ("GM").GetComponent<GM>();
				audiosource = GetComponent<AudioSource> ();
				startButton = GameObject.Find ("Button_Start");
				startButton.GetComponent<Button> ().interactable = true;
				fader0 = GameObject.Find ("Fader0");
				title = GameObject.Find ("Title").GetComponent<Title> ();
		}

		void Update ()
		{
	
		}

		public void PressedStart ()
		{
		if (title.mode == 1) {
						title.mode = 2;
						audiosource.Play ();
						gm.cont = false;// 開始ステージ１
				}
		}

		public void PressedContinue ()
		{
		if (title.mode == 1) {
						Continue ();
				}

		}

		public void PressedSignIn ()
		{
		Debug.Log ("pressed SignIn");
				if (GameJolt.API.Core.MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null) {		
						GameJolt.API.Core.MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser.SignOut ();
						fader0.GetComponent<Image> ().enabled = true;
						fader0.GetComponent<Fader0> ().FadeOut ();
						gm.contStage = 1;
						title.mode = 6;
				} else {
						GameJolt.UI.Manager.Instance.ShowSignIn (success => {
								if (success) {
										Debug.Log (GameJolt.API.Core.MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser.Name);
										// The stored stage arrives in this callback. The fade and
										// the switch to mode 6 below run right after the request
										// is made and do not wait for it. A missing value falls
										// back to stage 1.
										GameJolt.API.DataStore.Get("stage", false, (string value) => {
											if (value != null)
											{
												this.gm.contStage = int.Parse(value); 
												Debug.Log("Data Loaded! value:" + gm.contStage);
											}
											else
											{
												this.gm.contStage = 1;
											}
										});
										fader0.GetComponent<Image> ().enabled = true;
										fader0.GetComponent<Fader0> ().FadeOut ();
										title.mode = 6;
								} else {
										Debug.Log ("The user failed to signed in or closed the window");
								}
						});
				}
		}

		void Continue ()
		{
			title.mode = 2;
			audiosource.Play ();
			gm.cont = true;
		}
}
