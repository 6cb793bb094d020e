// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        /// <summary>
        /// A destroyed component keeps its go here, so transform, tag and GetComponent still reach
        /// the object, where Unity throws MissingReferenceException.
        /// </summary>
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }

        public bool CompareTag(string tag) => go.tag == tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb && mb.awoken && !destroyed && go.activeInHierarchy)
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => enabledField && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (destroyed || !go.activeInHierarchy)
            {
                Console.Error.WriteLine($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            routines.Add(c);
            Engine.coroutines.Add(c);
            c.Run();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null || routine.owner != this) return;
            routine.done = true;
            routines.Remove(routine);
        }

        internal void StopAll()
        {
            foreach (Coroutine c in routines) c.done = true;
            routines.Clear();
        }

        internal void Finished(Coroutine c) => routines.Remove(c);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Runs on its MonoBehaviour: null waits a frame, WaitForSeconds scaled time, a nested IEnumerator
    // runs inside, a Coroutine or AsyncOperation until it is done.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int lastFrame;
        object waitFor;
        float resumeAt;

        internal Coroutine() { }

        internal bool Ready => waitFor switch
        {
            WaitForSeconds _ => Time.time >= resumeAt,
            Coroutine c => c.done,
            AsyncOperation op => op.isDone,
            _ => true
        };

        internal void Run()
        {
            lastFrame = Engine.frame;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    more = false;
                    stack.Clear();
                }
                if (done) return;
                if (!more)
                {
                    if (stack.Count > 0) stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        owner.Finished(this);
                    }
                    continue;
                }
                waitFor = top.Current;
                if (waitFor is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (waitFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }
}
