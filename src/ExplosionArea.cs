/*
 * Damages the player by 0.05 through ShipMove.Hit on every physics step it stays inside this
 * trigger.
 */
using UnityEngine;

public class ExplosionArea : MonoBehaviour {
	private GameObject player;
	// Use this for initialization
	void Start () {
		player=GameObject.Find("Player");
	}
	
	void OnTriggerStay(Collider col){
		if(col.tag=="Player"){
			player.GetComponent<ShipMove>().Hit(0.05f,false);
		}
	}
}
