// Stand-in for the Unity engine's physics and camera: Rigidbody velocity, trigger colliders
// (sphere and box) sending OnTriggerEnter, and an orthographic Camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[SerializeField] Vector3 m_Velocity;
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		internal virtual Vector3 Extents { get { return Vector3.zero; } }
		internal virtual Vector3 Center { get { return transform.position; } }
		internal virtual float Radius { get { return -1f; } }

		// The point of the collider nearest to position: position itself when it lies inside.
		public Vector3 ClosestPoint(Vector3 position)
		{
			Vector3 d = position - Center, e = Extents;
			if (Radius >= 0) return d.magnitude <= Radius ? position : Center + d.normalized * Radius;
			return Center + new Vector3(Mathf.Clamp(d.x, -e.x, e.x), Mathf.Clamp(d.y, -e.y, e.y), Mathf.Clamp(d.z, -e.z, e.z));
		}

		internal static bool Overlap(Collider a, Collider b)
		{
			if (a.Radius >= 0 && b.Radius >= 0) return (a.Center - b.Center).magnitude <= a.Radius + b.Radius;
			if (a.Radius >= 0 || b.Radius >= 0)
			{
				Collider s = a.Radius >= 0 ? a : b, box = s == a ? b : a;
				return (s.Center - box.ClosestPoint(s.Center)).magnitude <= s.Radius;
			}
			// Boxes stay axis-aligned in world space in this stub and ignore the transform's
			// rotation, unlike Unity's BoxCollider, which turns with its transform.
			Vector3 dd = a.Center - b.Center;
			return Mathf.Abs(dd.x) <= a.Extents.x + b.Extents.x && Mathf.Abs(dd.y) <= a.Extents.y + b.Extents.y && Mathf.Abs(dd.z) <= a.Extents.z + b.Extents.z;
		}
	}

	public class SphereCollider : Collider
	{
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] Vector3 m_Center;
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		internal override Vector3 Center { get { return transform.TransformPoint(m_Center); } }
		internal override float Radius
		{
			get { Vector3 s = transform.lossyScale; return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Size = Vector3.one;
		[SerializeField] Vector3 m_Center;
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		internal override Vector3 Center { get { return transform.TransformPoint(m_Center); } }
		internal override Vector3 Extents
		{
			get { Vector3 s = Vector3.Scale(m_Size, transform.lossyScale) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
		}
	}

	static class Physics
	{
		static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

		// Moves the rigidbodies, then sends OnTriggerEnter to both objects of each pair that starts
		// to overlap where one has a Rigidbody.
		internal static void Step()
		{
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
				if (rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * Time.deltaTime;
			Collider[] all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					// Every overlapping pair counts as a trigger in this stub, with no isTrigger
					// check, unlike Unity, which sends OnTriggerEnter only when one of the two
					// colliders is a trigger.
					if (a.gameObject == b.gameObject || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
					if (Collider.Overlap(a, b)) now.Add((a, b));
				}
			foreach (var pair in now.Where(p => !_touching.Contains(p)).ToArray())
			{
				if (pair.Item1.gameObject.activeInHierarchy && pair.Item1.enabled) pair.Item1.gameObject.SendMessage("OnTriggerEnter", pair.Item2, SendMessageOptions.DontRequireReceiver);
				if (pair.Item2.gameObject.activeInHierarchy && pair.Item2.enabled) pair.Item2.gameObject.SendMessage("OnTriggerEnter", pair.Item1, SendMessageOptions.DontRequireReceiver);
			}
			_touching.Clear();
			_touching.UnionWith(now);
		}
	}

	public class Camera : Behaviour
	{
		[SerializeField] float m_OrthographicSize = 5f;
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		/// <summary>
		/// This stub returns any Camera in the scene, while Unity's Camera.main returns only a
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

		// Orthographic, looking down z: the screen's height spans twice orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}
}
