// Stand-in for the Firebase Analytics SDK (Firebase.Analytics), written for this project from its callers.
using UnityEngine;

namespace Firebase.Analytics
{
    // Events are printed, nothing is sent.
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Debug.Log("Analytics: " + name);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Debug.Log("Analytics: " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
