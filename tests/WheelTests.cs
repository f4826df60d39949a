/*
 * Covers the lucky wheel: the prize of each slot kind, ad and diamond spins, and the three-spin
 * limit with its countdown. OpenWheel rewrites the static wheel table's weights before opening, so
 * the drawn slot is fixed, and each test then lets seconds pass for the spin to stop. Spins used
 * are read from wheelData.chance and the cooldown from wheelData.timeCount in seconds.
 */
using AdNetwork;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class WheelTests
    {
        // Opens the wheel from the HUD's wheel button, with the table weighted so that only slot `id` is drawn.
        private static WheelPanel OpenWheel(NewGamingPanel hud, int id)
        {
            foreach (TDWheel row in TDWheelTable.dataList)
            {
                // The weights stay set on the shared rows, so a later OpenWheel call in the same
                // test replaces them.
                row.weight = row.id == id ? 1 : 0;
            }
            Play.Click(hud, "m_BtnWheel");
            Play.Frames(1);
            return Play.Panel<WheelPanel>(UIID.WheelPanel);
        }

        [Fact]
        public void AnAdSpinTurnsTheWheelAndPaysTheSlotWhenItStops()
        {
            NewGamingPanel hud = Play.Start();
            WheelPanel wheel = OpenWheel(hud, 2);
            // Slot 2 pays 200 times the base coin, and slot 3 reads Super cut.
            BigInteger prize = GameCtrl.S.GetBaseCoin() * 200;
            Transform slots = Play.Get<Transform>(wheel, "m_WheelParent");
            Assert.Equal(prize.FormatBigMoney(), Play.Get<Text>(slots.GetChild(2).GetComponent<WheelObjBase>(), "m_TxtDes").text);
            Assert.Equal("Super cut", Play.Get<Text>(slots.GetChild(3).GetComponent<WheelObjBase>(), "m_TxtDes").text);
            Assert.True(GameCtrl.S.MainShooter.IsUIStop);

            Play.Click(wheel, "m_BtnDraw");
            Play.Seconds(4);
            // After 4 s no coins have been paid yet. The first close press pays the prize and
            // leaves the panel open, and the second press closes it.
            Assert.Equal("0", PlayerInfoMgr.playerCoins.ToString());
            Play.Click(wheel, "m_BtnClose");
            Play.Seconds(1);
            Assert.NotNull(Play.Panel<WheelPanel>(UIID.WheelPanel));
            Assert.Equal(prize.ToString(), PlayerInfoMgr.playerCoins.ToString());
            // The wheel stops after six turns less two 45 degree slots and half a slot: 2160 - 90
            // - 22.5 = 2047.5, which is 247.5 after the modulo.
            Assert.Equal((360 * 6 - 2 * 45 - 22.5f) % 360, Play.Get<Transform>(wheel, "m_BgTrans").eulerAngles.z, 2);
            Assert.Equal(1, Play.Data.wheelData.chance);
            // One spin of three is used, shown as Free(2/3).
            Assert.Equal("Free(2/3)", Play.Get<Text>(wheel, "m_SpinCountText").text);

            Play.Click(wheel, "m_BtnClose");
            Play.Seconds(0.5f);
            Assert.Null(Play.Panel<WheelPanel>(UIID.WheelPanel));
            Assert.False(GameCtrl.S.MainShooter.IsUIStop);
        }

        [Fact]
        public void DiamondAndSkillSlotsPayTheirPrize()
        {
            NewGamingPanel hud = Play.Start();
            WheelPanel wheel = OpenWheel(hud, 1);
            Play.Click(wheel, "m_BtnDraw");
            Play.Seconds(5.5f);
            // Slot 1 pays 5 diamonds, and slot 3 gives one Skill1.
            Assert.Equal(5, Play.Data.GetDiamondNum());

            OpenWheel(hud, 3);
            Play.Click(wheel, "m_BtnDraw");
            Play.Seconds(5);
            Assert.Equal(1, GameCtrl.S.Skill1);
        }

        [Fact]
        public void ADiamondSpinCostsTenAndIsRefusedWithFewer()
        {
            NewGamingPanel hud = Play.Start();
            WheelPanel wheel = OpenWheel(hud, 0);
            Play.Data.AddDiamondNum(9);
            Play.Click(wheel, "m_BtnDtawDiamond");
            Play.Frames(1);
            // Nine diamonds are one short of the ten the spin costs, so nothing is spent, no spin
            // is counted, and a floating message says so.
            Assert.Equal(9, Play.Data.GetDiamondNum());
            Assert.Equal(0, Play.Data.wheelData.chance);
            Assert.Equal("Not enough diamonds", Play.Get<Text>(UIMgr.S.FindPanel(EngineUI.FloatMessagePanel), "m_Text").text);

            Play.Data.AddDiamondNum(1);
            Play.Click(wheel, "m_BtnDtawDiamond");
            Play.Frames(1);
            Assert.Equal(0, Play.Data.GetDiamondNum());
            // Ten diamonds are spent, and the free spin button is off right after the spin starts.
            Assert.False(Play.Get<Button>(wheel, "m_BtnDraw").interactable);
            Play.Seconds(5);
            // Slot 0 pays 100 times the base coin by the time the spin has stopped, and the
            // diamond spin counts as one used spin.
            Assert.Equal((GameCtrl.S.GetBaseCoin() * 100).ToString(), PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal(1, Play.Data.wheelData.chance);
        }

        [Fact]
        public void WithNoAdReadyTheFreeSpinIsOffAndDoesNotTurn()
        {
            NewGamingPanel hud = Play.Start();
            WheelPanel wheel = OpenWheel(hud, 0);
            AdNetworkSdk.AdReady = false;
            Play.Frames(1);
            // With AdReady false the free spin button is off, and a click changes neither spins
            // nor coins.
            Assert.False(Play.Get<Button>(wheel, "m_BtnDraw").interactable);

            Play.Click(wheel, "m_BtnDraw");
            Play.Seconds(5);
            Assert.Equal(0, Play.Data.wheelData.chance);
            Assert.Equal("0", PlayerInfoMgr.playerCoins.ToString());
        }

        [Fact]
        public void TheThirdSpinStartsATwoHourCooldownThatCountsDown()
        {
            NewGamingPanel hud = Play.Start();
            WheelPanel wheel = OpenWheel(hud, 0);
            for (int i = 0; i < 3; i++)
            {
                Play.Seconds(5);
                Play.Click(wheel, "m_BtnDraw");
            }
            Play.Frames(1);
            Text time = Play.Get<Text>(wheel, "m_TimeCount");
            Assert.Equal(0, Play.Data.wheelData.chance);
            // The third spin uses the last chance and starts a two-hour countdown, 7200 s shown as
            // 02:00:00.
            Assert.Equal("02:00:00", time.text);
            Assert.True(time.gameObject.activeSelf);
            Assert.False(Play.Get<Button>(wheel, "m_BtnDraw").interactable);
            Play.Seconds(6);
            Assert.Equal("01:59:54", time.text);
            // 6 s later 7194 seconds remain, and the button is still off.
            Assert.Equal(7194, Play.Data.wheelData.timeCount);
            Assert.False(Play.Get<Button>(wheel, "m_BtnDraw").interactable);
        }

        [Fact]
        public void ASavedCooldownResumesAndFreesTheSpinsWhenItEnds()
        {
            NewGamingPanel hud = Play.Start();
            Play.Data.wheelData.SetTimeCount(2);
            Play.Frames(2);
            // Restarting from the saved GameData string keeps the remaining 2 s of cooldown.
            hud = Play.Start(PlayerPrefs.GetString("GameData", ""));
            WheelPanel wheel = OpenWheel(hud, 0);
            Text time = Play.Get<Text>(wheel, "m_TimeCount");
            Assert.Equal("00:00:02", time.text);

            Play.Seconds(1.05f);
            Assert.Equal("00:00:01", time.text);
            Play.Seconds(1);
            // When the countdown ends, timeCount is -1, the timer hides and all three free spins
            // return.
            Assert.Equal(-1, Play.Data.wheelData.timeCount);
            Assert.False(time.gameObject.activeSelf);
            Assert.Equal("Free(3/3)", Play.Get<Text>(wheel, "m_SpinCountText").text);
            Assert.True(Play.Get<Button>(wheel, "m_BtnDraw").interactable);
        }
    }
}
