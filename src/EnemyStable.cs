/*
 * Stationary turrets and missile launchers. Each physics step, Aiming turns TurretBody in yaw and
 * BarrelBody in pitch toward the player and returns the barrel's angle off target. Turrets fire 2
 * second laser bursts when that angle is under 15 degrees within 200 units. Launchers lock on
 * within 15 degrees and 150 units, tell the player's ShipMove, and launch a missile after 3
 * seconds unless the player escapes past 60 degrees or 150 units. Hit lowers the shield, and below
 * zero it explodes the mesh and reports category and score.
 */
using UnityEngine;

public class EnemyStable : MonoBehaviour
{
	private int shield;
	private GameObject gm;
	private GameObject player;
	private Transform _transform;
	private Transform canon;
	private Transform turretBase;
	private Transform barrelBody;
	private Transform turretBody;
	private RaycastHit hit;
	private float angle;
	private float firingCount;
	private float lockingCount;
	private float xVelocity, yVelocity, zVelocity;
	private float laserInterval;
	private float dist;
	private bool isFiring;
	/// <summary>
	/// Index 0 sounds for lasers and index 1 for missiles.
	/// </summary>
	private AudioSource[] audioSource;
	public bool isLocked;
	public bool isRange;
	public bool locked;
	public GameObject explosion;
	public GameObject laser;
	public GameObject missile;
	public int maxShield;
	public int category;
	public int score;
	public float maxRotateSpeed;
	public float minimumRotateTime;
	public float launchTime;
	public EnemyType enemytype;

	public enum EnemyType
	{
		turret,
		launcher,
		destructible
	}
	
	void Start ()
	{
		gm = GameObject.Find("GM");
		player = GameObject.Find("Player");
		shield = maxShield;
		_transform = transform;
		audioSource = GetComponents<AudioSource> ();	
		// Destructible enemies cache no turret parts and do nothing in FixedUpdate, so within this
		// class they only react to Hit.
		switch(enemytype){
		case EnemyType.turret:
		case EnemyType.launcher:
			canon = transform.FindChild ("TurretBase/TurretBody/BarrelBody/Canon");
			turretBase = transform.FindChild ("TurretBase");
			turretBody = transform.FindChild ("TurretBase/TurretBody");
			barrelBody = transform.FindChild ("TurretBase/TurretBody/BarrelBody");
			break;
		}
	}

	void update ()
	{

	}

	void FixedUpdate(){
		
		switch(enemytype){		
				case EnemyType.turret:
						angle = Aiming ();
						dist = Vector3.Distance (_transform.position, player.transform.position);
		
		
						if (angle < 15 && !isFiring) {
								if (dist < 200) {
										isFiring = true;
										laserInterval = 0;
										firingCount = 0;
								}
						} else if (firingCount > 2) {
								// Reached when no new burst starts, so an active burst ends after
								// 2 seconds of firingCount.
								isFiring = false;
						}
		
						if (isFiring) {
								laserInterval += Time.deltaTime;
								firingCount+=Time.deltaTime;
								Fire (barrelBody.rotation);
						}
						break;
		
				case EnemyType.launcher:
						angle = Aiming ();
						dist = Vector3.Distance (_transform.position, player.transform.position);
		
						if (angle < 15 && dist < 150 && !locked) {
								locked = true;
								lockingCount = 0;
								player.GetComponent<ShipMove> ().LockedOn (gameObject);
						}
		
						if (locked) {
								// A lock starts within 15 degrees but is kept out to 60. Losing it
								// sends LockedOff to the player.
								if (angle > 60 || dist > 150) {
										locked = false;
										player.GetComponent<ShipMove> ().LockedOff (gameObject);
								} else {	
										lockingCount += Time.deltaTime;
				
										if (lockingCount > 3) {
												Launch (barrelBody.rotation);
										}
								}
						}
						break;
		}

	}

	public void Hit (int hit)
	{
		shield -= hit;
		GetComponentInChildren<VisibleSensor>().Shield(shield, maxShield);
		// The test is below zero, not at zero. With maxShield 5, the enemy survives 5 damage and
		// is destroyed at 6.
		if (shield < 0) {
			GetComponentInChildren<MeshExploder> ().Explode ();
			Instantiate (explosion, _transform.position, Quaternion.identity);
			GetComponentInChildren<VisibleSensor>().Destroyed(category,score);
			gm.GetComponent<GM>().CheckCriterion(category);
		}
	}

	void Fire (Quaternion quat){
		// laserInterval grows by deltaTime before each call. A shot leaves once it exceeds 0.15
		// seconds, and the interval then restarts.
		if (laserInterval > 0.15) {
			audioSource [0].Play ();//Fire
			Instantiate (laser, canon.position, quat);				
			laserInterval = 0;
		}
	}

	void Launch (Quaternion quat){
		locked = false;
		// Launch drops the lock, so the launcher must re-acquire before the next missile.
		audioSource [1].Play ();//Fire
		player.GetComponent<ShipMove> ().LockedOff (gameObject);
		GameObject mslObj = Instantiate (missile, canon.position, quat);
		mslObj.GetComponent<Rigidbody> ().AddForce (canon.forward * 5);
	}

	float Aiming ()
	{
		Vector3 pos = turretBase.InverseTransformPoint (player.transform.position);
		Vector3 axisVec = Quaternion.LookRotation (pos).eulerAngles;
		Vector3 sourceQuaternion;

		//Horizontal
		sourceQuaternion = turretBody.localRotation.eulerAngles;
		turretBody.localRotation = Quaternion.Euler (
		0,
		Mathf.SmoothDampAngle (sourceQuaternion.y, axisVec.y, ref yVelocity, minimumRotateTime, maxRotateSpeed),
		0);		
		//Vertical
		sourceQuaternion = barrelBody.localRotation.eulerAngles;
		Quaternion nextAngle = Quaternion.Euler (Mathf.SmoothDampAngle (sourceQuaternion.x, axisVec.x, ref xVelocity, minimumRotateTime, maxRotateSpeed), 0, 0);
		// Barrel pitch changes only between 270 and 359 degrees, which is 1 to 90 degrees upward.
		// Outside that range the barrel holds its previous angle.
		if(nextAngle.eulerAngles.x<359)
			if(nextAngle.eulerAngles.x>270)
			barrelBody.localRotation = nextAngle; 

		Vector3 yourVec = player.transform.position - barrelBody.position;
		Vector3 myVec = barrelBody.TransformDirection (Vector3.forward);
		return Vector3.Angle (myVec, yourVec);
	}
}
