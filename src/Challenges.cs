/// <summary>
/// A challenge round: the name of its level and whether that level is on water.
/// </summary>
public class Challenge
{
	public string level;
	public bool water;

	public Challenge(string level, bool water)
	{
		this.level = level;
		this.water = water;
	}
}

public class Challenges
{
	public Challenge[] all = {
		new Challenge("forest", false),
		new Challenge("lake", true),
		new Challenge("hills", false),
		new Challenge("river", true),
		new Challenge("castle", false),
	};
}
