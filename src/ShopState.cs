using UnityEngine;
using DG.Tweening;

public class ShopState : DNGameState
{
	public CoinsPanel coinsPanel;
	public GameObject container;

	private static ShopState g_instance;

	public static ShopState GetInstance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public override void Init()
	{
		coinsPanel.UpdateValue();
	}

	/// <summary>
	/// The container slides off to the right, then the state pops.
	/// </summary>
	public void GoMainMenu()
	{
		container.transform.DOLocalMoveX(1500, 0.8f).OnComplete(DNStateManager.GetInstance().PopState);
	}
}
