using UnityEngine;

public class DNSoundManager
{
	private static DNSoundManager instance;

	public static DNSoundManager GetInstance()
	{
		if(instance == null)
			instance = new DNSoundManager();
		return instance;
	}

	/// <summary>
	/// Plays the clip sounds/name while the sound is on.
	/// </summary>
	public void PlaySound(string name, float volume = 1)
	{
		if(GameData.GetInstance().IsSoundOn())
			AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("sounds/" + name), Vector3.zero, volume);
	}
}
