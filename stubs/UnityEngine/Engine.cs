// Stand-in for the Unity engine's player loop and scene manager: a plain frame loop that sends the
// scripts their messages (Awake, OnEnable, Start, Update, OnDestroy), runs coroutines, destroys
// objects at the end of the frame and loads the scenes a host registered. Engine is the small host
// API beside Unity's surface, for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> pendingDestroy = new List<Object>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOperation;

        /// <summary>Set by Application.Quit: the host ends its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Exceptions thrown by scripts: logged and swallowed, as Unity does.</summary>
        public static List<Exception> Exceptions = new List<Exception>();

        public static int FrameCount { get; private set; }

        public static RuntimePlatform Platform
        {
            get { return Application.platform; }
            set { Application.platform = value; }
        }

        /// <summary>The file PlayerPrefs keeps its values in.</summary>
        public static string PrefsFile
        {
            get { return PlayerPrefs.file; }
            set { PlayerPrefs.file = value; PlayerPrefs.values = null; }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>A prefab template: not in the scene, gets no messages, no tag search finds it.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { isPrefab = true };
        }

        /// <summary>Touches seen by Input during the next frame.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.next = touches;
        }

        /// <summary>A key that is down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.nextKeys.Add(key);
        }

        /// <summary>Destroys every scene object (with OnDestroy) and clears scenes, coroutines, input and clock, for a new run.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.InScene && g.transform.parent == null).ToList()) DestroyTree(go);
            foreach (var go in objects) go.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            scenes.Clear();
            Exceptions.Clear();
            pendingScene = null;
            QuitRequested = false;
            FrameCount = 0;
            Time.Reset();
            Input.next = new Touch[0];
            Input.nextKeys.Clear();
            PlayerPrefs.values = null;
        }

        /// <summary>One frame of 1/60 s: Start, Update, coroutines, then destroys and a scene load.</summary>
        public static void Step()
        {
            FrameCount++;
            Time.BeginFrame();
            Input.BeginFrame();
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var m in components.OfType<MonoBehaviour>().ToList())
                {
                    if (m.started || !m.awoken || !m.enabled || !Live(m)) continue;
                    m.started = true;
                    any = true;
                    if (Send(m, "Start") is IEnumerator routine) m.StartCoroutine(routine);
                }
            }
            foreach (var m in components.OfType<MonoBehaviour>().ToList())
            {
                if (m.started && m.enabled && Live(m)) Send(m, "Update");
            }
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.resumeFrame <= FrameCount && Time.time >= co.resumeTime) Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
            ProcessDestroys();
            if (pendingScene != null) LoadScene();
        }

        /// <summary>Runs frames for that many seconds of unscaled time, or until Application.Quit.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds * 60);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Active scene objects, roots first, each followed by its children.</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => g.InScene && g.transform.parent == null).SelectMany(Tree).ToList();
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
            {
                foreach (var g in Tree(child.gameObject)) yield return g;
            }
        }

        static bool Live(Component c)
        {
            if (c.destroyed || !c.gameObject.InScene || !c.gameObject.activeInHierarchy) return false;
            for (var t = c.transform; t != null; t = t.parent)
            {
                if (t.gameObject.pendingDestroy) return false;
            }
            return true;
        }

        /// <summary>Awake and OnEnable for the behaviours of an active scene object and its children.</summary>
        internal static void Awaken(GameObject root)
        {
            if (!root.InScene) return;
            foreach (var g in Tree(root).ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var b in g.components.OfType<Behaviour>().ToList())
                {
                    // Awoken behaviours are skipped, so re-activating an object sends them no
                    // OnEnable in this stub, while Unity sends OnEnable again to each enabled
                    // behaviour when its object becomes active.
                    if (b.awoken || b.destroyed) continue;
                    b.awoken = true;
                    Send(b, "Awake");
                    if (b.enabled) Send(b, "OnEnable");
                }
            }
        }

        internal static object Send(Component c, string message)
        {
            var type = c.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        internal static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                LogException(e);
                return;
            }
            co.resumeFrame = FrameCount + 1;
            co.resumeTime = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        internal static void StopCoroutinesOf(GameObject go)
        {
            foreach (var co in coroutines)
            {
                if (co.owner.gameObject == go) co.done = true;
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.pendingDestroy = true;
            pendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var obj in list)
                {
                    if (obj.destroyed) continue;
                    if (obj is GameObject go) DestroyTree(go);
                    else DestroyComponent((Component)obj);
                }
            }
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        static void DestroyTree(GameObject go)
        {
            var tree = Tree(go).ToList();
            foreach (var g in tree)
            {
                foreach (var c in g.components.ToList()) DestroyComponent(c);
                g.destroyed = true;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            // Only OnDestroy is sent here, since this stub never sends OnDisable; Unity first
            // sends OnDisable to a behaviour that is enabled on an active object, then OnDestroy.
            if (c is Behaviour b && b.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
            foreach (var co in coroutines)
            {
                if (co.owner == c) co.done = true;
            }
        }

        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        static void LoadScene()
        {
            string name = pendingScene;
            var operation = pendingOperation;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in objects.Where(g => g.InScene && g.transform.parent == null && !g.persistent).ToList())
            {
                DestroyTree(go);
            }
            ProcessDestroys();
            build();
            operation.isDone = true;
            operation.progress = 1;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }
    }
}
