using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchTests : GameTest
{
	private readonly ITestOutputHelper output;
	public ScratchTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Scratch()
	{
		StartGame();
		Host.RunSeconds(1);
		Tap("Play");
		Tap("mode-normal");
		Assert.True(Nextpeer.StartTournamentFromDashboard());
		Host.RunFrames(3);
		for (int i = 0; i < 60; i++)
		{
			Host.RunSeconds(0.5f);
			PersonController p = PersonController.Instance;
			output.WriteLine("{0:F1} part {1} stopped {2} lives {3} pos {4} person {5} ui {6}", Time.time, p.currTerrainPart != null ? p.currTerrainPart.IndexNumber : -1, PersonController.stopped, PersonController.Lives, p.transform.position, p.Person.position, UIController.Instance.CurrentType);
		}
		output.WriteLine(string.Join("\n", Host.Errors));
	}
}
