using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the "Enemy"-tagged collider of an enemy. It shows the enemy's target sight while the
/// enemy is in the main camera's view, marks the enemy in torpedo range of the player, and counts
/// the enemy's destruction.
/// </summary>
public class VisibleSensor : MonoBehaviour {

	public GameObject sight;
	public float range;
	private GameObject sightObj;
	private EnemyMove enemy;
	private Camera mainCamera;
	private GameObject player;

	// Use this for initialization
	void Start () {
		enemy = GetComponentInParent<EnemyMove> ();
		mainCamera = GameObject.Find ("MainCamera").GetComponent<Camera> ();
		player = GameObject.Find ("Player");
		// Only an EnemyMove can be locked on, since TargetSight reads EnemyMove.
		if (enemy != null) {
			sightObj = Instantiate (sight);
			sightObj.GetComponent<TargetSight> ().target = enemy.gameObject;
			sightObj.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (enemy == null) {
			return;
		}
		Vector3 pos = mainCamera.WorldToScreenPoint (transform.position);
		sightObj.SetActive (pos.z > 0 && pos.x > 0 && pos.x < Screen.width && pos.y > 0 && pos.y < Screen.height);
		enemy.isRange = Vector3.Distance (transform.position, player.transform.position) < range;
	}

	public void Shield (int shield, int maxShield) {
		if (sightObj) {
			sightObj.GetComponent<Image> ().fillAmount = (float)shield / maxShield;
		}
	}

	/// <summary>
	/// Fader2.EraseAll clears the enemies left with (0, 0) as the ship leaves, which counts as no
	/// kill. The enemy's lock on the ship, if it had one, goes with it.
	/// </summary>
	public void Destroyed (int category, int score) {
		if (score > 0) {
			GM.numbers [category]++;
			GM.score [category] += score;
		}
		if (sightObj) {
			Destroy (sightObj);
		}
		GameObject.Find ("Player").GetComponent<ShipMove> ().LockedOff (transform.parent.gameObject);
		Destroy (transform.parent.gameObject);
	}

	public void LockOff () {
		enemy.isLocked = false;
		sightObj.GetComponent<Image> ().color = sight.GetComponent<Image> ().color;
	}
}
