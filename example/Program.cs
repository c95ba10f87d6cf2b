// The host example: builds the scene, starts the stand-in phone (whose activity tells the game its
// login type and server) and runs the frame loop in real time, 50 frames a second. It prints the log,
// shows each tip as it appears and takes one typed line a frame from standard input (see Commands;
// "wait <seconds>" lets frames run before the next line, "quit" or the end of input stops).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using StandIn;

namespace Host
{
    static class Program
    {
        static void Main()
        {
            var scene = Scene.Build();
            Phone.Start();
            var commands = new Commands();
            var gm = scene.Get<GameManager>();
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.Add("quit");
            }) { IsBackground = true }.Start();

            var clock = Stopwatch.StartNew();
            int waiting = 0;
            string tip = null;
            while (!Engine.QuitRequested)
            {
                if (waiting > 0) waiting--;
                else if (lines.TryTake(out string line))
                {
                    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                    string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length > 0 && words[0] == "quit") break;
                    if (words.Length == 2 && words[0] == "wait") waiting = (int)Math.Round(double.Parse(words[1]) / Engine.FrameTime);
                    else Console.Write(commands.Run(line));
                }
                Engine.Step();
                string shown = gm.tiptext.activeSelf ? gm.tip.text : null;
                if (shown != null && shown != tip) Console.WriteLine("[tip] " + shown);
                tip = shown;
                int ahead = (int)(Engine.Frame * Engine.FrameTime * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0) Thread.Sleep(ahead);
            }
        }
    }
}
