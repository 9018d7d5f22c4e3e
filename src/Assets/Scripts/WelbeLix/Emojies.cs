/*
 * Maps a 1-based emoji number to a sprite from the inspector array, falling back to the first
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Emojies : MonoBehaviour
{
    private static Emojies instance;

    [SerializeField]
    private Sprite[] emojiSprites;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Получить спрайт для определенной эмоции
    /// </summary>
    /// <param name="index">Номер эмоции</param>
    public static Sprite GetEmoji(int index)
    {
        // Numbers start at 1, so index 3 returns element 2. A number past the array, such as 10
        // with 5 sprites, returns element 0.
        index -= 1;

        if (index < instance.emojiSprites.Length)
            return instance.emojiSprites[index];
        else
            return instance.emojiSprites[0];
    }
}
