// Stands in for Unity's Instantiate: copies an object tree with its components' serialized fields, re-pointing
// references inside the copied tree to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

        // A new instance as Unity makes one: constructors and field initializers run.
        internal static object Create(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
                return ctor.Invoke(null);
            object obj = RuntimeHelpers.GetUninitializedObject(type);
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null)
                {
                    ctor.Invoke(obj, null);
                    break;
                }
            }
            return obj;
        }

        // The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (sFields.TryGetValue(type, out fields))
                return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        list.Add(f);
            fields = list.ToArray();
            sFields[type] = fields;
            return fields;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsPointer || t.IsByRef)
                return false;
            // Any struct other than a pointer counts here; Unity serializes only its built-in
            // structs and those marked [Serializable].
            if (t.IsValueType)
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Element(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;
        }

        static bool Element(Type t)
        {
            return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(t);
        }

        internal static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                Material material = original as Material;
                // Assets other than materials get a shallow member-by-member copy here, so any
                // reference-type member they hold is shared with the original; Unity makes an
                // independent copy of the asset.
                Object copy = material != null ? new Material(material) : (Object)MemberwiseCopy(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? component.gameObject;
            Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, null, map);
            foreach (KeyValuePair<object, Object> pair in map)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map, 0);
            root.name = source.name + "(Clone)";
            root.SetActive(source.activeSelf);
            return go != null ? root : map[component];
        }

        static object MemberwiseCopy(object obj)
        {
            return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj, null);
        }

        // The copied root stays inactive until its fields are in, so Awake sees a complete copy.
        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.mActiveSelf = parent != null && source.mActiveSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            // A copy taken from inside a missing prefab stands for that prefab too.
            copy.mPrefabLike = parent == null ? source.InPlaceholderTree : source.mPrefabLike;
            if (parent != null)
                copy.transform.SetParent(parent, false);
            map[source] = copy;
            foreach (Component c in source.mComponents)
            {
                Component cc = c is Transform ? copy.transform : (Component)Create(c.GetType());
                if (!(c is Transform))
                {
                    cc.mGameObject = copy;
                    copy.mComponents.Add(cc);
                }
                map[c] = cc;
            }
            foreach (Transform child in source.transform.Children())
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
        }

        static object CopyValue(object value, Dictionary<object, Object> map, int depth)
        {
            // Structs pass through as they are, so arrays, lists or class objects held inside a
            // struct field stay shared with the original; Unity copies them with the struct.
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (depth >= 7)
                return null;
            object nested = Create(value.GetType());
            CopyFields(value, nested, map, depth + 1);
            return nested;
        }
    }
}
