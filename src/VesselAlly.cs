using UnityEngine;

/// <summary>
/// An ally ship or base: each enemy ship torpedo that strikes it takes one from its shield, and
/// with none left it explodes and is lost.
/// </summary>
public class VesselAlly : MonoBehaviour {

	public int shield;
	public GameObject explosion;

	public void ReduceShield () {
		shield--;
		if (shield == 0) {
			Instantiate (explosion, transform.position, Quaternion.identity);
			Destroy (gameObject);
		}
	}
}
