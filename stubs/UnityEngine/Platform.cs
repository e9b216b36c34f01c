// Stands in for the Unity engine: Screen, Input, SystemInfo and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A screen of fixed size (1280x720 unless the host sets another); nothing is drawn on it.</summary>
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280x720 until SetResolution is called, unlike Unity, which reports the real
        /// display size.
        /// </summary>
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// Only stored here, and nothing dims; in Unity this value decides whether the device's
        /// screen dims.
        /// </summary>
        public static int sleepTimeout { get; set; } = -1;
        /// <summary>
        /// Takes effect at once and ignores fullscreen, whereas in Unity the switch happens only
        /// once the current frame is finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Tab = 9, Escape = 27, Space = 32,
        A = 97, B = 98,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286
    }

    /// <summary>
    /// The keyboard, mouse and touch screen as the host drives them (Engine.Key, Engine.Touch): what the host gives
    /// between frames is read in the next frame. A key or button reads as down in the frame it was pressed, held until
    /// released, and up in the frame it was released. A touch begins, moves and ends where the host says, and stands
    /// still in a frame that it does not move; the first finger is also mouse button 0, as the engine simulates the
    /// mouse with touches.
    /// </summary>
    public static class Input
    {
        sealed class Buttons
        {
            readonly HashSet<int> m_Held = new HashSet<int>();
            readonly Dictionary<int, int> m_DownFrame = new Dictionary<int, int>(), m_UpFrame = new Dictionary<int, int>();

            public void Set(int button, bool down)
            {
                if (down == m_Held.Contains(button)) return;
                if (down) m_Held.Add(button); else m_Held.Remove(button);
                (down ? m_DownFrame : m_UpFrame)[button] = Time.frameCount + 1;
            }
            public bool Held(int button) => m_Held.Contains(button);
            public bool Down(int button) => m_DownFrame.TryGetValue(button, out int frame) && frame == Time.frameCount;
            public bool Up(int button) => m_UpFrame.TryGetValue(button, out int frame) && frame == Time.frameCount;
            public void Clear() { m_Held.Clear(); m_DownFrame.Clear(); m_UpFrame.Clear(); }
        }

        static readonly Buttons s_Keys = new Buttons(), s_Mouse = new Buttons();
        static readonly List<Touch> s_Touches = new List<Touch>();
        static readonly List<Touch> s_Given = new List<Touch>();

        /// <summary>
        /// Ignored in this stub: every finger the host gives is tracked whatever this holds, while
        /// Unity with it false reports only one touch.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => s_Touches.Count;
        public static Touch[] touches => s_Touches.ToArray();
        /// <summary>
        /// Set only at a frame's start, from the lowest-numbered touch, and otherwise keeps its
        /// last value; Unity follows the real pointer.
        /// </summary>
        public static Vector3 mousePosition { get; private set; }
        public static Touch GetTouch(int index) => index >= 0 && index < s_Touches.Count ? s_Touches[index] : throw new ArgumentException("Index out of bounds.");
        public static bool GetKey(KeyCode key) => s_Keys.Held((int)key);
        public static bool GetKeyDown(KeyCode key) => s_Keys.Down((int)key);
        public static bool GetKeyUp(KeyCode key) => s_Keys.Up((int)key);
        public static bool GetMouseButton(int button) => s_Mouse.Held(button);
        public static bool GetMouseButtonDown(int button) => s_Mouse.Down(button);
        public static bool GetMouseButtonUp(int button) => s_Mouse.Up(button);
        /// <summary>Nothing reads as pressed until pressed anew.</summary>
        public static void ResetInputAxes() { s_Keys.Clear(); s_Mouse.Clear(); }

        internal static void SetKey(KeyCode key, bool down) => s_Keys.Set((int)key, down);

        internal static void GiveTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            s_Given.Add(new Touch { fingerId = fingerId, position = position, phase = phase });
            if (s_Touches.Concat(s_Given).Select(t => t.fingerId).Min() != fingerId) return;
            if (phase == TouchPhase.Began) s_Mouse.Set(0, true);
            if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) s_Mouse.Set(0, false);
        }

        /// <summary>At a frame's start: touches that ended are gone, the others stand still unless the host moved them.</summary>
        internal static void BeginFrame()
        {
            s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < s_Touches.Count; i++)
                s_Touches[i] = new Touch { fingerId = s_Touches[i].fingerId, position = s_Touches[i].position, phase = TouchPhase.Stationary };
            foreach (Touch given in s_Given)
            {
                int i = s_Touches.FindIndex(t => t.fingerId == given.fingerId);
                if (i < 0) { if (given.phase == TouchPhase.Began) s_Touches.Add(given); continue; }
                s_Touches[i] = new Touch { fingerId = given.fingerId, position = given.position, deltaPosition = given.position - s_Touches[i].position, phase = given.phase };
            }
            s_Given.Clear();
            if (s_Touches.Count > 0) mousePosition = s_Touches.OrderBy(t => t.fingerId).First().position;
        }
    }

    public static class SystemInfo
    {
        static string s_DeviceId;

        /// <summary>A random id made once per machine and kept with PlayerPrefs.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_DeviceId != null) return s_DeviceId;
                // The id lives among the preferences, so DeleteAll, or DeleteKey on this key,
                // gives a new id in the next process; Unity's id does not come from PlayerPrefs.
                s_DeviceId = PlayerPrefs.GetString("__deviceUniqueIdentifier", null);
                if (string.IsNullOrEmpty(s_DeviceId))
                {
                    s_DeviceId = Guid.NewGuid().ToString("N");
                    PlayerPrefs.SetString("__deviceUniqueIdentifier", s_DeviceId);
                    PlayerPrefs.Save();
                }
                return s_DeviceId;
            }
        }
        public static string deviceName => Environment.MachineName;
        /// <summary>
        /// Both sizes are fixed here, unlike Unity, which reports the machine's memory in
        /// megabytes.
        /// </summary>
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
    }

    /// <summary>
    /// Preferences kept in a file: playerprefs.txt under Application.persistentDataPath, or the file that
    /// GALNETIX_PLAYERPREFS names. Written at each change.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GALNETIX_PLAYERPREFS");
                return string.IsNullOrEmpty(path) ? Path.Combine(Application.persistentDataPath, "playerprefs.txt") : path;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return s_Values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    // kind \t key \t value, with key and value escaped
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[1]), value = Unescape(parts[2]);
                    switch (parts[0])
                    {
                        case "i": s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                        case "f": s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                        default: s_Values[key] = value; break;
                    }
                }
                return s_Values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            if (s_Values == null) return;
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, s_Values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
                Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
    }
}
