/*
 * Marker component with a Pushed flag. IsPushedObject tests whether a GameObject carries it.
 */
using UnityEngine;

public class PushedObject : MonoBehaviour {
	public bool Pushed { get; set; }

	public static bool IsPushedObject(GameObject gObj)
	{
		return gObj.GetComponent<PushedObject>() != null;
	}
}
