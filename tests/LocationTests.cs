/*
 * Drives the location menu reached from Play. Swipes slide the row of mode buttons, and the locked
 * Survival button warns while staying on the menu. A mode tap either opens the tournament
 * dashboard (Normal while online) or loads the game level at once (Normal while offline, or bought
 * Survival). Each prefs file starts fresh, so Survival is locked unless a test buys it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The location menu: modes, the locked warning, online and offline starts.</summary>
public class LocationTests : GameTest
{
	/// <summary>
	/// The x of a mode's button tells which mode is in front: the front one sits at 120.
	/// </summary>
	private static float ModeX(string mode)
	{
		return Host.Controls.First(c => c.Caption == mode).Rect.x;
	}

	[Fact]
	public void SwipesSlideBetweenModesAndLockedSurvivalWarns()
	{
		StartGame();
		Tap("Play");
		Assert.Equal(120f, ModeX("mode-normal"));
		// A left swipe slides Survival to the front; one game second lets the slide finish,
		// checked to one decimal place.
		Host.Swipe(new Vector2(-1, 0));
		Host.RunSeconds(1);
		Assert.Equal(120f, ModeX("mode-survival"), 1);
		Assert.True(Shows("lock"));

		Tap("mode-survival");
		Assert.True(Shows("This mode currently locked!\nif you want to play.\nPurchase it in Upgrade!"));
		Tap("OK");
		Assert.Equal(0, Application.loadedLevel);

		Host.Swipe(new Vector2(1, 0));
		Host.RunSeconds(1);
		Assert.Equal(120f, ModeX("mode-normal"), 1);
	}

	[Fact]
	public void NormalOnlineOpensTheTournamentDashboard()
	{
		PlayerPrefs.SetInt("Tutorial", 0);
		StartGame();
		Host.RunSeconds(1);
		Tap("Play");
		Tap("mode-normal");
		Assert.True(Nextpeer.IsDashboardOpen);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Shows("Play"));

		Assert.True(Nextpeer.StartTournamentFromDashboard());
		Host.RunFrames(3);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Nextpeer.IsCurrentlyInTournament());
		NoErrors();
	}

	[Fact]
	public void OfflineNormalGoesStraightIntoTheGame()
	{
		// A ping host that cannot resolve makes the connection check fail; the loop waits up to
		// 300 frames for it to report offline.
		Environment.SetEnvironmentVariable("PING_HOST", "no-such-host.invalid");
		StartGame();
		for (int i = 0; i < 300 && IntervalInternetChecker.IsConnected; i++)
		{
			Host.Frame();
		}
		Assert.False(IntervalInternetChecker.IsConnected);
		Tap("Play");
		Tap("mode-normal");
		Assert.False(Nextpeer.IsDashboardOpen);
		Host.RunFrames(3);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void UnlockedSurvivalStartsASurvivalRun()
	{
		PlayerPrefs.SetInt("SurvivalModeIsBought", 1);
		StartGame();
		Tap("Play");
		Host.Swipe(new Vector2(-1, 0));
		Host.RunSeconds(1);
		Assert.False(Shows("lock"));
		Tap("mode-survival");
		Assert.False(Nextpeer.IsDashboardOpen);
		Host.RunFrames(3);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(GameController.IsSurvival);
		NoErrors();
	}
}
