// Part of the UnityEngine stand-in (no Unity counterpart): the scene's bookkeeping behind Object, GameObject and
// EngineHost: the live objects, the component lifecycle (Awake, OnEnable, Start, OnDisable, OnDestroy), message
// dispatch by reflection to every Component declaring the method, and destruction at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		static readonly List<Component> s_PendingStart = new List<Component>();
		static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
		internal static int s_Silent;

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static void RegisterComponent(Component c) { s_Components.Add(c); }

		// Live scene objects: not destroyed, not prefab templates.
		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.IsPrefab) yield return go;
		}

		// Components (or GameObjects) of the type on live objects active in the hierarchy.
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in LiveObjects())
					if (go.activeInHierarchy) yield return go;
				yield break;
			}
			if (type == typeof(Transform))
			{
				foreach (GameObject go in LiveObjects())
					if (go.activeInHierarchy) yield return go.transform;
				yield break;
			}
			foreach (Component c in s_Components.ToArray())
				if (type.IsInstanceOfType(c) && !c.m_Destroyed && c.m_GameObject.activeInHierarchy && !c.m_GameObject.IsPrefab)
					yield return c;
		}

		// ---- lifecycle ----
		// Brings the components of the object and its children in line with their active/enabled state.
		internal static void Refresh(GameObject go)
		{
			if (s_Silent > 0 || go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
				RefreshComponent(c);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				Refresh(child.m_GameObject);
		}

		internal static void RefreshComponent(Component c)
		{
			if (s_Silent > 0 || c.m_Destroyed || c.m_Destroying) return;
			GameObject go = c.m_GameObject;
			bool active = go.activeInHierarchy && !go.IsPrefab;
			if (active && !c.m_Awoken)
			{
				c.m_Awoken = true;
				Messages.Send(c, "Awake", null);
				if (c.m_Destroyed || c.m_Destroying) return;
				active = go.activeInHierarchy;
			}
			if (!active && c is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)c);
			bool on = active && (!(c is Behaviour) || ((Behaviour)c).m_Enabled);
			if (on == c.m_On) return;
			c.m_On = on;
			if (on)
			{
				if (!c.m_Started) s_PendingStart.Add(c);
				Messages.Send(c, "OnEnable", null);
			}
			else
				Messages.Send(c, "OnDisable", null);
		}

		internal static void RunPendingStarts()
		{
			for (int i = 0; i < s_PendingStart.Count; i++)
			{
				Component c = s_PendingStart[i];
				if (c.m_Started || c.m_Destroyed || !c.m_On) continue;
				c.m_Started = true;
				Messages.Send(c, "Start", null);
			}
			s_PendingStart.Clear();
		}

		// Sends a per-frame message (Update, LateUpdate, FixedUpdate) to every started, enabled component.
		internal static void Tick(string message)
		{
			foreach (Component c in s_Components.ToArray())
				if (c.m_On && c.m_Started && !c.m_Destroyed && Messages.Has(c.GetType(), message))
					Messages.Send(c, message, null);
		}

		// Sends a message to every component of the live objects active in the hierarchy.
		internal static void SendToAll(string message, object arg)
		{
			foreach (Component c in s_Components.ToArray())
				if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy && !c.m_GameObject.IsPrefab && Messages.Has(c.GetType(), message))
					Messages.Send(c, message, arg);
		}

		internal static bool SendToObject(GameObject go, string message, object arg)
		{
			if (go.m_Destroyed || go.IsPrefab) return false;
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
				if (!c.m_Destroyed && Messages.Find(c.GetType(), message, arg) != null)
				{
					received = true;
					Messages.Send(c, message, arg);
				}
			return received;
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay));
		}

		internal static void ProcessDestroys()
		{
			List<KeyValuePair<Object, double>> due = new List<KeyValuePair<Object, double>>();
			for (int i = s_PendingDestroy.Count - 1; i >= 0; i--)
				if (s_PendingDestroy[i].Value <= Time.s_Time + 1e-6)
				{
					due.Insert(0, s_PendingDestroy[i]);
					s_PendingDestroy.RemoveAt(i);
				}
			foreach (KeyValuePair<Object, double> d in due)
				if (!Object.IsNull(d.Key)) DestroyNow(d.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
				go.m_Transform.m_Parent = null;
				DestroyTree(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				DestroyComponent(c);
				c.m_GameObject.m_Components.Remove(c);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
				DestroyComponent(c);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				DestroyTree(child.m_GameObject);
			go.m_Transform.m_Children.Clear();
			go.m_Destroyed = true;
			s_Objects.RemoveAll(o => ReferenceEquals(o, go));
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed || c.m_Destroying) return;
			c.m_Destroying = true;
			if (c.m_On)
			{
				c.m_On = false;
				Messages.Send(c, "OnDisable", null);
			}
			if (c.m_Awoken) Messages.Send(c, "OnDestroy", null);
			if (c is MonoBehaviour)
			{
				Coroutines.StopAll((MonoBehaviour)c);
				Invokes.Cancel((MonoBehaviour)c, null);
			}
			c.m_Destroyed = true;
			s_Components.RemoveAll(o => ReferenceEquals(o, c));
		}

		// Clears the scene: every live object is destroyed (with OnDisable/OnDestroy); prefab templates are left to
		// whoever holds them but no longer listed.
		internal static void Clear()
		{
			// an OnDestroy may make new objects: clear again until none is left
			for (int pass = 0; pass < 3; pass++)
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.IsPrefab)
						DestroyNow(go);
			s_Objects.RemoveAll(go => go.m_Destroyed || go.IsPrefab);
			s_Components.RemoveAll(c => c.m_Destroyed || c.m_GameObject.IsPrefab);
			s_PendingStart.Clear();
			s_PendingDestroy.Clear();
		}
	}

	// Finds message methods by name (public or not, inherited too) and calls them; exceptions are logged as Unity does.
	internal static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] Candidates(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Cache.TryGetValue(type, out byName))
				s_Cache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
							list.Add(m);
				byName[name] = found = list.ToArray();
			}
			return found;
		}

		internal static bool Has(Type type, string name) { return Candidates(type, name).Length > 0; }

		// The most derived method of that name taking the argument, else one taking nothing; with no argument,
		// one taking nothing first.
		internal static MethodInfo Find(Type type, string name, object arg)
		{
			MethodInfo zero = null, one = null;
			foreach (MethodInfo m in Candidates(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					if (zero == null) zero = m;
				}
				else if (one == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
					one = m;
			}
			return arg == null ? (zero ?? one) : (one ?? zero);
		}

		internal static void Send(Component c, string name, object arg)
		{
			MethodInfo m = Find(c.GetType(), name, arg);
			if (m == null) return;
			object result = Call(c, m, arg);
			// Start (or any message) written as a coroutine runs as one
			IEnumerator routine = result as IEnumerator;
			if (routine != null && c is MonoBehaviour)
				Coroutines.Start((MonoBehaviour)c, routine, null);
		}

		internal static object Call(object target, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
