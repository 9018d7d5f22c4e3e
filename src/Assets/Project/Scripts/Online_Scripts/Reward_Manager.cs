/*
 * Collapses a list of per-position rewards into one scroller row for each run of equal adjacent
 * rewards. Each row shows a position label such as "1-2" or "3" and the shared reward. The row
 * index then selects a place sprite and a colour, with a dedicated look for the first three rows
 * and a shared one for the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using OneP.InfinityScrollView;

public class Reward_Manager : MonoBehaviour
{
    /// <summary>
    /// Assigned in the constructor so that Reward_Item rows can call back into this manager.
    /// </summary>
    public static Reward_Manager instance;
    [SerializeField] private InfinityScrollView inf_scroller;
    [SerializeField] private Sprite[] places_sprites;
    private List<string> rewards;
    private List<string> reward_indexes;
    private List<string> reward_combined;
    public Color[] colors;
     Reward_Manager()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void InitScroller(string[] _rewards)
    {
        int count = _rewards.Length;
        rewards = new List<string>();
        for(int i=0; i<count; i++)
        {
            rewards.Add(_rewards[i]);
        }
        reward_combined = new List<string>();
        reward_indexes = new List<string>();
        string past = "none";
        int same=0;
        // Same grouping as Position_Manager. For example, ["500","200","200"] becomes the labels
        // "1" and "2-3" with the rewards "500" and "200".
        for(int i=0; i<count; i++)
        {
            if(i!=count-1 && rewards[i+1] == rewards[i])
            {
                same++;
                continue;
            }
            string seperator =string.Empty;
            if(same>0)
            {
                seperator = "-" + (i+1).ToString();
            }
            reward_indexes.Add((i+1-same).ToString()+seperator);
            reward_combined.Add(rewards[i]);
            same=0;
            past = rewards[i];
        }
        // An empty reward list skips Setup entirely, so the scroller is never configured with zero
        // rows.
        if(reward_indexes.Count != 0)
            inf_scroller.Setup(reward_indexes.Count);
    }
    public string Get_Reward(int index)
    {
        return reward_combined[index];
    }

    public string Get_Position(int index)
    {
        return reward_indexes[index];
    }
    
    /// <summary>
    /// Here index is the row, meaning the group, not a player position. Rows 0–2 get their own
    /// sprites and every later row shares places_sprites[3].
    /// </summary>
    public Sprite Get_Place_Image(int index)
    {
        switch (index)
        {
            case 0:
            return places_sprites[0];
            case 1:
            return places_sprites[1];
            case 2:
            return places_sprites[2];
            default:
            return places_sprites[3];
        }
    }
    public Color Get_Place_Color(int index)
    {
        switch (index)
        {
            case 0:
            return colors[0];
            case 1:
            return colors[1];
            case 2:
            return colors[2];
            default:
            return colors[3];
        }
    }
}
