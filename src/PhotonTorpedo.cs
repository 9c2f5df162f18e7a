/*
 * Homing torpedo. Each physics step it turns toward its target with smoothed angles and moves at
 * 30 units per second plus the player's velocity captured at launch. The first trigger contact
 * spawns an explosion, sends Hit 15 to an Enemy, stops steering, and starts a 2-second hidden wait
 * before removal. Without a hit it is destroyed after 10 seconds.
 */
using UnityEngine;
using System.Collections;

public class PhotonTorpedo : MonoBehaviour {

	public GameObject target;
	public GameObject explosion;
	private Rigidbody rb;
	private Transform _transform;
	private bool hit;
	public float maxRotateSpeed;
	public float minimumRotateTime;
	private Vector3 launchSpeed;
	private float xVelocity;
	private float yVelocity;
	private float zVelocity;




	// Use this for initialization
	void Start () {
		launchSpeed = GameObject.Find ("Player").GetComponent<Rigidbody> ().velocity;
		rb = GetComponent<Rigidbody> ();
		_transform = transform;

		// Lifetime timer; a hit starts a second, shorter timer, and whichever ends first destroys
		// the object.
		StartCoroutine ("SelfDestroy", 10);
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		if (!hit) {
			
			if (target != null) {

				Vector3 _angle = Quaternion.LookRotation (target.transform.position - _transform.position).eulerAngles;
				Vector3 _rotation = _transform.rotation.eulerAngles;

				// Each Euler axis moves toward the aim angle, with minimumRotateTime as the
				// smoothing time and maxRotateSpeed as the limit on turn rate; the velocity fields
				// carry each axis's state between steps.
				_transform.rotation = Quaternion.Euler (
					Mathf.SmoothDampAngle(_rotation.x, _angle.x, ref xVelocity, minimumRotateTime, maxRotateSpeed),
					Mathf.SmoothDampAngle(_rotation.y, _angle.y, ref yVelocity, minimumRotateTime, maxRotateSpeed),
					Mathf.SmoothDampAngle(_rotation.z, _angle.z, ref zVelocity, minimumRotateTime, maxRotateSpeed)
				);





			}
		
			// Without a target the torpedo flies straight along its current facing.
			rb.velocity = _transform.forward * 30;
			rb.velocity += launchSpeed;
		}
	}

	void OnTriggerEnter(Collider col){

		StartCoroutine ("SelfDestroy", 2);
		Instantiate (explosion, _transform.position, Quaternion.identity);
		hit = true;

		if (col.gameObject.tag == "Enemy") {
			col.gameObject.SendMessageUpwards("Hit", 15);
		}



	}

	IEnumerator SelfDestroy(float wait){

		// A wait of 2 marks the hit path: the torpedo stops, its collider and renderer are
		// switched off, and no further triggers fire.
		if (wait == 2) {
			rb.velocity = Vector3.zero;

			GetComponent<SphereCollider> ().enabled = false;
			GetComponent<Renderer> ().enabled = false;
		}
		yield return new WaitForSeconds (wait);
		Destroy (gameObject);
	}



	


}
