using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>
/// A device of its own: the game's server and the client in the host example, in processes of their own as ./start.sh
/// runs them, on free ports, with state and PlayerPrefs files of their own, driven by the host's typed commands. The
/// shared client of the other tests skips the tutorial at its first start (the choice holds for its device), so the
/// tutorial is played here.
/// </summary>
sealed class OwnDevice : IDisposable
{
    public readonly string State = Path.GetTempFileName(), Prefs = Path.GetTempFileName();
    readonly int tcpPort = ClientFixture.FreePort(), httpPort = ClientFixture.FreePort();
    readonly string root;
    Process server, host;
    /// <summary>What the server and the host wrote on their standard output.</summary>
    public readonly List<string> ServerLog = new List<string>(), HostOutput = new List<string>();

    public OwnDevice()
    {
        root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Galnetix.sln"))) root = Path.GetDirectoryName(root);
    }

    Process Run(string dll, List<string> output)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(root, dll)) { RedirectStandardOutput = true, RedirectStandardInput = true };
        info.Environment["GALNETIX_TCP_PORT"] = tcpPort.ToString();
        info.Environment["GALNETIX_HTTP_PORT"] = httpPort.ToString();
        info.Environment["GALNETIX_SERVER_STATE"] = State;
        info.Environment["GALNETIX_PLAYERPREFS"] = Prefs;
        info.Environment["MSDK_ACCOUNT"] = "newcomer";
        var process = Process.Start(info);
        process.OutputDataReceived += (sender, line) => { if (line.Data != null) lock (output) output.Add(line.Data); };
        process.BeginOutputReadLine();
        return process;
    }

    /// <summary>Starts the server and the client (again, on a second start, with the same files).</summary>
    public void Start()
    {
        server = Run("stubs/GameServer/bin/Debug/net10.0/GameServer.dll", ServerLog);
        Assert.True(Until(() => Has(ServerLog, "listening on")));
        lock (HostOutput) HostOutput.Clear();
        host = Run("stubs/UnityHost/bin/Debug/net10.0/UnityHost.dll", HostOutput);
    }

    /// <summary>Ends the client and the server.</summary>
    public void Stop()
    {
        if (host != null && !host.HasExited)
        {
            host.StandardInput.WriteLine("quit");
            if (!host.WaitForExit(10000)) host.Kill();
        }
        if (server != null && !server.HasExited) { server.Kill(); server.WaitForExit(); }
    }

    public void Dispose()
    {
        Stop();
        File.Delete(State);
        File.Delete(Prefs);
    }

    static bool Has(List<string> lines, string text) { lock (lines) return lines.Any(line => line.Contains(text)); }

    public bool ServerLogged(string text) => Has(ServerLog, text);

    /// <summary>Polls until the condition holds or the seconds have passed; true if it held.</summary>
    public static bool Until(Func<bool> condition, double seconds = 20)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            Thread.Sleep(100);
        }
        return true;
    }

    public void Send(string command) => host.StandardInput.WriteLine(command);

    /// <summary>What the client shows now: the host's list, path by path ("path" or "path "text"", ...).</summary>
    public List<string> List()
    {
        int from;
        lock (HostOutput) from = HostOutput.Count;
        Send("list");
        List<string> shown = null;
        Assert.True(Until(() =>
        {
            lock (HostOutput)
            {
                int end = HostOutput.FindIndex(from, line => line == "> end of list");
                if (end < 0) return false;
                shown = HostOutput.GetRange(from, end - from);
                return true;
            }
        }), "no list from the client");
        return shown;
    }

    /// <summary>The text that the list shows at the path, or null when nothing at the path shows one.</summary>
    public static string TextAt(List<string> shown, string path) =>
        shown.Where(line => line.StartsWith(path + " \"")).Select(line => line.Substring(path.Length + 2).TrimEnd('"')).FirstOrDefault();

    public static bool Shows(List<string> shown, string path) => shown.Any(line => line == path || line.StartsWith(path + " ") || line.StartsWith(path + "/"));

    /// <summary>Waits until the path is shown, then taps it.</summary>
    public void Press(string path, double seconds = 20)
    {
        Assert.True(Until(() => Shows(List(), path), seconds), "not shown: " + path);
        Send("press \"" + path + "\"");
    }
}

/// <summary>The tutorial on a device of its own, in the collection of the shared client so as not to run beside its tests.</summary>
[Collection("client")]
public class TutorialTests
{
    const string Modal = "(singleton) Galnetix.UIManager/ModalWindowRoot/";
    const string Canvas = "UITutorial/Canvas/";
    const string Bubble = Canvas + "TalkBubble(Clone)/VisualObject/Text";
    const string Copies = Canvas + "ButtonView/";

