/*
 * Provides a test fixture that runs the app against a local StoreServer on a free loopback port,
 * with its own temporary StreamingAssets and data folders. The constructor resets shared Host,
 * language and ShareSDK state, starts the server, writes a config.json holding the server URL,
 * points Application paths at the temp folder, and can build the scene and run frames. Helpers
 * then drive the UI by scene path, and Dispose resets Host, stops the server and deletes the
 * folder. Parallel tests are turned off because every fixture rewrites process-wide static state.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The app as the host starts it, against its own server stand-in on a free port, with its own data folders.
/// </summary>
public sealed class TestApp : IDisposable
{
    public readonly Server.StoreServer Server = new Server.StoreServer();
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "showroom-test-" + Guid.NewGuid().ToString("N"));

    public TestApp(bool startScene = true)
    {
        Host.Reset();
        Lean.LeanLocalization.CurrentLanguage = "Chinese";
        ShareSDKStandIn.Shared.Clear();
        // Binding to port 0 lets the OS choose a free port, which is read back and released so the
        // server can bind it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server.Start(port, Path.Combine(AppContext.BaseDirectory, "data"));

        string settings = Path.Combine(_folder, "StreamingAssets");
        Directory.CreateDirectory(settings);
        // The config must exist before the scene is built so the app reads this server's BaseUrl.
        File.WriteAllText(Path.Combine(settings, "config.json"), "{\"server\": \"" + Server.BaseUrl + "\"}");
        Application.streamingAssetsPath = settings;
        Application.persistentDataPath = Path.Combine(_folder, "data");
        Directory.CreateDirectory(Application.persistentDataPath);
        if (startScene)
        {
            ShowroomScene.Build();
            Frames();
        }
    }

    public void Frames(int count = 15)
    {
        ShowroomScene.RunFrames(count);
    }

    public void Wait(float seconds)
    {
        // Rounds up to whole frames, e.g. 0.1 seconds at a FrameTime of 0.03 gives ceil(3.33) = 4
        // frames.
        Frames((int)Math.Ceiling(seconds / ShowroomScene.FrameTime));
    }

    public GameObject Find(string path)
    {
        GameObject go = ShowroomScene.Find(path);
        // A missing object fails the test here, while IsShown treats it as hidden.
        Assert.True(go != null, "no object at " + path);
        return go;
    }

    public bool IsShown(string path)
    {
        GameObject go = ShowroomScene.Find(path);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// A user's tap on the object at the path, then the frames that follow it.
    /// </summary>
    public void Click(string path)
    {
        ShowroomScene.Tap(Find(path));
        Frames();
    }

    public void Type(string path, string text)
    {
        Find(path).GetComponent<UIInput>().value = text;
        Frames();
    }

    public string Text(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    public T Get<T>(string path) where T : Component
    {
        return Find(path).GetComponent<T>();
    }

    /// <summary>
    /// Logs in with the seeded trial account through LoginView and lands on HomeView.
    /// </summary>
    public void Login()
    {
        Type("LoginView/_Accout", "demo");
        Type("LoginView/_Password", "123456");
        Click("LoginView/_LoginBtn");
        Assert.True(IsShown("HomeView"), "login did not open HomeView");
    }

    public void Dispose()
    {
        Host.Reset();
        Server.Stop();
        // A failed delete is ignored so cleanup errors don't fail the test.
        try { Directory.Delete(_folder, true); } catch (IOException) { }
    }
}
