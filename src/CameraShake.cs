/*
 * Drives shaking through the Animator's "damaged" bool, so a shake runs from ShakeOn until
 * ShakeOff clears it.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
		private Animator anim;

		void Start ()
		{
				anim = GetComponent<Animator> ();
		}

		public void ShakeOn ()
		{
				anim.SetBool ("damaged", true);
		}

		public void ShakeOff ()
		{
				anim.SetBool ("damaged", false);
		}
}
