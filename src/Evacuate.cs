/*
 * Plays the escape ending. Evacuation must run first to mark the level cleared and store the
 * fortress. Then the player entering this trigger switches GM.state to Ending and brings the
 * external camera to the front. It also places the player at (0,300,0) pointing up with physics
 * frozen, and sets the fortress's Vessel.wait to 20. While Ending, Update moves and rolls the
 * player, backs the camera away and swings the pivot. Once the camera passes local z -8, the HUD's
 * FortressDestroyed coroutine starts.
 */
using UnityEngine;

public class Evacuate : MonoBehaviour {
	private GameObject player;
	private GameObject mainCamera;
	private GameObject raderCamera;
	private GameObject frameCamera;
	private GameObject uiCamera;
	private GameObject exCamera;
	private GameObject pivot;
	private GameObject fortress;
	private Quaternion fromRot;
	private Quaternion toRot;
	public bool cleared;
	// Use this for initialization
	void Start () {
		cleared=false;
		player = GameObject.Find("Player");
		exCamera=GameObject.Find("ExternalCamera");
		pivot=GameObject.Find ("ExCameraPivot");
		toRot= Quaternion.Euler(20,165,15);
	}
	
	// Update is called once per frame
	void Update () {
		if(GM.state==GM.Gamestate.Ending){
			player.transform.Translate(transform.forward*Time.deltaTime*70);
			player.transform.Rotate(0,0,Time.deltaTime*20);
			exCamera.transform.Translate(transform.forward*Time.deltaTime*-0.5f);
			pivot.transform.localRotation=Quaternion.Slerp (pivot.transform.localRotation,toRot,Time.deltaTime/2);
			if(exCamera.transform.localPosition.z<-8){			
				// FortressDestroyed sets the state to Accomplished before its first wait, so it
				// starts once.
				GameObject.Find("HUDControl").GetComponent<HUDControl>().StartCoroutine("FortressDestroyed");
			}
		}
	}
	
	void OnTriggerEnter(Collider col){
		if(col.tag=="Player" && cleared){
		GM.state=GM.Gamestate.Ending;
		exCamera.GetComponent<Camera>().depth=10;
		player.transform.position=new Vector3 (0,300,0);
		player.transform.rotation= Quaternion.Euler(270,0,0);
		player.GetComponent<Rigidbody>().isKinematic=true;
		fortress.GetComponent<Vessel>().wait=20;
		}
	}
	
	public void Evacuation(GameObject obj){
	cleared=true;
	fortress=obj;
	}
	
}
