/*
 * Keeps the screens in a list used as a stack, bottom first, each parented under the manager's own
 * object; a state is loaded from a Resources path or built new for its type. PopState and
 * ChangeState destroy the states they drop, and Update runs each state's Init on its first pass,
 * just before its first UpdateLogic.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stack of states, under its own object. Every state is updated each frame; the frame's tap
/// and back key go to the top one.
/// </summary>
public class DNStateManager : MonoBehaviour
{
	private static DNStateManager instance;
	private List<DNGameState> states = new List<DNGameState>();

	public static DNStateManager GetInstance()
	{
		if(!instance)
			instance = new GameObject("DNStateManager").AddComponent<DNStateManager>();
		return instance;
	}

	public DNGameState PushState(string path)
	{
		return Push(Resources.Load<GameObject>(path).GetComponent<DNGameState>());
	}

	public T PushState<T>() where T : DNGameState
	{
		return Push(new GameObject(typeof(T).Name).AddComponent<T>());
	}

	private T Push<T>(T state) where T : DNGameState
	{
		state.transform.SetParent(transform);
		states.Add(state);
		return state;
	}

	public void PopState()
	{
		DNGameState top = GetTopState();
		states.Remove(top);
		Destroy(top.gameObject);
	}

	public void ChangeState(string path)
	{
		foreach(DNGameState state in states)
			Destroy(state.gameObject);
		states.Clear();
		PushState(path);
	}

	public DNGameState GetTopState()
	{
		return states.Count > 0 ? states[states.Count - 1] : null;
	}

	void Update()
	{
		// This loops over a copy because Init, UpdateLogic and tap handlers can push or pop
		// states, and a state destroyed earlier in the pass fails the checks below.
		foreach(DNGameState state in states.ToArray())
		{
			if(state && !state.initDone)
			{
				state.initDone = true;
				state.Init();
			}
			if(state)
				state.UpdateLogic(Time.deltaTime);
		}
		DNGameState top = GetTopState();
		if(top && Input.GetMouseButtonDown(0))
			top.OnMouseDown(Input.mousePosition);
		if(top && Input.GetKeyDown(KeyCode.Escape))
			top.OnAndroidBackTouch();
	}
}
