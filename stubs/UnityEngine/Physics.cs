// Stand-in for the Unity engine: plain physics, sphere and axis-aligned box colliders, triggers, Rigidbody, Raycast and LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value { get; set; }

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		// Half extents of the box around the centre; radius for a sphere (else negative).
		internal virtual Vector3 Half => Vector3.zero;
		internal virtual float Radius => -1f;
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		internal override float Radius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}

		internal override Vector3 Half => Vector3.one * Radius;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;

		/// <summary>
		/// The box ignores the object's rotation and has no centre offset, so it stays aligned with
		/// the world axes around the transform's position; in Unity a box collider turns with its
		/// transform.
		/// </summary>
		internal override Vector3 Half
		{
			get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x) * size.x, Math.Abs(s.y) * size.y, Math.Abs(s.z) * size.z) * 0.5f; }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float drag { get; set; }

		// As for a mass of 1.
		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider.attachedRigidbody ? collider.attachedRigidbody.transform : collider.transform;
	}

	public static class Physics
	{
		// Overlapping pairs of the last step, and whether each is a trigger pair.
		internal static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>(new Same());

		sealed class Same : IEqualityComparer<(Collider, Collider)>
		{
			public bool Equals((Collider, Collider) a, (Collider, Collider) b) => ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2);
			public int GetHashCode((Collider, Collider) p) => HashCode.Combine(RuntimeHelpers.GetHashCode(p.Item1), RuntimeHelpers.GetHashCode(p.Item2));
		}

		static Collider[] Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();

		static readonly HashSet<int> ignored = new HashSet<int>();

		static int Pair(int a, int b) => Math.Min(a, b) * 32 + Math.Max(a, b);

		// The layer collision matrix: colliders on an ignored pair of layers never meet.
		public static void IgnoreLayerCollision(int layer1, int layer2) { ignored.Add(Pair(layer1, layer2)); }

		static bool Live(Collider c) => !c.destroyed && c.enabled && EngineHost.Running(c.gameObject);

		// Sphere (radius ra >= 0) or box (half extents ha) at pa, against the same at pb.
		static bool Overlap(Vector3 pa, float ra, Vector3 ha, Vector3 pb, float rb, Vector3 hb)
		{
			if (ra < 0f && rb >= 0f) return Overlap(pb, rb, hb, pa, ra, ha);
			if (ra >= 0f && rb >= 0f) return (pa - pb).sqrMagnitude < (ra + rb) * (ra + rb);
			if (ra >= 0f)
			{
				Vector3 q = new Vector3(Mathf.Clamp(pa.x, pb.x - hb.x, pb.x + hb.x), Mathf.Clamp(pa.y, pb.y - hb.y, pb.y + hb.y), Mathf.Clamp(pa.z, pb.z - hb.z, pb.z + hb.z));
				return (pa - q).sqrMagnitude < ra * ra;
			}
			return Math.Abs(pa.x - pb.x) < ha.x + hb.x && Math.Abs(pa.y - pb.y) < ha.y + hb.y && Math.Abs(pa.z - pb.z) < ha.z + hb.z;
		}

		// One fixed step: bodies move by their velocity, then trigger and collision messages go to each collider's own object.
		internal static void Simulate(float dt)
		{
			foreach (GameObject go in EngineHost.objects.ToArray())
				if (EngineHost.Running(go))
					foreach (Component c in go.components)
						if (c is Rigidbody rb)
						{
							rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
							rb.transform.position += rb.velocity * dt;
						}
			Collider[] cs = Colliders();
			int n = cs.Length;
			Rigidbody[] body = new Rigidbody[n];
			Vector3[] pos = new Vector3[n], half = new Vector3[n];
			float[] radius = new float[n];
			for (int i = 0; i < n; i++)
			{
				body[i] = cs[i].attachedRigidbody;
				pos[i] = cs[i].transform.position;
				radius[i] = cs[i].Radius;
				half[i] = cs[i].Half;
			}
			Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>(new Same());
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					if (body[i] == null && body[j] == null || ReferenceEquals(body[i], body[j])) continue;
					if (ignored.Contains(Pair(cs[i].gameObject.layer, cs[j].gameObject.layer))) continue;
					// Solid pairs only get messages here; nothing stops or separates the bodies,
					// which pass through each other, where Unity would keep them apart.
					if (!Overlap(pos[i], radius[i], half[i], pos[j], radius[j], half[j])) continue;
					now[(cs[i], cs[j])] = cs[i].isTrigger || cs[j].isTrigger;
				}
			Dictionary<(Collider, Collider), bool> old = contacts;
			contacts = now;
			foreach (var p in now)
			{
				bool isNew = !old.ContainsKey(p.Key);
				if (p.Value)
				{
					if (isNew) Both(p.Key, "OnTriggerEnter");
					Both(p.Key, "OnTriggerStay");
				}
				else if (isNew)
				{
					// Only OnCollisionEnter is sent for a solid pair in this stub; Unity also
					// sends OnCollisionStay while they touch and OnCollisionExit when they part.
					Message(p.Key.Item1, "OnCollisionEnter", new Collision { collider = p.Key.Item2 });
					Message(p.Key.Item2, "OnCollisionEnter", new Collision { collider = p.Key.Item1 });
				}
			}
			// A pair whose collider was disabled, destroyed or deactivated is dropped without OnTriggerExit.
			foreach (var p in old)
				if (p.Value && !now.ContainsKey(p.Key) && Live(p.Key.Item1) && Live(p.Key.Item2)) Both(p.Key, "OnTriggerExit");
		}

		static void Both((Collider, Collider) pair, string message)
		{
			Message(pair.Item1, message, pair.Item2);
			Message(pair.Item2, message, pair.Item1);
		}

		// Sent to disabled scripts too, as in Unity.
		static void Message(Collider self, string message, object other)
		{
			if (self.destroyed) return;
			// Only scripts on the collider's own object are reached; Unity also sends these
			// messages to the object of the collider's attached Rigidbody when that is a different
			// object.
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) EngineHost.Send(b, message, other);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		// The nearest collider (triggers too) on a layer of the mask; one that holds the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = Enter(c, origin, d);
				if (t >= 0f && t <= best)
				{
					best = t;
					hitInfo = new RaycastHit { point = origin + d * t, collider = c };
					found = true;
				}
			}
			return found;
		}

		// Distance along the ray to where it enters the collider, or -1.
		static float Enter(Collider c, Vector3 o, Vector3 d)
		{
			Vector3 p = c.transform.position;
			if (c.Radius >= 0f)
			{
				Vector3 oc = o - p;
				float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - c.Radius * c.Radius, disc = b * b - cc;
				if (cc <= 0f || disc < 0f) return -1f;
				float t = -b - (float)Math.Sqrt(disc);
				return t >= 0f ? t : -1f;
			}
			Vector3 h = c.Half;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x - p.x, o.y - p.y, o.z - p.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (Math.Abs(os[i]) > hs[i]) return -1f;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0f ? near : -1f;
		}
	}
}
