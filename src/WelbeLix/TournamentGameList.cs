using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // A joined tournament: the player's score, position and reward, and three tabs: the games played and to play
    // (Status_Scroller), the players' positions (Position_Manager) and the rewards (Reward_Manager).
    public class TournamentGameList : TournamentPanel
    {
        [SerializeField] private Text scoreText;
        [SerializeField] private Text positionText;
        [SerializeField] private Text rewardText;
        [SerializeField] private Button aboutButton;

        [Space]
        // status, position, reward: a toggle and its content each
        [SerializeField] private Toggle[] tabToggles;
        [SerializeField] private GameObject[] tabContentGameobjects;

        protected override void Awake()
        {
            base.Awake();
            aboutButton.onClick.AddListener(() => { TournamentManager.OpenAbout(); });

            // Any toggle change, on or off, refreshes every tab.
            foreach (Toggle toggle in tabToggles)
                toggle.onValueChanged.AddListener(isOn => { ShowTab(); });
        }

        /// <summary>
        /// The result is written and the tab shown after OpenPanel, so the content matches the
        /// toggles as they stand.
        /// </summary>
        public void Open(string name, long endDate, string score, string position, string reward)
        {
            OpenPanel(name, endDate);
            SetPlayerResult(score, position, reward);
            ShowTab();
        }

        public void SetPlayerResult(string score, string position, string reward)
        {
            scoreText.text = score;
            positionText.text = position;
            rewardText.text = reward;
        }

        private void ShowTab()
        {
            // Toggle i drives content i; extra entries in the longer array are ignored.
            for (int i = 0; i < tabContentGameobjects.Length && i < tabToggles.Length; i++)
                tabContentGameobjects[i].SetActive(tabToggles[i].isOn);
        }
    }
}
