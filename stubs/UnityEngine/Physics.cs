// Stand-in for the engine (UnityEngine): colliders, rigid bodies and physics queries. There is no physics world:
// shapes keep their values, queries hit nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// World-space box of the shape, from its transform's position and scale.
		public Bounds bounds { get { return new Bounds(transform.position + Vector3.Scale(Center, transform.lossyScale), Vector3.Scale(Extent, transform.lossyScale)); } }

		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Extent { get { return Vector3.zero; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }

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
		public Vector3 velocity { get; set; }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; }
		public Collider collider { get; }
	}

	public struct Ray
	{
	}

	public struct RaycastHit
	{
		public Collider collider { get; }
		public Vector3 point { get; }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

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
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return false; }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layermask) { return new RaycastHit[0]; }
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return false; }
	}
}
