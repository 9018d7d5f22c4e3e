// Stand-in for the game server: the console start. `dotnet run --project stubs/GameServer -- --port 8080`
// serves the game's HTTP API and its socket on 127.0.0.1 from the data files beside the program.

internal static class Program
{
    public static void Main(string[] args)
    {
        int port = 8080;
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--port")
            {
                port = int.Parse(args[i + 1]);
            }
        }

        var server = new GameServer();
        port = server.Start(port);
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ (data: " + server.DataDir + ")");
        Console.WriteLine("Type `push PART` to send a part of data/socket.json to the game (e.g. push partnerLeave); Ctrl+C ends.");

        var end = new ManualResetEventSlim();
        var commands = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 2 && words[0] == "push")
                {
                    try
                    {
                        server.Push(words[1]);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("push: " + e.Message);
                    }
                }
            }
        });
        commands.IsBackground = true;
        commands.Start();
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            end.Set();
        };
        end.Wait();
        server.Stop();
    }
}
