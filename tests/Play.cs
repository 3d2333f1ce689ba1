// Test helpers: a fresh start of the example host for each test, with its own PlayerPrefs file and
// the store page served on 127.0.0.1. The engine stand-in is one world, so tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    static string storeUrl;
    protected Host host;

    protected Play() { Launch(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json")); }

    /// <summary>Starts the game; the same file again is a later launch on the same phone.</summary>
    protected void Launch(string prefsFile, string storePage = null)
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsFile);
        Environment.SetEnvironmentVariable("UNITY_WWW_MAP", Scenes.StoreAddress + "|" + Store(storePage));
        UnityEngine.Debug.Echo = false;
        UnityEngine.Debug.Lines.Clear();
        SystemInfo.systemMemorySize = 4096;
        SystemInfo.graphicsMemorySize = 0;
        UnityEngine.Random.InitState(1);
        host = new Host();
    }

    protected string PrefsFile { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS"); } }

    /// <summary>The store page: stubs/store/store.html, or another text.</summary>
    static string Store(string page)
    {
        if (storeUrl == null)
        {
            int port = 20000 + Environment.ProcessId % 20000;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext c = listener.GetContext();
                    string path = c.Request.Url.AbsolutePath == "/store.html" ? Root("stubs/store/store.html") : null;
                    byte[] body = System.Text.Encoding.UTF8.GetBytes(path != null ? File.ReadAllText(path) : "<html>store page of another version</html>");
                    c.Response.OutputStream.Write(body, 0, body.Length);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
            storeUrl = "http://127.0.0.1:" + port + "/";
        }
        return storeUrl + (page ?? "store.html");
    }

    static string Root(string path)
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Assembly-CSharp.csproj"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, path);
    }

    protected string Run(params string[] commands)
    {
        return string.Join("\n", commands.Select(c => host.Run(c)));
    }

    protected static GameObject Find(string name) { return Host.Find(name); }
    protected static T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }
    protected static bool Active(string name) { return Host.Find(name).activeInHierarchy; }
    protected static string Scene() { return SceneManager.GetActiveScene().name; }
    protected static bool Logged(string text) { return UnityEngine.Debug.Lines.Any(l => l.Contains(text)); }

    protected ControlObject Canvas { get { return Get<ControlObject>("MyGameCanvas"); } }
    protected PlayerBehaviour Me { get { return Canvas.myPlayerBehav; } }

    /// <summary>Name, Play, the tries run out, a room of our own: the game scene.</summary>
    protected void EnterGame()
    {
        Run("seconds 1", "set NamePicker InputField.text Ali", "press MenuEngine SubmitName", "seconds 1",
            "press MenuEngine StartMatch", "seconds 40");
        for (int i = 0; i < 300 && Scene() != "Game"; i++) host.Frames(1);
        Assert.Equal("Game", Scene());
        host.Frames(1);
    }

    /// <summary>The test match's countdown runs out: everyone is on board.</summary>
    protected void Board()
    {
        Run("press MyGameCanvas StartTest", "seconds 11");
        Assert.True(Me.controller.InPlane);
    }

    /// <summary>The end of the chopper's route: the jump and the landing.</summary>
    protected void Land()
    {
        Board();
        Run("seconds 3", "trigger exit PlaneBound Chopper(Clone)", "seconds 10");
        Assert.Equal(0f, Me.transform.position.y);
    }

    /// <summary>Walks into a ground object and presses its grab prompt.</summary>
    protected void Grab(string item)
    {
        GameObject ground = Find(item);
        Engine.Contact(ground, Me.gameObject, "OnTriggerEnter");
        ground.transform.GetChild(0).GetComponent<GrabMe>().Grabber();
        Run("frames 2");
    }
}
