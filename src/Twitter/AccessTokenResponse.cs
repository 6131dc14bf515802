/*
 * Holds the result of exchanging an authorized Twitter request token: the access token and secret,
 * plus the user's id and screen name.
 */
namespace Twitter
{
    /// <summary>
    /// This class is used to get a response back from twitter when the
    /// accesstoken is translated from the request token the user auth's.
    /// </summary>
    public class AccessTokenResponse
    {
        public string Token
        {
            get;
            set;
        }

        public string TokenSecret
        {
            get;
            set;
        }

        /// <summary>
        /// Both identity fields are plain strings, left null until something sets them.
        /// </summary>
        public string UserId
        {
            get;
            set;
        }

        public string ScreenName
        {
            get;
            set;
        }
    }
}
