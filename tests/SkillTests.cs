using System;
using System.Collections.Generic;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SkillTests
    {
        [Fact]
        public void SkillButtonsAreFreeTheFirstTimeThenTakeAnAd()
        {
            NewGamingPanel panel = Play.Start();
            GameCtrl ctrl = GameCtrl.S;

            GameObject car = Play.Get<Car>(ctrl, "m_Car").m_Model;
            Play.Click(panel, "m_BtnSkill003");
            Play.Frames(1);
            Assert.True(car.activeSelf);
            Assert.Equal(180, Play.Data.Skill003DurTime);
            Assert.Equal(1, Play.Data.GetSkill003TapTimes());
            Play.Click(panel, "m_BtnSkill003");
            Assert.Equal(359, Play.Data.Skill003DurTime);
            Assert.Equal(1, Play.Data.GetTotalWatchADCount());
            Assert.Equal(359.9f / 1800, Play.Get<Image>(panel, "Skill003Dur").fillAmount, 3);

            Play.Click(panel, "m_BtnSkill001");
            Assert.Equal(1, ctrl.Skill1);
            Assert.Equal(1, Play.Data.GetSkill001TapTimes());
            Play.Click(panel, "m_BtnSkill002");
            Assert.Equal(1, ctrl.Skill2);
            Assert.Equal(1, Play.Data.GetTotalWatchADCount());

            // Skill 002: two blades a tap, for one ammo.
            UnityHost.PressMouse(0, Vector3.zero);
            Play.Frames(1);
            Assert.Equal(2, Play.Get<List<cut>>(ctrl.MainShooter, "m_LiveCuts").Count);
            Assert.Equal(249, Play.Data.GetShooterCount());

            Play.Seconds(10.5f);
            Assert.Equal(0, ctrl.Skill1);
            Assert.Equal(0, ctrl.Skill2);

            Play.Click(panel, "m_BtnSkill001");
            Assert.Equal(1, ctrl.Skill1);
            Play.Click(panel, "m_BtnSkill002");
            Assert.Equal(1, ctrl.Skill2);
            Assert.Equal(3, Play.Data.GetTotalWatchADCount());
            // No second ad while the skill runs.
            Play.Click(panel, "m_BtnSkill001");
            Assert.Equal(3, Play.Data.GetTotalWatchADCount());
        }

        [Fact]
        public void NoSkillStartsDuringABossField()
        {
            NewGamingPanel panel = Play.Start();
            GameCtrl.S.IsBossLevel = true;
            Play.Click(panel, "m_BtnSkill001");
            Play.Click(panel, "m_BtnSkill002");
            Play.Click(panel, "m_BtnSkill003");
            Play.Frames(1);

            Assert.Equal(0, GameCtrl.S.Skill1);
            Assert.Equal(0, GameCtrl.S.Skill2);
            Assert.False(Play.Get<Car>(GameCtrl.S, "m_Car").m_Model.activeSelf);
            Assert.Equal(0, Play.Data.GetSkill001TapTimes() + Play.Data.GetSkill002TapTimes() + Play.Data.GetSkill003TapTimes());
        }

        [Fact]
        public void WithNoAdReadyALaterUseShowsTheFloatMessageAndStartsNothing()
        {
            Play.Start();
            Play.Data.AddSkill001TapTimes();
            Play.Data.AddSkill002TapTimes();
            Play.Data.AddSkill003TapTimes();
            Play.Frames(1);
            NewGamingPanel panel = Play.Start(PlayerPrefs.GetString("GameData", ""));
            AdNetwork.AdNetworkSdk.AdReady = false;

            foreach (string button in new[] { "m_BtnSkill001", "m_BtnSkill002", "m_BtnSkill003" })
            {
                Play.Click(panel, button);
                AbstractPanel message = UIMgr.S.FindPanel(EngineUI.FloatMessagePanel);
                Assert.NotNull(message);
                Assert.Equal(TDLanguageTable.Get("UI_Tip2"), Play.Get<Text>(message, "m_Text").text);
                message.CloseSelfPanel();
                Play.Frames(1);
            }
            Assert.Equal(0, GameCtrl.S.Skill1);
            Assert.Equal(0, GameCtrl.S.Skill2);
            Assert.Equal(0, Play.Data.Skill003DurTime);
            Assert.False(Play.Get<Car>(GameCtrl.S, "m_Car").m_Model.activeSelf);
        }

        [Fact]
        public void ASkillItemRunsItsSkillThenACooldownThatResumesAfterARestart()
        {
            Play.Start();
            SkillItemBtn item = new GameObject("SkillItem").AddComponent<SkillItemBtn>();
            item.InitSkillData(0);
            Assert.True(item.m_UnlockImg.gameObject.activeSelf);
            Play.Data.GetSkillDataList()[0].SetIsOnlock();
            Assert.False(item.m_UnlockImg.gameObject.activeSelf);

            item.StartADSkill();
            Assert.Equal(1, GameCtrl.S.Skill1);
            Assert.Equal(1, Play.Data.GetSkillDataList()[0].GetFirstFree());
            Assert.True(item.m_BlackImg.gameObject.activeSelf);

            Play.Seconds(20.5f);
            Assert.True(item.m_CdBlackImg.gameObject.activeSelf);
            Assert.InRange(Play.Data.GetSkillDataList()[0].GetColdTime(), 49f, 51f);

            Play.Start(PlayerPrefs.GetString("GameData", ""));
            item = new GameObject("SkillItem").AddComponent<SkillItemBtn>();
            item.InitSkillData(0);
            Play.Frames(1);
            Assert.True(item.m_CdBlackImg.gameObject.activeSelf);
            Assert.InRange(item.m_CdBlackImg.fillAmount, 49f / 60, 51f / 60);
            Assert.True(item.ADBtn.gameObject.activeSelf);

            Play.Seconds(51);
            Assert.Equal(0f, Play.Data.GetSkillDataList()[0].GetColdTime());
            Assert.False(item.m_CdBlackImg.gameObject.activeSelf);
            Assert.False(item.ADBtn.gameObject.activeSelf);
        }
    }
}
