// Stand-in for the Unity engine (UnityEngine): camera, materials, renderers, audio and the
// animator. Nothing is drawn or heard; each keeps the state the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float orthographicSize = 5;
		public float depth;

		// Perspective: pixels on Screen, z the depth in front of the camera.
		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 v = transform.InverseTransformPoint (p);
			float tan = (float)Math.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			float z = Math.Abs (v.z) < 1e-6f ? 1e-6f : v.z;
			float nx = v.x / (z * tan * aspect);
			float ny = v.y / (z * tan);
			return new Vector3 ((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, v.z);
		}
	}

	public class Material : Object
	{
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Halo : Behaviour
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public float pitch = 1;

		public void Play ()
		{
		}

		public void Stop ()
		{
		}
	}

	// Keeps its parameters; the host gives it the animation events of its clips: when a
	// parameter is set to a value, a message is sent to this object after a delay (game time).
	public class Animator : Behaviour
	{
		private Dictionary<string, object> parameters = new Dictionary<string, object> ();
		private List<(string, object, float, string)> events = new List<(string, object, float, string)> ();
		private List<(float, string)> pending = new List<(float, string)> ();

		public void AddEvent (string parameter, object value, float delay, string message)
		{
			events.Add ((parameter, value, delay, message));
		}

		public void SetBool (string name, bool value)
		{
			Set (name, value);
		}

		public void SetInteger (string name, int value)
		{
			Set (name, value);
		}

		public bool GetBool (string name)
		{
			object v;
			return parameters.TryGetValue (name, out v) && (bool)v;
		}

		void Set (string name, object value)
		{
			parameters [name] = value;
			foreach (var e in events)
				if (e.Item1 == name && e.Item2.Equals (value))
					pending.Add ((Time.time + e.Item3, e.Item4));
		}

		internal override void Cloned ()
		{
			parameters = new Dictionary<string, object> (parameters);
			pending = new List<(float, string)> ();
		}

		internal static void Step ()
		{
			foreach (Animator a in Engine.animators.ToArray ()) {
				if (a.IsDestroyed || !a.gameObject.activeInHierarchy || a.pending.Count == 0)
					continue;
				foreach (var p in a.pending.ToArray ())
					if (p.Item1 <= Time.time + 1e-6f && !a.IsDestroyed) {
						a.pending.Remove (p);
						a.gameObject.SendMessage (p.Item2);
					}
			}
		}
	}
}
