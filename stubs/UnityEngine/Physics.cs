// Stand-in for the engine (UnityEngine): colliders, rigid bodies and physics queries, as far as the race relies on
// them. Each fixed step a body takes its constant force into its velocity and its velocity into its position, and
// stops at the non-trigger colliders that have no body; trigger overlaps and contacts send OnTrigger*/OnCollision*.
// Left out: shapes are their world boxes (axis-aligned, rotation ignored), bodies pass through each other, there is
// no mass, friction, bounce, rotation, gravity setting or layer collision matrix; queries see every enabled collider
// of the masked layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal static readonly List<Collider> all = new List<Collider>();

		public Collider() { all.Add(this); }

		public bool enabled { get; set; } = true;
		public bool isTrigger;

		// World-space box of the shape, from its transform's position and scale.
		public Bounds bounds { get { return new Bounds(transform.position + Vector3.Scale(Center, transform.lossyScale), Vector3.Scale(Extent, transform.lossyScale)); } }

		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Extent { get { return Vector3.zero; } }

		// The body the collider moves with: a Rigidbody on its object or above it.
		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.components.Find(c => c is Rigidbody && !c.destroyed) is Rigidbody r) return r;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;

		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Extent { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		internal override Vector3 Extent { get { return Vector3.one * (2f * radius); } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public Vector3 center { get; set; }

		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Extent { get { return new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius); } }
	}

	public class Rigidbody : Component
	{
		internal static readonly List<Rigidbody> all = new List<Rigidbody>();

		public Rigidbody() { all.Add(this); }

		public Vector3 velocity { get; set; }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
	}

	public class Collision
	{
		internal Collision(Collider collider, Vector3 relativeVelocity)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
		}

		public Vector3 relativeVelocity { get; }
		public Collider collider { get; }
	}

	public struct Ray
	{
	}

	public struct RaycastHit
	{
		internal RaycastHit(Collider collider, Vector3 point)
		{
			this.collider = collider;
			this.point = point;
		}

		public Collider collider { get; }
		public Vector3 point { get; }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		internal static int NameToLayer(string layerName) { return System.Numerics.BitOperations.Log2((uint)GetMask(layerName)); }

		// Built-in layers keep their numbers; each other name gets the next free user layer (8..31) when first asked for.
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			lock (names)
				foreach (string n in layerNames)
				{
					if (string.IsNullOrEmpty(n)) continue;
					int i = names.IndexOf(n);
					if (i < 0 && names.Count < 32)
					{
						i = names.Count;
						names.Add(n);
					}
					if (i >= 0) mask |= 1 << i;
				}
			return mask;
		}
	}

	public class Physics
	{
		const float Skin = 1e-3f;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), overlapping = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return Raycast(origin, direction, out _, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = RaycastAll(origin, direction, maxDistance, layerMask).OrderBy(h => Vector3.Distance(origin, h.point)).FirstOrDefault();
			return hitInfo.collider != null;
		}

		// A ray without an origin (a screen point: no device touches the screen here) hits nothing.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layermask)
		{
			Vector3 d = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layermask))
			{
				// The slab test: the ray's distances into and out of the box on each axis.
				Box(c, out float[] lo, out float[] hi);
				float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z };
				float near = 0f, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(v[i]) < 1e-9f)
					{
						if (o[i] < lo[i] || o[i] > hi[i]) far = -1f;
						continue;
					}
					float a = (lo[i] - o[i]) / v[i], b = (hi[i] - o[i]) / v[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near <= far) hits.Add(new RaycastHit(c, origin + d * near));
			}
			return hits.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			float[] p = { position.x, position.y, position.z };
			return Colliders(layerMask).Any(c =>
			{
				Box(c, out float[] lo, out float[] hi);
				float distance = 0f;
				for (int i = 0; i < 3; i++)
				{
					float outside = Math.Max(lo[i] - p[i], Math.Max(0f, p[i] - hi[i]));
					distance += outside * outside;
				}
				return distance <= radius * radius;
			});
		}

		// The enabled colliders of active scene objects on the masked layers.
		static Collider[] Colliders(int layerMask)
		{
			Collider.all.RemoveAll(c => c.destroyed);
			return Collider.all.Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && !c.gameObject.isAsset && c.gameObject.activeInHierarchy).ToArray();
		}

		static void Box(Collider c, out float[] lo, out float[] hi)
		{
			Bounds b = c.bounds;
			Vector3 min = b.center - b.size * 0.5f, max = b.center + b.size * 0.5f;
			lo = new[] { min.x, min.y, min.z };
			hi = new[] { max.x, max.y, max.z };
		}

		static bool Overlap(Collider a, Collider b)
		{
			Box(a, out float[] alo, out float[] ahi);
			Box(b, out float[] blo, out float[] bhi);
			for (int i = 0; i < 3; i++)
				if (!(alo[i] < bhi[i] - Skin && ahi[i] > blo[i] + Skin)) return false;
			return true;
		}

		// One fixed step: bodies move and stop at the colliders without a body (y, then x, then z), then the contacts
		// and trigger overlaps of this step are told to both sides.
		internal static void Step(float dt)
		{
			Collider[] all = Colliders(-1);
			Dictionary<Collider, Rigidbody> bodyOf = all.ToDictionary(c => c, c => c.body);
			Collider[] walls = all.Where(c => !c.isTrigger && bodyOf[c] == null).ToArray();
			var nowTouching = new HashSet<(Collider, Collider)>();
			Rigidbody.all.RemoveAll(r => r.destroyed);
			foreach (Rigidbody body in Rigidbody.all.Where(r => !r.gameObject.isAsset && r.gameObject.activeInHierarchy).ToArray())
			{
				if (body.gameObject.components.Find(c => c is ConstantForce) is ConstantForce force && force.enabled) body.velocity += force.force * dt;
				Collider[] own = all.Where(c => !c.isTrigger && bodyOf[c] == body).ToArray();
				foreach (int i in new[] { 1, 0, 2 })
				{
					Vector3 v = body.velocity;
					float move = (i == 0 ? v.x : i == 1 ? v.y : v.z) * dt;
					if (move == 0f) continue;
					body.transform.position += Axis(i, move);
					foreach (Collider c in own)
						foreach (Collider wall in walls)
						{
							if (!Overlap(c, wall)) continue;
							Box(c, out float[] lo, out float[] hi);
							Box(wall, out float[] wlo, out float[] whi);
							body.transform.position += Axis(i, move > 0 ? wlo[i] - hi[i] : whi[i] - lo[i]);
							body.velocity = new Vector3(i == 0 ? 0f : v.x, i == 1 ? 0f : v.y, i == 2 ? 0f : v.z);
							nowTouching.Add((c, wall));
						}
				}
			}
			foreach (var pair in nowTouching)
				Tell(pair, touching.Contains(pair) ? "OnCollisionStay" : "OnCollisionEnter", c => new Collision(c, c.body == null ? Vector3.zero : c.body.velocity));
			foreach (var pair in touching.Where(p => !nowTouching.Contains(p)).ToArray())
				Tell(pair, "OnCollisionExit", c => new Collision(c, Vector3.zero));
			touching = nowTouching;

			var nowOverlapping = new HashSet<(Collider, Collider)>();
			foreach (Collider a in all.Where(c => bodyOf[c] != null))
				foreach (Collider b in all)
					if (a != b && (a.isTrigger || b.isTrigger) && bodyOf[b] != bodyOf[a] && !nowOverlapping.Contains((b, a)) && Overlap(a, b))
						nowOverlapping.Add((a, b));
			foreach (var pair in nowOverlapping)
				Tell(pair, overlapping.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", c => c);
			foreach (var pair in overlapping.Where(p => !nowOverlapping.Contains(p)).ToArray())
				Tell(pair, "OnTriggerExit", c => c);
			overlapping = nowOverlapping;
		}

		static Vector3 Axis(int i, float d) { return new Vector3(i == 0 ? d : 0f, i == 1 ? d : 0f, i == 2 ? d : 0f); }

		// Each side's scripts (on the collider's object and, where other, its body's) hear of the other side.
		static void Tell((Collider a, Collider b) pair, string message, Func<Collider, object> about)
		{
			foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
			{
				if (self.destroyed || other.destroyed) continue;
				var objects = new List<GameObject> { self.gameObject };
				if (self.body != null && self.body.gameObject != self.gameObject) objects.Add(self.body.gameObject);
				foreach (GameObject go in objects)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && Life.Alive(mb)) Life.Call(mb, message, new[] { about(other) });
			}
		}

		internal static void Clear()
		{
			Collider.all.Clear();
			Rigidbody.all.Clear();
			touching.Clear();
			overlapping.Clear();
		}
	}
}
