// Stand-in for the analytics service: prints what it is told.
using System;

public class StatisticsManager
{
	private static StatisticsManager instance;

	public static StatisticsManager GetInstance()
	{
		return instance ??= new StatisticsManager();
	}

	public void Report(string name, int value = 0)
	{
		Console.WriteLine("statistics: " + name + " " + value);
	}

	public void ReportGA(string name, int value)
	{
		Report(name, value);
	}

	public void GAEndEndlessRound(int score)
	{
		Report("end endless round", score);
	}

	public void GACompleteChallengeRound(int challenge)
	{
		Report("complete challenge round", challenge);
	}
}
