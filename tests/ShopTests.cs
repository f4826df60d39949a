using AdNetwork;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Weapons and mowers (cards in the gaming panel's list), skins.
    public class ShopTests
    {
        // The list holds one weapon card per TDWeapon row, then one mower card per TDMower row.
        private static T Card<T>(NewGamingPanel panel, int index) where T : Component
        {
            return Play.Get<ScrollRect>(panel, "m_Scroll").content.transform.GetChild(index).GetComponent<T>();
        }

        private static bool Shown(object target, string field)
        {
            return Play.Get<Component>(target, field).gameObject.activeSelf;
        }

        private static string FloatText()
        {
            return Play.Get<Text>(UIMgr.S.FindPanel(EngineUI.FloatMessagePanel), "m_Text").text;
        }

        [Fact]
        public void AWeaponBoughtWithDiamondsCanBeUsed()
        {
            NewGamingPanel panel = Play.Start();
            Play.Data.AddDiamondNum(60);
            WeaponItemBtn first = Card<WeaponItemBtn>(panel, 0);
            WeaponItemBtn bought = Card<WeaponItemBtn>(panel, 2);
            Assert.Equal("50", Play.Get<Text>(bought, "m_DiamondText").text);
            Assert.True(Shown(first, "m_UsingImg"));

            Play.Click(bought, "m_BuyBtn");
            Assert.Equal(10, Play.Data.GetDiamondNum());
            Assert.Equal(1, Play.Data.GetWeaponDataList()[2].GetIsOnlock());
            Assert.False(Shown(bought, "BlackMaskImg"));

            Play.Click(bought, "m_UseBtn");
            Assert.Equal(2, Play.Data.GetWeaponId());
            Assert.Equal(2, GameCtrl.S.MainShooter.WeaponId);
            Assert.True(Shown(bought, "m_UsingImg"));
            Assert.False(Shown(first, "m_UsingImg"));
            Assert.True(Shown(first, "m_UseBtn"));
        }

        [Fact]
        public void AWeaponWithTooFewDiamondsStaysLockedAndAnAdWeaponUnlocksAtItsAdCount()
        {
            NewGamingPanel panel = Play.Start();
            Play.Data.AddDiamondNum(119);
            WeaponItemBtn dear = Card<WeaponItemBtn>(panel, 3);
            Play.Click(dear, "m_BuyBtn");
            Assert.Equal(119, Play.Data.GetDiamondNum());
            Assert.Equal(0, Play.Data.GetWeaponDataList()[3].GetIsOnlock());
            Assert.Equal("Not enough diamonds", FloatText());

            WeaponItemBtn adWeapon = Card<WeaponItemBtn>(panel, 1);
            Assert.Equal("0/3", Play.Get<Text>(adWeapon, "m_ADNumText").text);
            Play.Data.AddTotalWatchADCount();
            Play.Data.AddTotalWatchADCount();
            Assert.Equal("2/3", Play.Get<Text>(adWeapon, "m_ADNumText").text);
            Assert.False(Shown(adWeapon, "m_UseBtn"));
            Play.Data.AddTotalWatchADCount();
            Assert.Equal(1, Play.Data.GetWeaponDataList()[1].GetIsOnlock());
            Assert.True(Shown(adWeapon, "m_UseBtn"));
        }

        [Fact]
        public void AMowerBoughtWithDiamondsCanBeUsedAndTooFewDiamondsBuyNothing()
        {
            NewGamingPanel panel = Play.Start();
            Play.Data.AddDiamondNum(40);
            MowerItem mower = Card<MowerItem>(panel, TDWeaponTable.count + 1);
            MowerItem dear = Card<MowerItem>(panel, TDWeaponTable.count + 3);
            Assert.Equal("30", Play.Get<Text>(mower, "m_BuyCostText").text);
            Play.Click(mower, "m_UseBtn");
            Assert.Equal(0, Play.Data.mowerData.usingId);

            Play.Click(mower, "m_BuyBtn");
            Assert.Equal(10, Play.Data.GetDiamondNum());
            Assert.True(Play.Data.mowerData.GetMowerItemData(1).unlock);
            Assert.False(Shown(mower, "m_BuyBtn"));
            Play.Click(mower, "m_UseBtn");
            Assert.Equal(1, Play.Data.mowerData.usingId);
            Assert.True(Shown(mower, "m_UsingBtn"));

            Play.Click(dear, "m_BuyBtn");
            Assert.Equal(10, Play.Data.GetDiamondNum());
            Assert.False(Play.Data.mowerData.GetMowerItemData(3).unlock);
            Assert.Equal("Not enough diamonds", FloatText());
            Play.Frames(2);
        }

        private static GamingSkinItem[] OpenSkins()
        {
            Play.Start();
            GamingSkinPanel skins = (GamingSkinPanel)UIMgr.S.OpenTopPanel(UIID.GamingSkinPanel);
            Play.Frames(1);
            Transform content = Play.Get<ScrollRect>(skins, "m_Scroll").content.transform;
            GamingSkinItem[] items = new GamingSkinItem[TDSkinItemTable.count];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = content.GetChild(i).GetComponent<GamingSkinItem>();
            }
            return items;
        }

        [Fact]
        public void ASkinUnlockedThroughAnAdIsUsedAndLevelsRaiseTheCoinMultiplier()
        {
            GamingSkinItem[] items = OpenSkins();
            Assert.Equal("Meadow", items[1].txtName.text);
            Assert.False(items[1].btnUse.gameObject.activeSelf);
            Assert.Equal("InUse", items[0].txtBtnUse.text);

            items[1].btnUnlock.onClick.Invoke();
            Assert.True(Play.Data.skinData.GetSkinLvlData(1).unlock);
            Assert.Equal(1, Play.Data.skinData.usingId);
            Assert.Equal("InUse", items[1].txtBtnUse.text);
            Assert.False(items[1].btnUnlock.gameObject.activeSelf);
            Assert.Equal("Use", items[0].txtBtnUse.text);

            items[0].btnUse.onClick.Invoke();
            Assert.Equal(0, Play.Data.skinData.usingId);
            for (int i = 0; i < 10; i++)
            {
                items[0].btnUpgrade.onClick.Invoke();
            }
            Assert.Equal("Lvl.10", items[0].txtLvl.text);
            Assert.Equal("x2.0", items[0].txtProfit.text);
            Assert.False(items[0].btnUpgrade.interactable);
            Assert.Equal("2", GameCtrl.S.GetBaseCoin().ToString());

            Play.Click(Play.Panel<GamingSkinPanel>(UIID.GamingSkinPanel), "m_BtnClose");
            Play.Seconds(0.5f);
            Assert.Null(Play.Panel<GamingSkinPanel>(UIID.GamingSkinPanel));
        }

        [Fact]
        public void WithNoAdReadySkinsNeitherUnlockNorLevelUp()
        {
            GamingSkinItem[] items = OpenSkins();
            AdNetworkSdk.AdReady = false;
            items[2].btnUnlock.onClick.Invoke();
            items[0].btnUpgrade.onClick.Invoke();
            Assert.False(Play.Data.skinData.GetSkinLvlData(2).unlock);
            Assert.Equal(0, Play.Data.skinData.GetSkinLvlData(0).lvl);
            Assert.Equal(0, Play.Data.skinData.usingId);
        }
    }
}
