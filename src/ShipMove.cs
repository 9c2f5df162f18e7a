/*
 * Controls the player ship, kept as one instance across scene loads, and holds speed, energy,
 * shield and missile charge in statics other scripts read. Start caches cannons, audio sources and
 * the rigidbody, then NewStage finds the per-scene GM, HUD and cameras. While GM.state is Playing,
 * Update turns input into turn rates and a thrust level clamped to -9..40, recharges shield and
 * missile charge at the cost of energy, and handles Fire: holding fires lasers, and a quick second
 * press enters target mode, whose release launches torpedoes at targets locked through LockOn.
 * FixedUpdate applies the force and torque.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameJolt.API;

public class ShipMove : MonoBehaviour {

	public AudioClip laserSound;
	public AudioClip missileSound;
	public AudioClip throttleSound;
	public AudioClip cautionSound;
	public AudioClip warnSound;
	public GameObject laser;
	public GameObject missile;
	public GameObject debri;
	public GameObject spark;
	public GameObject hyperdrive;
	public bool targetMode;
	public bool isLaunching;
	public int invertY;
	public int missileConsumption;
	public AsyncOperation aso;

	private GameObject gm;
	private GameObject caster;
	private GameObject HUDControl;
	private GameObject debriSpawn;
	private GameObject UICam;
	private GameObject hdEffect;
	private List<GameObject> lockOnList = new List<GameObject>();
	private List<GameObject> lockedOnList = new List<GameObject>();
	private List<GameObject> missileList = new List<GameObject>();
	private Transform _transform;

	private int shot;
	private int launch;
	private int missileCount;
	private float laserWait;
	private float fireCount;
	private float thrust;
	private float ver;
	private float hor;
	private float rot;
	private float debriInterval;
	private float warnInterval;

	private Rigidbody rb;
	private Transform[] lcanon;
	private Transform[] tCanon;
	private AudioSource[] audioSource;
	private Animator sightAnimator;

	public static float speed;
	public static float energy;
	public static float shield;
	public static float maxEnergy;
	public static float maxShield;
	public static float missileCharge;
	//ShipMove存在検知用
	public static bool isPlayerExisting;

	/// <summary>
	/// The static flag keeps only the first ship; any later copy, such as one in a reloaded scene,
	/// destroys itself.
	/// </summary>
	void Awake(){
		if (!isPlayerExisting) {
			DontDestroyOnLoad (gameObject);
			isPlayerExisting = true;
		} else {
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		debriSpawn = GameObject.Find ("DebriSpawn");
		_transform = transform;
		lcanon = new Transform[2];
		lcanon [0] = transform.FindChild ("LaserCanon1");
		lcanon [1] = transform.FindChild ("LaserCanon2");
		tCanon = new Transform[2];
		tCanon [0] = transform.FindChild ("TorpedoCanon1");
		tCanon [1] = transform.FindChild ("TorpedoCanon2");
		rb = GetComponent<Rigidbody>();
		audioSource = GetComponents<AudioSource>();
		invertY = 1;
		maxEnergy = 20000f;
		maxShield = 100f;
		energy = 0;
		shield = 0;
		missileCharge = 0;
		// Sources 0-1 sound the two lasers, 2-3 the two torpedo tubes, 4 the engine, 5 the lock
		// alarm and 6 the missile warning; source 7 starts silent at pitch 0.8 for DepartingSound
		// to shape.
		audioSource[7].volume = 0;
		audioSource[7].pitch = 0.8f;
		audioSource[7].Play();
		NewStage ();
	}


	/// <summary>
	/// Scene objects are looked up again here because the ship outlives each scene; in debugging
	/// mode energy and shield are filled and play starts at once.
	/// </summary>
	public void NewStage () {
		gm = GameObject.Find("GM");
		if (gm.GetComponent<GM> ().stage != 0) {
			gm.GetComponent<GM>().SetCriterion();
		}
		HUDControl = GameObject.Find ("HUDControl");
		sightAnimator = GameObject.Find("OuterSight").GetComponent<Animator>();
		UICam = GameObject.Find ("UICamera");
		if (gm.GetComponent<GM>().debugging) {
			energy = maxEnergy;
			shield = maxShield;
			GM.state = GM.Gamestate.Playing;
		}
		shot = 0;
		thrust = 0;
		missileCount = 0;

	}

	// Update is called once per frame
	void Update () {
		switch (GM.state) {
		case GM.Gamestate.Docked:
			thrust = 0;
			ThrustOn();
			speed = 0;
			break;
		case GM.Gamestate.Playing:
			switch (Cursor.lockState) {
			case CursorLockMode.None:
				// Turn input shrinks as speed grows: full stick gives 0.4 at rest and 0.25 at
				// speed 10.
				ver = Input.GetAxis ("Vertical") / (speed * 0.15f + 2.5f) * invertY;
				hor = Input.GetAxis ("Horizontal") / (speed * 0.15f + 2.5f);
				break;
			case CursorLockMode.Confined:
				if (Cursor.lockState==CursorLockMode.Confined){
					// The mouse offset from screen centre, at most half the screen, is divided by
					// speed*0.2+2, so the edge gives 0.25 at rest.
					ver = (Input.mousePosition.y - Screen.height / 2) / Screen.height / (speed*0.2f+2) * invertY;
					hor = (Input.mousePosition.x - Screen.width / 2) / Screen.width / (speed*0.2f+2);
				}
				break;
			}
			rot = Input.GetAxis ("Rotate") / 5;
			// Each frame the Thrust axis is held moves thrust by 10 before the -9..40 clamp.
			float tmp = Input.GetAxisRaw ("Thrust") * 10;
			if (Mathf.Abs (tmp) > 0) {
				thrust += tmp;
				if (thrust > 40) {
					thrust = 40;
				} else if (thrust < -9) {
					thrust = -9;
				}
				ThrustOn();
			}

			// Shield regains 5 per second for 50 energy per second, so refilling from 0 to 100
			// takes 20 seconds and 1000 energy.
			if (shield < maxShield) {
				shield += Time.deltaTime *5;
				energy -= Time.deltaTime*50;
				if (shield > maxShield) {
					shield = maxShield;
				}
				HUDControl.GetComponent<HUDControl>().Shield();
			}

			// Charge caps at six times missileConsumption, enough for six locks, and gains half of
			// missileConsumption per second for equal energy, so a full charge takes 12 seconds.
			if (missileCharge < missileConsumption * 6) {
				missileCharge += Time.deltaTime *missileConsumption/2;
				energy -= Time.deltaTime*missileConsumption/2;
				if (missileCharge > missileConsumption * 6) {
					missileCharge = missileConsumption * 6;
				}
				HUDControl.GetComponent<HUDControl>().Missile();
			}

			if (Input.GetButton ("ThrustUp")) {
				thrust += Time.deltaTime * 30;
				if (thrust > 40) {
					thrust = 40;
				}
				ThrustOn();
			}
			if (Input.GetButton ("ThrustDown")) {
				thrust -= Time.deltaTime * 30;
				if (thrust < -9) {
					thrust = -9;
				}
				ThrustOn();
			}
			if (Input.GetButtonDown ("Fire")) {
				// laserWait counts time since the last laser shot or target-mode entry, so
				// pressing Fire again within 0.15 seconds of a shot enters target mode, which
				// stops the held button from firing lasers.
				if (laserWait<0.15f && !isLaunching) {
					targetMode = true;
					laserWait = 0;
					sightAnimator.SetBool("targetMode",true);
				} else {
					targetMode = false;
				}
			}
			if (Input.GetButton ("Fire") && !targetMode) {
				Fire ();
			}

			if (Input.GetButtonUp("Fire") && targetMode){
				if (lockOnList.Count != 0 && !isLaunching) {
					StartCoroutine ("LaunchPhoton");
				}
				targetMode = false;
				sightAnimator.SetBool("targetMode",false);
			}
			laserWait += Time.deltaTime;
			energy -= (thrust/5)*Time.deltaTime;
			debriInterval += Time.deltaTime;
			if (Mathf.Abs(speed) > 0.1f && (debriInterval > 0.05f)) {
				debriSpawn.GetComponent<DebriSpawn>().Spawn(speed);
				debriInterval = 0;
			}
			if (missileList.Count > 0) {
				warnInterval += Time.deltaTime;
				// Incoming gives the nearest tracked missile's distance, so the warning sounds
				// every distance/60 seconds: every 10 seconds at 600 units, every second at 60.
				if (warnInterval > Incoming()/60) {
					audioSource[6].Play();
					warnInterval = 0;
				}
			}
			break;
		}
	}

	void FixedUpdate () {
		switch (GM.state) {
		case GM.Gamestate.Playing:
			speed = rb.velocity.magnitude;
			rb.AddForce (_transform.forward * thrust);
			rb.AddRelativeTorque (ver, hor, rot);
			break;
		}
	}

	void Fire () {
			// Lasers fire at most once per 0.07 seconds, alternating cannons and their matching
			// audio sources, each shot costing 1 energy.
			if (laserWait > 0.07f) {
				Instantiate (laser, lcanon[shot].position, _transform.rotation);
				laserWait = 0;
				audioSource[shot].pitch = 1;
				audioSource[shot].Play();
				if (shot==0) {
					shot=1;
				} else {
					shot=0;
					}
					energy-=1f;
				}
	}


	IEnumerator LaunchPhoton () {
		isLaunching = true;
		// Walks the list backwards because LockOff removes each launched target from it; destroyed
		// targets are skipped but still take the 0.2 second gap.
		for (int i = lockOnList.Count - 1; i >= 0; i--) {
			if (lockOnList[i] != null) {
				GameObject torpedo = Instantiate<GameObject> (missile);
				torpedo.transform.rotation = tCanon [launch].transform.rotation;
				torpedo.transform.position = tCanon [launch].transform.position;
				torpedo.GetComponent<PhotonTorpedo>().target = lockOnList[i];
				audioSource[launch+2].pitch = 2;
				audioSource[launch+2].Play();
				if (launch == 0) {
					launch = 1;
				} else {
					launch = 0;
				}
				missileCharge -= 30;
				LockOff(torpedo.GetComponent<PhotonTorpedo>().target);
			}
			yield return new WaitForSeconds (0.2f);
		}
		isLaunching = false;
		lockOnList.Clear ();
	}

	public bool LockOn (GameObject target) {
		bool successed;
		// A lock needs one of six slots and charge for one more lock: with missileConsumption 30
		// and charge 100, three locks pass (90) and a fourth fails (120).
		if (lockOnList.Count < 6 && ((lockOnList.Count + 1) * missileConsumption <= missileCharge)) {
			lockOnList.Add (target);
			successed = true;
		} else {
			successed = false;
		}
		return successed;
	}

	public void LockOff (GameObject target) {
		lockOnList.Remove (target);
		target.GetComponentInChildren<VisibleSensor>().LockOff();
	}

	public void Hit (float hit,bool sparkon){
		shield -= hit;
		HUDControl.GetComponent<HUDControl>().Shield();
		UICam.GetComponent<CameraShake>().ShakeOn ();
		if (sparkon) {
			Instantiate (spark,new Vector3(3000f,2999.9f,3000.15f),Quaternion.identity);
		}
	}

	void ThrustOn () {
		HUDControl.GetComponent<HUDControl>().Thrust(thrust);
		// Engine pitch follows thrust magnitude: 40 gives 4, -9 gives 0.9.
		audioSource[4].pitch = 3*(Mathf.Abs(thrust)/30);
	}


	public void LockedOn (GameObject opp){
		lockedOnList.Add (opp);
		audioSource [5].Play ();
		HUDControl.GetComponent<HUDControl>().LockedOn();
	}
	
	public void LockedOff (GameObject opp){
		lockedOnList.Remove(opp);
		audioSource [5].Stop ();
		// The alarm stops on any release, but the HUD warning clears only when no opponent still
		// holds a lock.
		if (lockedOnList.Count == 0){
			HUDControl.GetComponent<HUDControl>().LockedOff();
		}
	}

	public void MissileOn (GameObject obj){
		missileCount++;
		missileList.Add(obj);
		HUDControl.GetComponent<HUDControl>().MissileOn();
	}
	
	public void MissileOff (GameObject obj){
		missileCount--;
		missileList.Remove(obj);
		if (missileCount == 0){
			HUDControl.GetComponent<HUDControl>().MissileOff();
		}
	}

	public float Incoming () {
		// With no tracked missiles the result is positive infinity; Update calls this only when
		// missileList is non-empty.
		float s = float.PositiveInfinity;
		foreach (GameObject missile in missileList){
			float dis = Vector3.Distance (_transform.position, missile.transform.position);
			if (dis < s){
				s = dis;
			}
		}
		return s;
	}

	public void DepartingSound(int seq) {
		// Step 2 fades sound 7 in at 0.5 per second, step 3 raises its pitch toward 2.5, and step
		// 5 fades it out and, once silent, restores pitch 0.8.
		if (seq == 2 && audioSource[7].volume < 1) {
			audioSource[7].volume += Time.deltaTime * 0.5f; 
		}
		if (seq == 3 && audioSource[7].pitch < 2.5f) {
			audioSource[7].pitch += Time.deltaTime;
		}
		if (seq == 5) {
			if (audioSource[7].volume > 0) {
				audioSource[7].volume -= Time.deltaTime * 0.5f;
			} else {
				audioSource[7].volume = 0;
				audioSource[7].pitch = 0.8f;
			}
		}
	}
}
