/// <summary>
/// Values for one create-room dropdown entry.
/// </summary>
public class Data_CreateRoom_DropDownOption
{
    public int min_Bet;
    public int min_BuyIn;
    public int playerLimitChip;

    /// <summary>
    /// Constructor order is buy-in, then bet, unlike the field order.
    /// </summary>
    public Data_CreateRoom_DropDownOption(int _min_BuyIn, int _min_Bet, int _playerLimitChip)
    {
        min_BuyIn = _min_BuyIn;
        min_Bet = _min_Bet;
        playerLimitChip = _playerLimitChip;
    }
}
