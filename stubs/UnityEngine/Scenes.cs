// Stands in for the Unity engine: scenes. There are no scene files: a loaded scene starts as an empty set of roots,
// and what the client's code creates in it is what it holds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData
    {
        public int Handle;
        public string Name;
        public int BuildIndex = -1;
        public bool Loaded;
        public readonly List<Transform> Roots = new List<Transform>();
    }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;

        internal SceneData Data => SceneManager.Lookup(m_Handle);

        public int handle => m_Handle;
        public string name => Data?.Name;
        public string path => Data == null ? null : "Assets/Scenes/" + Data.Name + ".unity";
        public int buildIndex => Data?.BuildIndex ?? -1;
        public bool isLoaded => Data?.Loaded ?? false;
        public bool isDirty => false;
        public int rootCount => Data?.Roots.Count ?? 0;
        public bool IsValid() => Data != null;
        public GameObject[] GetRootGameObjects() => Data?.Roots.Select(t => t.gameObject).ToArray() ?? new GameObject[0];
        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
        }

        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && s.m_Handle == m_Handle;
        public override int GetHashCode() => m_Handle;
    }

    /// <summary>
    /// Loads scenes by name. A load asked for during a frame completes at the start of the next one, as in the engine:
    /// a single load destroys the roots of the loaded scenes (not those kept by DontDestroyOnLoad) and raises
    /// sceneUnloaded, activeSceneChanged and sceneLoaded. Build indexes are given in the order scene names are first loaded,
    /// unless the host lists the build's scenes in <see cref="BuildScenes"/>.
    /// </summary>
    public static class SceneManager
    {
        static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static int s_NextHandle = 1;
        static SceneData s_Active;
        static readonly SceneData s_Bootstrap;
        static readonly SceneData s_DontDestroy = Add("DontDestroyOnLoad", -1);

        /// <summary>The build's scene names by build index; names loaded that it lacks are appended.</summary>
        public static readonly List<string> BuildScenes = new List<string>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager()
        {
            s_Active = s_Bootstrap = Add("", -1);
        }

        static SceneData Add(string name, int buildIndex)
        {
            var d = new SceneData { Handle = s_NextHandle++, Name = name, BuildIndex = buildIndex, Loaded = true };
            s_Scenes[d.Handle] = d;
            return d;
        }

        internal static SceneData Lookup(int handle) => s_Scenes.TryGetValue(handle, out SceneData d) ? d : null;
        internal static Scene DontDestroyOnLoadScene => new Scene { m_Handle = s_DontDestroy.Handle };

        /// <summary>Every GameObject in the loaded scenes, depth first from the roots.</summary>
        internal static IEnumerable<GameObject> AllGameObjects()
        {
            var list = new List<GameObject>();
            foreach (SceneData d in s_Scenes.Values.Where(d => d.Loaded).ToArray())
                foreach (Transform root in d.Roots.ToArray()) Collect(root, list);
            return list;
        }
        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.m_Children) Collect(c, list);
        }

        public static int sceneCount => s_Scenes.Values.Count(d => d.Loaded && d != s_DontDestroy);
        public static int sceneCountInBuildSettings => BuildScenes.Count;

        public static Scene GetActiveScene() => new Scene { m_Handle = s_Active?.Handle ?? 0 };
        public static bool SetActiveScene(Scene scene)
        {
            SceneData d = scene.Data;
            if (d == null || !d.Loaded || d == s_DontDestroy) return false;
            Scene old = GetActiveScene();
            s_Active = d;
            if (old != scene) activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index) =>
            new Scene { m_Handle = s_Scenes.Values.Where(d => d.Loaded && d != s_DontDestroy).ElementAt(index).Handle };
        public static Scene GetSceneByName(string name) =>
            new Scene { m_Handle = s_Scenes.Values.FirstOrDefault(d => d.Loaded && d.Name == name)?.Handle ?? 0 };
        public static Scene GetSceneByBuildIndex(int buildIndex) =>
            new Scene { m_Handle = s_Scenes.Values.FirstOrDefault(d => d.Loaded && d.BuildIndex == buildIndex && d != s_DontDestroy)?.Handle ?? 0 };

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => s_Pending.Add((sceneName, mode, null));
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_Pending.Add((sceneName, mode, op));
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            if (scene.Data != null && scene.Data != s_DontDestroy) Unload(scene.Data);
            op.Complete();
            return op;
        }
        [Obsolete] public static bool UnloadScene(string sceneName) => UnloadSceneAsync(sceneName).isDone;

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent == null && scene.Data != null) go.MoveToScene(scene);
        }

        static string NameOf(int buildIndex) =>
            buildIndex >= 0 && buildIndex < BuildScenes.Count ? BuildScenes[buildIndex] : throw new ArgumentException("Scene with build index " + buildIndex + " is not in the build.");

        /// <summary>Completes the loads asked for since the last call (the engine calls it at the start of each frame).</summary>
        internal static void ProcessPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                var (name, mode, op) = s_Pending[0];
                s_Pending.RemoveAt(0);
                Load(name, mode);
                op?.Complete();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (!BuildScenes.Contains(name)) BuildScenes.Add(name);
            // What was made before the first load (by BeforeSceneLoad methods) goes into the first scene.
            var early = s_Bootstrap.Loaded ? s_Bootstrap.Roots.ToList() : new List<Transform>();
            s_Bootstrap.Roots.Clear();
            if (mode == LoadSceneMode.Single)
                foreach (SceneData d in s_Scenes.Values.Where(d => d.Loaded && d != s_DontDestroy).ToArray()) Unload(d);
            Scene old = GetActiveScene();
            SceneData loaded = Add(name, BuildScenes.IndexOf(name));
            Scene scene = new Scene { m_Handle = loaded.Handle };
            foreach (Transform root in early) { root.gameObject.m_Scene = scene; loaded.Roots.Add(root); }
            s_Bootstrap.Loaded = false;
            if (mode == LoadSceneMode.Single || s_Active == null || !s_Active.Loaded)
            {
                s_Active = loaded;
                Time.LevelLoaded();
                activeSceneChanged?.Invoke(old, scene);
            }
            sceneLoaded?.Invoke(scene, mode);
        }

        static void Unload(SceneData d)
        {
            foreach (Transform root in d.Roots.ToArray()) Engine.DestroyNow(root.gameObject);
            d.Loaded = false;
            sceneUnloaded?.Invoke(new Scene { m_Handle = d.Handle });
            if (s_Active == d) s_Active = null;
        }
    }
}
