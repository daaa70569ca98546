// Stand-in for the Unity engine's Transform: local and world position, rotation and scale through
// the parents; setting parent keeps the world position, as Unity does.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
		public int childCount { get { return Children.Count; } }
		public Transform GetChild(int index) { return Children[index]; }
		public IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform value, bool worldPositionStays = true)
		{
			// Nothing in this stub stops the new parent from being this transform or one of its
			// children, which Unity refuses.
			if (value == _parent) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (_parent != null) _parent.Children.Remove(this);
			_parent = value;
			if (_parent != null) _parent.Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				m_LocalScale = Divide(scale, _parent == null ? Vector3.one : _parent.lossyScale);
			}
			Engine.Transition(gameObject, was);
		}

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public Vector3 position
		{
			get { return _parent == null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = _parent == null ? value : Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent == null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
	}
}
