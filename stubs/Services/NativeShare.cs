// Stand-in for the share sheet and the screen capture: there is no renderer, so a screenshot is a
// blank screen-sized texture, and sharing prints the text.
using System;
using UnityEngine;

public class NativeShare
{
	private static NativeShare instance;
	private Texture2D prepared;

	public static NativeShare GetInstance()
	{
		return instance ??= new NativeShare();
	}

	/// <summary>
	/// The screenshot taken by the last PrepareScreenshotTexture; null before the first.
	/// </summary>
	public Texture2D GetScreenshotTexture()
	{
		return prepared;
	}

	/// <summary>
	/// Takes the screenshot to show and share.
	/// </summary>
	public void PrepareScreenshotTexture()
	{
		prepared = new Texture2D(1080, 1920);
	}

	public void ShareScreenshotWithText(string text)
	{
		Console.WriteLine("share: " + text + (prepared != null ? " (with screenshot)" : ""));
	}
}
