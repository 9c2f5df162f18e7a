/*
 * Fires a PhotonTorpedoShip at target every interval seconds after a startInterval delay,
 * switching to nextTarget once target is destroyed.
 */
using UnityEngine;

public class TorpedoLauncher : MonoBehaviour {

	public GameObject torpedo;
	public GameObject target;
	public GameObject nextTarget;
	public float startInterval;
	public float interval;
	private float count;
	private bool start;

	// Use this for initialization
	void Start () {
		start = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (target) {
			count += Time.deltaTime;
			// count is not reset when the delay ends, so with startInterval 5 and interval 2 the
			// first shot comes one frame after 5 seconds.
			if (count > interval && !start) {
				GameObject inst = Instantiate<GameObject>(torpedo);
				inst.transform.position = transform.position;
				inst.GetComponent<PhotonTorpedoShip>().target = target;
				count = 0;
			} else if (count > startInterval) {
				start = false;
			}
		} else if (nextTarget) {
			target = nextTarget;
			nextTarget = null;
		}
	}
}
