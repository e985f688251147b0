using UnityEngine;

/// <summary>
/// A button: its area is its SpriteRenderer's bounds.
/// </summary>
public class DNGuiObject : MonoBehaviour
{
	private System.Action handler;

	public void SetHandler(System.Action handler)
	{
		this.handler = handler;
	}

	/// <summary>
	/// Runs the handler if the point is on the button; true if it did.
	/// </summary>
	public bool OnTouch(Vector2 pos)
	{
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		if(handler == null || renderer == null)
			return false;
		Bounds bounds = renderer.bounds;
		if(System.Math.Abs(pos.x - bounds.center.x) > bounds.size.x / 2 || System.Math.Abs(pos.y - bounds.center.y) > bounds.size.y / 2)
			return false;
		handler();
		return true;
	}
}
