/*
 * Shows a popup whose rewarded-video button unlocks after a countdown. Init starts a
 * System.Timers.Timer whose ticks run off Unity's main thread, subtract one second and set a
 * volatile flag when time runs out. Update, on the main thread, copies the remaining time into the
 * UI and reacts to the flag. Timer state is static, so it is shared by all instances and outlives
 * this object.
 */
using DG.Tweening;
using System.Timers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Serialization;
namespace WelbeLix
{
    public class FastGamePopup : MonoBehaviour
    {
        public static FastGamePopup instance;

        [SerializeField] RectTransform panelRect;
        [SerializeField] Image fadeImage;
        [SerializeField] Text timerText;
        [SerializeField] Button videoButton;

        [SerializeField] Localization_FastGamePopupInGame fastGameEndLocalization;
        [SerializeField] Text fastGameEndText;

        static System.TimeSpan timeLeft;
        static Timer timer;
        static volatile bool timerFinished;

        public static bool videoViewed = false;

        /// <summary>
        /// Only the hours, minutes and seconds parts are shown: 90061000 ms (one day, 1 h 1 min 1
        /// s) reads "01:01:01".
        /// </summary>
        public static string TimeLeftText { get { return string.Format("{0:00}:{1:00}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds); } }

        private FastGamePopup()
        {
            instance = this;
        }

        private void Start()
        {
            videoButton.onClick.AddListener(() =>
            {
                AdsManager.ShowRewardedWithTag("fastGame");
            });
        }

        private void Update()
        {
            // UI objects are touched only here, because the timer callback does not run on the
            // main thread.
            if (timer != null)
            {
                timerText.text = string.Format("{0:00}:{1:00}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
                fastGameEndLocalization.Translate();
            }

            if (timerFinished)
            {
                timerFinished = false;
                videoButton.interactable = true;
                timerText.gameObject.SetActive(false);
            }
        }

        /// <param name="milliseconds">If it 0 button is enabled</param>
        public void Init(int milliseconds)
        {
            // Zero or negative enables the button at once and leaves any existing timer running.
            if (milliseconds <= 0)
            {
                videoButton.interactable = true;
                return;
            }

            // The old timer is disposed before a new one replaces it, so two timers never count
            // down the same static time.
            if (timer != null)
                timer.Dispose();

            timerFinished = false;
            timeLeft = System.TimeSpan.FromMilliseconds(milliseconds);
            videoButton.interactable = false;
            timerText.gameObject.SetActive(true);
            timerText.text = string.Format("{0:00}:{1:00}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
            timer = new Timer(1000);
            timer.AutoReset = true;
            timer.Elapsed += OnElapsed;
            timer.Enabled = true;
        }

        void OnElapsed(object sender, ElapsedEventArgs e)
        {
            // Ignores ticks from a timer that Init has already replaced.
            if (sender != timer)
                return;
            timeLeft = timeLeft.Subtract(System.TimeSpan.FromMilliseconds(1000));
            if (timeLeft.TotalSeconds <= 0)
            {
                timerFinished = true;
                timer.Dispose();
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
            fadeImage.DOFade(0.78f, 0.3f);
            panelRect.DOScale(1, 0.3f);
        }

        public void Hide()
        {
            fadeImage.DOKill();
            panelRect.DOKill();
            fadeImage.DOFade(0f, 0.3f);
            panelRect.DOScale(0, 0.3f).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }
}
