// Part of the Unity engine stand-in (not Unity API): finds Unity's messages (Awake, Update, ...) and SendMessage
// targets by name by reflection, on the most derived class first and walking up, private ones included, and calls
// the first match; an exception inside is logged with Debug.LogException and the caller goes on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        internal sealed class MessageTable
        {
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
        }

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, MessageTable> s_Tables = new Dictionary<Type, MessageTable>();

        internal static MessageTable Table(MonoBehaviour mb)
        {
            Type type = mb.GetType();
            MessageTable table;
            if (s_Tables.TryGetValue(type, out table))
                return table;
            table = new MessageTable
            {
                Awake = FindParameterless(type, "Awake"),
                OnEnable = FindParameterless(type, "OnEnable"),
                Start = FindParameterless(type, "Start"),
                FixedUpdate = FindParameterless(type, "FixedUpdate"),
                Update = FindParameterless(type, "Update"),
                LateUpdate = FindParameterless(type, "LateUpdate"),
                OnGUI = FindParameterless(type, "OnGUI"),
                OnDisable = FindParameterless(type, "OnDisable"),
                OnDestroy = FindParameterless(type, "OnDestroy"),
            };
            s_Tables[type] = table;
            return table;
        }

        static MethodInfo FindParameterless(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition)
                        return m;
            return null;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m)
        {
            if (m == null)
                return null;
            return Invoke(mb, m, null);
        }

        // Calls m on target; an exception inside is logged with Debug.LogException and null is returned.
        static object Invoke(Component target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
            }
            return null;
        }

        // ---- SendMessage ----

        static MethodInfo FindReceiver(Type type, string name, object value, bool hasValue)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                MethodInfo none = null, one = null;
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && none == null)
                        none = m;
                    else if (n == 1 && one == null)
                        one = m;
                }
                if (none == null && one == null)
                    continue;
                if (one != null && hasValue && (value == null || one.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                    return one;
                return none ?? one;
            }
            return null;
        }

        static bool Deliver(GameObject go, string methodName, object value, bool hasValue)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour))
                    continue;
                MethodInfo m = FindReceiver(c.GetType(), methodName, value, hasValue);
                if (m == null)
                    continue;
                received = true;
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    Type pt = m.GetParameters()[0].ParameterType;
                    if (value == null && pt.IsValueType)
                        value = Activator.CreateInstance(pt);
                    args = new object[] { value };
                }
                Invoke(c, m, args);
            }
            return received;
        }

        internal static void Send(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            if (go == null || !go.activeInHierarchy)
                return;
            bool received = Deliver(go, methodName, value, hasValue);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
