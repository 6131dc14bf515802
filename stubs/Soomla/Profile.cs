/*
 * Stand-in for the Soomla Profile sign-in and sharing plugin (namespaces Soomla and
 * Soomla.Profile): no social network is reached. Login signs a local user in for the provider;
 * a story or image posted with a signed-in provider finishes at once; with one not signed in,
 * nothing happens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla
{
    public class JSONObject
    {
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        /// <summary>
        /// Only string fields are held, unlike the library's JSONObject, which also takes numbers,
        /// booleans and nested objects.
        /// </summary>
        public void AddField(string name, string value) { fields[name] = value; }

        public string print()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, string> field in fields)
                parts.Add(string.Format("\"{0}\":\"{1}\"", field.Key, field.Value));
            return "{" + string.Join(",", parts) + "}";
        }
    }
}

namespace Soomla.Profile
{
    public enum Provider { FACEBOOK, TWITTER }

    public enum SocialActionType { UPDATE_STATUS, UPDATE_STORY, UPLOAD_IMAGE }

    public class UserProfile
    {
        public Provider Provider { get; private set; }
        public string ProfileId { get; private set; }

        internal UserProfile(Provider provider)
        {
            Provider = provider;
            // The id is made from the provider name, so FACEBOOK gives local-facebook, whereas the
            // real plugin takes the id from the social network.
            ProfileId = "local-" + provider.ToString().ToLowerInvariant();
        }

        public JSONObject toJSONObject()
        {
            JSONObject json = new JSONObject();
            json.AddField("provider", Provider.ToString());
            json.AddField("profileId", ProfileId);
            return json;
        }
    }

    public static class ProfileEvents
    {
        public static Action OnSoomlaProfileInitialized;
        public static Action<UserProfile, string> OnLoginFinished;
        public static Action<Provider, SocialActionType, string> OnSocialActionFinished;
    }

    public static class SoomlaProfile
    {
        private static readonly List<Provider> signedIn = new List<Provider>();

        internal static void Reset()
        {
            signedIn.Clear();
            ProfileEvents.OnSoomlaProfileInitialized = null;
            ProfileEvents.OnLoginFinished = null;
            ProfileEvents.OnSocialActionFinished = null;
        }

        public static void Initialize()
        {
            Console.WriteLine("[Soomla Profile] initialized");
            if (ProfileEvents.OnSoomlaProfileInitialized != null)
                ProfileEvents.OnSoomlaProfileInitialized();
        }

        public static bool IsLoggedIn(Provider provider) { return signedIn.Contains(provider); }

        public static void Login(Provider provider, string payload = "")
        {
            if (!signedIn.Contains(provider))
                signedIn.Add(provider);
            Console.WriteLine("[Soomla Profile] signed in to {0}", provider);
            if (ProfileEvents.OnLoginFinished != null)
                ProfileEvents.OnLoginFinished(new UserProfile(provider), payload);
        }

        private static void Finish(Provider provider, SocialActionType action, string payload)
        {
            if (!IsLoggedIn(provider))
                return;
            Console.WriteLine("[Soomla Profile] {0} posted to {1}", action, provider);
            if (ProfileEvents.OnSocialActionFinished != null)
                ProfileEvents.OnSocialActionFinished(provider, action, payload);
        }

        public static void UpdateStory(Provider provider, string message, string name, string caption, string link,
                                       string picture, string description, string payload, object reward)
        {
            Finish(provider, SocialActionType.UPDATE_STORY, payload);
        }

        public static void UploadImage(Provider provider, string message, string fileName, Texture2D texture, string payload)
        {
            Finish(provider, SocialActionType.UPLOAD_IMAGE, payload);
        }
    }
}
