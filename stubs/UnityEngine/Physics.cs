// Stand-in for UnityEngine physics (Unity engine core): colliders hold values, rigidbodies move by their velocity; queries find nothing (no physics scene).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;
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
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = default; return false; }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { hitInfo = default; return false; }
	}
}
