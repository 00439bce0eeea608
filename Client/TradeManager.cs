/// <summary>
/// Whether an item may leave the player's hands.
/// </summary>
public class TradeManager
{
	/// <summary>
	/// Nonzero when an item with the table's trade flag (0: not tradable) may be attached to mail:
	/// cash items never, others when the table allows trading.
	/// </summary>
	public static int IsPossibleMail(bool bCashItem, int iTradeAble, int iOpt)
	{
		if (bCashItem)
			return 0;
		return iTradeAble != 0 ? 1 : 0;
	}
}
