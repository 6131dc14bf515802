/*
 * Scrolls the grass texture by how far this object has moved in x and z since Start, scaled by
 * offsetCoefficient, and holds the grass at its initial world rotation.
 */
using UnityEngine;

public class GrassTerrainController : MonoBehaviour 
{
	public Transform grass;
	public float offsetCoefficient;
	
	Vector3 startingPosition;
	Quaternion grassStartingRotation;
	
	void Start () 
	{
		startingPosition = transform.position;
		grassStartingRotation = grass.rotation;
	}
	
	void Update ()
	{
		var pos = transform.position;
		
		grass.renderer.material.mainTextureOffset = offsetCoefficient * new Vector2 (pos.x - startingPosition.x, pos.z - startingPosition.z);
		grass.rotation = grassStartingRotation;
	}
}
