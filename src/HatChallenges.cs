public enum HatChallengeAction
{
	endGameInEndlessMode,
	score,
	endGameInChallengeMode,
	completeChallenge,
	buyUpgrade,
	resurrect,
	returnInDays,
}

/// <summary>
/// Completed once the data reported for its action reaches the target.
/// </summary>
public class HatChallengeBase
{
	private HatChallengeAction action;
	private int target;
	private string textKey;
	private int progress;

	public HatChallengeBase(HatChallengeAction action, int target, string text_key)
	{
		this.action = action;
		this.target = target;
		this.textKey = text_key;
	}

	public void ReportAction(HatChallengeAction action, int data)
	{
		if(action == this.action)
			progress = data;
	}

	public bool IsCompleted()
	{
		return progress >= target;
	}

	/// <summary>
	/// The text, with % replaced by the target.
	/// </summary>
	public string GetDescription()
	{
		return DNStringManager.GetInstance().GetString(textKey).Replace("%", target.ToString());
	}

	public string GetProgressString()
	{
		return progress + "/" + target;
	}
}

/// <summary>
/// One challenge a hat; hat 0 is free, so its entry is null.
/// </summary>
public class HatChallenges
{
	private static HatChallenges instance;

	public HatChallengeBase[] all = {
		null,
		new HatChallengeBase(HatChallengeAction.endGameInEndlessMode, 10, "HAT_ENDLESS_GAMES"),
		new HatChallengeBase(HatChallengeAction.score, 50, "HAT_SCORE"),
		new HatChallengeBase(HatChallengeAction.endGameInChallengeMode, 5, "HAT_CHALLENGE_GAMES"),
		new HatChallengeBase(HatChallengeAction.completeChallenge, 3, "HAT_COMPLETE_CHALLENGES"),
		new HatChallengeBase(HatChallengeAction.buyUpgrade, 2, "HAT_BUY_UPGRADES"),
		new HatChallengeBase(HatChallengeAction.resurrect, 3, "HAT_RESURRECT"),
		new HatChallengeBase(HatChallengeAction.returnInDays, 3, "HAT_DAYS_IN_A_ROW"),
	};

	public static HatChallenges GetInstance()
	{
		if(instance == null)
			instance = new HatChallenges();
		return instance;
	}
}
