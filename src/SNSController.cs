/*
 * Starts Soomla Profile and offers Facebook and Twitter login through it. Start registers the
 * profile event handlers before calling Initialize, and the static login methods read the live
 * login state from Soomla on each call. The initialized callback sets a static flag.
 */
using UnityEngine;
using Twitter;
using Soomla;
using Soomla.Profile;

public class SNSController : MonoBehaviour {

    /// <summary>
    /// Each read asks Soomla again, so the value follows logins and logouts without caching.
    /// </summary>
    public static bool IsFacebookLoggedIn
    {
        get { return SoomlaProfile.IsLoggedIn(Provider.FACEBOOK); }
    }

    public static bool IsTwitterLoggedIn
    {
        get { return SoomlaProfile.IsLoggedIn(Provider.TWITTER); }
    }

    private static bool isInit = false;

    /// <summary>
    /// Login is requested only when not already logged in, so repeated taps do not start a second
    /// login flow.
    /// </summary>
    public static void LoginFacebook()
    {
        if(!IsFacebookLoggedIn)
        {
            SoomlaProfile.Login(Provider.FACEBOOK);
        }
    }
    public static void LoginTwitter()
    {
        if(!IsTwitterLoggedIn)
        {
            SoomlaProfile.Login(Provider.TWITTER);
        }
    }


    void Start()
    {
        // listen for Soomla Profile Events
        ProfileEvents.OnSoomlaProfileInitialized = OnProfileInitialed;
        ProfileEvents.OnSocialActionFinished = OnSocialActionFinished;
        ProfileEvents.OnLoginFinished = OnLoginFinished;

        // initialize soomla profile
        SoomlaProfile.Initialize();


        // Sets the style of the Android spinner shown by Handheld activity indicators.
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
    }

    private void OnProfileInitialed()
    {
        SoomlaUtils.LogDebug("wNinja", "SNS Profile Initialized !");
        isInit = true;
    }

    private void OnLoginFinished(UserProfile UserProfile, string payload)
    {
        SoomlaUtils.LogDebug("wNinja", "login finished for: " + UserProfile.toJSONObject().print());
    }

    private void OnSocialActionFinished(Provider provider, SocialActionType actiontype, string userPayload)
    {
    }
}
