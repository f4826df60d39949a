using System;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class FieldTests
    {
        [Fact]
        public void ATapThrowsABladeThatCutsGrassAndPaysForEachPly()
        {
            Play.Start();
            GameCtrl ctrl = GameCtrl.S;
            Assert.Equal(100, ctrl.GrassRoot.transform.childCount);

            Tap();
            Play.Frames(30);

            int cut = 100 - ctrl.GrassRoot.transform.childCount;
            Assert.InRange(cut, 1, 3);
            Assert.Equal(cut, ctrl.DeathGrass.transform.childCount);
            Assert.False(ctrl.DeathGrass.transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal((ctrl.GetBaseCoin() * cut).ToString(), PlayerInfoMgr.playerCoins.ToString());
        }

        [Fact]
        public void TooWeakABladeCutsNothingAndShowsTheTapPowerTipUntilTapPowerIsRaised()
        {
            // Mission 6: grass strength 4 against tap power 3 and auto power 2.
            NewGamingPanel panel = StartWith(d => { for (int i = 0; i < 5; i++) d.AddMissionNum(); });
            GameCtrl ctrl = GameCtrl.S;
            // Hidden as in the panel's prefab (the stand-in makes it shown).
            panel.TapPowerTips.gameObject.SetActive(false);

            Tap();
            Play.Frames(30);
            Assert.Equal(100, ctrl.GrassRoot.transform.childCount);
            Assert.Equal(2, ctrl.GrassRoot.transform.GetChild(0).GetComponent<GrassPlies>().PliesCount);
            Assert.Equal("0", PlayerInfoMgr.playerCoins.ToString());
            Assert.True(panel.TapPowerTips.gameObject.activeSelf);

            Play.Data.fireManualData.AddFireManLv();
            ctrl.CheckTapPowerFunc();
            Assert.False(panel.TapPowerTips.gameObject.activeSelf);
            Assert.Null(ctrl.CheckTapPowerFunc);
        }

        [Fact]
        public void SkillOneMakesEvenAWeakBladeCutOnePlyOfEachGrassItMeets()
        {
            NewGamingPanel panel = StartWith(d => { for (int i = 0; i < 5; i++) d.AddMissionNum(); });
            GameCtrl ctrl = GameCtrl.S;
            panel.TapPowerTips.gameObject.SetActive(false);
            Play.Click(panel, "m_BtnSkill001");
            Assert.Equal(1, ctrl.Skill1);

            Tap();
            Play.Frames(40);
            Assert.False(panel.TapPowerTips.gameObject.activeSelf);
            int plies = 0;
            for (int i = 0; i < ctrl.GrassRoot.transform.childCount; i++)
            {
                plies += ctrl.GrassRoot.transform.GetChild(i).GetComponent<GrassPlies>().PliesCount;
            }
            int cut = 200 - plies;
            Assert.True(cut > 3);
            Assert.Equal((ctrl.GetBaseCoin() * cut).ToString(), PlayerInfoMgr.playerCoins.ToString());
        }

        [Fact]
        public void SkillThreeDrivesTheMowerCarOverTheGrassUntilItsTimeRunsOut()
        {
            // A saved 3 s of skill 003 time: the car resumes at the start.
            StartWith(d => d.SaveSkill003DurTime(3));
            GameCtrl ctrl = GameCtrl.S;
            GameObject car = Play.Get<Car>(ctrl, "m_Car").m_Model;
            Play.Seconds(0.9f);

            Assert.True(car.activeSelf);
            int cut = 100 - ctrl.GrassRoot.transform.childCount;
            Assert.True(cut >= 1);
            Assert.Equal((ctrl.GetBaseCoin() * cut).ToString(), PlayerInfoMgr.playerCoins.ToString());

            Play.Seconds(2.5f);
            Assert.False(car.activeSelf);
            Assert.Equal(0, Play.Data.Skill003DurTime);
        }

        [Fact]
        public void ClearingFloorOneWaitsForTheFloorTwoPromptWhoseButtonBuildsFloorTwoAndGivesTheFirstMower()
        {
            Play.Start();
            GameCtrl ctrl = GameCtrl.S;
            ClearField();
            Play.Frames(10);

            Floor2CreatPanel prompt = Play.Panel<Floor2CreatPanel>(UIID.Floor2CreatPanel);
            Assert.NotNull(prompt);
            Assert.Equal(0, ctrl.GrassRoot.transform.childCount);
            Assert.Equal(1, Play.Data.BoxData.GetCurFloor());
            Assert.Equal(0, Play.Data.GetCurMissionNum());
            Assert.False(Play.Data.mowerData.GetMowerItemData(0).unlock);

            Play.Click(prompt, "m_Floor2Check");
            Play.Frames(1);
            Assert.Null(Play.Panel<Floor2CreatPanel>(UIID.Floor2CreatPanel));
            Assert.Equal(100, ctrl.GrassRoot.transform.childCount);
            Assert.Equal(2, Play.Data.BoxData.GetCurFloor());
            Assert.Equal(1, Play.Data.GetCurMissionNum());
            Assert.Equal(1, Play.Data.GetBossRoundCount());
            Assert.True(Play.Data.mowerData.GetMowerItemData(0).unlock);
            // The first mower's item (after the weapon items) shows it in use.
            Transform firstMower = Play.Get<ScrollRect>(Play.Panel<NewGamingPanel>(UIID.GamingPanel), "m_Scroll").content.GetChild(TDWeaponTable.count);
            Assert.True(Play.Get<Image>(firstMower.GetComponent<MowerItem>(), "m_UsingBtn").gameObject.activeSelf);
            Assert.False(Play.Get<Button>(firstMower.GetComponent<MowerItem>(), "m_BuyBtn").gameObject.activeSelf);
        }

        [Fact]
        public void LaterFieldsComeAtOnceRaisingFloorMissionAndBossRoundsUpToTheLastMission()
        {
            StartWith(d => { d.BoxData.AddCurFloor(); for (int i = 0; i < TDMissionTable.count - 2; i++) d.AddMissionNum(); });
            GameCtrl ctrl = GameCtrl.S;

            ClearField();
            Play.Frames(2);
            Assert.Null(Play.Panel<Floor2CreatPanel>(UIID.Floor2CreatPanel));
            Assert.Equal(100, ctrl.GrassRoot.transform.childCount);
            Assert.Equal(3, Play.Data.BoxData.GetCurFloor());
            Assert.Equal(TDMissionTable.count - 1, Play.Data.GetCurMissionNum());
            Assert.Equal(TDMissionTable.count, ctrl.TDMission.id);
            Assert.Equal(ctrl.TDMission.pliesNumber, ctrl.GrassRoot.transform.GetChild(0).childCount);
            Assert.Equal(1, Play.Data.GetBossRoundCount());

            // The last mission is kept.
            ClearField();
            Play.Frames(2);
            Assert.Equal(4, Play.Data.BoxData.GetCurFloor());
            Assert.Equal(TDMissionTable.count, ctrl.TDMission.id);
            Assert.Equal(2, Play.Data.GetBossRoundCount());
            Assert.Equal(2, Play.Data.myAchievementData.GetAchLvData(0).value);
        }

        [Fact]
        public void TheBossRewardButtonPaysFourDiamondsAndTheNextFieldIsABossField()
        {
            NewGamingPanel panel = StartWith(d => { d.BoxData.AddCurFloor(); d.SetBossRoundCount(1); });
            Button reward = Play.Get<Button>(panel, "m_DiamondRwardBtn");
            GameObject round = Play.Get<GameObject>(panel, "m_BossRoundObj");
            Assert.True(round.activeSelf);
            Assert.True(reward.interactable);

            reward.onClick.Invoke();
            Play.Seconds(1);
            Assert.Equal(4, Play.Data.GetDiamondNum());
            Assert.Equal("4", Play.Get<Text>(panel, "m_DiamonText").text);
            Assert.True(GameCtrl.S.IsBossLevel);
            Assert.Equal(3, Play.Data.BoxData.GetCurFloor());
            Assert.Equal(0, Play.Data.GetBossRoundCount());
            Assert.False(round.activeSelf);

            // After the boss field a normal one, with no round counted for the boss field.
            ClearField();
            Play.Frames(2);
            Assert.False(GameCtrl.S.IsBossLevel);
            Assert.Equal(0, Play.Data.GetBossRoundCount());
            Assert.True(round.activeSelf);
            Assert.False(reward.interactable);
        }

        [Fact]
        public void EveryThirdBossRewardOffersToDoubleItThroughAnAd()
        {
            NewGamingPanel panel = StartWith(d => { d.BoxData.AddCurFloor(); d.SetBossRoundCount(1); d.DiamondRewardCount = 2; });
            Play.Click(panel, "m_DiamondRwardBtn");
            Play.Seconds(1);
            DoubleBossRoundPanel offer = Play.Panel<DoubleBossRoundPanel>(UIID.DoubleBossRoundPanel);
            Assert.NotNull(offer);
            Assert.Equal(0, Play.Data.GetDiamondNum());
            Assert.False(GameCtrl.S.IsBossLevel);

            Play.Click(offer, "m_ADBtn");
            Play.Seconds(1);
            Assert.Equal(8, Play.Data.GetDiamondNum());
            Assert.Equal(1, Play.Data.GetTotalWatchADCount());
            Assert.Null(Play.Panel<DoubleBossRoundPanel>(UIID.DoubleBossRoundPanel));
            Assert.True(GameCtrl.S.IsBossLevel);
        }

        [Fact]
        public void TheDoubleRewardPanelPaysTheBaseRewardOnCloseAndNothingWithNoAdReady()
        {
            NewGamingPanel panel = StartWith(d => { d.BoxData.AddCurFloor(); d.SetBossRoundCount(1); d.DiamondRewardCount = 2; });
            Play.Click(panel, "m_DiamondRwardBtn");
            DoubleBossRoundPanel offer = Play.Panel<DoubleBossRoundPanel>(UIID.DoubleBossRoundPanel);

            AdNetwork.AdNetworkSdk.AdReady = false;
            Play.Click(offer, "m_ADBtn");
            Play.Seconds(1);
            Assert.NotNull(UIMgr.S.FindPanel(EngineUI.FloatMessagePanel));
            Assert.Equal(0, Play.Data.GetDiamondNum());
            Assert.Same(offer, Play.Panel<DoubleBossRoundPanel>(UIID.DoubleBossRoundPanel));

            Play.Click(offer, "m_CloseBtn");
            Play.Seconds(1);
            Assert.Equal(4, Play.Data.GetDiamondNum());
            Assert.Null(Play.Panel<DoubleBossRoundPanel>(UIID.DoubleBossRoundPanel));
            Assert.True(GameCtrl.S.IsBossLevel);
        }

        private static void Tap()
        {
            UnityHost.PressMouse(0, Vector3.zero);
            Play.Frames(1);
        }

        // What cut does to a piece with no plies left, for every piece of the field.
        private static void ClearField()
        {
            Transform root = GameCtrl.S.GrassRoot.transform;
            while (root.childCount > 0)
            {
                Transform grass = root.GetChild(0);
                grass.gameObject.SetActive(false);
                grass.SetParent(GameCtrl.S.DeathGrass.transform);
            }
        }

        private static NewGamingPanel StartWith(Action<GameData> change)
        {
            Play.Start();
            change(Play.Data);
            Play.Frames(1);
            return Play.Start(PlayerPrefs.GetString("GameData", ""));
        }
    }
}
