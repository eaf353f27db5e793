// Stand-in for UnityEngine physics (Unity engine core): colliders hold values, rigidbodies move by their velocity; raycasts hit the live colliders' simple geometry (box, sphere, mesh triangles); no collision simulation.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		[SerializeField] int m_Mask;
		public int value { get => m_Mask; set => m_Mask = value; }
		public static implicit operator int(LayerMask m) => m.m_Mask;
		public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public PhysicMaterial material { get; set; }
		/// <summary>
		/// SphereCollider does not override this, so its bounds are a point at the object's
		/// position that ignores center and radius. In Unity they enclose the sphere.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public Vector3 ClosestPointOnBounds(Vector3 position) { Bounds b = bounds; return Vector3.Max(b.min, Vector3.Min(b.max, position)); }
		protected Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Vector3 h = size * 0.5f;
			var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++) b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
			return b;
		}
		// distance along the ray to this collider's surface, or -1
		internal virtual float Hit(Ray ray) => -1f;
		// a box in this collider's local space, hit from a world ray
		protected float HitLocalBox(Ray ray, Vector3 center, Vector3 size)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 mn = center - size * 0.5f, mx = center + size * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < mn[i] || o[i] > mx[i]) return -1f; continue; }
				float a = (mn[i] - o[i]) / d[i], b = (mx[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(a, b)); far = Mathf.Min(far, Mathf.Max(a, b));
			}
			// A ray that starts inside the box reports a hit at distance 0, unlike Unity, where a
			// raycast does not detect a collider that contains its origin.
			if (far < Mathf.Max(near, 0f)) return -1f;
			return Vector3.Distance(ray.origin, transform.TransformPoint(o + d * Mathf.Max(near, 0f)));
		}
	}
	public class PhysicMaterial : Object
	{
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds => WorldBox(center, size);
		internal override float Hit(Ray ray) => HitLocalBox(ray, center, size);
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override float Hit(Ray ray)
		{
			Vector3 s = transform.lossyScale, oc = ray.origin - transform.TransformPoint(center);
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r, disc = b * b - c;
			if (disc < 0f) return -1f;
			float t = -b - Mathf.Sqrt(disc);
			// From inside the sphere the exit distance is returned as a hit, unlike Unity, where a
			// ray that starts inside a collider does not hit it.
			if (t < 0f) t = -b + Mathf.Sqrt(disc);
			return t;
		}
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		Vector3[] m_Local, m_World; Vector3 m_Pos, m_Scale; Quaternion m_Rot;
		// nearest triangle of the mesh (both sides), Moller-Trumbore
		internal override float Hit(Ray ray)
		{
			if (sharedMesh == null) return -1f;
			Vector3[] v = sharedMesh.vertices; int[] tris = sharedMesh.triangles;
			// world-space vertices kept until the mesh or the transform changes
			if (!ReferenceEquals(v, m_Local) || transform.position != m_Pos || transform.rotation != m_Rot || transform.lossyScale != m_Scale)
			{
				m_Local = v; m_Pos = transform.position; m_Rot = transform.rotation; m_Scale = transform.lossyScale;
				m_World = new Vector3[v.Length];
				for (int i = 0; i < v.Length; i++) m_World[i] = transform.TransformPoint(v[i]);
			}
			Vector3[] w = m_World;
			float best = -1f;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 a = w[tris[i]], e1 = w[tris[i + 1]] - a, e2 = w[tris[i + 2]] - a;
				Vector3 p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				// Back-facing triangles are hit too, unlike Unity, where raycasts by default miss
				// the back faces of a mesh collider.
				if (Mathf.Abs(det) < 1e-9f) continue;
				Vector3 tv = ray.origin - a;
				float u = Vector3.Dot(tv, p) / det;
				if (u < 0f || u > 1f) continue;
				Vector3 q = Vector3.Cross(tv, e1);
				float vv = Vector3.Dot(ray.direction, q) / det;
				if (vv < 0f || u + vv > 1f) continue;
				float t = Vector3.Dot(e2, q) / det;
				if (t >= 0f && (best < 0f || t < best)) best = t;
			}
			return best;
		}
	}

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	// Moves its object by its velocity each fixed step (no gravity, no contacts).
	public class Rigidbody : Component
	{
		static readonly List<Rigidbody> s_All = new List<Rigidbody>();
		public Rigidbody() { s_All.Add(this); }
		internal static void StepAll(float dt)
		{
			foreach (Rigidbody r in s_All.ToArray())
			{
				if (r.m_Destroyed) { s_All.Remove(r); continue; }
				if (!r.isKinematic && r.gameObject.activeInHierarchy && r.velocity != Vector3.zero) r.transform.position += r.velocity * dt;
			}
		}
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public Vector3 velocity { get; set; }
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				default: velocity += force * (Time.fixedDeltaTime / mass); break;
			}
		}
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = position - explosionPosition;
			float dist = d.magnitude;
			if (isKinematic || dist > explosionRadius) return;
			float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
			AddForce((dist > 0f ? d / dist : Vector3.up) * f, ForceMode.Force);
		}
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> s_Ignored = new HashSet<(Collider, Collider)>();
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { if (ignore) s_Ignored.Add((a, b)); else { s_Ignored.Remove((a, b)); s_Ignored.Remove((b, a)); } }
		public const int DefaultRaycastLayers = ~(1 << 2);
		// the nearest enabled collider of an active object on the mask's layers within maxDistance
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			float best = float.PositiveInfinity;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = c.Hit(ray);
				if (t < 0f || t > maxDistance || t >= best) continue;
				best = t;
				hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c };
			}
			return hitInfo.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) => Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end), layerMask);
	}
}
