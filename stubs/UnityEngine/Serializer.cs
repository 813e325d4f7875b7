/*
 * Stand-in for the engine's serializer, as Instantiate and AddComponent use it: a copy gets the
 * whole hierarchy, the public and [SerializeField] fields (plain [Serializable] classes, arrays and
 * lists copied deeply, references into the copied hierarchy pointed at the copies), and no
 * serializable array, list or class field is left null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// Nesting stops at seven levels here, whereas Unity's serializer stops at ten.
        /// </summary>
        const int MaxDepth = 7;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static T Instantiate<T>(T original, Transform parent, Tuple<Vector3, Quaternion> place) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            if (parent == null && place == null) place = Tuple.Create(source.transform.position, source.transform.rotation);
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, parent, map, true);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map, 0);
            if (place != null)
            {
                copy.transform.position = place.Item1;
                copy.transform.rotation = place.Item2;
            }
            foreach (Transform t in copy.transform.Walk().ToArray())
                foreach (Component c in t.gameObject.components.ToArray())
                    if (t.gameObject.activeInHierarchy) Lifecycle.Activate(c);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, bool isRoot)
        {
            var go = new GameObject(isRoot ? source.name + "(Clone)" : source.name, parent, source.m_Active);
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToArray())
                CopyTree(child.gameObject, go.transform, map, false);
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && IsSerializable(f.FieldType))
                        yield return f;
        }

        static bool IsSerializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Jagged arrays and lists of lists pass this check, though Unity's serializer does not
            // serialize nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            return PlainClass(t) || (t.IsValueType && t.IsSerializable && t.Namespace != "System");
        }

        static bool PlainClass(Type t) => t.IsClass && !t.IsAbstract && t.IsSerializable && t.Namespace != "System";

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object obj: return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), map, depth), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) newList.Add(Copy(item, map, depth));
                    return newList;
            }
            Type type = value.GetType();
            if (!PlainClass(type)) return value;
            if (depth >= MaxDepth) return null;
            // The copy takes the value's own runtime type, whereas Unity's serializer builds the
            // field's declared type and drops a subclass's extra fields.
            object copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }

        /// <summary>Gives every null serializable array, list or plain class field an empty one, as the engine does.</summary>
        internal static void FillEmpty(object target, int depth)
        {
            if (depth >= MaxDepth) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType || PlainClass(t)) value = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(target, value);
                }
                if (PlainClass(t)) FillEmpty(value, depth + 1);
            }
        }
    }
}
