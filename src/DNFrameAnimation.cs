using UnityEngine;

/// <summary>
/// Shows its frames on the object's SpriteRenderer at frameRate frames a second.
/// </summary>
public class DNFrameAnimation : MonoBehaviour
{
	public Sprite[] frames;
	public float frameRate = 12;
	private float frame;
	private bool playing;

	/// <summary>
	/// Shows that frame and plays on to the last.
	/// </summary>
	public void GotoAndPlay(int frame)
	{
		this.frame = frame;
		playing = true;
		Show();
	}

	void Update()
	{
		if(!playing)
			return;
		frame += frameRate * Time.deltaTime;
		if(frame >= frames.Length - 1)
		{
			frame = frames.Length - 1;
			playing = false;
		}
		Show();
	}

	private void Show()
	{
		GetComponent<SpriteRenderer>().sprite = frames[(int)frame];
	}
}
