/*
 * Builds a leaderboard that an InfinityScrollView renders row by row. InitScroller copies player
 * names, points and game counts, and groups runs of equal adjacent rewards into position ranges
 * such as "1-2". Separate then expands each range into a list of 1-based positions. Row views call
 * the getters by row index, and they look up which reward group a position belongs to in order to
 * choose a place sprite and colour. InitScroller must run before any getter, because the lists are
 * only created there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;
using System;

public class Position_Manager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, set in the constructor so that row items can reach this manager.
    /// </summary>
    public static Position_Manager instance;
    [SerializeField] private InfinityScrollView inf_scroller;
    [SerializeField] private ScrollRect scroll_rect;
    [SerializeField] private Button scroll_up_btn;
    [SerializeField] private Sprite[] places_sprites;
    private List<string> names;
    private List<string> points;
    private List<int> games;
    private List<string> rewards;
    private List<string> reward_indexes;
    private List<string> reward_combined;
    /// <summary>
    /// One list per reward group, holding every 1-based position that shares that group's reward.
    /// </summary>
    private List<List<int>> separate_indexes;
    private int max;
    public Color[] colors;
    Position_Manager()
    {
        instance = this;
    }
    void Start()
    {
        scroll_up_btn.onClick.AddListener(()=>
            {
                Scroll_Up();
            });
    }
    public void InitScroller(string[] _names, string[] _points, int[] _games, string[] _rewards, int max_game)
    {
        int count = _names.Length;
        names = new List<string>();
        points = new List<string>();
        games = new List<int>();
        rewards = new List<string>();
        max = max_game;
        // Loops over _names.Length, so _points and _games need at least that many entries.
        for(int i=0; i<count; i++)
        {
            names.Add(_names[i]);
            points.Add(_points[i]);
            games.Add(_games[i]);
        }
        for(int i=0; i<_rewards.Length; i++)
        {
            rewards.Add(_rewards[i]);
        }
        reward_combined = new List<string>();
        reward_indexes = new List<string>();
        string past = "none";
        int same=0;
        // Merges consecutive equal rewards. With rewards ["100","100","50"], i=0 matches the next
        // entry, so same=1 and it continues. At i=1 the group closes as "1-2" with reward "100".
        // At i=2 the last entry closes as "3".
        for(int i=0; i<_rewards.Length; i++)
        {
            // The last entry always closes a group, since there is no next element to compare.
            if(i!=_rewards.Length-1 && rewards[i+1] == rewards[i])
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
        // Must run after reward_indexes is built and before Setup, because rows may query place
        // data as soon as they load.
        Separate();
        inf_scroller.Setup(count);
    }

    /// <summary>
    /// Turns "1-2" into [1,2] and "3" into [3]. For the example above, the result is [[1,2],[3]].
    /// </summary>
    private void Separate()
    {
        separate_indexes = new List<List<int>>();
        for(int i=0; i<reward_indexes.Count; i++)
        {
            separate_indexes.Add(new List<int>());
            string[] splitter = reward_indexes[i].Split(new char[] { '-' });
            if(splitter.Length == 1)
            {
                separate_indexes[i].Add(Convert.ToInt32(splitter[0]));
            }
            else
            {
                // The upper bound is inclusive, so "4-6" yields 4, 5 and 6.
                for(int j=Convert.ToInt32(splitter[0]); j<Convert.ToInt32(splitter[1])+1; j++)
                {
                    separate_indexes[i].Add(j);
                }
            }
        }
    }

    public void Scroll_Up()
    {
        scroll_rect.verticalNormalizedPosition = 1f;
    }

    public string Get_Name(int index)
    {
        return names[index];
    }

    public string Get_Points(int index)
    {
        return points[index];
    }

    public string Get_Position(int index)
    {
        return (index + 1).ToString();
    }

    public int Get_Game(int index)
    {
        return games[index];
    }
    public int Get_Max_Game()
    {
        return max;
    }
    /// <summary>
    /// Converts the 0-based row to a position and finds its reward group. It writes that group
    /// index to ind, or -1 when the position has no reward. It returns null when there is no
    /// reward, the first three sprites for groups 0–2, and sprite 3 for every later group.
    /// </summary>
    public Sprite Get_Place_Image(int index, ref int ind)
    {
        int need = -1;
        for(int i=0; i<separate_indexes.Count; i++)
        {
            for(int j=0; j<separate_indexes[i].Count; j++)
            {
                if(separate_indexes[i][j] == index+1)
                {
                    need = i;
                    break;
                }
            }
        }
        ind = need;
        switch (need)
        {
            case -1:
            return null;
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

    /// <summary>
    /// Uses the same group lookup as Get_Place_Image. Groups 0–2 get colours 0–2, later groups get
    /// colours[3], and unrewarded positions get colours[4], so the array needs five entries.
    /// </summary>
    public Color Get_Place_Color(int index)
    {
        int need = -1;
        for(int i=0; i<separate_indexes.Count; i++)
        {
            for(int j=0; j<separate_indexes[i].Count; j++)
            {
                if(separate_indexes[i][j] == index+1)
                {
                    need = i;
                    break;
                }
            }
        }
        switch (need)
        {
            case -1:
            return colors[4];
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
