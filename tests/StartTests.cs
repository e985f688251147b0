/*
 * Starts the scene through GameStarter and checks the opening states, a challenge's transition
 * into play and the griffin's reaction to hits. The griffin test builds its object alone, without
 * Start, and calls the private trigger handler by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartTests : Game
{
	[Fact]
	public void The_start_loads_progress_records_the_visit_and_shows_the_menu_over_the_play_field()
	{
		// Load comes first because Save writes nothing before it; the saved 70 coins must then
		// reach the play field's coin panel after a fresh start.
		Data.Load();
		Data.AddCoins(70);
		Data.Save();
		ForgetSingletons();
		Start();
		Assert.Equal(new[] { typeof(PlayState), typeof(MainMenuState) }, States);
		Assert.Equal("70", PlayState.GetInstance().coinsPanel.label.text);
		Assert.Equal("endless", Level);
		// Starting records exactly one visit.
		Assert.Single((List<DateTime>)Saved("visitDates"));
	}

	[Fact]
	public void A_challenge_starts_behind_a_white_fade_and_a_shade_out()
	{
		Start();
		DNStateManager.GetInstance().PushState<ChallengeToPlayStateTransitionState>().SetData(1, false);
		// At 0.3 s the white fade still covers the screen; by 0.5 s the lake level is loaded under
		// a shade-out, which is gone by 1.0 s.
		Run(0.3f);
		Assert.IsType<ChallengeToPlayStateTransitionState>(Top);
		Run(0.2f);
		Assert.Equal(new[] { typeof(PlayState), typeof(ShadeOutState) }, States);
		Assert.Equal("lake", Level);
		// Challenge 1 is a water level, and starting it marks a challenge as played.
		Assert.True(PlayState.GetInstance().IsWaterLevel());
		Assert.True(Data.ChallengePlayed());
		Run(0.5f);
		Assert.Equal(new[] { typeof(PlayState) }, States);
	}

	[Fact]
	public void The_griffin_hops_with_its_sound_and_frame_when_an_arrow_head_hits_it()
	{
		GameObject griffin = new GameObject("griffin");
		SpriteRenderer sprite = griffin.AddComponent<SpriteRenderer>();
		griffin.AddComponent<DNFrameAnimation>().frames = new[] { Resources.Load<Sprite>("white"), Resources.Load<Sprite>("coin"), Resources.Load<Sprite>("hat") };
		GriffinController controller = griffin.AddComponent<GriffinController>();
		griffin.transform.localPosition = new Vector3(100, 200);
		Run(0.1f);
		MethodInfo hit = typeof(GriffinController).GetMethod("OnTriggerEnter2D", BindingFlags.NonPublic | BindingFlags.Instance);
		// Builds a collider on a new object with the given tag and hands it to the handler.
		void HitBy(string tag) => hit.Invoke(controller, new object[] { new GameObject { tag = tag }.AddComponent<Collider2D>() });
		// A plain arrow doesn't move the griffin.
		HitBy("arrow");
		Run(0.2f);
		Assert.Equal(200, griffin.transform.localPosition.y);
		// An arrow head moves the frame on to the second sprite, plays the sound at 0.4 and lifts
		// the griffin to about 218 in 0.2 s; after a second hit it is back at its start within 0.5
		// s, showing the third frame.
		HitBy("arrow_head");
		Assert.Equal("coin", sprite.sprite.name);
		Assert.Contains("sound griffin at volume 0.4", output.ToString());
		Run(0.2f);
		Assert.Equal(218, griffin.transform.localPosition.y, 1);
		HitBy("arrow_head");
		Run(0.5f);
		Assert.Equal((100f, 200f), (griffin.transform.localPosition.x, griffin.transform.localPosition.y));
		Assert.Equal("hat", sprite.sprite.name);
		// Dispose destroys only the state manager and the scene, so this object is destroyed here.
		UnityEngine.Object.Destroy(griffin);
	}
}
