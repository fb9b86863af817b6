// Boot, saved data, loading screen, language, round start, tutorial, ads at boot, graphics quality and
// the music and sound settings, with the rules under them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	/// <summary>
	/// Setting keys the settings file can carry; each one names a public static int field of
	/// GameData that Get reads, and a PlayerPrefs key. The LoadSetting test gives the key at index
	/// i the value 101 + i.
	/// </summary>
	static readonly string[] SettingKeys = { "ADSeconds", "ADMethod", "ADVideoCount", "ADCount", "Set_RewardPoint",
		"Set_PrizePoint", "Set_PrizeCount", "Set_SurPrizePoint", "Set_DeviceZoom", "Set_TrailEffect", "Set_GlobalSpeed",
		"Set_InGameCubeFrequency", "Set_PurchaseFactor", "ADBanner", "android_Limit1", "android_Limit2", "android_Limit3",
		"android_Limit1_CAP", "android_Limit2_CAP", "android_Limit3_CAP", "android_LowestCap" };
	// What Write_Achievement_Data saves and Read_Achievement_Data reads back (ADCount is read as 3).
	static readonly string[] Saved = SettingKeys.Where(k => k != "ADCount").Concat(new[] { "normalHighScore", "coinCount",
		"Ach_Premium", "SurPrizeGift", "MusicSetting", "SoundSetting", "GraphicsSetting", "BannerLife", "TutorialShown" }).ToArray();

	/// <summary>
	/// Reads a public static int field of GameData by reflection. A misspelled or non-public name
	/// makes GetField return null and throws NullReferenceException, and a field that is not an int
	/// throws InvalidCastException on the unbox.
	/// </summary>
	static int Get(string field) { return (int)typeof(GameData).GetField(field).GetValue(null); }
	/// <summary>
	/// Writes the field by reflection, so the tests can set all of Saved in a loop without naming
	/// each field.
	/// </summary>
	static void Set(string field, int value) { typeof(GameData).GetField(field).SetValue(null, value); }
	/// <summary>
	/// Makes a snapshot keyed by field name, so Assert.Equal on two snapshots reports the key that
	/// differs. The function picks the source: Get gives live values, or it can map each field to
	/// an expected value.
	/// </summary>
	static Dictionary<string, int> Values(Func<string, int> of) { return Saved.ToDictionary(f => f, of); }

	/// <summary>Boots, saves what change sets, then opens the game again (before runs between launch and boot).</summary>
	void Relaunch(Action change, Action before = null)
	{
		// Boots first so that change edits the booted state and not the values a fresh launch
		// starts with.
		Boot();
		change();
		// Saves to PlayerPrefs in the save folder. Launch then resets the game's statics but keeps
		// that folder, so the second Boot has only the saved data to go on.
		GameData.Write_Achievement_Data();
		Launch();
		// Runs after the reset and before the scene wakes, so device, settings-file or banner
		// changes made here are in place for the relaunched boot.
		before?.Invoke();
		Boot();
	}

	/// <summary>
	/// True once any element of the six wave groups (both triangle lists, both point lists and the
	/// two stars) is active. The timing tests poll it just before and just after a wave is due.
	/// </summary>
	static bool WavesRunning
	{
		get
		{
			ElementManager em = ElementManager._instance;
			return em.TriIN.Concat(em.TriOUT).Concat(em.PointsIN).Concat(em.PointsOUT).Append(em.StarIN).Append(em.StarOUT)
				.Any(e => e.gameObject.activeSelf);
		}
	}

	/// <summary>
	/// Points the game at a settings file named custom.txt in the save folder and returns that
	/// file's path. With null lines nothing is written, so the path names a missing file; this is
	/// how the test without a settings file is set up.
	/// </summary>
	string UseSettings(IEnumerable<string> lines)
	{
		// File.WriteAllLines does not create folders, so the save folder is made first; this does
		// nothing if the folder already exists.
		Directory.CreateDirectory(Data);
		string file = Path.Combine(Data, "custom.txt");
		if (lines != null) File.WriteAllLines(file, lines);
		Custom_ID.SettingPath_Android = "file://" + file;
		return file;
	}

	/// <summary>
	/// Boot restores saved progress, labels and settings.
	/// </summary>
	[Fact]
	public void Boot_reads_progress_loads_settings_and_fills_the_labels()
	{
		// Coins 40 and high score 7 survive the relaunch. The device is given 4 cores and 2000 MB,
		// which the quality theory below shows keeps a 720x1280 screen at level 10.
		Relaunch(() => { GameData.coinCount = 40; GameData.normalHighScore = 7; }, () => Host.SetDevice(4, 2000));
		Assert.Equal("40", UI.gameplay.coin.text);
		Assert.Equal("7", UI.gameover.HighScore.text);
		// The earn labels follow Set_RewardPoint and the gift label follows Set_PrizePoint (see
		// the LoadSetting test), so these are the values in effect after boot.
		Assert.Equal(new[] { "+20", "+20", "+5" }, new[] { UI.gameplay.earn_Rewardlbl1.text, UI.gameplay.earn_Rewardlbl2.text, UI.gameplay.gift_Rewardlbl1.text });
		Assert.True(UI.setting.MusicOn.activeSelf && UI.setting.soundOn.activeSelf && UI.optimization.GQ_DefaultCheckmark.activeSelf);
		Assert.Equal(File.ReadAllBytes(new Uri(Custom_ID.SettingPath_Android).LocalPath), File.ReadAllBytes(Path.Combine(Data, "Settings.txt")));
		Assert.Equal(10, GameData.CustomQualityLevel);
	}

	[Fact]
	public void LoadSetting_applies_and_saves_each_key_and_skips_the_Banner_block()
	{
		// Each key becomes three lines: the key, a description line and the value. For example,
		// ADSeconds at i = 0 gets 101 and Set_RewardPoint at i = 4 gets 105. The Banner block is
		// then inserted at index 12, after the first four keys' twelve lines.
		var lines = SettingKeys.SelectMany((k, i) => new[] { k, "about " + k, (101 + i).ToString() }).ToList();
		// Nine lines after Banner are skipped: read as keys they would set ADCount or break on "x".
		lines.InsertRange(12, new[] { "Banner", "ADCount", "d", "999", "x", "x", "x", "x", "x", "ADMethod" });
		// LinkTestTemp carries a string value, which is kept in GameData.LinkTestTemp rather than
		// in an int field.
		lines.AddRange(new[] { "LinkTestTemp", "d", "http://t" });
		string file = UseSettings(lines);
		Boot();
		Assert.Equal(SettingKeys.Select((k, i) => 101 + i), SettingKeys.Select(Get));
		// Setting keys are saved to PlayerPrefs as plain values, unlike coinCount, which is stored
		// with an offset (see the Saved_data test).
		Assert.Equal(SettingKeys.Select((k, i) => 101 + i), SettingKeys.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal("http://t", GameData.LinkTestTemp);
		// Set_RewardPoint is SettingKeys[4], so it gets 101 + 4 = 105 and the label shows "+105";
		// Set_PrizePoint is [5], giving 106.
		Assert.Equal("+105", UI.gameplay.earn_Rewardlbl1.text);
		Assert.Equal("+106", UI.gameplay.gift_Rewardlbl1.text);
		Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(Data, "Settings.txt")));
	}

	[Fact]
	public void LoadSetting_without_a_settings_file_keeps_the_saved_values()
	{
		// ADSeconds is saved as 60, and the relaunch points the settings path at a missing file.
		Relaunch(() => GameData.ADSeconds = 60, () => UseSettings(null));
		Assert.Equal(60, GameData.ADSeconds);
		// ReadAllBytes throws on a missing file, so this also checks that an empty Settings.txt is
		// created when there is nothing to copy.
		Assert.Empty(File.ReadAllBytes(Path.Combine(Data, "Settings.txt")));
	}

	[Fact]
	public void Saved_data_reads_back_what_was_written()
	{
		Boot();
		// Each field gets its own value (7, 8, 9, ...), so two keys swapped in the save or the
		// read would show up.
		for (int i = 0; i < Saved.Length; i++) Set(Saved[i], 7 + i);
		var written = Values(Get);
		GameData.Write_Achievement_Data();
		// Setting every field to -1 before the read makes any field that the read skips fail the
		// comparison.
		foreach (string f in Saved) Set(f, -1);
		GameData.Read_Achievement_Data();
		Assert.Equal(written, Values(Get));
		// The raw PlayerPrefs entry for coinCount holds the value plus 3; the tamper theory reads
		// it back less that offset.
		Assert.Equal(GameData.coinCount + 3, PlayerPrefs.GetInt("coinCount"));
	}

	/// <summary>
	/// Stored 13 reads as 10 for coinCount, and 1 reads as 0 for normalHighScore. After tampering,
	/// the read falls back to a default: 20 for Set_RewardPoint and 0 for coinCount.
	/// </summary>
	[Theory]
	[InlineData("coinCount", 13, false, 10)]
	[InlineData("normalHighScore", 1, false, 0)]
	[InlineData("Set_RewardPoint", 40, true, 20)]
	[InlineData("coinCount", 13, true, 0)]
	public void Saved_value_reads_less_offset_or_as_default_when_tampered(string key, int stored, bool tamper, int expected)
	{
		Boot();
		EncryptedPlayerPrefs.SetInt(key, stored);
		// Overwrites the same key with a plain int 100 higher, bypassing EncryptedPlayerPrefs.
		if (tamper) PlayerPrefs.SetInt(key, stored + 100);
		GameData.Read_Achievement_Data();
		Assert.Equal(expected, Get(key));
	}

	[Fact]
	public void Clear_Achievement_Data_resets_all_but_tutorial_and_banner_life()
	{
		// Defaults are taken right after boot. The marker 77 then shows which fields Clear leaves
		// alone: only TutorialShown and BannerLife.
		Boot();
		var defaults = Values(Get);
		foreach (string f in Saved) Set(f, 77);
		GameData.Write_Achievement_Data();
		GameData.Clear_Achievement_Data();
		GameData.Read_Achievement_Data();
		Assert.Equal(Values(f => f == "TutorialShown" || f == "BannerLife" ? 77 : defaults[f]), Values(Get));
	}

	/// <summary>
	/// A balance of exactly 500000 is kept; one coin more resets it to 0, and the saved raw value
	/// (shown + 3) shows that the reset is stored too.
	/// </summary>
	[Theory]
	[InlineData(500000, 500000)]
	[InlineData(500001, 0)]
	public void SetData_resets_and_saves_a_coin_balance_above_500000(int saved, int shown)
	{
		Boot();
		GameData.coinCount = saved;
		GameData.WriteFastData();
		GameLogic._instance.SetData();
		Assert.Equal(shown.ToString(), UI.gameplay.coin.text);
		Assert.Equal(shown + 3, PlayerPrefs.GetInt("coinCount"));
	}

	/// <summary>
	/// At 0.9 s the loading window is still up and the music silent. By 1.2 s (the wait BootToMenu
	/// uses) the slider is full, the window is closed, the label reads "100 %", music plays and the
	/// SmartLoading object is gone.
	/// </summary>
	[Fact]
	public void Loading_screen_fills_the_slider_then_closes_and_starts_the_music()
	{
		Boot();
		Host.Run(0.9f);
		Assert.True(UI.windows.progress_Window.activeSelf);
		Assert.False(AudioManager._instance.musicSource.isPlaying);
		Host.Run(0.3f);
		Assert.Equal(1f, UI.mainMenu.progresslider.value);
		Assert.False(UI.windows.progress_Window.activeSelf);
		Assert.Equal("100 %", UI.windows.progress_Window.transform.Find("percentage").GetComponent<UILabel>().text);
		Assert.True(AudioManager._instance.musicSource.isPlaying);
		Assert.Null(UnityEngine.Object.FindObjectOfType<SmartLoading>());
	}

	/// <summary>
	/// Only simplified and traditional Chinese get their own language; plain Chinese and every
	/// other case tested fall back to English.
	/// </summary>
	[Theory]
	[InlineData(SystemLanguage.ChineseSimplified, "ChineseSimplified")]
	[InlineData(SystemLanguage.ChineseTraditional, "ChineseTraditional")]
	[InlineData(SystemLanguage.Chinese, "English")]
	[InlineData(SystemLanguage.French, "English")]
	public void Language_follows_the_system_language(SystemLanguage system, string language)
	{
		Host.Language = system;
		Localization.language = ""; // not English, so the English default shows
		Boot();
		Assert.Equal(language, Localization.language);
	}

	[Fact]
	public void Play_starts_a_round_and_the_waves_half_a_second_later()
	{
		// TutorialShown is saved as 1 so the first round skips the tutorial.
		Relaunch(() => GameData.TutorialShown = 1);
		Host.Run(1.2f);
		// The banner is shown first so that StartGame hiding it can be asserted below.
		CustomHeyZap.instance.ShowHeyZapBanner();
		int restarts = 0;
		GameLogic._onRestart += () => restarts++;
		// A leftover score of 5 checks that StartGame clears it to 0.
		GameData.currentScore = 5;
		PlayerControll._instance.StartGame();
		Assert.True(GameData.isStarted);
		Assert.Equal(0, GameData.currentScore);
		Assert.Equal("0", UI.gameplay.score.text);
		Assert.True(UI.mainMenu.bottomMenuTween.enabled && UI.mainMenu.gameTitleTween.enabled && UI.mainMenu.scoreTween.enabled);
		Assert.False(Android.UnityPlayerActivity.bannerShowing);
		Assert.Equal(1, restarts);
		// The waves start between 0.45 s and 0.55 s after StartGame.
		Host.Run(0.45f);
		Assert.False(WavesRunning);
		Host.Run(0.1f);
		Assert.True(WavesRunning);
	}

	[Fact]
	public void Tutorial_shows_on_the_first_round_and_the_first_tap_ends_it()
	{
		// No TutorialShown is saved, so this first round shows the instruction.
		BootToMenu();
		PlayerControll._instance.StartGame();
		Assert.True(UI.gameplay.instructionButton.activeSelf);
		Assert.False(UI.gameplay.score.enabled);
		// While the instruction is up, no wave starts even after 0.6 s.
		Host.Run(0.6f);
		Assert.False(WavesRunning);
		Host.Tap();
		Host.Frame();
		Assert.True(UI.gameplay.score.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialShown"));
		// After the tap the waves start between 0.9 s and 1.05 s, and by then the instruction
		// sprite has faded to alpha 0.
		Host.Run(0.9f);
		Assert.False(WavesRunning);
		Host.Run(0.15f);
		Assert.True(WavesRunning);
		Assert.Equal(0f, UI.gameplay.instructionButton.GetComponent<UISprite>().alpha);
	}

	/// <summary>
	/// Only premium 0 with ADBanner 1 shows the banner. Setting bannerShowing to true before boot
	/// proves that boot hides it in the other cases.
	/// </summary>
	[Theory]
	[InlineData(1, 1, false)]
	[InlineData(0, 0, false)]
	[InlineData(0, 1, true)]
	public void Banner_hidden_at_boot_and_never_shown_for_premium_or_ADBanner_0_and_RemoveAd_for_premium(int premium, int adBanner, bool banner)
	{
		Relaunch(() => { GameData.Ach_Premium = premium; GameData.ADBanner = adBanner; },
			() => Android.UnityPlayerActivity.bannerShowing = true);
		Assert.Equal(banner, Android.UnityPlayerActivity.bannerShowing);
		// The RemoveAd button shows only for non-premium players.
		Assert.Equal(premium == 0, UI.setting.RemoveAd.activeSelf);
		GameData.ADBanner = adBanner; // the settings file has set it to 1 since
		CustomHeyZap.instance.ShowHeyZapBanner();
		Assert.Equal(banner, Android.UnityPlayerActivity.bannerShowing);
	}

	/// <summary>
	/// Setting 0 ticks the low checkmark and gives level 13; setting 1 ticks the default checkmark
	/// and gives level 10. Four cores and 2000 MB keep the device out of the low-end case.
	/// </summary>
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void Graphics_setting_picks_the_quality_checkmark(int setting)
	{
		Relaunch(() => GameData.GraphicsSetting = setting, () => Host.SetDevice(4, 2000));
		Assert.Equal(setting == 0, UI.optimization.GQ_LowCheckmark.activeSelf);
		Assert.Equal(setting == 1, UI.optimization.GQ_DefaultCheckmark.activeSelf);
		Assert.Equal(setting == 0 ? 13 : 10, GameData.CustomQualityLevel);
	}

	// The longer side picks the band's level (below 1300: 10, below 2000: 8); low-end devices get 13.
	[Theory]
	[InlineData(720, 1280, 4, 2000, true, 10)]
	[InlineData(720, 1280, 2, 4000, false, 13)]
	[InlineData(720, 1280, 4, 800, false, 13)]
	[InlineData(1200, 1920, 4, 2000, false, 8)]
	[InlineData(1920, 1200, 4, 1400, true, 8)]
	[InlineData(900, 1600, 4, 2000, true, 8)]
	public void Quality_level_by_band_and_button_hidden_on_low_end_and_high_end_devices(int width, int height, int cores, int mb, bool button, int level)
	{
		// Worked cases: 1920x1200 has a longer side of 1920, which is below 2000, so level 8. At
		// 720x1280, two cores or 800 MB count as low-end and give 13 whatever the band.
		Host.SetScreen(width, height);
		Host.SetDevice(cores, mb);
		Boot();
		Assert.Equal(button, UI.optimization.GraphicsQualityButton.activeSelf);
		Assert.Equal(level, GameData.CustomQualityLevel);
		// Every AndroidSetMinus object is active in all six cases.
		Assert.All(UI.optimization.AndroidSetMinus, go => Assert.True(go.activeSelf));
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(1, 0)]
	public void Music_and_sound_settings_set_the_toggles_and_silence(int music, int sound)
	{
		Relaunch(() => { GameData.MusicSetting = music; GameData.SoundSetting = sound; });
		NGUI_Manager.SettingSet s = UI.setting;
		AudioManager a = AudioManager._instance;
		Assert.Equal(new[] { music == 1, music == 0, sound == 1, sound == 0 },
			new[] { s.MusicOn.activeSelf, s.MusicOff.activeSelf, s.soundOn.activeSelf, s.soundOff.activeSelf });
		// A setting of 0 mutes its source, and with music 0 the music source is also not playing
		// once loading ends.
		Assert.Equal(new[] { music == 0, sound == 0 }, new[] { a.musicSource.mute, a.effectsSource.mute });
		Host.Run(1.2f);
		Assert.Equal(music == 1, a.musicSource.isPlaying);
		PlayerControll._instance.StartGame();
		// The play-button clip is played only with sound on; otherwise lastOneShot stays null.
		Assert.Equal(sound == 1 ? a.clip_PlayBtnSound : null, a.effectsSource.lastOneShot);
	}
}
