/*
 * Drives the cockpit HUD: bars, warnings, messages, the navigation pointer, and the ship-destroyed
 * and fortress-destroyed sequences. Update branches on GM.state. In Playing it redraws speed and
 * energy, reads the nav keys and turns the two pointer arrows toward the chosen target. On
 * HyperSpaceOut it stops the shake, starts the new stage and moves to Playing. Shield, Thrust and
 * Missile are not called from Update, so other scripts must call them. When shield or energy drop
 * below zero in Playing, ShipDestroyed sets Destroyed, which stops those checks from firing again.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class HUDControl : MonoBehaviour {

	private GameObject thrustGrayPositive;
	private GameObject thrustGrayNegative;
	private GameObject speedGray;
	private GameObject energyColor;
	private GameObject shieldColor;
	private GameObject missileGray;
	private GameObject lockedCaution;
	private GameObject incomingWarning;
	private GameObject energyLow;
	private GameObject shieldLow;
	private GameObject fader2;
	private GameObject UICam;


	private GameObject navTarget;
	private GameObject navText;
	private GameObject navName;
	private GameObject player;
	private GameObject nav1;
	private GameObject nav2;
	private GameObject frontText;
	private GameObject navDist;
	private GameObject navIcon;
	private GameObject leftBottomText;
	public GameObject spark;

	/// <summary>
	/// navMode indexes navModeName, navTagName and navCursorColor together; 0 means off and 4 is
	/// the highest.
	/// </summary>
	public int navMode;
	public int navOrder;
	private string[] navModeName;
	private string[] navTagName;

	private bool navActive;
	private bool messageOn;
	private int messageRevised;

	private Color[] navCursorColor;
	/// <summary>
	/// Targets of the current mode, ordered by distance when NavTarget last ran; the order is not
	/// refreshed as things move.
	/// </summary>
	private GameObject[] sorted;


	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Player");

		thrustGrayPositive = GameObject.Find ("ThrustGrayPositive");
		thrustGrayNegative = GameObject.Find ("ThrustGrayNegative");
		speedGray = GameObject.Find ("VelocityGray");
		energyColor =  GameObject.Find ("EnergyColor");
		shieldColor =  GameObject.Find ("ShieldColor");
		missileGray = GameObject.Find ("MissileGray");

		lockedCaution = GameObject.Find ("Panel_LockedCaution");
		incomingWarning = GameObject.Find ("Panel_IncomingWarning");
		energyLow = GameObject.Find ("EnergyLow");
		shieldLow = GameObject.Find ("ShieldLow");

		fader2 = GameObject.Find ("Fader2");
		UICam = GameObject.Find ("UICamera");



		navText = GameObject.Find ("NavTypeText");
		navName = GameObject.Find ("NavNameText");
		nav1 = GameObject.Find ("Nav1");
		nav2 = GameObject.Find ("Nav2");

		frontText = GameObject.Find ("Text_FrontMessage");
		navIcon = GameObject.Find ("NavIcon");

		navDist = GameObject.Find ("NavDistance");

		leftBottomText = GameObject.Find ("LeftBottomText");

		// The warning panels, side text and front message start hidden until something calls for
		// them.
		lockedCaution.SetActive (false);
		incomingWarning.SetActive (false);
		leftBottomText.SetActive(false);

		frontText.SetActive (false);

		navModeName = new string[]{"NAV Off", "Enemy Fighter", "Enemy Ship/Base", "Shield Generator", "Ally Ship/Base"};
		navTagName = new string[]{"Off", "EnemyFighter", "EnemyShip", "ShieldGenerator", "AllyShip"};




		navCursorColor = new Color[5];
		navCursorColor [0] = new Color (1, 1, 1, 0.5f);
		navCursorColor [1] = new Color (1, 0, 0, 0.8f);
		navCursorColor [2] = new Color (1, 0.7f, 0, 0.8f);
		navCursorColor [3] = new Color (1, 0, 1, 0.8f);
		navCursorColor [4] = new Color (0.5f, 1, 0, 0.8f);

		navMode = 0;
		navActive = false;
		nav1.SetActive (false);
		nav2.SetActive (false);
		navDist.SetActive (false);
		navIcon.GetComponent<UnityEngine.UI.Image> ().color = navCursorColor [0];


	}
	
	// Update is called once per frame
	void Update () {

		switch (GM.state) {

		case GM.Gamestate.SystemCheck:
			Speed ();

			break;
		case GM.Gamestate.HyperSpaceIn:
			UICam.GetComponent<CameraShake> ().ShakeOn ();
			break;
		case GM.Gamestate.HyperSpaceOut:
			UICam.GetComponent<CameraShake> ().ShakeOff ();
			// HyperSpaceOut lasts one frame: this branch hides the fader, starts the new stage and
			// moves straight to Playing.
			fader2.GetComponent<UnityEngine.UI.Image> ().enabled = false;
			player.GetComponent<ShipMove> ().NewStage ();
			GM.state = GM.Gamestate.Playing;
			break;
		case GM.Gamestate.Playing:
			Speed ();
			Energy ();

			if (Input.GetKeyDown (KeyCode.N)) {
				// N steps through the modes and wraps from 4 back to 0; each step re-picks the
				// nearest target.
				navMode++;
				if (navMode == 5) {
					navMode = 0;
				}
				NavTarget ();
			}

			// M re-picks the nearest target without changing mode.
			if (Input.GetKeyDown (KeyCode.M)) {
				NavTarget ();
			}

			if (Input.GetKeyDown (KeyCode.Comma)) {
				NavNext (-1);
			}
			if (Input.GetKeyDown (KeyCode.Period)) {
				NavNext (1);
			}


			if (navMode != 0 && navActive) {

				// A destroyed target compares equal to null, so the nearest remaining one is
				// chosen.
				if (navTarget) {

					// The target is taken into the player's local space, so e.y is its yaw and e.x
					// its pitch from the nose, both in 0 to 360.
					Vector3 e = Quaternion.LookRotation (player.transform.InverseTransformPoint (navTarget.transform.position)).eulerAngles;


					// nav2 turns by the negative yaw.
					nav2.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0f, 0f, -e.y);
					float s = e.x;
					float a = 0;
					if (e.x > 180) {
						// Pitch is moved into -180 to 180, for example 350 becomes -10.
						s = e.x - 360;
					}
					// For a positive pitch the arrow is flipped by 180 degrees.
					if (s > 0) {
						a = 180.0f;
					}


					// Angle of the arrow from yaw and pitch. Example: yaw 90 and s -10 give sin
					// ratio 1/-0.174, about -5.76, and atan gives about -80.2 degrees. With s 0
					// the float division gives an infinity and Atan returns ±90.
					float i = ((Mathf.Atan (Mathf.Sin (e.y * Mathf.Deg2Rad) / Mathf.Sin (s * Mathf.Deg2Rad))) * Mathf.Rad2Deg);

					nav1.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0f, 0f, i + a);

					// The distance is cut to a whole number.
					navDist.GetComponent<UnityEngine.UI.Text> ().text = "Dist.\n" + (int)Vector3.Distance (player.transform.position, navTarget.transform.position);

				} else {
					NavTarget ();
				}

			} 

			break;

		case GM.Gamestate.Docked:
			Speed ();

			break;



		}
	}

	public void Speed(){
		// Maps a speed of 0 to 60 onto 2.5 to 96; 30 gives 49.25. Nothing clamps speeds above 60.
		speedGray.GetComponent<RectTransform> ().anchoredPosition = new Vector2(2.5f + 93.5f * (ShipMove.speed / 60f), 0.0f);

	}

	/// <summary>
	/// A positive thrust of 0 to 40 moves the positive bar from 24 to 95. A negative thrust of 0 to
	/// -9 moves the negative bar from -75 to -95, so -4.5 gives -85. The unused bar is put back at
	/// its rest position.
	/// </summary>
	public void Thrust(float thrust){
		if (thrust > 0) {
			thrustGrayPositive.GetComponent<RectTransform> ().anchoredPosition = new Vector2(24 + 71 * (thrust / 40), 0.0f);
			thrustGrayNegative.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-75.0f, 0.0f);

		} else {
			thrustGrayPositive.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (24.0f, 0.0f);
			thrustGrayNegative.GetComponent<RectTransform> ().anchoredPosition = new Vector2(-75 + 20 * (thrust / 9), 0.0f);
		}
	}

	public void Shield(){
		switch(GM.state){
		case GM.Gamestate.SystemCheck:
		case GM.Gamestate.Playing:
			// A full shield fills three quarters of the ring. The green channel follows the shield
			// fraction, so the color goes from (0.5, 1, 0) at full to (0.5, 0, 0) at empty.
			shieldColor.GetComponent<UnityEngine.UI.Image>().fillAmount = 0.75f * ShipMove.shield/ShipMove.maxShield;
			shieldColor.GetComponent<UnityEngine.UI.Image> ().color = new Color(0.5f, ShipMove.shield/ShipMove.maxShield, 0, 0.8f);
			// Below a third the low-shield animation runs; below zero while Playing the ship is
			// lost.
			if (ShipMove.shield < ShipMove.maxShield / 3f) {
				shieldLow.GetComponent<Animator> ().SetBool ("ShieldLow", true);
				if (ShipMove.shield < 0f && GM.state == GM.Gamestate.Playing) {
					ShipDestroyed ();
				}
			} else {
				shieldLow.GetComponent<Animator> ().SetBool ("ShieldLow", false);
			}

			break;
			}

	}

	public void Energy(){
		switch(GM.state){
		case GM.Gamestate.SystemCheck:
		case GM.Gamestate.Playing:
			energyColor.GetComponent<UnityEngine.UI.Image>().fillAmount = 0.75f * ShipMove.energy/ShipMove.maxEnergy;
			energyColor.GetComponent<UnityEngine.UI.Image> ().color = new Color(0.5f, ShipMove.energy/ShipMove.maxEnergy, 0, 0.8f);


			// Below a quarter of max energy, BoosterShipOut is called on every Playing frame for
			// as long as energy stays low.
			if (ShipMove.energy < ShipMove.maxEnergy / 4f) {
				energyLow.GetComponent<Animator> ().SetBool ("EnergyLow", true);
				GameObject.Find ("Booster").GetComponent<BoosterShip> ().BoosterShipOut ();


				if (ShipMove.energy < 0f && GM.state == GM.Gamestate.Playing) {
					ShipDestroyed ();
				}
			} else {
				energyLow.GetComponent<Animator> ().SetBool ("EnergyLow", false);
			}
			break;
		}
	}

	public void Missile(){
		switch (GM.state) {
		case GM.Gamestate.SystemCheck:
		case GM.Gamestate.Playing:
			// A missileCharge of 0 to 180 maps to 0 to 100.
			missileGray.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (100 * (ShipMove.missileCharge / 180), 0.0f);
			break;
		}


	}

	public void NavTarget(){

		navText.GetComponent<UnityEngine.UI.Text> ().color = navCursorColor [navMode];
		navText.GetComponent<UnityEngine.UI.Text> ().text = navModeName [navMode];
		if (navTagName [navMode] == "Off") {
			nav1.SetActive (false);
			nav2.SetActive (false);
			navDist.SetActive (false);
			navName.SetActive (false);
			navActive = false;
			navIcon.GetComponent<UnityEngine.UI.Image> ().color = navCursorColor [0];
			// In off mode navTarget is this object, but the pointer branch of Update only runs
			// when navMode is not 0.
			navTarget = gameObject;
			return;
		} 
		navIcon.GetComponent<UnityEngine.UI.Image> ().color = navCursorColor [navMode];
		var navTargets = GameObject.FindGameObjectsWithTag (navTagName [navMode]);

		if (navTargets.Length == 0) {
			nav1.SetActive (false);
			nav2.SetActive (false);
			navDist.SetActive (false);
			navName.SetActive (false);
			navActive = false;
			navTarget = null;
			return;
		}


		// Each new search restarts the cycle at the nearest target.
		navOrder = 0;

		// Orders the tagged objects by their distance from the player at this moment.
		sorted = 
				(from e in navTargets
				orderby Vector3.Distance(player.transform.position, e.transform.position)
					select e)
					.ToArray();




		navTarget = sorted [0];

		nav1.SetActive (true);
		nav2.SetActive (true);
		navDist.SetActive (true);
		navName.SetActive (true);
		nav1.GetComponentInChildren<UnityEngine.UI.Image>().color = navCursorColor[navMode];
		nav2.GetComponentInChildren<UnityEngine.UI.Image>().color = navCursorColor[navMode];
		navDist.GetComponent<UnityEngine.UI.Text>().color = navCursorColor[navMode];
		navName.GetComponent<UnityEngine.UI.Text>().text = navTarget.name;
		navActive = true;


	}

	/// <summary>
	/// Steps through sorted by i and wraps at both ends; with three targets at order 0, i = -1
	/// gives 2.
	/// </summary>
	public void NavNext(int i){
		if (sorted == null || sorted.Length == 0) {
			return;
		}
		navOrder += i;
		if (navOrder < 0) {
			navOrder = sorted.Length - 1;
		}
		if (navOrder > sorted.Length - 1) {
			navOrder = 0;
		}

		navTarget = sorted [navOrder];
		// Entries destroyed since the search become null, and the displayed name is then left as
		// it was.
		if (navTarget != null) {
			navName.GetComponent<UnityEngine.UI.Text> ().text = navTarget.name;
		}
	}

	public void LockedOn(){
		lockedCaution.SetActive (true);

	}

	public void LockedOff(){
		lockedCaution.SetActive (false);

	}

	public void MissileOn(){
		incomingWarning.SetActive (true);

	}

	public void MissileOff(){
		incomingWarning.SetActive (false);

	}


	/// <summary>
	/// Leaving Playing stops the nav updates and the shield and energy checks, so this runs once
	/// per loss.
	/// </summary>
	public void ShipDestroyed(){
		GM.state = GM.Gamestate.Destroyed;
		StartCoroutine ("Destroying");
	}

	public IEnumerator Destroying(){

		fader2.GetComponent<UnityEngine.UI.Image> ().enabled = true;

		fader2.GetComponent<Animator> ().SetInteger("FadeMode", 2);

		// Thirty shakes and sparks 0.1 seconds apart, about 3 seconds in all.
		for (var i = 0; i < 30; i += 1) {
			UICam.GetComponent<CameraShake> ().ShakeOn ();

			Instantiate (spark, new Vector3 (3000f, 2999.9f, 3000.15f), Quaternion.identity);
			yield return new WaitForSeconds (0.1f);

		}

	}

	public IEnumerator FortressDestroyed(){

		GM.state = GM.Gamestate.Accomplished;


		fader2.GetComponent<UnityEngine.UI.Image> ().enabled = true;

		fader2.GetComponent<Animator> ().SetInteger("FadeMode", 3);

		// The fade runs for 5 seconds before the score is given and the Title scene loads.
		yield return new WaitForSeconds (5);

		GM.isAccomplished = true;
		ShipMove.isPlayerExisting = false;
		GM.score [(int)category.fortress] += 20000;
		GM.numbers [(int)category.fortress]++;

		// Extra points and a count go to the noRefuel slot when the booster never refueled the
		// ship.
		if (!GameObject.Find("Booster").GetComponent<BoosterShip>().isRefueled) {
			GM.numbers [(int)category.noRefuel]++;
			GM.score[(int)category.noRefuel] += 15000;
			Debug.Log("No Refueling Bonus!");
		}

		Destroy (GameObject.Find ("Player"));

		Application.LoadLevel ("Title");

	}

	public IEnumerator LeftBottomText(string str){

		// If a message is already up, each older coroutine takes one from messageRevised and exits
		// without hiding. The newest one hides the text after its own 3 seconds.
		if(messageOn == true){
			
			messageRevised++;


		}else{
			messageOn = true;


		}




		leftBottomText.SetActive (true);
		leftBottomText.GetComponent<UnityEngine.UI.Text>().text = str;

		yield return new WaitForSeconds (3f);

		if (messageRevised > 0) {

			messageRevised--;
			yield break;
		} else {
			leftBottomText.SetActive (false);
			messageOn = false;
			// Only the newest message resets the shared flags.
			messageRevised = 0;
		}



	}

	/// <summary>
	/// The message stays until FrontMessageOff runs or another message replaces it.
	/// </summary>
	public void FrontMessage(Color col, string mes, bool blink){
		frontText.SetActive (true);
		frontText.GetComponent<Animator> ().SetBool ("Blink", blink);
		frontText.GetComponent<UnityEngine.UI.Text> ().color = col;
		frontText.GetComponent<UnityEngine.UI.Text> ().text = mes;
	}

	public void FrontMessageOff(){
		frontText.SetActive (false);
	}











}
