// Part of the Unity engine stand-in (not Unity API): Object.Instantiate. Copies a GameObject tree with its
// components and their fields (public, [SerializeField] and private; arrays, lists and [Serializable] classes
// deep-copied; references to objects inside the copied tree pointed at their copies), names the copy
// "<name>(Clone)", then wakes it (Awake/OnEnable) if it is active. A non-scene object (material, texture, asset)
// is copied field by field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 10;

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcRoot = original as GameObject;
            Component srcComponent = original as Component;
            if (srcComponent != null)
                srcRoot = srcComponent.gameObject;
            if (srcRoot == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject cloneRoot = CloneTree(srcRoot, null, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
                CopyComponent(pair.Key, pair.Value, map);

            Transform t = cloneRoot.transform;
            t.localScale = srcRoot.transform.localScale;
            if (placed)
            {
                t.localPosition = position;
                t.localRotation = rotation;
            }
            else
            {
                t.localPosition = srcRoot.transform.position;
                t.localRotation = srcRoot.transform.rotation;
            }
            cloneRoot.name = srcRoot.name + "(Clone)";

            PlayerLoop.RefreshTree(cloneRoot);

            if (srcComponent != null)
            {
                object mapped;
                return map.TryGetValue(srcComponent, out mapped) ? (Object)mapped : null;
            }
            return cloneRoot;
        }

        // Like Unity's serializer, a new component's serialized fields (public or [SerializeField]) are never left
        // null: strings become "", arrays and lists empty, [Serializable] classes a new instance.
        internal static void FillSerializedDefaults(object target, Type type, int depth)
        {
            for (Type t = type; t != null && !IsCoreType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in DeclaredFields(t))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                        continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                        continue;
                    if (f.GetValue(target) != null)
                        continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                        f.SetValue(target, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1)
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(target, Activator.CreateInstance(ft));
                    else if (depth < 7 && IsSerializableClass(ft) && HasDefaultConstructor(ft))
                    {
                        object value = Activator.CreateInstance(ft, true);
                        FillSerializedDefaults(value, ft, depth + 1);
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static bool HasDefaultConstructor(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.hideFlags = src.hideFlags;
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parent != null)
                dst.transform.SetParentInternal(parent);
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;

            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                PlayerLoop.AttachComponent(dst, copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.m_Children.ToArray())
                CloneTree(child.m_GameObject, dst.transform, map, pairs);
            return dst;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            Behaviour b = src as Behaviour;
            if (b != null)
                ((Behaviour)dst).m_Enabled = b.m_Enabled;
            MonoBehaviour mb = src as MonoBehaviour;
            if (mb != null)
                ((MonoBehaviour)dst).useGUILayout = mb.useGUILayout;
            for (Type t = src.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
                CopyFields(t, src, dst, map, 0);
        }

        static bool IsCoreType(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
                || t == typeof(Object) || t == typeof(object) || t == typeof(Transform);
        }

        static FieldInfo[] DeclaredFields(Type t)
        {
            FieldInfo[] fields;
            if (!s_Fields.TryGetValue(t, out fields))
            {
                fields = t.GetFields(Fields);
                s_Fields[t] = fields;
            }
            return fields;
        }

        /// <summary>
        /// Every declared field that is not readonly, const, [NonSerialized] or a delegate is
        /// copied, including private ones without [SerializeField]. Unity's Instantiate copies only
        /// serialized fields, so there a plain private field keeps the value its initializer gave
        /// the new component.
        /// </summary>
        static void CopyFields(Type t, object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in DeclaredFields(t))
            {
                if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                    continue;
                if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                    continue;
                object value = f.GetValue(src);
                bool copied;
                object result = CopyValue(value, map, depth, out copied);
                if (copied)
                    f.SetValue(dst, result);
            }
        }

        // Copies one field value; copied is false where the field keeps the value the constructor gave it
        // (delegates and classes that Unity does not serialize).
        static object CopyValue(object value, Dictionary<object, object> map, int depth, out bool copied)
        {
            copied = true;
            if (value == null)
                return null;
            Object uo = value as Object;
            if ((object)uo != null)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            // A struct goes back as one boxed value, so an array or class object inside it ends up
            // shared by the original and the clone. Unity's serializer copies a [Serializable]
            // struct field by field, which gives the clone its own array.
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
                return value;
            if (depth >= MaxDepth)
            {
                copied = false;
                return null;
            }
            Array array = value as Array;
            if (array != null)
            {
                // Such an array is cloned shallowly here. Unity does not serialize arrays of more
                // than one rank, so its Instantiate leaves such a field as the new component's
                // initializer set it.
                if (array.Rank != 1)
                    return array.Clone();
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    bool ok;
                    object v = CopyValue(array.GetValue(i), map, depth + 1, out ok);
                    copy.SetValue(ok ? v : array.GetValue(i), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type, list.Count);
                foreach (object item in list)
                {
                    bool ok;
                    object v = CopyValue(item, map, depth + 1, out ok);
                    copy.Add(ok ? v : item);
                }
                return copy;
            }
            if (IsSerializableClass(type))
            {
                object copy;
                // The map makes two fields that held the same instance share one copy. Unity
                // serializes these classes inline, so in its clone each field gets a separate
                // copy.
                if (map.TryGetValue(value, out copy))
                    return copy;
                copy = HasDefaultConstructor(type)
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    CopyFields(t, value, copy, map, depth + 1);
                return copy;
            }
            copied = false;
            return null;
        }
    }
}
