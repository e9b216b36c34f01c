using System;
using System.Diagnostics;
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
    readonly Process _server;

    public ClientFixture()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Galnetix.sln"))) root = Path.GetDirectoryName(root);
        Environment.SetEnvironmentVariable("GALNETIX_TCP_PORT", FreePort().ToString());
        Environment.SetEnvironmentVariable("GALNETIX_HTTP_PORT", FreePort().ToString());
        Environment.SetEnvironmentVariable("GALNETIX_PLAYERPREFS", Path.GetTempFileName());
        Environment.SetEnvironmentVariable("MSDK_ACCOUNT", "tester");
        _server = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(root, "stubs/GameServer/bin/Debug/net10.0/GameServer.dll")) { RedirectStandardOutput = true });
        _server.StandardOutput.ReadLine(); // "listening on ..."

        Engine.Boot("TencentLoginScene", typeof(Bootstrap).Assembly);
        RunUntil(() => Bootstrap.IsBootDone.Value || Bootstrap.ErrorOnBootup != null);
    }

    static int FreePort()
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

    public void Dispose()
    {
        _server.Kill();
        _server.WaitForExit();
    }
}

public class ClientTests : IClassFixture<ClientFixture>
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
        string login = ClientFixture.ModalRoot + "TencentLoginPresenter(Clone)/guestStartButton";
        string nickname = ClientFixture.ModalRoot + "NicknameConfigurePresenter(Clone)/";
        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(login) != null));
        var loginScreen = UnityEngine.Object.FindObjectOfType<TencentLoginPresenter>();
        Assert.True(ClientFixture.RunUntil(() => loginScreen.IsControllerable.Value));
        for (int frame = 0; frame < 60; frame++) Engine.Frame(1f / 60f); // the screen binds its buttons half a second after it opens
        Engine.Click(ClientFixture.Shown(login));

        Assert.True(ClientFixture.RunUntil(() => ClientFixture.Shown(nickname + "okayButton") != null));
        var field = ClientFixture.Shown(nickname + "nicknameInputField").GetComponent<InputField>();
        field.ActivateInputField();
        field.text = "Dana";
        field.DeactivateInputField();
        Engine.Click(ClientFixture.Shown(nickname + "okayButton"));

        Assert.True(ClientFixture.RunUntil(() => ModelManager.Instance.IsLogin.Value));
        Assert.Equal("Dana", ModelManager.Instance.UserStatusRecord.nick_name);
    }
}
