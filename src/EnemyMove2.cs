/*
 * A movement-only fighter. FixedUpdate pushes it forward by force each physics step. Update steers
 * it through three modes: it heads for the player, probes for a clear direction when something
 * blocks the way, then turns toward that direction for two seconds.
 */
using UnityEngine;

public class EnemyMove2 : MonoBehaviour {
	private int searchStepMax;
	private int searchStep;
	private int searchRoop;
	private int mag;
	private GameObject player;
	private GameObject caster;
	private Transform _transform;
	private Transform casterTransform;
	private Transform canon;
	private RaycastHit hit;
	private float searchRad;
	private float avoidCounter;
	private float xVelocity,yVelocity,zVelocity;
	private Quaternion searchDirection;
	private Quaternion avoidDirection;
	private Rigidbody rb;
	public int mode;
	public float maxRotateSpeed;
	public float minimumRotateTime;
	public float force;

	void Start () {
		player = GameObject.Find ("Player");
		rb = GetComponent<Rigidbody> ();
		_transform = transform;
		mode = 0;
		casterTransform = transform.FindChild ("Raycaster");
		searchStepMax = 4;
		// 360 / 4 is integer division, giving 90 degree steps around the heading.
		searchRad = 360 / searchStepMax * Mathf.Deg2Rad;
		mag = 3;
	}

	void FixedUpdate(){
		rb.AddForce (_transform.forward * force);
	}

	void Update () {
		switch(mode){

		case 0:
//approaching player
			if (Physics.SphereCast (casterTransform.position, 1f, _transform.forward,out hit, 20)) {
				// Anything other than the player or a laser within 20 units of the radius 1 sphere
				// cast starts the search at ring 1.
				if (hit.collider.tag != "Player" && hit.collider.tag != "Laser") {
					mode=1;
					searchStep=0;
					searchRoop=1;
				}
			} else {
				Vector3 targetQuaternion = Quaternion.LookRotation (player.transform.position - _transform.position).eulerAngles;
				Vector3 sourceQuaternion = _transform.rotation.eulerAngles;

				// Roll is forced to 0 here, while pitch and yaw are smoothed toward the player.
				_transform.rotation = Quaternion.Euler (
				Mathf.SmoothDampAngle (sourceQuaternion.x, targetQuaternion.x, ref xVelocity, minimumRotateTime, maxRotateSpeed),
				Mathf.SmoothDampAngle (sourceQuaternion.y, targetQuaternion.y, ref yVelocity, minimumRotateTime, maxRotateSpeed),
				0);
			}
			break;

		case 1:
//searching for alternate targets
			float sourceZ = _transform.rotation.eulerAngles.z;
			// Ring 1 probes offsets of (0,3), (3,0), (0,-3) and (-3,0) degrees. Each fully blocked
			// ring grows them by 3.
			searchDirection = Quaternion.Euler (Mathf.Sin (searchRad * searchStep) * searchRoop*mag, Mathf.Cos (searchRad * searchStep) * searchRoop*mag, sourceZ);

			if (Physics.Raycast (casterTransform.position, searchDirection*_transform.forward, out hit, 40)) {
					searchStep++;
					if (searchStep == searchStepMax) {
						searchStep = 0;
						searchRoop++;
					}
			} else {
				// The first unblocked step sets an absolute avoid rotation at 30 degrees in the
				// same pattern, keeping the current roll.
				avoidDirection= Quaternion.Euler (Mathf.Sin (searchRad * searchStep) * 30, Mathf.Cos (searchRad * searchStep) * 30, sourceZ);
				mode=2;
				avoidCounter=0;
			}

			break;

		case 2:
//searching and move continues for a while
			avoidCounter+=Time.deltaTime;

			// Turning continues only while the way ahead is still blocked. After two seconds mode
			// 0 resumes regardless.
			if (Physics.SphereCast (casterTransform.position, 2, _transform.forward, out hit, 40)) {
			_transform.rotation = Quaternion.Slerp (_transform.rotation, avoidDirection, Time.deltaTime);
			}

			if (avoidCounter > 2) {
			mode=0;
			}

			break;

		}

	}

}
