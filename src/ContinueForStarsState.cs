/*
 * Lets the player continue after losing, either by paying coins or by watching a rewarded video,
 * with a 7 second countdown that ends as a loss. Init shows the coin button only when the player
 * can afford the price and the resurrection count from PlayState is nonzero; otherwise it shows
 * the video button. Every ending path sets hidding, plays the hide tweens and, after 0.7 s, pops
 * this state before running the continue or lose callback given to SetCallBack.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ContinueForStarsState : DNGameState
{
	public DNButtonUpDownIcon buttonVideo;
	public DNButtonUpDownIcon buttonStars;
	public DNButtonUpDownIcon buttonClose;
	public Text starsAmount;
	public Text timerLabel;

	private System.Action adsCallback;
	private System.Action loseCallback;
	private bool hidding;
	private float timerValue = 7;
	
	
	public ContinueForStarsState() 
	{
	}
	

	public override void Init ()
	{
		// The price is CONTINUE_FOR_STARS_COST times GetResForStarsNum, minus one; for example, a
		// cost of 10 and a count of 2 give 19, and at least 19 coins show the coin button. A count
		// of 0 always falls back to video.
		if(GameData.GetInstance().GetCoins() >= Constants.CONTINUE_FOR_STARS_COST * PlayState.GetInstance().GetResForStarsNum() - 1 && PlayState.GetInstance().GetResForStarsNum() != 0)
		{
			buttonVideo.gameObject.SetActive(false);
			buttonStars.gameObject.SetActive(true);
			starsAmount.text = (Constants.CONTINUE_FOR_STARS_COST * PlayState.GetInstance().GetResForStarsNum() - 1).ToString();
		}
		else
		{
			buttonVideo.gameObject.SetActive(true);
			buttonStars.gameObject.SetActive(false);
		}

		// All three handlers are set, even though only one of the video and coin buttons is
		// active.
		buttonVideo.SetHandler(OnAdsTouch);

		buttonStars.SetHandler(OnStarsTouch);

		buttonClose.SetHandler(OnCloseTouch);
		timerLabel.text = timerValue.ToString();

	}
	

	public void SetCallBack(System.Action func_ads, System.Action func_lose)
	{
		this.adsCallback = func_ads;
		this.loseCallback = func_lose;
	}
	
	
	public override void UpdateLogic (float dt)
	{
		base.UpdateLogic (dt);
		
		// Once hidding is set the countdown stops, so a finished choice cannot also trigger the
		// timeout.
		if(timerLabel && !hidding)
		{
			timerValue -= dt;
			timerLabel.text = ((int)timerValue).ToString();
			if(timerValue <= 0)
			{
				timerValue = 0;
				OnCloseTouch();		
			}
		}
	}
	
	
	void OnAdsTouch()
	{
		StatisticsManager.GetInstance().ReportGA("ButtonPressed:RewardedLife", 1);
		AdsManger.GetInstance().ShowRewardedVideo(OnShowRewardedVideo, OnCloseTouch);
	}

	void OnStarsTouch()
	{
		if(hidding)
			return;
		hidding = true;
		// The price is computed again from the same current values used in Init. Paying leads to
		// adsCallback, the same continue path a watched video takes.
		GameData.GetInstance().BuyRessurect(Constants.CONTINUE_FOR_STARS_COST * PlayState.GetInstance().GetResForStarsNum() - 1);
		// Refreshes PlayState's coin panel so the deducted amount shows right away.
		PlayState.GetInstance().coinsPanel.UpdateValue();
		RunHideGuiTweens();		
		 AddGameObject(new DNTimer(() => 
		{
			DNStateManager.GetInstance().PopState();
			adsCallback();
		}, 0.7f));
	}
	
	
	void OnShowRewardedVideo()
	{
		if(hidding)
			return;
		hidding = true;
		RunHideGuiTweens();		
		 AddGameObject(new DNTimer(() => 
		{
				DNStateManager.GetInstance().PopState();
				adsCallback();
		}, 0.7f));
	}
	
	/// <summary>
	/// The hidding guard makes close, timeout, back key and video failure mutually exclusive with
	/// the two continue paths.
	/// </summary>
	void OnCloseTouch()
	{
		if(hidding)
			return;
		hidding = true;
		RunHideGuiTweens();		
		 AddGameObject(new DNTimer(() => 
		{
				DNStateManager.GetInstance().PopState();
				loseCallback();
		}, 0.7f));
	}

	public override void OnAndroidBackTouch ()
	{
		this.OnCloseTouch();
	}
}
