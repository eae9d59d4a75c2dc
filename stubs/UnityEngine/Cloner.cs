// Part of the UnityEngine stand-in (no Unity counterpart): Object.Instantiate's deep clone. A GameObject tree is
// copied object by object (name, tag, layer, activeSelf, local transform, components of the same types); then the
// components' serialized fields are copied: for stand-in types (this assembly) every instance field but
// [NonSerialized] ones and delegates; for game types public fields not [NonSerialized] and [SerializeField] ones.
// [Serializable] class instances, arrays and lists are copied deeply; references to objects inside the copied tree
// point to their copies. The root is named "<name>(Clone)"; Awake/OnEnable run once the whole tree exists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			if (srcRoot == null && original is Component) srcRoot = ((Component)original).m_GameObject;
			if (srcRoot == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			World.s_Silent++;
			try
			{
				root = CopyTree(srcRoot, map, pairs);
				foreach (KeyValuePair<Component, Component> p in pairs)
					CopyFields(p.Key, p.Value, map);
				root.m_Name = srcRoot.m_Name + "(Clone)";
				Transform t = root.m_Transform;
				// the clone has no parent; it stands where the original stands unless told otherwise
				t.m_LocalPosition = position.HasValue ? position.Value : srcRoot.m_Transform.position;
				t.m_LocalRotation = rotation.HasValue ? rotation.Value : srcRoot.m_Transform.rotation;
			}
			finally { World.s_Silent--; }
			World.Refresh(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.m_Name);
			dst.m_Tag = src.m_Tag;
			dst.m_Layer = src.m_Layer;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = dst;
			Transform st = src.m_Transform, dt = dst.m_Transform;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			map[st] = dt;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = dst;
				dst.m_Components.Add(copy);
				World.RegisterComponent(copy);
				if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject childCopy = CopyTree(child.m_GameObject, map, pairs);
				childCopy.m_Transform.m_Parent = dt;
				dt.m_Children.Add(childCopy.m_Transform);
			}
			return dst;
		}

		// The fields Instantiate copies for a type, base classes included, the engine's own bookkeeping excluded.
		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (s_Fields.TryGetValue(type, out result)) return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (stub || ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType)))
						list.Add(f);
				}
			}
			s_Fields[type] = result = list.ToArray();
			return result;
		}

		// What Unity serializes in a game class's field (anything else keeps the value the constructor gave it).
		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Assembly == typeof(Object).Assembly)
				|| (!t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false));
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, f.DeclaringType.Assembly == typeof(Object).Assembly));
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool stub)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null)
			{
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = copy;
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, stub), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				map[v] = list;
				foreach (object item in (IList)v) list.Add(CopyValue(item, map, stub));
				return list;
			}
			if (t.IsValueType)
			{
				if (t.Assembly == typeof(Object).Assembly) return v;  // Vector3, Color, ...
				if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
				object box = System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(v);  // a boxed copy, filled in place
				CopyFields(v, box, map);
				return box;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) || (stub && t.Assembly == typeof(Object).Assembly))
			{
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				map[v] = copy;
				CopyFields(v, copy, map);
				return copy;
			}
			if (stub && v is ICollection && t.GetConstructor(new Type[] { t }) == null)
			{
				// other collections of stand-ins (dictionaries, sets): a new collection with the same items
				foreach (Type iface in t.GetInterfaces())
				{
					ConstructorInfo ctor = t.GetConstructor(new Type[] { iface });
					if (ctor != null && iface.IsGenericType) return ctor.Invoke(new object[] { v });
				}
			}
			return v;
		}
	}
}
