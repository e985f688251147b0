// Stand-in for the games service (leaderboard and achievements): prints what it is told.
using System;

public enum AchievementActions
{
	CHANGE_SCORE,
	UNLOCK_CHARACTER,
}

public class AchievementsManager
{
	private static AchievementsManager instance;

	public static AchievementsManager GetInstance()
	{
		return instance ??= new AchievementsManager();
	}

	public void ReportScore(int score)
	{
		Console.WriteLine("games: score " + score);
	}

	public void ReportAchievementAction(AchievementActions action, int value)
	{
		Console.WriteLine("games: " + action + " " + value);
	}

	public void ShowLeaderboardsUI()
	{
		Console.WriteLine("games: leaderboard");
	}
}
