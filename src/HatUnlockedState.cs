using UnityEngine.UI;

/// <summary>
/// Shows a newly unlocked hat's challenge; on leaving, the next new hat, if any.
/// </summary>
public class HatUnlockedState : DNGameState
{
	public DNGuiObject buttonBack;
	public Text description;

	public void SetNumber(int number)
	{
		description.text = GameData.GetInstance().GetHatChallengeDesctiption(number);
	}

	public override void Init()
	{
		buttonBack.SetHandler(OnBackTouch);
	}

	void OnBackTouch()
	{
		RunHideGuiTweens();
		AddGameObject(new DNTimer(() =>
		{
			DNStateManager.GetInstance().PopState();
			GameData.GetInstance().CheckNewHatUnlocked();
		}, 0.55f));
	}

	public override void OnAndroidBackTouch()
	{
		OnBackTouch();
	}
}
