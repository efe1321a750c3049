// Stand-in for Unity Ads (UnityEngine.Advertisements), written for this project from its callers.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        // Nothing initialises Unity Ads in this game, so no placement is ever ready.
        public static bool IsReady(string placementId)
        {
            return false;
        }
    }
}
