// Runs the game server stand-in (see GameServer.cs) until Ctrl+C or the end of standard input.
// Port: the first argument, else the GAME_SERVER_PORT environment variable, else 8642. "--replies DIR" before it
// answers the routes from that folder's files (else the GAME_SERVER_REPLIES variable's), as GameServer.cs says.
using System;
using System.Threading;

namespace GameServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            string replies = null;
            if (args.Length > 1 && args[0] == "--replies")
            {
                replies = args[1];
                args = args[2..];
            }
            string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable(GameServer.PortVariable);
            int port = GameServer.DefaultPort;
            if (!string.IsNullOrEmpty(setting) && !int.TryParse(setting, out port))
            {
                Console.Error.WriteLine("usage: GameServer [--replies DIR] [port]   (or " + GameServer.PortVariable + "; default " + GameServer.DefaultPort + ")");
                return 2;
            }
            GameServer server = GameServer.Start(port, replies);
            Console.WriteLine("game server stand-in on " + server.HostUrl + " (Ctrl+C or end of input stops it)");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e) { e.Cancel = true; stop.Set(); };
            new Thread(delegate () { while (Console.In.ReadLine() != null) { } stop.Set(); }) { IsBackground = true }.Start();
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
