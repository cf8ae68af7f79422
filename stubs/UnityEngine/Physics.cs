// Stand-in for the Unity engine (UnityEngine): plain physics. Colliders are axis-aligned boxes around their
// transformed shape; rigidbodies move by velocity, drag and force each fixed step (no gravity); overlaps send
// OnCollisionEnter/Stay/Exit and OnTriggerEnter/Stay/Exit. Queries skip trigger colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null)
						return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
					Vector3 p = transform.TransformPoint(center + Vector3.Scale(corner, size));
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * r);
			}
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public bool isKinematic;
		/// <summary>
		/// The rotation flags have no effect in this stub because the simulation never rotates a
		/// body. In Unity they lock angular motion.
		/// </summary>
		public RigidbodyConstraints constraints;
		[NonSerialized] internal Vector3 force;

		public void AddForce(Vector3 f) { force += f; }
	}

	/// <summary>
	/// Carries only the other collider, while Unity's Collision also gives contacts,
	/// relativeVelocity, impulse and rigidbody.
	/// </summary>
	public class Collision
	{
		public Collider collider;

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		const float Touching = 0.01f;

		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static Collider[] all;
		static int allVersion = -1;

		static Collider[] Live()
		{
			if (allVersion != Engine.version)
			{
				all = Engine.components.OfType<Collider>().ToArray();
				allVersion = Engine.version;
			}
			return all.Where(c => c.Live).ToArray();
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : (i == 1 ? v.y : v.z); }

		static bool Inside(Bounds b, Vector3 p)
		{
			for (int i = 0; i < 3; i++)
				if (Axis(p, i) < Axis(b.min, i) || Axis(p, i) > Axis(b.max, i))
					return false;
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			Vector3 d = direction.normalized;
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Live())
			{
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Bounds b = c.bounds;
				if (Inside(b, origin))
					continue;
				float tmin = 0, tmax = float.MaxValue;
				Vector3 normal = Vector3.zero;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = Axis(origin, i), di = Axis(d, i), min = Axis(b.min, i), max = Axis(b.max, i);
					if (Math.Abs(di) < 1e-8f)
					{
						miss = o < min || o > max;
						continue;
					}
					float t1 = (min - o) / di, t2 = (max - o) / di;
					if (Math.Min(t1, t2) > tmin)
					{
						tmin = Math.Min(t1, t2);
						normal = new Vector3(i == 0 ? -Math.Sign(di) : 0, i == 1 ? -Math.Sign(di) : 0, i == 2 ? -Math.Sign(di) : 0);
					}
					tmax = Math.Min(tmax, Math.Max(t1, t2));
					miss = tmin > tmax;
				}
				if (!miss && tmin <= maxDistance && tmin < hitInfo.distance)
					hitInfo = new RaycastHit { point = origin + d * tmin, normal = normal, distance = tmin, collider = c };
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			return Live().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0).Where(c =>
			{
				Bounds b = c.bounds;
				Vector3 closest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				return Vector3.Distance(closest, position) <= radius;
			}).ToArray();
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			for (int i = 0; i < 3; i++)
				if (Axis(a.min, i) > Axis(b.max, i) + Touching || Axis(a.max, i) < Axis(b.min, i) - Touching)
					return false;
			return true;
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
			{
				Vector3 v = rb.velocity + rb.force * dt;
				rb.force = Vector3.zero;
				if (rb.isKinematic)
					continue;
				v = v * Mathf.Clamp01(1 - rb.drag * dt);
				if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
				rb.velocity = v;
				rb.transform.position += v * dt;
			}

			Collider[] live = Live();
			Bounds[] bounds = live.Select(c => c.bounds).ToArray();
			Rigidbody[] bodies = live.Select(c => c.attachedRigidbody).ToArray();
			var touching = new HashSet<(Collider, Collider)>();
			// Pairs of two kinematic bodies also count here. In Unity, OnCollision messages need
			// at least one non-kinematic rigidbody, though triggers still fire with kinematic
			// bodies.
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
					if ((bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && Overlap(bounds[i], bounds[j]))
						touching.Add(live[i].id < live[j].id ? (live[i], live[j]) : (live[j], live[i]));
			foreach (var pair in touching)
				Contact(pair, contacts.Contains(pair) ? "Stay" : "Enter");
			foreach (var pair in contacts)
				if (!touching.Contains(pair) && pair.Item1.Live && pair.Item2.Live)
					Contact(pair, "Exit");
			contacts = touching;
		}

		static void Contact((Collider, Collider) pair, string phase)
		{
			bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			if (pair.Item1.Live && pair.Item2.Live)
				Engine.SendToObject(pair.Item1.gameObject, message, trigger ? (object)pair.Item2 : new Collision { collider = pair.Item2 });
			if (pair.Item1.Live && pair.Item2.Live)
				Engine.SendToObject(pair.Item2.gameObject, message, trigger ? (object)pair.Item1 : new Collision { collider = pair.Item1 });
		}
	}
}
