// Stands in for the Unity engine: scenes. There are no engine scene files: a loaded scene starts as an empty set of roots
// (or the one root that holds the script the scene is named after, or the objects that its layout file in the Resources
// folder names), and what the client's code creates in it is what it holds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    internal sealed class SceneData
    {
        public int Handle;
        public string Name;
        public bool Loaded;
        public readonly List<Transform> Roots = new List<Transform>();
    }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;

        internal SceneData Data => SceneManager.Lookup(m_Handle);

        public string name => Data?.Name;

        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && s.m_Handle == m_Handle;
        public override int GetHashCode() => m_Handle;
    }

    /// <summary>
    /// Loads scenes by name. A load asked for during a frame completes at the start of the next one, as in the engine:
    /// a single load destroys the roots of the loaded scenes (not those kept by DontDestroyOnLoad) and raises
    /// sceneUnloaded, activeSceneChanged and sceneLoaded.
    /// </summary>
    public static class SceneManager
    {
        static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static int s_NextHandle = 1;
        static SceneData s_Active;
        static readonly SceneData s_Bootstrap;
        static readonly SceneData s_DontDestroy = Add("DontDestroyOnLoad");

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager()
        {
            s_Active = s_Bootstrap = Add("");
        }

        static SceneData Add(string name)
        {
            var d = new SceneData { Handle = s_NextHandle++, Name = name, Loaded = true };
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

        public static Scene GetActiveScene() => new Scene { m_Handle = s_Active?.Handle ?? 0 };

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => s_Pending.Add((sceneName, mode, null));
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_Pending.Add((sceneName, mode, op));
            return op;
        }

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
            // What was made before the first load (by BeforeSceneLoad methods) goes into the first scene.
            var early = s_Bootstrap.Loaded ? s_Bootstrap.Roots.ToList() : new List<Transform>();
            s_Bootstrap.Roots.Clear();
            if (mode == LoadSceneMode.Single)
                foreach (SceneData d in s_Scenes.Values.Where(d => d.Loaded && d != s_DontDestroy).ToArray()) Unload(d);
            Scene old = GetActiveScene();
            SceneData loaded = Add(name);
            Scene scene = new Scene { m_Handle = loaded.Handle };
            foreach (Transform root in early) { root.gameObject.m_Scene = scene; loaded.Roots.Add(root); }
            s_Bootstrap.Loaded = false;
            if (mode == LoadSceneMode.Single || s_Active == null || !s_Active.Loaded)
            {
                s_Active = loaded;
                activeSceneChanged?.Invoke(old, scene);
            }
            HoldScript(name);
            sceneLoaded?.Invoke(scene, mode);
        }

        /// <summary>
        /// There are no scene files: a scene named after a script (the client's scenes are, as their scene classes)
        /// holds one root of that name carrying the script, with no references assigned: the scene script makes the
        /// presenters it misses (LobbyScene its header and footer). A scene whose objects the client finds rather than
        /// makes has a layout file, "&lt;scene&gt;.scene" in the Resources folder (JSON): each member names an object by
        /// its path from the scene's roots ("a/b": b under the root a) and lists its components, the client's scripts
        /// or the engine's components ("Camera", "RectTransform", ...), and its tag ("tag:MainCamera"); each script is filled as a prefab holds it (see
        /// <c>Resources</c>: blank children for its references, its own prefab file). The objects wake once all are in
        /// place, root by root in the file's order.
        /// </summary>
        static void HoldScript(string name)
        {
            Dictionary<string, string[]> layout = Resources.SceneLayoutOf(name);
            bool furnished = layout != null;
            if (layout == null && Resources.ScriptNamed(name) != null) layout = new Dictionary<string, string[]> { [name] = new[] { name } };
            if (layout == null) return;
            var roots = new List<GameObject>();
            var scripts = new List<Component>();
            foreach (var entry in layout)
            {
                Transform at = null;
                foreach (string part in entry.Key.Split('/'))
                {
                    Transform next = at == null ? roots.Select(r => r.transform).FirstOrDefault(r => r.name == part) : at.m_Children.FirstOrDefault(c => c.name == part);
                    if (next == null)
                    {
                        var go = new GameObject(part);
                        if (at == null) { go.SetActive(false); roots.Add(go); }
                        else go.transform.SetParent(at, false);
                        next = go.transform;
                    }
                    at = next;
                }
                foreach (string component in entry.Value ?? new string[0])
                {
                    if (component.StartsWith("tag:")) { at.gameObject.tag = component.Substring(4); continue; }
                    Type type = Resources.ComponentNamed(component);
                    if (type == null) { Debug.LogError("Scene " + name + ": no component " + component); continue; }
                    Component added = at.gameObject.GetComponent(type) ?? at.gameObject.AddComponent(type);
                    if (furnished && type.Assembly != typeof(Object).Assembly) scripts.Add(added);
                }
            }
            foreach (Component script in scripts) Resources.Furnish(script, 0);
            foreach (GameObject root in roots)
                foreach (Transform t in root.GetComponentsInChildren(typeof(Transform), true).Cast<Transform>()) t.m_GameObject.m_IsAsset = false;
            foreach (GameObject root in roots) root.SetActive(true);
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
