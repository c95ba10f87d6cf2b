// Starts the game's server stand-in on 127.0.0.1 (port from ARCHERY_SERVER_PORT, default 5080) and
// keeps it running until the process is stopped.
using System;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) is string v && v != "" ? v : fallback;

        static void Main()
        {
            var server = new Server(int.Parse(Setting("ARCHERY_SERVER_PORT", "5080")), Setting("ARCHERY_SECRET_ID", "YOUR_SECRET_ID"),
                Setting("ARCHERY_SECRET_KEY", "YOUR_SECRET_KEY"), Setting("ARCHERY_PASSWORD_SALT", "YOUR_PASSWORD_SALT"));
            server.Start();
            Console.WriteLine("game server stand-in listening on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
