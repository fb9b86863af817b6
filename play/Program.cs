// The start: loads the scene built in code into the engine stand-in and runs it at 60 frames a second,
// feeding the player's input.
//   dotnet run --project play -- [--seconds N] [--seed N] [--data DIR] SECONDS=ACTION ...
// ACTION is `tap`, `key:Z` (held for one frame) or `Component.Method`, a button press: the scene's component
// of that type gets the call, as an NGUI button's OnClick would send it (`1=PlayerControll.StartGame`).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	public static int Main(string[] args)
	{
		var actions = new List<(float at, string what)>();
		float? seconds = null;
		int? seed = null;
		string data = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--seconds") seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
			else if (args[i] == "--seed") seed = int.Parse(args[++i]);
			else if (args[i] == "--data") data = args[++i];
			else
			{
				int eq = args[i].IndexOf('=');
				if (eq < 0) { Console.Error.WriteLine("not SECONDS=ACTION: " + args[i]); return 2; }
				actions.Add((float.Parse(args[i].Substring(0, eq), CultureInfo.InvariantCulture), args[i].Substring(eq + 1)));
			}
		}
		if (data != null) Host.Reset(System.IO.Path.GetFullPath(data));
		if (seed != null) Host.Seed(seed.Value);
		actions = actions.OrderBy(a => a.at).ToList();
		float end = seconds ?? (actions.Count > 0 ? actions[^1].at + 3 : 5);

		Host.Load(Scene.Build);
		bool wasStarted = false;
		int next = 0;
		while (Time.unscaledTime < end)
		{
			while (next < actions.Count && actions[next].at <= Time.unscaledTime) Act(actions[next++].what);
			Host.Frame();
			if (wasStarted && !GameData.isStarted) Console.WriteLine("== game over ==\n" + Describe());
			wasStarted = GameData.isStarted;
		}
		Console.WriteLine("== end of run ==\n" + Describe());
		return 0;
	}

	static void Act(string what)
	{
		Console.WriteLine("> " + Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture) + "s " + what);
		if (what == "tap") { Host.Tap(); return; }
		if (what.StartsWith("key:"))
		{
			var key = Enum.Parse<KeyCode>(what.Substring(4));
			Host.HoldKey(key);
			Host.Frame();
			Host.ReleaseKey(key);
			return;
		}
		string[] parts = what.Split('.');
		Type type = parts.Length == 2 ? typeof(GameData).Assembly.GetType(parts[0]) : null;
		Object target = type == null ? null : Object.FindObjectOfType(type);
		var method = target == null ? null : type.GetMethod(parts[1]);
		if (method == null) { Console.WriteLine("  no such button: " + what); return; }
		// The Play button is greyed out until the menu has come back.
		if (target is PlayerControll && !PlayerControll.isStartAvaiable) { Console.WriteLine("  Play is not available yet"); return; }
		try { method.Invoke(target, null); }
		catch (Exception ex) { Console.WriteLine("  " + (ex.InnerException ?? ex).Message); }
	}

	/// <summary>What the screen shows: the labels, and which of the game's buttons and windows are up.</summary>
	public static string Describe()
	{
		NGUI_Manager m = NGUI_Manager._instance;
		var shown = new[] {
			m.windows.progress_Window, m.gameplay.instructionButton, m.iTweenObj.ExtraButtonSet, m.gameplay.RewardButton,
			m.gameplay.VideoEarnButton, m.gameplay.CharacterUnlockButton, m.gameplay.PrizeBtn, m.gameplay.PrizeEarnBtn,
			m.previewCharacters.window, CustomCrossPromo.instance.croospromoTweenAlpha.gameObject }
			.Where(go => go != null && go.activeInHierarchy && !(go.GetComponent<UIWidget>() is UIWidget w && w.alpha == 0)).Select(go => go.name)
			.Concat(Android.UnityPlayerActivity.bannerShowing ? new[] { "banner" } : new string[0]);
		return "  score " + m.gameplay.score.text + "  coins " + m.gameplay.coin.text + "  best " + m.gameover.HighScore.text
			+ "\n  showing: " + string.Join(", ", shown);
	}
}
