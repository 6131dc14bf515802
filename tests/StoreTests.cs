/*
 * Drives the Upgrades menu and its Get Coins page, where coins are the saved TotalBottles. Coins
 * buy power-up levels, vehicles and Survival, and a purchase is refused when coins are short.
 * In-app purchases go through a store that fails until its static switch is set, and likes,
 * follows and shares each pay coins once.
 */
using System.Linq;
using Soomla.Profile;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The store, the coins menu and the in-app purchases.</summary>
public class StoreTests : GameTest
{
	private int Coins { get { return StatsController.Instance.TotalBottles; } }

	/// <summary>The control drawn first in the row whose name label is this: the row's buy button.</summary>
	private void TapBuy(string itemName)
	{
		GuiControl name = Host.Controls.First(c => c.Caption == itemName);
		// Buy buttons have no caption and are 110 wide; the last such button drawn before the name
		// label belongs to that row.
		GuiControl buy = Host.Controls.Last(c => c.Number < name.Number && c.Kind == "button" && c.Caption == string.Empty && c.Rect.width == 110);
		Assert.True(Host.TapAt(buy.Rect.center));
		Host.RunFrames(2);
	}

	/// <summary>Swipes the menu's list up by one swipe and lets it settle.</summary>
	private static void ScrollDown()
	{
		Host.Swipe(new Vector2(0, 1));
		Host.RunFrames(12);
	}

	[Fact]
	public void PowerUpUpgradeTakesItsPriceUpToLevelFive()
	{
		PlayerPrefs.SetInt("TotalBottles", 40000);
		StartGame();
		Tap("Upgrades");
		// The level prices add up to 37000, so 40000 coins leave 3000. Level 5 gives a 21-second
		// duration and the fully-upgraded achievement, and a sixth tap costs nothing.
		int[] prices = { 1000, 3000, 8000, 10000, 15000 };
		int expected = 40000;
		for (int level = 1; level <= 5; level++)
		{
			TapBuy("Magnet");
			expected -= prices[level - 1];
			Assert.Equal(expected, Coins);
			Assert.Equal(level, PlayerPrefs.GetInt("GoldenStaffLevel"));
		}
		Assert.Equal(21f, PowerUp.GetPowerUpDurationTimeForPowerUpType(PowerUp.PowerUpType.GoldenStaff));
		Assert.Equal(1, PlayerPrefs.GetInt("GoldenStaffIsBought"));
		Assert.Contains(AchievementsController.FullyUpgradeGoldenBarId, Host.ReportedAchievements);

		TapBuy("Magnet");
		Assert.Equal(expected, Coins);
		Assert.Equal(5, PlayerPrefs.GetInt("GoldenStaffLevel"));
		NoErrors();
	}

	[Fact]
	public void TooFewCoinsLeavesTheBalanceAndSaysSo()
	{
		PlayerPrefs.SetInt("TotalBottles", 999);
		StartGame();
		Tap("Upgrades");
		// 999 coins are one short of the first Magnet level at 1000, so nothing is bought.
		TapBuy("Magnet");
		Assert.True(Shows("Sorry, you have too few coins to purchase the item."));
		Assert.Equal(999, Coins);
		Assert.Equal(0, PlayerPrefs.GetInt("GoldenStaffLevel"));
		Tap("OK");
		Assert.False(Shows("Get Coins") && Shows("OK"));
	}

