// Stand-in for UnityEngine physics (Unity engine core): colliders hold values, rigidbodies move by their velocity (no gravity, no contacts), raycasts hit active colliders by shape.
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
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public Vector3 ClosestPointOnBounds(Vector3 position) { Bounds b = bounds; return Vector3.Max(b.min, Vector3.Min(b.max, position)); }
		protected Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Vector3 h = size * 0.5f;
			var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++) b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
			return b;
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
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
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

		// The nearest active collider of the mask's layers along the ray: mesh colliders by their triangles, boxes and spheres by their shape.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			float best = maxDistance;
			bool hit = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				float? d = c switch { MeshCollider m => HitMesh(ray, m), SphereCollider sp => HitSphere(ray, sp), _ => HitBox(ray, c.bounds) };
				if (d.HasValue && d.Value >= 0f && d.Value <= best) { best = d.Value; hit = true; hitInfo = new RaycastHit { point = ray.origin + ray.direction * d.Value, collider = c }; }
			}
			return hit;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) => Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end), layerMask);

		static float? HitMesh(Ray ray, MeshCollider m)
		{
			Mesh mesh = m.sharedMesh;
			if (mesh == null) return null;
			Vector3[] v = mesh.vertices;
			int[] t = mesh.triangles;
			float? best = null;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 a = m.transform.TransformPoint(v[t[i]]), b = m.transform.TransformPoint(v[t[i + 1]]), c = m.transform.TransformPoint(v[t[i + 2]]);
				Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				if (Mathf.Abs(det) < 1e-7f) continue;
				Vector3 s = ray.origin - a;
				float u = Vector3.Dot(s, p) / det;
				if (u < 0f || u > 1f) continue;
				Vector3 q = Vector3.Cross(s, e1);
				float w = Vector3.Dot(ray.direction, q) / det;
				if (w < 0f || u + w > 1f) continue;
				float d = Vector3.Dot(e2, q) / det;
				if (d >= 0f && (best == null || d < best)) best = d;
			}
			return best;
		}

		static float? HitSphere(Ray ray, SphereCollider sp)
		{
			Vector3 c = sp.transform.TransformPoint(sp.center);
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), k = oc.sqrMagnitude - sp.radius * sp.radius, disc = b * b - k;
			if (disc < 0f) return null;
			float d = -b - Mathf.Sqrt(disc);
			return d >= 0f ? d : -b + Mathf.Sqrt(disc) >= 0f ? 0f : (float?)null;
		}

		static float? HitBox(Ray ray, Bounds box)
		{
			float tmin = 0f, tmax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = box.min[i], hi = box.max[i];
				if (Mathf.Abs(d) < 1e-9f) { if (o < lo || o > hi) return null; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return null;
			}
			return box.size == Vector3.zero ? (float?)null : tmin;
		}
	}
}
