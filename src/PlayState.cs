using UnityEngine;
using DG.Tweening;

/// <summary>
/// The play field: a strip of level objects that slides from one level to the next.
/// </summary>
public class PlayState : DNGameState
{
	public CoinsPanel coinsPanel;

	private static PlayState g_instance;
	private static bool challengeInitType;
	private GameObject strip;
	private GameObject level;
	private bool waterLevel;
	private int challengeNumber = -1;
	private bool forAds;
	private int roundStartResurrections;

	public static PlayState GetInstance()
	{
		return g_instance;
	}

	/// <summary>
	/// The next Init leaves the first level to the challenge calls.
	/// </summary>
	public static void SetChallengeInitType()
	{
		challengeInitType = true;
	}

	void Awake()
	{
		g_instance = this;
		strip = new GameObject("levels");
		strip.transform.SetParent(transform);
	}

	public override void Init()
	{
		coinsPanel.UpdateValue();
		if(!challengeInitType)
			LoadFirstLevel();
		challengeInitType = false;
	}

	public void RunChallenge(int number, bool for_ads)
	{
		challengeNumber = number;
		forAds = for_ads;
	}

	public void LoadFirstLevel()
	{
		for(int i = strip.transform.childCount - 1; i >= 0; --i)
			Destroy(strip.transform.GetChild(i).gameObject);
		strip.transform.localPosition = Vector3.zero;
		PlaceFirstLevel(0);
	}

	public void RunChallengeGame()
	{
		GameData.GetInstance().OnPlayChallenge();
	}

	public bool IsWaterLevel()
	{
		return waterLevel;
	}

	/// <summary>
	/// Continues taken since the round started.
	/// </summary>
	public int GetResForStarsNum()
	{
		return GameData.GetInstance().GetResurrectionsCount() - roundStartResurrections;
	}

	public void ScrollToFirstLevel()
	{
		GameObject old = level;
		PlaceFirstLevel(old.transform.localPosition.x + Constants.OFFSET_RIGHT);
		SlideFrom(old);
	}

	public void ScrollToEmptyLevel(float offset)
	{
		ScrollTo("empty", offset);
	}

	public void ScrollToGiftLevel()
	{
		ScrollTo("gift", Constants.OFFSET_RIGHT);
	}

	/// <summary>
	/// A coin falls from above the screen to below it at a random x, then is removed.
	/// </summary>
	public void SpawnGiftCoin()
	{
		SpriteRenderer coin = Utils.CreateSprite("coin");
		coin.transform.SetParent(transform);
		coin.transform.localPosition = new Vector3(Random.Range(-450f, 450f), Constants.SCREEN_HEIGHT / 2 + 50);
		coin.transform.DOLocalMoveY(-Constants.SCREEN_HEIGHT / 2 - 50, 1.5f).OnComplete(() => Destroy(coin.gameObject));
	}

	/// <summary>
	/// The round's first level, a challenge's or the endless one, at x; the round starts.
	/// </summary>
	private void PlaceFirstLevel(float x)
	{
		Challenge challenge = challengeNumber >= 0 ? new Challenges().all[challengeNumber] : null;
		PlaceLevel(challenge != null ? challenge.level : "endless", x, challenge != null && challenge.water);
		roundStartResurrections = GameData.GetInstance().GetResurrectionsCount();
	}

	private void PlaceLevel(string name, float x, bool water)
	{
		level = new GameObject(name);
		level.transform.SetParent(strip.transform);
		level.transform.localPosition = new Vector3(x, 0);
		waterLevel = water;
	}

	private void ScrollTo(string name, float offset)
	{
		GameObject old = level;
		PlaceLevel(name, old.transform.localPosition.x + offset, false);
		SlideFrom(old);
	}

	/// <summary>
	/// The strip slides to the new level in 0.8 s; the old one is then removed.
	/// </summary>
	private void SlideFrom(GameObject old)
	{
		strip.transform.DOLocalMoveX(-level.transform.localPosition.x, 0.8f).OnComplete(() => Destroy(old));
	}
}
