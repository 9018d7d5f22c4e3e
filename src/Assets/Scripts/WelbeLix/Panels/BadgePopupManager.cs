/*
 * Queues badge rewards from the server and shows them one at a time in a single popup. Each close
 * shows the next reward, and an empty queue hides the popup. ParseRewards starts the chain only
 * while the popup is hidden, so rewards that arrive while one is shown wait their turn. "View all"
 * drops the rest of the queue and switches the menu to the badges panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // The popup that tells the player a badge went up a level, one popup per badge the server reports
    // as [{"bage": name, "level": n}, ...]; "View all" opens the badges panel.
    public class BadgePopupManager : MonoBehaviour
    {
        #region Fields

        public static BadgePopupManager instance;

        [SerializeField]
        private GameObject popupGameobject;

        [SerializeField]
        private Text badgeNameText;

        [SerializeField]
        private Text levelText;

        [SerializeField]
        private Button viewAllButton;

        [SerializeField]
        private Button closeButton;

        private readonly Queue<JSONObject> rewards = new Queue<JSONObject>();

        #endregion

        #region Unity

        private void Awake()
        {
            instance = this;
            popupGameobject.SetActive(false);
            viewAllButton.onClick.AddListener(OnViewAll);
            closeButton.onClick.AddListener(ShowNext);
        }

        #endregion

        #region Parse

        public void ParseRewards(List<JSONObject> badgeRewards)
        {
            if (badgeRewards == null)
                return;

            foreach (JSONObject reward in badgeRewards)
            {
                // Entries without "bage" are dropped here, so ShowNext reads that field without
                // checking.
                if (reward.HasField("bage"))
                    rewards.Enqueue(reward);
            }

            // While a popup is open, the new rewards only join the queue behind it.
            if (!popupGameobject.activeSelf)
                ShowNext();
        }

        #endregion

        #region Popup

        private void ShowNext()
        {
            if (rewards.Count == 0)
            {
                popupGameobject.SetActive(false);
                return;
            }

            JSONObject reward = rewards.Dequeue();
            badgeNameText.text = reward.GetField("bage").str;
            // The level is shown as an integer; a missing level leaves the text empty.
            levelText.text = reward.HasField("level") ? reward.GetField("level").i.ToString() : string.Empty;
            popupGameobject.SetActive(true);
        }

        private void OnViewAll()
        {
            // Clearing the queue keeps the remaining rewards from popping up again after the
            // badges panel opens.
            rewards.Clear();
            popupGameobject.SetActive(false);
            MenuManager.StaticSwitchMenuElement("Badges");
        }

        #endregion
    }
}
