/*
 * Runs each enemy's behaviour in FixedUpdate according to enemytype. Fighters thrust forward and
 * steer toward the player through a three-mode obstacle avoider. They fire laser bursts when the
 * player is inside a 15 degree cone within 50 units, and sometimes lock on and launch a missile
 * instead. Turrets and launchers turn a body and barrel toward the player through Aiming, then
 * fire bursts or lock and launch. Locks are reported to the player's ShipMove, and Hit drains the
 * shield and triggers destruction, scoring and the GM criterion check.
 */
using UnityEngine;

public class EnemyMove : MonoBehaviour
{
		private int shield;
		private int searchStepMax;
		private int searchStep;
		private int searchRoop;
		private int mag;
		private GameObject gm;
		private GameObject player;
		private GameObject caster;
		private Transform _transform;
		private Transform casterTransform;
		private Transform canon;
		private Transform turretBase;
		private Transform barrelBody;
		private Transform turretBody;
		private RaycastHit hit;
		private float searchRad;
		private float avoidCounter;
		private float angle;
		private float firingCount;
		private float lockingCount;
		private float xVelocity, yVelocity, zVelocity;
		private float laserInterval;
		private float dist;
		private Quaternion searchDirection;
		private Quaternion avoidDirection;
		private Rigidbody rb;
		private bool isFiring;
		/// <summary>
		/// Index 0 plays for lasers and index 1 for missiles, so enemies that fire and launch need
		/// both sources.
		/// </summary>
		private AudioSource[] audioSource;
		public bool isLocked;
		public bool isRange;
		public bool locked;
		public GameObject explosion;
		public GameObject laser;
		public GameObject missile;
		public GameObject origin;
		public int force;
		/// <summary>
		/// Fighter steering state. 0 heads for the player, 1 probes for a clear direction, and 2
		/// turns toward that direction for two seconds.
		/// </summary>
		public int mode;
		public int maxShield;
		public int category;
		public int score;
		public float maxRotateSpeed;
		public float minimumRotateTime;
		public float launchTime;
		public EnemyType enemytype = EnemyType.fighter;

		public enum EnemyType
		{
				fighter,
				turret,
				launcher,
				destructible
		}
	
