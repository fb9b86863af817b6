// Game-over offers, interstitial and banner, prize, rewarded video, character unlock, screenshot and
// cross-promotion, with the rules under them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android;
using UnityEngine;
using Xunit;

public class OfferTests : GameTest
{
	/// <summary>
	/// Shorthand for the gameplay widgets that most assertions here read.
	/// </summary>
	static NGUI_Manager.GamePlaySet P { get { return UI.gameplay; } }

	void Round()
	{
		BootToMenu();
		PlayerControll._instance.StartGame();
		Host.Frame();
	}

	// As BlackDot ends a round: the stuck element first, then GameOver.
	static void Over()
	{
		RoundElement.currentStuckElement = ElementManager._instance.TriIN[0];
		GameLogic._instance.GameOver();
	}

	/// <summary>
	/// Fails on any script error so far, then reopens on the same save folder and boots, so only
	/// saved data carries over.
	/// </summary>
	void Relaunch()
	{
		Assert.Empty(Host.Errors);
		Launch();
		Boot();
	}

	static int[] Unlocked()
	{
		// Checks characters 1 to 3 only, by their saved flags; character 0 is never counted.
		return Enumerable.Range(1, 3).Where(i => PlayerPrefs.GetInt("CharacterUnlocked" + i) == 1).ToArray();
	}

	(int, int) Png(string name)
	{
		byte[] b = File.ReadAllBytes(Path.Combine(Data, name));
		// Reads a big-endian 32-bit int at the given offset.
		Func<int, int> be = at => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
		// The first four bytes of the PNG signature; width and height are the IHDR fields at bytes
		// 16 and 20.
		Assert.Equal(0x89504E47u, (uint)be(0));
		return (be(16), be(20));
	}

	[Fact]
	public void Game_over_offers_the_video_button()
	{
		BootToMenu();
		GameData.TutorialShown = 1;
		// One round short of ADVideoCount, so this game over reaches the video offer and the count
		// returns to 0.
		GameData.video_Count = GameData.ADVideoCount - 1;
		PlayerControll._instance.StartGame();
		// Lets the round end by itself, capped at 900 frames so a round that never ends fails
		// instead of hanging.
		for (int n = 0; n < 900 && GameData.isStarted; n++) Host.Frame();
		Assert.False(GameData.isStarted);
		Host.Run(2);
		Assert.True(P.VideoEarnButton.activeSelf);
		Assert.False(P.CharacterUnlockButton.activeSelf || P.PrizeBtn.activeSelf);
		Assert.True(UI.iTweenObj.ExtraButtonSet.activeSelf);
		Assert.True(PlayerControll.isStartAvaiable);
		Assert.Equal(0, GameData.video_Count);
	}

	/// <summary>
	/// Priority worked through the rows: a pending video wins even with 200 coins; with no video,
	/// 100 coins offers the unlock and 99 falls to the prize; with everything unlocked and no prize
	/// count, nothing shows. With no gift yet and one game over the prize shows, but once a gift
	/// has been given it does not.
	/// </summary>
	[Theory]
	[InlineData(5, 200, false, 24, 1, 5, "VideoEarnButton")]
	[InlineData(0, 100, false, 24, 1, 5, "CharacterUnlockButton")]
	[InlineData(0, 99, false, 24, 1, 5, "PrizeBtn")]
	[InlineData(0, 200, true, 0, 1, 5, null)]
	[InlineData(0, 0, false, 0, 0, 1, "PrizeBtn")]
	[InlineData(0, 0, false, 0, 1, 1, null)]
	public void Game_over_offers_one_by_priority(int video, int coins, bool allUnlocked, int prize, int gift, int overs, string shown)
	{
		Round();
		if (allUnlocked) for (int i = 1; i < 4; i++) PlayerPrefs.SetInt("CharacterUnlocked" + i, 1);
		GameData.video_Count = video;
		GameData.coinCount = coins;
		GameData.prize_Count = prize;
		GameData.SurPrizeGift = gift;
		GameData.gameover_Count = overs;
		Over();
		Host.Run(2);
		foreach (GameObject b in new[] { P.VideoEarnButton, P.CharacterUnlockButton, P.PrizeBtn })
			Assert.Equal(b.name == shown, b.activeSelf);
		Assert.Equal(shown != null, UI.iTweenObj.ExtraButtonSet.activeSelf);
		Assert.True(PlayerControll.isStartAvaiable);
	}