    /// <summary>
    /// The tutorial's first part in the play scene, led by its overlays: a talk is read on, a full-screen or button touch
    /// skip tapped, a control or slot shown in the tutorial's view tapped, and the moves that its bubbles ask for walked
    /// with the arrow keys (held until the next bubble shows), until the login screen shows.
    /// </summary>
    static void PlayFirstPart(OwnDevice device)
    {
        string login = Modal + "TencentLoginPresenter(Clone)/guestStartButton";
        var clock = Stopwatch.StartNew();
        string walked = null;
        var pressed = Stopwatch.StartNew();
        var seen = new List<string>();
        while (true)
        {
            var shown = device.List();
            Assert.True(clock.Elapsed.TotalSeconds < 240, "the tutorial's first part did not end: " + string.Join(" | ", seen) + "\n" + string.Join("\n", shown.Where(l => l.StartsWith("UITutorial") || l.StartsWith("GameUI/Controller"))));
            if (OwnDevice.Shows(shown, login)) break;
            string bubble = OwnDevice.TextAt(shown, Bubble);
            if (seen.LastOrDefault() != bubble) seen.Add(bubble);
            string tap = new[] { Canvas + "TouchSkip(Clone)/FullScreen", Canvas + "TouchSkip(Clone)/Button", Canvas + "TutorialTalkDialog(Clone)/VisualObject/NextButton" }
                .FirstOrDefault(path => OwnDevice.Shows(shown, path));
            string walk = tap != null ? null
                : bubble == "Now move around!" || bubble == "Walk up to here." || bubble == "Pick up the item." || bubble == "Grab that item."
                || bubble == "The shield keeps you safe. Go on!" || bubble == "Pick up the potion." ? "RightArrow"
                : bubble == "Get away before it bursts!" ? "LeftArrow" : null;
            // The key is held, and pressed afresh every two seconds of the same walk: a move pressed before the
            // tutorial hands the pad back is taken at the next press.
            if (walk != walked || (walk != null && pressed.Elapsed.TotalSeconds > 2))
            {
                if (walked != null) device.Send("key " + walked + " up");
                if (walk != null) device.Send("key " + walk + " down");
                walked = walk;
                pressed.Restart();
            }
            if (walk != null) continue;
            if (tap == null && bubble == "Tap the bubble button to put down a bubble.") tap = Copies + "Controller_Bomb(Clone)";
            if (tap == null && (bubble == "Use a needle to pop free." || bubble == "Use the shield." || bubble == "Drink a potion to heal."))
                tap = shown.Select(line => line.Split(' ')[0]).FirstOrDefault(path => path.StartsWith(Copies + "Controller_Slot_Item(Clone)(Clone)"));
            if (tap == null && bubble == "Trap the monster in a bubble!")
            {
                // A step to the monster, a bubble, and back out of its reach.
                device.Send("key LeftArrow down"); device.Send("wait 12"); device.Send("key LeftArrow up");
                device.Send("press \"" + Copies + "Controller_Bomb(Clone)\"");
                device.Send("key RightArrow down"); device.Send("wait 40"); device.Send("key RightArrow up"); device.Send("wait 200");
                continue;
            }
            if (tap != null) device.Send("press \"" + tap + "\"");
            Thread.Sleep(200);
        }
    }

    static readonly (string key, int dx, int dy)[] Arrows = { ("RightArrow", 1, 0), ("LeftArrow", -1, 0), ("UpArrow", 0, 1), ("DownArrow", 0, -1) };

    /// <summary>
    /// Where the stage's objects stand, as the list places them: the player (the instance at the top that wears a shield),
    /// the monsters, blocks and bubbles that the stage's object manager holds (the bubbles in its pool stand at 0, 0).
    /// </summary>
    static ((float x, float y)? player, List<(int x, int y)> monsters, HashSet<(int, int)> blocks, HashSet<(int, int)> bubbles) Stage(List<string> shown)
    {
        (float, float)? player = null;
        var monsters = new List<(int, int)>();
        HashSet<(int, int)> blocks = new HashSet<(int, int)>(), bubbles = new HashSet<(int, int)>();
        foreach (string line in shown)
        {
            var at = System.Text.RegularExpressions.Regex.Match(line, @"^(.*?) \[at ([-\d.]+), ([-\d.]+)\]$");
            if (!at.Success) continue;
            string path = at.Groups[1].Value;
            float x = float.Parse(at.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture), y = float.Parse(at.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture);
            var cell = ((int)MathF.Round(x), (int)MathF.Round(y));
            if (shown.Contains(path + "/m_shield/m_visualObject [mark]")) player = (x, y);
            else if (!path.StartsWith("ObjectManager/")) continue;
            else if (path.StartsWith("ObjectManager/Block(Clone)")) blocks.Add(cell);
            else if (path.StartsWith("ObjectManager/60000(Clone)")) { if (cell != (0, 0)) bubbles.Add(cell); }
            else monsters.Add(cell);
        }
        return (player, monsters, blocks, bubbles);
    }

