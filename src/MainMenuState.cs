/*
 * Awake records the main menu for GetInstance, and ScrollBack slides its container back to local x
 * 0 in 0.8 s.
 */
using UnityEngine;
using DG.Tweening;

public class MainMenuState : DNGameState
{
	public GameObject container;

	private static MainMenuState g_instance;

	public static MainMenuState GetInstance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public void ScrollBack()
	{
		container.transform.DOLocalMoveX(0, 0.8f);
	}
}
