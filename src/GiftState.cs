/*
 * Grants a coin gift and animates it. SetCoinsValue adds the coins to the saved total at once,
 * while Init hides the prize label and sprite, starts 30 coin spawns in PlayState at random
 * intervals and, at 3.8 s, fades the prize in as it rises 50 units. Back cancels any spawns still
 * pending, schedules local notifications, scrolls LoseState back and pops this state after 0.8 s.
 */
using UnityEngine;
using DG.Tweening;

public class GiftState : DNGameState 
{
	private int freeCoinsValue;
	private DNTimer timer;

	public DNButtonUpDownIcon buttonBack;
	public SpriteRenderer coinsSprite;
	public UnityEngine.UI.Text coinsText;

	public GiftState() 
	{
		
	}



	/// <summary>
	/// Coins are credited when this is called, before any animation, so leaving early does not lose
	/// them; LoseState.GoGiftState calls it right after pushing this state.
	/// </summary>
	public void SetCoinsValue(int value)
	{
		freeCoinsValue = value;
		GameData.GetInstance().AddCoins(value);
		coinsText.text = "+" + freeCoinsValue;
	}

	public override void Init()
	{
		// Keeps the label's RGB and zeroes only alpha, so the fade in ShowPrize reveals it in its
		// own color.
		coinsText.color = new Color(coinsText.color.r, coinsText.color.g, coinsText.color.b, 0);
		coinsSprite.color = new Color(1f, 1f, 1f, 0);
		buttonBack.SetHandler(OnBackTouch);
		// 30 ticks, first after 0.8 seconds; SpawnGiftCoin re-randomizes each later interval.
		timer = new DNTimer(SpawnGiftCoin, 0.8f, 30);
		AddGameObject(timer);
		AddGameObject(new DNTimer(ShowPrize, 3.8f));
	}

	void SpawnGiftCoin()
	{	
		// Each tick sets the next wait to a random 0.03 to 0.18 s.
		timer.SetTickTime(Random.Range(0.03f, 0.18f));			
		PlayState.GetInstance().SpawnGiftCoin();
	}

	void OnBackTouch()
	{
		Utils.CheckSheduleLocalNotifications();
		if(timer != null)
		{
			timer.KillObject();
		}
		RunHideGuiTweens();
		LoseState.GetInstance().ScrollBack();
		
		AddGameObject(new DNTimer(DNStateManager.GetInstance().PopState, 0.8f));
	}

	void ShowPrize()
	{
		coinsText.DOFade(1f, 0.4f);
		coinsText.transform.DOLocalMoveY(coinsText.transform.localPosition.y + 50, 0.4f);
		coinsSprite.DOFade(1f, 0.4f);
		coinsSprite.transform.DOLocalMoveY(coinsSprite.transform.localPosition.y + 50, 0.4f);
	}
}
