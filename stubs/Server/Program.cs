// Stand-in for the game server, as a console program: `dotnet run --project stubs/Server -- <port>`
// serves on 127.0.0.1:<port> (a free port when none is given) until Ctrl+C.
using System;
using System.Threading;

namespace Stubs.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            GameServer server = GameServer.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine("Game server listening on " + server.Url);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            server.Stop();
        }
    }
}
