// Stand-in for the Unity engine: the player loop the host drives. Finds the engine messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, trigger messages) by
// name, private ones included, runs coroutines, destroys at the end of the frame, and steps
// physics and animators once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The loaded scene a root object belongs to (the engine's scene data).</summary>
    internal class SceneData
    {
        static int nextHandle;
        public readonly int handle = ++nextHandle;
        public string name;
        public bool isLoaded;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    /// <summary>The host's side of the engine: frame step, scene registry, exceptions.</summary>
    public static class Engine
    {
        internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
        internal static SceneData activeScene;
        internal static readonly SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
        static SceneData buildTarget;
        static int assetDepth;
        static int deferDepth;
        static readonly List<Behaviour> pending = new List<Behaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static bool inEndOfFrame;

        /// <summary>Exceptions thrown by game code inside messages and coroutines, logged as the engine does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static int FrameCount { get; private set; }

        /// <summary>Stand-in parts that advance once a frame after Update (video playback).</summary>
        internal static event Action Ticks;

        // ---- the frame ----

        /// <summary>One frame: input, scene operations, Start, physics, Update, coroutines,
        /// animators, LateUpdate, end-of-frame coroutines, destruction.</summary>
        public static void Step(float dt)
        {
            FrameCount++;
            Time.BeginFrame(dt);
            Input.BeginFrame();
            SceneManager.ProcessPending();

            var all = LiveBehaviours();
            foreach (MonoBehaviour mb in all)
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }

            // Physics advances once a frame by the frame's delta time here, whereas Unity steps it
            // on a fixed timestep, zero or more times a frame.
            Physics2D.Step(Time.deltaTime);
            // As the engine does, a behaviour enabled during this Update pass gets its first
            // Update next frame.
            foreach (MonoBehaviour mb in all.FindAll(m => m.started && Runs(m))) if (Runs(mb)) Send(mb, "Update");
            Ticks?.Invoke();
            RunCoroutines();
            foreach (Animator a in LiveComponents<Animator>()) if (a.isActiveAndEnabled) a.Tick();
            foreach (MonoBehaviour mb in all) if (mb.started && Runs(mb)) Send(mb, "LateUpdate");
            inEndOfFrame = true;
            RunCoroutines();
            inEndOfFrame = false;

            for (int i = timedDestroys.Count - 1; i >= 0; i--)
            {
                if (Time.time >= timedDestroys[i].Key)
                {
                    QueueDestroy(timedDestroys[i].Value);
                    timedDestroys.RemoveAt(i);
                }
            }
            FlushDestroyQueue();
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        static List<MonoBehaviour> LiveBehaviours() => LiveComponents<MonoBehaviour>();

        internal static List<T> LiveComponents<T>() where T : Component
        {
            var result = new List<T>();
            foreach (GameObject go in AllLiveGameObjects())
            {
                foreach (Component c in go.components) if (c is T t && !c.destroyed) result.Add(t);
            }
            return result;
        }

        // ---- objects and scenes ----

        internal static bool IsLive(GameObject go)
        {
            if (go == null || go.destroyed) return false;
            var sd = go.transform.root.gameObject.sceneData;
            return sd != null && sd.isLoaded;
        }

        /// <summary>Host: a root of the objects kept across scene loads, if any.</summary>
        public static GameObject AnyPersistentRoot() => dontDestroyScene.roots.FirstOrDefault(r => !r.destroyed);

        internal static IEnumerable<GameObject> AllLiveRoots()
        {
            var scenes = new List<SceneData>(loadedScenes) { dontDestroyScene };
            foreach (SceneData s in scenes)
            {
                foreach (GameObject root in s.roots.ToArray()) if (!root.destroyed) yield return root;
            }
        }

        internal static List<GameObject> AllLiveGameObjects()
        {
            var result = new List<GameObject>();
            foreach (GameObject root in AllLiveRoots()) Collect(root, result);
            return result;
        }

        static void Collect(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (Transform child in go.transform.childList) Collect(child.gameObject, result);
        }

        internal static SceneData ActiveSceneOrDefault()
        {
            if (activeScene == null)
            {
                activeScene = new SceneData { name = "Untitled", isLoaded = true };
                loadedScenes.Add(activeScene);
            }
            return activeScene;
        }

        internal static void RegisterNewRoot(GameObject go)
        {
            if (assetDepth > 0)
            {
                go.isAsset = true;
                return;
            }
            go.sceneData = buildTarget ?? ActiveSceneOrDefault();
            go.sceneData.roots.Add(go);
        }

        /// <summary>Builds objects that belong to no scene: prefabs and other assets. They get
        /// no messages until instantiated.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            assetDepth++;
            try { return build(); }
            finally { assetDepth--; }
        }

        /// <summary>Runs a scene builder: new objects go into that scene, and Awake/OnEnable are
        /// sent once the whole scene is built, as when the engine loads a scene.</summary>
        internal static void BuildScene(SceneData scene, Action build)
        {
            SceneData previous = buildTarget;
            buildTarget = scene;
            Defer(build);
            buildTarget = previous;
        }

        internal static void Defer(Action action)
        {
            deferDepth++;
            try { action(); }
            finally { deferDepth--; }
            if (deferDepth == 0) FlushPending();
        }

        static void FlushPending()
        {
            while (pending.Count > 0)
            {
                Behaviour b = pending[0];
                pending.RemoveAt(0);
                b.pendingAwake = false;
                if (!b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
            }
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour) Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && b is MonoBehaviour) Send(b, "OnEnable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is Behaviour b) || !IsLive(c.gameObject)) return;
            if (deferDepth > 0)
            {
                b.pendingAwake = true;
                pending.Add(b);
            }
            else if (c.gameObject.activeInHierarchy)
            {
                Wake(b);
            }
        }

        /// <summary>Applies a change that may (de)activate a subtree and sends the messages.</summary>
        internal static void ChangeActivation(GameObject go, Action apply)
        {
            var subtree = new List<GameObject>();
            Collect(go, subtree);
            var before = subtree.Select(g => g.activeInHierarchy).ToArray();
            apply();
            if (deferDepth > 0 || !IsLive(go)) return;
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject g = subtree[i];
                bool now = g.activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is Behaviour b) || b.pendingAwake || b.destroyed) continue;
                    if (now)
                    {
                        if (g.activeInHierarchy) Wake(b);
                    }
                    else
                    {
                        if (b.awoken && b.enabled && b is MonoBehaviour) Send(b, "OnDisable");
                        if (b is MonoBehaviour mb) StopCoroutines(mb, co => true);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.pendingAwake || !b.awoken || b.destroyed || !(b is MonoBehaviour) || !b.gameObject.activeInHierarchy) return;
            Send(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void Reparent(Transform t, Transform newParent)
        {
            GameObject go = t.gameObject;
            ChangeActivation(go, () =>
            {
                SceneData scene = t.root.gameObject.sceneData;
                if (t.parentTransform == null) scene?.roots.Remove(go);
                bool wasAsset = t.root.gameObject.isAsset;
                t.AttachTo(newParent);
                go.sceneData = null;
                if (newParent == null)
                {
                    if (wasAsset) go.isAsset = true;
                    else
                    {
                        go.sceneData = scene ?? ActiveSceneOrDefault();
                        go.sceneData.roots.Add(go);
                    }
                }
            });
        }

        internal static void MoveToDontDestroy(GameObject root)
        {
            if (root.sceneData == null || root.sceneData == dontDestroyScene) return;
            root.sceneData.roots.Remove(root);
            root.sceneData = dontDestroyScene;
            dontDestroyScene.roots.Add(root);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyLater(Object obj, float t) => timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));

        internal static void FlushDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var subtree = new List<GameObject>();
                Collect(go, subtree);
                bool live = IsLive(go);
                if (live)
                {
                    foreach (GameObject g in subtree)
                    {
                        bool active = g.activeInHierarchy;
                        foreach (Component c in g.components.ToArray())
                        {
                            if (c is MonoBehaviour mb && mb.awoken && mb.enabled && active) Send(mb, "OnDisable");
                        }
                    }
                    foreach (GameObject g in subtree)
                    {
                        foreach (Component c in g.components.ToArray())
                        {
                            if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                        }
                    }
                }
                Transform t = go.transform;
                if (t.parentTransform != null) t.parentTransform.childList.Remove(t);
                else go.sceneData?.roots.Remove(go);
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored in this stub; Unity refuses it too,
                // but logs an error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb && IsLive(c.gameObject))
                {
                    if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    if (mb.awoken) Send(mb, "OnDestroy");
                    StopCoroutines(mb, co => true);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                if (obj is ScriptableObject) Send(obj, "OnDestroy");
                obj.destroyed = true;
            }
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo FindMethod(Type type, string name) => FindMethods(type, name).FirstOrDefault();

        static MethodInfo[] FindMethods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition() || SameSignature(x, m)))
                    {
                        list.Add(m);
                    }
                }
            }
            return methodCache[(type, name)] = list.ToArray();
        }

        static bool SameSignature(MethodInfo a, MethodInfo b)
            => a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));

        /// <summary>Calls the named method if the object has it; an IEnumerator result runs as a
        /// coroutine. Exceptions are logged, not thrown, as the engine does.</summary>
        internal static bool Send(object target, string name, object arg = null)
        {
            var methods = FindMethods(target.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == (arg != null ? 1 : 0)
                && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) ?? methods[0];
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator e && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e, name);
            }
            catch (TargetInvocationException ex)
            {
                LogException(ex.InnerException ?? ex);
            }
            return true;
        }

        public static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine(owner, routine) { MethodName = methodName };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner && which(co)) Finish(co, false);
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { Finish(co, true); return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(co, true);
                    return;
                }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                co.wait = y;
                co.readyFrame = FrameCount + 1;
                switch (y)
                {
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.done) continue;
                        other.waiters.Add(co);
                        return;
                    case WaitForSeconds w:
                        co.resumeAt = Time.time + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.readyFrame = inEndOfFrame ? FrameCount + 1 : FrameCount;
                        return;
                    default:
                        return;
                }
            }
        }

        static void Finish(Coroutine co, bool resumeWaiters)
        {
            if (co.done) return;
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine w in co.waiters.ToArray())
            {
                if (!w.done && resumeWaiters) Advance(w);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.readyFrame > FrameCount) continue;
                bool ready;
                switch (co.wait)
                {
                    case Coroutine _: ready = false; break;
                    case WaitForEndOfFrame _: ready = inEndOfFrame; break;
                    case WaitForSeconds _: ready = !inEndOfFrame && Time.time >= co.resumeAt; break;
                    case AsyncOperation op: ready = !inEndOfFrame && op.isDone; break;
                    default: ready = !inEndOfFrame; break;
                }
                if (ready) Advance(co);
            }
        }

        // ---- resetting between runs ----

        /// <summary>Unloads everything, for a host that starts over in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject root in AllLiveRoots().ToList()) DestroyNow(root);
            loadedScenes.Clear();
            dontDestroyScene.roots.Clear();
            activeScene = null;
            coroutines.Clear();
            destroyQueue.Clear();
            timedDestroys.Clear();
            pending.Clear();
            Exceptions.Clear();
            FrameCount = 0;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Physics2D.Reset();
            Application.Reset();
            Ticks = null;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator Root;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal string MethodName;
        internal object wait;
        internal float resumeAt;
        internal int readyFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            Root = routine;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// This stub has no progress value, unlike Unity's AsyncOperation, so isDone is the only
        /// way to follow the operation.
        /// </summary>
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// A handler added after Complete has run is never called here, whereas Unity calls a
        /// handler registered after completion at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }
}
