// Stand-in for the ad network: no ads are shown; it prints what it is asked.
using System;

public class AdsManger
{
	private static AdsManger instance;
	private int gameplays;
	private bool interstitialThisGameplay;

	public static AdsManger GetInstance()
	{
		return instance ??= new AdsManger();
	}

	public void ShowRewardedVideo(Action done, Action failed)
	{
		Console.WriteLine("ads: rewarded video watched");
		done();
	}

	/// <summary>
	/// While the player has ads, every INTERSTITIALS_FREQUENCY-th game shows an interstitial.
	/// </summary>
	public void OnEndGameplay()
	{
		gameplays++;
		interstitialThisGameplay = GameData.GetInstance().HaveAds() && gameplays % Constants.INTERSTITIALS_FREQUENCY == 0;
		if(interstitialThisGameplay)
			Console.WriteLine("ads: interstitial");
	}

	public bool WasInterstitialThisGameaplay()
	{
		return interstitialThisGameplay;
	}

	public void RemoveAds()
	{
		Console.WriteLine("ads: removed");
	}

	public void OnLoadRemoteSettings()
	{
		Console.WriteLine("ads: bottom banner " + (Constants.HAS_BOTTOM_BANNER ? "shown" : "hidden"));
	}
}
