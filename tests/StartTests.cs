// The start as the README runs it: the program plays the given input on the scene it builds.
using System;
using System.Linq;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void Program_plays_a_round_ends_it_and_starts_the_next()
	{
		string output = Log(() => Assert.Equal(0, Program.Main(("--data " + Data + " --seed 2 1=PlayerControll.StartGame 1.5=tap 2.6=tap 3.4=tap 4.2=tap 5=tap 5.8=tap"
			+ " 9=PlayerControll.StartGame 9.2=GameLogic.NoSuch 9.5=tap 10.3=tap").Split(' '))));
		string[] lines = output.Split('\n');
		Assert.Equal(2, lines.Count(l => l == "== game over =="));
		Assert.Contains(lines, l => l.StartsWith("  score 4 "));
		Assert.Contains("> 9.00s PlayerControll.StartGame", lines);
		Assert.Contains("  no such button: GameLogic.NoSuch", lines);
	}
}
