/*
 * Offers continuing the game by watching a rewarded video, and closes on its own after a 7 second
 * countdown. Video success, the close button, the video's second callback, the Android back key or
 * the timeout can end it; the first of these sets hidding, plays the hide tweens and, after 0.7 s,
 * pops this state and then runs the ads or lose callback. Later triggers return early. SetCallBack
 * must be called before any of these paths runs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ContinueForAdsState : DNGameState
{
	public DNButtonUpDownIcon buttonVideo;
	public DNButtonUpDownIcon buttonClose;
	public Text timerLabel;

	private System.Action adsCallback;
	private System.Action loseCallback;
	private bool hidding;
	private float timerValue = 7;


	public ContinueForAdsState() 
	{
	}


	public override void Init ()
	{
		buttonVideo.SetHandler(OnAdsTouch);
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

		if(timerLabel && !hidding)
		{
			timerValue -= dt;
			// The label shows the truncated value, so 6.9 seconds left displays as 6.
			timerLabel.text = ((int)timerValue).ToString();
			if(timerValue <= 0)
			{
				timerValue = 0;
				// Closing sets hidding, so the timeout fires only once.
				OnCloseTouch();		
			}
		}
	}


	void OnAdsTouch()
	{
		StatisticsManager.GetInstance().ReportGA("ButtonPressed:RewardedLife", 1);
		// OnCloseTouch is the second callback, so that path ends in the lose callback.
		AdsManger.GetInstance().ShowRewardedVideo(OnShowRewardedVideo, OnCloseTouch);
	}

	void OnShowRewardedVideo()
	{
		if(hidding)
			return;
		hidding = true;
		RunHideGuiTweens();
		 AddGameObject(new DNTimer(() => 
		{
				// The pop comes first, so the callback runs with this state already removed.
				DNStateManager.GetInstance().PopState();
				adsCallback();
		}, 0.7f));
	}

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
