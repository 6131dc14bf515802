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

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Environment.SetEnvironmentVariable("PING_HOST", "127.0.0.1");
		SceneBuilder.Register();
		Host.Reset(7);
	}

	public void Dispose()
	{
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

	protected static void NoErrors()
	{
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}
}
