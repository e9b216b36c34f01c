// Stand-in for the Unity player: the host example that runs the client as the engine would.
// It calls the client's [RuntimeInitializeOnLoadMethod] methods, loads the first scene by name
// and runs frames, and reads the player's touches as typed commands on standard input:
//   press <path>          a tap on the Button, Toggle or other control at that hierarchy path
//   type <path> <text>    types the text into the InputField at that path (ends the edit)
//   list                  the active objects that show something: texts, fields, buttons, toggles
//   wait <frames>         runs that many frames
//   quit                  ends the client
// A path is the object's names from its root, joined by '/'; quote it ("...") when it holds a
// space. The first scene is the first argument (default TencentLoginScene).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static readonly ConcurrentQueue<string> Commands = new ConcurrentQueue<string>();

    static int Main(string[] args)
    {
        string firstScene = args.Length > 0 ? args[0] : "TencentLoginScene";
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) Commands.Enqueue(line);
            Commands.Enqueue("quit");
        }) { IsBackground = true };
        reader.Start();

        Engine.Boot(firstScene, typeof(Galnetix.Bootstrap).Assembly);
        Console.WriteLine("> started; commands: press <path>, type <path> <text>, list, wait <frames>, quit");
        int waitFrames = 0;
        while (!Engine.QuitRequested)
        {
            if (waitFrames == 0 && Commands.TryDequeue(out string command))
            {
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
                GameObject target = Find(TakePath(ref rest));
                if (target != null) Engine.Click(target);
                return 1;
            }
            case "type":
            {
                GameObject target = Find(TakePath(ref rest));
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

    static GameObject Find(string path)
    {
        GameObject found = GameObject.Find(path);
        if (found == null) Console.WriteLine("> nothing active at " + path);
        return found;
    }

    static void List()
    {
        var roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).OrderBy(t => t.name);
        foreach (Transform root in roots) List(root, root.name);
        Console.WriteLine("> end of list");
    }

    static void List(Transform node, string path)
    {
        if (!node.gameObject.activeInHierarchy) return;
        string shown = Shows(node.gameObject);
        if (shown != null) Console.WriteLine(path + shown);
        foreach (Transform child in node) List(child, path + "/" + child.name);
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
        return shown.Length == 0 ? null : shown.ToString();
    }
}
