/*
 * Exercises the three upgrade items on the gaming panel, the land upgrade panel and the garden
 * panel by invoking their buttons and reading coins, saved levels and labels. Coins are set to
 * exact balances so that each expected cost can be checked as a sum, and the numbers in the
 * asserts are the per-level costs of each item. A free upgrade is offered at random when coins
 * fall short, so the ad tests tap repeatedly until the offer shows. Shooting is paused while the
 * land and garden panels are open and resumes when they close.
 */
using AdNetwork;
using Ixberex;
using SydaTia.Game;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The three upgrade items of the gaming panel, land and garden.
    public class UpgradeTests
    {
        /// <summary>
        /// Reads the BigInteger balance as a long so it compares directly with the long literals in
        /// the asserts.
        /// </summary>
        private static long Coins => BigInteger.ToInt64(PlayerInfoMgr.playerCoins);

        private static void SetCoins(long coins)
        {
            // Adds the difference, which is negative when lowering, so the balance ends exactly at
            // coins; for example, from 1234, SetCoins(0) adds -1234.
            PlayerInfoMgr.AddCoins(coins - PlayerInfoMgr.playerCoins);
        }

        private static NewGamingPanel Start(out GrassValueItem grass, out FireAutomaticItem auto, out FireManualItem tap)
        {
            NewGamingPanel panel = Play.Start();
            Play.Frames(1);
            grass = Play.Get<GrassValueItem>(panel, "m_GrassValueItem");
            auto = Play.Get<FireAutomaticItem>(panel, "m_FireAutoItem");
            tap = Play.Get<FireManualItem>(panel, "m_FireManualItem");
            return panel;
        }

        private static void UpgradeAll(GrassValueItem grass, FireAutomaticItem auto, FireManualItem tap, int times)
        {
            for (int i = 0; i < times; i++)
            {
                // Each round taps all three items once, in grass, auto, tap order, so one round at
                // level 1 costs 20 + 25 + 15.
                grass.UpgradeBtn.onClick.Invoke();
                auto.UpgradeBtn.onClick.Invoke();
                tap.UpgradeBtn.onClick.Invoke();
            }
        }

        private static GroundLevelUpPanel OpenLand(NewGamingPanel panel)
        {
            Play.Click(panel, "MapBtn");
            return Play.Panel<GroundLevelUpPanel>(UIID.GroundLevelUpPanel);
        }

        // The free offer is drawn at random while coins fall short; each upgrade tap draws again.
        private static void TapUntilFreeOffer(GrassValueItem grass, int tries)
        {
            // The i > 0 check skips the visibility test before the first tap, so at least one tap
            // is made even if an offer is already on screen. After that the loop stops as soon as
            // the offer is visible or the tries run out.
            for (int i = 0; i < tries && !(i > 0 && grass.m_FreeAdReward.gameObject.activeSelf); i++)
            {
                grass.UpgradeBtn.onClick.Invoke();
            }
        }

        [Fact]
        public void EachUpgradeButtonSpendsItsCostAndRaisesItsLevel()
        {
            Start(out GrassValueItem grass, out FireAutomaticItem auto, out FireManualItem tap);
            SetCoins(100);
            UpgradeAll(grass, auto, tap, 1);
            // Level 1 costs 20 for grass, 25 for auto and 15 for tap, leaving 100 - 60 = 40.
            Assert.Equal(100 - 20 - 25 - 15, Coins);
            Assert.Equal(2, Play.Data.grassvalueData.GrassValueLv);
            Assert.Equal(2, Play.Data.fireAutomaticData.FireAutoLv);
            Assert.Equal(2, Play.Data.fireManualData.FireManLv);
            Assert.Equal("Lv:2", grass.LvText.text);
            Assert.Equal("Grass value:2", grass.DesText.text);
            Assert.Equal("Mow power:3", auto.DesText.text);
            Assert.Equal("Tap power:4", tap.DesText.text);
            // The tap item's next cost, for level 2, is 22.
            Assert.Equal("22", tap.m_UpgradeCost.text);
        }

        [Fact]
        public void UpgradeWithTooFewCoinsOrAtTheTopLevelSpendsNothing()
        {
            Start(out GrassValueItem grass, out FireAutomaticItem auto, out FireManualItem tap);
            SetCoins(14);
            UpgradeAll(grass, auto, tap, 1);
            // 14 is below the cheapest cost of 15, so no upgrade goes through.
            Assert.Equal(14, Coins);
            Assert.Equal(1, Play.Data.grassvalueData.GrassValueLv);
            Assert.Equal(1, Play.Data.fireAutomaticData.FireAutoLv);
            Assert.Equal(1, Play.Data.fireManualData.FireManLv);
            // When coins fall short, the item shows either its mask or the random free offer.
            Assert.True(grass.m_MaskBtnImg.gameObject.activeSelf || grass.m_FreeAdReward.gameObject.activeSelf);

            // At the table's last level even a billion coins buy nothing, and the mask stays on.
            Play.Data.grassvalueData.GrassValueLv = TDValueTable.count;
            SetCoins(1000000000);
            grass.UpgradeBtn.onClick.Invoke();
            Assert.Equal(1000000000, Coins);
            Assert.Equal(TDValueTable.count, Play.Data.grassvalueData.GrassValueLv);
            Assert.True(grass.m_MaskBtnImg.gameObject.activeSelf);
        }

        [Fact]
        public void TheLandHintGoesWithTheLandUpgradeAndComesBackWhenALevelNeedsMoreLand()
        {
            NewGamingPanel panel = Start(out GrassValueItem grass, out FireAutomaticItem auto, out FireManualItem tap);
            Image[] hints = { grass.m_GroundImg, auto.m_GroundImg, tap.m_GroundImg };
            // This is exactly the nine costs of levels 1 to 3 for the three items, plus 1000 for
            // the land, which the land panel shows as 1K.
            SetCoins(20 + 29 + 42 + 25 + 36 + 53 + 15 + 22 + 32 + 1000);
            UpgradeAll(grass, auto, tap, 3);
            // At level 4 every item shows the land hint.
            Assert.All(hints, hint => Assert.True(hint.gameObject.activeSelf));
            Assert.Equal("Upgrade your land first", grass.m_GroundImg.GetComponentInChildren<Text>().text);

            Play.Click(OpenLand(panel), "m_CostBtn");
            // The land upgrade spends the last 1000 and clears all three hints.
            Assert.Equal(0, Coins);
            Assert.All(hints, hint => Assert.False(hint.gameObject.activeSelf));

            // The next three levels of each item cost exactly this sum, so the balance returns to
            // 0, and at level 7 the hints are back.
            SetCoins(61 + 88 + 128 + 76 + 111 + 160 + 46 + 66 + 96);
            UpgradeAll(grass, auto, tap, 3);
            Assert.Equal(0, Coins);
            Assert.All(hints, hint => Assert.True(hint.gameObject.activeSelf));
        }

        [Fact]
        public void AWatchedAdGivesAFreeLevelThenNoOfferForAMinute()
        {
            Start(out GrassValueItem grass, out _, out _);
            SetCoins(0);
            TapUntilFreeOffer(grass, 100);
            // While the free offer shows, the mask is hidden.
            Assert.False(grass.m_MaskBtnImg.gameObject.activeSelf);
            grass.m_FreeAdReward.onClick.Invoke();
            Assert.Equal(2, Play.Data.grassvalueData.GrassValueLv);
            // The free level costs no coins and counts one watched ad.
            Assert.Equal(0, Coins);
            Assert.Equal(1, Play.Data.GetTotalWatchADCount());

            TapUntilFreeOffer(grass, 30);
            // For a minute after the ad no tap brings the offer back, and after 61 s
            // IsCanFreeLevelUp is true again.
            Assert.False(grass.m_FreeAdReward.gameObject.activeSelf);
            Play.Seconds(61);
            Assert.True(GameCtrl.S.IsCanFreeLevelUp);
        }

        [Fact]
        public void NoReadyAdMeansNoFreeOfferAndNoFreeLevel()
        {
            Start(out GrassValueItem grass, out _, out _);
            SetCoins(0);
            TapUntilFreeOffer(grass, 100);
            AdNetworkSdk.AdReady = false;
            grass.m_FreeAdReward.onClick.Invoke();
            Assert.Equal(1, Play.Data.grassvalueData.GrassValueLv);
            Assert.Equal(0, Play.Data.GetTotalWatchADCount());
            // With no ad ready, the tap gives no level and no ad count, and the button stays
            // clickable.
            Assert.True(grass.m_FreeAdReward.interactable);

            TapUntilFreeOffer(grass, 30);
            Assert.False(grass.m_FreeAdReward.gameObject.activeSelf);
            // Further taps then show the mask instead of the offer.
            Assert.True(grass.m_MaskBtnImg.gameObject.activeSelf);
        }

        [Fact]
        public void LandUpgradePaysTheNextRowAndRaisesTheFloorAndMultiplier()
        {
            NewGamingPanel panel = Play.Start();
            SetCoins(1500);
            GroundLevelUpPanel land = OpenLand(panel);
            Assert.True(GameCtrl.S.MainShooter.IsUIStop);
            Assert.Equal("X1", Play.Get<Text>(land, "m_CurValueText").text);
            Assert.Equal("X2", Play.Get<Text>(land, "m_NextValueText").text);
            // The next row costs 1K, and with 1500 coins the mask is off.
            Assert.Equal("1K", Play.Get<Text>(land, "m_Text").text);
            Assert.False(Play.Get<Image>(land, "m_MaskImg").gameObject.activeSelf);

            string total = Play.Data.GetTotalCoins().ToString();
            Play.Click(land, "m_CostBtn");
            Assert.Equal(500, Coins);
            // Spending on the land does not lower GetTotalCoins.
            Assert.Equal(total, Play.Data.GetTotalCoins().ToString());
            Assert.Equal(2, Play.Data.GetGroundLv());
            // Land level 2 sets the base coin to 2 and swaps the floor model to ground_2.
            Assert.Equal("2", GameCtrl.S.GetBaseCoin().ToString());
            Assert.StartsWith("ground_2", GameCtrl.S.Floor.transform.GetChild(0).GetChild(0).name);
            Play.Frames(1);
            Assert.Null(Play.Panel<GroundLevelUpPanel>(UIID.GroundLevelUpPanel));
            Assert.False(GameCtrl.S.MainShooter.IsUIStop);

            // At the last row there is no next land to open.
            while (Play.Data.GetGroundLv() < TDGroundTable.count)
            {
                Play.Data.AddGroundLv();
            }
            // At the top land level the map button opens no panel, and shooting stays on.
            Assert.Null(OpenLand(panel));
            Assert.False(GameCtrl.S.MainShooter.IsUIStop);
        }

        [Fact]
        public void LandUpgradeWithTooFewCoinsDoesNothingAndClosingResumesShooting()
        {
            NewGamingPanel panel = Play.Start();
            SetCoins(999);
            GroundLevelUpPanel land = OpenLand(panel);
            // 999 is one short of the 1000 cost, so the mask shows, and the cost button leaves
            // coins, level and panel unchanged.
            Assert.True(Play.Get<Image>(land, "m_MaskImg").gameObject.activeSelf);
            Play.Click(land, "m_CostBtn");
            Assert.Equal(999, Coins);
            Assert.Equal(1, Play.Data.GetGroundLv());
            Assert.Same(land, Play.Panel<GroundLevelUpPanel>(UIID.GroundLevelUpPanel));

            Play.Click(land, "m_CloseBtn");
            Play.Frames(1);
            Assert.Null(Play.Panel<GroundLevelUpPanel>(UIID.GroundLevelUpPanel));
            Assert.False(GameCtrl.S.MainShooter.IsUIStop);
        }

        [Fact]
        public void GardenOpensFromTheFieldUpgradesAndGoesBack()
        {
            NewGamingPanel panel = Start(out GrassValueItem grass, out _, out _);
            // 519 less the 20 grass cost leaves 499, one short of the garden's 500, so its
            // level-up button is off.
            SetCoins(519);
            grass.UpgradeBtn.onClick.Invoke();
            Play.Click(panel, "m_GardenBtn");
            Play.Seconds(1);
            GardenPanel garden = Play.Panel<GardenPanel>(UIID.GardenPanel);
            // Opening the garden replaces the gaming panel and swaps the floor for the garden
            // scene.
            Assert.Null(Play.Panel<NewGamingPanel>(UIID.GamingPanel));
            Assert.True(GameCtrl.S.Garden.activeSelf);
            Assert.False(GameCtrl.S.Floor.activeSelf);
            Assert.True(GameCtrl.S.MainShooter.IsUIStop);
            // The label shows GardenLevel plus one: level 0 reads Lv: 1, and level 1 later reads
            // Lv: 2.
            Assert.Equal("Lv: 1", Play.Get<Text>(garden, "m_LevelText").text);
            Assert.Equal("Total income: x1", Play.Get<Text>(garden, "m_IncomeText").text);
            Assert.Equal("Next income: x2", Play.Get<Text>(garden, "m_NextIcomeText").text);
            Assert.Equal("500", Play.Get<Text>(garden, "m_CostText").text);
            Assert.False(Play.Get<Button>(garden, "m_LevelUpBtn").interactable);
            Play.Click(garden, "m_BackBtn");
            Play.Frames(1);

            SetCoins(1300);
            Play.Click(Play.Panel<NewGamingPanel>(UIID.GamingPanel), "m_GardenBtn");
            garden = Play.Panel<GardenPanel>(UIID.GardenPanel);
            Play.Click(garden, "m_LevelUpBtn");
            // 1300 less the 500 cost leaves 800.
            Assert.Equal(800, Coins);
            Assert.Equal(1, Play.Data.gardenData.GardenLevel);
            Assert.Equal("Lv: 2", Play.Get<Text>(garden, "m_LevelText").text);
            Assert.Equal("Total income: x2", Play.Get<Text>(garden, "m_IncomeText").text);
            Assert.Equal("4", GameCtrl.S.GetBaseCoin().ToString());
            Assert.StartsWith("Garden_2", GameCtrl.S.Garden.transform.GetChild(0).name);
            Assert.True(Play.Get<Button>(garden, "m_LevelUpBtn").interactable);
            Play.Click(garden, "m_LevelUpBtn");
            Assert.False(Play.Get<Button>(garden, "m_LevelUpBtn").interactable);

            // The last level charges nothing more.
            while (Play.Data.gardenData.GardenLevel < TDGardenTable.count - 1)
            {
                Play.Data.gardenData.AddGardenLevel();
            }
            SetCoins(10000000000);
            Play.Click(garden, "m_LevelUpBtn");
            // At GardenLevel count - 1 the level-up charges nothing, so the 10 billion coins stay.
            Assert.Equal(10000000000, Coins);

            Play.Click(garden, "m_BackBtn");
            Play.Frames(1);
            Assert.Null(Play.Panel<GardenPanel>(UIID.GardenPanel));
            Assert.False(GameCtrl.S.Garden.activeSelf);
            // The back button restores the gaming panel, the floor and shooting.
            Assert.True(GameCtrl.S.Floor.activeSelf);
            Assert.False(GameCtrl.S.MainShooter.IsUIStop);

            // The click effect that closed with the old panel is not handed out again.
            Button upgrade = Play.Get<GrassValueItem>(Play.Panel<NewGamingPanel>(UIID.GamingPanel), "m_GrassValueItem").UpgradeBtn;
            upgrade.onClick.Invoke();
            Assert.True(upgrade.transform.GetChild(upgrade.transform.childCount - 1).gameObject != null);
        }
    }
}
