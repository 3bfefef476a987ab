/// <summary>
/// Codes sent as "item_category" and "item_id" when an item is used or found in a stage; they are
/// the server's codes of BuyDiamondWindow.Category and BuyDiamondWindow.ItemId.
/// </summary>
public class UserItems
{
	public enum ItemType : int
	{
		CoinPure = 1,
		ContinueTicket = 3,
		Hammer = 11,
		Rainbow = 12,
	}

	public enum CoinUsage : int
	{
		Buy = 0,
		Use = 1,
		Get = 2,
	}
}
