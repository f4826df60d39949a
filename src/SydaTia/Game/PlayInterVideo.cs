using Ixberex;

namespace SydaTia.Game
{
    public enum InterPlacementType
    {
        Achievement,
        Box,
        Wheel,
    }

    /// <summary>
    /// Shows an interstitial ad when a panel closes; nothing is shown while none is ready.
    /// </summary>
    public class PlayInterVideo : TMonoSingleton<PlayInterVideo>
    {
        public void PlayAdInter(InterPlacementType type)
        {
            AdDisplayer.Builder()
                .SetRewardID("Inter0")
                .SetPlacementID(type + "Inter")
                .Show("Inter:" + type);
        }
    }
}
