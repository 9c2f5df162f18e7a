/*
 * Drives a fade Animator through its FadeMode integer, where 0 is reset, 1 is out and 2 is in,
 * mirroring the value in fadeMode. Each request clears fadeEnd, which only FadeEnd sets, so the
 * flag reflects the most recent fade.
 */
using UnityEngine;
public class Fader0 : MonoBehaviour
{
		private Animator anim;
		public int fadeMode;
		public bool fadeEnd;
		
		// Use this for initialization
		void Start ()
		{
				anim = GetComponent<Animator> ();
				fadeMode = 0;
		}
		
		public void FadeOut ()
		{
				fadeEnd = false;
				anim.SetInteger ("FadeMode", 1);
				fadeMode = 1;
		}
		
		public void FadeIn ()
		{
				fadeEnd = false;
				anim.SetInteger ("FadeMode", 2);
				fadeMode = 2;
		}
		
		public void FadeReset ()
		{
				fadeEnd = false;
				anim.SetInteger ("FadeMode", 0);
				fadeMode = 0;
		}
		
		public void FadeEnd ()
		{
				fadeEnd = true;
		}
}
