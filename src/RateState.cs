using UnityEngine;

/// <summary>
/// Asks for a rating: rate opens the store page and never asks again; later asks after more games.
/// </summary>
public class RateState : DNGameState
{
	public DNGuiObject buttonRate;
	public DNGuiObject buttonLater;

	public override void Init()
	{
		GameData.GetInstance().OnShowRate();
		buttonRate.SetHandler(OnRateTouch);
		buttonLater.SetHandler(Close);
	}

	void OnRateTouch()
	{
		GameData.GetInstance().OnRateClick();
		Application.OpenURL("market://details?id=" + Application.identifier);
		Close();
	}

	void Close()
	{
		RunHideGuiTweens();
		AddGameObject(new DNTimer(DNStateManager.GetInstance().PopState, 0.55f));
	}

	public override void OnAndroidBackTouch()
	{
		Close();
	}
}
