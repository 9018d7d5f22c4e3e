using DG.Tweening;
using UnityEngine;

namespace WelbeLix
{
    // A ribbon (a flag, a banner) that unrolls sideways: forward opens it to its full width, backward rolls it up.
    // The argument is the playing speed: 1 plays it in its normal time, 2 twice as fast.
    public class Ribbon_Controller : MonoBehaviour
    {
        [SerializeField] private float openScaleX = 1f;
        [SerializeField] private float duration = 0.5f;

        public void PlayForward(float speed)
        {
            Play(openScaleX, speed, Ease.OutBack);
        }

        public void PlayBackward(float speed)
        {
            Play(0f, speed, Ease.InBack);
        }

        public void Reset()
        {
            transform.DOKill();
            transform.localScale = new Vector3(0f, transform.localScale.y, transform.localScale.z);
        }

        private void Play(float scaleX, float speed, Ease ease)
        {
            transform.DOKill();
            transform.DOScale(new Vector3(scaleX, transform.localScale.y, transform.localScale.z), duration / speed).SetEase(ease);
        }
    }
}
