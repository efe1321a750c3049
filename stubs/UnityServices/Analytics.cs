// Stand-in for Unity Analytics (UnityEngine.Analytics), written for this project from its callers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Unity's AnalyticsResult also has failure values such as NotInitialized; this stub has only
    /// Ok.
    /// </summary>
    public enum AnalyticsResult
    {
        Ok
    }

    // Events are printed, nothing is sent.
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: " + customEventName + " " + string.Join(" ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult LevelStart(int levelIndex)
        {
            Debug.Log("Analytics: level_start level_index=" + levelIndex);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult LevelComplete(int levelIndex)
        {
            Debug.Log("Analytics: level_complete level_index=" + levelIndex);
            return AnalyticsResult.Ok;
        }
    }
}
