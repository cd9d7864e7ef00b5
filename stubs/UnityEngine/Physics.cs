// Stands in for the engine's physics, plainly: colliders are boxes or spheres placed by the transform's position and
// scale (rotation is ignored); raycasts test them; trigger messages go to overlapping pairs once a frame. Rigidbodies
// and joints keep their state only: nothing is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Acceleration, VelocityChange }

	public enum RigidbodyInterpolation { None, Interpolate }

	public class Collider : Component
	{
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// The world radius of a sphere; below zero for a box.
		internal virtual float Radius { get { return -1; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get {
				Vector3 b = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.position, new Vector3(Math.Abs(b.x), Math.Abs(b.y), Math.Abs(b.z)));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float Radius
		{
			get {
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.one * (2 * Radius)); }
		}
	}

	// Forces only change the velocity they would change at once; nothing moves the body.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic, useGravity = true;
		public RigidbodyInterpolation interpolation;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += mode == ForceMode.VelocityChange ? force : force * Time.deltaTime;
		}

		/// <summary>
		/// Torque and explosion force are ignored in this stub, while Unity changes the body's
		/// angular and linear velocity with them.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode) { }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { }
	}

	public class Joint : Component
	{
		public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
	}

	public class Collision { }

	public struct RaycastHit
	{
		internal Collider m_collider;
		internal float m_distance;
		public Collider collider { get { return m_collider; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			foreach (RaycastHit h in Hits(ray, distance, layerMask))
				if (hitInfo.m_collider == null || h.m_distance < hitInfo.m_distance) hitInfo = h;
			return hitInfo.m_collider != null;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layermask)
		{
			return Hits(new Ray(origin, direction), distance, layermask).ToArray();
		}

		static List<RaycastHit> Hits(Ray ray, float distance, int mask)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders()) {
				float d;
				if ((mask & (1 << c.gameObject.layer)) != 0 && Hit(c, ray, out d) && d <= distance)
					hits.Add(new RaycastHit { m_collider = c, m_distance = d });
			}
			return hits;
		}

		static Collider[] Colliders() { return Array.ConvertAll(Object.FindObjectsOfType(typeof(Collider)), o => (Collider)o); }

		static bool Hit(Collider c, Ray ray, out float d)
		{
			Bounds b = c.bounds;
			Vector3 o = ray.origin, dir = ray.direction;
			d = 0;
			float r = c.Radius;
			if (r >= 0) {
				Vector3 oc = o - b.center;
				float p = Vector3.Dot(oc, dir), q = oc.sqrMagnitude - r * r, disc = p * p - q;
				// A ray starting inside the sphere hits at distance 0 here, and a box does the
				// same through the slabs, while Unity's raycasts skip colliders they start inside.
				if (q <= 0) return true;
				if (p > 0 || disc < 0) return false;
				d = -p - (float)Math.Sqrt(disc);
				return true;
			}
			float far = float.PositiveInfinity;
			return Slab(o.x, dir.x, b.min.x, b.max.x, ref d, ref far) && Slab(o.y, dir.y, b.min.y, b.max.y, ref d, ref far)
				&& Slab(o.z, dir.z, b.min.z, b.max.z, ref d, ref far);
		}

		static bool Slab(float o, float dir, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(dir) < 1e-9f) return o >= min && o <= max;
			float t1 = (min - o) / dir, t2 = (max - o) / dir;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		static bool Overlap(Collider a, Collider b)
		{
			float ra = a.Radius, rb = b.Radius;
			Bounds ba = a.bounds, bb = b.bounds;
			if (ra < 0 && rb < 0) return ba.Intersects(bb);
			if (ra >= 0 && rb >= 0) return (ba.center - bb.center).sqrMagnitude <= (ra + rb) * (ra + rb);
			if (ra >= 0) { Bounds t = ba; ba = bb; bb = t; rb = ra; }
			Vector3 c = bb.center, min = ba.min, max = ba.max;
			Vector3 p = new Vector3(Math.Clamp(c.x, min.x, max.x), Math.Clamp(c.y, min.y, max.y), Math.Clamp(c.z, min.z, max.z));
			return (p - c).sqrMagnitude <= rb * rb;
		}

		// OnTriggerEnter(other) for pairs that begin to overlap, OnTriggerStay for pairs that go on overlapping, where
		// one of the two is a trigger; both objects' scripts get it.
		internal static void SendTriggers()
		{
			Collider[] cols = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			// Pairs need no Rigidbody in this stub, unlike Unity, which sends trigger messages
			// only when at least one of the two has one.
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
					if ((cols[i].isTrigger || cols[j].isTrigger) && !ReferenceEquals(cols[i].gameObject, cols[j].gameObject) && Overlap(cols[i], cols[j]))
						now.Add((cols[i], cols[j]));
			foreach ((Collider a, Collider b) in now) {
				string m = s_touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				if (a && b) a.gameObject.Send(m, b);
				if (a && b) b.gameObject.Send(m, a);
			}
			// A pair that stops overlapping just drops out, so no OnTriggerExit is sent here,
			// unlike Unity.
			s_touching = now;
		}

		internal static void Reset() { s_touching.Clear(); }
	}
}
