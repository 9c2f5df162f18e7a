// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and behaviours.
// Only what the game's scripts and the host call; the frame loop itself is in Engine.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull (Object o)
		{
			return ReferenceEquals (o, null) || o.IsDestroyed;
		}

		internal virtual bool IsDestroyed { get { return destroyed; } }

		// A destroyed object compares equal to null and is false as a bool, as in Unity.
		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return !IsNull (o);
		}

		public override bool Equals (object o)
		{
			// Compares references only, so a destroyed object is not Equals(null) in this stub,
			// unlike Unity, whose Equals treats it as null.
			return ReferenceEquals (this, o);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			return name;
		}

		// Takes effect at the end of the frame.
		public static void Destroy (Object obj)
		{
			if (obj)
				Engine.QueueDestroy (obj);
		}

		public static void DontDestroyOnLoad (Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null && obj is Component)
				go = ((Component)obj).gameObject;
			if (go != null)
				go.transform.root.gameObject.keep = true;
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)Engine.Clone (original, null, null);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Clone (original, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelf = true;
		internal bool keep;
		internal bool asset;
		internal bool pendingDestroy;
		private Transform _transform;
		public string tag = "Untagged";

		public GameObject (string name) : this (name, new Type[0])
		{
		}

		// A RectTransform among the types becomes the object's transform, as for UI objects.
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			bool rect = Array.IndexOf (types, typeof(RectTransform)) >= 0;
			_transform = rect ? new RectTransform () : new Transform ();
			Attach (_transform);
			Engine.Register (this);
			foreach (Type t in types)
				if (t != typeof(Transform) && t != typeof(RectTransform))
					AddComponent (t);
		}

		internal GameObject (string name, Transform t)
		{
			this.name = name;
			_transform = t;
			Attach (t);
		}

		public Transform transform { get { return _transform; } }

		public bool activeInHierarchy {
			get {
				if (asset || IsDestroyed || !activeSelf)
					return false;
				Transform p = _transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
			if (value && activeInHierarchy)
				Engine.AwakeTree (this);
		}

		internal void Attach (Component c)
		{
			c.gameObject = this;
			components.Add (c);
			Engine.Track (c);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type t)
		{
			Component c = (Component)Activator.CreateInstance (t, true);
			Attach (c);
			if (!Engine.building && activeInHierarchy)
				Engine.AwakeTree (this);
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T && !c.IsDestroyed)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent (string type)
		{
			foreach (Component c in components)
				if (c.GetType ().Name == type && !c.IsDestroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T> ()
		{
			List<T> list = new List<T> ();
			foreach (Component c in components)
				if (c is T && !c.IsDestroyed)
					list.Add ((T)(object)c);
			return list.ToArray ();
		}

		// Self first, then the active children depth first.
		public T GetComponentInChildren<T> ()
		{
			if (!activeInHierarchy)
				return default(T);
			T found = GetComponent<T> ();
			if (found != null)
				return found;
			foreach (Transform child in _transform.children)
				if ((found = child.gameObject.GetComponentInChildren<T> ()) != null)
					return found;
			return default(T);
		}

		public T[] GetComponentsInChildren<T> ()
		{
			// Includes inactive children, unlike Unity, whose default skips inactive objects.
			List<T> list = new List<T> (GetComponents<T> ());
			foreach (Transform child in _transform.children)
				list.AddRange (child.gameObject.GetComponentsInChildren<T> ());
			return list.ToArray ();
		}

		public T GetComponentInParent<T> ()
		{
			// Searches inactive objects too, while Unity's default skips them.
			for (Transform t = _transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T> ();
				if (found != null)
					return found;
			}
			return default(T);
		}

		// Calls the method on every script of this object (an animation event, a message).
		public void SendMessage (string methodName)
		{
			SendMessage (methodName, null);
		}

		public void SendMessage (string methodName, object value)
		{
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour && !c.IsDestroyed)
					Engine.Invoke ((MonoBehaviour)c, methodName, value);
		}

		// The same on this object and then on each of its parents.
		public void SendMessageUpwards (string methodName, object value)
		{
			for (Transform t = _transform; t != null; t = t.parent)
				t.gameObject.SendMessage (methodName, value);
		}

		public static GameObject Find (string name)
		{
			// Matches the name only, whereas Unity also accepts a path with slashes.
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			List<GameObject> list = new List<GameObject> ();
			foreach (GameObject go in Engine.objects)
				if (go.tag == tag && go.activeInHierarchy)
					list.Add (go);
			return list.ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool IsDestroyed { get { return destroyed || gameObject == null || gameObject.destroyed; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public Component GetComponent (string type)
		{
			return gameObject.GetComponent (type);
		}

		public T[] GetComponents<T> ()
		{
			return gameObject.GetComponents<T> ();
		}

		public T GetComponentInChildren<T> ()
		{
			return gameObject.GetComponentInChildren<T> ();
		}

		public T GetComponentInParent<T> ()
		{
			return gameObject.GetComponentInParent<T> ();
		}

		// Called on a clone once its fields have been copied from the original.
		internal virtual void Cloned ()
		{
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so setting it calls no OnEnable or OnDisable, unlike Unity's property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakened;
		internal bool started;

		// Runs the named method of this script as a coroutine, at once up to its first yield.
		public Coroutine StartCoroutine (string methodName)
		{
			return StartCoroutine (methodName, null);
		}

		public Coroutine StartCoroutine (string methodName, object value)
		{
			return Engine.StartCoroutine (this, methodName, value);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal double resumeAt;
		internal int resumeFrame;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
