/*
 * Pushes the continue offers, the coin shop and the credits onto a started scene, then drives them
 * frame by frame with Run, taps and back presses. The continued and lost fields count the
 * callbacks an offer makes. xUnit builds a new test object for each test, so both start at zero
 * every time.
 */
using UnityEngine;
using Xunit;

/// <summary>The continue offers, the coin shop and the credits, pushed as their callers push them.</summary>
public class OfferTests : Game
{
	int continued, lost;

	[Fact]
	public void The_video_offer_counts_down_loses_once_on_timeout_and_continues_after_a_video()
	{
		Start();
		ContinueForAdsState offer = Push<ContinueForAdsState>("continueforadsstate");
		offer.SetCallBack(() => continued++, () => lost++);
		// After 1.1 s the countdown shows 5; left alone, it times out within 7 s more, calls lost
		// once and destroys itself, which Assert.False sees through Unity's check for a destroyed
		// object.
		Run(1.1f);
		Assert.Equal("5", offer.timerLabel.text);
		Run(7f);
		Assert.Equal((0, 1), (continued, lost));
		Assert.False(offer);
		offer = Push<ContinueForAdsState>("continueforadsstate");
		offer.SetCallBack(() => continued++, () => lost++);
		Run(0.1f);
		// AdsManger's rewarded video calls its done callback at once, so continued rises once the
		// 0.8 s close has run.
		Press(offer.buttonVideo);
		Run(0.8f);
		Assert.Equal((1, 1), (continued, lost));
		Assert.False(offer);
		offer = Push<ContinueForAdsState>("continueforadsstate");
		offer.SetCallBack(() => continued++, () => lost++);
		Run(6.9f);
		// Back followed by a single 0.2 s frame ends the offer with just one more loss and leaves
		// the main menu on top.
		Input.PressBack();
		PlayerLoop.Frame(0.2f);
		Run(0.8f);
		Assert.Equal((1, 2), (continued, lost));
		Assert.Equal(typeof(MainMenuState), Top.GetType());
	}

	[Fact]
	public void The_coin_offer_charges_for_the_continues_taken_and_offers_a_video_for_the_first()
	{
		Start();
		Data.AddCoins(100);
		ContinueForStarsState offer = Push<ContinueForStarsState>("continueforstarsstate");
		Run(0.1f);
		// With no continue taken yet, the first one is offered for a video and the coin button is
		// hidden.
		Assert.True(offer.buttonVideo.gameObject.activeSelf);
		Assert.False(offer.buttonStars.gameObject.activeSelf);
		DNStateManager.GetInstance().PopState();
		Data.OnResurrect();
		Data.OnResurrect();
		// Two continues have been taken and 100 - 81 = 19 coins are left; the price shown is 19,
		// so paying empties the purse, and the play field's coin label follows at once.
		Data.AddCoins(-81);
		offer = Push<ContinueForStarsState>("continueforstarsstate");
		offer.SetCallBack(() => continued++, () => lost++);
		Run(0.1f);
		Assert.Equal("19", offer.starsAmount.text);
		Press(offer.buttonStars);
		Assert.Equal(0, Data.GetCoins());
		Assert.Equal("0", PlayState.GetInstance().coinsPanel.label.text);
		Run(0.8f);
		Assert.Equal((1, 0), (continued, lost));
		Data.AddCoins(19);
		offer = Push<ContinueForStarsState>("continueforstarsstate");
		offer.SetCallBack(() => continued++, () => lost++);
		Run(0.1f);
		// Back is pressed but no frame runs before the tap, so both land in the same frame:
		// continued rises and lost stays 0.
		Input.PressBack();
		Press(offer.buttonStars);
		Run(0.8f);
		Assert.Equal((2, 0), (continued, lost));
		Assert.Equal(typeof(MainMenuState), Top.GetType());
	}

	[Fact]
	public void The_coin_shop_fits_its_prices_credits_only_paid_packs_and_goes_back()
	{
		Start();
		// Moves the menu container aside so the end can check that leaving the shop puts it back
		// at 0.
		MainMenuState.GetInstance().container.transform.localPosition = new Vector3(-1500, 0);
		ShopState shop = Push<ShopState>("shopstate");
		CoinsShopState coinsShop = Push<CoinsShopState>("coinsshopstate");
		// A large font on the fourth price gets it scaled down by 230/300, about 0.767, while the
		// first price keeps a scale of 1.
		coinsShop.price4.fontSize = 100;
		Run(0.1f);
		Assert.Equal("$0.99", coinsShop.price1.text);
		Assert.Equal(1, coinsShop.price1.transform.localScale.x);
		Assert.Equal(230f / 300, coinsShop.price4.transform.localScale.x, 3);
		// BillingManager here pays nothing unless paysForTests is set, so this tap credits
		// nothing; after it is set, the third pack credits 6750, shows the total on the shop's
		// coin panel and plays the buy sound.
		Press(coinsShop.buttonCoins2);
		Assert.Equal(0, Data.GetCoins());
		BillingManager.GetInstance().paysForTests = true;
		Press(coinsShop.buttonCoins3);
		Assert.Equal(6750, Data.GetCoins());
		Assert.Equal("6750", shop.coinsPanel.label.text);
		Assert.Contains("sound buy", output.ToString());
		Press(coinsShop.buttonBack);
		Run(0.9f);
		// 0.9 s after back both shop states are gone, leaving the play field and the main menu.
		Assert.Equal(new[] { typeof(PlayState), typeof(MainMenuState) }, States);
		Assert.Equal(0, MainMenuState.GetInstance().container.transform.localPosition.x);
	}

	[Fact]
	public void The_credits_show_the_version_and_back_closes_them()
	{
		Start();
		CreditsState credits = Push<CreditsState>("creditsstate");
		Run(0.1f);
		// After back the credits still exist at 0.5 s while they close, and they are destroyed by
		// 0.6 s.
		Assert.Equal("1.0", credits.version.text);
		Back();
		Run(0.5f);
		Assert.True(credits);
		Run(0.1f);
		Assert.False(credits);
	}
}
