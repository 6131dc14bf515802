/*
 * Marker component: IsFloor reports whether a GameObject carries it.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
	public static bool IsFloor(GameObject gObj)
	{
		return gObj.GetComponent<Floor>() != null;
	}
}
