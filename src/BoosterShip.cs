/*
 * Runs the booster ship's dock, refuel and launch sequence as a step counter, seq, read inside a
 * switch on GM.state. In SystemCheck or HyperSpaceIn, Update refills the player's shield, missile
 * charge and energy, opens the gate, then waits for Fire. FixedUpdate then thrusts the player
 * until it passes speed 60. After that, an accomplished stage starts the hyperdrive fade and scene
 * preload; otherwise play resumes. In Playing the ship flies off and hides until BoosterShipOut
 * brings it back. Docked pulls the player in for 10 seconds, then returns to SystemCheck.
 */
using UnityEngine;
using System.Collections;

public class BoosterShip : MonoBehaviour {
	public bool gateOpened;
	public AsyncOperation aso;
	public GameObject hyperdrive;
	public GameObject hyperdriveFX;
	private Transform player;
	private Quaternion lookRot;
	private GameObject hudcontrol;
	private GameObject fader1;
	private GameObject fader2;
	private GameObject uicamera;
	private GameObject body;
	private GameObject engineFX;
	/// <summary>
	/// Shared timer for several steps; each step that uses it resets it to 0 when moving on.
	/// </summary>
	private float checkCount;
	private float takingOff;
	/// <summary>
	/// Steps 8 and 10 have no handler: 8 waits for BoosterShipOut to set 9, and Docked resets it to
	/// 0.
	/// </summary>
	private int seq;
	public bool isRefueled;
	private AudioSource[] bgm;
	private Vector3 defaultPosition;
	private GM gm;

	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player").transform;
		hudcontrol = GameObject.Find("HUDControl");
		fader1 = GameObject.Find("Fader1");
		fader2 = GameObject.Find("Fader2");
		uicamera = GameObject.Find ("UICamera");
		body = GameObject.Find("BoosterShip");
		engineFX = GameObject.Find("BSEngineEffect");
		bgm = GameObject.Find("BGM").GetComponents<AudioSource>();
		engineFX.SetActive(false);
		isRefueled = false;
		defaultPosition = transform.position;
		gm = GameObject.Find("GM").GetComponent<GM>();
		// Past stage 0 the body starts hidden unless debugging; BoosterShipOut is what shows it
		// again.
		if (gm.stage != 0 && !gm.debugging) {
			body.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		switch (GM.state) {
		case GM.Gamestate.SystemCheck:
		case GM.Gamestate.HyperSpaceIn:
			//Get Ready
			if(seq == 0){
				seq = 1;
				Color color = new Color(1f, 0.8f, 0f, 0.8f);
				hudcontrol.GetComponent<HUDControl>().FrontMessage(color,"CHECKING SYSTEMS", true);
			}
			//Systems Green
			if(seq == 1){
				
				//Recover Energy
				if(ShipMove.shield < ShipMove.maxShield){
					// Refill rates are shield 20/s, missile charge 30/s up to 180, and energy
					// 3000/s; missile charge from 0 takes 6 seconds.
					ShipMove.shield += Time.deltaTime * 20;
					if(ShipMove.shield > ShipMove.maxShield){
						ShipMove.shield = ShipMove.maxShield;
					}
					hudcontrol.GetComponent<HUDControl>().Shield();
				}
				if(ShipMove.missileCharge < 180){
					ShipMove.missileCharge += Time.deltaTime * 30;
					if(ShipMove.missileCharge > 180){
						ShipMove.missileCharge = 180;
					}
					hudcontrol.GetComponent<HUDControl>().Missile();
				}
				if(ShipMove.energy < ShipMove.maxEnergy){
					ShipMove.energy += Time.deltaTime * 3000;
				}
				if(ShipMove.energy >= ShipMove.maxEnergy){
					ShipMove.energy = ShipMove.maxEnergy;
					// The gate opens and seq reaches 2 once energy is at its maximum, also when
					// it was full on docking.
					GateOpen(true);
					Color color = new Color(0.5f, 1f, 0f, 0.8f);
					hudcontrol.GetComponent<HUDControl>().FrontMessage(color,"ALL  SYSTEMS  GREEN\n\n", false);
					//Clear or not?
					if(gm.stageAccomplished){
						// This only preloads the next scene; the coroutine disables activation.
						StartCoroutine("LoadNextScene");
					}
					seq = 2;
				}
				hudcontrol.GetComponent<HUDControl>().Energy();
			}
			if(seq == 2){
				player.GetComponent<ShipMove>().DepartingSound(seq);
				//Take Off
				if(gateOpened == true){
					Color color = new Color(0.5f, 1f, 0f, 0.8f);
					hudcontrol.GetComponent<HUDControl>().FrontMessage(color,"ALL  SYSTEMS  GREEN\n\nREADY  FOR  TAKE-OFF", false);
					if(Input.GetButtonDown("Fire")){
						hudcontrol.GetComponent<HUDControl>().FrontMessageOff();
						seq = 3;
						takingOff = 0;
						// The body is made non-kinematic so the forces added in FixedUpdate can
						// move it.
						player.GetComponent<Rigidbody>().isKinematic = false;
					}
				}
			}
			if(seq == 4){
				player.gameObject.GetComponent<Rigidbody>().AddForce(player.forward * 20000);
				fader1.GetComponent<Fader1>().FadeOut();
				fader2.GetComponent<Animator>().SetInteger("FadeMode", 1);
				GameObject temp = Instantiate(hyperdrive, hyperdrive.transform.position, hyperdrive.transform.rotation);
				// The hyperdrive effect is placed 200 units along z from the UI camera.
				temp.transform.position = new Vector3(uicamera.transform.position.x, uicamera.transform.position.y, uicamera.transform.position.z + 200);
				seq = 5;
			}
			if(seq == 5){
				checkCount += Time.deltaTime;
				player.GetComponent<ShipMove>().DepartingSound(seq);
				if(checkCount > 3f){
					seq = 6;
					checkCount = 0;
					// On an accomplished stage the state stays unchanged at seq 6, which no branch
					// of this state handles, so the sequence stops here.
					if (!gm.stageAccomplished) {
						GM.state = GM.Gamestate.Playing;
					} else {
						hudcontrol.GetComponent<HUDControl>().FrontMessageOff();
					}
				}
			}
			break;
		case GM.Gamestate.Playing:
			if(seq == 6){
				checkCount += Time.deltaTime;
				if(checkCount > 10f){
					seq = 7;
					checkCount = 0;
					engineFX.SetActive(true);
				}
			}
			if(seq == 7){
				// checkCount grows 5 per second and is also the per-frame step, so the ship speeds
				// up and leaves after 4 seconds (20 / 5).
				checkCount += Time.deltaTime * 5f;
				transform.Translate(Vector3.forward * checkCount);
				if(checkCount > 20){
					Instantiate(hyperdriveFX, transform.position, Quaternion.identity);
					seq = 8;
					checkCount = 0;
					body.SetActive(false);
				}
			}
			if(seq == 9){
				checkCount += Time.deltaTime * 2.5f;
				// Each frame moves 10 − checkCount units, slowing to zero over 4 seconds (10 /
				// 2.5).
				transform.Translate(Vector3.forward * (10 - checkCount));
				if(checkCount > 10f){
					seq = 10;
					checkCount = 0;
				}
			}
			break;
		case GM.Gamestate.Docked:
			checkCount += Time.deltaTime;
			// Slerp by deltaTime × 0.5 eases the player toward the ship; after 10 seconds the
			// rotation is snapped exactly.
			player.rotation = Quaternion.Slerp (player.rotation, transform.rotation, Time.deltaTime*0.5f);
			player.position = Vector3.Slerp (player.position, transform.position, Time.deltaTime*0.5f);
			if(gm.stageAccomplished && bgm[1].volume > 0){
				bgm[1].volume -= Time.deltaTime * 0.1f;
			}
			if(checkCount > 10f){
				hudcontrol.GetComponent<HUDControl>().FrontMessageOff();
				player.rotation = transform.rotation;
				checkCount = 0;
				seq = 0;
				//clear bonus
				if(gm.stageAccomplished && !isRefueled){
					GM.numbers[(int)category.noRefuel]++;
					GM.score[(int)category.noRefuel] += 3000 * gm.stage;
					Debug.Log("No Refueling Bonus!");
				} else {
					isRefueled = true;
				}
				GM.state = GM.Gamestate.SystemCheck;
			}
			break;
		}
	}
	void FixedUpdate () {
		switch (GM.state) {
		case GM.Gamestate.SystemCheck:
		case GM.Gamestate.HyperSpaceIn:
			Rigidbody rb = player.GetComponent<Rigidbody>();
			//Calculate velocity manually
			ShipMove.speed = rb.velocity.magnitude;
			if(seq == 3){
				// takingOff rises 15 per second, so the forward force grows linearly until speed
				// passes 60.
				takingOff += Time.deltaTime * 15;
				rb.AddForce(player.forward * takingOff);
				player.GetComponent<ShipMove>().DepartingSound(seq);
				//Shows Message
				if(ShipMove.speed > 40f && gm.stageAccomplished){
					Color color = new Color(1f, 0.8f, 0f, 0.8f);
					hudcontrol.GetComponent<HUDControl>().FrontMessage(color,"JUMPING  INTO  HYPERSPACE", true);
				}
				if(ShipMove.speed > 60){
					GateOpen(false);	
					gateOpened = false;
					checkCount = 0;
					// Only a cleared stage goes through seq 4's hyperdrive effect; otherwise it
					// skips straight to the 3-second wait in seq 5.
					if(gm.stageAccomplished){
						seq = 4;
					} else {
						seq = 5;
					}
				}
			}
			break;
		}
	}
	
