using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
	private const int GIFT_NOTIFICATION_ID = 1;

	/// <summary>
	/// A new object in the top state showing the sprite of that name.
	/// </summary>
	public static SpriteRenderer CreateSprite(string name)
	{
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(DNStateManager.GetInstance().GetTopState().transform);
		SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
		renderer.sprite = Resources.Load<Sprite>(name);
		return renderer;
	}

	/// <summary>
	/// Puts the object in front of the state's content.
	/// </summary>
	public static void InitZ(Transform t)
	{
		t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, -1);
	}

	public static T AnyOf<T>(List<T> list)
	{
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>
	/// Replaces the gift notification with one for the next gift, while one is pending.
	/// </summary>
	public static void CheckSheduleLocalNotifications()
	{
		LocalNotifications.Cancel(GIFT_NOTIFICATION_ID);
		System.TimeSpan time = GameData.GetInstance().GetGiftTime();
		if(time > System.TimeSpan.Zero)
			LocalNotifications.Schedule(GIFT_NOTIFICATION_ID, time, DNStringManager.GetInstance().GetString("GIFT_NOTIFICATION"));
	}
}