	[Fact]
	public void Interstitial_shows_after_game_over_and_brings_the_menu_back()
	{
		Round();
		// One short of ADCount, so this game over bumps the counter without resetting it and holds
		// the start button until the interstitial.
		GameData.Counter_AD = GameData.ADCount - 1;
		Over();
		Host.Run(2);
		Assert.NotEqual(0, GameData.Counter_AD);
		Assert.False(PlayerControll.isStartAvaiable);
		// The interstitial appears within the next 0.2 s and resets Counter_AD to 0; a second
		// later start is allowed again and the banner stays hidden.
		Assert.Contains("interstitial shown", Log(() => Host.Run(0.2f)));
		Assert.Equal(0, GameData.Counter_AD);
		Host.Run(1);
		Assert.True(PlayerControll.isStartAvaiable);
		Assert.False(UnityPlayerActivity.bannerShowing);
	}

	/// <summary>
	/// Method 0 gates on the counter: 2 shows an ad and 1 does not. Method 1 gates on ADSeconds = 1
	/// of play time: 2.5 s shows one, 0.5 s does not even with counter 9, and a stopped timer never
	/// does. Premium never shows an ad. The banner shows exactly when no ad ran and the player is
	/// not premium.
	/// </summary>
	[Theory]
	[InlineData(0, 2, 0f, true, 0, true)]
	[InlineData(0, 1, 0f, true, 0, false)]
	[InlineData(0, 2, 0f, true, 1, false)]
	[InlineData(1, 0, 2.5f, true, 0, true)]
	[InlineData(1, 9, 0.5f, true, 0, false)]
	[InlineData(1, 0, 2.5f, false, 0, false)]
	[InlineData(1, 0, 2.5f, true, 1, false)]
	public void Interstitial_gates_and_banner(int method, int counter, float play, bool timer, int premium, bool ad)
	{
		Round();
		GameData.ADMethod = method;
		GameData.ADSeconds = 1;
		GameData.ADTimer = 0;
		GameData.Counter_AD = counter;
		GameData.Ach_Premium = premium;
		if (!timer) GameLogic._instance.StopAdsTimer();
		Host.Run(play);
		Over();
		Host.Run(3.2f);
		Assert.Equal(ad, GameData.Counter_AD == 0);
		Assert.True(PlayerControll.isStartAvaiable);
		Assert.Equal(!ad && premium == 0, UnityPlayerActivity.bannerShowing);
	}

	[Fact]
	public void Offer_waits_for_the_interstitial()
	{
		Round();
		// Counter 2 brings the interstitial due on this game over, and the video offer waits until
		// about 0.3 s after it.
		GameData.Counter_AD = 2;
		GameData.video_Count = 5;
		Over();
		Host.Run(2);
		Assert.True(GameData.isExtratoShow);
		Assert.False(UI.iTweenObj.ExtraButtonSet.activeSelf);
		Host.Run(0.3f);
		Assert.True(UI.iTweenObj.ExtraButtonSet.activeSelf);
		Assert.True(P.VideoEarnButton.activeSelf);
	}

	[Fact]
	public void Prize_button_pays_and_saves()
	{
		Round();
		// One game over with no gift yet gives the prize button, as in the priority theory.
		GameData.gameover_Count = 1;
		GameData.coinCount = 7;
		Over();
		Host.Run(2);
		Assert.True(P.PrizeBtn.activeSelf);
		int price = GameData.currentPrice;
		Assert.Equal("+" + price, P.gift_Rewardlbl1.text);
		GameLogic._instance.GivePrize();
		// The label shows 7 plus the price, and the relaunch shows both the coins and SurPrizeGift
		// = 1 were saved.
		Assert.Equal((7 + price).ToString(), P.coin.text);
		Assert.True(P.PrizeEarnBtn.activeSelf);
		Assert.False(P.PrizeBtn.activeSelf);
		Assert.Equal(0, GameData.prize_Count);
		Relaunch();
		Assert.Equal(7 + price, GameData.coinCount);
		Assert.Equal(1, GameData.SurPrizeGift);
	}

	[Fact]
	public void Prize_is_the_prize_point_or_five_more()
	{
		Round();
		GameData.Set_PrizePoint = 10;
		// Over eight game overs, on the launch's fixed seed, the price takes exactly
		// Set_PrizePoint (10) or five more (15).
		GameData.prize_Count = 30;
		var prices = new HashSet<int>();
		for (int n = 0; n < 8; n++)
		{
			Over();
			Host.Frame();
			prices.Add(GameData.currentPrice);
		}
		Assert.Equal(new[] { 10, 15 }, prices.OrderBy(p => p));
	}

