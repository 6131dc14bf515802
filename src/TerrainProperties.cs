/*
 * Holds road generation settings in public Inspector fields, published through a static Instance
 * that Awake assigns, so it reads null before Awake.
 */
using UnityEngine;

public class TerrainProperties : MonoBehaviour {

    public static TerrainProperties Instance { get; private set; }

    public bool curve = true;
    public float destroyingDistance;
    public int curveParts;
    public int straightParts;
    public bool straight;
    public Vector2 roadTextureScale;
    public float roadWidth;
    public float roadAngle;
    public Material matRoad;

    private void Awake()
    {
        Instance = this;
    }
}
