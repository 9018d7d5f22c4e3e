/*
 * Once a minute while enabled, plays a one-second DOTween pulse. For 0.25 s the chip grows to
 * endSize and the shine tints to endColor, then from 0.25 s to 0.75 s it spins a full turn. In the
 * last 0.25 s it shrinks to startSize and the shine fades to clear.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RedChipBounce : MonoBehaviour {

    [SerializeField] private RawImage shineImageRaw;
    [SerializeField] private RectTransform redChipRect;

    Color endColor = new Color(1, 1, 0, 0.3f);
    float startSize = 0.4898611f;
    float endSize = 0.65f;

    private void Animate()
    {
        redChipRect.DOScale(endSize, 0.25f);
        shineImageRaw.DOColor(endColor, 0.25f);

        redChipRect.DORotate(new Vector3(0,0,-360), 0.5f, RotateMode.FastBeyond360).SetDelay(0.25f);

        redChipRect.DOScale(startSize, 0.25f).SetDelay(0.75f);
        shineImageRaw.DOColor(Color.clear, 0.25f).SetDelay(0.75f);
    }

    private IEnumerator StartIE()
    {
        while (true)
        {
            yield return new WaitForSeconds(60);
            Animate();
        }
    }

    private void OnEnable()
    {
        StartCoroutine(StartIE());
    }

}
