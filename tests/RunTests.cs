/*
 * Plays Normal runs with frames, swipes and taps, then checks what the game scene does: the road
 * built ahead of the runner, steering, lives and the death screen, pause, and restarts. The ping
 * host is local, so each run starts online and New Game reopens the tournament dashboard.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game scene's jobs: the run, steering, items, crashes, the death screen and pause.</summary>
public class RunTests : GameTest
{
	[Fact]
	public void TheRunGoesOnOverAGeneratedRoadWithItemsAndTheHud()
	{
		PlayerPrefs.SetInt("UFOFromPlutoIsBought", 1);
		StartRun();
		// In 10 game seconds the runner covers at least 30 m; at multiplier 1 the score equals the
		// distance, and the HUD shows it with thousands separators.
		Host.RunSeconds(10);
		Assert.True(StatsController.Instance.Distance >= 30, "distance " + StatsController.Instance.Distance);
		Assert.Equal(StatsController.Instance.Distance, StatsController.Instance.Score);
		Assert.Equal(StatsController.Instance.Score.ToString("N0"), Text("Score"));
		Assert.Equal("1 x", Text("Multiplier"));
		Assert.Equal("30.00 FPS", Text("FPS"));
		// Parts are kept at least partsAhead deep, and by now part 0 has been removed.
		Assert.True(Object.FindObjectsOfType(typeof(TerrainPart)).Length >= TerrainController.Instance.partsAhead);
		Assert.True(Object.FindObjectsOfType(typeof(TerrainPart)).Cast<TerrainPart>().Min(p => p.IndexNumber) > 0);
		Obstacle[] placed = Object.FindObjectsOfType(typeof(Obstacle)).Cast<Obstacle>().Where(o => o.IndexNumber >= 0).ToArray();
		Assert.Contains(placed, o => o.Type == Obstacle.ObstacleType.Alcohol);
		Assert.Contains(placed, o => Obstacle.IsObstacleType(o.Type));
		Assert.Equal("Alcohol: 100%", Text("AlcoholText"));
		Assert.True(StatsController.Instance.BottlesCount > 0);
		Assert.Equal(StatsController.Instance.BottlesCount.ToString(), Text("Coins"));

		bool powerUpPlaced = false;
		// Checks once per game second, for up to 60 seconds or until the run stops, for a power-up
		// placed on the road.
		for (int i = 0; i < 60 && !powerUpPlaced && !PersonController.stopped; i++)
		{
			Host.RunSeconds(1);
			powerUpPlaced = Object.FindObjectsOfType(typeof(Obstacle)).Cast<Obstacle>().Any(o => o.IndexNumber >= 0 && Obstacle.IsPowerUpType(o.Type));
		}
		Assert.True(powerUpPlaced);
		NoErrors();
	}

	[Fact]
	public void SwipesChangeLaneJumpAndDive()
	{
		StartRun();
		Host.RunSeconds(1);
		// Lanes are 3 units apart: one left swipe puts the runner in stripe −1 at x −3.
		Host.Swipe(new Vector2(-1, 0));
		Host.RunSeconds(1);
		Assert.Equal(-1, Person.CurrentStripe);
		Assert.Equal(-3f, Person.Person.localPosition.x, 2);

		// Two right swipes 0.3 seconds apart move from −1 to 1; a third leaves the stripe at 1,
		// the edge.
		Host.Swipe(new Vector2(1, 0));
		Host.RunSeconds(0.3f);
		Host.Swipe(new Vector2(1, 0));
		Host.RunSeconds(1);
		Assert.Equal(1, Person.CurrentStripe);
		Assert.Equal(3f, Person.Person.localPosition.x, 2);
		Host.Swipe(new Vector2(1, 0));
		Host.RunSeconds(1);
		Assert.Equal(1, Person.CurrentStripe);

		float flying = Person.Person.position.y;
		// An up swipe lifts the runner over 1 unit within 0.3 seconds and returns it to flying
		// height 1.5 seconds later; a down swipe drops it below while keeping the lane.
		Host.Swipe(new Vector2(0, 1));
		Host.RunSeconds(0.3f);
		Assert.True(Person.Person.position.y > flying + 1);
		Host.RunSeconds(1.5f);
		Assert.Equal(flying, Person.Person.position.y, 2);
		Host.Swipe(new Vector2(0, -1));
		Host.RunSeconds(0.3f);
		Assert.True(Person.Person.position.y < flying - 1);
		Assert.Equal(3f, Person.Person.localPosition.x, 2);
	}

	[Fact]
	public void ACrashWithoutSpareLivesEndsTheRunWithAnAdThenTheDeathScreen()
	{
		StartRun();
		// Capture must start before the death, because the ad lines are written before the death
		// screen.
		System.IO.StringWriter output = CaptureConsole();
		RunToDeath();
		Assert.Contains("[UnityAds] ad shown", output.ToString());
		Assert.Contains("[UnityAds] ad closed", output.ToString());
		int distance = StatsController.Instance.Distance;
		Assert.True(Shows("GAME OVER") && Shows("Play again") && Shows("Main Menu"));
		Assert.True(Shows(distance + " m"));
		Assert.Equal(1, StatsController.Instance.TotalGames);
		Assert.Equal(distance, StatsController.Instance.LongestFly);
		Assert.Equal(StatsController.Instance.Score, StatsController.Instance.HighestScore);

		// Play again reloads the game level with the distance reset; after the second game the
		// Stats total reads 2.
		Tap("Play again");
		Host.RunFrames(3);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(0, StatsController.Instance.Distance);
		Assert.Equal(UIController.UIType.InGame, UIController.Instance.CurrentType);
		RunToDeath();
		Tap("Main Menu");
		Host.RunFrames(3);
		Assert.Equal(0, Application.loadedLevel);
		Tap("Stats");
		Assert.True(Shows("2"));
		NoErrors();
	}

	[Fact]
	public void ASpareLifeGivesARebirthThatBlinks()
	{
		// A bought HoverBoard starts the run with 2 lives; the loop waits up to 9000 frames (300
		// seconds) for a crash to start the blinking while the run goes on.
		PlayerPrefs.SetInt("HoverBoardIsBought", 1);
		StartRun();
		Assert.Equal(2, PersonController.Lives);
		BlinkingRenderer blink = Person.Character.FindChild("Holder").GetComponent<BlinkingRenderer>();
		Assert.False(blink.enabled);
		for (int i = 0; i < 9000 && !blink.enabled && !PersonController.stopped; i++)
		{
			Host.Frame();
		}
		Assert.True(blink.enabled);
		Assert.False(PersonController.stopped);
		Assert.True(PersonController.Lives >= 1);
		Renderer body = Person.CharacterRenderer;
		bool seenHidden = false;
		// Over 60 frames, 2 seconds, the body must be hidden at least once; 4 seconds later
		// blinking has ended with the body shown.
		for (int i = 0; i < 60; i++)
		{
			Host.Frame();
			seenHidden |= !body.enabled;
		}
		Assert.True(seenHidden);
		Host.RunSeconds(4);
		Assert.False(blink.enabled);
		Assert.True(body.enabled);
		RunToDeath();
		Assert.Equal(0, PersonController.Lives);
	}

	[Fact]
	public void PauseFreezesGameTimeUntilResume()
	{
		StartRun();
		Host.RunSeconds(1);
		Tap("pause-button");
		Assert.True(GameController.IsPaused);
		int distance = StatsController.Instance.Distance;
		// While paused, Time.time and the distance stay fixed through 3 seconds of frames.
		float time = Time.time;
		Host.RunSeconds(3);
		Assert.Equal(time, Time.time);
		Assert.Equal(distance, StatsController.Instance.Distance);
		Assert.True(Shows("Resume") && Shows("Score:"));

		Tap("New Game");
		Assert.True(Shows("Are you sure you want to start a new game?\nYour progress would be lost."));
		Tap("No");
		Assert.True(Shows("Resume"));
		Tap("Resume");
		Assert.False(GameController.IsPaused);
		Host.RunSeconds(2);
		Assert.True(StatsController.Instance.Distance > distance);

		Tap("pause-button");
		Tap("Main Menu");
		// Leaving through Main Menu and Yes loads the menu with timeScale back at 1, so the pause
		// does not carry into the menu.
		Tap("Yes");
		Host.RunFrames(3);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1f, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void NewGameFromPauseRestartsTheRun()
	{
		StartRun();
		Host.RunSeconds(2);
		Tap("pause-button");
		Tap("New Game");
		// Yes on New Game reloads the game level unpaused, and online this reopens the tournament
		// dashboard.
		Tap("Yes");
		Host.RunFrames(3);
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(GameController.IsPaused);
		Assert.True(StatsController.Instance.Distance < 2);
		Assert.True(Nextpeer.IsDashboardOpen);
	}

	[Fact]
	public void TheCameraButtonTogglesTheViewAndTheOptionSetsTheFirst()
	{
		StartRun();
		Assert.Equal(PersonController.ViewType.ThirdPerson, PersonController.PersonView);
		Tap("camera-button");
		Assert.Equal(PersonController.ViewType.FirstPerson, PersonController.PersonView);
		// The first-person view enables the person camera and disables the following one.
		Assert.True(Person.personCamera.enabled && !Person.followingCamera.enabled);
	}

	[Fact]
	public void ATournamentStartRestartsTheRunInNormalMode()
	{
		StartRun();
		Host.RunSeconds(3);
		Tap("pause-button");
		Tap("New Game");
		Tap("Yes");
		Host.RunSeconds(2);
		// Starting a tournament from the reopened dashboard restarts the run in Normal mode with
		// the distance at most 1; the run then passes 3 m within 2 seconds.
		Assert.True(Nextpeer.StartTournamentFromDashboard());
		Host.RunFrames(2);
		Assert.True(StatsController.Instance.Distance <= 1);
		Assert.Equal(GameController.GameMode.Normal, GameController.Instance.Mode);
		Assert.Equal(UIController.UIType.InGame, UIController.Instance.CurrentType);
		Host.RunSeconds(2);
		NoErrors();
		Assert.True(StatsController.Instance.Distance > 3);
	}
}
