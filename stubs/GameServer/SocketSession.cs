// Stand-in for the game server's SocketCluster socket: one connected client.
// Frames: the handshake, then #setAuthToken with the token from the URL and the event "listen";
// #subscribe, #unsubscribe, #publish; the ping #1 is answered #2.
// What the client publishes on a "…_server" channel is answered from data/socket.json:
//   "replies": a list of { "event": n, "match": {fields}, "batches": [[messages], ...],
//              "reset": true, "cancelPending": true }.
//   The first reply of that event number whose "match" fields equal the published ones gives the
//   next of its batches (after the last, the first again). "reset" first sends every reply back
//   to its first batch (a new game); "cancelPending" drops the messages not yet sent.
//   A message is { "to": "user" | "room", "delay": ms, "data": {...} }, sent after "delay"
//   milliseconds of real time (other players thinking), or { "part": name } for the messages of
//   "parts"[name]; GameServer.Push(name) sends a part at once.
//   "user" is the player's user_<id>_client channel, "room" the room_<roomId>_client channel of
//   the last JOIN_ROOM. A string "$field" in the data is the value of that field as the client
//   last published it (e.g. "$roomType", "$emojiId").
// A channel's messages wait (up to two seconds) until the client has subscribed to it.

using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Channels;

internal class SocketSession
{
    private readonly GameServer server;
    private readonly WebSocket socket;
    private readonly string token;
    private readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
    private readonly Channel<(int generation, int delay, string channel, JsonNode data)> outgoing =
        Channel.CreateUnbounded<(int, int, string, JsonNode)>();
    private readonly HashSet<string> subscribed = new HashSet<string>();
    private readonly Dictionary<string, JsonNode> published = new Dictionary<string, JsonNode>();

    private readonly JsonArray replies;
    private readonly JsonObject parts;
    private readonly int[] counters;
    private volatile int generation;
    private string userChannel;
    private string roomChannel;

    public SocketSession(GameServer server, WebSocket socket, string token)
    {
        this.server = server;
        this.socket = socket;
        this.token = token ?? string.Empty;
        JsonObject script = server.LoadScript();
        replies = script["replies"]?.AsArray() ?? new JsonArray();
        parts = script["parts"]?.AsObject() ?? new JsonObject();
        counters = new int[replies.Count];
    }

    public async Task Run(CancellationToken stop)
    {
        var sending = Task.Run(() => SendLoop(stop));
        var buffer = new byte[16384];
        try
        {
            while (socket.State == WebSocketState.Open)
            {
                using var message = new MemoryStream();
                WebSocketReceiveResult result;
                do
                {
                    result = await socket.ReceiveAsync(buffer, stop);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, stop);
                        return;
                    }
                    message.Write(buffer, 0, result.Count);
                }
                while (!result.EndOfMessage);

                string text = Encoding.UTF8.GetString(message.ToArray());
                server.Log(text);
                await Handle(text, stop);
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (WebSocketException)
        {
        }
        finally
        {
            outgoing.Writer.TryComplete();
            if (stop.IsCancellationRequested)
            {
                socket.Abort();
            }
        }
        await sending;
    }

