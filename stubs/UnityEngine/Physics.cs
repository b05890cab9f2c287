// Stand-in for Unity's physics: box and sphere colliders, raycasts and sphere overlaps, rigidbodies
// moved by their velocity each fixed step, trigger and collision messages for overlapping pairs,
// and FixedJoint breaking. No gravity and no collision response. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public const int AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { s_Touching.Clear(); }

		static IEnumerable<Collider> Colliders(int mask)
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(origin, direction, out _, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>The nearest hit; a collider that holds the ray's origin is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			// Hits are capped at a distance of 1e5 here, so anything farther is missed even when
			// maxDistance is Infinity, whereas Unity has no such cap.
			float best = Math.Min(maxDistance, 1e5f);
			bool found = false;
			var dir = direction.normalized;
			foreach (var c in Colliders(layerMask))
				if (c.Raycast(origin, dir, best, out var hit)) {
					best = hit.distance;
					hitInfo = hit;
					found = true;
				}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return Colliders(layerMask).Where(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}

		internal static void Simulate()
		{
			float dt = Time.fixedDeltaTime;
			foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
				if (!rb.isKinematic && rb.GetComponent<FixedJoint>() == null)
					rb.transform.position += rb.velocity * dt;
			var all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb) || !Overlap(a, b))
						continue;
					now.Add((a, b));
					bool enter = !s_Touching.Contains((a, b));
					if (a.isTrigger || b.isTrigger) {
						Message(a, b, enter ? "OnTriggerEnter" : "OnTriggerStay", b, a);
					} else if (enter) {
						Message(a, b, "OnCollisionEnter", new Collision(b, rb), new Collision(a, ra));
					}
				}
			foreach (var pair in s_Touching.Where(p => !now.Contains(p)).ToList())
				if (pair.Item1 && pair.Item2 && (pair.Item1.isTrigger || pair.Item2.isTrigger))
					Message(pair.Item1, pair.Item2, "OnTriggerExit", pair.Item2, pair.Item1);
			s_Touching = now;
		}

		static void Message(Collider a, Collider b, string message, object toA, object toB)
		{
			foreach (var (c, arg) in new[] { (a, toA), (b, toB) }) {
				Host.SendToObject(c.gameObject, message, arg);
				var body = c.attachedRigidbody;
				if (body != null && body.gameObject != c.gameObject)
					Host.SendToObject(body.gameObject, message, arg);
			}
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a is SphereCollider sa)
				return (b.ClosestPoint(sa.Center) - sa.Center).sqrMagnitude <= sa.Radius * sa.Radius;
			if (b is SphereCollider sb)
				return (a.ClosestPoint(sb.Center) - sb.Center).sqrMagnitude <= sb.Radius * sb.Radius;
			return BoxCollider.Intersect((BoxCollider)a, (BoxCollider)b);
		}
	}

	public class Collision
	{
		/// <summary>
		/// Holds only the other collider and its body, whereas Unity's Collision also reports
		/// contacts, impulse and relative velocity.
		/// </summary>
		internal Collision(Collider other, Rigidbody otherBody)
		{
			collider = other;
			rigidbody = otherBody;
		}

		public Collider collider { get; private set; }
		public Rigidbody rigidbody { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public abstract class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;
		public Vector3 center;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		internal abstract Vector3 ClosestPoint(Vector3 p);
		internal abstract bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit);
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal Vector3 Center { get { return transform.TransformPoint(center); } }

		internal float Radius
		{
			get {
				var s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			var d = p - Center;
			return d.magnitude <= Radius ? p : Center + d.normalized * Radius;
		}

		internal override bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Vector3 oc = origin - Center;
			float r = Radius, b = Vector3.Dot(oc, dir), c = oc.sqrMagnitude - r * r, disc = b * b - c;
			if (c <= 0 || disc < 0)
				return false;
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0 || t > maxDistance)
				return false;
			var point = origin + dir * t;
			hit = new RaycastHit { point = point, distance = t, normal = (point - Center).normalized, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		Vector3 Half { get { return Vector3.Scale(size, transform.lossyScale) / 2; } }

		Vector3[] Axes { get { var q = transform.rotation; return new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward }; } }

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = transform.TransformPoint(center), h = Half, result = c;
			var axes = Axes;
			float[] half = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
			for (int i = 0; i < 3; i++)
				result += axes[i] * Mathf.Clamp(Vector3.Dot(p - c, axes[i]), -half[i], half[i]);
			return result;
		}

		internal override bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Vector3 c = transform.TransformPoint(center), h = Half, o = origin - c;
			var axes = Axes;
			float[] half = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			int face = 0;
			for (int i = 0; i < 3; i++) {
				float e = Vector3.Dot(axes[i], o), f = Vector3.Dot(axes[i], dir);
				if (Math.Abs(f) < 1e-9f) {
					if (Math.Abs(e) > half[i])
						return false;
					continue;
				}
				float t1 = (-half[i] - e) / f, t2 = (half[i] - e) / f;
				if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tMin) { tMin = t1; face = i; }
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax)
					return false;
			}
			if (tMin < 0 || tMin > maxDistance)
				return false;
			var normal = axes[face] * (Vector3.Dot(axes[face], dir) > 0 ? -1 : 1);
			hit = new RaycastHit { point = origin + dir * tMin, distance = tMin, normal = normal, collider = this };
			return true;
		}

		/// <summary>Separating-axis test of two oriented boxes.</summary>
		internal static bool Intersect(BoxCollider a, BoxCollider b)
		{
			Vector3[] aa = a.Axes, ba = b.Axes;
			Vector3 ah = a.Half, bh = b.Half, d = b.transform.TransformPoint(b.center) - a.transform.TransformPoint(a.center);
			var axes = new List<Vector3>(aa.Concat(ba));
			foreach (var x in aa)
				foreach (var y in ba)
					axes.Add(Vector3.Cross(x, y));
			foreach (var axis in axes) {
				if (axis.sqrMagnitude < 1e-8f)
					continue;
				float ra = Math.Abs(ah.x * Vector3.Dot(aa[0], axis)) + Math.Abs(ah.y * Vector3.Dot(aa[1], axis)) + Math.Abs(ah.z * Vector3.Dot(aa[2], axis));
				float rb = Math.Abs(bh.x * Vector3.Dot(ba[0], axis)) + Math.Abs(bh.y * Vector3.Dot(ba[1], axis)) + Math.Abs(bh.z * Vector3.Dot(ba[2], axis));
				if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb)
					return false;
			}
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;
		public bool useGravity = true;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		/// <summary>A force over a FixedJoint's breakForce breaks the joint.</summary>
		public void AddForce(Vector3 force)
		{
			// A joint breaks when the force of a single call exceeds breakForce, even on a
			// kinematic body, whereas Unity breaks joints on the force its solver measures. There
			// is no ForceMode argument; the velocity change matches Unity's default
			// ForceMode.Force.
			foreach (var joint in GetComponents<FixedJoint>())
				if (force.magnitude > joint.breakForce)
					Object.Destroy(joint);
			if (isKinematic)
				return;
			velocity += force * (Time.fixedDeltaTime / mass);
		}
	}

	public class FixedJoint : Component
	{
		public float breakForce = Mathf.Infinity;
	}
}