    /// <summary>The first arrow of the shortest walk inside the stage's area (2, 1)-(16, 9) to a cell that the goal takes, and its length.</summary>
    static (string key, int length) Route((int x, int y) from, Func<(int x, int y), bool> goal, ICollection<(int, int)> blocked)
    {
        var first = new Dictionary<(int x, int y), (string key, int length)> { [from] = (null, 0) };
        var cells = new Queue<(int x, int y)>(new[] { from });
        while (cells.Count > 0)
        {
            var cell = cells.Dequeue();
            if (goal(cell)) return first[cell];
            foreach (var (key, dx, dy) in Arrows)
            {
                var next = (x: cell.x + dx, y: cell.y + dy);
                if (first.ContainsKey(next) || next.x < 2 || next.x > 16 || next.y < 1 || next.y > 9 || blocked.Contains(next)) continue;
                first[next] = (cell == from ? key : first[cell].key, first[cell].length + 1);
                cells.Enqueue(next);
            }
        }
        return (null, 0);
    }

    /// <summary>Whether a bubble's water reaches the cell (three cells along its row and column, to be safe).</summary>
    static bool Wet((int x, int y) cell, IEnumerable<(int x, int y)> bubbles) =>
        bubbles.Any(b => (b.x == cell.x && Math.Abs(b.y - cell.y) <= 3) || (b.y == cell.y && Math.Abs(b.x - cell.x) <= 3));

