// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by code the
// host registers per scene name. LoadScene and LoadSceneAsync take effect at the start of the
// next frame, as the engine's loads do; objects marked DontDestroyOnLoad survive.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads and unloads are queued as closures and run together when ProcessPending is called,
    /// each one completing its AsyncOperation once its work is done. The queue is copied and
    /// cleared before it runs, so any operation queued meanwhile waits for the next call. A Single
    /// load unloads every loaded scene, destroying its roots, before it builds the new one and
    /// makes it active. An Additive load becomes active only when no scene is active.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
        public int handle => data?.handle ?? 0;

        public GameObject[] GetRootGameObjects() => data == null ? new GameObject[0] : data.roots.Where(g => !g.destroyed).ToArray();
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        static readonly List<Action> pendingOps = new List<Action>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Host: registers the code that builds a scene's objects.</summary>
        public static void RegisterScene(string name, Action build)
        {
            builders.RemoveAll(b => b.Key == name);
            builders.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int BuildIndex(string name) => builders.FindIndex(b => b.Key == name);

        public static int sceneCount => Engine.loadedScenes.Count;

        public static Scene GetActiveScene() => new Scene(Engine.ActiveSceneOrDefault());

        public static Scene GetSceneAt(int index) => new Scene(Engine.loadedScenes[index]);

        public static Scene GetSceneByName(string name) => new Scene(Engine.loadedScenes.FirstOrDefault(s => s.name == name));

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !scene.data.isLoaded) return false;
            Scene old = GetActiveScene();
            Engine.activeScene = scene.data;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (BuildIndex(sceneName) < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            pendingOps.Add(() =>
            {
                Load(sceneName, mode);
                op.Complete();
            });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.data == null || !scene.data.isLoaded) return null;
            var op = new AsyncOperation();
            pendingOps.Add(() =>
            {
                Unload(scene.data);
                op.Complete();
            });
            return op;
        }

        /// <summary>Host: loads a scene now, outside the frame loop (the first scene).</summary>
        public static void LoadSceneNow(string sceneName) => Load(sceneName, LoadSceneMode.Single);

        internal static void ProcessPending()
        {
            var ops = pendingOps.ToArray();
            pendingOps.Clear();
            foreach (Action op in ops) op();
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in Engine.loadedScenes.ToArray()) Unload(s);
            }
            var data = new SceneData { name = sceneName, isLoaded = true };
            Engine.loadedScenes.Add(data);
            if (mode == LoadSceneMode.Single || Engine.activeScene == null) Engine.activeScene = data;
            Action build = builders.First(b => b.Key == sceneName).Value;
            Engine.BuildScene(data, build);
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        static void Unload(SceneData data)
        {
            foreach (GameObject root in data.roots.ToArray()) Engine.DestroyNow(root);
            data.isLoaded = false;
            Engine.loadedScenes.Remove(data);
            if (Engine.activeScene == data) Engine.activeScene = Engine.loadedScenes.FirstOrDefault();
            sceneUnloaded?.Invoke(new Scene(data));
        }

        internal static void Reset()
        {
            pendingOps.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
