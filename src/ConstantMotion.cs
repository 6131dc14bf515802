using UnityEngine;

/// <summary>
/// While enabled, moves its object by "position", a velocity in units a second, every frame.
/// </summary>
public class ConstantMotion : MonoBehaviour
{
	public Vector3 position;

	private void Update()
	{
		transform.localPosition += position * Time.deltaTime;
	}
}
