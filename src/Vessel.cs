using UnityEngine;

/// <summary>
/// The final stage's fortress. It is defeated once no shield generator stands, and then hands
/// itself to the stage's exit; from then on it holds off its final explosion for wait seconds.
/// </summary>
public class Vessel : MonoBehaviour {

	public Evacuate evacuate;
	public GameObject explosion;
	public float wait;
	private bool defeated;

	// Update is called once per frame
	void Update () {
		if (!defeated) {
			if (GameObject.FindGameObjectsWithTag ("ShieldGenerator").Length == 0) {
				defeated = true;
				evacuate.Evacuation (gameObject);
			}
		} else if (wait > 0) {
			wait -= Time.deltaTime;
			if (wait <= 0) {
				GetComponentInChildren<MeshExploder> ().Explode ();
				Instantiate (explosion, transform.position, Quaternion.identity);
			}
		}
	}
}