    private async Task Handle(string text, CancellationToken stop)
    {
        if (text == "#1")
        {
            await Send("#2", stop);
            return;
        }

        JsonObject frame;
        try
        {
            frame = JsonNode.Parse(text) as JsonObject;
        }
        catch (Exception)
        {
            return;
        }
        if (frame == null)
        {
            return;
        }

        string name = frame["event"] is JsonValue nameValue && nameValue.TryGetValue(out string s) ? s : null;
        long? cid = frame["cid"] is JsonValue cidValue && cidValue.TryGetValue(out long c) ? c : null;
        JsonNode data = frame["data"];

        if (name == "#handshake")
        {
            var answer = new JsonObject
            {
                ["rid"] = cid ?? 1,
                ["data"] = new JsonObject
                {
                    ["id"] = Guid.NewGuid().ToString("N").Substring(0, 20),
                    ["isAuthenticated"] = false,
                    ["pingTimeout"] = 20000
                }
            };
            await Send(answer.ToJsonString(), stop);
            // A real SocketCluster server sends #setAuthToken only with a token it has signed
            // itself. This stub sends back whatever token came in the URL, or an empty string,
            // right after every handshake.
            await Send(new JsonObject { ["event"] = "#setAuthToken", ["data"] = new JsonObject { ["token"] = token } }.ToJsonString(), stop);
            await Send(new JsonObject { ["event"] = "listen", ["data"] = new JsonObject() }.ToJsonString(), stop);
            return;
        }

        if (cid != null)
        {
            await Send(new JsonObject { ["rid"] = cid.Value }.ToJsonString(), stop);
        }

        switch (name)
        {
            case "#subscribe":
                lock (subscribed)
                {
                    subscribed.Add(ChannelName(data));
                }
                break;
            case "#unsubscribe":
                lock (subscribed)
                {
                    subscribed.Remove(ChannelName(data));
                }
                break;
            case "#publish":
                string channel = ChannelName(data);
                // Real SocketCluster relays a #publish to every subscriber of its channel. Here
                // nothing is relayed: only publishes to channels ending in "_server" are answered,
                // and only from the script.
                if (channel != null && channel.EndsWith("_server") && data["data"] is JsonObject message)
                {
                    try
                    {
                        lock (outgoing)
                        {
                            Answer(channel, message);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("Game server stand-in: socket.json: " + e.Message);
                    }
                }
                break;
        }
    }

    private static string ChannelName(JsonNode data)
    {
        if (data is JsonValue value && value.TryGetValue(out string name))
        {
            return name;
        }
        return data?["channel"] is JsonValue channel && channel.TryGetValue(out string channelName) ? channelName : null;
    }

    private void Answer(string channel, JsonObject message)
    {
        string client = channel.Substring(0, channel.Length - "_server".Length) + "_client";
        if (channel.StartsWith("user_"))
        {
            userChannel = client;
        }
        else if (channel.StartsWith("room_"))
        {
            roomChannel = client;
        }
        foreach (var field in message)
        {
            published[field.Key] = field.Value?.DeepClone();
        }

        long eventNumber = Number(message["event"]);
        for (int i = 0; i < replies.Count; i++)
        {
            var reply = replies[i].AsObject();
            if (Number(reply["event"]) != eventNumber || !Matches(reply["match"] as JsonObject, message))
            {
                continue;
            }

            var batches = reply["batches"]?.AsArray() ?? new JsonArray();
            if (reply["cancelPending"]?.GetValue<bool>() == true)
            {
                generation++;
            }
            if (reply["reset"]?.GetValue<bool>() == true)
            {
                Array.Clear(counters);
            }
            if (batches.Count == 0)
            {
                return;
            }
            var batch = batches[counters[i] % batches.Count].AsArray();
            counters[i]++;
            Queue(batch);
            return;
        }
    }

    public void Push(string part)
    {
        lock (outgoing)
        {
            Queue(parts[part]?.AsArray() ?? throw new ArgumentException("no part " + part + " in socket.json"));
        }
    }

    private void Queue(JsonArray messages)
    {
        foreach (var item in messages)
        {
            if (item["part"] is JsonValue part)
            {
                Queue(parts[part.GetValue<string>()].AsArray());
                continue;
            }
            string target = (string)item["to"] == "room" ? roomChannel : userChannel;
            var data = Fill(item["data"].DeepClone());
            if (Number(data["event"]) == 2 && data["roomId"] is JsonValue roomId)
            {
                roomChannel = "room_" + (roomId.TryGetValue(out string id) ? id : roomId.ToJsonString()) + "_client";
            }
            int delay = item["delay"] is JsonValue wait ? wait.GetValue<int>() : 0;
            outgoing.Writer.TryWrite((generation, delay, target, data));
        }
    }

    private JsonNode Fill(JsonNode node)
    {
        if (node is JsonValue value && value.TryGetValue(out string text) && text.StartsWith("$")
            && published.TryGetValue(text.Substring(1), out JsonNode known))
        {
            return known?.DeepClone();
        }
        if (node is JsonObject obj)
        {
            foreach (string key in obj.Select(field => field.Key).ToList())
            {
                JsonNode child = obj[key];
                JsonNode filled = Fill(child);
                if (filled != child)
                {
                    obj[key] = filled;
                }
            }
        }
        else if (node is JsonArray array)
        {
            for (int i = 0; i < array.Count; i++)
            {
                JsonNode child = array[i];
                JsonNode filled = Fill(child);
                if (filled != child)
                {
                    array[i] = filled;
                }
            }
        }
        return node;
    }

    private static bool Matches(JsonObject match, JsonObject message)
    {
        if (match == null)
        {
            return true;
        }
        foreach (var field in match)
        {
            if (!message.TryGetPropertyValue(field.Key, out JsonNode value) || !JsonNode.DeepEquals(value, field.Value))
            {
                return false;
            }
        }
        return true;
    }

    private static long Number(JsonNode node)
    {
        return node is JsonValue value && value.TryGetValue(out long n) ? n : -1;
    }

    private async Task SendLoop(CancellationToken stop)
    {
        try
        {
            await foreach (var (sentGeneration, delay, channel, data) in outgoing.Reader.ReadAllAsync(stop))
            {
                for (int waited = 0; waited < delay && sentGeneration == generation; waited += 10)
                {
                    await Task.Delay(10, stop);
                }
                for (int waited = 0; waited < 2000 && sentGeneration == generation && !Subscribed(channel); waited += 10)
                {
                    await Task.Delay(10, stop);
                }
                if (sentGeneration != generation || channel == null)
                {
                    continue;
                }
                var frame = new JsonObject
                {
                    ["event"] = "#publish",
                    ["data"] = new JsonObject { ["channel"] = channel, ["data"] = data }
                };
                await Send(frame.ToJsonString(), stop);
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (WebSocketException)
        {
        }
    }

    private bool Subscribed(string channel)
    {
        lock (subscribed)
        {
            return channel != null && subscribed.Contains(channel);
        }
    }

    private async Task Send(string text, CancellationToken stop)
    {
        await sendLock.WaitAsync(stop);
        try
        {
            if (socket.State == WebSocketState.Open)
            {
                await socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, stop);
            }
        }
        finally
        {
            sendLock.Release();
        }
    }
}
