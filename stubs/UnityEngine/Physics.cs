// Stand-in for Unity's physics: axis-aligned boxes only, no forces. Each fixed step sends the
// trigger messages where a trigger box overlaps another box, and OnCollisionEnter where two solid
// boxes start to overlap, to the scripts on both objects; Raycast and OverlapSphere test the same
// boxes, passing over layer 2 (Ignore Raycast) as Unity's default mask does. Boxes of one object
// tree never touch each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual Vector3 Center { get { return transform.position; } }
		internal virtual Vector3 Extents { get { return Vector3.zero; } }
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal override Vector3 Center { get { return transform.position + transform.rotation * center; } }
		internal override Vector3 Extents { get { return size * 0.5f; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static Collider[] All()
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToArray();
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = a.Center - b.Center, e = a.Extents + b.Extents;
			return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
		}

		static void Tell(Collider to, string message, object arg)
		{
			foreach (MonoBehaviour b in to.GetComponents<MonoBehaviour>())
				if (!to.destroyed) Engine.Send(b, message, arg);
		}

		internal static void Step()
		{
			Collider[] all = All();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if (all[i].transform.root != all[j].transform.root && Overlap(all[i], all[j]))
						now.Add((all[i], all[j]));
			foreach (var (a, b) in now)
			{
				bool known = contacts.Contains((a, b));
				if (a.isTrigger || b.isTrigger)
				{
					string message = known ? "OnTriggerStay" : "OnTriggerEnter";
					Tell(a, message, b);
					Tell(b, message, a);
				}
				else if (!known)
				{
					var point = new[] { new ContactPoint { point = (a.Center + b.Center) * 0.5f } };
					Tell(a, "OnCollisionEnter", new Collision { collider = b, contacts = point });
					Tell(b, "OnCollisionEnter", new Collision { collider = a, contacts = point });
				}
			}
			foreach (var (a, b) in contacts)
			{
				if (now.Contains((a, b)) || !a.Live || !b.Live || !(a.isTrigger || b.isTrigger)) continue;
				Tell(a, "OnTriggerExit", b);
				Tell(b, "OnTriggerExit", a);
			}
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static IEnumerable<Collider> Queried() { return All().Where(c => c.gameObject.layer != 2); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			Vector3 dir = direction.normalized;
			foreach (Collider c in Queried())
			{
				Vector3 lo = c.Center - c.Extents, hi = c.Center + c.Extents;
				float near = 0f, far = maxDistance;
				bool inside = true, miss = false;
				for (int k = 0; k < 3 && !miss; k++)
				{
					float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z;
					float d = k == 0 ? dir.x : k == 1 ? dir.y : dir.z;
					float l = k == 0 ? lo.x : k == 1 ? lo.y : lo.z;
					float h = k == 0 ? hi.x : k == 1 ? hi.y : hi.z;
					if (o < l || o > h) inside = false;
					if (Math.Abs(d) < 1e-8f) { miss = o < l || o > h; continue; }
					float t1 = (l - o) / d, t2 = (h - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				// A ray that starts inside a box does not hit it.
				if (miss || inside || near >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { distance = near, point = origin + dir * near, collider = c };
			}
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Queried().Where(c =>
			{
				Vector3 lo = c.Center - c.Extents, hi = c.Center + c.Extents;
				var nearest = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
				return (nearest - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}
	}
}
