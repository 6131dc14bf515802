/*
 * Builds the program's scenes, opens the menu level and then drives the game from standard input,
 * one command a line. Main registers both levels with SceneBuilder, loads level 0 and runs two
 * frames before printing the prompt. Each input line then goes to Run, which turns it into Host
 * calls. After a change, Run advances a few frames so the reply reflects it. The loop ends on the
 * quit command or at end of input, and in the second case Main quits the host itself.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part: registers the two levels, loads the menus, runs the player loop and reads one
/// command a line from standard input (see README.md).
/// </summary>
public static class Program
{
	public static void Main()
	{
		SceneBuilder.Register();
		Host.LoadLevel(0);
		Host.RunFrames(2);
		Console.WriteLine("Ready: type look, tap CAPTION, tap #N, slide #N VALUE, swipe left|right|up|down, wait SECONDS, tournament or quit.");

		string line;
		// The loop stops on either a quit or ReadLine returning null at end of input, so the check
		// below quits only in the second case.
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
		{
			// A count of 2 keeps everything after the first word as one argument: "tap Play Again"
			// gives "tap" and "Play Again".
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
			Console.WriteLine(Run(words[0].ToLowerInvariant(), argument));
		}
		if (!Host.HasQuit)
		{
			Host.Quit();
		}
	}

	private static string Run(string command, string argument)
	{
		switch (command)
		{
			case "look":
				return Host.Look().TrimEnd();
			case "tap":
				// An argument such as "#3" taps by number through Number; any other text is passed
				// on as a caption.
				bool tapped = argument.StartsWith("#") ? Host.Tap(Number(argument)) : Host.Tap(argument);
				if (!tapped)
				{
					return string.Format("Nothing to tap at \"{0}\".", argument);
				}
				Host.RunFrames(3);
				return string.Format("Tapped {0}.", argument);
			case "slide":
				string[] parts = argument.Split(' ');
				float value;
				// Both numbers parse with the invariant culture, so "0.5" works under any locale.
				// A bad "#N" becomes -1 before it reaches Host.Slide.
				if (parts.Length != 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value) || !Host.Slide(Number(parts[0]), value))
				{
					return "Usage: slide #N VALUE, where #N is a slider.";
				}
				Host.RunFrames(3);
				return string.Format("Slider {0} set to {1}.", parts[0], value);
			case "swipe":
				Vector2 direction;
				switch (argument)
				{
					case "left": direction = new Vector2(-1, 0); break;
					case "right": direction = new Vector2(1, 0); break;
					case "up": direction = new Vector2(0, 1); break;
					case "down": direction = new Vector2(0, -1); break;
					default: return "Usage: swipe left|right|up|down.";
				}
				Host.Swipe(direction);
				Host.RunFrames(15);
				return string.Format("Swiped {0}.", argument);
			case "wait":
				float seconds;
				// Negative or unparsable durations are rejected before any time is run.
				if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
				{
					return "Usage: wait SECONDS.";
				}
				Host.RunSeconds(seconds);
				return string.Format("Waited {0} s.", seconds);
			case "tournament":
				if (!Nextpeer.StartTournamentFromDashboard())
				{
					return "The tournament dashboard is not open.";
				}
				Host.RunFrames(3);
				return "Tournament started.";
			case "quit":
				Host.Quit();
				return "Bye.";
			default:
				return string.Format("Unknown command \"{0}\".", command);
		}
	}

	private static int Number(string text)
	{
		int number;
		// Leading '#' signs are stripped, so "#12" gives 12. Text that is not a number, such as
		// "#x", gives -1.
		return int.TryParse(text.TrimStart('#'), out number) ? number : -1;
	}
}
