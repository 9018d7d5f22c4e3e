/*
 * Feeds a tournament history list to an infinity scroll view. InitScroller copies four
 * index-aligned arrays into lists and gives the scroller the row count. Each History_Item, when
 * reloaded for an index, pulls its texts from the manager through the static instance. Places 1 to
 * 3 get their own sprite and color, and every other place shares a fourth.
 */
using OneP.InfinityScrollView;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeLix
{
    public class History_Item : InfinityBaseItem
    {
        [SerializeField]
        private Text name;
        [SerializeField]
        private Text date;
        [SerializeField]
        private Text reward;
        [SerializeField]
        private Text position;
        [SerializeField]
        private Text place;
        [SerializeField]
        private Image place_image;

        /// <summary>
        /// Every field is read by Index through History_Manager.instance, so the manager must exist
        /// and InitScroller must have run before rows reload.
        /// </summary>
        public override void Reload(InfinityScrollView _infinity, int _index)
        {
            base.Reload(_infinity, _index);

            var position_number = History_Manager.instance.Get_Position(Index);

            name.text = History_Manager.instance.Get_Name(Index);
            date.text = History_Manager.instance.Get_Date(Index);
            reward.text = History_Manager.instance.Get_Reward(Index);
            position.text = History_Manager.instance.Get_Position(Index).ToString();
            // The position text and the place label share the color chosen for the numeric place,
            // and the sprite follows the same rule.
            position.color = History_Manager.instance.Get_Place_Color(position_number);
            place.text = LanguageManager.Tournament_Place();
            place.color = History_Manager.instance.Get_Place_Color(position_number);

            place_image.sprite = History_Manager.instance.Get_Place_Image(position_number);
        }
    }
}

public class History_Manager : MonoBehaviour
{
    /// <summary>
    /// Assigned when the manager is constructed; History_Item reaches the data only through this.
    /// </summary>
    public static History_Manager instance;

    [SerializeField]
    private OneP.InfinityScrollView.InfinityScrollView inf_scroller;
    [SerializeField]
    private Sprite[] places_sprites;
    [SerializeField]
    private Color[] colors;

    private List<string> names;
    private List<string> dates;
    private List<string> rewards;
    private List<int> places;

    private History_Manager()
    {
        instance = this;
    }

    void Update()
    {
    }

    // Use this for initialization
    private void Start()
    {
        // Fills 23 rows; the four arrays line up by index, so row 0 is tour1, first place, reward
        // 1000.
        InitScroller(new string[] { "tour1", "tour2", "tour3", "tour2", "tour3", "tour2", "tour3", "tour2", "tour3", "tour2", "tour3", "tour2", "tour3", "tour2", "tour3", "tour2", "tour3", "tour2", "tour3", "tour2", "tour3", "tour2", "tour3" }, 
            new string[] { "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10", "10/10/10" }, 
            new string[] { "1000", "500", "200", "500", "200", "500", "200", "500", "200", "500", "200", "500", "200", "500", "200", "500", "200", "500", "200", "500", "200", "500", "200" }, 
            new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 1, 2, 3, 4, 5, 6, 7, 8, 10, 1, 2, 3, 4 });
    }

    public void InitScroller(string[] _names, string[] _dates, string[] _rewards, int[] _places)
    {
        // The name array sets the row count. The other three arrays must be at least as long, or
        // the copy throws, and any extra entries in them are ignored.
        int count = _names.Length;

        // New lists replace earlier data, so a second call rebuilds the history rather than
        // appending to it.
        names = new List<string>();
        dates = new List<string>();
        rewards = new List<string>();
        places = new List<int>();

        for (int i = 0; i < count; i++)
        {
            names.Add(_names[i]);
            dates.Add(_dates[i]);
            rewards.Add(_rewards[i]);
            places.Add(_places[i]);
        }

        inf_scroller.Setup(count);
    }

    public string Get_Name (int index)
    {
        return names[index];
    }

    public string Get_Date(int index)
    {
        return dates[index];
    }

    public string Get_Reward(int index)
    {
        return rewards[index];
    }

    public int Get_Position(int index)
    {
        return places[index];
    }

    public Sprite Get_Place_Image (int place)
    {
        // Places 1, 2 and 3 map to the first three sprites. Any other value, such as 0 or 7, gets
        // places_sprites[3], so the array needs four entries.
        switch (place)
        {
            case 1:
                return places_sprites[0];
            case 2:
                return places_sprites[1];
            case 3:
                return places_sprites[2];
            default:
                return places_sprites[3];
        }
    }

    public Color Get_Place_Color(int place)
    {
        switch (place)
        {
            case 1:
                return colors[0];
            case 2:
                return colors[1];
            case 3:
                return colors[2];
            default:
                return colors[3];
        }
    }
}
