namespace WelbeLix
{
    // What a sector of the wheel gives, as the server names it in the wheel's data ("kind")
    public enum RewardType
    {
        red,
        green,
        discount
    }
}
