/*
 * Flies an enemy laser straight ahead at 100 units per second and destroys it on its first trigger
 * contact that is not a Sensor. A hit on the player spawns flashHit and calls ShipMove.Hit(4,
 * true). Anything else spawns flashVoid.
 */
using UnityEngine;

public class EnemyLaser : MonoBehaviour
{
		private Rigidbody rb;
		private Transform _transform;
		private AudioSource audioSource;
		public GameObject flashVoid;
		public GameObject flashHit;

		void Start ()
		{
				rb = GetComponent<Rigidbody> ();
				_transform = transform;
		}

		void FixedUpdate ()
		{
				rb.velocity = _transform.forward * 100;
		}

		void OnTriggerEnter (Collider col)
		{
				if (col.gameObject.tag == "Sensor") 
						return;

				if (col.gameObject.tag != "Player") {
						Instantiate (flashVoid, transform.position, Quaternion.identity);
				} else {
						Instantiate (flashHit, transform.position, Quaternion.identity);
						col.gameObject.GetComponentInParent<ShipMove>().Hit (4, true);
				}
				Destroy (gameObject);
		}
}
