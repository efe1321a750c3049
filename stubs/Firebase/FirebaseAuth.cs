// Stand-in for the Firebase Auth SDK (Firebase.Auth), written for this project from its callers.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Auth
{
    public class Credential
    {
        public string Provider;
        public string Token;
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken)
        {
            return new Credential { Provider = "facebook.com", Token = accessToken };
        }
    }

    public class FirebaseUser
    {
        public string UserId;
        public string DisplayName;
    }

    // Signs in at once on this machine; the user id is derived from the credential's token.
    public class FirebaseAuth
    {
        public static readonly FirebaseAuth DefaultInstance = new FirebaseAuth();

        public FirebaseUser CurrentUser;

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(credential.Provider + ":" + credential.Token));
            CurrentUser = new FirebaseUser
            {
                UserId = Convert.ToHexString(hash).Substring(0, 28),
                DisplayName = "Local Player"
            };
            Debug.Log("Firebase: signed in as " + CurrentUser.UserId);
            return Task.FromResult(CurrentUser);
        }

        public void SignOut()
        {
            CurrentUser = null;
            Debug.Log("Firebase: signed out");
        }
    }
}
