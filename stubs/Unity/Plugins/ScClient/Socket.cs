// Stand-in for the SocketCluster client plugin (ScClient) over WebSocket4Net: handshake, ping answer,
// events both ways, channels (subscribe, unsubscribe, publish, messages) and reconnection.
// Handlers are called on the socket's threads, as the plugin does.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using WebSocket4Net;

namespace ScClient
{
    public interface BasicListener
    {
        void onConnected(Socket socket);
        void onDisconnected(Socket socket);
        void onConnectError(Socket socket, SuperSocket.ClientEngine.ErrorEventArgs e);
        void onAuthentication(Socket socket, bool status);
        void onSetAuthToken(string token, Socket socket);
    }

    public class Emitter
    {
        public delegate void Listener(string name, object data);
    }

    public class ReconnectStrategy
    {
        private int reconnectInterval = 3000;
        private const int MaxReconnectInterval = 30000;
        private const float ReconnectDelay = 1.5f;

        // The wait before the next attempt; each attempt waits longer, up to the maximum.
        internal int NextInterval()
        {
            int wait = reconnectInterval;
            reconnectInterval = Math.Min(MaxReconnectInterval, (int)(reconnectInterval * ReconnectDelay));
            return wait;
        }

        internal void Reset()
        {
            reconnectInterval = 3000;
        }
    }

    public class Socket : Emitter
    {
        public WebSocket _socket;

        private const int ConnectTimeout = 3000;
        private readonly string url;
        private BasicListener listener;
        private ReconnectStrategy strategy;
        private string authToken;
        private long counter;
        private long handshakeCid = -1;
        private volatile bool closedByUser;
        private readonly object sync = new object();
        private readonly Dictionary<string, Listener> eventHandlers = new Dictionary<string, Listener>();
        private readonly Dictionary<string, Listener> channelHandlers = new Dictionary<string, Listener>();
        private readonly List<Channel> channels = new List<Channel>();

        // The sockets connected since the last reset: a reset (the game started anew) closes them as the program's
        // end would, with no callbacks and no reconnecting.
        private static readonly List<Socket> connected = new List<Socket>();

        static Socket()
        {
            EngineLoop.Resetting += CloseAll;
        }

        public Socket(string url)
        {
            // The plugin connects to the URL as given; here GameApiHost.Redirect may point a
            // game-server URL elsewhere, once at construction, so each reconnect and each
            // replacement socket reuses that address.
            this.url = GameApiHost.Redirect(url);
            _socket = NewWebSocket();
        }

        private WebSocket NewWebSocket()
        {
            var socket = new WebSocket(url);
            socket.Opened += OnOpened;
            socket.Closed += OnClosed;
            socket.Error += OnError;
            socket.MessageReceived += OnMessageReceived;
            return socket;
        }

        // Works around SuperSocket.ClientEngine 0.9.0 (under WebSocket4Net 0.15.1): its async TCP session ignores a
        // connect that completes synchronously, as it can on Linux with a local server, and the WebSocket stays
        // Connecting for ever. A socket still connecting after a short while is opened anew, with its handlers.
        private void Open()
        {
            WebSocket socket = _socket;
            socket.Open();
            Task.Delay(ConnectTimeout).ContinueWith(t =>
            {
                if (closedByUser || _socket != socket || socket.State != WebSocketState.Connecting)
                {
                    return;
                }
                socket.Opened -= OnOpened;
                socket.Closed -= OnClosed;
                socket.Error -= OnError;
                socket.MessageReceived -= OnMessageReceived;
                _socket = NewWebSocket();
                Call(() => socket.Close());
                Call(Open);
            });
        }

        public void setListerner(BasicListener listener)
        {
            this.listener = listener;
        }

        public void setReconnectStrategy(ReconnectStrategy strategy)
        {
            this.strategy = strategy;
        }

        public void setAuthToken(string token)
        {
            authToken = token;
        }

        public void connect()
        {
            closedByUser = false;
            lock (connected)
            {
                connected.Add(this);
            }
            Open();
        }

        private static void CloseAll()
        {
            Socket[] all;
            lock (connected)
            {
                all = connected.ToArray();
                connected.Clear();
            }
            foreach (Socket socket in all)
            {
                socket.listener = null;
                lock (socket.sync)
                {
                    socket.eventHandlers.Clear();
                    socket.channelHandlers.Clear();
                }
                socket.closedByUser = true;
                if (socket._socket.State == WebSocketState.Open || socket._socket.State == WebSocketState.Connecting)
                {
                    socket._socket.Close();
                }
            }
        }

        public void disconnect()
        {
            closedByUser = true;
            _socket.Close();
        }

        public void on(string eventName, Listener fn)
        {
            lock (sync)
            {
                eventHandlers[eventName] = fn;
            }
        }

        public void emit(string eventName, object data)
        {
            Send(new Dictionary<string, object> { { "event", eventName }, { "data", data } });
        }

        private void OnOpened(object sender, EventArgs e)
        {
            Interlocked.Exchange(ref counter, 0);
            long cid = Interlocked.Increment(ref counter);
            Interlocked.Exchange(ref handshakeCid, cid);
            Send(new Dictionary<string, object>
            {
                { "event", "#handshake" },
                { "data", new Dictionary<string, object> { { "authToken", authToken } } },
                { "cid", cid }
            });
        }

