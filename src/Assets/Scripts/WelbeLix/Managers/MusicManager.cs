/*
 * Plays one music clip from a singleton that survives scene loads and fades it in. Mute changes go
 * through Settings, so they are saved and announced. Awake applies whatever mute state Settings
 * holds at that moment.
 */
using DG.Tweening;
using UnityEngine;

namespace WelbeLix
{
    public class MusicManager : MonoBehaviour
    {
        public static MusicManager instance;

        [SerializeField]
        private AudioSource musicSource;

        [SerializeField]
        private AudioClip musicClip;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
                return;
            }

            ToggleMusic(Settings.isMusicMuted);
        }

        public void PlayMusic()
        {
            if (musicSource.isPlaying)
                return;

            musicSource.volume = 0f;
            // Killing the earlier fade first stops two tweens from driving the volume at once. The
            // new fade raises it from 0 to 0.75 over 5 seconds.
            DOTween.Kill("volumeUp", false);
            DOTween.To(() => musicSource.volume, x => musicSource.volume = x, 0.75f, 5f)
                .SetId("volumeUp");
            musicSource.clip = musicClip;
            musicSource.Play();
        }

        public void ToggleMusic(bool mute)
        {
            musicSource.mute = mute;
            Settings.SetMusicMute(mute);
        }
    }
}
