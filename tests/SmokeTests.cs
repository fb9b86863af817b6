using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void A_round_ends_on_an_obstacle()
	{
		BootToMenu();
		PlayerControll._instance.StartGame();
		Host.Run(0.5f);
		Host.Tap();
		Host.Run(8);
		Assert.False(GameData.isStarted);
	}
}
