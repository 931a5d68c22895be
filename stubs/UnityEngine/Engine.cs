// Stand-in for the Unity engine's player loop (Unity can't be had here). One frame is one fixed
// step: Start, FixedUpdate, physics, WaitForFixedUpdate coroutines, Update, due Invokes, the other
// coroutines, then the destroys and the scene load that are due at the end of the frame.
// The host (or a test) sets SceneLoader, which builds a scene by name, and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Builds the named scene's objects; set by the host, as scenes are engine data.</summary>
        public static Action<string> SceneLoader;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Pending> destroys = new List<Pending>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool building;
        static string sceneToLoad;

        internal class Pending
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public readonly Object target;
            public readonly float due;
            public Pending(MonoBehaviour owner, string method, float due) { this.owner = owner; this.method = method; this.due = due; }
            public Pending(Object target, float due) { this.target = target; this.due = due; }
        }

        /// <summary>Runs the frames of the given time.</summary>
        public static void Run(float seconds)
        {
            // Each frame here runs exactly one fixed step, unlike Unity, which runs fixed steps on
            // their own clock, zero or more per frame. With a fixed step of 0.02, Run(1) gives 50
            // frames, each with one FixedUpdate and one Update.
            for (int i = Mathf.RoundToInt(seconds / Time.fixedDeltaTime); i > 0; i--) Step();
        }

        public static void Step()
        {
            foreach (MonoBehaviour mb in Live().Where(b => b.awoken && !b.started))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Live().Where(b => b.started)) if (IsLive(mb)) Call(mb, "FixedUpdate");
            Physics2D.Simulate();
            Resume(true);
            foreach (MonoBehaviour mb in Live().Where(b => b.started)) if (IsLive(mb)) Call(mb, "Update");
            foreach (Pending p in invokes.Where(p => p.due <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(p);
                if (p.owner != null) Call(p.owner, p.method);
            }
            Resume(false);
            foreach (Pending p in destroys.Where(p => p.due <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(p);
                DestroyNow(p.target);
            }
            if (sceneToLoad != null) LoadNow();
            Time.time += Time.deltaTime;
            Time.frameCount++;
        }

        internal static void LoadScene(string name) { sceneToLoad = name; }

        static void LoadNow()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in objects.Where(o => !o.kept && !o.asset && o.transform.parent == null).ToList()) DestroyNow(go);
            building = true;
            try { SceneLoader(name); }
            finally { building = false; }
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) AwakeAll(go);
        }

        static List<MonoBehaviour> Live()
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(IsLive).ToList();
        }

        static bool IsLive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;
        }

        internal static void Awake(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.awoken || building || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void AwakeAll(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Awake(c);
            foreach (Transform child in go.transform.children.ToList()) AwakeAll(child.gameObject);
        }

        /// <summary>Sends a message by name to the scripts of an object, private methods included.</summary>
        internal static void SendMessage(GameObject go, string method, object arg)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(b => b.awoken && !b.destroyed).ToList())
                Call(mb, method, arg);
        }

        static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            string key = mb.GetType().FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
                methods[key] = m = mb.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try
            {
                var routine = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args) as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void ScheduleDestroy(Object obj, float t) { destroys.Add(new Pending(obj, Time.time + t)); }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyNow(c);
                go.transform.SetParent(null, false);
                objects.Remove(go);
            }
            var mb = obj as MonoBehaviour;
            if (mb != null && mb.awoken) Call(mb, "OnDestroy");
            obj.destroyed = true;
            var component = obj as Component;
            if (component != null && !(component is Transform)) component.gameObject.components.Remove(component);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.frame = Time.frameCount;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (more) c.wait = c.routine.Current;
            else coroutines.Remove(c);
        }

        // A coroutine goes on a frame after it yielded: after the physics for WaitForFixedUpdate,
        // after Update for anything else, and for a WWW once it is done.
        static void Resume(bool fixedStep)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                // A yielded Coroutine lets its waiter go on the next frame whether or not it has
                // finished, unlike Unity, which waits for the yielded coroutine to end.
                if (c.owner.destroyed || !c.owner.gameObject.inScene || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.frame != Time.frameCount && (c.wait is WaitForFixedUpdate) == fixedStep && !(c.wait is WWW && !((WWW)c.wait).isDone))
                    Advance(c);
            }
        }
    }

    public class YieldInstruction { }

    public class WaitForFixedUpdate : YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
    }
}
