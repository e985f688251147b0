using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unlocks a skin and shows its number; back leaves for the main menu as the results screen does.
/// </summary>
public class UnlockNewSkinState : DNGameState
{
	public DNGuiObject buttonBack;
	public Text skinNumber;

	public void InitData(int id)
	{
		GameData.GetInstance().UnlockNewSkin(id);
		GameData.GetInstance().Save();
		skinNumber.text = id.ToString();
	}

	public override void Init()
	{
		buttonBack.SetHandler(OnBackTouch);
	}

	void OnBackTouch()
	{
		RunHideGuiTweens();
		PlayState.GetInstance().ScrollToFirstLevel();
		AddGameObject(new DNTimer(() =>
		{
			DNStateManager.GetInstance().PopState();
			DNStateManager.GetInstance().PushState("prefabs/states/mainmenustate");
		}, 0.8f));
	}

	public override void OnAndroidBackTouch()
	{
		OnBackTouch();
	}
}
