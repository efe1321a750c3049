// Stand-in for the Facebook SDK for Unity's FB (Facebook.Unity), written for this project from its callers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    // Init and login succeed at once with a local user; app requests are answered at once.
    public static class FB
    {
        private const string LocalUserId = "100000000000001";
        private static int lastRequestId;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// Unlike the Facebook SDK, initialization finishes at once and calls back before
        /// returning; onHideUnity is never used.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("Facebook: initialized");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook: app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // Logs in a fixed local user at once, ignoring permissions, where the SDK shows a
            // login flow and answers later.
            AccessToken.CurrentAccessToken = new AccessToken("local-token-" + LocalUserId, LocalUserId);
            Debug.Log("Facebook: logged in as " + LocalUserId);
            LoginResult result = new LoginResult();
            result.AccessToken = AccessToken.CurrentAccessToken;
            result.RawResult = "{\"access_token\":\"" + result.AccessToken.TokenString + "\",\"user_id\":\"" + LocalUserId + "\"}";
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("Facebook: logged out");
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            AppRequestResult result = new AppRequestResult();
            result.RequestID = (++lastRequestId).ToString();
            List<string> recipients = to == null ? new List<string>() : new List<string>(to);
            result.To = recipients;
            result.RawResult = "{\"request\":\"" + result.RequestID + "\",\"to\":[" + string.Join(",", recipients.Select(x => "\"" + x + "\"")) + "]}";
            Debug.Log("Facebook: app request \"" + message + "\" sent as request " + result.RequestID);
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
