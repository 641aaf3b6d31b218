// Stand-in for Unity's serializer: Instantiate's deep copy of serialized fields and the defaults Unity gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
                        yield return f;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static void FillDefaults(object target, int depth = 0)
        {
            // Nesting deeper than depth 7 is left unfilled here, where Unity's serializer goes to
            // a depth of 10.
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (!t.IsAbstract) value = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(target, value);
                }
                if (!(value is string) && !(value is IList)) FillDefaults(value, depth + 1);
            }
        }

        internal static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth = 0)
        {
            if (value == null) return null;
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
            // Past depth 7 the value becomes null, while Unity's serializer stops at 10 levels.
            if (depth > 7) return null;
            if (value is Array array)
            {
                Type e = type.GetElementType();
                Array copy = Array.CreateInstance(e, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), e, map, depth + 1), i);
                return copy;
            }
            if (IsList(type))
            {
                Type e = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Copy(item, e, map, depth + 1));
                return list;
            }
            // Builds the value's runtime type, whereas Unity's serializer, without
            // SerializeReference, rebuilds a plain class field as its declared type and loses a
            // subclass's fields.
            object clone = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serialization.CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<GameObject, GameObject>>();
            GameObject root = Build(source, map, pairs);
            foreach (var pair in pairs)
                for (int i = 0; i < pair.Key.components.Count; i++)
                    Serialization.CopyFields(pair.Key.components[i], pair.Value.components[i], map);
            root.name = source.name + "(Clone)";
            Transform rt = root.transform;
            if (parent != null) rt.SetParentQuiet(parent);
            if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
            else if (parent != null && worldPositionStays) { rt.position = source.transform.position; rt.rotation = source.transform.rotation; }
            foreach (var pair in pairs) Engine.objects.Add(pair.Value);
            if (parent != null && parent.gameObject.isAsset) Engine.MarkAsset(root);
            // Outside Engine.Run or Step this only queues the clone, so Awake and OnEnable wait
            // for the next Run or Step, while Unity calls them inside Instantiate.
            Engine.Refresh(root);
            Object result;
            return map.TryGetValue(original, out result) ? result : root;
        }

        static GameObject Build(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<GameObject, GameObject>> pairs)
        {
            var go = new GameObject(source);
            map[source] = go;
            foreach (Component c in source.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledQuiet(b.enabled);
            }
            pairs.Add(new KeyValuePair<GameObject, GameObject>(source, go));
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = Build(child.gameObject, map, pairs);
                cc.transform.SetParentQuiet(go.transform);
            }
            return go;
        }
    }
}
