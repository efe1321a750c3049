// Stand-in for the Facebook SDK for Unity's AccessToken (Facebook.Unity), written for this project from its callers.
namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }
}
