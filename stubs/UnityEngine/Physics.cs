// Stand-in for the Unity 4 engine's physics (UnityEngine: colliders, Rigidbody, Physics queries, triggers), written for this project's host; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.gameObject.rigidbody; if (r != null) return r; } return null; }
		}
		/// <summary>
		/// A collider without a shape-specific subclass gets a zero-size box at its transform
		/// position here, so raycasts and overlap tests treat it as a point; Unity's bounds cover
		/// the collider's actual shape.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		internal virtual bool Sphere(out Vector3 c, out float r) { c = Vector3.zero; r = 0; return false; }
		internal bool Raycast(Ray ray, float max, out RaycastHit hit)
		{
			hit = new RaycastHit { collider = this };
			float t;
			Vector3 n;
			if (Sphere(out Vector3 c, out float r))
			{
				Vector3 oc = ray.origin - c;
				float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
				if (disc < 0) return false;
				t = -b - Mathf.Sqrt(disc);
				if (q <= 0 || t < 0) return false;
				n = (ray.GetPoint(t) - c).normalized;
			}
			else
			{
				Quaternion q = this is BoxCollider ? transform.rotation : Quaternion.identity;
				Bounds bo = this is BoxCollider box ? box.Unrotated : bounds;
				Vector3 ro = bo.center + Quaternion.Inverse(q) * (ray.origin - bo.center), rd = Quaternion.Inverse(q) * ray.direction;
				float tmin = 0, tmax = float.MaxValue;
				n = Vector3.zero;
				for (int i = 0; i < 3; i++)
				{
					float o = ro[i], d = rd[i], lo = bo.min[i], hi = bo.max[i];
					if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) return false; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					Vector3 nn = Vector3.zero; nn[i] = -Math.Sign(d);
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 > tmin) { tmin = t1; n = nn; }
					tmax = Math.Min(tmax, t2);
					if (tmin > tmax) return false;
				}
				if (tmin <= 0) return false;
				t = tmin;
				n = q * n;
			}
			if (t > max) return false;
			hit.point = ray.GetPoint(t); hit.distance = t; hit.normal = n;
			return true;
		}
		internal bool Overlaps(Collider o)
		{
			bool sa = Sphere(out Vector3 ca, out float ra), sb = o.Sphere(out Vector3 cb, out float rb);
			if (sa && sb) return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb) + 0.01f;
			if (sa) return o.Touches(ca, ra);
			if (sb) return Touches(cb, rb);
			return bounds.Intersects(o.bounds);
		}
		internal virtual bool Touches(Vector3 c, float r) => SphereBox(c, r, bounds);
		internal static bool SphereBox(Vector3 c, float r, Bounds b) => (Vector3.Max(b.min, Vector3.Min(c, b.max)) - c).sqrMagnitude <= r * r + 0.01f;
		internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 e = Vector3.Scale(size * 0.5f, Abs(transform.lossyScale));
				Quaternion q = transform.rotation;
				Vector3 ext = Abs(q * new Vector3(e.x, 0, 0)) + Abs(q * new Vector3(0, e.y, 0)) + Abs(q * new Vector3(0, 0, e.z));
				return new Bounds(transform.TransformPoint(center), ext * 2);
			}
		}
		internal Bounds Unrotated => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale)));
		internal override bool Touches(Vector3 c, float r) => SphereBox(Unrotated.center + Quaternion.Inverse(transform.rotation) * (c - Unrotated.center), r, Unrotated);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override bool Sphere(out Vector3 c, out float r)
		{
			Vector3 s = Abs(transform.lossyScale);
			c = transform.TransformPoint(center); r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
			return true;
		}
		public override Bounds bounds { get { Sphere(out Vector3 c, out float r); return new Bounds(c, Vector3.one * 2 * r); } }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// The position is set at once here, while Unity applies MovePosition during the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 p) => transform.position = p;
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider { get; set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}

	/// <summary>
	/// Only the other collider is filled in here; Unity's Collision also carries contact points,
	/// relative velocity and the other rigidbody and transform.
	/// </summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider?.gameObject;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5, AllLayers = -1;
		static IEnumerable<Collider> Colliders(int mask) => Engine.AllObjects().Where(g => g.activeInHierarchy && (mask & 1 << g.layer) != 0)
			.SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToList();
		/// <summary>
		/// Hits come back sorted nearest first, while Unity leaves the order of RaycastAll results
		/// undefined.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask)) if (c.Raycast(ray, distance, out RaycastHit h)) hits.Add(h);
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hit = all.FirstOrDefault();
			return all.Length > 0;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return Colliders(layerMask).Where(c => c.Touches(position, radius)).ToArray();
		}
		internal static void Triggers(HashSet<(Collider, Collider)> contacts)
		{
			List<Collider> cols = Colliders(AllLayers).ToList();
			HashSet<Collider> live = new HashSet<Collider>(cols);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			Rigidbody[] rb = cols.Select(c => c.attachedRigidbody).ToArray();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if ((a.isTrigger || b.isTrigger) && (rb[i] != null || rb[j] != null) && a.gameObject != b.gameObject && (rb[i] == null || rb[i] != rb[j]) && a.Overlaps(b))
						now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
				}
			foreach (var p in now) Fire(p, contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in contacts.ToList()) if (!now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2)) Fire(p, "OnTriggerExit");
			contacts.Clear();
			contacts.UnionWith(now);
		}
		static void Fire((Collider a, Collider b) p, string message)
		{
			if (p.a.destroyed || p.b.destroyed) return;
			Engine.Send(p.a.gameObject, message, p.b, SendMessageOptions.DontRequireReceiver);
			if (p.a.destroyed || p.b.destroyed) return;
			Engine.Send(p.b.gameObject, message, p.a, SendMessageOptions.DontRequireReceiver);
		}
	}
}