    /// <summary>Holds the arrow until the player stands on the next cell (or a second and a half has gone).</summary>
    static void Step(OwnDevice device, string key, (float x, float y) from)
    {
        var (_, dx, dy) = Arrows.First(arrow => arrow.key == key);
        var target = (x: MathF.Round(from.x) + dx, y: MathF.Round(from.y) + dy);
        device.Send("key " + key + " down");
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < 1.5 && !(Stage(device.List()).player is { } at && MathF.Abs(at.x - target.x) < 0.2f && MathF.Abs(at.y - target.y) < 0.2f))
            Thread.Sleep(50);
        device.Send("key " + key + " up");
    }

    /// <summary>
    /// The led first stage played with the keys as a player does until the tutorial logs its result: walks up to a monster,
    /// puts a bubble down beside it when a dry cell is near, keeps out of its reach until it has burst, and taps the
    /// tutorial's full-screen overlays (the items' popup that the first block's Bubble drop opens).
    /// </summary>
    static void PlayLedStage(OwnDevice device)
    {
        var clock = Stopwatch.StartNew();
        var placed = Stopwatch.StartNew();
        (int x, int y)? bubbleAt = null;
        while (!device.ServerLogged("tutorial log FIRST_STAGE_RESULT"))
        {
            var shown = device.List();
            Assert.True(clock.Elapsed.TotalSeconds < 300, "the led first stage did not end");
            if (OwnDevice.Shows(shown, Canvas + "TouchSkip(Clone)/FullScreen")) { device.Send("press \"" + Canvas + "TouchSkip(Clone)/FullScreen\""); Thread.Sleep(500); continue; }
            var (player, monsters, blocks, bubbles) = Stage(shown);
            if (player is not { } standing) { Thread.Sleep(300); continue; }
            var at = ((int)MathF.Round(standing.x), (int)MathF.Round(standing.y));
            var blocked = new HashSet<(int, int)>(blocks.Concat(bubbles));
            // Caught in its own bubble's water all the same, the player pops free with the needle (F1), as the tutorial taught.
            if (bubbleAt is { } put && placed.Elapsed.TotalSeconds > 2.6 && placed.Elapsed.TotalSeconds < 6 && Wet(at, new[] { put })) device.Send("key F1");
            if (placed.Elapsed.TotalSeconds < 4 && bubbleAt != null)
            {
                var danger = bubbles.Append(bubbleAt.Value).ToList();
                string away = Wet(at, danger) ? Route(at, cell => !Wet(cell, danger), blocked.Where(cell => cell != at).Concat(monsters).ToList()).key : null;
                if (away != null) Step(device, away, standing); else Thread.Sleep(200);
                continue;
            }
            var here = new[] { at };
            if (monsters.Any(m => Math.Abs(m.x - at.Item1) + Math.Abs(m.y - at.Item2) <= 2)
                && Route(at, cell => !Wet(cell, here), blocked.Concat(monsters).ToList()) is { key: not null, length: <= 3 })
            {
                device.Send("key Space");
                placed.Restart();
                bubbleAt = at;
                continue;
            }
            string toward = Route(at, cell => monsters.Any(m => Math.Abs(m.x - cell.x) + Math.Abs(m.y - cell.y) == 1), blocked.Concat(monsters).ToList()).key;
            if (toward != null) Step(device, toward, standing); else Thread.Sleep(200);
        }
    }

    [Fact]
    public void ANewPlayerIsLedThroughTheTutorialItsStepsLoggedAndKeptAndNotLedAgainOnTheNextStart()
    {
        using var device = new OwnDevice();
        device.Start();

        // The first start asks whether to skip the tutorial: kept. The first part plays before the login.
        device.Press(Modal + "ConfirmModalWindowPresenter(Clone)/CancelButtonView");
        Assert.True(OwnDevice.Until(() => OwnDevice.Shows(device.List(), Canvas + "TutorialControllerPopup(Clone)"), 60));
        PlayFirstPart(device);

        // A new player: the server's step 0, and the tutorial leads from the lobby to the first stage's item shop.
        device.Press(Modal + "TencentLoginPresenter(Clone)/guestStartButton");
        Assert.True(OwnDevice.Until(() => OwnDevice.Shows(device.List(), Modal + "NicknameConfigurePresenter(Clone)/okayButton")));
        device.Send("type \"" + Modal + "NicknameConfigurePresenter(Clone)/nicknameInputField\" Newbie");
        device.Send("press \"" + Modal + "NicknameConfigurePresenter(Clone)/okayButton\"");
        device.Press(Canvas + "TutorialTalkDialog(Clone)/VisualObject/NextButton", 40);
        device.Press(Copies + "storyModeButton(Clone)");
        device.Press(Copies + "StagePoint1(Clone)/StoryChapterMapSpotPresenter(Clone)/button");
        device.Press(Copies + "1(Clone)");
        device.Press(Copies + "purchaseButton(Clone)");
        device.Press(Copies + "startButton(Clone)");

        // The steps reached were logged, the item shop's step kept (its Needle given), the stage entered.
        Assert.True(OwnDevice.Until(() => device.ServerLogged("tutorial log ENTER_FIRST_STAGE"), 40));
        foreach (string step in new[] { "SET_TUTORIAL_NUMBER", "SHOW_CURRENT_CHAPTER_MAP", "SHOW_CHAPTER_STARTER", "PURCHASE_ITEMSHOP_ITEM", "CLICK_STAGE_START" })
            Assert.True(device.ServerLogged("tutorial log " + step), step);
        Assert.True(device.ServerLogged("at tutorial step 2"));

        // The led stage: the tutorial takes the player's control as it starts, and the stage's script gives it back at the
        // game's start; the stage is played with the keys to its clear, and the tutorial's following steps are logged.
        device.Press("GameUI/m_Popup/Main(Clone)/Button_Close", 60);
        PlayLedStage(device);
        foreach (string step in new[] { "CLOSE_3POINT_ITEM_POPUP", "FIRST_STAGE_END" })
            Assert.True(device.ServerLogged("tutorial log " + step), step);
        Assert.True(device.ServerLogged("clears stage 2000011"));
        Assert.True(device.ServerLogged("at tutorial step 3"));
        device.Stop();
        Assert.Contains("\"TutorialId\":3", File.ReadAllText(device.State));
        Assert.Contains("3001", File.ReadAllText(device.State));

        // The next start: the device has been through the first part, which is not played again: the login shows.
        device.Start();
        device.Press(Modal + "ConfirmModalWindowPresenter(Clone)/CancelButtonView");
        Assert.True(OwnDevice.Until(() => OwnDevice.Shows(device.List(), Modal + "TencentLoginPresenter(Clone)/guestStartButton"), 40));
        Assert.False(OwnDevice.Shows(device.List(), Canvas + "TutorialControllerPopup(Clone)"));
    }
}
