/*
 * Shows store prices for four coin packs, shrinks any price label that would overflow, and wires
 * each button to a purchase whose success callback credits a fixed coin amount and refreshes the
 * shop's coin panel. Taps are forwarded to ShopState, and the back button slides the container off
 * screen before popping this state while the main menu and shop scroll back.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CoinsShopState : DNGameState
{
	public GameObject allContainer;
	public Text price1, price2, price3, price4;
	public DNGuiObject buttonCoins1;
	public DNGuiObject buttonCoins2;
	public DNGuiObject buttonCoins3;
	public DNGuiObject buttonCoins4;
	public DNGuiObject buttonBack;

	public override void Init ()
	{
		base.Init ();
		price1.text = BillingManager.GetInstance().GetProductPrice("coins_pack_1");
		price2.text = BillingManager.GetInstance().GetProductPrice("coins_pack_2");
		price3.text = BillingManager.GetInstance().GetProductPrice("coins_pack_3");
		price4.text = BillingManager.GetInstance().GetProductPrice("coins_pack_4");
		FitText(price1);
		FitText(price2);
		FitText(price3);
		FitText(price4);
		buttonBack.SetHandler(GoMainMenu);
		// Coins are credited only inside the BuyItem success callback, and each callback's amount
		// is paired with the product ID passed beside it.
		buttonCoins1.SetHandler(() => {
			BillingManager.GetInstance().BuyItem("coins_pack_1", () => {
				OnBuyPack(1000);});
		});
		buttonCoins2.SetHandler(() => {
			BillingManager.GetInstance().BuyItem("coins_pack_2", () => {
				OnBuyPack(2400);});
		});
		buttonCoins3.SetHandler(() => {
			BillingManager.GetInstance().BuyItem("coins_pack_3", () => {
				OnBuyPack(6750);});
		});
		buttonCoins4.SetHandler(() => {
			BillingManager.GetInstance().BuyItem("coins_pack_4", () => {
				OnBuyPack(15000);});
		});
	}

	/// <summary>
	/// Scales a label uniformly so its preferred width fits 230 units; a width of 460 gives a
	/// factor of 0.5. Labels 230 or narrower keep their current scale.
	/// </summary>
	private void FitText(Text text)
	{
		if(text.preferredWidth > 230) {
			float coof = 230f / text.preferredWidth;
			text.transform.localScale = new Vector3(coof, coof);
		}
	}

	void OnBuyPack(int value)
	{
		DNSoundManager.GetInstance().PlaySound("buy", 1);
		GameData.GetInstance().AddCoins(value);
		ShopState.GetInstance().coinsPanel.SetValue(GameData.GetInstance().GetCoins());
	}

	public override bool OnMouseDown (Vector2 pos)
	{
		base.OnMouseDown (pos);

		// The base result is discarded; ShopState decides whether the press counts as handled.
		return ShopState.GetInstance().OnMouseDown(pos);
	}

	public void GoMainMenu()
	{
		// Runs before the 0.8 second slide that ends in PopState.
		DisableAllButtons();
		MainMenuState.GetInstance().ScrollBack();

		allContainer.transform.DOLocalMoveX(1500, 0.8f).OnComplete(DNStateManager.GetInstance().PopState);	
		ShopState.GetInstance().GoMainMenu();
	}
}
