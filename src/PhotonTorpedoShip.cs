/*
 * Steers a homing projectile at 300 units per second toward a target set from outside, as
 * TorpedoLauncher does, easing only pitch and yaw and holding roll at 0. It steers only while
 * target exists, so after the target is destroyed it keeps its last velocity until it expires.
 * After 10 seconds or on its first trigger contact, Disappearing hides it and destroys it 3
 * seconds later. Unlike the enemy torpedo it never reports to ShipMove, and a hit on the player
 * costs 90.
 */
using UnityEngine;
using System.Collections;

public class PhotonTorpedoShip : MonoBehaviour {
	
	public GameObject target;
	public GameObject explosion;
	private Rigidbody rb;
	private Transform _transform;
	/// <summary>
	/// Set once Disappearing starts, so Update cannot start the coroutine twice and FixedUpdate
	/// stops overwriting the zeroed velocity.
	/// </summary>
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
		launchSpeed = new Vector3(0, 0, 0);
		rb = GetComponent<Rigidbody>();
		_transform = transform;
	}
	
	
	void Update(){
		lifeTime += Time.deltaTime;
		if (lifeTime > 10 && !isDisappearing) {
			StartCoroutine("Disappearing");
		}
	}
	
	void FixedUpdate () {
		if (!isDisappearing && target) {
			Vector3 targetRot = Quaternion.LookRotation(target.transform.position - _transform.position).eulerAngles;
			Vector3 tmpRot = _transform.rotation.eulerAngles;
			_transform.rotation = Quaternion.Euler(
				Mathf.SmoothDampAngle(tmpRot.x, targetRot.x, ref xVelocity, minimumRotateTime, maxRotateSpeed),
				Mathf.SmoothDampAngle(tmpRot.y, targetRot.y, ref yVelocity, minimumRotateTime, maxRotateSpeed), 
				0);
			rb.velocity = _transform.forward * 300 + launchSpeed;
		}
	}
	
	void OnTriggerEnter(Collider col){
		Instantiate(explosion,_transform.position,Quaternion.identity);
		rb.velocity = Vector3.zero;
		StartCoroutine("Disappearing");
		if (col.gameObject.tag == "Player") {
			col.gameObject.GetComponentInParent<ShipMove>().Hit(90,true);
		}
		// Only a torpedo tagged "EnemyWeapon" drains an ally's shield, and the shield reduced is
		// that of the ally it strikes.
		if (col.gameObject.tag == "AllyShipBody" && tag=="EnemyWeapon"){
			col.gameObject.GetComponentInParent<VesselAlly>().ReduceShield();
		}
	}
	
	IEnumerator Disappearing () {
		isDisappearing = true;
		GetComponent<SphereCollider>().enabled = false;
		GetComponent<Renderer>().enabled = false;
		(GetComponent("Halo") as Behaviour).enabled = false;
		transform.FindChild("RaderObject").GetComponent<Renderer>().enabled = false;
		yield return new WaitForSeconds (3);
		Destroy (gameObject);
	}
}
