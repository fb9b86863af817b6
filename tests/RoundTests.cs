/*
 * Drives whole rounds of the ring game through the test host and checks the resulting shared
 * state. The game is started from the menu with Play, and Put launches chosen pool elements at set
 * angles. Frames are then run, and the checks read score, pace, power-up and bonus flags, and UI
 * labels. Several tests also check the menu, colour and restart paths that follow a game over.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
	static ElementManager EM => ElementManager._instance;
	static PlayerControll Ring => PlayerControll._instance;
	/// <summary>
	/// Used through Ahead: the ring's z angle falls as it turns, so a later reading minus an
	/// earlier one counts degrees turned.
	/// </summary>
	static float RingZ => Ring.transform.localEulerAngles.z;
	static float CharY => Ring.CharacterParent.transform.localPosition.y;
	/// <summary>
	/// Every pooled element, in the order triangles inner, triangles outer, points inner, points
	/// outer, then the two stars; the wave tests search this order for the first element in use.
	/// </summary>
	static RoundElement[] All => EM.TriIN.Concat(EM.TriOUT).Concat(EM.PointsIN).Concat(EM.PointsOUT).Append(EM.StarIN).Append(EM.StarOUT).ToArray();

	/// <summary>Play pressed on the menu; 0.2 s later the ring turns and takes taps. Tutorial 0: no waves until a tap.</summary>
	static void Play(int tutorial = 0)
	{
		GameData.TutorialShown = tutorial;
		Ring.StartGame();
		Host.Run(0.2f);
	}

	/// <summary>Launches an element angle degrees ahead of the character, as the waves do.</summary>
	static void Put(RoundElement e, float angle)
	{
		// Assumes the triangle shape types come first in the enum, so any value up to TriAngleOUT
		// takes the triangle launcher.
		bool tri = e.shapeType <= RoundElement.ShapeType.TriAngleOUT;
		// The launchers are private, so they are reached by reflection; the point launcher takes
		// two further arguments, passed here as false and 0.
		typeof(ElementManager).GetMethod(tri ? "LaunchTri" : "LaunchPoint", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(EM, tri ? new object[] { e, angle } : new object[] { e, angle, false, 0f });
	}

	/// <summary>
	/// C# % keeps the sign of the dividend, so 360 is added before a second modulo: from 10 to 350
	/// gives -340 % 360 = -340, then 20.
	/// </summary>
	static float Ahead(float from, float to) => ((from - to) % 360 + 360) % 360;

	static void PowerUp()
	{
		// Holding Z for one frame starts a power-up, as the pace and colour tests rely on.
		Host.HoldKey(KeyCode.Z);
		Host.Frame();
		Host.ReleaseKey(KeyCode.Z);
	}

	[Fact]
	public void Ring_turns_and_tap_flips_side()
	{
		BootToMenu();
		Play(1);
		float z = RingZ;
		Host.Run(0.25f);
		// 0.25 s at 90 × 1.38 per second gives about 31.05 degrees before the first tap.
		Assert.Equal(0.25f * 90 * 1.38f, Ahead(z, RingZ), 0.1f);
		Host.Tap();
		Host.Frame();
		Assert.True(PlayerControll.isOut);
		Assert.Equal(166f, CharY);
		// A second PlayerControll coming up must not reset the side or take over the shared
		// localTransform.
		new GameObject("Copy").AddComponent<PlayerControll>(); // a second one, as a scene load brings
		Host.Frame();
		Assert.True(PlayerControll.isOut);
		Assert.Same(Ring.transform, PlayerControll.localTransform);
		Assert.Equal(1.4f, ElementManager.invokeTime, 4);
		// 0.32 × 1.4 / 1.65 ≈ 0.2715.
		Assert.Equal(0.32f * 1.4f / 1.65f, ElementManager.triWaitTime, 4);
		z = RingZ;
		Host.Run(0.25f);
		// After the first tap the ring turns at a flat 90 degrees per second, 22.5 degrees here.
		Assert.Equal(0.25f * 90, Ahead(z, RingZ), 0.1f);
		Host.Tap();
		Host.Frame();
		Assert.False(PlayerControll.isOut);
		Assert.Equal(120f, CharY);
	}

	/// <summary>
	/// With score 30 the pace is 1.2 and with 90 it is 0.95, but during a power-up a tap leaves it
	/// at 0.35.
	/// </summary>
	[Theory]
	[InlineData(30, false, 1.2f)]
	[InlineData(90, false, 0.95f)]
	[InlineData(30, true, 0.35f)]
	public void Tap_sets_pace_from_score_but_not_in_power_up(int score, bool bonus, float pace)
	{
		BootToMenu();
		Play(1);
		if (bonus) PowerUp();
		GameData.currentScore = score;
		Host.Tap();
		Host.Frame();
		Assert.Equal(pace, ElementManager.invokeTime, 4);
	}

	[Fact]
	public void Waves_launch_ahead_and_reschedule()
	{
		BootToMenu();
		Play(1);
		RoundElement first = null;
		float z = 0;
		// Polls at most 30 frames for the first element a wave takes out of the pool.
		for (int f = 0; f < 30 && first == null; f++)
		{
			Host.Frame();
			first = All.FirstOrDefault(e => !e.isAvailable);
			z = RingZ;
		}
		Assert.Same(EM.TriIN[0], first);
		Assert.True(first.gameObject.activeSelf);
		// The first wave puts its triangle 100 degrees ahead of where the ring stood that frame.
		Assert.Equal(100f, Ahead(z, first.transform.localEulerAngles.z), 1);
		Assert.True(EM.IsInvoking("GenerateTri"));
		Host.Run(0.4f);
		Assert.True(All.Count(e => !e.isAvailable) > 1);
	}

	[Fact]
	public void GenerateTri_before_start_does_nothing()
	{
		BootToMenu();
		EM.GenerateTri();
		Host.Run(0.5f);
		// Before a round starts, GenerateTri shows nothing and does not schedule itself again.
		Assert.All(All, e => Assert.False(e.gameObject.activeSelf));
		Assert.False(EM.IsInvoking("GenerateTri"));
	}

	[Fact]
	public void Passing_obstacle_on_other_side_scores_and_saves_best()
	{
		BootToMenu();
		Play();
		RoundElement tri = EM.TriOUT[0];
		// The character stays inside without a tap, so an outer triangle 40 degrees ahead is
		// passed and scores.
		Put(tri, 40);
		Host.Run(0.9f);
		Assert.True(GameData.isStarted);
		Assert.Equal(1, GameData.currentScore);
		Assert.Equal("1", UI.gameplay.score.text);
		Assert.True(GameData.isScoreBeat);
		Assert.Equal("1", UI.gameover.HighScore.text);
		Assert.Equal(0, GameData.scoretoBeat);
		Assert.False(tri.gameObject.activeSelf);
		Assert.True(tri.isAvailable);
		// Relaunching and booting again shows the best score of 1 was saved.
		Launch();
		Boot();
		Assert.Equal(1, GameData.normalHighScore);
	}

	[Fact]
	public void Score_under_best_is_not_saved()
	{
		BootToMenu();
		GameData.normalHighScore = 5;
		Play();
		Put(EM.TriOUT[0], 40);
		Host.Run(0.5f);
		Assert.Equal(1, GameData.currentScore);
		Assert.False(GameData.isScoreBeat);
		Assert.Equal(5, GameData.normalHighScore);
	}

	[Fact]
	public void Element_grows_to_full_width_and_halts_while_paused()
	{
		BootToMenu();
		Play();
		RoundElement e = EM.TriIN[0];
		Put(e, 180);
		Host.Run(0.2f);
		int w = e.childSprite.width;
		// 0.2 s after launch the sprite is 10 to 13 wide; it ends at 23 once growth is done.
		Assert.InRange(w, 10, 13);
		UI.CrossPromoPause();
		Host.Run(0.3f);
		Assert.Equal(w, e.childSprite.width);
		// Setting timeScale back to 1 resumes the growth.
		Time.timeScale = 1;
		Host.Run(0.3f);
		Assert.Equal(23, e.childSprite.width);
		Assert.False(e.isStart);
	}

	[Fact]
	public void Coin_touched_counts_and_missed_coin_fades()
	{
		BootToMenu();
		Play();
		RoundElement got = EM.PointsIN[0], missed = EM.PointsOUT[0];
		Put(got, 30);
		Put(missed, 30);
		Host.Run(0.45f);
		Assert.Equal(1, GameData.coinCount);
		Assert.Equal("1", UI.gameplay.coin.text);
		Assert.False(got.gameObject.activeSelf);
		Assert.True(missed.gameObject.activeSelf);
		// A missed coin stays active and shrinks toward zero scale, then leaves and returns to the
		// pool about 0.5 s later.
		Assert.Equal(Vector3.zero, missed.ts.to);
		Host.Run(0.5f);
		Assert.False(missed.gameObject.activeSelf);
		Assert.True(missed.isAvailable);
	}

	[Fact]
	public void Star_starts_power_up_and_obstacles_then_score()
	{
		BootToMenu();
		Play();
		Put(EM.StarIN, 30);
		Host.Run(0.3f);
		Assert.True(ElementManager.isBonusPowerup);
		Assert.Equal(2.1f, PlayerControll.GlobalSpeed);
		Assert.True(Ring.shield.gameObject.activeSelf);
		Assert.True(Ring.bonusTrailParticle.activeSelf);
		Assert.Equal(0.35f, ElementManager.invokeTime);
		Assert.False(EM.StarIN.gameObject.activeSelf);
		RoundElement tri = EM.TriIN[0];
		Put(tri, 10);
		// Waits up to 30 frames for the shielded pass to score.
		for (int f = 0; f < 30 && GameData.currentScore == 0; f++) Host.Frame();
		Assert.True(GameData.isStarted);
		Assert.Equal(1, GameData.currentScore);
		// The triangle is stopped rather than ending the round, and a stopped one scores only
		// once.
		Assert.True(tri.isStop);
		Host.Run(0.3f);
		Assert.Equal(1, GameData.currentScore);
	}

	[Fact]
	public void Power_up_end_eases_speed_then_resets_pace()
	{
		BootToMenu();
		Play();
		PowerUp();
		// A tiny remaining time makes the power-up expire on the next frame, after which
		// bonus_Time is set above 99 while the slowdown runs.
		GameLogic.bonus_Time = 0.01f;
		Host.Frame();
		Assert.True(GameLogic.bonus_Time > 99);
		Host.Run(0.6f);
		// Speed eases from 2.1 toward 1, near 1.55 at 0.6 s, and the shield stays on until it
		// reaches 1.
		Assert.Equal(1.55f, PlayerControll.GlobalSpeed, 1);
		Assert.True(Ring.shield.gameObject.activeSelf);
		Host.Run(0.65f);
		Assert.Equal(1f, PlayerControll.GlobalSpeed);
		Assert.Equal(1.75f, ElementManager.invokeTime);
		Assert.False(Ring.shield.gameObject.activeSelf);
		Assert.InRange(GameLogic.bonus_Time, 3.9f, 4f);
		Host.Run(1f);
		Assert.False(ElementManager.isBonusPowerup);
	}

	[Fact]
	public void After_bonus_wait_next_wave_carries_star()
	{
		BootToMenu();
		// With this wait the bonus becomes eligible within 0.1 s, and the next wave after that
		// carries a star and clears eligibility.
		GameData.BonusWaitTime = 10.2f;
		Play(1);
		Host.Run(0.1f);
		Assert.True(ElementManager.isBonusEligible);
		Host.Run(0.55f);
		Assert.True(EM.StarIN.gameObject.activeSelf || EM.StarOUT.gameObject.activeSelf);
		Assert.False(ElementManager.isBonusEligible);
	}

	[Fact]
	public void Leaving_missed_star_clears_bonus_eligibility()
	{
		BootToMenu();
		GameData.BonusWaitTime = 10.1f;
		Play();
		Assert.True(ElementManager.isBonusEligible);
		Put(EM.StarOUT, 30);
		Host.Run(0.35f);
		Assert.False(ElementManager.isBonusEligible);
		Assert.InRange(GameLogic.bonus_Eligible_Timer, 0f, 0.1f);
		Assert.False(ElementManager.isBonusPowerup);
	}

	[Fact]
	public void Obstacle_on_own_side_ends_round()
	{
		BootToMenu();
		// A first round turns the ring a minute without a tap and ends; then a minute in the menu.
		// The character must not drift off the ring meanwhile.
		Play();
		// The ring runs a minute untouched, an inner triangle at 30 degrees ends that round, then
		// a minute passes in the menu.
		Host.Run(60f);
		Put(EM.TriIN[2], 30);
		Host.Run(60f);
		Play();
		RoundElement hit = EM.TriIN[0];
		Put(hit, 30);
		// The other triangle and the coin must be cleared when the round ends; only the hit
		// element stays.
		Put(EM.TriIN[1], 90);
		Put(EM.PointsOUT[0], 60);
		Host.Run(0.3f);
		Assert.False(GameData.isStarted);
		Assert.Same(hit, RoundElement.currentStuckElement);
		Assert.True(hit.gameObject.activeSelf);
		Assert.False(EM.TriIN[1].gameObject.activeSelf);
		Assert.False(EM.PointsOUT[0].gameObject.activeSelf);
		Assert.Equal(0f, Ring.characterPanel.alpha);
		Assert.True(UI.effects.ngui_Collison_Effect.activeSelf);
		Assert.NotEmpty(UI.gameplay.Maincam.GetComponents<iTween>());
		// After the second game over the third gradient shows; after the first, the second shows.
		Assert.Equal(new[] { false, false, true }, UI.mainMenu.RadialGradient.Select(g => g.activeSelf));
		Assert.Equal(2, GameData.gameover_Count);
		Assert.False(PlayerControll.isStartAvaiable);
		// Start is blocked for 1.8 s after the hit, and the hit element is hidden by then.
		Host.Run(1.8f);
		Assert.True(PlayerControll.isStartAvaiable);
		Assert.False(hit.gameObject.activeSelf);
	}

	[Fact]
	public void Outer_obstacle_ends_round_and_is_kept_with_sound_faded()
	{
		BootToMenu();
		Play();
		// Tapping moves the character outside, so an outer triangle is the one that hits.
		Host.Tap();
		Host.Frame();
		RoundElement hit = EM.TriOUT[0];
		Put(hit, 30);
		Host.Run(0.4f);
		Assert.False(GameData.isStarted);
		Assert.Same(hit, RoundElement.currentStuckElement);
		Host.Run(0.5f);
		Assert.True(hit.gameObject.activeSelf);
		Assert.Equal(0f, hit.outerAudioSource.volume);
	}

	[Fact]
	public void Touch_after_round_end_counts_nothing()
	{
		BootToMenu();
		Play();
		Put(EM.TriIN[0], 30);
		Host.Run(0.3f);
		// An element at 0 degrees touches at once, but after the round has ended it must add no
		// second game over.
		Put(EM.TriIN[1], 0);
		Host.Run(0.1f);
		Assert.Equal(1, GameData.gameover_Count);
		Assert.True(UI.mainMenu.RadialGradient[1].activeSelf);
	}

	[Fact]
	public void Restart_clears_screenshot_and_starts_round()
	{
		BootToMenu();
		Play(1);
		RoundElement hit = EM.TriIN[0];
		Put(hit, 30);
		Host.Run(0.3f);
		// Any non-null bytes; RestartGame must clear them at once.
		ScreenShot.imageBytes = new byte[1];
		GameLogic._instance.RestartGame();
		Assert.Null(ScreenShot.imageBytes);
		Assert.True(GameData.isStarted);
		Assert.Equal("0", UI.gameplay.score.text);
		Host.Run(1f);
		Assert.False(ScreenShot.isRead);
		Assert.Null(ScreenShot.imageBytes);
		Assert.True(GameData.isStarted);
		// The new round must launch its own elements, not only keep the one that was hit.
		Assert.Contains(All, e => e != hit && !e.isAvailable);
	}

	[Fact]
	public void Colours_cycle_and_tint_stars_shield_and_best()
	{
		BootToMenu();
		Play();
		PowerUp();
		UI.ScoreUpdate(1);
		var held = new List<int>();
		Material hot = UI._3d.hotspotMat;
		for (int f = 0; f < 100; f++)
		{
			Host.Frame();
			// Records which background colour the hotspot material shows each frame, adding an
			// index only when it changes.
			int i = System.Array.FindIndex(GameData.BGColors, c => (Color)c == hot.color);
			if (i >= 0 && (held.Count == 0 || held[held.Count - 1] != i)) held.Add(i);
			Assert.Equal(hot.color, EM.starINSprite.color);
			Assert.Equal(hot.color, EM.starOUTSprite.color);
			// The shield takes the hotspot colour with alpha 100 out of 255.
			Assert.Equal(RDGlobal.Color_Alpha(hot.color, 100), Ring.shield.color);
			Assert.Equal(hot.color, UI.gameover.bestscore_Label.color);
		}
		Assert.Equal(4, held.Count);
		// Over 100 frames four colours show in turn, each step one index forward and wrapping
		// after 3.
		Assert.All(held.Skip(1).Select((c, k) => (c - held[k] + 4) % 4), d => Assert.Equal(1, d));
	}

	[Fact]
	public void RandomizeBGTex_steps_and_wraps()
	{
		BootToMenu();
		// RandomizeBGTex steps the shown gradient 1, 2 and then back to 0.
		foreach (int expected in new[] { 1, 2, 0 })
		{
			GameLogic._instance.RandomizeBGTex();
			Assert.Equal(Enumerable.Range(0, 3).Select(i => i == expected), UI.mainMenu.bg_Gradient.Select(g => g.activeSelf));
		}
	}

	[Fact]
	public void Character_ForceExit_closes_window()
	{
		BootToMenu();
		Characters_cls.instance.characterWindow.SetActive(true);
		GameData.currentScreen = GameData.CurrentScreen.Character;
		GameLogic._instance.Character_ForceExit();
		Assert.False(Characters_cls.instance.characterWindow.activeSelf);
		Assert.Equal(GameData.CurrentScreen.MainMenu, GameData.currentScreen);
	}
}
