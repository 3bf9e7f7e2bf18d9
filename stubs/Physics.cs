// Stand-in for the game engine's physics (UnityEngine): bodies, sphere and box colliders, contacts and ray queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public float drag;
		public float mass = 1f;
		public bool freezeRotation;
		public RigidbodyInterpolation interpolation;
		Vector3 force;

		public Quaternion rotation { get { return transform.rotation; } }

		public void AddForce(Vector3 force) { this.force += force; }

		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		public void Sleep()
		{
			velocity = Vector3.zero;
			force = Vector3.zero;
		}

		/// <summary>
		/// Gravity is a fixed 9.81 downward instead of Physics.gravity, and no collision response
		/// is applied, so bodies pass through each other. freezeRotation and interpolation play no
		/// part in the step, unlike in Unity's solver.
		/// </summary>
		internal void Step(float dt)
		{
			velocity += force / mass * dt;
			force = Vector3.zero;
			if (useGravity)
				velocity += new Vector3(0f, -9.81f, 0f) * dt;
			velocity *= Math.Max(0f, 1f - drag * dt);
			transform.position += velocity * dt;
		}
	}

	public abstract class Collider : Behaviour
	{
		public bool isTrigger;

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null)
						return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		internal bool Live(int mask) { return enabled && !destroyed && gameObject.activeInHierarchy && (mask & (1 << gameObject.layer)) != 0; }

		// the nearest point of the shape to p
		internal abstract Vector3 Closest(Vector3 p);
		internal abstract bool Hit(Ray ray, out float distance);

		internal bool Overlaps(Collider other)
		{
			if (other is SphereCollider)
				return (Closest(other.transform.position) - other.transform.position).magnitude < ((SphereCollider)other).Radius;
			if (this is SphereCollider)
				return other.Overlaps(this);
			// Boxes are treated as axis-aligned and their rotation is ignored, both here and in
			// Closest; Unity's box colliders turn with their transform.
			Vector3 ha = ((BoxCollider)this).Half, hb = ((BoxCollider)other).Half, d = transform.position - other.transform.position;
			return Math.Abs(d.x) < ha.x + hb.x && Math.Abs(d.y) < ha.y + hb.y && Math.Abs(d.z) < ha.z + hb.z;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float Radius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return d.magnitude <= Radius ? p : transform.position + d.normalized * Radius;
		}

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 o = ray.origin - transform.position;
			float b = Vector3.Dot(o, ray.direction), c = o.sqrMagnitude - Radius * Radius, disc = b * b - c;
			distance = disc < 0f ? -1f : -b - (float)Math.Sqrt(disc);
			return distance >= 0f;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal Vector3 Half
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2f;
				return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			}
		}

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 c = transform.position, h = Half;
			return new Vector3(Math.Clamp(p.x, c.x - h.x, c.x + h.x), Math.Clamp(p.y, c.y - h.y, c.y + h.y), Math.Clamp(p.z, c.z - h.z, c.z + h.z));
		}

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 c = transform.position, h = Half;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] e = { h.x, h.y, h.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (Math.Abs(o[i]) > e[i])
						near = float.PositiveInfinity;
					continue;
				}
				float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && near >= 0f;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName) { return Array.IndexOf(Host.layers, layerName); }

		public static int GetMask(params string[] layerNames)
		{
			return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
		}
	}

	public static class Physics
	{
		static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		static Collider[] Colliders(int mask)
		{
			return Host.Active().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live(mask)).ToArray();
		}

		/// <summary>
		/// Only enter messages are sent. A pair that stays in contact is skipped, and a pair that
		/// separates is dropped without Exit or Stay calls, unlike Unity, which sends those too.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Host.Active().SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
				body.Step(dt);
			Collider[] all = Colliders(-1);
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || !a.Overlaps(b))
						continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					if (contacts.Contains(pair))
						continue;
					Contact(a, b);
					Contact(b, a);
				}
			contacts = now;
		}

		// tells the scripts on the collider's object and on its body's object that it touches other
		static void Contact(Collider self, Collider other)
		{
			if (!self.Live(-1) || !other.Live(-1))
				return;
			bool trigger = self.isTrigger || other.isTrigger;
			Rigidbody otherBody = other.attachedRigidbody;
			Collision collision = new Collision { gameObject = otherBody != null ? otherBody.gameObject : other.gameObject, collider = other };
			Rigidbody body = self.attachedRigidbody;
			foreach (GameObject target in new[] { self.gameObject, body != null ? body.gameObject : null }.Where(g => g != null).Distinct())
				foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray())
				{
					if (trigger)
						Host.Send(behaviour, "OnTriggerEnter", other);
					else
						Host.Send(behaviour, "OnCollisionEnter", collision);
				}
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance, distance;
			foreach (Collider c in Colliders(layerMask))
				if (c.Hit(ray, out distance) && distance <= best)
				{
					best = distance;
					hitInfo.collider = c;
					hitInfo.point = ray.GetPoint(distance);
				}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, ~(1 << 2));
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);
		}

		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask)
		{
			foreach (Collider c in Colliders(layerMask))
			{
				// the distance from the segment to a convex shape is convex along the segment
				float lo = 0f, hi = 1f;
				for (int i = 0; i < 40; i++)
				{
					float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
					if (Gap(c, Vector3.Lerp(start, end, m1)) < Gap(c, Vector3.Lerp(start, end, m2)))
						hi = m2;
					else
						lo = m1;
				}
				if (Gap(c, Vector3.Lerp(start, end, lo)) < radius)
					return true;
			}
			return false;
		}

		static float Gap(Collider c, Vector3 p) { return (c.Closest(p) - p).magnitude; }
	}
}
