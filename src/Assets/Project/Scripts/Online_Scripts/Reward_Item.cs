/*
 * Renders one reward-table row, filling its text, colour and sprite from Reward_Manager using this
 * item's index after the base reload has run.
 */
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class Reward_Item : InfinityBaseItem
{
    [SerializeField] private Text reward;
    [SerializeField] private Text position;
    [SerializeField] private Image place_image;
    public override void Reload(InfinityScrollView _infinity, int _index)
    {
        base.Reload(_infinity, _index);
        // *** SET DATA
        reward.text = Reward_Manager.instance.Get_Reward(Index);
        position.text = Reward_Manager.instance.Get_Position(Index);
        position.color = Reward_Manager.instance.Get_Place_Color(Index);
        place_image.sprite = Reward_Manager.instance.Get_Place_Image(Index);
    }
}