	[Fact]
	public void BuyingAVehicleSelectsItAndSelectingAnotherSwitches()
	{
		PlayerPrefs.SetInt("TotalBottles", 30000);
		StartGame();
		Tap("Upgrades");
		ScrollDown();
		// Rocket Rider costs 25000 of the 30000 coins and is saved as the HoverBoard vehicle,
		// bought and selected at once.
		TapBuy("Rocket Rider");
		Assert.Equal(5000, Coins);
		Assert.Equal((int)PersonController.PlayerVehicle.HoverBoard, PlayerPrefs.GetInt("PlayerVehicle"));
		Assert.True(StoreMenuController.IsVehicleBought(PersonController.PlayerVehicle.HoverBoard));
		Assert.Contains(AchievementsController.UnlockHoverBoardId, Host.ReportedAchievements);

		// Tapping another vehicle's name switches the saved vehicle to TheFatDragon without
		// spending coins.
		Tap("Ninja Hoverboard Surfer");
		Assert.Equal((int)PersonController.PlayerVehicle.TheFatDragon, PlayerPrefs.GetInt("PlayerVehicle"));
		Assert.Equal(5000, Coins);
	}

	[Fact]
	public void SurvivalIsUnlockedWithCoins()
	{
		PlayerPrefs.SetInt("TotalBottles", 50000);
		StartGame();
		Tap("Upgrades");
		ScrollDown();
		ScrollDown();
		// Two scrolls reach Survival, which costs all 50000 coins.
		TapBuy("Survival Mode");
		Assert.Equal(0, Coins);
		Assert.True(GameConstants.IsPromotionGot(GameConstants.SurvivalModeButtonId));
	}

	[Fact]
	public void UpgradeEverythingUnpaidFailsAndPaidUpgradesAll()
	{
		StartGame();
		Tap("Upgrades");
		Tap("upgrade-everything-banner");
		Assert.True(Shows("Purchase failed"));
		Tap("OK");
		Assert.Equal(0, Coins);

		// With the switch set, Upgrade Everything grants UpgradeEverythingBottlesQuantity coins
		// and full power-up durations, and the banner is removed.
		SoomlaStore.purchasesSucceed = true;
		Tap("Get Coins");
		Tap("Upgrade Everything");
		Assert.True(Shows("Purchase successful"));
		Assert.Equal(GameConstants.UpgradeEverythingBottlesQuantity, Coins);
		Assert.True(GameConstants.IsPromotionGot(GameConstants.UpgradeEverythingButtonId));
		Assert.Equal(21f, PowerUp.GetPowerUpDurationTimeForPowerUpType(PowerUp.PowerUpType.TigerClaw));
		Tap("OK");
		Assert.False(Shows("upgrade-everything-banner"));
	}

	[Fact]
	public void FreeCoinsAreGivenOnceForEachAction()
	{
		StartGame();
		Tap("Upgrades");
		Tap("Get Coins");
		Tap("Like On Facebook");
		// Each action pays 1000 once. A repeat tap pays nothing but still opens its page, so the
		// five taps open five URLs.
		Assert.Equal(1000, Coins);
		Tap("Like On Facebook");
		Assert.Equal(1000, Coins);
		Tap("Follow On Twitter");
		Assert.Equal(2000, Coins);
		ScrollDown();
		Tap("Subscribe On YouTube");
		Tap("Subscribe On YouTube");
		Assert.Equal(3000, Coins);
		Assert.Equal(5, Host.OpenedUrls.Count);
	}

	[Fact]
	public void SharingSignsInThenPostsAndPaysOnce()
	{
		StartGame();
		Tap("Upgrades");
		Tap("Get Coins");
		Tap("Share Ninja Sky Run");
		Assert.True(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK));
		Assert.True(Shows("Sent successfully"));
		// Each provider pays 500 once after sign-in; a second share still posts but pays nothing.
		Assert.Equal(500, Coins);
		Tap("OK");
		Tap("Share Ninja Sky Run");
		Assert.True(Shows("Sent successfully"));
		Assert.Equal(500, Coins);
		Tap("OK");
		Tap("Tweet Ninja Sky Run");
		Assert.True(SoomlaProfile.IsLoggedIn(Provider.TWITTER));
		Assert.Equal(1000, Coins);
		Tap("OK");
		Tap("Tweet Ninja Sky Run");
		Assert.Equal(1000, Coins);
	}
}
