using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchTests : GameTest
{
	private readonly ITestOutputHelper output;
	public ScratchTests(ITestOutputHelper output) { this.output = output; }

	private void P(string label)
	{
		PersonController p = PersonController.Instance;
		output.WriteLine("{7} {0:F1} part {1} stopped {2} lives {3} pos {4} person {5} ui {6} dist {8} ts {9}", Time.time, p.currTerrainPart != null ? p.currTerrainPart.IndexNumber : -1, PersonController.stopped, PersonController.Lives, p.transform.position, p.Person.position, UIController.Instance.CurrentType, label, StatsController.Instance.Distance, Time.timeScale);
	}

	[Fact]
	public void Scratch()
	{
		StartRun();
		Host.RunSeconds(3);
		P("a");
		Tap("pause-button");
		Tap("New Game");
		Tap("Yes");
		Host.RunSeconds(2);
		P("b");
		Assert.True(Nextpeer.StartTournamentFromDashboard());
		PersonController q = PersonController.Instance;
		output.WriteLine("after start parent {0} pos {1} person {2} active {3}", q.transform.parent == null ? "null" : q.transform.parent.name, q.transform.position, q.Person.position, q.gameObject.activeInHierarchy);
		Host.Frame();
		output.WriteLine("after frame parent {0} pos {1} person {2} active {3}", q.transform.parent == null ? "null" : q.transform.parent.name, q.transform.position, q.Person.position, q.gameObject.activeInHierarchy);
		Host.Frame();
		P("c");
		PersonController pc = PersonController.Instance;
		output.WriteLine("parent {0} active {1} last {2}", pc.transform.parent == null ? "null" : pc.transform.parent.name, pc.gameObject.activeInHierarchy, pc.currTerrainPart == null ? "null" : pc.currTerrainPart.name);
		foreach (RaycastHit h in Physics.RaycastAll(new Ray(pc.Person.position - pc.Person.up * 3, Vector3.down), 20f)) output.WriteLine("hit {0} {1}", h.collider.name, h.distance);
		output.WriteLine("parts {0}", UnityEngine.Object.FindObjectsOfType(typeof(TerrainPart)).Length);
		for (int i = 0; i < 5; i++) { Host.RunSeconds(0.5f); P("d"); }
		output.WriteLine(string.Join("\n", Host.Errors));
	}
}
