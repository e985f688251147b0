using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a coin count; the animation counts the shown number to the player's coins.
/// </summary>
public class CoinsPanel : MonoBehaviour
{
	public Text label;
	private int value;
	private int target;

	public void SetValue(int v)
	{
		value = target = v;
		label.text = v.ToString();
	}

	public void UpdateValue()
	{
		SetValue(GameData.GetInstance().GetCoins());
	}

	public void RunChangeValueAnimation()
	{
		target = GameData.GetInstance().GetCoins();
	}

	void Update()
	{
		if(value == target)
			return;
		int step = System.Math.Max(1, System.Math.Abs(target - value) / 10);
		value += target > value ? step : -step;
		label.text = value.ToString();
	}
}
