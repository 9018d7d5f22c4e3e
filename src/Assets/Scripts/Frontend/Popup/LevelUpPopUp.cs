using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // The level-up popup: the new level and the chips it brings under a "Congratulations" ribbon.
    // Collecting them adds the chips to the upper panel, shows the new level and unlocks the games it reaches.
    public class LevelUpPopUp : MonoBehaviour
    {
        [SerializeField] private Text levelText;
        [SerializeField] private Text redChipsText;
        [SerializeField] private Text greenChipsText;
        [SerializeField] private Text goldChipsText;
        [SerializeField] private Button collectButton;
        [SerializeField] private Ribbon_Controller ribbon;

        private int redChips, greenChips, goldChips;

        private void Awake()
        {
            collectButton.onClick.AddListener(Collect);
        }

        // levels: every level reached since the last check, the highest last
        public void Show(string[] levels, int redChips, int greenChips, int goldChips)
        {
            if (levels.Length == 0)
                return;

            this.redChips = redChips;
            this.greenChips = greenChips;
            this.goldChips = goldChips;

            gameObject.SetActive(true);

            levelText.text = levels[levels.Length - 1];
            SetReward(redChipsText, redChips);
            SetReward(greenChipsText, greenChips);
            SetReward(goldChipsText, goldChips);

            ribbon.Reset();
            ribbon.PlayForward(1f);
        }

        private static void SetReward(Text text, int amount)
        {
            text.gameObject.SetActive(amount > 0);
            text.text = "+" + amount;
        }

        private void Collect()
        {
            gameObject.SetActive(false);

            MenuManager.AddChips(redChips, greenChips, goldChips, 0f, 0f, 0f);
            MenuManager.UpdateLevel();
            MenuManager.TryUnlockGames();
        }
    }
}
