/*
 * Starts the Xplode promotion service when the component starts and registers the device for push
 * notifications. The callbacks are empty.
 */
using UnityEngine;

public class XplodePromotion : MonoBehaviour {

    private bool tokenSent = false;

	// Use this for initialization
	void Start ()
    {
        // onInitialized receives an error string from initialization; its body is empty.
        Iddiction.Xplode.Initialize("YOUR_XPLODE_APP_KEY", onInitialized);
        Iddiction.Xplode.RegisterForPushNotifications("YOUR_GCM_SENDER_ID");
    }

    void onInitialized(string error)
    {
    }

    void OnApplePushRegisterCompleted()
    {

    }

    void promotionLoadingCallback(bool isReadyToPresent, string error)
    { 

    }
}
