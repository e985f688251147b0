/*
 * End-of-run screen. Init slides the container in, horizontally from the right after a water level
 * and otherwise up from below, reports hat-challenge progress and blocks input for 1.5 s when a
 * new hat is shown here. InitData, called after the push, sets the static instance, fills the
 * score labels, may run a camera-flash and screenshot effect that flies into the share button on a
 * record, resolves messages and may schedule a rate window. Restart, skin unlock and gift exits
 * slide the container sideways, scroll PlayState, set scrollingToAnotherState and stop the photo
 * effects; ScrollBack brings the screen back from the gift state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class LoseState : DNGameState 
{
	public DNButtonUpDownIcon buttonRestart;
	public DNButtonUpDownIcon buttonLeaderboard;
	public DNButtonUpDownIcon buttonShare;
	public Text bestScoreLabel;
	public Text scoreLabel;
	public GameObject ribbonRecord;
	public CoinsPanel coins;
	public GameObject container;
	/// <summary>
	/// Assigned in InitData rather than Init, so GetInstance returns null until InitData has run;
	/// GiftState uses it to call ScrollBack.
	/// </summary>
	public static LoseState g_instance;
	private MessageResolver messageResolver;
	public GameObject topContainer;

	private bool highscore;
	/// <summary>
	/// Seconds left during which taps and the Android back key are ignored; it is 0 when no new hat
	/// is shown on this screen.
	/// </summary>
	private float lockTime;
	private DNTimer photoTimer;
	private SpriteRenderer blinkPic;
	private GameObject photoPic;
	private MessageResolver.Event comeBackEvent;
	/// <summary>
	/// Set by each exit and by ScrollBack, so the delayed rate window cannot appear over a screen
	/// that has started moving.
	/// </summary>
	private bool scrollingToAnotherState = false;

	public LoseState() 
	{
		
	}

	public static LoseState GetInstance()
	{
		return g_instance;
	}

	public override void Init()
	{
		base.Init();

		if(PlayState.GetInstance().IsWaterLevel())
		{
			container.transform.localPosition = new Vector3(1500, 0);

			container.transform.DOLocalMoveX(0, 0.8f).OnComplete(OnShowComplete).SetEase(Ease.OutQuart);

		}
		else
		{
			container.transform.localPosition = new Vector3(0, -Constants.SCREEN_HEIGHT * 1.5f);

			container.transform.DOLocalMoveY(0, 0.8f).OnComplete(OnShowComplete).SetEase(Ease.OutQuart);
		}

		GameData.GetInstance().ReportHatChallengeAction(HatChallengeAction.endGameInEndlessMode, GameData.GetInstance().GetEndlessGameplays());
		GameData.GetInstance().ReportHatChallengeAction(HatChallengeAction.score, GameData.GetInstance().GetBestScore());

		lockTime = 1.5f;
		// The 1.5 s is passed to CheckNewHatUnlocked and also kept as the input lock; if the hat
		// is not shown on this screen, the lock is cleared.
		bool showOnThisScreen = GameData.GetInstance().CheckNewHatUnlocked(true, lockTime);
		
		if(!showOnThisScreen)
		{
			lockTime = 0;
		}
	}

	public override void UpdateLogic (float dt)
	{
		base.UpdateLogic (dt);

		if(lockTime > 0)
		{
			lockTime -= dt;
		}
	}

	public override bool OnMouseDown (UnityEngine.Vector2 pos)
	{
		if(lockTime > 0)
		{
			// Returning false reports the press as not handled while locked.
			return false;
		}

		return base.OnMouseDown (pos);
	}

	void OnShowComplete()
	{
		// Runs after the entrance slide has finished, moving the coins panel under topContainer.
		coins.transform.SetParent(topContainer.transform);
	}
	
	
	public void InitData(bool highscore, int score)
	{
		g_instance = this;

		this.highscore = highscore;
		scoreLabel.text = score.ToString();
		bestScoreLabel.text = DNStringManager.GetInstance().GetString("BEST_SCORE") + ": " + GameData.GetInstance().GetBestScore();
		
		AdsManger.GetInstance().OnEndGameplay();
		
		if(highscore)
		{
			bestScoreLabel.gameObject.SetActive(false);
			ribbonRecord.SetActive(true);
			// The flash and screenshot are scheduled 1.5 s later, only when GameData allows
			// sharing for this score; OnShowShareOffer is called only in that case.
			if (GameData.GetInstance().CanShowShare(score))
			{			
				photoTimer = new DNTimer(Blink, 1.5f);
				AddGameObject(photoTimer);
				GameData.GetInstance().OnShowShareOffer();
			}
			// With the best-score label hidden, the score label rises to 400 after a 0.7 s delay.
			scoreLabel.transform.DOLocalMoveY(400, 0.4f).SetDelay(0.7f);
		}
		else
		{
			bestScoreLabel.gameObject.SetActive(true);
			ribbonRecord.SetActive(false);
		}
		
		buttonRestart.SetHandler(OnRestartTouch);
		buttonLeaderboard.SetHandler(OnLeaderboardTouch);
		coins.SetValue(GameData.GetInstance().GetCoins());
		ResolveMessages();
		
		// The rate window needs a score above 15 and no interstitial this run, and waits 1.9 s;
		// ShowRateWindow also checks that no exit started during that wait.
		if(GameData.GetInstance().NeedShowRate() && score > 15 && !AdsManger.GetInstance().WasInterstitialThisGameaplay())
		{
			AddGameObject(new DNTimer(() => 
			{
				ShowRateWindow();
			}, 1.9f));
		}

		if(GameData.GetInstance().GetGiftsTaken() >= 1)
		{
			Utils.CheckSheduleLocalNotifications();
		}
		
		buttonShare.SetHandler(OnShareTouch);		
		GameData.GetInstance().Save();

		if(highscore)
		{
			StatisticsManager.GetInstance().ReportGA("Lose:Record", score);
		}
	}
	
	void ResolveMessages()
	{
		messageResolver = new MessageResolver();
		AddGameObject(messageResolver);
		messageResolver.SetTransform(container.transform);
		messageResolver.ResolveMessages();
	}
	
	
	void OnShareTouch()
	{
		StatisticsManager.GetInstance().Report("event_share_touch");
		// The % in the localized message is replaced by the score text on screen.
		string res = DNStringManager.GetInstance().GetString("SHARE_NEW_BEST_MESSAGE").Replace("%", scoreLabel.text);
		NativeShare.GetInstance().ShareScreenshotWithText(res + "\nhttps://play.google.com/store/apps/details?id=com.example.game.free.gibbets3");
	}

	/// <summary>
	/// Camera flash: a full-screen white sprite fades in over 0.15 s; at full white, OnBlinkMiddle
	/// captures the screenshot, starts the photo animation and fades the flash back out.
	/// </summary>
	void Blink()
	{		
		DNSoundManager.GetInstance().PlaySound("photo");
		blinkPic = Utils.CreateSprite("white");
		blinkPic.transform.localScale = new Vector3(1000 / blinkPic.bounds.size.x, Constants.SCREEN_HEIGHT/blinkPic.bounds.size.y);
		blinkPic.transform.localPosition = new Vector3(0, 0, 0);
		blinkPic.color = new Color(1f, 1f, 1f, 0f);
		blinkPic.DOFade(1f, 0.15f).OnComplete(OnBlinkMiddle);	
	}

	void RunPhotoAnim()
	{
		photoPic = new GameObject();
		photoPic.transform.SetParent(this.transform);
		photoPic.transform.localPosition = new Vector3(0, 0, -0.3f);

		GameObject sprite = new GameObject();
		sprite.layer = 13;
		Texture2D tex = NativeShare.GetInstance().GetScreenshotTexture();
		
		// Crops a 512 by 512 region centered vertically; a 1024-high texture gives y = (1024 -
		// 512) / 2 = 256, and textures 512 high or shorter use y = 0. The x offset is 0.
		float y = ((tex.height - 512) / 2 > 0) ? ((tex.height - 512) / 2) : 0;
		
		SpriteRenderer ren = sprite.AddComponent<SpriteRenderer>();
		ren.sprite = Sprite.Create(tex, new Rect(0,y, 512, 512), new Vector2(0.5f, 0.5f), 1f);
		
		// The photo is scaled to 250 units wide. The black background adds 3 units in each
		// dimension to form a border, and the white part, 290 wide, 100 taller and shifted down
		// 30, forms a print-style frame.
		float coof = 250/ren.bounds.size.x;
		
		ren.transform.localScale = Vector3.one * coof;
		sprite.transform.SetParent(photoPic.transform);
		// The photo has the lowest local z, then the black border, then the white frame.
		sprite.transform.localPosition = new Vector3(0, 0, -0.05f);


		SpriteRenderer background = Utils.CreateSprite("white");
		background.transform.localScale = new Vector3(253 / background.bounds.size.x, (ren.bounds.size.y + 3) / background.bounds.size.y);
		background.color = new Color(0f, 0f, 0f);
		background.transform.SetParent(photoPic.transform);
		background.transform.localPosition = new Vector3(0, 0, -0.02f);

		SpriteRenderer whitePart = Utils.CreateSprite("white");
		whitePart.transform.localScale = new Vector3(290 / whitePart.bounds.size.x, (ren.bounds.size.y + 100) / whitePart.bounds.size.y);
		whitePart.color = new Color(1f, 1f, 1f);
		whitePart.transform.SetParent(photoPic.transform);
		whitePart.transform.localPosition = new Vector3(0, -30, -0.01f);


		float from_z = -0.3f;
		// After 3 s the print straightens, moves to just below the share button and shrinks to a
		// quarter size; its three sprites fade out 0.3 s later.
		float delay = 3;

		photoPic.transform.localPosition = new Vector3(-150, 200, from_z);
		photoPic.transform.rotation = Quaternion.Euler(0, 0, 15);
		


		photoPic.transform.DOLocalRotate(Vector3.zero, 0.3f).SetDelay(delay);
		photoPic.transform.DOMove(new Vector3(buttonShare.transform.position.x, buttonShare.transform.position.y - 10, buttonShare.transform.position.z + 0.3f), 0.5f).SetDelay(delay);
		photoPic.transform.DOScale(Vector3.one * 0.25f, 0.25f).SetDelay(delay);

		ren.DOFade(0f, 0.3f).SetDelay(delay + 0.3f);
		whitePart.DOFade(0f, 0.3f).SetDelay(delay + 0.3f);
		background.DOFade(0f, 0.3f).SetDelay(delay + 0.3f);
	}

	void OnBlinkMiddle()
	{
		NativeShare.GetInstance().PrepareScreenshotTexture();
		RunPhotoAnim();
		blinkPic.DOFade(0f, 0.15f);
		blinkPic.DOFade(0f, 0.15f).OnComplete(() => 
		{blinkPic.gameObject.SetActive(false);						 				
		});	
	}

	void OnRestartTouch()
	{
		// Hides message lines and GUI, scrolls PlayState to the first level and slides the
		// container right; when the slide ends, this state is replaced by the main menu.
		messageResolver.HideAllLines();
		RunHideGuiTweens();
		PlayState.GetInstance().ScrollToFirstLevel();
		
		container.transform.DOLocalMoveX(1500, 0.8f).OnComplete(OnMainMenuTransitionComplete);
		
		scrollingToAnotherState = true;
		
		KillPhoto();
	}


	/// <summary>
	/// Kills the running tweens on each photo sprite and on the flash, then fades them out, and
	/// cancels a pending flash timer so Blink cannot start after an exit. Each child of photoPic is
	/// one of the three SpriteRenderer objects created in RunPhotoAnim.
	/// </summary>
	void KillPhoto()
	{
		if(photoPic)
		{
			for (int i = 0; i < photoPic.transform.childCount; i++)
			{
				SpriteRenderer ren = photoPic.transform.GetChild(i).GetComponent<SpriteRenderer>();
				ren.DOKill();
				ren.DOFade(0f, 0.2f);
			}
		}
		if(photoTimer != null)
		{
			photoTimer.KillObject();
			photoTimer = null;
		}

		if(blinkPic)
		{
			blinkPic.DOKill();
			blinkPic.DOFade(0f, 0.3f);
		}
	}

	public void GoUnlockNewSkin()
	{
		container.transform.DOLocalMoveX(-1500, 0.8f).OnComplete(OnUnlockNewSkinTransitionComplete);
		
		PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_RIGHT);
		
		scrollingToAnotherState = true;

		KillPhoto();
	}
	
	void OnUnlockNewSkinTransitionComplete()
	{
		// The random skin ID is reported, then passed to the unlock screen, which is pushed after
		// this state is popped so it takes its place.
		int id = GameData.GetInstance().GetRandomSkinID();
		StatisticsManager.GetInstance().ReportGA("ShirtLevelBuy:ShirtID", id);
		DNStateManager.GetInstance().PopState();
		(DNStateManager.GetInstance().PushState("prefabs/states/unlocknewskinstate") as UnlockNewSkinState).InitData(id);
	}
		
	void OnMainMenuTransitionComplete()
	{
		DNStateManager.GetInstance().PopState();
		DNStateManager.GetInstance().PushState("prefabs/states/mainmenustate");
	}
	
	public override void OnAndroidBackTouch ()
	{
		// Android back restarts, but only once the input lock has expired.
		if(lockTime <= 0)
		{
			OnRestartTouch();
		}
	}

	/// <summary>
	/// The gift state is pushed on top of this one rather than replacing it. comeBackEvent is kept
	/// so that OnScrollBackFinished can send it to shown messages when GiftState calls ScrollBack.
	/// </summary>
	public void GoGiftState(int gift_value, MessageResolver.Event come_back_event)
	{
		comeBackEvent = come_back_event;
		
		container.transform.DOLocalMoveX(-1500, 0.8f);
		
		PlayState.GetInstance().ScrollToGiftLevel();
		(DNStateManager.GetInstance().PushState("prefabs/states/giftstate") as GiftState).SetCoinsValue(gift_value);
		
		scrollingToAnotherState = true;

		KillPhoto();
	}

	public void ScrollBack()
	{
		// Kills the container's running exit slide first so it does not conflict with the return
		// slide.
		DOTween.Kill(container.transform);
		container.transform.DOLocalMoveX(0, 0.8f).OnComplete(OnScrollBackFinished).SetEase(Ease.OutQuart);
		
		PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_LEFT);
		
		scrollingToAnotherState = true;

		KillPhoto();
	}

	void OnScrollBackFinished()
	{

		// After the return slide, the shown messages get the stored event and a gold-change event,
		// and the coin panel animates to the new total.
		messageResolver.SendMessageToShowedMessages(comeBackEvent);
		messageResolver.SendMessage(MessageResolver.Event.changeGold);
		coins.RunChangeValueAnimation();
	}
	
	void ShowRateWindow()
	{		
		if(!scrollingToAnotherState)
		{
			// Pushed on top without popping, so the lose screen stays beneath it.
			DNStateManager.GetInstance().PushState("prefabs/states/ratestate");
		}
	}
	
	void OnLeaderboardTouch()
	{
		AchievementsManager.GetInstance().ShowLeaderboardsUI();
	}
}
