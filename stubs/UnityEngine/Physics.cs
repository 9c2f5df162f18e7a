// Stand-in for the Unity engine (UnityEngine): a plain physics stand-in, no physics engine.
// Bodies are integrated each fixed step (no gravity: space), colliders are spheres, triggers are
// tested along the path each body moved in the step, and casts find the nearest sphere hit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		private Vector3 force;
		private Vector3 torque;

		public void AddForce (Vector3 f)
		{
			force += f;
		}

		// Torque in the body's own axes.
		public void AddRelativeTorque (float x, float y, float z)
		{
			torque += transform.rotation * new Vector3 (x, y, z);
		}

		// A kinematic body ignores forces and keeps the position it is given.
		internal void Integrate (float dt)
		{
			if (!isKinematic && gameObject.activeInHierarchy) {
				velocity += force / mass * dt;
				velocity *= Mathf.Clamp01 (1 - drag * dt);
				// Torque here is divided by mass, but Unity divides it by the body's inertia
				// tensor, so the same torque turns this body at a different rate than it would in
				// Unity.
				angularVelocity += torque / mass * dt;
				angularVelocity *= Mathf.Clamp01 (1 - angularDrag * dt);
				transform.position += velocity * dt;
				float w = angularVelocity.magnitude;
				if (w > 0)
					transform.rotation = Quaternion.AngleAxis (w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
			force = Vector3.zero;
			torque = Vector3.zero;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody> (); } }

		internal virtual float Reach { get { return 0; } }

		internal bool Live { get { return enabled && !IsDestroyed && gameObject.activeInHierarchy; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float Reach { get { return radius; } }
	}

	public struct RaycastHit
	{
		/// <summary>
		/// Only the collider is kept. Unity's RaycastHit also gives the point, normal and distance
		/// of the hit, and this stub never fills those in.
		/// </summary>
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)> ();

		internal static void Step (float dt)
		{
			Collider[] all = Engine.colliders.FindAll (c => c.Live).ToArray ();
			Vector3[] before = new Vector3[all.Length];
			Rigidbody[] body = new Rigidbody[all.Length];
			for (int i = 0; i < all.Length; i++) {
				before [i] = all [i].transform.position;
				body [i] = all [i].attachedRigidbody;
			}
			foreach (Rigidbody rb in Engine.bodies.ToArray ())
				if (!rb.IsDestroyed)
					rb.Integrate (dt);

			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			List<(Collider, Collider, bool)> events = new List<(Collider, Collider, bool)> ();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all [i], b = all [j];
					if (!a.isTrigger && !b.isTrigger)
						continue;
					if (body [i] == null && body [j] == null || body [i] == body [j])
						continue;
					float reach = a.Reach + b.Reach;
					Vector3 d0 = before [i] - before [j];
					Vector3 d1 = a.transform.position - b.transform.position;
					Vector3 move = d1 - d0;
					float t = move.sqrMagnitude > 0 ? Mathf.Clamp01 (-Vector3.Dot (d0, move) / move.sqrMagnitude) : 0;
					bool swept = (d0 + move * t).magnitude <= reach;
					bool overlap = d1.magnitude <= reach;
					var pair = (a, b);
					bool was = pairs.Contains (pair);
					if (overlap)
						now.Add (pair);
					if (was || swept)
						events.Add ((a, b, overlap));
				}
			HashSet<(Collider, Collider)> previous = new HashSet<(Collider, Collider)> (pairs);
			pairs.Clear ();
			pairs.UnionWith (now);
			foreach (var e in events) {
				var pair = (e.Item1, e.Item2);
				if (!previous.Contains (pair))
					Send (pair, "OnTriggerEnter");
				if (e.Item3)
					Send (pair, "OnTriggerStay");
				else
					Send (pair, "OnTriggerExit");
			}
		}

		// To the scripts on both colliders' objects, while both are still there.
		static void Send ((Collider, Collider) pair, string message)
		{
			Collider a = pair.Item1, b = pair.Item2;
			if (!a.Live || !b.Live)
				return;
			a.gameObject.SendMessage (message, b);
			if (a.Live && b.Live)
				b.gameObject.SendMessage (message, a);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return SphereCast (origin, 0, direction, out hitInfo, maxDistance);
		}

		// The nearest collider whose sphere, grown by radius, the ray meets within maxDistance;
		// one that holds the origin is skipped.
		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit ();
			Vector3 dir = direction.normalized;
			float best = float.PositiveInfinity;
			foreach (Collider c in Engine.colliders) {
				if (!c.Live)
					continue;
				float r = c.Reach + radius;
				Vector3 oc = c.transform.position - origin;
				if (oc.magnitude <= r)
					continue;
				float along = Vector3.Dot (oc, dir);
				float miss = oc.sqrMagnitude - along * along;
				if (along < 0 || miss > r * r)
					continue;
				float dist = along - (float)Math.Sqrt (r * r - miss);
				if (dist <= maxDistance && dist < best) {
					best = dist;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}
}
