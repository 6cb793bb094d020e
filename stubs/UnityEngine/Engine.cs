// Stand-in for the Unity engine: the frame driver (stand-in only) and the scene's bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static bool inFrame;

        // every live GameObject, active or not
        public static IEnumerable<GameObject> AllGameObjects => LiveObjects();

        // One frame: input edges, time, Start, Update, coroutines, animator states, physics, LateUpdate, destroys, scene load.
        // Stand-in only: makes a built object a prefab asset: active itself but outside the scene (no
        // messages, physics or Find), so Instantiate gives an active copy that wakes like Unity's.
        public static void MakePrefab(GameObject go)
        {
            go.asset = true;
            go.SetActive(true);
        }

        public static void Step(float seconds)
        {
            Input.BeginFrame();
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            frame++;
            inFrame = true;
            try
            {
                for (int pass = 0; pass < 10; pass++)
                {
                    bool any = false;
                    foreach (MonoBehaviour mb in Behaviours())
                        if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                        {
                            any = true;
                            mb.started = true;
                            Send(mb, "Start");
                        }
                    if (!any) break;
                }
                SendAll("Update");
                foreach (Coroutine c in coroutines.ToArray())
                    if (!c.done && c.lastFrame != frame && c.Ready) c.Run();
                coroutines.RemoveAll(c => c.done);
                Animator.EnterPending();
                // Physics runs once per frame here, after Update and coroutines, with the frame's
                // variable deltaTime and no FixedUpdate message; Unity steps physics on its fixed
                // timestep, possibly several times or not at all in a frame, before Update.
                Physics2D.Simulate(Time.deltaTime);
                SendAll("LateUpdate");
                FlushDestroys();
            }
            finally { inFrame = false; }
            SceneManager.ActivatePending();
        }

        // Destroys everything (with OnDisable/OnDestroy) and forgets scenes, input and time.
        public static void Reset()
        {
            // As when Unity's player quits: OnDisable and OnDestroy first, so handlers that the game's
            // scripts added to static events are taken off again.
            foreach (GameObject go in LiveObjects())
                if (go.transform.parentField is null) DestroyNow(go);
            FlushDestroys();
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
            Animator.waiting.Clear();
            Physics2D.ResetState();
            SceneManager.ResetState();
            Input.Reset();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static List<GameObject> LiveObjects() => objects.FindAll(g => !g.destroyed);

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, message);
        }

        // ---------- destroy ----------
        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
        }

        // OnDisable (if it was active and enabled), OnDestroy (if it had Awake), then gone.
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.DeactivateTree();
                DestroyTree(go);
                go.transform.SetParentRaw(null);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.StopAll();
                    if (mb.enabledField && mb.awoken && c.go.activeInHierarchy) Send(mb, "OnDisable");
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.go);
        }

        // ---------- messages ----------
        static readonly Dictionary<(Type, string), (MethodInfo, bool)> methods = new Dictionary<(Type, string), (MethodInfo, bool)>();

        // The message method on the runtime type or a base type, any visibility, as Unity finds it;
        // OnTriggerEnter2D may take the other Collider2D.
        static (MethodInfo, bool) Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            MethodInfo m = null;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    // Only OnTriggerEnter2D is found with a parameter here, so a message method
                    // such as OnTriggerExit2D(Collider2D) or OnCollisionEnter2D(Collision2D) is
                    // never called, though Unity calls those with their argument.
                    if (ps.Length == 0 || ps.Length == 1 && name == "OnTriggerEnter2D" && ps[0].ParameterType == typeof(Collider2D))
                    {
                        m = mi;
                        if (ps.Length == 1) break;
                    }
                }
            found = (m, m != null && m.GetParameters().Length == 1);
            methods[(type, name)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            (MethodInfo m, bool takesArg) = Find(mb.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, takesArg ? new[] { arg } : null, null);
                if (r is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (Exception e) { LogException(e); }
        }

        // As Unity logs it: type and message, and where in the game's code it was thrown.
        internal static void LogException(Exception e)
        {
            string at = "";
            foreach (StackFrame f in new StackTrace(e, false).GetFrames())
            {
                MethodBase mb = f.GetMethod();
                Type t = mb?.DeclaringType;
                if (t == null || t.Assembly == typeof(Engine).Assembly || t.Assembly == typeof(object).Assembly) continue;
                string method = mb.Name;
                if (t.Name.StartsWith("<") && t.DeclaringType != null)
                {
                    method = t.Name.Substring(1, Math.Max(0, t.Name.IndexOf('>') - 1));
                    t = t.DeclaringType;
                }
                at = $" (at {t.FullName}.{method})";
                break;
            }
            // One line is printed here, naming only the first frame in the game's code, where
            // Unity's log carries the whole stack trace.
            Console.Error.WriteLine($"{e.GetType().Name}: {e.Message}{at}");
        }
    }
}
