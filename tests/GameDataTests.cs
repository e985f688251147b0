/*
 * Drives GameData directly, with no scene started, and checks saved progress, scores, challenges,
 * coins and upgrades, gifts, the share and rate prompts, skins, visit streaks and remote settings.
 * Each test gets a fresh temp folder and fresh singletons from Game. SetSaved writes into the
 * private save record to put dates and counters where a rule can be tested.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>The saved progress and its rules, through GameData's calls as the screens make them.</summary>
public class GameDataTests : Game
{
	[Fact]
	public void Progress_is_saved_only_after_a_load_read_back_and_a_foreign_file_is_refused()
	{
		string file = Path.Combine(Application.persistentDataPath, "gibbets15.secret");
		Data.AddCoins(50);
		// No Load has run yet, so this Save writes nothing, as the next assertion shows.
		Data.Save();
		Assert.False(File.Exists(file));
		// Load finds no file and keeps the 50 coins in memory, so the Save after it writes them
		// and the reload below reads back 50.
		Data.Load();
		Data.Save();
		// Drops the cached GameData so the next Data call builds a new one that must read the
		// file, like a fresh run.
		ForgetSingletons();
		Data.Load();
		Assert.Equal(50, Data.GetCoins());
		using(FileStream stream = File.Create(file))
		{
#pragma warning disable SYSLIB0011
			// Overwrites the save with a serialized list of strings in place of the progress
			// record; the Load below then gives 0 coins rather than throwing.
			new BinaryFormatter().Serialize(stream, new List<string> { "coins" });
#pragma warning restore SYSLIB0011
		}
		ForgetSingletons();
		Data.Load();
		Assert.Equal(0, Data.GetCoins());
	}

	[Fact]
	public void Games_are_counted_a_best_needs_an_earlier_best_and_challenges_complete_once()
	{
		// The first endless game returns false though its score is the only one, because a best
		// needs an earlier best to beat; 20 beats 10 and returns true, 15 does not.
		Assert.False(Data.OnEndEndlessGame(10, 1));
		Assert.True(Data.OnEndEndlessGame(20, 1));
		Assert.False(Data.OnEndEndlessGame(15, 1));
		Data.OnEndChallengeGame(true);
		// Four games in all, three endless and one challenge, with the best still 20.
		Assert.Equal((20, 4, 3, 1), (Data.GetBestScore(), Data.GetGameplays(), Data.GetEndlessGameplays(), Data.GetChallengeGameplays()));
		// Even the non-best 15 is reported to AchievementsManager.
		Assert.Contains("games: score 15", output.ToString());
		// Hat 1 counts endless games: 3 of its 10.
		Assert.Equal("(3/10)", Data.GetHatChallengeProgress(1));
		Data.CompleteChallenge(0);
		// Completing 0 a second time doesn't count again, so the total is 2.
		Data.CompleteChallenge(0);
		Data.CompleteChallenge(2);
		Assert.Equal(2, Data.GetChallengesCompleted());
		Assert.Equal(1, Data.GetNextUncompletedChallengeNumber(0));
		Assert.Equal(3, Data.GetNextUncompletedChallengeNumber(2));
		Data.CompleteChallenge(3);
		Data.CompleteChallenge(4);
		// The result is -1 although challenge 1 is still open, so the search looks only past the
		// given number and doesn't wrap around.
		Assert.Equal(-1, Data.GetNextUncompletedChallengeNumber(2));
	}

	[Fact]
	public void Coins_stay_at_zero_or_over_and_an_upgrade_climbs_its_price_ladder()
	{
		// A negative amount stops at zero rather than going below it.
		Data.AddCoins(-5);
		Assert.Equal(0, Data.GetCoins());
		Data.AddCoins(199);
		// 199 coins are one short of the first armor price of 200, and no upgrade is reported as
		// ready.
		Assert.False(Data.HasUpgradeToUnlock());
		// 199 + 2901 = 3100, exactly 200 + 500 + 900 + 1500, so the loop climbs the ladder until
		// the price reads -1 and nothing is left.
		Data.AddCoins(2901);
		List<int> prices = new List<int>();
		while(Data.GetNextArmorUpgradePrice() != -1)
		{
			prices.Add(Data.GetNextArmorUpgradePrice());
			Data.BuyArmorUpgrade();
		}
		Assert.Equal(new[] { 200, 500, 900, 1500 }, prices);
		Assert.Equal(0, Data.GetCoins());
		// Four armor upgrades give a coefficient of 0.76 and leave the rainbow one at 1.
		Assert.Equal(0.76f, Data.GetArmorCoeff());
		Assert.Equal(1f, Data.GetRainbowUpgradeCoeff());
	}

	[Fact]
	public void Gifts_rate_share_and_coins_for_ads_wait_their_turn()
	{
		// Two endless games and a gift time of now make the gift due.
		Data.OnEndEndlessGame(5, 1);
		Data.OnEndEndlessGame(5, 1);
		SetSaved("nextGiftTime", DateTime.Now);
		Assert.True(Data.NeedShowGift());
		Data.OnShowGift();
		// Once shown, the gift isn't due again, even when its time has come, until it is given.
		SetSaved("nextGiftTime", DateTime.Now);
		Assert.False(Data.NeedShowGift());
		// The first gift is 200 coins; each give then sets the next wait, 5 minutes, then 30, then
		// 6 hours, and the second gift is 80 or 100.
		Assert.Equal(200, Data.GetGiftValue());
		Data.OnGiveGift();
		// The low ends of these ranges leave room for the time that passes between the give and
		// the check.
		Assert.InRange(Data.GetGiftTime().TotalMinutes, 4.9, 5);
		Assert.Contains(Data.GetGiftValue(), new[] { 80, 100 });
		Data.OnGiveGift();
		Assert.InRange(Data.GetGiftTime().TotalMinutes, 29.9, 30);
		Data.OnGiveGift();
		Assert.InRange(Data.GetGiftTime().TotalHours, 5.99, 6);

		// A score of 11 makes the share offer eligible; 10 does not.
		Assert.False(Data.CanShowShare(10));
		Assert.True(Data.CanShowShare(11));
		// After an offer, two more endless games are not enough, and the third makes it eligible
		// again.
		Data.OnShowShareOffer();
		Data.OnEndEndlessGame(5, 1);
		Data.OnEndEndlessGame(5, 1);
		Assert.False(Data.CanShowShare(11));
		Data.OnEndEndlessGame(5, 1);
		Assert.True(Data.CanShowShare(11));

		// The rate prompt stays off through these 15 challenge games and is due after them.
		for(int i = 0; i < 15; ++i)
		{
			Assert.False(Data.NeedShowRate());
			Data.OnEndChallengeGame(false);
		}
		Assert.True(Data.NeedShowRate());
		Data.OnShowRate();
		Assert.False(Data.NeedShowRate());
		// After a rate click the prompt stays off, even with the countdown forced to 0.
		Data.OnRateClick();
		SetSaved("gameplaysBeforeShowRate", 0);
		Assert.False(Data.NeedShowRate());

		Assert.False(Data.NeedShowTimer());
		// Taking coins for an ad starts the wait timer.
		Data.OnGiveCoinsForAds();
		Assert.True(Data.NeedShowTimer());
	}

	[Fact]
	public void Random_skins_come_from_the_locked_ones_and_hats_describe_their_challenge()
	{
		// Unlocking skins 1 to 29 leaves 30 as the only locked one, so the random pick must be it;
		// once 30 is unlocked too, -1 means none is left.
		for(int id = 1; id < 30; ++id)
			Data.UnlockNewSkin(id);
		Assert.Equal(30, Data.GetRandomSkinID());
		Data.UnlockNewSkin(30);
		Assert.Equal(-1, Data.GetRandomSkinID());
		Assert.False(Data.HasLockedSkins());
		// Hat 0 has an empty description and hat 8 a placeholder text.
		Assert.Equal("", Data.GetHatChallengeDesctiption(0));
		Assert.Equal("Play 10 endless games", Data.GetHatChallengeDesctiption(1));
		Assert.Equal("coming soon", Data.GetHatChallengeDesctiption(8));
	}

	[Fact]
	public void Visits_on_following_days_make_a_streak_and_remote_settings_replace_defaults()
	{
		// Each row sets the earlier visits as hours before now, replacing the previous row's list;
		// OnVisitGame adds the current visit and the streak is counted from them, so visits 70, 40
		// and 20 hours ago give 2 days.
		foreach((double[] hoursAgo, int days) in new[] { (new[] { 70.0, 40, 20 }, 2), (new[] { 50.0, 30 }, 1), (new[] { 80.0 }, 0) })
		{
			SetSaved("visitDates", new List<DateTime>(Array.ConvertAll(hoursAgo, h => DateTime.Now.AddHours(-h))));
			Data.OnVisitGame();
			Assert.Equal(days, Data.CalcPlayDaysInARow());
		}
		// Load reads this file and overwrites only the named constants: INTERSTITIALS_FREQUENCY
		// keeps 3, and the printed hidden banner shows that Load also hands the settings to
		// AdsManger.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "remote_settings.txt"), "ADS_REWARD_AMOUNT=77\nHAS_BOTTOM_BANNER=false\n");
		Data.Load();
		Assert.Equal((77, 3, false), (Constants.ADS_REWARD_AMOUNT, Constants.INTERSTITIALS_FREQUENCY, Constants.HAS_BOTTOM_BANNER));
		Assert.Contains("ads: bottom banner hidden", output.ToString());
		// Constants are static and outlive the test, so these values are set back for the tests
		// that follow.
		Constants.ADS_REWARD_AMOUNT = 50;
		Constants.HAS_BOTTOM_BANNER = true;
	}
}
