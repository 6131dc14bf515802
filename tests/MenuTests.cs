/*
 * Checks the main menu's start-up work and its buttons: plugin start, one-time achievement
 * reporting, the submenus and Back, options saved only on Back, and stats formatting. The store
 * and promotion calls are checked through the console lines they write.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The menu scene's jobs, through the menus as a user taps them.</summary>
public class MenuTests : GameTest
{
	[Fact]
	public void StartInitialisesThePluginsAndReportsAnEarnedAchievementOnce()
	{
		// The achievement is already earned but not yet reported, so the first start reports it
		// and marks it reported; reloading the menu must not report it again.
		PlayerPrefs.SetInt(AchievementsController.IsAchievedPrefix + AchievementsController.Fly1000MetersId, 1);
		StartGame();
		Assert.True(Shows("Play") && Shows("Upgrades") && Shows("Restore"));
		Assert.True(FlurryAgent.Instance.SessionOpen);
		Assert.Equal(new[] { AchievementsController.Fly1000MetersId }, Host.ReportedAchievements);
		Assert.Equal(1, PlayerPrefs.GetInt(AchievementsController.IsReportedPrefix + AchievementsController.Fly1000MetersId));

		Host.LoadLevel(0);
		Host.RunFrames(3);
		Assert.Single(Host.ReportedAchievements);
		NoErrors();
	}

	[Fact]
	public void MainMenuLeadsToEachMenuAndBack()
	{
		StartGame();
		// Each pair is a main-menu button and a caption that only its submenu shows; "Remove ads"
		// is shown only on the main menu.
		foreach (string[] menu in new[] { new[] { "Options", "Music" }, new[] { "Stats", "Single Run" }, new[] { "Upgrades", "Powerups" }, new[] { "Play", "mode-normal" } })
		{
			Tap(menu[0]);
			Assert.True(Shows(menu[1]), menu[0]);
			Assert.False(Shows("Remove ads"));
			Tap("Back");
			Assert.True(Shows("Remove ads"));
		}
		NoErrors();
	}

	[Fact]
	public void OptionsAreSavedOnBack()
	{
		StartGame();
		Tap("Options");
		GuiControl music = Host.Controls.First(c => c.Kind == "slider");
		Assert.True(Host.Slide(music.Number, 0.25f));
		Host.RunFrames(2);
		Tap("On");
		Tap("3");
		Assert.True(Shows("Off") && Shows("1"));
		// Changes stay in the menu until Back: "On" has turned to "Off" and "3" to "1", yet no
		// Camera key exists.
		Assert.False(PlayerPrefs.HasKey("Camera"));

		// Back writes the volume, the Tutorial key and the Camera key together.
		Tap("Back");
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"), 3);
		Assert.Equal(0, PlayerPrefs.GetInt("Tutorial", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("Camera"));
	}

	[Fact]
	public void StatsShowTheSavedTotals()
	{
		PlayerPrefs.SetInt("HighestScore", 1234);
		PlayerPrefs.SetInt("TotalGames", 3);
		PlayerPrefs.SetInt("TotalBottles", 4321);
		StartGame();
		Tap("Stats");
		// Totals are shown with thousands separators, so 1234 reads "1,234".
		Assert.True(Shows("1,234") && Shows("3") && Shows("4,321"));
	}

	[Fact]
	public void MoreAsksForAPromotion()
	{
		StartGame();
		System.IO.StringWriter output = CaptureConsole();
		Tap("More");
		Assert.Contains("[Xplode] no promotion ready to present at breakpoint1", output.ToString());
	}

	[Fact]
	public void RemoveAdsAndRestoreReachTheUnpaidStore()
	{
		StartGame();
		System.IO.StringWriter output = CaptureConsole();
		Tap("Remove ads");
		// The store is unpaid, so the remove-ads purchase is cancelled and a failure message
		// shown; Restore only logs and leaves ads on.
		Assert.Contains("purchase of " + GameConstants.UpgradeEverythingInAppPurchaseId_removeads + " cancelled", output.ToString());
		Assert.True(Shows("Purchase failed"));
		Tap("OK");
		Assert.False(Shows("Purchase failed"));

		Tap("Restore");
		Assert.Contains("[Soomla Store] restoring transactions", output.ToString());
		Assert.False(GameConstants.IsRemoveAds);
	}
}
