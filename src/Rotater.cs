using UnityEngine;

public class Rotater : MonoBehaviour {

	public float x;
	public float y;
	public float z;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rotation speeds x, y, z are in degrees per second because each is scaled by frame time.
		transform.Rotate(Time.deltaTime*x,Time.deltaTime*y,Time.deltaTime*z);
	}
}
