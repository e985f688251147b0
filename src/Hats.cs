using UnityEngine;

/// <summary>
/// The hat sprites, one a hat challenge entry.
/// </summary>
public class Hats : MonoBehaviour
{
	public static Hats instance;
	public Sprite[] hats;

	void Awake()
	{
		instance = this;
		hats = new Sprite[HatChallenges.GetInstance().all.Length];
		for(int i = 0; i < hats.Length; ++i)
			hats[i] = Resources.Load<Sprite>("hat");
	}
}
