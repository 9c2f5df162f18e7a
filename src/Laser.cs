/*
 * Laser bolt that moves along its facing at 100 units per second plus the player's velocity taken
 * at spawn. On any trigger contact it destroys itself. An Enemy gets a hit flash and a Hit of 3
 * sent up its hierarchy; Sensor and Destructive contacts leave no flash; anything else gets a miss
 * flash.
 */
using UnityEngine;

public class Laser : MonoBehaviour {

	private Rigidbody rb;
	private Transform _transform;

	public GameObject flashVoid;
	public GameObject flashHit;

	private Vector3 launchSpeed;

	private AudioSource audioSource;


	// Use this for initialization
	void Start () {

		rb = GetComponent<Rigidbody> ();
		_transform = transform;
		launchSpeed = GameObject.Find ("Player").GetComponent<Rigidbody> ().velocity;

	}
	
	// Update is called once per frame
	void FixedUpdate () {

		// The velocity is rewritten on every physics step, so drag and bounces never change it.
		rb.velocity = _transform.forward * 100;
		rb.velocity += launchSpeed;

	}



	void OnTriggerEnter(Collider col){


		switch (col.gameObject.tag) {

		case "Enemy":
			
			Instantiate (flashHit, _transform.position, Quaternion.identity);

			col.gameObject.SendMessageUpwards ("Hit", 3);
		
				break;

		case "Sensor":
				break;

		case "Destructive":
				break;



		default:
				Instantiate (flashVoid, _transform.position, Quaternion.identity);

			
				break;
	
			}
		Destroy (gameObject);
		}
	}
