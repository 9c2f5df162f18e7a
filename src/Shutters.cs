/*
 * While closing is set, slides five shutters along local z at 2 units per second from the
 * positions cached in Start, each stopping once its z is no longer negative; shutter needs at
 * least five entries.
 */
using UnityEngine;

public class Shutters : MonoBehaviour {

	public Transform[] shutter;
	public bool closing;
	private float[] x;
	private float[] y;
	private float[] z;
	// Use this for initialization
	void Start () {
		x = new float[5];
		y = new float[5];
		z = new float[5];

		for (int i=0;i<5;i++){
			x[i]=shutter[i].localPosition.x;
			y[i]=shutter[i].localPosition.y;
			z[i]=shutter[i].localPosition.z;
		}
	}
	
	// Update is called once per frame
	void Update () {
	if (closing) {
			for (int i=0;i<5;i++){
				if (z[i]<0){
					z[i] = z[i]+ Time.deltaTime*2;
					shutter[i].localPosition = new Vector3(x[i],y[i],z[i]);
				}
			}
		}
	}
}
