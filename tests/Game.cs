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

    /// <summary>Runs before every frame, as a second player would act meanwhile.</summary>
    public Action Tick;

    /// <summary>One typed line, then one frame, as the host takes them.</summary>
    public string Do(string line)
    {
        string output = commands.Run(line);
        Step();
        return output;
    }

    void Step()
    {
        Tick?.Invoke();
        Engine.Step();
    }

    public void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++) Step();
    }

    /// <summary>Plays a duel to its end, shooting whenever the joystick is shown and allowing for the wind.</summary>
    public void PlayDuel()
    {
        var play = Scene.Get<PlayControl>();
        for (int i = 0; i < 15000 && !Gm.canvas_fightover.activeSelf; i++)
        {
            if (!Gm.shotButton.activeInHierarchy || !Fight.isinfight) { Step(); continue; }
            float x = new[] { 0, 0, 1, 1, 1, 0, -1, -1, -1 }[play.winddir], y = new[] { 0, 1, 1, 0, -1, -1, -1, 0, 1 }[play.winddir];
            var drift = new Vector3(x, y, 0) * play.windstr * 0.19f;
            ShootAt(() => Target.transform.position - drift);
        }
    }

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

    /// <summary>Logs in with the levels before this one cleared, then starts it from the level select.</summary>
    public void StartLevel(int level)
    {
        LoginWithLevels(Enumerable.Repeat(1, level - 1).ToArray());
        Do("ButtonManager.ToChooseLevel");
        for (int page = 1; page < (level + 27) / 28; page++) Do("ButtonManager.PageDown");
        Do($"button_level{(level - 1) % 28 + 1}/LevelButtonEvent.OnClick");
    }

    public Transform Aim => Engine.Objects().First(o => o.name == "MainCamera").transform;

    /// <summary>
    /// Aims with the joystick, as a player does, at where the point will be when an arrow gets there
    /// (0.4 s after the release), then shoots and waits until the shot is over. A moving target is
    /// shot just after it turns, so it does not turn again while the arrow flies.
    /// </summary>
    public void ShootAt(Func<Vector3> point)
    {
        Vector3 before = point(), velocity = Vector3.zero;
        int sinceTurn = -1;
        Do("press 100 100");
        for (int i = 0; i < 1000; i++)
        {
            if (!Gm.shotButton.activeInHierarchy) return;
            Vector3 now = point(), step = now - before, gap = now + step * 20 - Aim.position;
            sinceTurn = Vector3.Dot(step, velocity) < 0 ? 0 : sinceTurn < 0 ? -1 : sinceTurn + 1;
            (before, velocity) = (now, step);
            bool steady = step.magnitude < 1e-5f || (sinceTurn >= 0 && sinceTurn < 30);
            if (Math.Abs(gap.x) < 0.025f && Math.Abs(gap.y) < 0.025f && steady) break;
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
