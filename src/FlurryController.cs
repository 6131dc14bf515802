/*
 * Opens an analytics session with the stored key when this object starts and ends it when the
 * object is destroyed.
 */
using UnityEngine;

public class FlurryController : MonoBehaviour {
	string FLURRY_API = "YOUR_FLURRY_API_KEY";
	// Use this for initialization
	
	void Start () {
		FlurryAgent.Instance.onStartSession(FLURRY_API);

	}

	void OnDestroy()
	{
		FlurryAgent.Instance.onEndSession();
	}
}