	IEnumerator LoadNextScene(){
		// When continuing from stage 0, stage is set one below contStage so the increment lands on
		// it; contStage 3 loads "Scene03".
		if(gm.stage == 0 && gm.cont)gm.stage = gm.contStage - 1;
		gm.stage++;
		aso = Application.LoadLevelAsync("Scene0" + gm.stage);
		aso.allowSceneActivation = false;
		// With activation disabled, loading pauses at 0.9 progress, so this loop ends once the
		// scene is ready.
		while(aso.progress < 0.9f){
			yield return new WaitForEndOfFrame();
		}
	}
	
	
	public void GateOpen(bool open){
		GetComponent<Animator>().SetBool("GateOpen",open);
	}
	
	public void RearGateOpen(bool open){
		GetComponent<Animator>().SetBool("RearGateOpen",open);
	}
	
	public void Opened(){
		gateOpened = true;
	}
	
	public void Closed(){
		gateOpened = false;
	}
	
	public void BoosterShipOut(){
		// The ship returns only while hidden during play, and only on a cleared stage or before
		// any refuel; seq 9 makes it fly in.
		if(gm.stageAccomplished || !isRefueled) {
			if(!body.activeInHierarchy && GM.state == GM.Gamestate.Playing){
				seq = 9;
				body.SetActive(true);
				engineFX.SetActive(false);
				transform.position = defaultPosition;
				Instantiate(hyperdriveFX, transform.position, Quaternion.identity);
			}
		}
	}
}
