/*
 * Hands out bot avatar sprites with matching display names, drawing a random index not yet taken
 * in the current session and storing it per seat in PlayerPrefs under "avatar" plus the seat
 * number. ResetAvatars must run before GetAvatar so the taken list exists. RescueOldAvatars writes
 * the marker 5000 for seats 0 to 3, so a later fromLastSession request for those seats draws a
 * fresh avatar instead of restoring one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

public class BotAvatars : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; every static wrapper forwards to this single scene instance.
    /// </summary>
    static BotAvatars instance;
    [SerializeField] Sprite[] avatarSprites;
    string[] names = { "Mr. Karajan", "Mr. Freud", "Mr. Amore", "Mr. Walker", "Mr. Humble", "Mr. Axe", "Mr. Picasson", "Mrs. Kristie", "Mrs. Amelie", "Mrs. Kyoto", "Mrs. Jolie", "Mrs. Lucky", "Mrs. Piaf", "Mrs. Monroe" };

    /// <summary>
    /// Indices handed out since the last reset; one index selects both the sprite and the name.
    /// </summary>
    List<int> busyAvatars;

    void Awake()
    {
        instance = this;
    }

    public static void ResetAvatars()
    {
        instance.reset();
    }
    public static void RescueOldAvatars()
    {
        instance.rescue();
    }
    public static Sprite GetAvatar(ref string name, int userPosition , bool fromLastSession = false)
    {
        return instance.getAvatar(ref name,userPosition , fromLastSession);
    }

    void reset()
    {
        busyAvatars = new List<int>();
    }
    void rescue()
    {
        for (int i = 0; i < 4; i++)
        {
            PlayerPrefs.SetInt("avatar" + i, 5000);
        }
    }

    Sprite getAvatar(ref string name,int userPosition, bool fromLastSession)
    {
        // With fromLastSession and a stored index other than 5000, that avatar is restored and
        // marked taken; otherwise a free index is drawn at random, as in the fresh path.
        if(!fromLastSession)
        {
            int index;

            // Redraws until the index is not taken; with 3 of 5 taken, each draw succeeds with
            // chance 2/5.
            do
            {
                index = Random.Range(0, avatarSprites.Length);
            }
            while (busyAvatars.Contains(index));

            busyAvatars.Add(index);

            PlayerPrefs.SetInt("avatar" + userPosition, index);

            name = names[index];

            return avatarSprites[index];
        }
        else
        {
            int index = PlayerPrefs.GetInt("avatar" + userPosition);
            if (index != 5000)
            {
                name = names[index];
                busyAvatars.Add(index);

                PlayerPrefs.SetInt("avatar" + userPosition, index);

                return avatarSprites[index];
            }
            else
            {
                do
                {
                    index = Random.Range(0, avatarSprites.Length);
                }
                while (busyAvatars.Contains(index));

                busyAvatars.Add(index);

                PlayerPrefs.SetInt("avatar" + userPosition, index);

                name = names[index];


                return avatarSprites[index];
            }
        }
    }
}
