/*
 * Maps a 1-based gift number to a gift sprite in the same way as Emojies.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gifts : MonoBehaviour
{
    private static Gifts instance;

    [SerializeField]
    private Sprite[] giftSprites;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Получить спрайт для определенного подарка
    /// </summary>
    /// <param name="index">Номер  подарка</param>
    public static Sprite GetGift(int index)
    {
        index -= 1;

        // An empty slot is treated like a number past the array: both return the first sprite.
        if (index < instance.giftSprites.Length && instance.giftSprites[index] != null)
            return instance.giftSprites[index];
        else
            return instance.giftSprites[0];
    }
}
