// Stand-in for UnityEngine.Transform (and the Space enum): the hierarchy (parent, children, sibling order,
// Find/FindChild by path) and local/world position, rotation and scale composed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
		internal Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);
		internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		// ---- hierarchy ----
		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent == (object)m_Parent) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null) parent.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent == null ? new Vector3(1f, 1f, 1f) : parent.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			World.Refresh(m_GameObject);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null) t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index) { return m_Children[index]; }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_Children)
					if (c.m_GameObject.m_Name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }



		public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }

		// ---- local values ----
		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		// ---- world values ----
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : Mul(m_Parent.rotation, m_LocalRotation); }
			set { m_LocalRotation = m_Parent == null ? value : Mul(Inv(m_Parent.rotation), value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// The local scales are multiplied straight up the chain and rotations are ignored, unlike
		/// Unity, which also accounts for rotation. For example, take a child turned 90° about z
		/// under a parent scaled (2, 1, 1). Unity gives the child an x of 1 there, but this gives
		/// 2.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_LocalScale;
				for (Transform t = m_Parent; t != null; t = t.m_Parent)
					s = new Vector3(s.x * t.m_LocalScale.x, s.y * t.m_LocalScale.y, s.z * t.m_LocalScale.z);
				return s;
			}
		}

		/// <summary>
		/// The setter rotates about z alone, using the angle of value's x and y, and drops its z.
		/// Unity instead sets rotation to FromToRotation from the x axis to value, so in Unity a
		/// vector with a z part tilts the object out of the XY plane.
		/// </summary>
		public Vector3 right
		{
			get { return Rot(rotation, new Vector3(1f, 0f, 0f)); }
			// the game points 2D projectiles along a direction in the XY plane
			set { rotation = Quaternion.Euler(new Vector3(0f, 0f, (float)(Math.Atan2(value.y, value.x) * 180.0 / Math.PI))); }
		}

		// ---- conversions ----
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = Rot(m_LocalRotation, new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z));
			v = new Vector3(v.x + m_LocalPosition.x, v.y + m_LocalPosition.y, v.z + m_LocalPosition.z);
			return m_Parent == null ? v : m_Parent.TransformPoint(v);
		}


		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			v = Rot(Inv(m_LocalRotation), new Vector3(v.x - m_LocalPosition.x, v.y - m_LocalPosition.y, v.z - m_LocalPosition.z));
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}


		public Vector3 TransformDirection(Vector3 d) { return Rot(rotation, d); }

		// ---- moving ----
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			Vector3 d = relativeTo == Space.World ? translation : TransformDirection(translation);
			Vector3 p = position;
			position = new Vector3(p.x + d.x, p.y + d.y, p.z + d.z);
		}


		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) m_LocalRotation = Mul(m_LocalRotation, q);
			else rotation = Mul(q, rotation);
		}


		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			double len = Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			if (len == 0) return;
			double half = angle * Math.PI / 360.0;
			float s = (float)(Math.Sin(half) / len);
			Quaternion q = new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
			if (relativeTo == Space.Self) m_LocalRotation = Mul(m_LocalRotation, q);
			else rotation = Mul(q, rotation);
		}

		// ---- quaternion helpers (unit quaternions) ----
		internal static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal static Quaternion Inv(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		internal static Vector3 Rot(Quaternion q, Vector3 v)
		{
			// v' = v + 2w (u x v) + 2 u x (u x v), u = (x, y, z)
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
	}
}
