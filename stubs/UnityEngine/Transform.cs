// Stand-in for Unity's Transform and RectTransform: a real hierarchy with local and world pose.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		internal void TakeOver(Transform old)
		{
			m_Parent = old.m_Parent;
			if (m_Parent != null)
				m_Parent.m_Children[m_Parent.m_Children.IndexOf(old)] = this;
			m_Children.AddRange(old.m_Children);
			foreach (var c in m_Children)
				c.m_Parent = this;
			m_LocalPosition = old.m_LocalPosition;
			m_LocalRotation = old.m_LocalRotation;
			m_LocalScale = old.m_LocalScale;
		}

		internal IEnumerable<Transform> Walk()
		{
			yield return this;
			foreach (var c in m_Children.ToList())
				foreach (var d in c.Walk())
					yield return d;
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value.Safe(); } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value.Safe() : Quaternion.Inverse(m_Parent.rotation) * value.Safe(); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }

		/// <summary>
		/// Only direct children are searched, by exact name. Unity's Transform.Find also accepts a
		/// slash-separated path to a deeper descendant, and such a path finds nothing here.
		/// </summary>
		public Transform Find(string n) { return m_Children.FirstOrDefault(c => c.name == n); }

		public bool IsChildOf(Transform p)
		{
			for (var t = this; t != null; t = t.m_Parent)
				if (t == p)
					return true;
			return false;
		}

		/// <summary>
		/// With worldPositionStays true, this stub restores world position and rotation but leaves
		/// localScale untouched. Unity also adjusts the local scale so that the world scale
		/// survives the new parent.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			var before = Walk().Select(x => x.gameObject).Where(g => g.activeInHierarchy).ToList();
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null)
				p.m_Children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
			if (wasActive != gameObject.activeInHierarchy)
				Host.ActivationChanged(gameObject, before);
		}

		public void SetAsLastSibling()
		{
			if (m_Parent != null) {
				m_Parent.m_Children.Remove(this);
				m_Parent.m_Children.Add(this);
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			return Vector3.Scale(Inv(m_LocalScale), Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition));
		}

		public Vector3 TransformVector(Vector3 v) { return TransformPoint(v) - TransformPoint(Vector3.zero); }
		public Vector3 InverseTransformVector(Vector3 v) { return InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		static Vector3 Inv(Vector3 s) { return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z); }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			if (worldPosition != position)
				rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.World)
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
			else
				m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// Here this is a bare field and setting it moves nothing. In Unity, anchoredPosition is a
		/// property whose setter shifts the rect and so its localPosition.
		/// </summary>
		public Vector2 anchoredPosition;
	}
}