	[Theory]
	[InlineData("GameLogic", "GivePrize")]
	[InlineData("GameLogic", "HeyZap_GiveReward")]
	[InlineData("CustomHeyZap", "ShowHeyZapRewarededVideoAd")]
	[InlineData("Climax", "MakeClimax")]
	public void Offers_are_refused_during_a_round(string obj, string method)
	{
		Round();
		// 150 coins would cover the 100 an unlock costs (130 becomes 30 in the unlock test), so
		// unchanged coins and no unlocked character show the refusal.
		GameData.coinCount = 150;
		GameData.currentPrice = 5;
		// The empty-string argument satisfies receivers that take a parameter.
		GameObject.Find(obj).SendMessage(method, "");
		Host.Run(0.2f);
		Assert.Equal(150, GameData.coinCount);
		Assert.Empty(Unlocked());
		Assert.False(P.PrizeEarnBtn.activeSelf || P.RewardButton.activeSelf);
	}

	[Fact]
	public void Video_button_pays_the_reward_and_resets_the_ad_gates()
	{
		Round();
		GameData.video_Count = GameData.ADVideoCount - 1;
		GameData.coinCount = 3;
		Over();
		Host.Run(2);
		Assert.True(P.VideoEarnButton.activeSelf);
		GameData.Counter_AD = 2;
		GameData.ADTimer = 30;
		CustomHeyZap.instance.ShowHeyZapRewarededVideoAd();
		// 3 coins plus the reward of 20 gives 23. The payout also clears both interstitial gates
		// and restarts the ads timer.
		Assert.Equal(23, GameData.coinCount);
		Assert.Equal("23", P.coin.text);
		Assert.Equal(0, GameData.Counter_AD);
		Assert.Equal(0f, GameData.ADTimer);
		Assert.True(P.RewardButton.activeSelf);
		Assert.False(P.VideoEarnButton.activeSelf);
		Assert.True(GameLogic._instance.isStartAdsTimer);
	}

	[Fact]
	public void Unlock_button_charges_and_unlocks_a_character_for_good()
	{
		Round();
		GameData.coinCount = 130;
		Over();
		Host.Run(2);
		Assert.True(P.CharacterUnlockButton.activeSelf);
		UnityEngine.Object.FindObjectOfType<Climax>().MakeClimax();
		// 130 - 100 = 30 coins left once the climax is triggered.
		Assert.Equal("30", P.coin.text);
		Host.Run(0.1f);
		int[] unlocked = Unlocked();
		Assert.Single(unlocked);
		Assert.True(UI.previewCharacters.window.activeSelf);
		// The preview window shows only the character that was unlocked.
		Assert.Equal(unlocked, Enumerable.Range(0, 4).Where(i => UI.previewCharacters.characters[i].activeSelf));
		Assert.False(P.CharacterUnlockButton.activeSelf);
		Relaunch();
		Assert.Equal(unlocked, Unlocked());
		Assert.Equal(30, GameData.coinCount);
	}

	[Fact]
	public void Climax_builds_up_then_unlocks()
	{
		BootToMenu();
		TweenScale ts = UnityEngine.Object.FindObjectOfType<Climax>().ts;
		// The build-up shortens and shrinks the tween over 0.3 s and unlocks nothing. The unlock
		// lands by 0.7 s and ends the climax.
		Climax.doClimax = true;
		Host.Run(0.3f);
		Assert.True(ts.duration < 0.3f && ts.to.x < 0.7f);
		Assert.Empty(Unlocked());
		Host.Run(0.4f);
		Assert.False(Climax.doClimax);
		Assert.Single(Unlocked());
		Assert.True(UI.previewCharacters.window.activeSelf);
	}

	[Fact]
	public void Screenshot_writes_numbered_pngs_of_the_screen()
	{
		Host.SetScreen(400, 300);
		BootToMenu();
		GameLogic._instance.TakeScreenShot();
		Host.Frame();
		GameLogic._instance.TakeScreenShot();
		Host.Frame();
		// Two captures are numbered 2 and 3 and keep the full 400x300 screen size.
		Assert.Equal((400, 300), Png("300Screenshot2.png"));
		Assert.Equal((400, 300), Png("300Screenshot3.png"));
	}

