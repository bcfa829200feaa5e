// Part of the Unity engine stand-in (not Unity API): scene loads. A load destroys every object not kept by
// DontDestroyOnLoad (children of a kept object stay with it); the new scene is empty, as no scene is written.
// Asked for during a frame, it happens at the end of it.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class SceneLoader
    {
        struct Request_
        {
            public string name;
            public AsyncOperation op;
        }

        internal static string s_LoadedLevelName = "";
        static readonly List<Request_> s_Pending = new List<Request_>();

        internal static void Request(string name, AsyncOperation op)
        {
            Request_ r;
            r.name = name;
            r.op = op;
            if (PlayerLoop.InFrame)
                s_Pending.Add(r);
            else
                Load(r);
        }

        internal static void FlushLoads()
        {
            while (s_Pending.Count > 0)
            {
                Request_ r = s_Pending[0];
                s_Pending.RemoveAt(0);
                Load(r);
            }
        }

        static void Load(Request_ r)
        {
            PlayerLoop.DestroyAll(go => go.m_DontDestroyOnLoad);
            s_LoadedLevelName = r.name ?? "";
            Debug.Log("Scene '" + r.name + "' is not written: loaded as an empty scene");
            if (r.op != null)
                r.op.m_IsDone = true;
        }

        internal static void Reset()
        {
            s_Pending.Clear();
            s_LoadedLevelName = "";
        }
    }
}
