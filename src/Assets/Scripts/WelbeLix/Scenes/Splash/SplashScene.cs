/*
 * Shows the splash: turns off multitouch, plays the sound and fades in only the alpha of the
 * splash and text over 1 s after a 0.1 s delay. The background fades from 3.2 s to 4.2 s, then the
 * scene changes.
 */
using WelbeLix;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace WelbeLix
{
    public class SplashScene : MonoBehaviour
    {
        [SerializeField]
        private Image splashImage;

        [SerializeField]
        private Image textImage;

        [SerializeField]
        private Image backgroundImage;

        [SerializeField]
        private AudioSource soundSource;

        private void Start()
        {
            Input.multiTouchEnabled = false;
            soundSource.Play();
            DOTween.To(() => splashImage.color, x => splashImage.color = x, new Color(1f, 1f, 1f, 1f), 1f).SetOptions(true).SetDelay(.1f).SetEase(Ease.InExpo);
            DOTween.To(() => textImage.color, x => textImage.color = x, new Color(1f, 1f, 1f, 1f), 1f).SetOptions(true).SetDelay(.1f).SetEase(Ease.InExpo);
            DOTween.To(() => backgroundImage.color, x => backgroundImage.color = x, new Color(1f, 1f, 1f, 1f), 1f).SetOptions(true).SetDelay(3.2f).SetEase(Ease.Linear).OnComplete(AnimationComplete);
        }

        private void AnimationComplete()
        {
            // A saved language goes straight to "MainMenuLoading"; otherwise the "Language" scene
            // opens first.
            SceneManager.LoadScene(Settings.HasLanguage() ? "MainMenuLoading" : "Language");
        }
    }
}
