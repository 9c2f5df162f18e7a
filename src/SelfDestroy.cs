using UnityEngine;
using System.Collections;

public class SelfDestroy : MonoBehaviour {

	public float sec;
	// Use this for initialization
	void Start () {
		// The object survives scene loads so it can finish its timed lifetime, and is destroyed
		// after sec seconds.
		DontDestroyOnLoad (gameObject);
		StartCoroutine ("Destroy");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator Destroy () {
		yield return new WaitForSeconds(sec);
		Destroy (gameObject);
	}
}
