// Stand-in for the Unity engine's UI (UnityEngine.UI) and events (UnityEngine.Events): texts,
// images and buttons that keep what the scripts set; the host reads them for the screen.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call)
		{
			listeners.Add (call);
		}

		public void Invoke ()
		{
			foreach (UnityAction a in listeners.ToArray ())
				a ();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
		private float fill = 1;

		// Kept within 0 to 1, as Unity's Image keeps it.
		public float fillAmount {
			get { return fill; }
			set { fill = Mathf.Clamp01 (value); }
		}
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent ();
	}
}
