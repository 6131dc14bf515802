/*
 * Stand-in for the Iddiction Xplode promotions plugin: no promotion server is reached, so
 * initialising succeeds and no promotion is ever ready to present.
 */
using System;

namespace Iddiction
{
    public static class Xplode
    {
        public static void Initialize(string appKey, Action<string> onInitialized)
        {
            Console.WriteLine("[Xplode] initialized");
            if (onInitialized != null)
                onInitialized(null);
        }

        public static void RegisterForPushNotifications(string senderId)
        {
            Console.WriteLine("[Xplode] registered for push notifications");
        }

        public static void PresentPromotion(string breakpoint, Action<bool, string> promotionLoaded, Action promotionDismissed)
        {
            Console.WriteLine("[Xplode] no promotion ready to present at {0}", breakpoint);
            if (promotionLoaded != null)
                promotionLoaded(false, "no promotion ready");
        }
    }
}
