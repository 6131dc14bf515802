using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void StartShowsTheMainMenuWithThePluginsReady()
	{
		StartGame();
		Assert.True(Shows("Play") && Shows("Upgrades") && Shows("Restore"));
		Assert.True(FlurryAgent.Instance.SessionOpen);
		NoErrors();
	}
}
