// Stands in for the engine's Transform: a 2D hierarchy (position, z rotation and scale pass through the parents).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_Children = new List<Transform>();
		Transform m_Parent;
		public Vector3 localPosition;
		Vector3 m_Euler;
		public Vector3 localEulerAngles { get { return Norm(m_Euler); } set { m_Euler = value; } }
		static Vector3 Norm(Vector3 e) { return new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360)); }
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_Parent)) return;
			Vector3 pos = position, rot = eulerAngles, scale = lossyScale;
			if (!(m_Parent is null)) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (!(p is null)) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				eulerAngles = rot;
				Vector3 ps = p is null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineHost.Sync(gameObject);
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				Transform hit = null;
				foreach (var c in t.m_Children) if (c.name == part) { hit = c; break; }
				if (hit is null) return null;
				t = hit;
			}
			return t;
		}
		public int GetSiblingIndex() { return m_Parent is null ? EngineHost.RootIndex(this) : m_Parent.m_Children.IndexOf(this); }

		// local point -> world point
		internal Vector3 TransformPoint(Vector3 v)
		{
			Vector3 s = new Vector3(v.x * localScale.x, v.y * localScale.y, v.z * localScale.z);
			// Only the z angle turns the point, and x and y angles are kept but ignored, while
			// Unity's Transform applies the full 3D rotation.
			float r = m_Euler.z * Mathf.Deg2Rad, c = (float)System.Math.Cos(r), n = (float)System.Math.Sin(r);
			Vector3 w = localPosition + new Vector3(s.x * c - s.y * n, s.x * n + s.y * c, s.z);
			return m_Parent is null ? w : m_Parent.TransformPoint(w);
		}
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			if (!(m_Parent is null)) w = m_Parent.InverseTransformPoint(w);
			Vector3 d = w - localPosition;
			float r = -m_Euler.z * Mathf.Deg2Rad, c = (float)System.Math.Cos(r), n = (float)System.Math.Sin(r);
			return new Vector3(Div(d.x * c - d.y * n, localScale.x), Div(d.x * n + d.y * c, localScale.y), Div(d.z, localScale.z));
		}

		public Vector3 position
		{
			get { return m_Parent is null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Vector3 eulerAngles
		{
			// World angles are the parent's and the local angles added per axis, which matches
			// Unity only for turns about z.
			get { return Norm(m_Parent is null ? m_Euler : m_Parent.eulerAngles + m_Euler); }
			set { localEulerAngles = m_Parent is null ? value : value - m_Parent.eulerAngles; }
		}
		internal Vector3 lossyScale
		{
			get
			{
				if (m_Parent is null) return localScale;
				Vector3 p = m_Parent.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}
	}
}
