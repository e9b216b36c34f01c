// Stand-in for the Unity player: the host example that runs the client as the engine would.
// It calls the client's [RuntimeInitializeOnLoadMethod] methods, loads the first scene by name
// and runs frames, and reads the player's touches as typed commands on standard input:
//   press <path>          a tap on the Button, Toggle or other control at that hierarchy path
//   type <path> <text>    types the text into the InputField at that path (ends the edit)
//   list                  the active objects that show something: texts, fields, buttons, toggles
//                         and tabs with their state, images and marks, and where the objects that
//                         the game placed in the world stand
//   scroll <path> <dx> <dy>  a finger's drag by dx, dy pixels on the scroll view at that path (its
//                         content moves, up for dy > 0); on a list's content with no scroll view
//                         above it, that content moves
//   key <KeyCode> [down|up]  a key pressed or released; with neither, pressed for one frame
//   touch <finger> <x> <y> down|move|up  a finger put on, moved on or lifted from the screen
//                         at x, y (pixels from the bottom left of the 1280x720 screen)
//   wait <frames>         runs that many frames
//   quit                  ends the client
// What a script's OnGUI draws is listed under its object's path as path:1, path:2, ...; press and
// type take path:n or path:text (a button, grid cell or field of that text), for the next pass.
// A path is the object's names from its root, joined by '/'; quote it ("...") when it holds a
// space. Of several active objects of one name under one parent, the second on is named
// name#2, name#3, ... in the path. Keys and touches are read by the client in the next frame.
// The first scene is the first argument (default UITutorial, the game's first scene).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static readonly ConcurrentQueue<string> Commands = new ConcurrentQueue<string>();
    /// <summary>A command that runs after the next frame, before the typed ones (a key's release).</summary>
    static string s_Then;

    static int Main(string[] args)
    {
        string firstScene = args.Length > 0 ? args[0] : "UITutorial";
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) Commands.Enqueue(line);
            Commands.Enqueue("quit");
        }) { IsBackground = true };
        reader.Start();

        Engine.Boot(firstScene, typeof(Galnetix.Bootstrap).Assembly);
        Console.WriteLine("> started; commands: press <path>, type <path> <text>, list, scroll <path> <dx> <dy>, " +
            "key <KeyCode> [down|up], touch <finger> <x> <y> down|move|up, wait <frames>, quit");
        int waitFrames = 0;
        while (!Engine.QuitRequested)
        {
            string command = null;
            if (waitFrames == 0 && (s_Then != null || Commands.TryDequeue(out command)))
            {
                command = s_Then ?? command;
                s_Then = null;
                waitFrames = Run(command.Trim());
                if (Engine.QuitRequested) break;
            }
            Engine.Frame();
            if (waitFrames > 0) waitFrames--;
            Thread.Sleep(16);
        }
        Engine.Quit();
        return 0;
    }

    /// <summary>Carries out one command; returns the frames to run before the next.</summary>
    static int Run(string command)
    {
        if (command.Length == 0) return 0;
        string verb = command.Split(' ')[0];
        string rest = command.Substring(verb.Length).Trim();
        switch (verb)
        {
            case "press":
            {
                string path = TakePath(ref rest);
                var control = FindControl(path);
                if (control != null && control.Value.control.kind != "button" && control.Value.control.kind != "grid")
                    Console.WriteLine("> no button there");
                else if (control != null) GUIControls.Click(control.Value.script, control.Value.index);
                else if (Find(path) is GameObject target) Engine.Click(target);
                return 1;
            }
            case "type":
            {
                string path = TakePath(ref rest);
                var control = FindControl(path);
                if (control != null)
                {
                    if (control.Value.control.kind == "field") GUIControls.Type(control.Value.script, control.Value.index, rest);
                    else Console.WriteLine("> no input field there");
                    return 1;
                }
                GameObject target = Find(path);
                InputField field = target == null ? null : target.GetComponent<InputField>();
                if (target != null && field == null) Console.WriteLine("> no input field there");
                if (field == null) return 0;
                field.ActivateInputField();
                field.text = rest;
                field.DeactivateInputField();
                return 1;
            }
            case "list":
                List();
                return 0;
            case "scroll":
            {
                GameObject target = Find(TakePath(ref rest));
                string[] delta = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (target == null || delta.Length != 2 || !float.TryParse(delta[0], out float dx) || !float.TryParse(delta[1], out float dy))
                {
                    if (target != null) Console.WriteLine("> scroll <path> <dx> <dy>");
                    return 0;
                }
                if (!Engine.Drag(target, new Vector2(dx, dy)) && target.transform is RectTransform content)
                    content.anchoredPosition += new Vector2(dx, dy);
                return 1;
            }
            case "key":
            {
                string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || !Enum.TryParse(words[0], out KeyCode key) || (words.Length > 1 && words[1] != "down" && words[1] != "up"))
                {
                    Console.WriteLine("> key <KeyCode> [down|up]; keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))));
                    return 0;
                }
                Engine.Key(key, words.Length == 1 || words[1] == "down");
                if (words.Length == 1) s_Then = "key " + key + " up";
                return 1;
            }
            case "touch":
            {
                string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var phases = new[] { ("down", TouchPhase.Began), ("move", TouchPhase.Moved), ("up", TouchPhase.Ended) };
                if (words.Length != 4 || !int.TryParse(words[0], out int finger) || !float.TryParse(words[1], out float x)
                    || !float.TryParse(words[2], out float y) || !phases.Any(p => p.Item1 == words[3]))
                {
                    Console.WriteLine("> touch <finger> <x> <y> down|move|up");
                    return 0;
                }
                Engine.Touch(finger, new Vector2(x, y), phases.First(p => p.Item1 == words[3]).Item2);
                return 1;
            }
            case "wait":
                return int.TryParse(rest, out int frames) && frames > 0 ? frames : 1;
            case "quit":
                Application.Quit();
                return 0;
            default:
                Console.WriteLine("> unknown command: " + verb);
                return 0;
        }
    }

    static string TakePath(ref string rest)
    {
        string path;
        if (rest.StartsWith("\""))
        {
            int end = rest.IndexOf('"', 1);
            path = end < 0 ? rest.Substring(1) : rest.Substring(1, end - 1);
            rest = end < 0 ? string.Empty : rest.Substring(end + 1).Trim();
        }
        else
        {
            int space = rest.IndexOf(' ');
            path = space < 0 ? rest : rest.Substring(0, space);
            rest = space < 0 ? string.Empty : rest.Substring(space + 1);
        }
        return path;
    }

    /// <summary>The active object at the path as list names it, else the first that GameObject.Find finds there.</summary>
    static GameObject Find(string path)
    {
        GameObject found = Active().FirstOrDefault(shown => shown.path == path).go ?? GameObject.Find(path);
        if (found == null) Console.WriteLine("> nothing active at " + path);
        return found;
    }

    static void List()
    {
        foreach (var (go, path) in Active())
        {
            string shown = Shows(go);
            if (shown != null) Console.WriteLine(path + shown);
            int place = 1;
            foreach (var (_, _, control) in Controls(go))
                Console.WriteLine(path + ":" + place++ + Shows(control));
        }
        Console.WriteLine("> end of list");
    }

    /// <summary>What the object's scripts drew in their last OnGUI pass, in order, each with its script and index.</summary>
    static IEnumerable<(MonoBehaviour script, int index, GUIControl control)> Controls(GameObject go) =>
        go.GetComponents<MonoBehaviour>().SelectMany(script => GUIControls.Drawn(script).Select((control, index) => (script, index, control)));

    /// <summary>The drawn control that "path:n" (its place in list, from 1) or "path:text" (the first button, cell or field of that text) names, or null.</summary>
    static (MonoBehaviour script, int index, GUIControl control)? FindControl(string name)
    {
        int colon = name.IndexOf(':');
        if (colon < 0 || Active().Any(shown => shown.path == name)) return null;
        GameObject go = Active().FirstOrDefault(shown => shown.path == name.Substring(0, colon)).go;
        if (go == null) return null;
        string which = name.Substring(colon + 1);
        var controls = Controls(go).ToList();
        int place = int.TryParse(which, out int n) ? n - 1 : controls.FindIndex(c => c.control.kind != "label" && c.control.text == which);
        return place >= 0 && place < controls.Count ? controls[place] : ((MonoBehaviour, int, GUIControl)?)null;
    }

    static string Shows(GUIControl control)
    {
        string text = " \"" + control.text + "\"";
        switch (control.kind)
        {
            case "button": return " [button]" + text;
            case "field": return " [input]" + text;
            case "grid": return (control.selected ? " [grid on]" : " [grid off]") + text;
            default: return text;
        }
    }

    /// <summary>The active objects, roots by name, each with its path (name#2, name#3, ... from the second active sibling of one name on).</summary>
    static IEnumerable<(GameObject go, string path)> Active() =>
        Active(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).OrderBy(t => t.name), "");

    static IEnumerable<(GameObject go, string path)> Active(IEnumerable<Transform> nodes, string parentPath)
    {
        var seen = new Dictionary<string, int>();
        foreach (Transform node in nodes.ToArray())
        {
            if (!node.gameObject.activeInHierarchy) continue;
            int count = seen[node.name] = seen.TryGetValue(node.name, out int before) ? before + 1 : 1;
            string path = parentPath + node.name + (count > 1 ? "#" + count : "");
            yield return (node.gameObject, path);
            foreach (var below in Active(node.Cast<Transform>(), path + "/")) yield return below;
        }
    }

    /// <summary>What the object shows the player, or null if nothing.</summary>
    static string Shows(GameObject go)
    {
        var shown = new StringBuilder();
        var field = go.GetComponent<InputField>();
        if (field != null) shown.Append(" [input] \"" + field.text + "\"");
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null) shown.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
        var clientToggle = go.GetComponent<UIToggle>();
        if (clientToggle != null) shown.Append(clientToggle.isOn ? " [toggle on]" : " [toggle off]");
        if (go.GetComponent<Button>() != null) shown.Append(" [button]");
        var text = go.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text)) shown.Append(" \"" + text.text + "\"");
        var tmpText = go.GetComponent<TMPro.TextMeshProUGUI>();
        if (tmpText != null && !string.IsNullOrEmpty(tmpText.text)) shown.Append(" \"" + tmpText.text + "\"");
        if (shown.Length == 0 && go.GetComponent<Image>() != null) shown.Append(" [image]");
        // An object that the game placed in the world, an instance at a scene's top or one level below (the screens'
        // instances lie deeper, in their layers): where it stands, in the map's cells.
        if (go.name.EndsWith("(Clone)") && (go.transform.parent == null || go.transform.parent.parent == null))
            shown.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, " [at {0:0.#}, {1:0.#}]", go.transform.position.x, go.transform.position.y));
        // A blank object of the UI with nothing below it is art that the client shows or hides: a mark.
        if (shown.Length == 0 && go.transform is RectTransform && go.GetComponents<Component>().Length == 1 && go.transform.childCount == 0)
            shown.Append(" [mark]");
        return shown.Length == 0 ? null : shown.ToString();
    }
}
