/*
 * Shows Unity video ads from a single scene component and, when the player closes an ad, calls
 * back a one-shot handler. Awake keeps the first instance and removes itself when ads were removed
 * or the game is the pro version. ShowAds always lets the caller continue: the handler runs at
 * once whenever no ad is shown, or later through UnityAds.OnHide.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsController : MonoBehaviour
{
    private static  UnityAdsController _instance;
	/// <summary>
	/// Handler waiting for the current ad to close; OnAdsHideByUser clears it after one use.
	/// </summary>
	public static UnityAds.UnityAdsHide onHide;
	
	public static UnityAdsController Instance
	{
		get {return _instance;}
	}
	
	void Awake () 
	{
		// A second copy removes only its own component, not its GameObject.
		if(_instance != null && _instance != this)
		{
			Destroy(this);
            return;
		}

        _instance = this; 
		
		if(GameConstants.IsPromotionGot("RemoveAds") || GameConstants.IsProVersion)
		{
            Destroy(this);
			return;
		}

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

        // Subscribed in Awake, before any ShowAds handler, so it runs first on each hide event.
        UnityAds.OnHide += OnAdsHideByUser;
	}

    void OnDestroy()
    {
        UnityAds.OnHide -= OnAdsHideByUser;
    }

    private void OnAdsHideByUser()
    {
        // Removing onHide here does not stop it running for this event, since a delegate's
        // invocation list is fixed when it is invoked; it only keeps the handler from firing on
        // later ads.
        if (onHide != null && UnityAds.OnHide != null)
        {
            UnityAds.OnHide -= onHide;
            onHide = null;
        }
    }
		
	public static void ShowAds(UnityAds.UnityAdsHide hideHandler = null)
	{
        MutilplayerController.SetDeviceScreenOption();

        // Unity treats a destroyed component as null, so this also covers an instance that removed
        // itself in Awake.
        if(_instance == null )
		{
            if (hideHandler != null)
            {
                hideHandler();
            }
            return;
		}
		
		if(GameConstants.IsRemoveAds || GameConstants.IsProVersion)
		{
            if (hideHandler != null)
            {
                hideHandler();
            }
			// Removes the whole GameObject, so later calls take the null-instance branch above.
			Destroy(_instance.gameObject);
			return;
		}
				
		Tools.Assert(true, "Ready to to Ads " + Advertisement.isReady(), null);


        if (Advertisement.isReady())
        {
            Advertisement.Show();
            if (hideHandler != null)
            {	
                onHide = hideHandler;	
                UnityAds.OnHide += onHide;	
            }
        }
        else
        {
            // No ad ready: call the handler now so the game does not wait on a hide event that
            // never comes.
            if (hideHandler != null)
            {
                hideHandler();
            }
        }
	}
}
