/// <summary>
/// Something a state updates each frame until it is killed; the state then drops it.
/// </summary>
public class DNGameObject
{
	private bool dead;

	public bool IsDead()
	{
		return dead;
	}

	public virtual void UpdateLogic(float dt)
	{}

	public void KillObject()
	{
		dead = true;
	}
}
