/*
 * Checks the reward boxes found by tapping, which queue in BoxCountList and show the box button
 * with a count. The box panel offers the queued total plainly or twice that through an ad. A plain
 * claim pays the total, empties the queue, hides the button and closes the panel a frame later.
 * The double pays only when an ad is both ready and rewarded, and otherwise leaves coins, queue
 * and panel as they were.
 */
using AdNetwork;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BoxTests
    {
        /// <summary>
        /// Coins read as a long so sums can be compared; this holds while the balance fits in 64
        /// bits.
        /// </summary>
        private static long Coins => BigInteger.ToInt64(PlayerInfoMgr.playerCoins);

        private static UnlockBoxPanel OpenBoxes(NewGamingPanel panel)
        {
            Play.Click(panel, "m_BoxBtn");
            return Play.Panel<UnlockBoxPanel>(UIID.UnlockBoxPanel);
        }

        [Fact]
        public void ABoxFoundWhileCuttingIsClaimedFromTheBoxButton()
        {
            NewGamingPanel panel = Play.Start();
            Button boxBtn = Play.Get<Button>(panel, "m_BoxBtn");
            Assert.False(boxBtn.gameObject.activeSelf);
            // Taps a frame apart until the first box appears, giving up after 600 so the loop ends
            // even if none drops.
            for (int i = 0; i < 600 && Play.Data.BoxCountList.Count == 0; i++)
            {
                UnityHost.PressMouse(0, Vector3.zero);
                Play.Frames(1);
            }
            Assert.Equal(new[] { "50" }, Play.Data.BoxCountList);
            Assert.True(boxBtn.gameObject.activeSelf);
            Assert.Equal("1", Play.Get<Text>(panel, "m_BoxCountText").text);
            // Achievement 1 counts the box found.
            Assert.Equal(1, Play.Data.myAchievementData.GetAchLvData(1).value);

            UnlockBoxPanel box = OpenBoxes(panel);
            Assert.Equal("$50", Play.Get<Text>(box, "m_huiText").text);
            Assert.Equal("+$100", Play.Get<Text>(box, "m_huangText").text);
            long before = Coins;
            Play.Click(box, "m_huiBtn");
            Assert.Equal(before + 50, Coins);
            Assert.Empty(Play.Data.BoxCountList);
            Assert.False(boxBtn.gameObject.activeSelf);
            Play.Frames(1);
            Assert.Null(Play.Panel<UnlockBoxPanel>(UIID.UnlockBoxPanel));

            // Past four boxes the oldest goes, and the button is still told.
            int sent = 0;
            EventSystem.S.Register(EventID.OnAddBoxCountList, (key, args) => sent++);
            for (int i = 1; i <= 5; i++)
            {
                Play.Data.AddBoxCountList(i + "00");
            }
            // Five adds of 100 to 500: 100 is dropped when 500 arrives.
            Assert.Equal(new[] { "200", "300", "400", "500" }, Play.Data.BoxCountList);
            Assert.Equal(5, sent);
        }

        [Fact]
        public void DoubleThroughAnAdPaysTwiceAndWithoutAnAdPaysNothing()
        {
            NewGamingPanel panel = Play.Start();
            Play.Data.AddBoxCountList("100");
            Play.Data.AddBoxCountList("250");
            OpenBoxes(panel);
            UnlockBoxPanel box = OpenBoxes(panel);
            // 100 plus 250 gives $350, and the double $700.
            Assert.Equal("$350", Play.Get<Text>(box, "m_huiText").text);
            Assert.Equal("+$700", Play.Get<Text>(box, "m_huangText").text);

            long before = Coins;
            // Two failed tries, no ad ready and then an ad that grants no reward; neither pays nor
            // empties the queue.
            AdNetworkSdk.AdReady = false;
            Play.Click(box, "m_huangBtn");
            AdNetworkSdk.AdReady = true;
            AdNetworkSdk.GrantReward = false;
            Play.Click(box, "m_huangBtn");
            Assert.Equal(before, Coins);
            Assert.Equal(2, Play.Data.BoxCountList.Count);
            Assert.Same(box, Play.Panel<UnlockBoxPanel>(UIID.UnlockBoxPanel));
            FloatMessagePanel msg = UIMgr.S.FindPanel(EngineUI.FloatMessagePanel) as FloatMessagePanel;
            Assert.Equal("No video available, try again later", Play.Get<Text>(msg, "m_Text").text);

            AdNetworkSdk.GrantReward = true;
            Play.Click(box, "m_huangBtn");
            Assert.Equal(before + 700, Coins);
            Assert.Empty(Play.Data.BoxCountList);
            // Only the rewarded ad counts as watched.
            Assert.Equal(1, Play.Data.GetTotalWatchADCount());
            Play.Frames(1);
            Assert.Null(Play.Panel<UnlockBoxPanel>(UIID.UnlockBoxPanel));
        }
    }
}
