// Stands in for Unity's physics, plainly: colliders are boxes (bounds from the transform), raycasts hit those boxes.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return Host.BoxBounds(transform, center, size); } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				// The sphere becomes the cube around it, so rays can hit its corners, unlike
				// Unity.
				return new Bounds(transform.position, Vector3.one * 2 * r);
			}
		}
	}

	public class Rigidbody : Component { }

	public struct RaycastHit
	{
		public float distance;
	}

	public static class Physics
	{
		internal static readonly HashSet<long> ignored = new HashSet<long>();

		internal static long Key(Collider a, Collider b) { return a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id; }

		public static void IgnoreCollision(Collider collider1, Collider collider2) { ignored.Add(Key(collider1, collider2)); }

		// The nearest collider of an active object on a layer in the mask.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			var ray = new Ray(origin, direction);
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (var c in Host.Colliders())
			{
				float d;
				if ((layerMask & 1 << c.gameObject.layer) == 0 || !c.bounds.IntersectRay(ray, out d) || d > distance || hit && d >= hitInfo.distance) continue;
				hit = true;
				hitInfo = new RaycastHit { distance = d };
			}
			return hit;
		}
	}
}
