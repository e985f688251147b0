/*
 * Shows the app version and a back button. Back, or the Android back key, plays the hide tweens
 * and pops the state after 0.55 s.
 */
using UnityEngine;

public class CreditsState : DNGameState
{
	public DNGuiObject buttonBack;
	public UnityEngine.UI.Text version;

	public override void Init ()
	{
		base.Init ();
		buttonBack.SetHandler(OnBackTouch);
		version.text = Application.version;
	}
	
	void OnBackTouch()
	{
		RunHideGuiTweens();
		AddGameObject(new DNTimer(DNStateManager.GetInstance().PopState, 0.55f));
	}
	
	
	void OnHideEnded()
	{
		DNStateManager.GetInstance().PopState();
	}

	public override void OnAndroidBackTouch ()
	{
		OnBackTouch();
	}
}
