/*
 * Turns mouse movement into turning torque on the Player each frame; the vertical movement pitches
 * and the horizontal movement yaws.
 */
using UnityEngine;

public class MouseControl : MonoBehaviour {



	private Vector2 startPos;
	private Vector2 mousePosition;
	public GameObject mainCamera;
	private float moveX;
	private float moveY;
	private float wheel;
	private float speed;
	private GameObject player;
	private bool move;


	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Player");
		startPos = Input.mousePosition;
	}
	
	// Update is called once per frame
	void Update () {

		moveX = 0;
		moveY = 0;

		// The change since the last frame is divided by speed + 10, so a faster ship turns less;
		// 20 pixels at speed 30 gives 0.5.
		moveX = (Input.mousePosition.x - startPos.x) / (ShipMove.speed + 10f);
		moveY = (Input.mousePosition.y - startPos.y) / (ShipMove.speed + 10f);
		startPos = Input.mousePosition;

		Debug.Log ("x:" + moveX + " y:" + moveY);
		player.GetComponent<Rigidbody> ().AddRelativeTorque (-moveY, moveX, 0);



	}
}
