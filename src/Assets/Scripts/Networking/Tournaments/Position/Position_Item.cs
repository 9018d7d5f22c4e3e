/*
 * One row of an infinite-scroll ranking list. On each reload it fills name, points, position text
 * and colour, games played out of the maximum, and the place icon for its Index from
 * Position_Manager.instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Position_Item : OneP.InfinityScrollView.InfinityBaseItem
{
    [SerializeField]
    private Text
        name,
        reward,
        reward_text,
        game,
        position;
    [SerializeField]
    private Image
        place_image;
    public Position_Item()
    {
    }

    public override void Reload(OneP.InfinityScrollView.InfinityScrollView _infinity, int _index)
    {
        base.Reload(_infinity, _index);

        name.text = Position_Manager.instance.Get_Name(Index);
        reward.text = Position_Manager.instance.Get_Points(Index);
        position.text = Position_Manager.instance.Get_Position(Index);
        position.color = Position_Manager.instance.Get_Place_Color(Index);
        game.text = Position_Manager.instance.Get_Game(Index) + "/" + Position_Manager.instance.Get_Max_Game();

        int place = 0;

        place_image.sprite = Position_Manager.instance.Get_Place_Image(Index, ref place);
        place_image.color = Color.white;
        // Get_Place_Image reports the place through the ref argument. A value of -1 hides the icon
        // by making it transparent instead of white.
        if (place == -1)
        {
            place_image.color = Color.clear;
        }
    }
}
