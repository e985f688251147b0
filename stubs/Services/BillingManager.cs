// Stand-in for the store: it knows the products' prices and answers every purchase unpaid, unless
// a test's own call sets paysForTests.
using System;
using System.Collections.Generic;

public class BillingManager
{
	private static BillingManager instance;
	private Dictionary<string, string> prices = new Dictionary<string, string>
	{
		{ "coins_pack_1", "$0.99" }, { "coins_pack_2", "$1.99" }, { "coins_pack_3", "$4.99" }, { "coins_pack_4", "$9.99" },
	};
	public bool paysForTests;

	public static BillingManager GetInstance()
	{
		return instance ??= new BillingManager();
	}

	public string GetProductPrice(string id)
	{
		return prices[id];
	}

	public void BuyItem(string id, Action success)
	{
		Console.WriteLine("store: buy " + id + (paysForTests ? ": paid" : ": unpaid"));
		if(paysForTests)
			success();
	}
}
