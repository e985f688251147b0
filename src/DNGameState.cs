using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A screen on DNStateManager's stack. Init runs once before its first update, after the code that
/// pushed it has handed over its data.
/// </summary>
public class DNGameState : MonoBehaviour
{
	internal bool initDone;
	private List<DNGameObject> objects = new List<DNGameObject>();

	public virtual void Init()
	{}

	public void AddGameObject(DNGameObject obj)
	{
		objects.Add(obj);
	}

	public virtual void UpdateLogic(float dt)
	{
		foreach(DNGameObject obj in objects.ToArray())
		{
			if(!obj.IsDead())
				obj.UpdateLogic(dt);
		}
		objects.RemoveAll(obj => obj.IsDead());
	}

	/// <summary>
	/// The first enabled button of the state under the point runs its handler; true if one did.
	/// </summary>
	public virtual bool OnMouseDown(Vector2 pos)
	{
		foreach(DNGuiObject button in GetComponentsInChildren<DNGuiObject>())
		{
			if(button.enabled && button.OnTouch(pos))
				return true;
		}
		return false;
	}

	public virtual void OnAndroidBackTouch()
	{}

	/// <summary>
	/// The buttons shrink away and take no more touches.
	/// </summary>
	public void RunHideGuiTweens()
	{
		DisableAllButtons();
		foreach(DNGuiObject button in GetComponentsInChildren<DNGuiObject>())
			button.transform.DOScale(Vector3.zero, 0.3f);
	}

	public void DisableAllButtons()
	{
		foreach(DNGuiObject button in GetComponentsInChildren<DNGuiObject>())
			button.enabled = false;
	}
}
