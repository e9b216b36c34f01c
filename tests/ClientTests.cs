using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Galnetix;
using MVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The client as the host example runs it: the game's server stand-in in a process of its own on
/// free ports of this machine, the client booted once on the engine stand-in, its first scene
/// loaded, and the player's touches given by hierarchy path.
/// </summary>
public sealed class ClientFixture : IDisposable
{
    public const string ModalRoot = "(singleton) Galnetix.UIManager/ModalWindowRoot/";
    public const string Nickname = "Dana";
    readonly Process _server;

    public ClientFixture()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Galnetix.sln"))) root = Path.GetDirectoryName(root);
        Environment.SetEnvironmentVariable("GALNETIX_TCP_PORT", FreePort().ToString());
        Environment.SetEnvironmentVariable("GALNETIX_HTTP_PORT", FreePort().ToString());
        Environment.SetEnvironmentVariable("GALNETIX_PLAYERPREFS", Path.GetTempFileName());
        Environment.SetEnvironmentVariable("GALNETIX_SERVER_STATE", Path.GetTempFileName());
        Environment.SetEnvironmentVariable("MSDK_ACCOUNT", "tester");
        _server = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(root, "stubs/GameServer/bin/Debug/net10.0/GameServer.dll")) { RedirectStandardOutput = true });
        _server.StandardOutput.ReadLine(); // "listening on ..."
        // Its log is read on, so that the server never waits on a full pipe.
        new Thread(() => { while (_server.StandardOutput.ReadLine() != null) { } }) { IsBackground = true }.Start();

        Engine.Boot("UITutorial", typeof(Bootstrap).Assembly);
        RunUntil(() => Bootstrap.IsBootDone.Value || Bootstrap.ErrorOnBootup != null);
        // The first start asks whether to skip the tutorial: the players of these tests skip it (TutorialTests plays it).
        PressWhenReady(ModalRoot + "ConfirmModalWindowPresenter(Clone)/OkayButtonView");
    }

    internal static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Runs frames until the condition holds or ten seconds have passed; true if it held.</summary>
    public static bool RunUntil(Func<bool> condition)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed > TimeSpan.FromSeconds(10)) return false;
            Engine.Frame(1f / 60f);
            Thread.Sleep(1);
        }
        return true;
    }

    public static GameObject Shown(string path) => GameObject.Find(path);

    /// <summary>A tap on the control at the path, once it is shown.</summary>
    public static void Press(string path)
    {
        Assert.True(RunUntil(() => Shown(path) != null), "not shown: " + path);
        Engine.Click(Shown(path));
    }

    /// <summary>
    /// A tap on the control at the path once the screen that holds it takes input: a tap while the screen still opens
    /// (a confirm window, say) would be lost, as its opening takes over its closing.
    /// </summary>
    public static void PressWhenReady(string path)
    {
        Assert.True(RunUntil(() => {
            var shown = Shown(path);
            var screen = shown == null ? null : shown.GetComponentInParent<MonoPresenter>();
            return screen != null && screen.IsControllerable.Value;
        }), "not ready: " + path);
        Press(path);
    }

    /// <summary>
    /// Closes the window of the items got (PopupGetItem) with its button, once the window has taken its items: the
    /// frame after it opens.
    /// </summary>
    public static void CloseItemWindow()
    {
        string window = ModalRoot + "PopupGetItem(Clone)";
        Assert.True(RunUntil(() => Shown(window)?.GetComponent<PopupGetItem>().IsControllerable.Value == true), "not ready: " + window);
        Engine.Frame(1f / 60f);
        Press(window + "/button_Confirm");
        Assert.True(RunUntil(() => Shown(window) == null), "not closed: " + window);
    }

    /// <summary>The entry of the open mailbox that holds a mail of that many of the item, or null.</summary>
    public static MailEntityPresenter MailOf(int itemId, int count) =>
        UnityEngine.Object.FindObjectsOfType<MailEntityPresenter>().FirstOrDefault(entity =>
            entity.GridController.List[entity.Index] is protocolib.MailRecord mail && mail.item_id == itemId && mail.item_count == count);

    /// <summary>Signs the new player (Nickname) up from the login screen, as the player does, unless that is done.</summary>
    public static void SignUp()
    {
        if (ModelManager.Instance.IsLogin.Value) return;
        string login = ModalRoot + "TencentLoginPresenter(Clone)/guestStartButton";
        string nicknameScreen = ModalRoot + "NicknameConfigurePresenter(Clone)/";
        Assert.True(RunUntil(() => Shown(login) != null));
        var loginScreen = UnityEngine.Object.FindObjectOfType<TencentLoginPresenter>();
        Assert.True(RunUntil(() => loginScreen.IsControllerable.Value));
        for (int frame = 0; frame < 60; frame++) Engine.Frame(1f / 60f); // the screen binds its buttons half a second after it opens
        Press(login);

        Assert.True(RunUntil(() => Shown(nicknameScreen + "okayButton") != null));
        var field = Shown(nicknameScreen + "nicknameInputField").GetComponent<InputField>();
        field.ActivateInputField();
        field.text = Nickname;
        field.DeactivateInputField();
        Press(nicknameScreen + "okayButton");
        Assert.True(RunUntil(() => ModelManager.Instance.IsLogin.Value));
        CloseAttendance();
    }

    /// <summary>Closes the day's attendance window that the lobby opens after a login that the day's attendance rewarded.</summary>
    static void CloseAttendance()
    {
        if (!ModelManager.Instance.attend_rewarded) return;
        PressWhenReady(ModalRoot + "AttendanceRewardPresenter(Clone)/closeButton");
        Assert.True(RunUntil(() => Shown(ModalRoot + "AttendanceRewardPresenter(Clone)") == null));
    }

    /// <summary>Logs out from the options and signs in again with the login button given, as the player named.</summary>
    public static void SignInAgain(string loginButton, string nickname)
    {
        PressWhenReady(ModalRoot + "HeaderPresenter(Clone)/optionsButton");
        PressWhenReady(ModalRoot + "OptionPopUpPresenter(Clone)/logoutButton");
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<TencentLoginPresenter>()?.IsControllerable.Value == true));
        for (int frame = 0; frame < 60; frame++) Engine.Frame(1f / 60f); // the screen binds its buttons half a second after it opens
        Press(ModalRoot + "TencentLoginPresenter(Clone)/" + loginButton);
        string nicknameScreen = ModalRoot + "NicknameConfigurePresenter(Clone)/";
        Assert.True(RunUntil(() => Shown(nicknameScreen + "okayButton") != null || ModelManager.Instance.UserStatusRecord.nick_name == nickname));
        if (Shown(nicknameScreen + "okayButton") != null)
        {
            var field = Shown(nicknameScreen + "nicknameInputField").GetComponent<InputField>();
            field.ActivateInputField();
            field.text = nickname;
            field.DeactivateInputField();
            Press(nicknameScreen + "okayButton");
        }
        Assert.True(RunUntil(() => ModelManager.Instance.IsLogin.Value && ModelManager.Instance.UserStatusRecord.nick_name == nickname && Shown(ModalRoot + "HeaderPresenter(Clone)/optionsButton") != null));
        CloseAttendance();
    }

    public void Dispose()
    {
        _server.Kill();
        _server.WaitForExit();
    }
}

[CollectionDefinition("client")]
public class ClientCollection : ICollectionFixture<ClientFixture>
{
}

[Collection("client")]
public class ClientTests
{
    [Fact]
    public void BootUnderTheEngineEndsDone()
    {
        Assert.Null(Bootstrap.ErrorOnBootup);
        Assert.True(Bootstrap.IsBootDone.Value);
    }

    [Fact]
    public void NewPlayerSignsUpWithTheNicknameTyped()
    {
        ClientFixture.SignUp();

        Assert.Equal(ClientFixture.Nickname, ModelManager.Instance.UserStatusRecord.nick_name);
    }
}
