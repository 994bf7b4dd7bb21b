// Stand-in for the game's HTTP server: the console start. Usage: GameServer [--port N | N] (default 9080).
using System;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = 9080;
        for (int i = 0; i < args.Length; i++)
        {
            string text = args[i] == "--port" && i + 1 < args.Length ? args[++i] : args[i];
            if (!int.TryParse(text, out port) || port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: GameServer [--port N]");
                return 2;
            }
        }

        GameServer server = new GameServer(port);
        server.Start();
        Console.WriteLine("GameServer listening on " + server.Url);

        // Runs until killed or Ctrl+C; stdin is not read, so a closed stdin does not stop it.
        ManualResetEvent stop = new ManualResetEvent(false);
        Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
        {
            e.Cancel = true;
            stop.Set();
        };
        stop.WaitOne();
        server.Stop();
        return 0;
    }
}
