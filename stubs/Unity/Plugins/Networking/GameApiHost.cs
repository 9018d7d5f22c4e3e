// Stand-in part of Unity's networking: the setting GAME_API_HOST (host:port) points every request
// for the game's server host (game-api.example, http/https/ws/wss) at that address over plain http/ws,
// so the game's own URLs stay as written.
using System;

namespace UnityEngine.Networking
{
    internal static class GameApiHost
    {
        private const string GameHost = "game-api.example";

        public static string Redirect(string url)
        {
            string target = Environment.GetEnvironmentVariable("GAME_API_HOST");
            if (string.IsNullOrEmpty(target) || string.IsNullOrEmpty(url))
            {
                return url;
            }

            int schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd < 0)
            {
                return url;
            }
            string scheme = url.Substring(0, schemeEnd).ToLowerInvariant();
            int hostStart = schemeEnd + 3;
            int hostEnd = url.IndexOfAny(new[] { '/', '?', '#' }, hostStart);
            if (hostEnd < 0)
            {
                hostEnd = url.Length;
            }
            string host = url.Substring(hostStart, hostEnd - hostStart);
            int colon = host.IndexOf(':');
            if (colon >= 0)
            {
                host = host.Substring(0, colon);
            }
            if (!string.Equals(host, GameHost, StringComparison.OrdinalIgnoreCase))
            {
                return url;
            }

            string plain = scheme == "ws" || scheme == "wss" ? "ws" : "http";
            return plain + "://" + target + url.Substring(hostEnd);
        }
    }
}
