/*
 * Holds the token and secret returned by the first step of a Twitter OAuth login, before the user
 * authorizes it.
 */
namespace Twitter
{
    /// <summary>
    /// This calls is used to object the request token upon first authentication
    /// </summary>
    public class RequestTokenResponse
    {
        /// <summary>
        /// The request token.
        /// </summary>
        /// <value>The token.</value>
        public string Token
        {
            get;
            set;
        }

        /// <summary>
        /// The request token secret.
        /// </summary>
        /// <value>The token secret.</value>
        public string TokenSecret
        {
            get;
            set;
        }
    }
}
