/*
 * Records the world position and rotation in Awake, and Restart puts the object back there.
 */
using UnityEngine;

public class ResettableObject : MonoBehaviour 
{
	Vector3 startPos;
	Quaternion startRot;

	void Awake() 
	{
		startPos = transform.position;
		startRot = transform.rotation;
	}
	
	public void Restart()
	{
		transform.position = startPos;
		transform.rotation = startRot;
	}
}
