/*
 * Holds a track segment's type, shape values and index. It counts as visible when any direct
 * child's renderer is visible from PersonController's current camera.
 */
using UnityEngine;

public class TerrainPart : MonoBehaviour {

	public TerrainPartType partType;

	public float curvature;
	public float m;
	public float n;
	
	public int IndexNumber { get; set; }

	public bool IsVisible {
		get {
			foreach (Transform t in transform) {
				if (t.renderer != null && t.renderer.IsVisibleFrom (PersonController.CurrentCamera)) {
					return true;
				}
			}
			return false;
		}
	}

	void Start () {
	}
		
	void Update () {
	}
	
	public override string ToString()
	{
		return string.Format("[TerrainPart: IndexNumber={0}, IsVisible={1}]", IndexNumber, IsVisible);
	}
	
	public enum TerrainPartType
	{
		Forward, Right, Left
	}
}
