using System;
using UnityEngine;

namespace WelbeLix
{
    // The signed-in player's account as the server last reported it; the menus and the game read and adjust it.
    public static class Account
    {
        #region Fields

        public static int userId;
        public static string username = string.Empty;
        public static Sprite avatar;

        public static int outs;
        public static int wins;
        public static int loses;
        public static int total;

        public static int red;
        public static int green;
        public static int yellow;

        public static int lowedge;
        public static int edge;
        public static int points;
        public static int level;

        public static int currentBestScore;

        public static bool isVIP;
        public static DateTime vipEndDate;

        #endregion

        #region Set

        public static void setStats(int outs, int wins, int loses, int total, int red, int green, int yellow, int lowedge, int edge, int points, int level, int bestScore)
        {
            Account.outs = outs;
            Account.wins = wins;
            Account.loses = loses;
            Account.total = total;

            Account.red = red;
            Account.green = green;
            Account.yellow = yellow;

            Account.lowedge = lowedge;
            Account.edge = edge;
            Account.points = points;
            Account.level = level;

            // A best score only grows: the user updates report none (0)
            if (bestScore > currentBestScore)
                currentBestScore = bestScore;
        }

        public static void setStats(string username, int userId)
        {
            Account.username = username;
            Account.userId = userId;
        }

        // The server gives the end of VIP as milliseconds since 1970 (UTC)
        public static void SetVIPEndDate(long endDate)
        {
            vipEndDate = DateTimeOffset.FromUnixTimeMilliseconds(endDate).UtcDateTime;
        }

        #endregion
    }
}
