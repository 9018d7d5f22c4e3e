using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    // What the tournament's panels share: the tournament's name, the time left to its end (counted down each second)
    // and a back button that closes the panel.
    public abstract class TournamentPanel : MonoBehaviour
    {
        [SerializeField] protected Text nameText;
        [SerializeField] protected Text timeLeftText;
        [SerializeField] protected Button closeButton;

        private DateTime endDate;

        protected virtual void Awake()
        {
            closeButton.onClick.AddListener(() => { gameObject.SetActive(false); });
        }

        // endDate: milliseconds since 1970, as the server gives it
        protected void OpenPanel(string name, long endDate)
        {
            this.endDate = new DateTime(1970, 1, 1).AddMilliseconds(endDate);

            gameObject.SetActive(true);
            nameText.text = name;

            StopAllCoroutines();
            StartCoroutine(TimeLeftIE());
        }

        private IEnumerator TimeLeftIE()
        {
            while (true)
            {
                TimeSpan timeLeft = endDate - DateTime.UtcNow;
                if (timeLeft < TimeSpan.Zero)
                    timeLeft = TimeSpan.Zero;

                timeLeftText.text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", timeLeft.Days, timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
                yield return new WaitForSeconds(1);
            }
        }
    }
}
