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
        device.Stop();
        Assert.Contains("\"TutorialId\":2", File.ReadAllText(device.State));
        Assert.Contains("3001", File.ReadAllText(device.State));

        // The next start: the device has been through the first part, which is not played again: the login shows.
        device.Start();
        device.Press(Modal + "ConfirmModalWindowPresenter(Clone)/CancelButtonView");
        Assert.True(OwnDevice.Until(() => OwnDevice.Shows(device.List(), Modal + "TencentLoginPresenter(Clone)/guestStartButton"), 40));
        Assert.False(OwnDevice.Shows(device.List(), Canvas + "TutorialControllerPopup(Clone)"));
    }
}
