// Shared start for the tests: each test is a fresh launch of the game - the engine cleared, the statics of
// the game and the stand-ins back at their start values, a new save folder - on the scene play/ builds.
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string Data = Path.Combine(Path.GetTempPath(), "ring-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Launch();
	}

	/// <summary>Starts the game again on the same save folder, as a player reopening it would.</summary>
	protected void Launch()
	{
		Host.Reset(Data, typeof(GameData).Assembly);
		Host.Seed(1);
	}

	/// <summary>Loads the scene and runs its first frames: Awake, Start and the settings load.</summary>
	protected void Boot()
	{
		Host.Load(Scene.Build);
		Host.Frame();
		Host.Frame();
	}

	/// <summary>Boots and waits for the loading screen to close.</summary>
	protected void BootToMenu()
	{
		Boot();
		Host.Run(1.2f);
	}

	protected static NGUI_Manager UI { get { return NGUI_Manager._instance; } }

	/// <summary>What the game prints while the action runs.</summary>
	protected static string Log(Action action)
	{
		TextWriter old = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try { action(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	/// <summary>A script exception fails the test, whatever it asserted.</summary>
	public void Dispose()
	{
		var errors = Host.Errors.ToArray();
		Host.Reset(Path.Combine(Path.GetTempPath(), "ring-tests"));
		try { Directory.Delete(Data, true); } catch (IOException) { }
		Assert.Empty(errors);
	}
}
