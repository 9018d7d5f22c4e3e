using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // Opens a chest popup for chips that arrive from outside a game (a notification, a VIP pack):
    // a copy of the popup template per reward; collecting it flies the chips to the upper panel's counters.
    public class MenuAddResourcesManager : MonoBehaviour
    {
        [SerializeField] private MenuAddResourcesPopup popupTemplate;

        [Space]
        [SerializeField] private RectTransform redCollectPointRect;
        [SerializeField] private RectTransform greenCollectPointRect;
        [SerializeField] private RectTransform yellowCollectPointRect;

        [Space]
        [SerializeField] private Text redChipsText;
        [SerializeField] private Text greenChipsText;
        [SerializeField] private Text yellowChipsText;

        public void AddPopup(int red, int green = 0, int yellow = 0)
        {
            MenuAddResourcesPopup popup = Instantiate(popupTemplate, transform);
            popup.gameObject.SetActive(true);

            popup.SetReward(red, green, yellow, redCollectPointRect, greenCollectPointRect, yellowCollectPointRect,
                redChipsText, greenChipsText, yellowChipsText);
            popup.Show();
        }
    }
}
