/*
 * Keeps a marker on its target's screen position and locks that target while the player is in
 * target mode. Locking needs the target in the middle third of the screen on both axes, in front
 * of the camera, flagged isRange and accepted by ShipMove.LockOn; success marks it locked and
 * tints the marker red.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetSight : MonoBehaviour {

	private Camera mainCamera;
	public GameObject target;
	private GameObject player;
	private Transform _transform;

	// Use this for initialization
	void Start () {
		mainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		player = GameObject.Find("Player");
		_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		_transform.position = mainCamera.WorldToScreenPoint(target.transform.position);
		if (player.GetComponent<ShipMove>().targetMode && !target.GetComponent<EnemyMove>().isLocked){
			// Integer division sets the bounds: on a 1000-pixel width the middle band runs from
			// 333 to 666.
			if (_transform.position.x < Screen.width/3*2){
				if (_transform.position.x > Screen.width/3){
					if (_transform.position.y < Screen.height/3*2){
						if (_transform.position.y > Screen.height/3){
							if (_transform.position.z > 0){
								if (target.GetComponent<EnemyMove>().isRange){
									if (player.GetComponent<ShipMove>().LockOn(target)){
										target.GetComponent<EnemyMove>().isLocked = true;
										GetComponent<Image>().color = new Color(1,0,0,0.8f);
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
