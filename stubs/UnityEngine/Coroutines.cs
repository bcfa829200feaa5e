// Part of the Unity engine stand-in (not Unity API): the coroutine scheduler. A coroutine runs at once up to its
// first yield, then resumes as its yield asks: null (next frame, after Update), WaitForSeconds (scaled time),
// WaitForFixedUpdate, WaitForEndOfFrame, a nested IEnumerator or Coroutine (runs to its end first), WWW or
// AsyncOperation (when done). It stops when its object is destroyed or deactivated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        internal enum WaitKind
        {
            Frame,
            FixedUpdate,
            EndOfFrame
        }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null");
                return null;
            }
            if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running.ToArray())
                if (co.m_Owner == (object)owner)
                    Finish(co);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in s_Running)
                co.m_Done = true;
            s_Running.Clear();
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            s_Running.Remove(co);
        }

        static bool OwnerAlive(Coroutine co)
        {
            MonoBehaviour o = co.m_Owner;
            return !o.m_Destroyed && !o.m_Destroying && o.m_GameObject != null && o.m_GameObject.activeInHierarchy;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    Finish(co);
                    return;
                }
                if (co.m_Done)
                    return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_WaitFrame = Time.frameCount;
                co.m_WaitOn = null;
                co.m_WaitUntil = 0f;
                co.m_Wait = WaitKind.Frame;
                if (y is WaitForSeconds)
                {
                    co.m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
                    co.m_WaitOn = y;
                }
                else if (y is WaitForFixedUpdate)
                    co.m_Wait = WaitKind.FixedUpdate;
                else if (y is WaitForEndOfFrame)
                {
                    co.m_Wait = WaitKind.EndOfFrame;
                    // Asked for during this frame's end-of-frame pass: it waits for the next frame's.
                    if (s_InEndOfFrame)
                        co.m_WaitFrame = Time.frameCount;
                    else
                        co.m_WaitFrame = Time.frameCount - 1;
                }
                else if (y is Coroutine || y is WWW || y is AsyncOperation)
                {
                    Coroutine other = y as Coroutine;
                    if (other != null && other.m_Done)
                        continue;
                    co.m_WaitOn = y;
                }
                return;
            }
        }

        static bool s_InEndOfFrame;

        static bool Ready(Coroutine co, WaitKind kind)
        {
            if (co.m_Wait != kind)
                return false;
            if (kind == WaitKind.FixedUpdate)
                return true;
            if (Time.frameCount <= co.m_WaitFrame)
                return false;
            if (kind == WaitKind.EndOfFrame)
                return true;
            object on = co.m_WaitOn;
            if (on == null)
                return true;
            if (on is WaitForSeconds)
                return Time.time >= co.m_WaitUntil;
            Coroutine other = on as Coroutine;
            if (other != null)
                return other.m_Done;
            WWW www = on as WWW;
            if (www != null)
                return www.isDone;
            AsyncOperation op = on as AsyncOperation;
            if (op != null)
                return op.isDone;
            return true;
        }

        internal static void Resume(WaitKind kind)
        {
            s_InEndOfFrame = kind == WaitKind.EndOfFrame;
            try
            {
                foreach (Coroutine co in s_Running.ToArray())
                {
                    if (co.m_Done)
                        continue;
                    if (!OwnerAlive(co))
                    {
                        Finish(co);
                        continue;
                    }
                    if (Ready(co, kind))
                        Advance(co);
                }
            }
            finally
            {
                s_InEndOfFrame = false;
            }
        }
    }
}
