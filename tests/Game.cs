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

    public string[] Screens() => Engine.Objects().Where(o => o.name.StartsWith("canvas_") && o.activeInHierarchy).Select(o => o.name).ToArray();

    public string Tip => Gm.tiptext.activeSelf ? Gm.tip.text : null;

    public void Dispose()
    {
        Server.Dispose();
        File.Delete(prefs);
    }
}
