// Stand-in for the game's iOS billing bridge (IOSPurchase), compiled into the game; it answers unpaid unless a test sets Paid.
using System;
using System.Collections.Generic;

public class IOSPurchase
{
	public static readonly IOSPurchase Instance = new IOSPurchase();
	public static bool isBuying;
	public static bool Paid;
	public static readonly List<string> Asked = new List<string>();

	public void Buy(StorePopUp.Purchase purchase, Action<bool> onComplete)
	{
		Asked.Add(purchase.ToString());
		onComplete(Paid);
	}

	public void BuyChip(int count, Action<bool> onComplete)
	{
		Asked.Add("chips " + count);
		onComplete(Paid);
	}
}
