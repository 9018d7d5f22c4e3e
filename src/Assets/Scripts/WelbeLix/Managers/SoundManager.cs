/*
 * Plays named sound effects through one AudioSource and a looping sound through another, muting
 * both together as the settings say. One instance survives scene loads, and later copies destroy
 * themselves in Awake before subscribing. PlayLoop starts a loop at normal pitch and
 * PitchLoopSound winds it down; both kill the tween with id "loopPitch" first, so only one pitch
 * tween ever runs.
 */
using DG.Tweening;
using UnityEngine;

namespace WelbeLix
{
    // The game's sound effects, found by their clip's name ("Play Card", "Deal Cards", "Wheel Rotate" ...),
    // muted while the settings say so.
    public class SoundManager : MonoBehaviour
    {
        #region Fields

        public static SoundManager instance;

        [SerializeField]
        private AudioSource sfxSource;

        [SerializeField]
        private AudioSource loopSource;

        [SerializeField]
        private AudioClip[] clips;

        // How far the wheel's rotation sound falls as the wheel slows down
        [SerializeField]
        private float lowestPitch = 0.4f;

        #endregion

        #region Unity

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                // The duplicate returns before subscribing, so only the kept instance is
                // subscribed to onSoundChange, and that is the one OnDestroy unsubscribes.
                DestroyImmediate(gameObject);
                return;
            }

            Mute(Settings.isSoundMuted);
            Settings.onSoundChange += Mute;
        }

        private void OnDestroy()
        {
            if (instance == this)
                Settings.onSoundChange -= Mute;
        }

        #endregion

        #region Play

        public void PlaySingle(string clipName)
        {
            AudioClip clip = GetClip(clipName);
            if (clip != null)
                sfxSource.PlayOneShot(clip);
        }

        public void PlayLoop(string clipName)
        {
            AudioClip clip = GetClip(clipName);
            if (clip == null)
                return;

            // Kills a wind-down left over from PitchLoopSound without completing it, so its
            // OnComplete cannot stop the new loop.
            DOTween.Kill("loopPitch", false);
            loopSource.pitch = 1f;
            loopSource.clip = clip;
            loopSource.loop = true;
            loopSource.Play();
        }

        // Slows the looping sound down over the given seconds, then stops it
        public void PitchLoopSound(float time)
        {
            DOTween.Kill("loopPitch", false);
            // Eases from the current pitch to lowestPitch. For example, with time 2 and
            // lowestPitch 0.4 the pitch falls from 1 to 0.4 over two seconds; then the loop stops
            // and pitch goes back to 1.
            DOTween.To(() => loopSource.pitch, x => loopSource.pitch = x, lowestPitch, time)
                .SetEase(Ease.OutQuad)
                .SetId("loopPitch")
                .OnComplete(() =>
                {
                    loopSource.Stop();
                    loopSource.pitch = 1f;
                });
        }

        public void ToggleSfx(bool mute)
        {
            Mute(mute);
            // Mutes at once and also stores the choice in Settings.
            Settings.SetSoundMute(mute);
        }

        #endregion

        #region Private

        private void Mute(bool mute)
        {
            sfxSource.mute = mute;
            loopSource.mute = mute;
        }

        private AudioClip GetClip(string clipName)
        {
            // A linear search that skips null entries; the first clip with the name wins. An
            // unknown name gives null, so the play methods do nothing.
            for (int i = 0; i < clips.Length; i++)
            {
                if (clips[i] != null && clips[i].name == clipName)
                    return clips[i];
            }
            return null;
        }

        #endregion
    }
}
