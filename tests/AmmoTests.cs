/*
 * Checks the ammo cycle of the main shooter: each tap spends one of 250, the counter text and fill
 * bar follow, and at zero the refill button appears. A refill through an ad sets the full 250 and
 * counts one watched ad, while an ad that isn't ready leaves zero and shows a float message. At
 * zero ammo the shooter panel opens after ten seconds and pauses firing; closing it resumes firing
 * and starts another ten-second wait. StartWithAmmo begins each test from a saved game holding the
 * given count.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AmmoTests
    {
        [Fact]
        public void ATapSpendsOneAmmoAndTheCounterFollowsUntilNoneIsLeft()
        {
            NewGamingPanel panel = StartWithAmmo(2);
            GameObject refill = Play.Get<Button>(panel, "m_BtnAddShooter").gameObject;
            Assert.False(refill.activeSelf);

            Tap();
            Assert.Equal(1, Play.Data.GetShooterCount());
            Assert.Equal("1/250", Play.Get<Text>(panel, "m_ShooterText").text);
            // 1/250 as a fill fraction, compared to five decimal places.
            Assert.Equal(1f / 250, Play.Get<Image>(panel, "ShooterDur").fillAmount, 5);

            Tap();
            Assert.Equal(0, Play.Data.GetShooterCount());
            Assert.Equal("0/250", Play.Get<Text>(panel, "m_ShooterText").text);
            Assert.True(refill.activeSelf);

            // No ammo: a tap throws nothing.
            Play.Frames(20);
            Tap();
            Assert.Empty(Play.Get<List<cut>>(GameCtrl.S.MainShooter, "m_LiveCuts"));
            Assert.Equal(0, Play.Data.GetShooterCount());
        }

        [Fact]
        public void TheRefillButtonFillsTheAmmoThroughAnAdAndNotWithoutOne()
        {
            NewGamingPanel panel = StartWithAmmo(0);
            Button refill = Play.Get<Button>(panel, "m_BtnAddShooter");
            Assert.True(refill.gameObject.activeSelf);

            AdNetwork.AdNetworkSdk.AdReady = false;
            refill.onClick.Invoke();
            Assert.NotNull(UIMgr.S.FindPanel(EngineUI.FloatMessagePanel));
            Assert.Equal(0, Play.Data.GetShooterCount());

            AdNetwork.AdNetworkSdk.AdReady = true;
            refill.onClick.Invoke();
            Assert.Equal(250, Play.Data.GetShooterCount());
            Assert.Equal("250/250", Play.Get<Text>(panel, "m_ShooterText").text);
            Assert.Equal(1f, Play.Get<Image>(panel, "ShooterDur").fillAmount);
            Assert.False(refill.gameObject.activeSelf);
            // Only the granted ad is counted, not the try while none was ready.
            Assert.Equal(1, Play.Data.GetTotalWatchADCount());
        }

        [Fact]
        public void AtZeroAmmoTheShooterPanelOpensAfterTenSecondsAndItsFillButtonRefillsThroughAnAd()
        {
            NewGamingPanel panel = StartWithAmmo(0);
            // Still closed at 9.5 seconds and open by 10.5, so the panel opens at about ten
            // seconds.
            Play.Seconds(9.5f);
            Assert.Null(Play.Panel<ShooterPanel>(UIID.ShooterPanel));
            Play.Seconds(1);
            ShooterPanel shooterPanel = Play.Panel<ShooterPanel>(UIID.ShooterPanel);
            Assert.NotNull(shooterPanel);
            Assert.True(GameCtrl.S.MainShooter.IsUIStop);

            AdNetwork.AdNetworkSdk.AdReady = false;
            Play.Click(shooterPanel, "m_FillBtn");
            Play.Frames(1);
            Assert.Equal(0, Play.Data.GetShooterCount());
            Assert.Same(shooterPanel, Play.Panel<ShooterPanel>(UIID.ShooterPanel));

            AdNetwork.AdNetworkSdk.AdReady = true;
            Play.Click(shooterPanel, "m_FillBtn");
            Play.Frames(1);
            Assert.Equal(250, Play.Data.GetShooterCount());
            Assert.Equal("250/250", Play.Get<Text>(panel, "m_ShooterText").text);
            Assert.Null(Play.Panel<ShooterPanel>(UIID.ShooterPanel));
            Assert.False(GameCtrl.S.MainShooter.IsUIStop);
        }

        [Fact]
        public void AfterTheGardenTheShooterPanelPausesAutoFireAndClosingItResumesFireAndWaitsTenSecondsMore()
        {
            StartWithAmmo(0);
            // A round trip through the garden first; the panel must still open about ten seconds
            // after the return.
            Play.Click(Play.Panel<NewGamingPanel>(UIID.GamingPanel), "m_GardenBtn");
            Play.Click(Play.Panel<GardenPanel>(UIID.GardenPanel), "m_BackBtn");
            Play.Frames(1);
            Play.Seconds(10.5f);
            ShooterPanel shooterPanel = Play.Panel<ShooterPanel>(UIID.ShooterPanel);
            Play.Seconds(1);
            // Grass is counted a second after the panel opens; none is cut in the next three
            // seconds, which shows auto-fire is paused.
            int grass = GameCtrl.S.GrassRoot.transform.childCount;
            Play.Seconds(3);
            Assert.Equal(grass, GameCtrl.S.GrassRoot.transform.childCount);

            Play.Click(shooterPanel, "m_CloseBtn");
            Play.Seconds(3);
            Assert.Null(Play.Panel<ShooterPanel>(UIID.ShooterPanel));
            Assert.False(GameCtrl.S.MainShooter.IsUIStop);
            Assert.True(GameCtrl.S.GrassRoot.transform.childCount < grass);

            // Three plus 7.5 seconds after closing, the panel is back: another ten-second wait at
            // zero ammo.
            Play.Seconds(7.5f);
            Assert.NotNull(Play.Panel<ShooterPanel>(UIID.ShooterPanel));
            Assert.True(GameCtrl.S.MainShooter.IsUIStop);
        }

        private static void Tap()
        {
            // A press with button 0 at the screen origin, then one frame so the game reads the
            // input.
            UnityHost.PressMouse(0, Vector3.zero);
            Play.Frames(1);
        }

        private static NewGamingPanel StartWithAmmo(int ammo)
        {
            Play.Start();
            // One frame lets the changed count reach PlayerPrefs under GameData, and the second
            // start loads that game so the panel begins with the given count.
            Play.Data.SetShooterCount(ammo);
            Play.Frames(1);
            return Play.Start(PlayerPrefs.GetString("GameData", ""));
        }
    }
}
