// Stands in for the Unity engine: cameras, renderers, animation, audio, 2D colliders and Android's Java bridge.
// There is no renderer, physics engine or audio: these hold their values and do nothing else.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic or perspective camera; its conversions treat it as orthographic, looking down +z.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;

        Vector2 HalfExtents => new Vector2(orthographicSize * aspect, orthographicSize);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform != null ? transform.InverseTransformPoint(position) : position;
            Vector2 h = HalfExtents;
            return new Vector3(local.x / (2f * h.x) + 0.5f, local.y / (2f * h.y) + 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 h = HalfExtents;
            var local = new Vector3((position.x - 0.5f) * 2f * h.x, (position.y - 0.5f) * 2f * h.y, position.z);
            return transform != null ? transform.TransformPoint(local) : local;
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
    }

    public class Renderer : Component
    {
        Material m_Material;
        public bool enabled { get; set; } = true;
        public Material material { get => m_Material ?? (m_Material = new Material()); set => m_Material = value; }
        public Material sharedMaterial { get => material; set => material = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh mesh { get => m_Mesh ?? (m_Mesh = new Mesh()); set => m_Mesh = value; }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
            }
        }
    }

    /// <summary>The legacy particle emitter: holds its settings, emits nothing.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal float m_NormalizedTime;

        public bool IsName(string name) => Animator.StringToHash(name) == m_Name || Animator.StringToHash(name.Substring(name.LastIndexOf('.') + 1)) == m_Name;
        public float normalizedTime => m_NormalizedTime;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>
    /// Holds its parameters and the state last played. There are no clips, so a played state counts as finished
    /// at once (normalizedTime 1). A state played by name from before its end sends, at the next frame, the event
    /// that closes the client's clips ("OnAnimation" + state + "Done", as its Show and Hide clips end: see the client's
    /// AnimatorPresenterBase), unless another state was played meanwhile. A state that a bool parameter drives ends
    /// the same way: once the bool is set, its clip's end event (named by the prefab file of the script that holds
    /// the animator, see <c>Resources.LayoutOf</c>) is sent at the next frame, unless the bool was cleared meanwhile.
    /// The event goes to the scripts of the animator's object, or, when none of them takes it, of its parent (a
    /// placeholder's animator is a blank child of the script that holds it).
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        readonly Dictionary<int, int> m_States = new Dictionary<int, int>();
        int m_Plays;
        /// <summary>The clip end events that the prefab names, of the states that bool parameters drive or that are played: name, event, ...</summary>
        internal string[] m_BoolClipEnds = new string[0];

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
            if (normalizedTime >= 1f) return;
            int play = m_Plays;
            EndClipAtNextFrame("OnAnimation" + stateName + "Done", () => play == m_Plays);
            int end = Array.IndexOf(m_BoolClipEnds, stateName);
            if (end >= 0 && end % 2 == 0 && end + 1 < m_BoolClipEnds.Length) EndClipAtNextFrame(m_BoolClipEnds[end + 1], () => play == m_Plays);
        }

        /// <summary>Sends the clip's end event at the next frame if the clip still plays then.</summary>
        void EndClipAtNextFrame(string message, Func<bool> stillPlaying)
        {
            GameObject target = gameObject.GetComponents<MonoBehaviour>().Any(b => Engine.FindMethod(b.GetType(), message, 0) != null) || transform.parent == null
                ? gameObject : transform.parent.gameObject;
            MonoBehaviour owner = target.GetComponents<MonoBehaviour>().FirstOrDefault(b => b.isActiveAndEnabled);
            if (owner != null) Engine.StartCoroutine(owner, SendAtNextFrame(stillPlaying, target, message), null);
        }
        public void Play(int stateNameHash) => Play(stateNameHash, -1, 0f);
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            m_States[Math.Max(0, layer)] = stateNameHash;
            ++m_Plays;
        }

        System.Collections.IEnumerator SendAtNextFrame(Func<bool> stillPlaying, GameObject target, string message)
        {
            yield return null;
            if (stillPlaying() && IsAlive(this) && IsAlive(target)) target.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { m_Name = m_States.TryGetValue(layerIndex, out int s) ? s : 0, m_NormalizedTime = 1f };
        public bool IsInTransition(int layerIndex) => false;

        T Get<T>(int id) => m_Parameters.TryGetValue(id, out object v) && v is T t ? t : default;
        /// <summary>
        /// Sets a bool parameter. With no controller asset to read, "Show" takes the layer to the state that
        /// the client's controllers give it: "Show" when set, "Hide" when cleared, as Play does; another bool whose
        /// state's clip has an end event ends that clip as above.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            m_Parameters[StringToHash(name)] = value;
            if (name == "Show") Play(value ? "Show" : "Hide");
            int end = Array.IndexOf(m_BoolClipEnds, name);
            if (value && !was && end >= 0 && end % 2 == 0 && end + 1 < m_BoolClipEnds.Length)
                EndClipAtNextFrame(m_BoolClipEnds[end + 1], () => GetBool(name));
        }

        /// <summary>Names the event that ends the clip of the state that the bool parameter drives, or of the state played.</summary>
        internal void SetBoolClipEnd(string parameter, string message) => m_BoolClipEnds = m_BoolClipEnds.Concat(new[] { parameter, message }).ToArray();
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public void SetInteger(string name, int value) => m_Parameters[StringToHash(name)] = value;
        public void SetTrigger(string name) => m_Parameters[StringToHash(name)] = true;
    }

    public class AnimationState
    {
    }

    /// <summary>The legacy animation component: plays nothing and holds no states.</summary>
    public sealed class Animation : Behaviour, System.Collections.IEnumerable
    {
        public AnimationClip clip { get; set; }
        public System.Collections.IEnumerator GetEnumerator() => Enumerable.Empty<AnimationState>().GetEnumerator();
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => false;
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() { }
        public void Pause() { }
        public void UnPause() { }
    }

    // ---- 2D colliders: their world bounds, for Physics2D's area queries ----------------------------------------------

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        /// <summary>A trigger reports the colliders that come to overlap it (Physics2D.Step) rather than stopping them.</summary>
        public bool isTrigger { get; set; }
        /// <summary>The body that the collider moves with: the Rigidbody2D on its object or one above it.</summary>
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual Vector2 LocalSize => Vector2.zero;
        /// <summary>The axis-aligned world box around the collider.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = Vector2.Scale(LocalSize, new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)));
                return new Bounds(transform.TransformPoint(offset), size);
            }
        }
        public bool OverlapPoint(Vector2 point) => ((Rect)Area).Contains(point);
        internal Rect Area
        {
            get
            {
                Bounds b = bounds;
                return Rect.MinMaxRect(b.min.x, b.min.y, b.max.x, b.max.y);
            }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 LocalSize => size;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 LocalSize => new Vector2(radius * 2f, radius * 2f);
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> m_Paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };
        public Vector2[] points { get => m_Paths[0]; set => m_Paths[0] = value ?? new Vector2[0]; }
        internal override Vector2 LocalSize
        {
            get
            {
                var all = m_Paths.SelectMany(p => p).ToArray();
                if (all.Length == 0) return Vector2.zero;
                return new Vector2(all.Max(p => p.x) - all.Min(p => p.x), all.Max(p => p.y) - all.Min(p => p.y));
            }
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        internal override Vector2 LocalSize =>
            points.Length == 0 ? Vector2.zero : new Vector2(points.Max(p => p.x) - points.Min(p => p.x), points.Max(p => p.y) - points.Min(p => p.y));
    }

    /// <summary>A body that moves its colliders (the units'); a contact with a trigger needs one on either side.</summary>
    public sealed class Rigidbody2D : Component
    {
    }

    /// <summary>Area queries over the enabled colliders' world boxes, and the triggers' contacts; no simulation.</summary>
    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> s_Contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// The physics step of a frame: each pair of active colliders, one of them a trigger and one of them on a body (not
        /// both on the same one), whose boxes have come to overlap sends OnTriggerEnter2D, and one whose boxes no longer
        /// overlap OnTriggerExit2D, to the scripts on each collider's object (and its body's), with the other collider. A
        /// contact that ends as a collider is disabled, deactivated or destroyed ends with no message, as in the engine with
        /// Physics2D.callbacksOnDisable off, or before that setting (5.6): the client's exits read the other collider's script.
        /// </summary>
        internal static void Step()
        {
            Collider2D[] all = Object.FindObjectsOfType<Collider2D>().Where(c => c.isActiveAndEnabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D moving in all.Where(c => c.attachedRigidbody != null))
                foreach (Collider2D other in all)
                {
                    if (other == moving || !(moving.isTrigger || other.isTrigger) || other.attachedRigidbody == moving.attachedRigidbody) continue;
                    if (other.attachedRigidbody != null && other.GetInstanceID() < moving.GetInstanceID()) continue; // the pair once
                    Rect a = moving.Area, b = other.Area;
                    if (a.xMin < b.xMax && a.xMax > b.xMin && a.yMin < b.yMax && a.yMax > b.yMin) now.Add((moving, other));
                }
            foreach (var pair in now.Where(p => !s_Contacts.Contains(p)).ToArray()) Tell("OnTriggerEnter2D", pair);
            foreach (var pair in s_Contacts.Where(p => !now.Contains(p) && Object.IsAlive(p.Item1) && Object.IsAlive(p.Item2) && p.Item1.isActiveAndEnabled && p.Item2.isActiveAndEnabled).ToArray())
                Tell("OnTriggerExit2D", pair);
            s_Contacts.Clear();
            s_Contacts.UnionWith(now);
        }

        static void Tell(string message, (Collider2D, Collider2D) pair)
        {
            Send(message, pair.Item1, pair.Item2);
            Send(message, pair.Item2, pair.Item1);
        }

        static void Send(string message, Collider2D to, Collider2D other)
        {
            var objects = new List<GameObject> { to.gameObject };
            Rigidbody2D body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) objects.Add(body.gameObject);
            foreach (GameObject go in objects)
                foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
                    if (Object.IsAlive(script) && script.isActiveAndEnabled && Object.IsAlive(other)) Engine.SendMessageTo(script, message, other);
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            Rect area = Rect.MinMaxRect(Mathf.Min(pointA.x, pointB.x), Mathf.Min(pointA.y, pointB.y), Mathf.Max(pointA.x, pointB.x), Mathf.Max(pointA.y, pointB.y));
            return Object.FindObjectsOfType<Collider2D>()
                .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Touches(c.Area, area)).ToArray();
        }

        static bool Touches(Rect a, Rect b) => a.xMin <= b.xMax && a.xMax >= b.xMin && a.yMin <= b.yMax && a.yMax >= b.yMin;
    }

    /// <summary>What a 2D collision message hands the script.</summary>
    public class Collision2D
    {
    }

    public class Joint2D : Behaviour
    {
    }

    /// <summary>A 3D collider (no 3D physics here).</summary>
    public class Collider : Component
    {
    }

    /// <summary>What a 3D collision message hands the script.</summary>
    public class Collision
    {
    }

    /// <summary>A script on an animator state; the animator calls it as its states are entered and left.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    // ---- Android's Java bridge: no Java here, so calls do nothing and return defaults (a Java object read, a blank one) --

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Get<T>(string fieldName) => Field<T>(fieldName);
        public T GetStatic<T>(string fieldName) => Field<T>(fieldName);

        /// <summary>A field that holds a Java object holds one of the bridge (whose calls do nothing); others their default.</summary>
        static T Field<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
