// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, its Transform and components,
// Find/FindGameObjectWithTag over the live scene, Get/AddComponent(s), SendMessage.
//
// Internal API for the other stand-ins (same assembly):
// - `go.isPrefabAsset = true` marks a template (what Resources.Load returns): an object flagged so, and every object
//   below it, gets no messages (no Awake/OnEnable/Start/Update...), is not found by Find, FindGameObjectWithTag or
//   FindObjectsOfType, and its components stay un-awoken. Instantiate clones it into live objects (flag not copied).
//   Set the flag on each object right after `new GameObject(name)`, before AddComponent, or build the tree inside
//   GameObject.BeginSilent()/EndSilent().
// - GameObject.BeginSilent()/EndSilent(): while silent (nestable), AddComponent, SetActive, enabled and parenting
//   send no messages.
// - Cloning (Instantiate) copies fields of stand-in components (types in this assembly) except [NonSerialized]
//   fields and delegates; mark runtime-only state of a stand-in [NonSerialized] so that clones start fresh.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal string m_Tag = "Untagged";
		internal int m_Layer;
		internal bool isPrefabAsset;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			World.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		public bool CompareTag(string tag) { return m_Tag == tag; }

		public int layer
		{
			get { return m_Layer; }
			set { m_Layer = value; }
		}

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			World.Refresh(this);
		}

		// Prefab template (this object or one above it flagged): no messages, not found.
		internal bool IsPrefab
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (t.m_GameObject.isPrefabAsset) return true;
				return false;
			}
		}

		// ---- silent mode (for the prefab loader and Instantiate) ----
		internal static void BeginSilent() { World.s_Silent++; }
		internal static void EndSilent() { World.s_Silent--; }

		// ---- components ----
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_Transform;
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			World.RegisterComponent(c);
			World.RefreshComponent(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T && !c.m_Destroyed) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T && !c.m_Destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			Component c = GetComponentInChildren(typeof(T), includeInactive);
			return c == null ? default(T) : (T)(object)c;
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in m_Transform.m_Children)
			{
				c = child.m_GameObject.GetComponentInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(typeof(T), includeInactive, c => list.Add((T)(object)c));
			return list.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list.Add);
			return list.ToArray();
		}

		internal void CollectInChildren(Type type, bool includeInactive, Action<Component> add)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) add(c);
			foreach (Transform child in m_Transform.m_Children)
				child.m_GameObject.CollectInChildren(type, includeInactive, add);
		}

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = World.SendToObject(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- finding ----
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				bool rooted = name.StartsWith("/");
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = path.Substring(0, slash);
				string rest = path.Substring(slash + 1);
				foreach (GameObject go in World.LiveObjects())
				{
					if (go.m_Name != first || !go.activeInHierarchy) continue;
					if (rooted && go.m_Transform.m_Parent != null) continue;
					Transform t = go.m_Transform.Find(rest);
					if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
				}
				return null;
			}
			foreach (GameObject go in World.LiveObjects())
				if (go.m_Name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in World.LiveObjects())
				if (go.m_Tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}
}
