/*
 * Stand-in for the Unity Ads plugin (UnityEngine.Advertisements): no ad network is reached. An ad
 * is ready once initialised; showing one shows nothing and closes it on the next frame, raising
 * UnityAds.OnHide as a closed ad does.
 */
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool initialized;

        internal static void Reset()
        {
            initialized = false;
            UnityAds.OnHide = null;
        }

        public static void Initialize(string gameId)
        {
            initialized = true;
            Console.WriteLine("[UnityAds] initialized");
        }

        public static bool isReady() { return initialized; }

        public static void Show()
        {
            Console.WriteLine("[UnityAds] ad shown");
            Host.Later(() =>
            {
                Console.WriteLine("[UnityAds] ad closed");
                if (UnityAds.OnHide != null)
                    UnityAds.OnHide();
            });
        }
    }

    public static class UnityAds
    {
        public delegate void UnityAdsHide();

        public static UnityAdsHide OnHide;
    }
}
