using UnityEngine;
using DG.Tweening;

/// <summary>
/// An opaque white screen that fades out, then pops.
/// </summary>
public class ShadeOutState : DNGameState
{
	private float transitionTime;

	public void SetTransitionTime(float tm)
	{
		transitionTime = tm;
	}

	public override void Init()
	{
		SpriteRenderer bg = Utils.CreateSprite("white");
		bg.transform.localScale = new Vector3(1000 / bg.bounds.size.x, Constants.SCREEN_HEIGHT / bg.bounds.size.y);
		bg.DOFade(0f, transitionTime).OnComplete(DNStateManager.GetInstance().PopState);
		Utils.InitZ(bg.transform);
	}
}
