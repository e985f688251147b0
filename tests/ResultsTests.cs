/*
 * Pushes the results screen as a finished round would, with InitData's record flag and score, then
 * follows its lines and buttons to the screens they lead to: share, leaderboard, new hats, the
 * rate prompt, the gift and a new skin. Most tests first set GameData so that a rule is met, then
 * run frames and check which state is on top.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The results screen and where it leads, pushed as the play field does at a round's end.</summary>
public class ResultsTests : Game
{
	LoseState Results(bool highscore, int score)
	{
		LoseState lose = Push<LoseState>("losestate");
		lose.InitData(highscore, score);
		return lose;
	}

	[Fact]
	public void Record_slides_in_flashes_a_photo_to_share_and_restart_goes_to_the_menu()
	{
		Start();
		Data.OnEndEndlessGame(20, 1);
		// 30 beats the earlier 20, so this call returns true and the screen opens as a record.
		LoseState lose = Results(Data.OnEndEndlessGame(30, 1), 30);
		Run(0.1f);
		// The panel starts below the screen and slides up to 0 within about a second.
		Assert.True(lose.container.transform.localPosition.y < -1000);
		// These taps come during the slide-in, yet the leaderboard request still shows in the
		// output checked below.
		Press(lose.buttonShare);
		Press(lose.buttonLeaderboard);
		Run(1f);
		Assert.Equal(0, lose.container.transform.localPosition.y);
		Assert.True(lose.ribbonRecord.activeSelf);
		Assert.False(lose.bestScoreLabel.gameObject.activeSelf);
		Run(4.5f);
		// After 4.5 s more, the last child is the photo, shrunk to a quarter and resting 10 units
		// below the share button.
		Transform photo = lose.transform.GetChild(lose.transform.childCount - 1);
		Assert.Equal(lose.buttonShare.transform.position.y - 10, photo.position.y, 2);
		Assert.Equal(0.25f, photo.localScale.x, 2);
		// Sharing now carries the screenshot prepared for the photo, with the record score in the
		// text.
		Press(lose.buttonShare);
		string said = output.ToString();
		Assert.Contains("sound photo", said);
		Assert.Contains("games: leaderboard", said);
		Assert.Contains("share: My new record is 30! Can you beat it?\nhttps://play.google.com/store/apps/details?id=com.example.game.free.gibbets3 (with screenshot)", said);
		Press(lose.buttonRestart);
		Run(0.9f);
		Assert.False(lose);
		Assert.IsType<MainMenuState>(Top);
		// Restart leads to the main menu, with the play field's first child moved to x -1000.
		Assert.Equal(-1000, PlayState.GetInstance().transform.GetChild(0).localPosition.x);
	}

	[Fact]
	public void A_new_hat_holds_the_results_until_its_screen_and_the_next_hat_follows()
	{
		Start();
		// Ten endless games scoring 60 unlock hat 1 (10 endless games) and also meet the 50 point
		// hat.
		for(int i = 0; i < 10; ++i)
			Data.OnEndEndlessGame(60, 1);
		LoseState lose = Results(false, 60);
		Run(1f);
		// Restart and back don't leave while a hat is pending: the results stay on top, and the
		// hat screen comes 0.5 s later.
		Press(lose.buttonRestart);
		Back();
		Assert.True(Data.IsHatUnlocked(1));
		Assert.Same(lose, Top);
		Run(0.5f);
		Assert.Equal(0, lose.container.transform.localPosition.x);
		HatUnlockedState hat = Assert.IsType<HatUnlockedState>(Top);
		Assert.Equal("Play 10 endless games", hat.description.text);
		// Closing one hat screen brings the screen of the next unlocked hat.
		Press(hat.buttonBack);
		Run(0.6f);
		Assert.Equal("Score 50 points", Assert.IsType<HatUnlockedState>(Top).description.text);
	}

	[Fact]
	public void Without_a_new_hat_back_works_at_once_and_only_endless_games_count_for_hats()
	{
		Start();
		// Nine endless games plus one challenge game make ten, but hat 1 stays locked because only
		// endless games count; with no hat pending, back goes straight to the menu.
		for(int i = 0; i < 9; ++i)
			Data.OnEndEndlessGame(5, 1);
		Data.OnEndChallengeGame(false);
		Results(false, 5);
		Run(0.1f);
		Back();
		Run(0.9f);
		Assert.False(Data.IsHatUnlocked(1));
		Assert.IsType<MainMenuState>(Top);
	}

	[Fact]
	public void The_rate_prompt_comes_at_1_9_s_and_rating_stops_it()
	{
		Start();
		// A countdown of 0 makes the rate prompt due now.
		SetSaved("gameplaysBeforeShowRate", 0);
		Results(false, 16);
		// At 1.8 s the results are still on top; by 2.0 s the rate screen is, and its button opens
		// the store page and stops further prompts.
		Run(1.8f);
		Assert.IsType<LoseState>(Top);
		Run(0.2f);
		Press(Assert.IsType<RateState>(Top).buttonRate);
		Assert.Contains("open market://details?id=com.example.game.free.gibbets3", output.ToString());
		Assert.False(Data.NeedShowRate());
	}

	[Fact]
	public void No_rate_prompt_for_a_score_of_15_or_once_the_results_are_leaving()
	{
		Start();
		SetSaved("gameplaysBeforeShowRate", 0);
		// A score of 15 gets no prompt even after 2 s; 16 would, but restart at 1.5 s sets the
		// results leaving, and the prompt never comes.
		LoseState lose = Results(false, 15);
		Run(2f);
		Assert.Same(lose, Top);
		DNStateManager.GetInstance().PopState();
		lose = Results(false, 16);
		Run(1.5f);
		Press(lose.buttonRestart);
		Run(0.5f);
		Assert.Same(lose, Top);
	}

	[Fact]
	public void The_gift_line_leads_to_the_gift_and_back_counts_the_coins_up()
	{
		Start();
		Data.OnEndEndlessGame(5, 1);
		Data.OnEndEndlessGame(5, 1);
		// Two endless games and a gift time of now make the gift due, so the first line of the
		// results offers it.
		SetSaved("nextGiftTime", DateTime.Now);
		LoseState lose = Results(false, 5);
		Run(1f);
		Transform line = lose.container.transform.GetChild(0);
		Assert.Equal("Take your free gift!", line.GetComponentsInChildren<UnityEngine.UI.Text>()[0].text);
		Press(line);
		GiftState gift = Assert.IsType<GiftState>(Top);
		// The 200 coins are credited as soon as the gift screen opens.
		Assert.Equal(200, Data.GetCoins());
		// After 4.3 s its coin text is fully opaque and coin sprites have appeared on the play
		// field.
		Run(4.3f);
		Assert.Equal(1, gift.coinsText.color.a);
		Assert.Contains(PlayState.GetInstance().GetComponentsInChildren<SpriteRenderer>(), coin => coin.gameObject.name == "coin");
		Press(gift.buttonBack);
		// Closing schedules the next-gift notification; the printed prefix fits a whole-second
		// delay just under 300 s, the 5 minutes that follow a first gift.
		Assert.Contains("notification 1 in 29", output.ToString());
		Run(0.9f);
		Assert.Same(lose, Top);
		Assert.Equal(0, lose.container.transform.localPosition.x);
		// Once used, the gift line is gone, and the results' coin label counts up to 200 over the
		// next second.
		Assert.False(line);
		Run(1f);
		Assert.Equal("200", lose.coins.label.text);
	}

	[Fact]
	public void The_new_skin_line_pays_and_unlocks_a_locked_skin()
	{
		Start();
		Data.AddCoins(600);
		LoseState lose = Results(false, 5);
		Run(1f);
		// With 600 coins the first line offers a new skin; it costs 500, so 100 are left.
		Press(lose.container.transform.GetChild(0));
		Assert.Equal(100, Data.GetCoins());
		Run(0.9f);
		int id = int.Parse(Assert.IsType<UnlockNewSkinState>(Top).skinNumber.text);
		Assert.True(id > 0 && Data.IsSkinUnlocked(id));
		Assert.Equal(1, Data.GetUnlockedSkinsCount());
		Back();
		Run(0.9f);
		Assert.IsType<MainMenuState>(Top);
	}
}
