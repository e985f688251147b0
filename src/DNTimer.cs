/// <summary>
/// Calls back every time seconds, count times, then dies.
/// </summary>
public class DNTimer : DNGameObject
{
	private System.Action callback;
	private float tickTime;
	private float timeLeft;
	private int count;

	public DNTimer(System.Action callback, float time, int count = 1)
	{
		this.callback = callback;
		tickTime = timeLeft = time;
		this.count = count;
	}

	/// <summary>
	/// The interval from the next tick on; called from the callback, it sets the one that follows.
	/// </summary>
	public void SetTickTime(float time)
	{
		tickTime = time;
	}

	public override void UpdateLogic(float dt)
	{
		timeLeft -= dt;
		if(timeLeft > 0)
			return;
		if(--count <= 0)
			KillObject();
		callback();
		timeLeft += tickTime;
	}
}
