// Stand-in for the ad network that AdsMgr talks to: an ad is ready, and showing one completes at once as
// shown and rewarded; a test may make it not ready or not rewarded.
using System;

namespace AdNetwork
{
    public static class AdNetworkSdk
    {
        public static bool AdReady = true;
        public static bool GrantReward = true;

        public static bool IsReady(string adUnitId)
        {
            return AdReady;
        }

        // Calls onResult(shown, rewarded, clicked) at once.
        public static void Show(string adUnitId, string placementId, Action<bool, bool, bool> onResult)
        {
            onResult(AdReady, AdReady && GrantReward, false);
        }

        // Called by UnityHost.Reset.
        public static void Reset()
        {
            AdReady = true;
            GrantReward = true;
        }
    }
}
