using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the endless road ahead of the character as it flies, part after part, from
/// TerrainProperties' settings, and removes the parts left behind.
/// </summary>
public class TerrainController : MonoBehaviour
{
	/// <summary>
	/// Length of a part; PersonController reckons positions in parts of this length.
	/// </summary>
	public const float PartLength = 8f;

	public static TerrainController Instance { get; private set; }

	public float roadWidth;

	/// <summary>
	/// How many parts lie ahead of the character.
	/// </summary>
	public int partsAhead = 50;

	private readonly List<TerrainPart> parts = new List<TerrainPart>();
	private int nextIndex;
	private Vector3 nextPosition;
	private Quaternion nextRotation;
	private int stretchPart;
	private int stretchNumber;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Removes the old road and lays a new one from the start.
	/// </summary>
	public void Restart()
	{
		roadWidth = TerrainProperties.Instance.roadWidth;
		foreach (TerrainPart part in parts)
		{
			RemovePart(part);
		}
		parts.Clear();
		nextIndex = 0;
		nextPosition = Vector3.zero;
		nextRotation = Quaternion.identity;
		stretchPart = 0;
		stretchNumber = 0;
		while (nextIndex < partsAhead)
		{
			AddPart();
		}
	}

	private void Update()
	{
		TerrainPart current = PersonController.Instance.currTerrainPart;
		if (current == null || !parts.Contains(current))
		{
			return;
		}
		while (nextIndex < current.IndexNumber + partsAhead)
		{
			AddPart();
		}
		while (parts.Count > 0 && (current.IndexNumber - parts[0].IndexNumber - 1) * PartLength > TerrainProperties.Instance.destroyingDistance)
		{
			RemovePart(parts[0]);
			parts.RemoveAt(0);
		}
	}

	/// <summary>
	/// The part under a point, shifted by delta; null when there is none.
	/// </summary>
	public static TerrainPart GetCurrentTerrainPart(Transform point, Vector3 delta)
	{
		Vector3 position = point.position + delta;
		foreach (TerrainPart part in Instance.parts)
		{
			float z = part.transform.InverseTransformPoint(position).z;
			if (z >= 0 && z < PartLength)
			{
				return part;
			}
		}
		return null;
	}

	/// <summary>
	/// Straight and curved stretches take turns, as TerrainProperties allows; curves turn right
	/// and left in turn, by roadAngle over a curved stretch.
	/// </summary>
	private void NextPartShape(out TerrainPart.TerrainPartType type, out float curvature)
	{
		TerrainProperties properties = TerrainProperties.Instance;
		bool curved = properties.curve && (!properties.straight || stretchNumber % 2 == 1);
		int length = curved ? properties.curveParts : properties.straightParts;
		type = TerrainPart.TerrainPartType.Forward;
		curvature = 0f;
		if (curved && length > 0)
		{
			bool right = stretchNumber / 2 % 2 == 0;
			type = right ? TerrainPart.TerrainPartType.Right : TerrainPart.TerrainPartType.Left;
			curvature = (right ? 1 : -1) * properties.roadAngle / length;
		}
		stretchPart++;
		if (stretchPart >= length)
		{
			stretchPart = 0;
			stretchNumber++;
		}
	}

	private void AddPart()
	{
		BuildingsController.Instance.PlanAhead(nextIndex);

		GameObject go = new GameObject(string.Format("TerrainPart{0}", nextIndex));
		go.transform.parent = transform;
		go.transform.localPosition = nextPosition;
		go.transform.localRotation = nextRotation;

		TerrainPart part = go.AddComponent<TerrainPart>();
		part.IndexNumber = nextIndex;
		NextPartShape(out part.partType, out part.curvature);
		go.AddComponent<Floor>();
		BoxCollider floor = go.AddComponent<BoxCollider>();
		floor.center = new Vector3(0, -0.5f, PartLength / 2);
		floor.size = new Vector3(roadWidth, 1f, PartLength);

		GameObject road = new GameObject("Floor");
		road.transform.parent = go.transform;
		road.transform.localPosition = Vector3.zero;
		road.transform.localRotation = Quaternion.identity;
		Renderer roadRenderer = road.AddComponent<Renderer>();
		roadRenderer.sharedMaterial = TerrainProperties.Instance.matRoad;

		parts.Add(part);
		nextIndex++;
		nextPosition += nextRotation * Vector3.forward * PartLength;
		nextRotation = nextRotation * Quaternion.Euler(0, part.curvature, 0);

		ObstaclesController.GenerateObstacle(go.transform);
	}

	private static void RemovePart(TerrainPart part)
	{
		ObjectsPool.Pull(part.transform);
		part.gameObject.SetActive(false);
		Destroy(part.gameObject);
	}
}
