using UnityEngine;

public class BattleShipRotate : MonoBehaviour {
	public GameObject center;
	public float speed;
	
	private Vector3 centerPos;
	private Vector3 up;
	
	// Use this for initialization
	void Start () {
		// The centre and axis are read once, so later movement of the centre is ignored.
		centerPos = center.transform.position;
		up = transform.up;
	}
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround(centerPos, up, Time.deltaTime * speed);
	}
}
