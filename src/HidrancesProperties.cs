using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The obstacle prefabs that ObstaclesController plans and places.
/// </summary>
public class HidrancesProperties : SingletonMono<HidrancesProperties>
{
	public List<Obstacle> obstacles;
}
