/*
 * Rebuilds the badge list from scratch on each ParseBadges call. Old lines are destroyed, then one
 * copy of the hidden template is made per badge under content. badgeLevels maps each name to its
 * level for other code to read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // The player's badges in the menu's badges panel: one line per badge with its level.
    // The server sends them as [{"bage": name, "level": n}, ...], at sign-in alone and from its badges request
    // inside {"bages": [...]}.
    public class Badges : MonoBehaviour
    {
        #region Fields

        public static Badges instance;

        [SerializeField]
        private RectTransform content;

        [SerializeField]
        private Text badgeTemplate;

        private readonly List<Text> badgeTexts = new List<Text>();

        /// <summary>
        /// Refilled by each ParseBadges. A name that comes twice keeps its later level but gets two
        /// lines.
        /// </summary>
        public readonly Dictionary<string, int> badgeLevels = new Dictionary<string, int>();

        #endregion

        #region Unity

        private void Awake()
        {
            instance = this;
            badgeTemplate.gameObject.SetActive(false);
        }

        #endregion

        #region Parse

        public void ParseBadges(JSONObject json)
        {
            // Takes both shapes: an object holding "bages", or the array itself.
            JSONObject badges = json.HasField("bages") ? json.GetField("bages") : json;

            foreach (Text badgeText in badgeTexts)
                Destroy(badgeText.gameObject);
            badgeTexts.Clear();
            badgeLevels.Clear();

            // With no list, the panel stays empty, since it was cleared above.
            if (badges.list == null)
                return;

            foreach (JSONObject badge in badges.list)
            {
                if (!badge.HasField("bage"))
                    continue;

                string badgeName = badge.GetField("bage").str;
                // A missing level counts as 0.
                int level = badge.HasField("level") ? (int)badge.GetField("level").i : 0;

                Text badgeText = Instantiate(badgeTemplate, content);
                badgeText.name = badgeName;
                badgeText.text = badgeName + " " + level;
                badgeText.gameObject.SetActive(true);
                badgeTexts.Add(badgeText);
                badgeLevels[badgeName] = level;
            }
        }

        #endregion
    }
}
