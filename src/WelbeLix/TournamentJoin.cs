using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // The offer to join a tournament the player has not joined: its short description, "more" for its rules, and "join".
    public class TournamentJoin : TournamentPanel
    {
        [SerializeField] private Text descriptionText;
        [SerializeField] private Button moreButton;
        [SerializeField] private Button joinButton;

        protected override void Awake()
        {
            base.Awake();
            moreButton.onClick.AddListener(() => { TournamentManager.OpenAbout(true); });
            joinButton.onClick.AddListener(Join);
        }

        public void Open(long endDate, string description, string name)
        {
            OpenPanel(name, endDate);
            descriptionText.text = description;
        }

        private void Join()
        {
            PopUps.SetWaitingScreen(true);
            TournamentManager.JoinTournament();
        }
    }
}
