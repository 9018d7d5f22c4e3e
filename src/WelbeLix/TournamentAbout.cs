using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // A tournament's rules and rewards. Opened from the join offer it keeps a "join" button; from the game list it has none.
    public class TournamentAbout : TournamentPanel
    {
        [SerializeField] private Text infoText;
        [SerializeField] private Text rewardInfoText;
        [SerializeField] private Button joinButton;

        protected override void Awake()
        {
            base.Awake();
            joinButton.onClick.AddListener(Join);
        }

        public void Open(bool fromJoin, string name, long endDate, string info, string rewardInfo)
        {
            OpenPanel(name, endDate);
            infoText.text = info;
            rewardInfoText.text = rewardInfo;
            joinButton.gameObject.SetActive(fromJoin);
        }

        private void Join()
        {
            PopUps.SetWaitingScreen(true);
            TournamentManager.JoinTournament();
        }
    }
}
