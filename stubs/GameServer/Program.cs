// A plain stand-in for the game's server: the console start. Arguments: [port (default 8080)] [seed JSON (default account.json beside the program)].
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8080;
            if (args.Length > 0)
                port = int.Parse(args[0]);
            string seed = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "account.json");

            Server server = new Server();
            server.Start(port, seed);
            Console.WriteLine("GameServer stand-in listening on " + server.Prefix + " (seed " + seed + ")");

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e) { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += delegate { stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
