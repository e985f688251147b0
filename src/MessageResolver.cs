using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message lines of the results screen: the gift while one is due, a new skin while one can
/// be bought. A tap on a line takes it.
/// </summary>
public class MessageResolver : DNGameObject
{
	public enum Event
	{
		changeGold,
		giftTaken,
	}

	private Transform parent;
	private GameObject giftLine;
	private GameObject skinLine;

	public void SetTransform(Transform t)
	{
		parent = t;
	}

	/// <summary>
	/// Adds the lines that apply and are not shown yet.
	/// </summary>
	public void ResolveMessages()
	{
		GameData data = GameData.GetInstance();
		if(!giftLine && data.NeedShowGift())
		{
			data.OnShowGift();
			giftLine = AddLine("GIFT_MESSAGE", -300, OnGiftTouch);
		}
		if(!skinLine && data.HasLockedSkins() && data.GetCoins() >= Constants.NEW_SKIN_PRICE)
			skinLine = AddLine("NEW_SKIN_MESSAGE", -450, OnNewSkinTouch);
	}

	public void HideAllLines()
	{
		foreach(GameObject line in new[] { giftLine, skinLine })
		{
			if(line)
				line.SetActive(false);
		}
	}

	public void SendMessageToShowedMessages(Event e)
	{
		if(e == Event.giftTaken && giftLine)
			Object.Destroy(giftLine);
	}

	public void SendMessage(Event e)
	{
		if(e == Event.changeGold)
			ResolveMessages();
	}

	private void OnGiftTouch()
	{
		int value = GameData.GetInstance().GetGiftValue();
		GameData.GetInstance().OnGiveGift();
		LoseState.GetInstance().GoGiftState(value, Event.giftTaken);
	}

	private void OnNewSkinTouch()
	{
		GameData.GetInstance().AddCoins(-Constants.NEW_SKIN_PRICE);
		LoseState.GetInstance().GoUnlockNewSkin();
	}

	/// <summary>
	/// A 600 by 100 line: sprite, button and text.
	/// </summary>
	private GameObject AddLine(string key, float y, System.Action handler)
	{
		GameObject line = new GameObject(key);
		line.transform.SetParent(parent);
		line.transform.localPosition = new Vector3(0, y, -0.1f);
		SpriteRenderer sprite = line.AddComponent<SpriteRenderer>();
		sprite.sprite = Resources.Load<Sprite>("white");
		line.transform.localScale = new Vector3(600 / sprite.bounds.size.x, 100 / sprite.bounds.size.y);
		line.AddComponent<DNButtonUpDownIcon>().SetHandler(handler);
		GameObject text = new GameObject("text");
		text.transform.SetParent(line.transform);
		text.AddComponent<Text>().text = DNStringManager.GetInstance().GetString(key);
		return line;
	}
}
