// Stand-in for Unity's prefab asset loading: builds a template GameObject tree from the project's plain prefab
// format, Assets/Resources/<path>.prefab.json (Resources.Load("<path>") returns the template; Instantiate clones it).
//
// {"name":"X","tag":"Untagged","layer":0,"active":true,
//  "components":[{"type":"UIPanel","fields":{"depth":3}},
//                {"type":"MainScenePanel","fields":{"windowID_":"EN_UIWID_MAINSCENE","startBtn":"Bg/Start"}}],
//  "children":[{...same shape...}]}
//
// - The root is named after the file, as in Unity; "name" names children. "tag" (default "Untagged"), "layer" (number or
//   layer name, default 0) and "active" (default true) are optional, so are "components" and "children".
// - "type": a component class by simple or full name, from any loaded assembly (game or stand-ins). "Transform" sets
//   the object's own Transform (e.g. {"type":"Transform","fields":{"localPosition":[0,1,0]}}).
// - "fields": each key names a field (public or not, declared on the class or a base class) or else a settable
//   property. Values by the member's type: numbers; strings; bools; enums by member name ("A, B" for flags) or number;
//   structs such as Vector2/Vector3/Color/Rect/Quaternion as an array of their constructor's numbers ([1,2] or [1,2,3]);
//   LayerMask as a number; GameObject/Transform/Component references as a path from the prefab root ("" is the root,
//   "Bg/Start" a grandchild; a component reference takes the first component of the member's type on that object);
//   "@Prefabs/Item" for an asset loaded with Resources.Load (a prefab, or its component of the member's type; also
//   sprites, textures, clips, text); other asset types (Sprite, Texture, AudioClip, TextAsset, Material) by Resources
//   path with or without "@"; arrays and List<T> as JSON arrays of such values; a serializable class or a struct as a
//   JSON object of its fields; null leaves the member null.
// - Left unset (key absent): a serialized field (public and not [NonSerialized], or [SerializeField]) of the game's own
//   components whose type is GameObject, Transform or a concrete Component gets a blank child object named after the
//   field, carrying that component (so a view sets only what it must; write null to keep it empty); serialized arrays
//   and lists of every component are made empty instead of null; serialized fields of a [Serializable] class type get
//   a new instance.
// - All objects of the tree are templates (GameObject.isPrefabAsset, built silently): they get no messages, are not found, do not tick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxBlankDepth = 3;

        private static readonly Dictionary<string, Type> sComponentTypes = new Dictionary<string, Type>();

        private class Pending
        {
            public Component component;
            public JsonData fields;
            public int depth;
        }

        private class Context
        {
            public GameObject root;
            public readonly Dictionary<string, GameObject> paths = new Dictionary<string, GameObject>();
            public readonly List<Pending> components = new List<Pending>();
            public readonly List<GameObject> inactive = new List<GameObject>();
        }

        // The template tree of a prefab file's text; name is the file's name (the root's name).
        internal static GameObject Load(string json, string name)
        {
            GameObject.BeginSilent();
            try
            {
                Context ctx = new Context();
                ctx.root = Build(JsonMapper.ToObject(json), null, string.Empty, name, ctx);
                foreach (Pending pending in ctx.components)
                    SetMembers(pending.component, pending.fields, ctx);
                // Blank children made here may add components of their own to fill, so walk by index.
                for (int i = 0; i < ctx.components.Count; i++)
                    FillUnset(ctx.components[i], ctx);
                foreach (GameObject go in ctx.inactive)
                    go.SetActive(false);
                return ctx.root;
            }
            catch (Exception e)
            {
                throw new FormatException("prefab " + name + ": " + e.Message, e);
            }
            finally
            {
                GameObject.EndSilent();
            }
        }

        private static GameObject Build(JsonData data, GameObject parent, string path, string name, Context ctx)
        {
            if (name == null)
                name = data.ContainsKey("name") && data["name"] != null ? (string)data["name"] : "GameObject";
            GameObject go = NewObject(name, parent);
            if (!ctx.paths.ContainsKey(path)) ctx.paths[path] = go;
            if (data.ContainsKey("tag") && data["tag"] != null) go.tag = (string)data["tag"];
            if (data.ContainsKey("layer") && data["layer"] != null)
                go.layer = data["layer"].IsString ? LayerMask.NameToLayer((string)data["layer"]) : (int)data["layer"];
            if (data.ContainsKey("active") && data["active"] != null && !(bool)data["active"]) ctx.inactive.Add(go);

            if (data.ContainsKey("components") && data["components"] != null)
            {
                JsonData list = data["components"];
                for (int i = 0; i < list.Count; i++)
                {
                    JsonData entry = list[i];
                    string typeName = (string)entry["type"];
                    Type type = FindComponentType(typeName);
                    if (type == null)
                    {
                        Debug.LogError("prefab " + ctx.paths[string.Empty].name + ": no component type " + typeName);
                        continue;
                    }
                    // A component that an earlier one's [RequireComponent] added is the one this entry sets.
                    Component component = go.GetComponents(type)
                        .FirstOrDefault(c => c.GetType() == type && !ctx.components.Any(p => p.component == c));
                    if (component == null) component = go.AddComponent(type);
                    JsonData fields = entry.ContainsKey("fields") ? entry["fields"] : null;
                    ctx.components.Add(new Pending { component = component, fields = fields, depth = 0 });
                }
            }
            foreach (Component component in go.GetComponents(typeof(Component)))
                if (!ctx.components.Any(p => p.component == component))
                    ctx.components.Add(new Pending { component = component, fields = null, depth = 0 });

            if (data.ContainsKey("children") && data["children"] != null)
            {
                JsonData children = data["children"];
                for (int i = 0; i < children.Count; i++)
                {
                    JsonData child = children[i];
                    string childName = child.ContainsKey("name") && child["name"] != null ? (string)child["name"] : "GameObject";
                    Build(child, go, path.Length == 0 ? childName : path + "/" + childName, childName, ctx);
                }
            }
            return go;
        }

        // A new template object, child of parent (or a root).
        private static GameObject NewObject(string name, GameObject parent)
        {
            GameObject go = new GameObject(name);
            go.isPrefabAsset = true;
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        internal static Type FindComponentType(string name)
        {
            Type found;
            if (sComponentTypes.TryGetValue(name, out found) && found != null) return found;
            found = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type type in TypesOf(assembly))
                {
                    if (!typeof(Component).IsAssignableFrom(type)) continue;
                    if (type.FullName == name) { found = type; break; }
                    if (found == null && type.Name == name) found = type;
                }
                if (found != null && found.FullName == name) break;
            }
            sComponentTypes[name] = found;
            return found;
        }

        private static IEnumerable<Type> TypesOf(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        // ---- setting members ----

        private static void SetMembers(object target, JsonData fields, Context ctx)
        {
            if (fields == null || !fields.IsObject) return;
            foreach (string key in fields.Keys)
            {
                FieldInfo field;
                PropertyInfo property;
                FindMember(target.GetType(), key, out field, out property);
                if (field != null) field.SetValue(target, Convert(fields[key], field.FieldType, ctx));
                else if (property != null) property.SetValue(target, Convert(fields[key], property.PropertyType, ctx), null);
                else Debug.LogError("prefab " + ctx.root.name + ": " + target.GetType().Name + " has no field or property " + key);
            }
        }

        private static void FindMember(Type type, string name, out FieldInfo field, out PropertyInfo property)
        {
            field = null;
            property = null;
            for (Type t = type; t != null && field == null; t = t.BaseType)
                field = t.GetField(name, Members);
            if (field != null) return;
            for (Type t = type; t != null && property == null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(name, Members);
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) property = p;
            }
        }

        private static object Convert(JsonData value, Type type, Context ctx)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(object)) return JsonValue(value);
            if (type == typeof(string)) return value.IsString ? (string)value : value.ToJson();
            if (type == typeof(bool))
                return value.IsBoolean ? (bool)value : value.IsString ? bool.Parse((string)value) : Number(value) != 0;
            if (type.IsEnum)
            {
                if (value.IsString) return Enum.Parse(type, ((string)value).Replace('|', ','), true);
                return Enum.ToObject(type, (long)Number(value));
            }
            if (type.IsPrimitive || type == typeof(decimal))
                return System.Convert.ChangeType(Number(value), type, CultureInfo.InvariantCulture);

            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                return Reference((string)value, type, ctx);
            if (typeof(Object).IsAssignableFrom(type))
            {
                string path = (string)value;
                return Resources.Load(path.StartsWith("@") ? path.Substring(1) : path, type);
            }

            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, value.IsArray ? value.Count : 0);
                for (int i = 0; i < array.Length; i++) array.SetValue(Convert(value[i], element, ctx), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                Type element = type.GetGenericArguments()[0];
                if (value.IsArray)
                    for (int i = 0; i < value.Count; i++) list.Add(Convert(value[i], element, ctx));
                return list;
            }

            if (value.IsArray) return Construct(value, type);
            if (value.IsObject)
            {
                object instance = IsSerializableClass(type) ? NewSerializable(type, 0) : Activator.CreateInstance(type, true);
                SetMembers(instance, value, ctx);
                return instance;
            }
            MethodInfo implicitFrom = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters().Length == 1
                    && m.GetParameters()[0].ParameterType == (value.IsString ? typeof(string) : value.IsDouble ? typeof(float) : typeof(int)));
            if (implicitFrom != null)
                return implicitFrom.Invoke(null, new[] { Convert(value, implicitFrom.GetParameters()[0].ParameterType, ctx) });
            throw new FormatException("cannot make a " + type.Name + " from " + value.ToJson());
        }

        private static object JsonValue(JsonData value)
        {
            if (value.IsString) return (string)value;
            if (value.IsBoolean) return (bool)value;
            if (value.IsInt) return (int)value;
            if (value.IsLong) return (long)value;
            if (value.IsDouble) return (double)value;
            return value;
        }

        private static double Number(JsonData value)
        {
            if (value.IsInt) return (int)value;
            if (value.IsLong) return (long)value;
            if (value.IsDouble) return (double)value;
            if (value.IsString) return double.Parse((string)value, CultureInfo.InvariantCulture);
            if (value.IsBoolean) return (bool)value ? 1 : 0;
            throw new FormatException("not a number: " + value.ToJson());
        }

        // A struct or class from the numbers of one of its constructors: [1,2,3] -> new Vector3(1,2,3).
        private static object Construct(JsonData value, Type type)
        {
            foreach (ConstructorInfo ctor in type.GetConstructors())
            {
                ParameterInfo[] parameters = ctor.GetParameters();
                if (parameters.Length != value.Count || !parameters.All(p => p.ParameterType.IsPrimitive)) continue;
                object[] args = new object[parameters.Length];
                for (int i = 0; i < args.Length; i++)
                    args[i] = System.Convert.ChangeType(Number(value[i]), parameters[i].ParameterType, CultureInfo.InvariantCulture);
                return ctor.Invoke(args);
            }
            throw new FormatException("no " + type.Name + " constructor takes " + value.Count + " numbers");
        }

        // A GameObject/Transform/Component: a path inside the prefab, or "@<Resources path>" for another asset.
        private static object Reference(string path, Type type, Context ctx)
        {
            if (path.StartsWith("@")) return Resources.Load(path.Substring(1), type);
            GameObject go;
            if (!ctx.paths.TryGetValue(path.Trim('/'), out go))
            {
                Debug.LogError("prefab " + ctx.root.name + ": no object at path " + path);
                return null;
            }
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform)) return go.transform;
            Component component = go.GetComponent(type);
            if (component == null) Debug.LogError("prefab " + ctx.root.name + ": no " + type.Name + " on " + path);
            return component;
        }

        // ---- filling unset serialized fields ----

        private static void FillUnset(Pending pending, Context ctx)
        {
            Component component = pending.component;
            for (Type t = component.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                bool ownType = t.Assembly != typeof(PrefabLoader).Assembly;
                foreach (FieldInfo field in t.GetFields(Members))
                {
                    if (!IsSerialized(field)) continue;
                    if (pending.fields != null && pending.fields.IsObject && pending.fields.ContainsKey(field.Name)) continue;
                    if (field.GetValue(component) != null) continue;
                    Type type = field.FieldType;
                    if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
                        field.SetValue(component, EmptyCollection(type));
                    else if (IsSerializableClass(type))
                        field.SetValue(component, NewSerializable(type, 0));
                    else if (ownType && pending.depth < MaxBlankDepth && IsBlankable(type))
                        field.SetValue(component, Blank(component, field.Name, type, pending.depth, ctx));
                }
            }
        }

        private static object EmptyCollection(Type type)
        {
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            return Activator.CreateInstance(type);
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral) return false;
            if (field.IsNotSerialized) return false;
            return field.IsPublic || field.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField");
        }

        private static bool IsSerializableClass(Type type)
        {
            if (!type.IsClass || type.IsAbstract || type.IsGenericType || type == typeof(string)) return false;
            if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return false;
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return false;
            string assembly = type.Assembly.GetName().Name;
            return type.Assembly != typeof(object).Assembly && !assembly.StartsWith("System") && !assembly.StartsWith("Microsoft")
                && !assembly.StartsWith("LitJSON", StringComparison.OrdinalIgnoreCase) && type.GetConstructor(Type.EmptyTypes) != null;
        }

        // A new serializable-class instance with its own serialized collections and serializable members made.
        private static object NewSerializable(Type type, int depth)
        {
            object instance = Activator.CreateInstance(type);
            if (depth >= MaxBlankDepth) return instance;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!IsSerialized(field) || field.GetValue(instance) != null) continue;
                if (field.FieldType.IsArray || (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    field.SetValue(instance, EmptyCollection(field.FieldType));
                else if (IsSerializableClass(field.FieldType))
                    field.SetValue(instance, NewSerializable(field.FieldType, depth + 1));
            }
            return instance;
        }

        private static bool IsBlankable(Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Transform)) return true;
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        // A blank child of the component's object, named after the field, carrying the field's type.
        private static object Blank(Component owner, string name, Type type, int depth, Context ctx)
        {
            GameObject child = NewObject(name, owner.gameObject);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            Component component = child.AddComponent(type);
            ctx.components.Add(new Pending { component = component, fields = null, depth = depth + 1 });
            return component;
        }
    }
}
