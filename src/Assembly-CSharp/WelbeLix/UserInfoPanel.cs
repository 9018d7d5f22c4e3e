/*
 * Shows a player's card: name, level, avatar, VIP sign, games played and won, and win and leave
 * rates as whole percentages, followed by a list of badges. Two static entry points feed the same
 * private Show through a single static instance: one reads the signed-in player's Account fields
 * and Badges, the other takes the values it is given. Show activates the panel and fills every
 * field, and the close button only deactivates it, so the panel can be shown again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // A player's card: name, avatar, level, VIP sign, games played, games won, win and leave rates,
    // and the badges won. Opened for the player from the menu's avatar or for a table mate from the table.
    public class UserInfoPanel : MonoBehaviour
    {
        /// <summary>
        /// Every static entry point goes through this field, so a panel must have been created
        /// before either method is called; the most recently created panel wins.
        /// </summary>
        private static UserInfoPanel instance;

        [SerializeField] private Text usernameText;
        [SerializeField] private Text levelText;
        [SerializeField] private Image avatarImage;
        [SerializeField] private GameObject vipGameobject;

        [Space]
        [SerializeField] private Text playedGamesText;
        [SerializeField] private Text wonText;
        [SerializeField] private Text winRateText;
        [SerializeField] private Text leaveRateText;
        [SerializeField] private Text badgesText;

        [Space]
        [SerializeField] private Button closeButton;

        private UserInfoPanel()
        {
            instance = this;
        }

        private void Start()
        {
            // Hides the panel instead of destroying it, so the instance stays valid for the next
            // Show.
            closeButton.onClick.AddListener(() => { gameObject.SetActive(false); });
        }

        public static void ShowPlayerPanel()
        {
            // Account.outs is passed as the leaves count, so the leave rate is outs divided by
            // total.
            instance.Show(Account.username, Account.level, Account.avatar, Account.isVIP,
                Account.wins, Account.outs, Account.total, Badges.instance.badgeLevels);
        }

        public static void ShowUserPanel(int userId, string username, string name, int wins, int loses, int leaves, int total, int level, Sprite avatar, bool isVIP, Dictionary<string, int> badgeLevels)
        {
            instance.Show(name, level, avatar, isVIP, wins, leaves, total, badgeLevels);
        }

        private void Show(string username, int level, Sprite avatar, bool isVIP, int wins, int leaves, int total, Dictionary<string, int> badgeLevels)
        {
            gameObject.SetActive(true);

            usernameText.text = username;
            levelText.text = level.ToString();
            avatarImage.sprite = avatar;
            vipGameobject.SetActive(isVIP);

            playedGamesText.text = total.ToString();
            wonText.text = wins.ToString();
            winRateText.text = Percent(wins, total);
            leaveRateText.text = Percent(leaves, total);

            // Each badge becomes a "key value" line, in the dictionary's enumeration order.
            badgesText.text = string.Join("\n", badgeLevels.Select(badge => badge.Key + " " + badge.Value).ToArray());
        }

        private static string Percent(int count, int total)
        {
            // Rounds to the nearest whole percent, and Math.Round sends halves to the even number:
            // 7 of 9 gives 77.8, so "78%", and 1 of 8 gives 12.5, so "12%". A total of 0 gives
            // "0%" instead of dividing by zero.
            return (total == 0 ? 0 : (int)Math.Round(100.0 * count / total)) + "%";
        }
    }
}
