/*
 * Steers a homing projectile toward the object named "Player" and keeps that player's ShipMove
 * informed of it. Awake registers it through MissileOn, and each physics step eases all three
 * Euler angles toward the player and resets velocity to 30 along the new forward. After 10
 * seconds, or on its first trigger contact, Disappearing hides it, unregisters it through
 * MissileOff and destroys it 3 seconds later; touching an object tagged "Player" also deals 30
 * damage through Hit.
 */
using UnityEngine;
using System.Collections;

public class PhotonTorpedoEnemy : MonoBehaviour {

	public GameObject target;
	public GameObject explosion;
	private Rigidbody rb;
	private Transform _transform;
	private bool isDisappearing = false;
	private Vector3 launchSpeed;

	//誘導に関するパラメータ
	public float maxRotateSpeed;
	public float minimumRotateTime;
	private float xVelocity;
	private float yVelocity;
	private float zVelocity;

	private float lifeTime;

	void Awake () {
		target = GameObject.Find("Player");
		launchSpeed = new Vector3(0, 0, 0);
		rb = GetComponent<Rigidbody>();
		_transform = transform;
		target.GetComponent<ShipMove>().MissileOn(gameObject);
	}


	void Update(){
		lifeTime += Time.deltaTime;
		if (lifeTime > 10 && !isDisappearing) {
			StartCoroutine("Disappearing");
		}
	}

	void FixedUpdate () {
		if (!isDisappearing) {
			// SmoothDampAngle takes the shorter way round, so a heading of 350 easing toward 10
			// turns 20 degrees, not 340.
			Vector3 targetRot = Quaternion.LookRotation(target.transform.position - _transform.position).eulerAngles;
			Vector3 tmpRot = _transform.rotation.eulerAngles;
			_transform.rotation = Quaternion.Euler(
				Mathf.SmoothDampAngle(tmpRot.x, targetRot.x, ref xVelocity, minimumRotateTime, maxRotateSpeed),
				Mathf.SmoothDampAngle(tmpRot.y, targetRot.y, ref yVelocity, minimumRotateTime, maxRotateSpeed),
				Mathf.SmoothDampAngle(tmpRot.z, targetRot.z, ref zVelocity, minimumRotateTime, maxRotateSpeed)
				);
			rb.velocity = _transform.forward * 30 + launchSpeed;
		}
	}

	void OnTriggerEnter(Collider col){
		Instantiate(explosion,_transform.position,Quaternion.identity);
		rb.velocity = Vector3.zero;
		StartCoroutine("Disappearing");
		if (col.gameObject.tag == "Player") {
			col.gameObject.GetComponentInParent<ShipMove>().Hit(30,true);
		}
	}

	IEnumerator Disappearing () {
		isDisappearing = true;
		GetComponent<SphereCollider>().enabled = false;
		GetComponent<Renderer>().enabled = false;
		(GetComponent("Halo") as Behaviour).enabled = false;
		transform.FindChild("RaderObject").GetComponent<Renderer>().enabled = false;
		target.GetComponent<ShipMove>().MissileOff(gameObject);
		yield return new WaitForSeconds (3);
 		Destroy (gameObject);
	}
}
