/*
 * Runs the player's jump between stages. FadeOut raises the animator's Fade flag and sets the
 * shared game state to HyperSpaceIn. FadeIn sets HyperSpaceOut, which HUDControl's Update turns
 * into Playing on its next frame. It then places and turns the player from per-stage tables
 * indexed by gm.stage, pushes it forward, and lets the booster's pending scene activation go
 * ahead.
 */
using UnityEngine;

public class Fader1 : MonoBehaviour {

	private GameObject player;
	private Animator anim;


	private int[] dx;
	private int[] dy;
	private int[] dz;
	private int[] rx;
	private int[] ry;
	private int[] rz;

	private GM gm;

	private BoosterShip booster;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		player = GameObject.Find ("Player");
		gm = GameObject.Find ("GM").GetComponent<GM> ();

		// Each column is one stage, so gm.stage must stay within 0 to 6, since every table holds
		// seven entries.
		dx = new int[]{0, -200, -300, -600, -1200, -1200, 1500};
		dy = new int[]{0, 0,     0,    0,    -400,  200,   -400};
		dz = new int[]{0, -890,  -890, -1090, -1200, -1000, 700};

		rx = new int[]{0, 0,    10, 0,  -20, 0, -15};
		ry = new int[]{0, 5,    355, 10,   0, 0, -120};
		rz = new int[]{0, 0,   20, 30,   0, 0, 20};
	}

	public void FadeOut(){

		anim.SetBool ("Fade", true);

		GM.state = GM.Gamestate.HyperSpaceIn;

	}

	public void FadeIn(){
		GM.state = GM.Gamestate.HyperSpaceOut;

		anim.SetBool ("Fade", false);

		// The body is kinematic while the transform is written and is released before AddForce, so
		// the forward push acts on a body that physics moves.
		player.GetComponent<Rigidbody> ().isKinematic = true;
		player.transform.position = new Vector3 (dx [gm.stage], dy [gm.stage], dz [gm.stage]);
		player.transform.rotation = Quaternion.Euler(rx[gm.stage], ry[gm.stage], rz[gm.stage]);
		player.GetComponent<Rigidbody> ().isKinematic = false;
		player.GetComponent<Rigidbody> ().AddForce (player.transform.forward * 30000.0f);


		GameObject.Find ("Booster").GetComponent<BoosterShip> ().aso.allowSceneActivation = true;
	

	}

	
}
