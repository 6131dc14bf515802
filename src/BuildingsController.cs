using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plans the road's stretches: each stretch has an environment, and ObstaclesController plans its
/// obstacles, bottles and power-ups. The parts that those occupy are kept free of buildings.
/// </summary>
public class BuildingsController : MonoBehaviour
{
	public class Environment
	{
		public enum EnvironmentType { City, Mountains }
	}

	/// <summary>
	/// Parts in one stretch.
	/// </summary>
	public int stretchLength = 200;

	/// <summary>
	/// How many parts beyond the newest laid part are planned.
	/// </summary>
	public int planAhead = 200;

	public static BuildingsController Instance { get; private set; }

	private readonly List<int> occupiedParts = new List<int>();
	private readonly List<int> stretchStarts = new List<int>();
	private readonly List<Environment.EnvironmentType> stretchEnvironments = new List<Environment.EnvironmentType>();
	private int plannedUntil;

	/// <summary>
	/// Whether the character is in a mountains stretch.
	/// </summary>
	public static bool IsMountains
	{
		get
		{
			if (Instance == null || PersonController.Instance == null || PersonController.Instance.currTerrainPart == null)
			{
				return false;
			}
			return Instance.EnvironmentAt(PersonController.Instance.currTerrainPart.IndexNumber) == Environment.EnvironmentType.Mountains;
		}
	}

	public static void RemoveOccupiedParts(int startAt, int count)
	{
		Instance.occupiedParts.RemoveAll(index => index >= startAt && index < startAt + count);
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Plans a new run: the tutorial first on a tutorial run, then the stretches ahead.
	/// </summary>
	public void Restart()
	{
		occupiedParts.Clear();
		stretchStarts.Clear();
		stretchEnvironments.Clear();
		plannedUntil = 0;
		if (GameController.IsTutorial && !GameController.IsSurvival)
		{
			occupiedParts.AddRange(ObstaclesController.Instance.PlanTutorialObstacles());
			plannedUntil = ObstaclesController.TutorialLength;
		}
		PlanAhead(0);
	}

	/// <summary>
	/// Plans stretches until the road is planned far enough beyond this part.
	/// </summary>
	public void PlanAhead(int index)
	{
		while (plannedUntil < index + planAhead)
		{
			Environment.EnvironmentType environment = stretchStarts.Count % 2 == 0 ? Environment.EnvironmentType.City : Environment.EnvironmentType.Mountains;
			stretchStarts.Add(plannedUntil);
			stretchEnvironments.Add(environment);
			occupiedParts.AddRange(ObstaclesController.Instance.PlanObstacles(stretchLength, plannedUntil, environment));
			plannedUntil += stretchLength;
		}
	}

	private Environment.EnvironmentType EnvironmentAt(int index)
	{
		Environment.EnvironmentType environment = Environment.EnvironmentType.City;
		for (int i = 0; i != stretchStarts.Count; i++)
		{
			if (stretchStarts[i] <= index)
			{
				environment = stretchEnvironments[i];
			}
		}
		return environment;
	}
}