	[Fact]
	public void Character_capture_is_cropped_and_shared()
	{
		Host.SetScreen(400, 300);
		BootToMenu();
		ScreenShot.isCustomCharacterRead = true;
		string log = Log(Host.Frame);
		// The character capture is cropped to 400x180, saved as Screenshot1.png, and its path is
		// logged for sharing.
		Assert.Equal((400, 180), Png("Screenshot1.png"));
		Assert.Contains("share " + Path.Combine(Data, "Screenshot1.png"), log);
		ScreenShot.isCustomRead = true;
		Host.Frame();
		Assert.True(File.Exists(Path.Combine(Data, "ScoreShare.png")));
	}

	// Entry i: a (10+i)x(20+i) PNG, redirect .../r<i>, bundle b<i>.
	void Promo(string indexes, string freqs, string installed = "")
	{
		// One entry per space-separated index: entry i gets its own image, redirect and bundle id.
		var n = Enumerable.Range(0, indexes.Split(' ').Length);
		CustomCrossPromo.imagelinkString = string.Join(";", n.Select(i =>
		{
			string f = Path.Combine(Data, "p" + i + ".png");
			File.WriteAllBytes(f, new Texture2D(10 + i, 20 + i).EncodeToPNG());
			return "file://" + f;
		}));
		CustomCrossPromo.reDirectString = string.Join(";", n.Select(i => "https://example.com/r" + i));
		CustomCrossPromo.BundleidString = string.Join(" ", n.Select(i => "b" + i));
		CustomCrossPromo.frequencyString = freqs;
		CustomCrossPromo.IndexString = indexes;
		UnityPlayer.currentActivity.packageManager.installed.AddRange(installed.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		// Promotion is set up from the strings, and the frame lets the image load.
		CustomCrossPromo.instance.initCrossPromo();
		Host.Frame();
	}

	/// <summary>
	/// The index string of the entry picked for this launch.
	/// </summary>
	static string Shown { get { return CustomCrossPromo.Indexs[CustomCrossPromo.SelectedIndex]; } }

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Cross_promo_shows_the_pick_until_a_button(bool yes)
	{
		BootToMenu();
		Promo("1 2", "1 1");
		CustomCrossPromo p = CustomCrossPromo.instance;
		Assert.True(p.croospromoTweenAlpha.gameObject.activeSelf);
		// On a first launch entry 1 (image 11x21) is picked, and time is paused while the
		// promotion shows.
		Assert.Equal((11, 21), (p.promoTexture.mainTexture.width, p.promoTexture.mainTexture.height));
		Assert.Equal(0, Time.timeScale);
		// Either button closes the promotion, frees the texture and restores timeScale 1; only Yes
		// opens entry 1's redirect.
		string log = Log(yes ? p.YesClick : p.NoClick);
		Assert.Equal(yes, log.Contains("OpenURL: https://example.com/r1"));
		Assert.False(p.croospromoTweenAlpha.gameObject.activeSelf);
		Assert.Null(p.promoTexture.mainTexture);
		Assert.Equal(1, Time.timeScale);
	}

	/// <summary>
	/// Each relaunch shows the next pick. With "1 3 2" and frequencies all 1 it runs 3 2 1 3;
	/// frequencies "1 2 2" repeat those entries: 3 3 2 2 1. An installed bundle drops its entry (b1
	/// is index 3), so only 2 and 1 alternate.
	/// </summary>
	[Theory]
	[InlineData("1 3 2", "1 1 1", "", "3 2 1 3")]
	[InlineData("1 3 2", "1 2 2", "", "3 3 2 2 1")]
	[InlineData("1 3 2", "1 1 1", "b1", "2 1 2")]
	[InlineData("1 3", "1 1", "b0", "3 3")]
	public void Cross_promo_rotates_over_launches(string indexes, string freqs, string installed, string expected)
	{
		var shown = new List<string>();
		foreach (string _ in expected.Split(' '))
		{
			Relaunch();
			Promo(indexes, freqs, installed);
			shown.Add(Shown);
		}
		Assert.Equal(expected, string.Join(" ", shown));
	}

	[Theory]
	[InlineData(10, "3")]
	[InlineData(8, "2")]
	public void Cross_promo_restarts_after_nine_hours(int hours, string expected)
	{
		Boot();
		Promo("1 3 2", "1 1 1");
		Assert.Empty(Host.Errors);
		Launch();
		// A last login stored as DateTime.ToBinary text 10 hours back restarts the rotation at its
		// first pick, 3; 8 hours back continues it to 2.
		PlayerPrefs.SetString("sysLastLogin", DateTime.Now.AddHours(-hours).ToBinary().ToString());
		Boot();
		Promo("1 3 2", "1 1 1");
		Assert.Equal(expected, Shown);
	}
}
