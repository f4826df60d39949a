/*
 * Wraps an ad SDK: AdsMgr hands out an AdInterface per unit id that asks the SDK about readiness,
 * and AdDisplayer takes its options through chained setters, then Show either reports an all-false
 * result at once or lets the SDK show the ad and report through the same Report method.
 */
using System;
using AdNetwork;

namespace Ixberex
{
    public class AdInterface
    {
        private readonly string m_UnitId;

        public AdInterface(string unitId)
        {
            m_UnitId = unitId;
        }

        public bool isAdReady
        {
            // Not cached: each read asks the SDK, so readiness can change between two reads.
            get { return AdNetworkSdk.IsReady(m_UnitId); }
        }
    }

    public class AdsMgr : TSingleton<AdsMgr>
    {
        public AdInterface GetAdInterface(string unitId)
        {
            // A new wrapper on each call; none are kept.
            return new AdInterface(unitId);
        }
    }

    /// <summary>
    /// Builds and shows one ad. The callback (shown, rewarded, clicked, reward id) always comes:
    /// all false when nothing was shown.
    /// </summary>
    public class AdDisplayer
    {
        private Action<bool, bool, bool, string> m_Callback;
        private string m_RewardID = "Reward0";
        private string m_PlacementID;
        private bool m_ForceShow;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, bool, string> callback)
        {
            m_Callback = callback;
            return this;
        }

        public AdDisplayer SetRewardID(string rewardID)
        {
            m_RewardID = rewardID;
            return this;
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            m_PlacementID = placementID;
            return this;
        }

        public AdDisplayer SetForceShow(bool forceShow)
        {
            m_ForceShow = forceShow;
            return this;
        }

        public void Show(string tag)
        {
            Log.i("Show ad " + tag);
            // The reward id is also the unit id, for both the readiness check and the show;
            // SetForceShow(true) skips the check and goes straight to the SDK.
            if (!m_ForceShow && !TSingleton<AdsMgr>.S.GetAdInterface(m_RewardID).isAdReady)
            {
                Report(false, false, false);
                return;
            }
            AdNetworkSdk.Show(m_RewardID, m_PlacementID, Report);
        }

        private void Report(bool shown, bool rewarded, bool clicked)
        {
            if (m_Callback != null)
            {
                // The reward id is read when the result comes, not when Show was called.
                m_Callback(shown, rewarded, clicked, m_RewardID);
            }
        }
    }
}
