using System.Text.Json.Nodes;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SaveTests
    {
        [Fact]
        public void WhatThePlayerDoesIsSavedAndReadBackOnTheNextStart()
        {
            NewGamingPanel panel = Play.Start();
            UnityHost.PressMouse(0, Vector3.zero);
            Play.Frames(30);
            Play.Click(panel, "m_BtnSkill002");
            Play.Data.fireManualData.AddFireManLv();
            string coins = PlayerInfoMgr.playerCoins.ToString();
            Play.Frames(1);

            panel = Play.Start(PlayerPrefs.GetString("GameData", ""));
            Assert.Equal(249, Play.Data.GetShooterCount());
            Assert.Equal("249/250", Play.Get<Text>(panel, "m_ShooterText").text);
            Assert.Equal(coins, PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal(1, Play.Data.GetSkill002TapTimes());
            Assert.Equal(2, Play.Data.fireManualData.FireManLv);
        }

        [Fact]
        public void ASaveFromBeforeLaterPartsExistedIsRepairedOnLoad()
        {
            Play.Start();
            Play.Data.AddDiamondNum(5);
            Play.Data.GetWeaponDataList()[0].SetIsOnlock();
            Play.Frames(1);
            JsonObject old = JsonNode.Parse(PlayerPrefs.GetString("GameData", "")).AsObject();
            foreach (string part in new[] { "wheelData", "skinData", "mowerData", "BoxData", "myAchievementData", "BoxCountList", "gardenData", "fistStartTimeString" })
            {
                Assert.True(old.Remove(part), part);
            }
            JsonArray weapons = old["m_WeaponDataList"].AsArray();
            while (weapons.Count > 1)
            {
                weapons.RemoveAt(weapons.Count - 1);
            }

            NewGamingPanel panel = Play.Start(old.ToJsonString());
            Play.Seconds(1);
            GameData data = Play.Data;
            Assert.True(data.mowerData.GetMowerItemData(0).unlock);
            Assert.Equal(TDMowerTable.count, data.mowerData.lstMowerDatas.Count);
            Assert.Equal(0, data.GetDiamondNum());
            Assert.Equal(1, data.BoxData.GetCurFloor());
            Assert.Empty(data.BoxCountList);
            Assert.Equal(0, data.gardenData.GardenLevel);
            Assert.NotNull(data.skinData.GetSkinLvlData(0));
            Assert.NotNull(data.myAchievementData.GetAchLvData(0));
            Assert.False(string.IsNullOrEmpty(data.fistStartTimeString));
            Assert.Equal(TDWeaponTable.count, data.GetWeaponDataList().Count);
            Assert.Equal(1, data.GetWeaponDataList()[0].GetIsOnlock());
            Assert.Equal(TDWeaponTable.dataList[1].unlockStart, data.GetWeaponDataList()[1].GetIsOnlock());

            // The repaired parts save their changes again.
            data.gardenData.AddGardenLevel();
            data.mowerData.UnlockMower(1);
            Play.Frames(1);
            Play.Start(PlayerPrefs.GetString("GameData", ""));
            Assert.Equal(1, Play.Data.gardenData.GardenLevel);
            Assert.True(Play.Data.mowerData.GetMowerItemData(0).unlock);
            Assert.True(Play.Data.mowerData.GetMowerItemData(1).unlock);
        }
    }
}
