// Stand-in for Unity's engine (UnityEngine): colliders, Rigidbody, CharacterController, Physics queries and
// their result types (Unity 4 shapes). Bodies fly under gravity (10 down, as the game's aim maths assume) and
// stop at the first solid box in their way; a moved body or character controller sends OnCollisionEnter /
// OnTriggerEnter once per entry. Queries test against the world-space bounding boxes of the enabled colliders
// on the masked layers (a ray starting inside a box does not hit it, as in Unity).
using System.Collections.Generic;

namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		public Bounds bounds { get { Vector3 min, max; WorldBox(out min, out max); return new Bounds((min + max) * 0.5f, max - min); } }

		// What this collider overlapped or struck at its last move: the enter messages go out once per entry.
		HashSet<Collider> m_touching = new HashSet<Collider>();

		// After a move: OnTriggerEnter to both objects for each enabled collider of another object whose box now
		// overlaps this one's, either being a trigger; OnCollisionEnter to both for the solid one a body struck.
		internal void Touch(Collider struck, Vector3 normal)
		{
			HashSet<Collider> now = new HashSet<Collider>();
			Vector3 min, max, cmin, cmax;
			WorldBox(out min, out max);
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (!c.enabled || !(c.isTrigger || isTrigger) || Related(c)) continue;
				c.WorldBox(out cmin, out cmax);
				if (cmin.x > max.x || cmax.x < min.x || cmin.y > max.y || cmax.y < min.y || cmin.z > max.z || cmax.z < min.z) continue;
				now.Add(c);
				if (m_touching.Contains(c)) continue;
				c.gameObject.SendMessage("OnTriggerEnter", this, SendMessageOptions.DontRequireReceiver);
				if (!Object.IsNull(c)) gameObject.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
			}
			if (struck != null && now.Add(struck) && !m_touching.Contains(struck))
			{
				Vector3 at = transform.position;
				struck.gameObject.SendMessage("OnCollisionEnter", new Collision(this, new[] { new ContactPoint(at, -normal) }), SendMessageOptions.DontRequireReceiver);
				gameObject.SendMessage("OnCollisionEnter", new Collision(struck, new[] { new ContactPoint(at, normal) }), SendMessageOptions.DontRequireReceiver);
			}
			m_touching = now;
		}

		// On the same object tree (a unit's own parts don't touch it).
		internal bool Related(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent) if (t == transform) return true;
			for (Transform t = transform; t != null; t = t.parent) if (t == c.transform) return true;
			return false;
		}

		// The collider's box in its own space (centre, size); a bare Collider is a point.
		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.zero; }

		internal void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 c, s;
			LocalBox(out c, out s);
			Transform t = transform;
			Vector3 pos = t.position, scale = t.lossyScale;
			Quaternion rot = t.rotation;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = c + Vector3.Scale(s * 0.5f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
				Vector3 w = pos + rot * Vector3.Scale(corner, scale);
				min = Vector3.Min(min, w);
				max = Vector3.Max(max, w);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		internal override void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = this.size; }
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		internal override void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one * (2f * radius); }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		internal override void LocalBox(out Vector3 center, out Vector3 size)
		{
			if (sharedMesh == null) { base.LocalBox(out center, out size); return; }
			Bounds b = sharedMesh.bounds;
			center = b.center; size = b.size;
		}
	}

	public class CharacterController : Collider
	{
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		// Set by Move when a downward move lands on ground (a host or test may also set it).
		public bool isGrounded { get; set; }

		// Moves by the full motion; a downward move stops on the top of a mesh collider's box that the feet
		// (the position) cross, which is the only contact reported.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 from = transform.position, to = from + motion;
			isGrounded = false;
			if (motion.y < 0f)
				foreach (Object o in Object.FindObjectsOfType(typeof(MeshCollider)))
				{
					MeshCollider c = (MeshCollider)o;
					Vector3 min, max;
					c.WorldBox(out min, out max);
					if (!c.enabled || c.isTrigger || to.x < min.x || to.x > max.x || from.y < max.y - 0.05f || to.y > max.y) continue;
					to.y = max.y;
					isGrounded = true;
				}
			transform.position = to;
			if (enabled) Touch(null, Vector3.zero);
			return isGrounded ? CollisionFlags.CollidedBelow : CollisionFlags.None;
		}

		internal override void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius);
		}
	}

	public class Rigidbody : Component
	{
		const float FixedStep = 0.02f; // Unity's default fixed time step: a force acts over one step

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force)
		{
			if (!isKinematic) velocity += force / mass * FixedStep;
		}

		// Linear fall-off from the explosion centre to its radius, pushing away from the centre.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = position - explosionPosition;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
			AddForce((dist > 0f ? d / dist : Vector3.up) * f);
		}

		// One frame of flight for every awake body: gravity, then the move, cut short at the first solid box of
		// another object that the body's own box sweeps into (the velocity into it is taken away).
		internal static void Simulate(float dt)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody r = (Rigidbody)o;
				if (r.isKinematic) continue;
				if (r.useGravity) r.velocity += new Vector3(0f, -10f, 0f) * dt;
				Vector3 from = r.position, motion = r.velocity * dt, half = Vector3.zero, normal = Vector3.zero;
				Collider own = r.GetComponent<Collider>(), struck = null;	// a body without a collider meets nothing
				if (own != null) { Vector3 min, max; own.WorldBox(out min, out max); half = (max - min) * 0.5f; }
				float first = 1f;
				foreach (Object oc in own != null && own.enabled && !own.isTrigger ? Object.FindObjectsOfType(typeof(Collider)) : new Object[0])
				{
					Collider c = (Collider)oc;
					if (!c.enabled || c.isTrigger || own.Related(c)) continue;
					Vector3 min, max;
					c.WorldBox(out min, out max);
					float t0, t1; int axis;
					if (!Physics.Slab(from, motion, min - half, max + half, out t0, out t1, out axis) || t0 < 0f || t0 > first) continue;
					first = t0; struck = c;
					float sign = Physics.At(motion, axis) > 0f ? -1f : 1f;
					normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
				}
				r.position = from + motion * first;
				if (struck != null) r.velocity -= normal * Vector3.Dot(r.velocity, normal);
				if (own != null && own.enabled) own.Touch(struck, normal);
			}
		}
	}

	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
		public Vector3 point { get; private set; }
		public Vector3 normal { get; private set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	// Filled by the engine's physics in Unity; nothing sends them here, but a host or test may build one.
	public class Collision
	{
		public Collision(Collider collider, ContactPoint[] contacts) { this.collider = collider; this.contacts = contacts ?? new ContactPoint[0]; }
		public Collider collider { get; private set; }
		public ContactPoint[] contacts { get; private set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Component other { get { return collider == null ? null : collider.attachedRigidbody != null ? (Component)collider.attachedRigidbody : collider; } }
	}

	public class ControllerColliderHit
	{
		public ControllerColliderHit(Collider collider, Vector3 normal, Vector3 moveDirection) { this.collider = collider; this.normal = normal; this.moveDirection = moveDirection; }
		public Collider collider { get; private set; }
		public Vector3 normal { get; private set; }
		public Vector3 moveDirection { get; private set; }
	}

	public static class Physics
	{
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Cast(origin, direction, 0f, distance, layerMask, out hit);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, direction, 0f, distance, layerMask, out hitInfo);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Cast(start, end - start, 0f, (end - start).magnitude, layerMask, out hitInfo);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, direction, radius, distance, layerMask, out hitInfo);
		}

		// Swept capsule approximated by the spheres at its two ends.
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Cast(point1, direction, radius, distance, layerMask, out hit) || Cast(point2, direction, radius, distance, layerMask, out hit);
		}

		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask)
		{
			foreach (Collider c in Colliders(layerMask))
			{
				Vector3 min, max;
				Box(c, radius, out min, out max);
				float t0, t1; int axis;
				if (Slab(start, end - start, min, max, out t0, out t1, out axis) && t0 <= 1f && t1 >= 0f) return true;
			}
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				Vector3 min, max;
				c.WorldBox(out min, out max);
				Vector3 nearest = Vector3.Min(Vector3.Max(position, min), max);
				if ((nearest - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c != null && c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
			}
			return list;
		}

		static void Box(Collider c, float grow, out Vector3 min, out Vector3 max)
		{
			c.WorldBox(out min, out max);
			min -= Vector3.one * grow;
			max += Vector3.one * grow;
		}

		// Nearest box hit along the (normalised) ray within distance; a box holding the origin is skipped.
		static bool Cast(Vector3 origin, Vector3 direction, float radius, float distance, int layerMask, out RaycastHit hit)
		{
			hit = new RaycastHit();
			if (direction.sqrMagnitude == 0f) return false;
			Vector3 dir = direction.normalized;
			bool any = false;
			foreach (Collider c in Colliders(layerMask))
			{
				Vector3 min, max;
				Box(c, radius, out min, out max);
				float t0, t1; int axis;
				if (!Slab(origin, dir, min, max, out t0, out t1, out axis) || t0 < 0f || t0 > distance || (any && t0 >= hit.distance)) continue;
				float sign = At(dir, axis) > 0f ? -1f : 1f;
				Vector3 n = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
				hit = new RaycastHit { point = origin + dir * t0 - n * radius, normal = n, distance = t0, collider = c };
				any = true;
			}
			return any;
		}

		// Ray/box slab test: entry t0, exit t1 and the axis of entry.
		internal static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t0, out float t1, out int axis)
		{
			t0 = float.NegativeInfinity; t1 = float.PositiveInfinity; axis = 0;
			for (int i = 0; i < 3; i++)
			{
				float oi = At(o, i), di = At(d, i), lo = At(min, i), hi = At(max, i);
				if (Mathf.Abs(di) < 1e-8f)
				{
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float a = (lo - oi) / di, b = (hi - oi) / di;
				if (a > b) { float t = a; a = b; b = t; }
				if (a > t0) { t0 = a; axis = i; }
				if (b < t1) t1 = b;
			}
			return t0 <= t1;
		}

		internal static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	}
}
