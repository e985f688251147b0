/*
 * Fades a full-screen white sprite in over the transition time, then, at full opacity, switches to
 * the play state, starts the challenge with the number and ads flag stored by SetData, loads the
 * first level and pushes a shade-out state with the same duration. SetData and SetTransitionTime
 * only take effect if called before Init starts the fade.
 */
using UnityEngine;
using DG.Tweening;

public class ChallengeToPlayStateTransitionState : DNGameState 
{
	private int number;
	private bool forAds;
	public ChallengeToPlayStateTransitionState() 
	{}

	public void SetData(int number, bool for_ads)
	{
		this.number = number;
		this.forAds = for_ads;
	}
	
	float transitionTime = 0.4f;
	public override void Init()
	{
		SpriteRenderer bg = Utils.CreateSprite("white");
		bg.transform.localScale = new Vector3(1000 / bg.bounds.size.x, Constants.SCREEN_HEIGHT/bg.bounds.size.y);
		bg.color = new Color(1f, 1f, 1f, 0);
		// OnEndShow runs only when the fade completes, so the state swap happens behind a fully
		// white screen.
		bg.DOFade(1f, transitionTime).OnComplete(OnEndShow);
		Utils.InitZ(bg.transform);
	}

	public void SetTransitionTime(float tm)
	{
		this.transitionTime = tm;
	}

	void OnEndShow()
	{
		PlayState.SetChallengeInitType();
		DNStateManager.GetInstance().ChangeState("prefabs/states/playstate");
		PlayState.GetInstance().RunChallenge(number, forAds);
		PlayState.GetInstance().LoadFirstLevel();
		PlayState.GetInstance().RunChallengeGame();
		DNStateManager.GetInstance().PushState<ShadeOutState>().SetTransitionTime(transitionTime);
	}
}
