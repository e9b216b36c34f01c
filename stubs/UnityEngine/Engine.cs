// Stands in for the Unity engine: the player loop (frames, script messages, coroutines, Invoke, destroys), Time and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The one entry through which a host runs the client, as the engine's player does:
    /// <code>
    /// Engine.Boot("Title", typeof(SomeClientType).Assembly); // [RuntimeInitializeOnLoadMethod]s, then the first scene
    /// while (!Engine.QuitRequested) { Engine.Frame(); ... }   // one frame each call
    /// Engine.Click(GameObject.Find("Canvas/Panel/OkButton")); // a touch on a button or toggle, by hierarchy path
    /// Engine.Drag(GameObject.Find("Canvas/List"), new Vector2(0, 300)); // a finger's drag on a scroll view
    /// Engine.Key(KeyCode.Space, true);                        // a key pressed (false: released), read by Input next frame
    /// Engine.Touch(0, new Vector2(640, 360), TouchPhase.Began); // a finger on the screen, read by Input next frame
    /// </code>
    /// A frame: Time advances; Input takes the keys and touches given since the last; a pending scene load completes; Start runs for scripts that have not started; the 2D physics step sends the triggers' messages;
    /// Update; Invoke callbacks; coroutines waiting on null, WaitForSeconds, Coroutine, AsyncOperation or WWW; LateUpdate;
    /// OnGUI, one pass a script (what it drew is kept: GUIControls); coroutines waiting on WaitForEndOfFrame; then the destroys that fall due.
    /// </summary>
    public static class Engine
    {
        internal enum Phase { None, Update, EndOfFrame }

        static readonly List<Behaviour> s_Live = new List<Behaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> s_Destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrame = -1;
        static Phase s_Phase;

        /// <summary>Set by Application.Quit(); the host stops running frames when it sees it.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Starts the client: calls the [RuntimeInitializeOnLoadMethod] methods of the assemblies (BeforeSceneLoad ones first),
        /// loads the first scene by name, then calls the AfterSceneLoad ones.
        /// </summary>
        public static void Boot(string firstScene, params Assembly[] scriptAssemblies)
        {
            RunInitializeMethods(scriptAssemblies, RuntimeInitializeLoadType.SubsystemRegistration, RuntimeInitializeLoadType.AfterAssembliesLoaded,
                RuntimeInitializeLoadType.BeforeSplashScreen, RuntimeInitializeLoadType.BeforeSceneLoad);
            if (firstScene != null)
            {
                SceneManager.LoadScene(firstScene);
                SceneManager.ProcessPendingLoads();
            }
            RunInitializeMethods(scriptAssemblies, RuntimeInitializeLoadType.AfterSceneLoad);
        }

        /// <summary>Calls the static [RuntimeInitializeOnLoadMethod] methods of the given load types, in that order.</summary>
        public static void RunInitializeMethods(Assembly[] assemblies, params RuntimeInitializeLoadType[] loadTypes)
        {
            var methods = assemblies.SelectMany(a => SafeTypes(a))
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Select(m => (m, attr: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(x => x.attr != null && x.m.GetParameters().Length == 0).ToList();
            foreach (RuntimeInitializeLoadType type in loadTypes)
                foreach (var (m, attr) in methods)
                    if (attr.loadType == type) Call(() => m.Invoke(null, null));
        }

        static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>Runs one frame with the wall-clock time since the last one.</summary>
        public static void Frame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            float dt = s_LastFrame < 0 ? 1f / 60f : (float)(now - s_LastFrame);
            Frame(dt);
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float deltaTime)
        {
            s_LastFrame = s_Clock.Elapsed.TotalSeconds;
            Time.Advance(deltaTime);
            Input.BeginFrame();
            SceneManager.ProcessPendingLoads();
            RunStarts();
            // The 2D physics step runs here once a frame, before Update, and no script ever
            // receives FixedUpdate. Unity instead runs FixedUpdate and its physics at a fixed
            // rate, zero or more times a frame, so triggers fire on that rate rather than one step
            // per frame.
            Physics2D.Step();

            s_Phase = Phase.Update;
            foreach (MonoBehaviour b in s_Live.OfType<MonoBehaviour>().ToArray())
                if (b.m_Started && b.isActiveAndEnabled) SendMessageTo(b, "Update");
            RunInvokes();
            ResumeCoroutines(Phase.Update);
            RunStarts();
            foreach (MonoBehaviour b in s_Live.OfType<MonoBehaviour>().ToArray())
                if (b.m_Started && b.isActiveAndEnabled) SendMessageTo(b, "LateUpdate");
            foreach (MonoBehaviour b in s_Live.OfType<MonoBehaviour>().ToArray())
                if (b.m_Started && b.isActiveAndEnabled && FindMethod(b.GetType(), "OnGUI", 0) != null)
                {
                    GUIControls.BeginPass(b);
                    SendMessageTo(b, "OnGUI");
                    GUIControls.EndPass();
                }
            GUIControls.EndFrame();

            s_Phase = Phase.EndOfFrame;
            ResumeCoroutines(Phase.EndOfFrame);
            s_Phase = Phase.None;
            ProcessDestroys();
        }

        /// <summary>A player's tap on the object: pointer down, up and click through the event system's handlers.</summary>
        public static void Click(GameObject target)
        {
            if (!Object.IsAlive(target) || !target.activeInHierarchy) return;
            var data = new PointerEventData(EventSystem.current) { clickCount = 1 };
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
        }

        /// <summary>
        /// A player's drag by delta pixels on the object: begin drag, drag and end drag on the first object from it up its
        /// parents that takes drags (a scroll view moves its content); false if none does.
        /// </summary>
        public static bool Drag(GameObject target, Vector2 delta)
        {
            if (!Object.IsAlive(target) || !target.activeInHierarchy) return false;
            GameObject dragged = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            if (dragged == null) return false;
            var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            var data = new PointerEventData(EventSystem.current) { position = start };
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.beginDragHandler);
            data.position = start + delta;
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.endDragHandler);
            return true;
        }

        /// <summary>A key pressed (or released) on the keyboard; Input reads it from the next frame on.</summary>
        public static void Key(KeyCode key, bool down) => Input.SetKey(key, down);

        /// <summary>A finger that touches the screen at the position (Began), moves there (Moved) or lifts there (Ended); Input reads it in the next frame.</summary>
        public static void Touch(int fingerId, Vector2 position, TouchPhase phase) => Input.GiveTouch(fingerId, position, phase);

        /// <summary>Sends OnApplicationQuit to every live script and raises Application.quitting.</summary>
        public static void Quit()
        {
            foreach (Behaviour b in s_Live.ToArray()) if (Object.IsAlive(b)) SendMessageTo(b, "OnApplicationQuit");
            Application.RaiseQuitting();
        }

        // ---- script messages -------------------------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
                for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition);
                s_Methods[key] = found;
                return found;
            }
        }

        /// <summary>Calls the named message on the target if it has one (with the value if it takes one); true if it had.</summary>
        internal static bool SendMessageTo(object target, string name, object value = null)
        {
            MethodInfo m = value != null ? FindMethod(target.GetType(), name, 1) : null;
            object[] args = null;
            if (m != null) args = new[] { value };
            else m = FindMethod(target.GetType(), name, 0);
            if (m == null) return false;
            object result = null;
            Call(() => result = m.Invoke(target, args));
            if (result is IEnumerator routine && target is MonoBehaviour mb && mb.isActiveAndEnabled) StartCoroutine(mb, routine, name);
            return true;
        }

        static void Call(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Awaken(Behaviour b)
        {
            if (b.m_Awoken || b.m_Destroyed) return;
            b.m_Awoken = true;
            s_Live.Add(b);
            SendMessageTo(b, "Awake");
            SyncEnabled(b);
        }

        internal static void RefreshEnabled(Behaviour b) => SyncEnabled(b);

        static void SyncEnabled(Behaviour b)
        {
            bool should = !b.m_Destroyed && b.enabled && Object.IsAlive(b.m_GameObject) && b.m_GameObject.activeInHierarchy;
            if (should == b.m_EnabledCalled) return;
            b.m_EnabledCalled = should;
            SendMessageTo(b, should ? "OnEnable" : "OnDisable");
        }

        /// <summary>The object's activeInHierarchy changed: wake, enable or disable the scripts beneath it.</summary>
        internal static void HierarchyActivationChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is Behaviour b) || b.m_Destroyed) continue;
                if (nowActive && !b.m_Awoken) Awaken(b);
                else SyncEnabled(b);
                if (!nowActive && b is MonoBehaviour mb) StopCoroutines(mb, x => true);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.activeSelf && go.activeInHierarchy == nowActive) HierarchyActivationChanged(child.m_GameObject, nowActive);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                var pending = s_Live.OfType<MonoBehaviour>().Where(b => !b.m_Started && b.isActiveAndEnabled).ToArray();
                if (pending.Length == 0) return;
                foreach (MonoBehaviour b in pending)
                {
                    if (b.m_Started || !b.isActiveAndEnabled) continue;
                    b.m_Started = true;
                    SendMessageTo(b, "Start");
                }
            }
        }

        // ---- destroy ---------------------------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            obj.m_DestroyPending = true;
            s_Destroys.Add((obj, Time.time + Math.Max(0f, t)));
        }

        static void ProcessDestroys()
        {
            var due = s_Destroys.Where(d => d.due <= Time.time).ToList();
            s_Destroys.RemoveAll(d => d.due <= Time.time);
            foreach (var (obj, _) in due) DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    var all = go.GetComponentsInChildren(typeof(Component), true);
                    foreach (Component c in all) if (c is Behaviour d && d.m_EnabledCalled) { d.m_EnabledCalled = false; SendMessageTo(d, "OnDisable"); }
                    foreach (Component c in all) DestroyComponent(c);
                    go.transform.Detach();
                    foreach (Component c in all) c.m_GameObject.m_Destroyed = true;
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is Behaviour b && b.m_EnabledCalled) { b.m_EnabledCalled = false; SendMessageTo(b, "OnDisable"); }
                    DestroyComponent(c);
                    c.m_GameObject.m_Components.Remove(c);
                    break;
                case ScriptableObject so:
                    SendMessageTo(so, "OnDisable");
                    SendMessageTo(so, "OnDestroy");
                    so.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); mb.m_Invokes.Clear(); }
            if (c is Behaviour b && b.m_Awoken) SendMessageTo(b, "OnDestroy");
            c.m_Destroyed = true;
            if (c is Behaviour lb) s_Live.Remove(lb);
        }

        // ---- Invoke ----------------------------------------------------------------------------------------------

        internal sealed class InvokeEntry
        {
            public string MethodName;
            public float Due;
            public float Repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeat) =>
            owner.m_Invokes.Add(new InvokeEntry { MethodName = methodName, Due = Time.time + time, Repeat = repeat });

        static void RunInvokes()
        {
            foreach (MonoBehaviour b in s_Live.OfType<MonoBehaviour>().Where(b => b.m_Invokes.Count > 0).ToArray())
                foreach (InvokeEntry e in b.m_Invokes.ToArray())
                {
                    if (e.Due > Time.time || !b.m_Invokes.Contains(e)) continue;
                    if (e.Repeat > 0f) e.Due += Math.Max(e.Repeat, Time.deltaTime); else b.m_Invokes.Remove(e);
                    if (!b.m_Destroyed) SendMessageTo(b, e.MethodName);
                }
        }

        // ---- coroutines ------------------------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            owner.m_Coroutines.Add(c);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in owner.m_Coroutines.Where(match).ToArray()) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            c.m_Owner.m_Coroutines.Remove(c);
            s_Coroutines.Remove(c);
        }

        /// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested, at once.</summary>
        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = y;
                c.m_WaitFrame = Time.frameCount;
                c.m_WaitPhase = s_Phase;
                if (y is WaitForSeconds w) c.m_ResumeTime = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            if (c.m_Wait is WaitForEndOfFrame)
                return phase == Phase.EndOfFrame && !(c.m_WaitFrame == Time.frameCount && c.m_WaitPhase == Phase.EndOfFrame);
            if (phase != Phase.Update || c.m_WaitFrame >= Time.frameCount) return false;
            switch (c.m_Wait)
            {
                case WaitForSeconds _: return Time.time >= c.m_ResumeTime;
                case Coroutine other: return other.m_Done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void ResumeCoroutines(Phase phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!c.m_Done && Ready(c, phase)) Step(c);
        }

        // ---- Instantiate -----------------------------------------------------------------------------------------

        /// <summary>Instantiate's copy: the whole hierarchy with each component's serialized fields, references inside it remapped.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 pos, Quaternion rot)? placement)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            GameObject root = CloneObject(src, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map, 0);
            root.name = src.name + "(Clone)";
            foreach (Transform t in root.GetComponentsInChildren(typeof(Transform), true).Cast<Transform>()) t.m_GameObject.m_IsAsset = false;

            Transform rt = root.transform;
            Vector3 pos = placement?.pos ?? src.transform.position;
            Quaternion rot = placement?.rot ?? src.transform.rotation;
            if (parent != null) { rt.m_Parent = parent; parent.m_Children.Add(rt); }
            else { root.m_Scene = SceneManager.GetActiveScene(); root.m_Scene.Data?.Roots.Add(rt); }
            if (placement != null || (worldPositionStays && parent != null)) { rt.position = pos; rt.rotation = rot; }
            if (root.activeInHierarchy) HierarchyActivationChanged(root, true);
            return (Object)map[original];
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, isStatic = src.isStatic };
            if (!src.activeSelf) dst.SetActive(false);
            map[src] = dst;
            if (src.transform is RectTransform) Transform.ReplaceWithRect(dst);
            map[src.transform] = dst.transform;
            foreach (Component c in src.m_Components.Skip(1).Where(Object.IsAlive))
                map[c] = dst.AddComponentRaw(c.GetType());
            foreach (Transform child in src.transform.m_Children)
            {
                Transform ct = CloneObject(child.m_GameObject, map).transform;
                ct.m_Parent = dst.transform;
                dst.transform.m_Children.Add(ct);
            }
            return dst;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !Serializable(f.FieldType)) continue;
                    if (!(t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    object value = f.GetValue(from), current = f.GetValue(to);
                    // A serializable object the new one already made for itself is filled in place, as the engine's
                    // deserializer does, so that what its constructor bound to it stays bound.
                    if (value != null && current != null && !ReferenceEquals(value, current) && current.GetType() == value.GetType()
                        && !(value is Object) && !(value is string) && !(value is IList) && !value.GetType().IsValueType && depth < 7)
                        CopyFields(value, current, map, depth + 1);
                    else
                        f.SetValue(to, CopyValue(value, map, depth));
                }
        }

        static bool Serializable(Type t)
        {
            // Here decimal counts as serializable, so a decimal field is copied by Instantiate.
            // Unity's serializer does not save decimal fields, so a clone made by Unity keeps the
            // new object's own value for them.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == typeof(Object).Assembly);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                // A null field stays null in the copy. Unity's serializer has no null for arrays,
                // lists or its serializable classes, so Instantiate there gives such a field an
                // empty array, an empty list or a new default instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map, depth));
                    return copy;
            }
            Type type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || type.IsValueType) return v;
            if (depth >= 7) return null;
            object n = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }

    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        /// <summary>
        /// This stub has no fixed step, so fixedTime always equals time. In Unity, fixedTime is the
        /// time of the last fixed update, which lags behind time by up to one fixed step.
        /// </summary>
        public static float fixedTime => time;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = Math.Max(0f, dt);
            deltaTime = Math.Min(unscaledDeltaTime, maximumDeltaTime) * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            smoothDeltaTime = smoothDeltaTime == 0f ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
            frameCount++;
        }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine; yield it to wait for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_ResumeTime;
        internal Engine.Phase m_WaitPhase;
        internal bool m_Done;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Nothing here treats this instruction specially, so Ready's default case resumes the
    /// coroutine in the next frame's Update phase. Unity resumes it after the next physics step
    /// instead, which may come more or less than once a frame.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A yield instruction of one's own: the coroutine waits while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>Something loading in the background (a scene, a resource, a web request); yield it to wait.</summary>
    public class AsyncOperation : YieldInstruction
    {
        bool m_Done;

        public bool isDone => m_Done;
        public float progress { get; internal set; }

        internal void Complete()
        {
            if (m_Done) return;
            progress = 1f;
            m_Done = true;
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
