/// <summary>
/// Marker component; IsWall reports whether a GameObject carries one.
/// </summary>
public class Wall : UnityEngine.MonoBehaviour
{	
	void Start()
	{
	}
	
	void Update()
	{
	}

    public static bool IsWall(UnityEngine.GameObject gObj)
    {
        return gObj.GetComponent<Wall>() != null;
    }
}
