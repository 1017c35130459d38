// The shared fixture: each test is a new device (its own preferences file) on a fresh engine, with the
// host's scenes and commands, and the server stand-in on a free loopback port as the proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected static readonly string NewsFile = Path.GetTempFileName();
    static readonly string Server = Serve(NewsFile);
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        News("no");
        Online(true);
        QualitySettings.SetQualityLevel(3);
        Console.SetOut(Log);
        Device();
    }

    public void Dispose() => Console.SetOut(console);

    protected static string Serve(string news)
    {
        WebApplication app = WebStandIn.Create("http://127.0.0.1:0", news);
        app.StartAsync().Wait();
        return app.Urls.First();
    }

    protected static void Online(bool up, string server = null) =>
        HttpClient.DefaultProxy = new WebProxy(up ? server ?? Server : Closed());

    // An address on this machine where nothing listens.
    static string Closed()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        listener.Stop();
        return "http://" + listener.LocalEndpoint;
    }

    protected static void News(string text) => File.WriteAllText(NewsFile, text);

    // A new device: a new preferences file and an empty world.
    protected static void Device()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        Scenes.Register();
        Engine.Reset();
    }

    protected static void Open()
    {
        Engine.Reset();
        Engine.Load(0);
        Engine.Frame();
    }

    protected static void Registered(string name = "ali", int best = 0, int level = 0)
    {
        PlayerPrefs.SetInt("setting", 1);
        PlayerPrefs.SetString("name", name);
        PlayerPrefs.SetInt("bestnmdribled", best);
        PlayerPrefs.SetInt("level", level);
        Open();
    }

    // Registered, the game loaded with character 0 and its tutorial closed.
    protected static void InGame()
    {
        Registered();
        Do("click play", "wait 0.1", "click gotonextlearnpanel", "click gotonextlearnpanel", "click gotonextlearnpanel");
    }

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Command(c);
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    protected static IEnumerable<T> All<T>() => Engine.scene.Select(g => g.GetComponent<T>()).Where(c => c != null);
    protected static mainmngr M => UnityEngine.Object.FindObjectOfType<mainmngr>();
    protected static zaminmngr Z => UnityEngine.Object.FindObjectOfType<zaminmngr>();
    protected static GameObject Runner => Z.fotbalist[Z.nmfootbalist];

    // A defender from the game's own prefab, placed ahead of the runner.
    protected static defender Put(int prefab, float x, float ahead)
    {
        GameObject d = UnityEngine.Object.Instantiate(Z.defenderpref[prefab]);
        d.GetComponent<defender>().mngr = Z.gameObject;
        d.transform.position = new Vector3(x, 0.13f, Runner.transform.position.z + ahead);
        return d.GetComponent<defender>();
    }
}
