using UnityEngine;

public class Titlerotate : MonoBehaviour {

	private Transform _transform;
	// Use this for initialization
	void Start () {
		_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Slow idle spin of 2, 3 and 1 degrees per second.
		_transform.Rotate(Time.deltaTime*2,Time.deltaTime*3,Time.deltaTime);
	}
}
