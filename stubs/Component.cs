// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (message methods, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject
        {
            get { return go; }
            internal set { go = value; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>Advances engine-driven state (media) once a frame.</summary>
        internal virtual void EngineTick(float deltaTime)
        {
        }

        internal bool Runs
        {
            get { return !destroyed && go.activeInHierarchy && (!(this is Behaviour b) || b.enabled); }
        }

        internal void RunAwake()
        {
            if (awoken || destroyed)
                return;
            awoken = true;
            if (this is MonoBehaviour mb)
                EngineHost.Invoke(mb, "Awake", null, false);
            else
                EngineAwake();
        }

        /// <summary>What an engine component does when its object wakes (media that play on their own start).</summary>
        internal virtual void EngineAwake()
        {
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, as setting Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int yieldFrame;
        internal float yieldTime;
        internal Coroutine nested;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal void ResetRuntime()
        {
            started = false;
            coroutines = new List<Coroutine>();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = (IEnumerator)EngineHost.Call(this, methodName, value);
            return StartCoroutine(routine, methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            // No active-object check here: Unity refuses to start a coroutine on an inactive
            // object and logs an error.
            var co = new Coroutine { routine = routine, methodName = methodName };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the routine up to its next yield and notes what it waits for.
        private void Advance(Coroutine co)
        {
            co.yieldFrame = EngineHost.FrameCount;
            co.yieldTime = Time.time;
            co.nested = null;
            if (!co.routine.MoveNext())
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            if (co.routine.Current is IEnumerator inner)
                co.nested = StartCoroutine(inner, null);
            else if (co.routine.Current is Coroutine other)
                co.nested = other;
        }

        internal void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co) || co.yieldFrame >= EngineHost.FrameCount)
                    continue;
                object current = co.routine.Current;
                if (co.nested != null && !co.nested.done)
                    continue;
                if (current is WaitForSeconds wait && Time.time - co.yieldTime < wait.seconds - 1e-5f)
                    continue;
                Advance(co);
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.methodName == methodName)
                    Stop(co);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                Stop(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                Stop(co);
        }

        private void Stop(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

    }
}
