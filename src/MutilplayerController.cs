/*
 * Keeps one instance reachable through Instance and forces portrait orientation. On Android and
 * iPhone only, it initialises the tournament SDK and handles its tournament-start event: from
 * scene 0 it loads scene 1, and otherwise it passes the data on to GameController.
 */
using UnityEngine;

public class MutilplayerController : MonoBehaviour 
{
	private static MutilplayerController _instance;
	public static MutilplayerController Instance {
		get {
			return _instance;
		}
	}
	
	void Awake() 
	{ 
		SetDeviceScreenOption ();
		// A second instance removes only this component and leaves its GameObject in place.
		// Orientation is set before this check, so it is applied in both cases.
		if (_instance && _instance != this) 
		{ 
			Destroy(this); 
		} 
		else 
		{ 
			_instance = this; 
		} 
	}
	
	void Start()
	{
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
			return;
		string key = "YOUR_NEXTPEER_GAME_KEY";
		
		Nextpeer.Init (key);
		Nextpeer.DidTournamentStartWithDetails += DidTournamentStartWithDetails;
	}
	
	void OnDestroy()
	{
		Nextpeer.DidTournamentStartWithDetails -= DidTournamentStartWithDetails;
	}
	
	public void DidTournamentStartWithDetails (NPTournamentStartDataContainer data)
	{
		if (Application.loadedLevel == 0) {
			Application.LoadLevelAsync(1);
		} else {
			GameController.Instance.DidTournamentStartWithDetails (data);
		}
	}
	
	public static void SetDeviceScreenOption() {
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToPortrait = true;
		Screen.orientation = ScreenOrientation.Portrait;
	}
	
}
