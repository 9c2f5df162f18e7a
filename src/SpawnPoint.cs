/*
 * Every interval seconds, while the player is within range and available is at most 10, spawns a
 * random enemyKind prefab here and links it back through EnemyMove.origin. When the HUD's navMode
 * is 1 and this spawn brought available to 1, the HUD picks a new navigation target.
 */
using UnityEngine;
using System.Collections;

public class SpawnPoint : MonoBehaviour {

	public GameObject[] enemyKind;
	private Transform _transform;
	private GameObject player;
	private GameObject HUDControl;
	private int count;
	public int available;
	public int range;
	public int interval;
	private int enkind;

	// Use this for initialization
	void Start () {
		_transform = transform;
		player = GameObject.Find ("Player");
		HUDControl = GameObject.Find ("HUDControl");
		enkind = GetComponent<SpawnPoint> ().enemyKind.Length;
		StartCoroutine ("Spawn");
	}

	IEnumerator Spawn () {
		while(true) {
			if (available <= 10 && Vector3.Distance (_transform.position, player.transform.position) < range) {
				count++;
				available++;
				GameObject spawned = Instantiate (enemyKind [Random.Range (0, enkind)], _transform.position, _transform.rotation);
				// Strips the seven-character "(Clone)" suffix Unity appends, so the name matches
				// its prefab.
				spawned.name = spawned.name.Remove (spawned.name.Length - 7);
				spawned.GetComponent<Rigidbody> ().AddForce (Vector3.forward * 2);
				spawned.GetComponent<EnemyMove> ().origin = gameObject;
				if (HUDControl.GetComponent<HUDControl>().navMode == 1 && available == 1) {
					HUDControl.GetComponent<HUDControl>().NavTarget();
				}
			}
			yield return new WaitForSeconds (interval);
		}
	}
}
