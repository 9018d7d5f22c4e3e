using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // The tournaments the player took part in (their list is History_Manager's); an empty-list sign when there are none.
    public class TournamentHistory : MonoBehaviour
    {
        [SerializeField] private GameObject emptyGameobject;
        [SerializeField] private Button closeButton;

        private void Awake()
        {
            closeButton.onClick.AddListener(() => { gameObject.SetActive(false); });
        }

        public void Open(int gamesCount)
        {
            gameObject.SetActive(true);
            emptyGameobject.SetActive(gamesCount == 0);
        }
    }
}