        private void OnClosed(object sender, EventArgs e)
        {
            Call(() => listener?.onDisconnected(this));
            if (strategy != null && !closedByUser)
            {
                int wait = strategy.NextInterval();
                Task.Delay(wait).ContinueWith(t =>
                {
                    if (closedByUser)
                    {
                        return;
                    }
                    Call(Open);
                });
            }
        }

        private void OnError(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            Call(() => listener?.onConnectError(this, e));
        }

        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            if (e.Message == "#1")
            {
                SendText("#2");
                return;
            }

            Dictionary<string, object> frame;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(e.Message))
                {
                    frame = ToValue(document.RootElement) as Dictionary<string, object>;
                }
            }
            catch (JsonException)
            {
                return;
            }
            if (frame == null)
            {
                return;
            }

            frame.TryGetValue("event", out object eventValue);
            frame.TryGetValue("data", out object data);
            frame.TryGetValue("rid", out object rid);
            string eventName = eventValue as string;

            if (eventName == null)
            {
                if (rid is long ridNumber && ridNumber == Interlocked.Read(ref handshakeCid))
                {
                    OnHandshake(data as Dictionary<string, object>);
                }
                return;
            }

            if (eventName == "#publish")
            {
                var message = data as Dictionary<string, object>;
                if (message == null)
                {
                    return;
                }
                message.TryGetValue("channel", out object channelName);
                message.TryGetValue("data", out object channelData);
                Listener handler = null;
                lock (sync)
                {
                    if (channelName is string name)
                    {
                        channelHandlers.TryGetValue(name, out handler);
                    }
                }
                if (handler != null)
                {
                    Call(() => handler((string)channelName, channelData));
                }
            }
            else if (eventName == "#setAuthToken")
            {
                object token = null;
                (data as Dictionary<string, object>)?.TryGetValue("token", out token);
                Call(() => listener?.onSetAuthToken(token as string, this));
            }
            else
            {
                Listener handler;
                lock (sync)
                {
                    eventHandlers.TryGetValue(eventName, out handler);
                }
                if (handler != null)
                {
                    Call(() => handler(eventName, data));
                }
            }
        }

        private void OnHandshake(Dictionary<string, object> data)
        {
            bool authenticated = false;
            if (data != null)
            {
                authenticated = data.TryGetValue("isAuthenticated", out object status) && status is bool value && value;
            }
            strategy?.Reset();
            Call(() => listener?.onConnected(this));
            Call(() => listener?.onAuthentication(this, authenticated));

            // After a reconnection the channels that were subscribed are subscribed again.
            Channel[] subscribed;
            lock (sync)
            {
                subscribed = channels.ToArray();
            }
            foreach (Channel channel in subscribed)
            {
                SendSubscribe(channel.getChannelName());
            }
        }

        private void SendSubscribe(string channelName)
        {
            Send(new Dictionary<string, object>
            {
                { "event", "#subscribe" },
                { "data", new Dictionary<string, object> { { "channel", channelName } } },
                { "cid", Interlocked.Increment(ref counter) }
            });
        }

        private void Send(Dictionary<string, object> frame)
        {
            SendText(JsonSerializer.Serialize<object>(frame));
        }

        private void SendText(string text)
        {
            if (_socket.State == WebSocketState.Open)
            {
                _socket.Send(text);
            }
        }

        private static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // JSON values as the game reads them: Dictionary<string, object>, List<object>, long, double, bool, string or null.
        private static object ToValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dictionary = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dictionary[property.Name] = ToValue(property.Value);
                    }
                    return dictionary;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToValue(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    if (element.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && element.TryGetInt64(out long whole))
                    {
                        return whole;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public class Channel
        {
            private readonly Socket socket;
            private readonly string channelName;

            public Channel(Socket socket, string channelName)
            {
                this.socket = socket;
                this.channelName = channelName;
            }

            public string getChannelName()
            {
                return channelName;
            }

            public void subscribe()
            {
                lock (socket.sync)
                {
                    socket.channels.RemoveAll(channel => channel.channelName == channelName);
                    socket.channels.Add(this);
                }
                socket.SendSubscribe(channelName);
            }

            public void unsubscribe()
            {
                lock (socket.sync)
                {
                    socket.channels.RemoveAll(channel => channel.channelName == channelName);
                }
                socket.Send(new Dictionary<string, object>
                {
                    { "event", "#unsubscribe" },
                    { "data", channelName },
                    { "cid", Interlocked.Increment(ref socket.counter) }
                });
            }

            public void onMessage(Listener fn)
            {
                lock (socket.sync)
                {
                    socket.channelHandlers[channelName] = fn;
                }
            }

            public void publish(object data)
            {
                socket.Send(new Dictionary<string, object>
                {
                    { "event", "#publish" },
                    { "data", new Dictionary<string, object> { { "channel", channelName }, { "data", data } } },
                    { "cid", Interlocked.Increment(ref socket.counter) }
                });
            }
        }
    }
}
