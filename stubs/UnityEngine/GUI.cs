// Stands in for the Unity engine: the immediate-mode GUI (OnGUI). Each frame the engine runs each script's OnGUI
// once and keeps what it drew (labels, buttons, text fields, selection grid cells); a host reads that
// (GUIControls.Drawn) and clicks a button or grid cell, or types into a field, for the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A control that an OnGUI pass drew: its kind ("label", "button", "field", "grid"), its text, and for a grid cell whether it is the one selected.</summary>
    public sealed class GUIControl
    {
        internal GUIControl(string kind, string text, bool selected) { this.kind = kind; this.text = text ?? ""; this.selected = selected; }
        public string kind { get; }
        public string text { get; }
        public bool selected { get; }
    }

    /// <summary>
    /// What each script's OnGUI drew in its last pass, in order, and the player's acts on it: a click on a button or
    /// grid cell makes it return true (the cell's index) in the next pass, typed text is what the field returns
    /// then; an act counts only if the control at that place has the same text in that pass.
    /// </summary>
    public static class GUIControls
    {
        static Dictionary<MonoBehaviour, List<GUIControl>> s_Drawn = new Dictionary<MonoBehaviour, List<GUIControl>>();
        static Dictionary<MonoBehaviour, List<GUIControl>> s_Drawing = new Dictionary<MonoBehaviour, List<GUIControl>>();
        static readonly Dictionary<(MonoBehaviour, int), (string text, string typed)> s_Acts = new Dictionary<(MonoBehaviour, int), (string, string)>();
        static MonoBehaviour s_Owner;
        static List<GUIControl> s_Pass;

        /// <summary>The controls that the script's OnGUI drew in the last frame, in order (none if it drew none).</summary>
        public static IReadOnlyList<GUIControl> Drawn(MonoBehaviour script) =>
            script != null && s_Drawn.TryGetValue(script, out var drawn) ? drawn : new List<GUIControl>();

        /// <summary>A click on the button or grid cell at that place of the script's controls, taken in the next pass.</summary>
        public static void Click(MonoBehaviour script, int index) => Act(script, index, null);

        /// <summary>The text typed into the field at that place of the script's controls, returned by it in the next pass.</summary>
        public static void Type(MonoBehaviour script, int index, string text) => Act(script, index, text ?? "");

        static void Act(MonoBehaviour script, int index, string typed)
        {
            var drawn = Drawn(script);
            if (index >= 0 && index < drawn.Count) s_Acts[(script, index)] = (drawn[index].text, typed);
        }

        internal static void BeginPass(MonoBehaviour owner)
        {
            s_Owner = owner;
            s_Pass = new List<GUIControl>();
        }

        internal static void EndPass()
        {
            if (s_Owner != null) s_Drawing[s_Owner] = s_Pass;
            s_Owner = null;
            s_Pass = null;
        }

        /// <summary>After a frame's passes: what they drew is what is shown; acts that no pass took are dropped.</summary>
        internal static void EndFrame()
        {
            s_Drawn = s_Drawing;
            s_Drawing = new Dictionary<MonoBehaviour, List<GUIControl>>();
            s_Acts.Clear();
        }

        /// <summary>Records the control in the running pass; true with the typed text (null for a click) if the player acted on it.</summary>
        static bool Draw(string kind, string text, bool selected, out string typed)
        {
            typed = null;
            if (s_Pass == null) return false;
            s_Pass.Add(new GUIControl(kind, text, selected));
            var key = (s_Owner, s_Pass.Count - 1);
            if (!s_Acts.TryGetValue(key, out var act)) return false;
            s_Acts.Remove(key);
            typed = act.typed;
            return act.text == (text ?? "");
        }

        internal static void Label(string text) => Draw("label", text, false, out _);
        internal static bool Button(string text) => Draw("button", text, false, out string typed) && typed == null;
        internal static string Field(string text) => Draw("field", text, false, out string typed) && typed != null ? typed : text;
        internal static int Grid(int selected, string[] texts)
        {
            int chosen = selected;
            for (int i = 0; i < texts.Length; i++)
                if (Draw("grid", texts[i], i == selected, out string typed) && typed == null) chosen = i;
            return chosen;
        }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
    }

    public class GUIContent
    {
        public GUIContent() { }
        public GUIContent(string text, Texture image) { this.text = text; }
        public string text { get; set; } = "";
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void Label(Rect position, string text) => GUIControls.Label(text);
        public static void Label(Rect position, string text, GUIStyle style) => GUIControls.Label(text);
        public static bool Button(Rect position, string text) => GUIControls.Button(text);
        public static void DrawTexture(Rect position, Texture image) { }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
    }

    public static class GUILayout
    {
        static readonly GUILayoutOption s_Option = new GUILayoutOption();

        public static GUILayoutOption Width(float width) => s_Option;
        public static GUILayoutOption Height(float height) => s_Option;
        public static GUILayoutOption MaxHeight(float maxHeight) => s_Option;
        public static GUILayoutOption ExpandWidth(bool expand) => s_Option;

        public static void Label(string text, params GUILayoutOption[] options) => GUIControls.Label(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUIControls.Label(text);
        public static bool Button(string text, params GUILayoutOption[] options) => GUIControls.Button(text);
        public static string TextField(string text, params GUILayoutOption[] options) => GUIControls.Field(text);
        public static string TextArea(string text, params GUILayoutOption[] options) => GUIControls.Field(text);
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) => GUIControls.Grid(selected, texts);
        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
    }

    /// <summary>The copy buffer is the process's own: there is no system clipboard here.</summary>
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }
}
