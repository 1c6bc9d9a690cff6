// Stand-in for Unity's serializer as Instantiate and JsonUtility use it: only serialized fields
// (public or [SerializeField] instance fields of serializable types) are copied or written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            // Nested arrays and lists pass this check, whereas Unity does not serialize nested
            // collection fields such as a list of lists.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == typeof(object).Assembly) return false;
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform, false);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = copy.AddRaw(c.GetType());
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentT = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        internal static void CopyAll(Dictionary<Object, Object> map)
        {
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
                f.SetValue(target, Copy(f.GetValue(source), f.FieldType, map, depth));
        }

        static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            if (type.IsArray)
            {
                if (value == null) return Array.CreateInstance(type.GetElementType(), 0);
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(Copy(source.GetValue(i), type.GetElementType(), map, depth), i);
                return copy;
            }
            if (value is IList && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object o in (IList)value) copy.Add(Copy(o, type.GetGenericArguments()[0], map, depth));
                return copy;
            }
            // Beyond seven nested levels the same object is kept rather than copied, whereas
            // Unity's serializer has a depth limit of ten.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || typeof(Object).IsAssignableFrom(type) || depth >= 7) return value;
            // A null class field stays null, whereas Unity's serializer fills a null field of a
            // serializable class with a new instance.
            if (value == null) return null;
            object result = Activator.CreateInstance(type, true);
            CopyFields(value, result, map, depth + 1);
            return result;
        }

        // ---- JSON, as JsonUtility writes it ----
        internal static JsonNode ToJson(object value, Type type)
        {
            if (value == null) return null;
            if (type == typeof(string)) return JsonValue.Create((string)value);
            if (type == typeof(bool)) return JsonValue.Create((bool)value);
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
            if (type == typeof(float)) return JsonValue.Create((double)(float)value);
            if (type.IsPrimitive) return JsonValue.Create(Convert.ToDouble(value));
            if (value is Object) return new JsonObject { ["instanceID"] = ((Object)value).GetInstanceID() };
            if (value is IList)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var array = new JsonArray();
                foreach (object o in (IList)value) array.Add(ToJson(o, element));
                return array;
            }
            var obj = new JsonObject();
            foreach (FieldInfo f in Fields(type)) obj[f.Name] = ToJson(f.GetValue(value), f.FieldType);
            return obj;
        }

        internal static object FromJson(JsonNode node, Type type, object target)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return (string)node;
            if (type == typeof(bool)) return (bool)node;
            if (type.IsEnum) return Enum.ToObject(type, (long)node.GetValue<double>());
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type);
            if (type.IsArray || type.IsGenericType)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = node.AsArray().Select(n => FromJson(n, element, null)).ToList();
                if (!type.IsArray) { IList list = (IList)Activator.CreateInstance(type); items.ForEach(i => list.Add(i)); return list; }
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            object result = target ?? Activator.CreateInstance(type, true);
            JsonObject obj = node.AsObject();
            foreach (FieldInfo f in Fields(type))
                if (obj.ContainsKey(f.Name)) f.SetValue(result, FromJson(obj[f.Name], f.FieldType, null));
            return result;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return Cloner.ToJson(obj, obj.GetType()).ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = prettyPrint });
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try { return Cloner.FromJson(JsonNode.Parse(json), type, null); }
            catch (Exception e) when (!(e is ArgumentException)) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }
        public static void FromJsonOverwrite(string json, object target)
        {
            Cloner.FromJson(JsonNode.Parse(json), target.GetType(), target);
        }
    }
}
