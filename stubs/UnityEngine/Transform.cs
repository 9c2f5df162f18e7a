// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform, without scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component
	{
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();
		private Vector3 _localPosition;
		private Quaternion _localRotation = Quaternion.identity;

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }

		public Vector3 position {
			get { return _parent == null ? _localPosition : _parent.TransformPoint (_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return _parent; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (_parent != null)
				_parent.children.Remove (this);
			_parent = p;
			if (p != null)
				p.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
		}

		public Transform root {
			get {
				Transform t = this;
				while (t._parent != null)
					t = t._parent;
				return t;
			}
		}

		// A path such as "A/B/C", through inactive children too.
		public Transform FindChild (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part && !c.IsDestroyed) {
						next = c;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public void Translate (Vector3 translation)
		{
			Translate (translation, Space.Self);
		}

		public void Translate (Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void Rotate (float x, float y, float z)
		{
			Rotate (x, y, z, Space.Self);
		}

		public void Rotate (float x, float y, float z, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler (x, y, z);
			if (relativeTo == Space.Self)
				_localRotation = _localRotation * q;
			else
				rotation = q * rotation;
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public Vector3 TransformPoint (Vector3 p)
		{
			return position + rotation * p;
		}

		public Vector3 TransformPoint (float x, float y, float z)
		{
			return TransformPoint (new Vector3 (x, y, z));
		}

		public Vector3 TransformDirection (Vector3 d)
		{
			return rotation * d;
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			return Quaternion.Inverse (rotation) * (p - position);
		}
	}

	// The transform of a UI object; anchoredPosition is its place on the canvas.
	public class RectTransform : Transform
	{
		/// <summary>
		/// A plain field here, so setting it leaves position and localPosition unchanged, whereas
		/// in Unity setting anchoredPosition moves the RectTransform itself.
		/// </summary>
		public Vector2 anchoredPosition;
	}
}
