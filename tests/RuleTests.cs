/*
 * Runs Normal and Survival games from fresh prefs and checks the rules a run rests on. Each check
 * places items ahead of the runner, steps frames, then reads the runner, the stats and the HUD.
 * Several checks follow a value frame by frame, such as lives just before a pick-up or the bottle
 * count each frame, to tell when and by how much it changed.
 */
using System.Linq;
using Soomla.Profile;
using UnityEngine;
using Xunit;

/// <summary>The rules that the run rests on: items, power-ups, alcohol, highscore, achievements, tutorial, sharing.</summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Returns the terrain-part index of each alcohol bottle whose index is not negative.
	/// </summary>
	private static int[] BottleParts()
	{
		return Object.FindObjectsOfType(typeof(Obstacle)).Cast<Obstacle>().Where(o => o.Type == Obstacle.ObstacleType.Alcohol && o.IndexNumber >= 0).Select(o => o.IndexNumber).ToArray();
	}

	[Fact]
	public void EachPowerUpIsTakenInFlightAndLastsItsDurationWithTheProgressBar()
	{
		PlayerPrefs.SetInt("UFOFromPlutoIsBought", 1);
		StartRun();
		InGameController hud = UIController.Instance.inGameMenu;
		Obstacle.ObstacleType[] items = { Obstacle.ObstacleType.Claw, Obstacle.ObstacleType.GoldenStaff, Obstacle.ObstacleType.WineBooster, Obstacle.ObstacleType.Portal };
		PowerUp.PowerUpType[] powers = { PowerUp.PowerUpType.TigerClaw, PowerUp.PowerUpType.GoldenStaff, PowerUp.PowerUpType.WineBooster, PowerUp.PowerUpType.WormHole };
		string[] icons = { "tiger-claw-icon", "golden-staff-icon", "wine-booster-icon", "wormhole-icon" };
		for (int k = 0; k < items.Length; k++)
		{
			// Each item is placed 55 parts ahead of the runner's current part; the loop runs up to
			// 1200 frames, 40 game seconds at 30 frames each, until the power-up is on.
			ObstaclesController.AddObstacleRequest(items[k], null, Part + 55);
			int lives = PersonController.Lives;
			for (int i = 0; i < 1200 && !Person.IsPowerUp(powers[k]); i++)
			{
				// Lives is read before each frame, so after the loop it holds the count from the
				// frame before the pick-up, which the Wine Booster must raise by one.
				lives = PersonController.Lives;
				Host.Frame();
			}
			PowerUp taken = Person.GetComponents<PowerUp>().First(p => p.powerUpType == powers[k]);
			Assert.Equal(8f, taken.duration);
			Assert.Equal(1, PlayerPrefs.GetInt(powers[k] + "TakenCount"));
			if (powers[k] == PowerUp.PowerUpType.WineBooster)
			{
				Assert.Equal(lives + 1, PersonController.Lives);
			}
			// At 4 of its 8 seconds the taken power-up is 0.45 to 0.55 done. The bar shows what
			// remains of the first PowerUp component on the runner, and the expected icon is
			// looked up by that component's type.
			Host.RunSeconds(4);
			PowerUp shown = Person.GetComponent<PowerUp>();
			Assert.True(hud.showProgressBar);
			Assert.Equal(1 - shown.Progress, hud.sliderCoolDown.value, 1);
			Assert.Equal(icons[System.Array.IndexOf(powers, shown.powerUpType)], hud.imgItem.sprite.name);
			Assert.InRange(taken.Progress, 0.45f, 0.55f);
			// 4 + 4.2 = 8.2 seconds passes the 8-second duration, so the component is destroyed
			// and compares equal to null.
			Host.RunSeconds(4.2f);
			Assert.True(taken == null);
		}
		NoErrors();
	}

	/// <summary>The bottle deltas seen frame by frame over that many seconds.</summary>
	private static System.Collections.Generic.List<int> BottleDeltas(float seconds, System.Func<bool> whileTrue)
	{
		// Counts frames as RunUntil does, seconds × 30, stopping early once whileTrue fails; only
		// frames that change the bottle count add a delta.
		System.Collections.Generic.List<int> deltas = new System.Collections.Generic.List<int>();
		for (int i = 0; i < seconds * 30 && whileTrue(); i++)
		{
			int before = StatsController.Instance.BottlesCount;
			Host.Frame();
			if (StatsController.Instance.BottlesCount != before)
			{
				deltas.Add(StatsController.Instance.BottlesCount - before);
			}
		}
		return deltas;
	}

	[Fact]
	public void BottlesCountDoubleWhileTheWineBoosterLasts()
	{
		PlayerPrefs.SetInt("UFOFromPlutoIsBought", 1);
		// With the duration set to 21 seconds, the first count runs until the booster is taken, up
		// to 40 seconds, and the second runs while it lasts, up to 21.
		PlayerPrefs.SetFloat("WineBoosterPowerUpDurationTime", 21f);
		StartRun();
		ObstaclesController.AddObstacleRequest(Obstacle.ObstacleType.WineBooster, null, Part + 55);
		System.Collections.Generic.List<int> single = BottleDeltas(40, () => !Person.IsPowerUp(PowerUp.PowerUpType.WineBooster));
		System.Collections.Generic.List<int> doubled = BottleDeltas(21, () => Person.IsPowerUp(PowerUp.PowerUpType.WineBooster));
		Assert.NotEmpty(single);
		Assert.All(single, delta => Assert.Equal(1, delta));
		Assert.NotEmpty(doubled);
		Assert.All(doubled, delta => Assert.Equal(2, delta));
	}

	[Fact]
	public void SurvivalDrainsAlcoholAndPlansItsOwnBottles()
	{
		PlayerPrefs.SetInt("Tutorial", 0);
		StartGame();
		EnterRun("mode-normal");
		Host.RunSeconds(2);
		Assert.Equal(100f, Person.Alcohol);
		// In Normal every bottle lies on a part whose index is a multiple of 4; Survival below
		// must place some elsewhere.
		Assert.All(BottleParts(), index => Assert.Equal(0, index % 4));

		PlayerPrefs.SetInt("SurvivalModeIsBought", 1);
		StartGame();
		Tap("Play");
		Host.Swipe(new Vector2(-1, 0));
		Host.RunSeconds(1);
		// Seeding Random just before the tap fixes Survival's bottle plan, so the layout checks
		// below repeat from run to run.
		Random.seed = 5;
		Tap("mode-survival");
		Host.RunSeconds(2);
		// Alcohol drains by alcoholDecSpeed each game second: after 2 seconds it is 100 − 2 ×
		// speed, checked to whole units.
		Assert.Equal(100f - 2 * Person.alcoholDecSpeed, Person.Alcohol, 0);
		Assert.Equal(string.Format("Alcohol: {0:0}%", Person.Alcohol), Text("AlcoholText"));
		Assert.Equal("bottle-icon", UIController.Instance.inGameMenu.imgItem.sprite.name);
		Assert.Contains(BottleParts(), index => index % 4 != 0);
		// Spans 15–24, 25–34, 35–44 and 45–54 must each hold at least one bottle.
		for (int span = 15; span < 55; span += 10)
		{
			Assert.Contains(BottleParts(), index => index >= span && index < span + 10);
		}

		int bottles = StatsController.Instance.BottlesCount;
		// Waits up to 60 seconds for a bottle pick-up, then up to 120 for alcohol to reach 0;
		// either way the run must have stopped.
		Assert.True(RunUntil(() => StatsController.Instance.BottlesCount > bottles || PersonController.stopped, 60));
		Assert.True(RunUntil(() => Person.Alcohol <= 0 || PersonController.stopped, 120));
		Assert.True(PersonController.stopped);
	}

	[Fact]
	public void ANewHighscoreShowsItsMessageAndTheTotalsAreSavedAtGameOver()
	{
		PlayerPrefs.SetInt("HighestScore", 500);
		StartRun();
		GUITexture message = GameObject.Find("NewHighscore").GetComponent<GUITexture>();
		Host.RunSeconds(1);
		Assert.Equal(0f, message.color.a);

		// Reporting 1000 m earns the achievement and raises the multiplier to 2. The new-highscore
		// message fades in over the next 1.5 seconds, while HighestScore stays 500 until game
		// over.
		StatsController.Instance.ReportDistance(1000);
		Assert.Equal(1, PlayerPrefs.GetInt(AchievementsController.IsAchievedPrefix + AchievementsController.Fly1000MetersId));
		Assert.Contains(AchievementsController.Fly1000MetersId, Host.ReportedAchievements);
		Assert.Equal(2, StatsController.Instance.Multiplier);
		Assert.Equal("2 x", UIController.Instance.inGameMenu.MultiplerText);
		Host.RunSeconds(1.5f);
		Assert.True(message.color.a > 0.5f);
		Assert.Equal(500, StatsController.Instance.HighestScore);

		int score = StatsController.Instance.Score;
		// With the multiplier at 2, one more metre adds 2 to the score; a second 1000 m report
		// does not report the achievement again.
		StatsController.Instance.ReportDistance(1);
		Assert.Equal(score + 2, StatsController.Instance.Score);
		StatsController.Instance.ReportDistance(1000);
		Assert.Single(Host.ReportedAchievements, id => id == AchievementsController.Fly1000MetersId);

		RunToDeath();
		StatsController stats = StatsController.Instance;
		// Only HighestScore was saved beforehand, so after one run each total equals the run's own
		// value and TotalGames is 1.
		Assert.Equal(stats.Score, stats.HighestScore);
		Assert.Equal(stats.Distance, stats.TotalDistance);
		Assert.Equal(stats.BottlesCount, stats.TotalBottles);
		Assert.Equal(stats.BottlesCount, stats.MaxBottles);
		Assert.Equal(1, stats.TotalGames);
	}

	[Fact]
	public void TheFirstRunIsATutorialThatShowsWhereToGo()
	{
		// No Tutorial key is set, so this first run is the tutorial with its fixed obstacle
		// positions.
		StartGame();
		Host.RunSeconds(1);
		EnterRun("mode-normal");
		Assert.Equal(new[] { 50, 70, 90, 110, 160, 175, 190, 232, 250, 260 }, ObstaclesController.Instance.tutorialObstaclePositions);
		GUITexture text = GameObject.Find("TutorialText").GetComponent<GUITexture>();
		Assert.True(RunUntil(() => Part >= 16, 10));
		Host.RunSeconds(1.5f);
		Assert.Equal("text_11", text.texture.name);
		Assert.True(text.color.a > 0.5f);

		// A left swipe at part 44 carries the runner past part 53 without stopping the run; Lives
		// is then 1.
		Assert.True(RunUntil(() => Part >= 44, 20));
		Host.Swipe(new Vector2(-1, 0));
		Assert.True(RunUntil(() => Part >= 53, 10));
		Assert.False(PersonController.stopped);
		Assert.Equal(3, PersonController.Lives + 2);
	}

	[Fact]
	public void TheDeathScreenSharesAfterSigningIn()
	{
		StartRun();
		RunToDeath();
		Tap("twitter-button");
		Assert.True(SoomlaProfile.IsLoggedIn(Provider.TWITTER));
		Assert.True(Shows("Your message was sent successfully."));
		Tap("OK");
		Assert.False(Shows("Your message was sent successfully."));
		NoErrors();
	}
}
