// Part of the Unity engine stand-in (not Unity API): the frame loop and the object registry behind GameObject,
// MonoBehaviour and Object. It sends the messages in Unity's order (Awake/OnEnable on activation, Start before the
// first Update, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end-of-frame destroys and scene loads).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        struct PendingDestroy
        {
            public Object obj;
            public float time;
        }

        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<PendingDestroy> s_PendingDestroys = new List<PendingDestroy>();

        internal static bool InFrame;

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static GameObject[] AllGameObjects()
        {
            return s_GameObjects.ToArray();
        }

        internal static List<Object> FindObjects(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                        found.Add(c);
            }
            return found;
        }

        // ---- components and activation ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + (type == null ? "null" : type.FullName) + "' is not a component type that can be added");
                return null;
            }
            if (type == typeof(Transform))
                return go.transform;
            // Only the first type named by each RequireComponent attribute is added here. Unity's
            // attribute can name up to three types and adds every one that is missing.
            foreach (object attr in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type t = ((RequireComponent)attr).m_Type0;
                if (go.GetComponent(t) == null)
                    AddComponent(go, t);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Cloner.FillSerializedDefaults(c, type, 0);
            AttachComponent(go, c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && go.activeInHierarchy)
                Wake(mb);
            return c;
        }

        internal static void AttachComponent(GameObject go, Component c)
        {
            go.Attach(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
                s_Behaviours.Add(mb);
        }

        // Brings every behaviour under root in line with its object's activeInHierarchy: Awake and OnEnable for
        // what became active, OnDisable (and its coroutines stopped) for what became inactive.
        internal static void RefreshTree(GameObject root)
        {
            if (root == null || root.m_Destroyed)
                return;
            bool active = root.activeInHierarchy;
            foreach (Component c in root.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                    continue;
                if (active && root.activeInHierarchy)
                {
                    Wake(mb);
                }
                else
                {
                    RefreshEnabled(mb);
                    Coroutines.StopAll(mb);
                }
            }
            foreach (Transform child in root.transform.m_Children.ToArray())
                RefreshTree(child.m_GameObject);
        }

        // Awake the first time its object is active, then OnEnable if it is enabled.
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Call(mb, Messages.Table(mb).Awake);
            }
            RefreshEnabled(mb);
        }

        internal static void RefreshEnabled(MonoBehaviour mb)
        {
            bool want = mb.m_Awoken && !mb.m_Destroyed && !mb.m_Destroying && mb.m_Enabled
                && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy;
            if (want == mb.m_EnabledState)
                return;
            mb.m_EnabledState = want;
            if (want)
                Messages.Call(mb, Messages.Table(mb).OnEnable);
            else
                Messages.Call(mb, Messages.Table(mb).OnDisable);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if ((object)obj == null || obj.m_Destroyed)
                return;
            PendingDestroy p;
            p.obj = obj;
            p.time = delay > 0f ? Time.time + delay : float.NegativeInfinity;
            s_PendingDestroys.Add(p);
        }

        internal static void FlushDestroys()
        {
            // Destroys asked for by OnDestroy/OnDisable while flushing are carried out in the same flush.
            for (int round = 0; round < 8 && s_PendingDestroys.Count > 0; round++)
            {
                float now = Time.time;
                List<Object> due = new List<Object>();
                for (int i = 0; i < s_PendingDestroys.Count; i++)
                {
                    if (s_PendingDestroys[i].time <= now)
                    {
                        due.Add(s_PendingDestroys[i].obj);
                        s_PendingDestroys.RemoveAt(i);
                        i--;
                    }
                }
                if (due.Count == 0)
                    return;
                foreach (Object o in due)
                    DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed || obj.m_Destroying)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null && c.m_GameObject != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'. Destroy the GameObject instead.");
                    return;
                }
                c.m_Destroying = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    RefreshEnabled(mb);
                    Coroutines.StopAll(mb);
                    if (mb.m_Awoken)
                        Messages.Call(mb, Messages.Table(mb).OnDestroy);
                    s_Behaviours.Remove(mb);
                }
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
                return;
            }
            obj.m_Destroyed = true;
        }

        // The object and everything under it, parents before children (destroys).
        internal static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_Children)
                CollectTree(child.m_GameObject, list);
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                go.m_Destroying = true;
                foreach (Component c in go.m_Components)
                    c.m_Destroying = true;
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null)
                        continue;
                    RefreshEnabled(mb);
                    Coroutines.StopAll(mb);
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Awoken)
                        Messages.Call(mb, Messages.Table(mb).OnDestroy);
                }
            }
            root.transform.SetParentInternal(null);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                        s_Behaviours.Remove(mb);
                }
                go.m_Destroyed = true;
                s_GameObjects.Remove(go);
            }
        }

        // ---- the frame ----

        internal static void Step(float dt)
        {
            if (dt < 0f)
                dt = 0f;
            InFrame = true;
            try
            {
                Time.BeginFrame(dt);
                Input.BeginFrame();
                GUIInput.BeginFrame();
                RunStarts();

                float fdt = Time.fixedDeltaTime;
                int steps = 0;
                while (fdt > 0f && Time.s_FixedTime + fdt <= Time.s_Time + 1e-5f)
                {
                    // After 20 fixed steps in one frame, the fixed clock jumps to the frame time
                    // and the steps still owed are dropped. Unity instead limits catch-up by the
                    // simulated time, Time.maximumDeltaTime, not by a count of steps.
                    if (++steps > 20)
                    {
                        Time.s_FixedTime = Time.s_Time;
                        break;
                    }
                    Time.s_FixedTime += fdt;
                    Time.s_InFixedStep = true;
                    try
                    {
                        foreach (MonoBehaviour mb in Running())
                            CallIfRunning(mb, Messages.Table(mb).FixedUpdate);
                        Coroutines.Resume(Coroutines.WaitKind.FixedUpdate);
                    }
                    finally
                    {
                        Time.s_InFixedStep = false;
                    }
                }

                RunStarts();
                foreach (MonoBehaviour mb in Running())
                    CallIfRunning(mb, Messages.Table(mb).Update);
                Coroutines.Resume(Coroutines.WaitKind.Frame);
                foreach (MonoBehaviour mb in Running())
                    CallIfRunning(mb, Messages.Table(mb).LateUpdate);
                // OnGUI runs once per frame here, after LateUpdate. Unity calls it several times
                // per frame, once for each GUI event such as layout, repaint and input events.
                foreach (MonoBehaviour mb in Running())
                {
                    System.Reflection.MethodInfo onGUI = Messages.Table(mb).OnGUI;
                    if (onGUI == null || !mb.m_Started || !mb.m_EnabledState || mb.m_Destroyed)
                        continue;
                    GUI.BeginOnGUI(); // Unity starts every OnGUI call with a fresh GUI matrix, colour and groups.
                    Messages.Call(mb, onGUI);
                }
                Coroutines.Resume(Coroutines.WaitKind.EndOfFrame);

                FlushDestroys();
                SceneLoader.FlushLoads();
                GUIInput.EndFrame();
                Input.EndFrame();
            }
            finally
            {
                InFrame = false;
            }
        }

        static MonoBehaviour[] Running()
        {
            return s_Behaviours.ToArray();
        }

        static void CallIfRunning(MonoBehaviour mb, System.Reflection.MethodInfo m)
        {
            if (m != null && mb.m_Started && mb.m_EnabledState && !mb.m_Destroyed)
                Messages.Call(mb, m);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || !mb.m_EnabledState || mb.m_Destroyed)
                    continue;
                mb.m_Started = true;
                System.Reflection.MethodInfo start = Messages.Table(mb).Start;
                if (start == null)
                    continue;
                object result = Messages.Call(mb, start);
                IEnumerator routine = result as IEnumerator;
                if (routine != null)
                    mb.StartCoroutine(routine);
            }
        }

        // Destroys every object at once (scene unload with nothing kept, or EngineHost.Reset).
        internal static void DestroyAll(Predicate<GameObject> keep)
        {
            List<GameObject> kept = new List<GameObject>();
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.m_Destroyed || !keep(go))
                    continue;
                // Keep the highest marked node of each branch; detach it if its root is going away.
                bool ancestorKept = false;
                for (Transform t = go.transform.m_Parent; t != null; t = t.m_Parent)
                    if (keep(t.m_GameObject)) { ancestorKept = true; break; }
                if (!ancestorKept)
                    kept.Add(go);
            }
            foreach (GameObject go in kept)
                if (go.transform.m_Parent != null)
                    go.transform.SetParent(null, true);
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.m_Destroyed || go.transform.m_Parent != null || kept.Contains(go))
                    continue;
                DestroyNow(go);
            }
        }

        internal static void Reset()
        {
            DestroyAll(go => false);
            s_PendingDestroys.Clear();
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            Coroutines.Clear();
        }
    }
}
