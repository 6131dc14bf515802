using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test: its own PlayerPrefs file, a fresh engine with a seeded Random, the program's own two
/// levels, driven by taps, slides, swipes and waits as a user would.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	private readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Environment.SetEnvironmentVariable("PING_HOST", "127.0.0.1");
		SceneBuilder.Register();
		Host.Reset(7);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefsFile);
	}

	/// <summary>Starts the program on the main menu.</summary>
	protected void StartGame()
	{
		Host.LoadLevel(0);
		Host.RunFrames(3);
	}

	protected void Tap(string caption)
	{
		Assert.True(Host.Tap(caption), "nothing to tap: " + caption + "\n" + Host.Look());
		Host.RunFrames(2);
	}

	protected static bool Shows(string caption)
	{
		return Host.Controls.Any(c => c.Caption == caption && c.Rect.width > 0);
	}

	protected static string Text(string name)
	{
		string line = Host.Texts().FirstOrDefault(t => t.StartsWith(name + ": "));
		return line == null ? null : line.Substring(name.Length + 2);
	}

	/// <summary>From the main menu into a run: Play, then the mode; a Normal run online starts from
	/// the tournament dashboard, as a player would.</summary>
	protected void EnterRun(string mode)
	{
		Tap("Play");
		Tap(mode);
		if (Nextpeer.IsDashboardOpen)
		{
			Assert.True(Nextpeer.StartTournamentFromDashboard());
		}
		Host.RunFrames(3);
		Assert.Equal(1, Application.loadedLevel);
	}

	/// <summary>A saved game without the tutorial, then the start and a Normal run.</summary>
	protected void StartRun()
	{
		PlayerPrefs.SetInt("Tutorial", 0);
		StartGame();
		EnterRun("mode-normal");
	}

	protected static System.IO.StringWriter CaptureConsole()
	{
		System.IO.StringWriter output = new System.IO.StringWriter();
		Console.SetOut(output);
		return output;
	}

	protected static PersonController Person { get { return PersonController.Instance; } }

	protected static int Part { get { return Person.currTerrainPart.IndexNumber; } }

	/// <summary>Runs frames until done, for at most that much game time; answers whether it is done.</summary>
	protected static bool RunUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 30 && !done(); i++)
		{
			Host.Frame();
		}
		return done();
	}

	/// <summary>Runs until the last life is lost and the death screen shows.</summary>
	protected static void RunToDeath()
	{
		Assert.True(RunUntil(() => UIController.Instance.CurrentType == UIController.UIType.DeathScreen, 300));
	}

	protected static void NoErrors()
	{
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}
}