		void Start ()
		{
				gm = GameObject.Find ("GM");
				player = GameObject.Find ("Player");
				shield = maxShield;
				rb = GetComponent<Rigidbody> ();
				_transform = transform;
				audioSource = GetComponents<AudioSource> ();	
				switch (enemytype) {
				case EnemyType.fighter:
						mode = 0;
						casterTransform = transform.FindChild ("Raycaster");
						searchStepMax = 4;
						// 360 / 4 is integer division giving 90, so each search step moves the
						// probe a quarter turn around the heading.
						searchRad = 360 / searchStepMax * Mathf.Deg2Rad;
						mag = 3;
						canon = transform.FindChild ("LaserCanon");
						break;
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

		void FixedUpdate ()
		{
				switch (enemytype) {
				case EnemyType.fighter:
				rb.AddForce (_transform.forward * force);
						Vector3 myVec = transform.TransformDirection (Vector3.forward);
						Vector3 yourVec = player.transform.position - _transform.position;
						angle = Vector3.Angle (myVec, yourVec);
						dist = Vector3.Distance (_transform.position, player.transform.position);

						// A burst or lock can only start while not firing. With the player inside
						// 50 units, each physics step draws a random number: 80% of the time it
						// starts a burst, and otherwise it starts a lock if none is held.
						if (angle < 15 && !isFiring) {
								if (dist < 50) {
										if (Random.value < 0.8) {		
										isFiring = true;
										laserInterval = 0;
										firingCount = 0;
								} else {
										if (!locked) {
						
											locked = true;
											lockingCount = 0;
											player.GetComponent<ShipMove> ().LockedOn (gameObject);
								}

								}
								}
						} else if (firingCount > 2.3) {
								// Reached when the start test fails, so a running burst ends once
								// firingCount passes 2.3 seconds.
								isFiring = false;
						}
		
						if (isFiring) {
								firingCount += Time.deltaTime;
								// The first 0.3 seconds of a burst are a delay. After that, Fire
								// spaces the shots by laserInterval.
								if (firingCount > 0.3f) {
										laserInterval += Time.deltaTime;
										Fire (_transform.rotation);
								}
						}

						if (locked) {
								// A lock is kept out to 60 degrees although it starts only inside
								// 15. Losing it sends LockedOff.
								if (angle > 60 || dist > 50) {
										locked = false;
										player.GetComponent<ShipMove> ().LockedOff (gameObject);
								}

								else {	
										lockingCount += Time.deltaTime;

										// Lasers stop in the last 0.3 seconds before launchTime.
										// Launch then clears the lock once lockingCount passes
										// launchTime.
										if (lockingCount > launchTime - 0.3f) {
												isFiring = false;
										}

										if (lockingCount > launchTime) {
												Launch (_transform.rotation);
										}
								}
						}

						switch (mode) {

						case 0:
				  //approaching player
								if (Physics.SphereCast (casterTransform.position, 1f, _transform.forward, out hit, 20)) {
										// The radius 1 sphere cast looks 20 units ahead. Meeting
										// anything other than the player or a laser starts the
										// search at ring 1. A hit on the player or a laser leaves
										// the heading unchanged this step.
										if (hit.collider.tag != "Player" && hit.collider.tag != "Laser") {
												mode = 1;
												searchStep = 0;
												searchRoop = 1;
										}
								} else {
								// With the path clear, each Euler angle is smoothed toward facing
								// the player, limited by minimumRotateTime and maxRotateSpeed.
								Vector3 targetQuaternion = Quaternion.LookRotation (player.transform.position - _transform.position).eulerAngles;
								Vector3 sourceQuaternion = _transform.rotation.eulerAngles;
						
								_transform.rotation = Quaternion.Euler (
										Mathf.SmoothDampAngle (sourceQuaternion.x, targetQuaternion.x, ref xVelocity, minimumRotateTime, maxRotateSpeed),
										Mathf.SmoothDampAngle (sourceQuaternion.y, targetQuaternion.y, ref yVelocity, minimumRotateTime, maxRotateSpeed),
										Mathf.SmoothDampAngle (sourceQuaternion.z, targetQuaternion.z, ref zVelocity, minimumRotateTime, maxRotateSpeed));
								}
								break;

						case 1:
				//searching for alternate targets
								float sourceZ = _transform.rotation.eulerAngles.z;
								// Pitch is sin and yaw is cos, each times searchRoop * mag. Ring 1
								// tries (0,3), (3,0), (0,-3) and (-3,0) degrees, and ring 2 the
								// same at 6. The current roll is kept.
								searchDirection = Quaternion.Euler (Mathf.Sin (searchRad * searchStep) * searchRoop * mag, Mathf.Cos (searchRad * searchStep) * searchRoop * mag, sourceZ);

								// A blocked 40 unit ray moves to the next step, and after four
								// steps to a wider ring. No ring limit applies while every ray is
								// blocked.
								if (Physics.Raycast (casterTransform.position, searchDirection * _transform.forward, out hit, 40)) {
					
										searchStep++;
					
										if (searchStep == searchStepMax) {
												searchStep = 0;
												searchRoop++;
										}
								} else {
										// The first clear step sets the avoid heading. It uses the
										// same sin and cos pattern at 30 degrees, built as an
										// absolute rotation with the current roll.
										avoidDirection = Quaternion.Euler (Mathf.Sin (searchRad * searchStep) * 30, Mathf.Cos (searchRad * searchStep) * 30, sourceZ);
										mode = 2;
										avoidCounter = 0;
								}
					
								break;

						case 2:
				//searching and move continues for a while
								avoidCounter += Time.deltaTime;

								// The turn toward avoidDirection only runs while a radius 2 sphere
								// still meets something within 40 units. After 2 seconds the
								// fighter returns to mode 0 either way.
								if (Physics.SphereCast (casterTransform.position, 2, _transform.forward, out hit, 40)) {
										_transform.rotation = Quaternion.Slerp (_transform.rotation, avoidDirection, Time.deltaTime);
								}
					
								if (avoidCounter > 2) {
										mode = 0;
								}
					
								break;
						}

						break;//End:Fighter

				case EnemyType.turret:
						// Turret bursts start at once within 200 units and last 2 seconds, with no
						// 0.3 second delay.
						angle = Aiming ();
						dist = Vector3.Distance (_transform.position, player.transform.position);
		
		
						if (angle < 15 && !isFiring) {
								if (dist < 200) {
										isFiring = true;
										laserInterval = 0;
										firingCount = 0;
								}
						} else if (firingCount > 2) {
								isFiring = false;
						}
		
						if (isFiring) {
								laserInterval += Time.deltaTime;
								firingCount += Time.deltaTime;
								Fire (barrelBody.rotation);
						}
						break;//End:Turret

				case EnemyType.launcher:
						angle = Aiming ();
						dist = Vector3.Distance (_transform.position, player.transform.position);
		
						// Launchers lock inside 15 degrees and 150 units and keep the lock out to
						// 60 degrees. They launch after a fixed 3 seconds, not launchTime.
						if (angle < 15 && dist < 150 && !locked) {
								locked = true;
								lockingCount = 0;
								player.GetComponent<ShipMove> ().LockedOn (gameObject);
						}
		
						if (locked) {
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
						break;//Launcher
				}
		}

		public void Hit (int hit)
		{
				shield -= hit;
		GetComponentInChildren<VisibleSensor> ().Shield (shield, maxShield);
				// Destruction needs the shield below zero. With maxShield 10, hits totalling 10
				// leave it at 0, and the next point of damage destroys it.
				if (shield < 0) {
						// Fighters that have an origin lower that SpawnPoint's available count.
						if (enemytype == EnemyType.fighter && origin != null)
								origin.GetComponent<SpawnPoint> ().available--;
						GetComponentInChildren<MeshExploder> ().Explode ();
						Instantiate (explosion, _transform.position, Quaternion.identity);
			GetComponentInChildren<VisibleSensor> ().Destroyed (category, score);
						gm.GetComponent<GM> ().CheckCriterion (category);
				}
		}

		void Fire (Quaternion quat)
		{
				// Callers add deltaTime to laserInterval before each call, so shots leave about
				// every 0.15 seconds.
				if (laserInterval > 0.15) {
						audioSource [0].Play ();//Fire
						Instantiate (laser, canon.position, quat);				
						laserInterval = 0;
				}
		}

		void Launch (Quaternion quat)
		{
				// Launch clears the lock and tells the player, so a new lock must form before the
				// next missile. The missile gets one small push along the canon's forward.
				locked = false;
				audioSource [1].Play ();//Fire
				player.GetComponent<ShipMove> ().LockedOff (gameObject);
				GameObject mslObj = Instantiate (missile, canon.position, quat);
				mslObj.GetComponent<Rigidbody> ().AddForce (canon.forward * 5);
		}

		float Aiming ()
		{
				// The player's position in TurretBase space gives the yaw for TurretBody and the
				// pitch for BarrelBody, each smoothed separately.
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
				// Barrel pitch is applied only between 270 and 359 degrees, which is 1 to 90
				// degrees upward. Otherwise the barrel keeps its last angle.
				if (nextAngle.eulerAngles.x < 359)
						if (nextAngle.eulerAngles.x > 270)
								barrelBody.localRotation = nextAngle; 

				Vector3 yourVec = player.transform.position - barrelBody.position;
				Vector3 myVec = barrelBody.TransformDirection (Vector3.forward);
				return Vector3.Angle (myVec, yourVec);
		}

}
