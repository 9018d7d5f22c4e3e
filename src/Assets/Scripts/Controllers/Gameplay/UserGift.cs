/*
 * Shows a player's gifts in one Image: SetGifts loads a list, ReceiveGift appends a gift and flies
 * it in from a given position, and with two or more gifts a DOTween chain keeps fading out,
 * swapping to a different random gift and fading back in. Every entry point calls DOKill first, so
 * an older fade or blink callback cannot fire later and overwrite the new state.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UserGift : MonoBehaviour
{
    [SerializeField]
    private Image giftImage;
    /// <summary>
    /// Holds a gift id, while giftNow below holds an index into giftList.
    /// </summary>
    private int receivingGiftId = 0;
    private int giftNow = 0;

    private List<int> giftList = new List<int>();
    private Vector3 fromPosition;
    private bool isBlinking = false;
    public void SetGifts(int[] gifts)
    {
        giftImage.DOKill();
        giftImage.color = new Color(1f, 1f, 1f, 0f);
        giftList = new List<int>(gifts);
        // An empty list leaves the image transparent, one gift is shown without blinking, and two
        // or more start the blink cycle once the 1 s fade-in ends.
        switch (giftList.Count)
        {
            case 0:
                break;
            case 1:
                giftNow = 0;
                giftImage.sprite = Gifts.GetGift(giftList[giftNow]);
                giftImage.DOFade(1f, 1f);
                break;
            default:
                giftNow = GetRandomGift();
                giftImage.sprite = Gifts.GetGift(giftList[giftNow]);
                giftImage.DOFade(1f, 1f).OnComplete(() => StartBlinking());
                break;
        }
    }
    public void RemoveGifts()
    {
        SetGifts(new int[0]);
        giftImage.DOKill();
        giftImage.DOFade(0f, 0f);
    }
    public void ReceiveGift(int giftId, Vector3 from)
    {
        isBlinking = false;
        receivingGiftId = giftId;
        giftList.Add(receivingGiftId);
        // Pointing giftNow at the new entry makes the first blink swap pick a different gift than
        // the one just received.
        giftNow = giftList.Count - 1;
        fromPosition = from;
        giftImage.transform.DOKill();
        giftImage.DOKill();
        giftImage.DOFade(0f, 0.5f).OnComplete(() => StartReceiving());
    }
    private void StartReceiving()
    {
        giftImage.sprite = Gifts.GetGift(receivingGiftId);
        giftImage.color = Color.white;
        giftImage.transform.position = fromPosition;

        giftImage.GetComponent<RectTransform>().DOAnchorPos3D(Vector3.zero, 3f, false).SetEase(Ease.OutExpo).OnComplete(() => StartBlinking());
    }
    private void StartBlinking()
    {
        if (giftList.Count > 1)
        {
            isBlinking = true;
            FadeStart();
        }
    }
    private void FadeStart()
    {
        giftImage.DOKill();
        // One blink cycle: 2 s hold, 1 s fade out, sprite swap in FadeEnd, 0.25 s pause, 1 s fade
        // in, then back here, until a DOKill stops the chain.
        giftImage.DOFade(0f, 1f).SetDelay(2f).OnComplete(() => FadeEnd());
    }
    private void FadeEnd()
    {
        giftNow = GetRandomGift();
        giftImage.sprite = Gifts.GetGift(giftList[giftNow]);
        giftImage.DOKill();
        giftImage.DOFade(1f, 1f).SetDelay(0.25f).OnComplete(() => FadeStart());
    }
    private int GetRandomGift()
    {
        int rand = 0;
        if (giftList.Count > 1)
        {
            // Rerolls until the index differs from giftNow, so 3 gifts with giftNow 1 yield 0 or
            // 2. With one gift or none it returns 0.
            do
            {
                rand = Random.Range(0, giftList.Count);
            }
            while (giftNow == rand);
        }
        return rand;
    }
}
