/*
 * Mirrors the player's progress to the Firebase Realtime Database. LoginFirebaseWithFacebook, run
 * as a coroutine, turns the Facebook access token into a Firebase credential, waits for sign-in
 * and then calls UpdateStatus. UpdateStatus copies GameDataController's puzzle indices, score and
 * credit into a UserStatus and writes it as JSON under users/<userId>.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Threading.Tasks;
using Facebook.Unity;
using Firebase.Auth;
using Firebase.Database;
using UnityEngine;

public class FirebaseDatabaseController : MonoBehaviour
{
    public static FirebaseDatabaseController instance = null;
    public FirebaseAuth auth;
    DatabaseReference reference;

    [Serializable]
    public class UserStatus
    {
        public string name;
        public int highestPuzzleIndex;
        public int currentPuzzleIndex;
        public int score;
        public int credit;
        public string updated;
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        auth = FirebaseAuth.DefaultInstance;
        reference = FirebaseDatabase.DefaultInstance.RootReference;
    }

    // Signs in to Firebase with the Facebook access token, then writes the progress.
    public IEnumerator LoginFirebaseWithFacebook()
    {
        // Without a Facebook login the coroutine ends at once.
        if (!FB.IsLoggedIn)
            yield break;

        Credential credential = FacebookAuthProvider.GetCredential(AccessToken.CurrentAccessToken.TokenString);
        Task<FirebaseUser> task = auth.SignInWithCredentialAsync(credential);
        // Polls the task once per frame instead of blocking.
        while (!task.IsCompleted)
            yield return null;

        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.LogError("Firebase sign in failed: " + task.Exception);
            yield break;
        }
        Debug.LogFormat("Firebase user signed in: {0} ({1})", task.Result.DisplayName, task.Result.UserId);
        UpdateStatus();
    }

    // The player's progress under users/<userId>; nothing while signed out.
    public void UpdateStatus()
    {
        FirebaseUser user = auth.CurrentUser;
        if (user == null)
            return;

        UserStatus status = new UserStatus();
        status.name = user.DisplayName;
        status.highestPuzzleIndex = GameDataController.instance.highestPuzzleIndex;
        status.currentPuzzleIndex = GameDataController.instance.currentPuzzleIndex;
        status.score = GameDataController.instance.score;
        status.credit = GameDataController.instance.credit;
        // UTC, formatted with the invariant culture so the Turkish culture the host sets does not
        // change the text.
        status.updated = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        // SetRawJsonValueAsync replaces the whole node for this user, and the continuation only
        // logs the outcome.
        reference.Child("users").Child(user.UserId).SetRawJsonValueAsync(JsonUtility.ToJson(status)).ContinueWith(task =>
        {
            if (task.IsFaulted || task.IsCanceled)
                Debug.LogError("Firebase: progress of " + user.UserId + " not saved: " + task.Exception);
            else
                Debug.Log("Firebase: progress of " + user.UserId + " saved, highest puzzle " + status.highestPuzzleIndex);
        });
    }
}
