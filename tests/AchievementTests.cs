/*
 * Drives the game through its panels to check the land-upgrade achievement from goal to claimed
 * reward. A reached goal shows a toast with title and reward and lights the red point on the
 * achievement button, and the toast is gone about three seconds later. The list row then shows
 * progress and reward, and each claim raises the level, moves goal and reward up and pays diamonds
 * once they have flown in. UpgradeLand and OpenCell are the steps both tests repeat after
 * Play.Start.
 */
using System.Collections.Generic;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AchievementTests
    {
        /// <summary>
        /// Serves both as the achievement id for GetAchLvData and as the index into the list's
        /// cells, so the rows are taken to be in id order.
        /// </summary>
        private const int LandUpgrades = 3;

        private static void UpgradeLand(NewGamingPanel panel)
        {
            // A large grant so the cost button can pay for every upgrade these tests make.
            PlayerInfoMgr.AddCoins(100000000);
            Play.Click(panel, "MapBtn");
            Play.Click(Play.Panel<GroundLevelUpPanel>(UIID.GroundLevelUpPanel), "m_CostBtn");
        }

        private static AchievementListCell OpenCell(NewGamingPanel panel, int id)
        {
            Play.Click(panel, "m_AchievementBtn");
            AchievementPanel list = Play.Panel<AchievementPanel>(UIID.MyAchievementPanel);
            List<GameObject> cells = Play.Get<List<GameObject>>(Play.Get<UGridListView>(list, "m_ListView"), "m_Cells");
            // Every achievement in the table must have an active row before one is picked by
            // index.
            Assert.Equal(TDMyAchievementTable.count, cells.FindAll(c => c.activeSelf).Count);
            return cells[id].GetComponent<AchievementListCell>();
        }

        private static string Text(object target, string field) => Play.Get<Text>(target, field).text;

        [Fact]
        public void AReachedGoalToastsAndItsRewardIsClaimedFromTheList()
        {
            NewGamingPanel panel = Play.Start();
            UpgradeLand(panel);
            AchievementWarnPanel warn = Play.Panel<AchievementWarnPanel>(UIID.AchievementWarnPanel);
            Assert.Equal("Upgrade the land 1 times", Text(warn, "m_TitleText"));
            Assert.Equal("10", Text(warn, "m_RewardText"));
            Assert.True(Play.Get<Image>(panel, "m_AchievementRedPoint").gameObject.activeSelf);
            // The toast closes by itself within 3.2 seconds.
            Play.Seconds(3.2f);
            Assert.Null(Play.Panel<AchievementWarnPanel>(UIID.AchievementWarnPanel));

            AchievementListCell cell = OpenCell(panel, LandUpgrades);
            Assert.False(Play.Get<Image>(panel, "m_AchievementRedPoint").gameObject.activeSelf);
            Assert.Equal("1/1", Text(cell, "m_SliderText"));
            Assert.Equal("10", Text(cell, "m_DiamondText"));
            Assert.True(Play.Get<Button>(cell, "m_ClickBtn").interactable);

            Play.Click(cell, "m_ClickBtn");
            Assert.Equal(1, Play.Data.myAchievementData.GetAchLvData(LandUpgrades).lv);
            // After the claim the level is 1: the goal becomes 2 upgrades and the reward 20, and
            // with only 1 done the button is off.
            Assert.Equal("1/2", Text(cell, "m_SliderText"));
            Assert.Equal("20", Text(cell, "m_DiamondText"));
            Assert.False(Play.Get<Button>(cell, "m_ClickBtn").interactable);

            // Closed at once: the diamonds still fly in and are paid.
            Play.Click(Play.Panel<AchievementPanel>(UIID.MyAchievementPanel), "m_CloseBtn");
            // One second lets the flying diamonds land before the balance is read.
            Play.Seconds(1);
            Assert.Null(Play.Panel<AchievementPanel>(UIID.MyAchievementPanel));
            Assert.Equal(10, Play.Data.GetDiamondNum());
        }

        [Fact]
        public void TheToastShowsOncePerLevelAndTheTopLevelShowsMax()
        {
            NewGamingPanel panel = Play.Start();
            UpgradeLand(panel);
            Play.Seconds(3.2f);
            UpgradeLand(panel);
            // The second upgrade raises no toast, as the one for this unclaimed level has already
            // shown.
            Assert.Null(Play.Panel<AchievementWarnPanel>(UIID.AchievementWarnPanel));
            // Seven more, nine upgrade clicks in all, which bring the land to the top ground level
            // and hide the map button.
            for (int i = 2; i < 9; i++)
            {
                UpgradeLand(panel);
            }
            Play.Seconds(3.2f);
            Assert.Equal(TDGroundTable.count, Play.Data.GetGroundLv());
            Assert.False(Play.Get<Button>(panel, "MapBtn").gameObject.activeSelf);

            AchievementListCell cell = OpenCell(panel, LandUpgrades);
            // The nine upgrades cover the goals of five levels, so each of the five claims finds
            // the button on.
            for (int i = 0; i < 5; i++)
            {
                Assert.True(Play.Get<Button>(cell, "m_ClickBtn").interactable);
                Play.Click(cell, "m_ClickBtn");
            }
            Play.Seconds(1);
            // The rewards of levels 0 to 4 add up to 220 diamonds.
            Assert.Equal(10 + 20 + 40 + 60 + 90, Play.Data.GetDiamondNum());
            Assert.Equal(5, Play.Data.myAchievementData.GetAchLvData(LandUpgrades).lv);
            Assert.Equal("Max/Max", Text(cell, "m_SliderText"));
            Assert.Equal("Max", Text(cell, "m_DiamondText"));
            Assert.Equal("Upgrade the land Max times", Text(cell, "m_TitleText"));
            Assert.False(Play.Get<Button>(cell, "m_ClickBtn").interactable);
        }
    }
}
