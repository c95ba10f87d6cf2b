// Test harness: the host example's scene and commands on the engine stand-in, stepped in simulated
// time, against a fresh server stand-in on a free loopback port.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServer;
using Host;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    public readonly Server Server;
    public Scene Scene { get; private set; }
    readonly Commands commands = new Commands();
    readonly string prefs = Path.Combine(Path.GetTempPath(), "archery-" + Guid.NewGuid().ToString("N") + ".json");

    public GameManager Gm => Scene.Get<GameManager>();
    public GetToken Token => Scene.Get<GetToken>();
    public Fight Fight => Scene.Get<Fight>();

    public Game(int loginType = 1, string weChat = "none", string idNumber = "", Server server = null)
    {
        Debug.Echo = false;
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Server = server ?? new Server(port);
        if (server == null) Server.Start();
        Phone.ServerUrl = Server.Url;
        Phone.LoginType = loginType;
        Phone.WeChat = weChat;
        Phone.IdNumber = idNumber;
        Phone.Network = true;
        Phone.PrefsFile = prefs;
        Start();
    }

    /// <summary>Starts the game again on the same phone, as a player does.</summary>
    public void Start()
    {
        Debug.Lines.Clear();
        Scene = Scene.Build();
        Phone.Start();
        Engine.Step();
    }

    /// <summary>One typed line, then one frame, as the host takes them.</summary>
    public string Do(string line)
    {
        string output = commands.Run(line);
        Engine.Step();
        return output;
    }

    public void Wait(float seconds) => Engine.Run(seconds);

    /// <summary>The start-up: 1.5 s to the splash ad, which closes three seconds later.</summary>
    public void PastSplash() => Wait(5);

    /// <summary>Logs in as this phone's device user, who has the given levels cleared with the given stars.</summary>
    public void LoginWithLevels(params int[] stars)
    {
        var client = new Client(Server, Phone.AndroidId);
        for (int i = 0; i < stars.Length; i++)
            client.Post("/api/sjscore/updateguanka", ("gk", (i + 1).ToString()), ("starlv", stars[i].ToString()), ("gkvalue", "30"));
        Do("ButtonManager.OpenLogin");
        Wait(0.1f);
    }

    public Transform Aim => Engine.Objects().First(o => o.name == "MainCamera").transform;

    /// <summary>
    /// Aims with the joystick, as a player does, at where the point will be when an arrow gets there
    /// (0.4 s after the release), then shoots and waits until the shot is over.
    /// </summary>
    public void ShootAt(Func<Vector3> point)
    {
        Vector3 before = point();
        Do("press 100 100");
        for (int i = 0; i < 1000; i++)
        {
            Vector3 now = point(), gap = now + (now - before) * 20 - Aim.position;
            before = now;
            if (Math.Abs(gap.x) < 0.01f && Math.Abs(gap.y) < 0.01f) break;
            Do($"drag {100 + 100 * Math.Clamp(gap.x / 0.06f, -1, 1)} {100 + 100 * Math.Clamp(gap.y / 0.06f, -1, 1)}");
        }
        Do("release");
        Wait(4);
    }

    public GameObject Target => GameObject.FindGameObjectWithTag("Target");

    public string[] Screens() => Engine.Objects().Where(o => o.name.StartsWith("canvas_") && o.activeInHierarchy).Select(o => o.name).ToArray();

    public string Tip => Gm.tiptext.activeSelf ? Gm.tip.text : null;

    public void Dispose()
    {
        Server.Dispose();
        File.Delete(prefs);
    }
}
