// Stand-in for the game server: the game's HTTP API and its SocketCluster socket on 127.0.0.1.
// It runs no game rules. Each API path answers with its data file; the socket answers what the
// client publishes with the scripted batches of data/socket.json.

using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;

public class GameServer
{
    private readonly HttpListener listener = new HttpListener();
    private readonly CancellationTokenSource stopping = new CancellationTokenSource();
    private readonly List<SocketSession> sessions = new List<SocketSession>();

    public GameServer(string dataDir = null)
    {
        DataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "data");
    }

    public string DataDir { get; }

    // Each HTTP request: its path (with the query) and its form or body, e.g. "/api/auth/native/ name=Davit&gender=0".
    public List<string> Requests { get; } = new List<string>();

    // Each socket frame that the client sent, as text.
    public List<string> Received { get; } = new List<string>();

    // Serves on 127.0.0.1:port; port 0 takes a free one. Returns the port.
    public int Start(int port = 0)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(AcceptLoop);
        return port;
    }

    // Sends the messages of the socket script's part NAME (data/socket.json "parts") to every connected client now,
    // e.g. "partnerLeave" while the game's end shows.
    public void Push(string part)
    {
        lock (sessions)
        {
            foreach (var session in sessions)
            {
                session.Push(part);
            }
        }
    }

    public void Stop()
    {
        stopping.Cancel();
        listener.Close();
    }

    private async Task AcceptLoop()
    {
        while (!stopping.IsCancellationRequested)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Serve(context));
        }
    }

    private async Task Serve(HttpListenerContext context)
    {
        try
        {
            string path = context.Request.Url.AbsolutePath;
            if (path.TrimEnd('/') == "/socketcluster" && context.Request.IsWebSocketRequest)
            {
                var ws = await context.AcceptWebSocketAsync(null);
                var session = new SocketSession(this, ws.WebSocket, context.Request.QueryString["token"]);
                lock (sessions)
                {
                    sessions.Add(session);
                }
                await session.Run(stopping.Token);
                lock (sessions)
                {
                    sessions.Remove(session);
                }
                return;
            }

            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = await reader.ReadToEndAsync();
            }
            lock (Requests)
            {
                Requests.Add((path + context.Request.Url.Query + " " + body).TrimEnd());
            }

            string file = DataFile(path);
            var response = context.Response;
            if (file == null)
            {
                response.StatusCode = 404;
            }
            else
            {
                byte[] bytes = File.ReadAllBytes(file);
                response.ContentType = file.EndsWith(".png") ? "image/png" : "application/json; charset=utf-8";
                response.ContentLength64 = bytes.Length;
                await response.OutputStream.WriteAsync(bytes);
            }
            response.Close();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("Game server stand-in: " + e.Message);
        }
    }

    // "/api/tournament/list" -> data/tournament_list.json; "/images/gifts/rose.png" -> data/images/gifts/rose.png.
    private string DataFile(string path)
    {
        string file = null;
        if (path.StartsWith("/api/"))
        {
            string name = path.Substring(5).Trim('/').Replace('/', '_');
            if (name != "socket" && name.Length > 0 && !name.Contains(".."))
            {
                file = Path.Combine(DataDir, name + ".json");
            }
        }
        else if (path.StartsWith("/images/") && !path.Contains(".."))
        {
            file = Path.Combine(DataDir, path.Substring(1));
        }
        return file != null && File.Exists(file) ? file : null;
    }

    internal JsonObject LoadScript()
    {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, "socket.json"))).AsObject();
    }

    internal void Log(string frame)
    {
        lock (Received)
        {
            Received.Add(frame);
        }
    }
}
