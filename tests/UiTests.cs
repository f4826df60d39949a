/*
 * Drives HUD and popup flows through clicks, the Escape key and elapsed time, then reads panel
 * fields and looks up open panels by UIID. Covers the tab buttons scrolling the list, the message
 * popup built by MessageCell, the back key on each kind of panel, and the floating message timer.
 * Panels are looked up again after each step, because a null lookup is how a test sees that a
 * panel has closed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class UiTests
    {
        [Fact]
        public void TheTabButtonsScrollTheListToTheirPlaceInAQuarterSecond()
        {
            NewGamingPanel hud = Play.Start();
            ScrollRect scroll = Play.Get<ScrollRect>(hud, "m_ScrollRect");
            // The prefab's three tab highlights.
            Image[] marks = { Mark(), Mark(), Mark() };
            // The field is non-public, so it is set by reflection, and the asserts then read these
            // same three Images to see which tab mark is on.
            typeof(NewGamingPanel).GetField("m_TabListImg", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hud, marks);
            Play.Click(hud, "m_MowerTabBtn");
            Play.Seconds(0.1f);
            // At 0.1 s the scroll is still moving between its start and the Mower target.
            Assert.InRange(scroll.horizontalNormalizedPosition, 0.01f, 0.87f);
            Play.Seconds(0.2f);
            // By 0.3 s the scroll has settled: Mower sits at 0.88 with the third mark on,
            // Attribute at 0.2 with the second, and Skill at 0 with the first.
            Assert.Equal(0.88f, scroll.horizontalNormalizedPosition, 3);
            Assert.Equal(new[] { false, false, true }, Array.ConvertAll(marks, m => m.gameObject.activeSelf));

            Play.Click(hud, "m_AttributeTabBtn");
            Play.Seconds(0.3f);
            Assert.Equal(0.2f, scroll.horizontalNormalizedPosition, 3);
            Assert.Equal(new[] { false, true, false }, Array.ConvertAll(marks, m => m.gameObject.activeSelf));
            Play.Click(hud, "m_SkillTabBtn");
            Play.Seconds(0.3f);
            Assert.Equal(0f, scroll.horizontalNormalizedPosition, 3);
            Assert.Equal(new[] { true, false, false }, Array.ConvertAll(marks, m => m.gameObject.activeSelf));
        }

        private static Image Mark()
        {
            return new GameObject("TabMark").AddComponent<Image>();
        }

        [Fact]
        public void APopupShowsItsCellAndItsButtonRunsTheCallbackThenClosesThenTheAppendedOne()
        {
            Play.Start();
            List<string> calls = new List<string>();
            // Each callback records whether the popup is still open when it runs.
            MessageCell.Builder("Hello", "", () => calls.Add("call:" + (Play.Panel<PopupPanel>(UIID.PopupPanel) != null)))
                .UpdateItemPositionInfo()
                .AppendCallBack(() => calls.Add("append:" + (Play.Panel<PopupPanel>(UIID.PopupPanel) != null)))
                .PostMsg();
            Play.Frames(1);
            PopupPanel popup = Play.Panel<PopupPanel>(UIID.PopupPanel);
            Assert.Equal("Hello", Play.Get<Text>(popup, "m_LabelText").text);
            // An empty icon name leaves the image hidden.
            Assert.False(Play.Get<Image>(popup, "m_Img").gameObject.activeSelf);

            Play.Click(popup, "m_Btn");
            Play.Frames(1);
            // The button's callback runs while the popup is open, and the appended one runs only
            // after it has closed.
            Assert.Equal(new[] { "call:True", "append:False" }, calls);
            Assert.Null(Play.Panel<PopupPanel>(UIID.PopupPanel));

            MessageCell.Builder("Boxed", "icon_box").PostMsg();
            popup = Play.Panel<PopupPanel>(UIID.PopupPanel);
            Image img = Play.Get<Image>(popup, "m_Img");
            Assert.True(img.gameObject.activeSelf);
            Assert.EndsWith("icon_box", img.sprite.name);
            Play.Click(popup, "m_Btn");
            // SetForceShowImg(true) shows the image even without an icon name.
            MessageCell.Builder("Forced").SetForceShowImg(true).PostMsg();
            Assert.True(Play.Get<Image>(Play.Panel<PopupPanel>(UIID.PopupPanel), "m_Img").gameObject.activeSelf);
        }

        [Fact]
        public void TheBackKeyLeavesTheMainScreenOpenHidesTheWheelWithItsCloseAndClosesAPopupWithItsCallback()
        {
            NewGamingPanel hud = Play.Start();
            Back();
            // Escape on the main screen closes nothing, and the same HUD stays open.
            Assert.Same(hud, Play.Panel<NewGamingPanel>(UIID.GamingPanel));

            Play.Click(hud, "m_BtnWheel");
            Play.Frames(1);
            Assert.True(GameCtrl.S.MainShooter.IsUIStop);
            Back();
            Play.Seconds(0.5f);
            Assert.Null(Play.Panel<WheelPanel>(UIID.WheelPanel));
            // Closing the wheel with Escape also lifts the shooter's UI stop.
            Assert.False(GameCtrl.S.MainShooter.IsUIStop);

            int closed = 0;
            MessageCell.Builder("Hello").OnMsgPanelClosed(() => closed++).PostMsg();
            Back();
            Back();
            Assert.Null(Play.Panel<PopupPanel>(UIID.PopupPanel));
            // Two Escape presses run the close callback only once.
            Assert.Equal(1, closed);

            Play.Click(hud, "m_GardenBtn");
            Back();
            // Escape does not close the garden panel.
            Assert.NotNull(Play.Panel<GardenPanel>(UIID.GardenPanel));
        }

        private static void Back()
        {
            UnityHost.PressKey(KeyCode.Escape);
            Play.Frames(1);
        }

        [Fact]
        public void AFloatingMessageShowsItsTextThenClosesAndANewOneRestartsIt()
        {
            Play.Start();
            UIUtils.ShowFloatingMsg("Saved");
            AbstractPanel panel = UIMgr.S.FindPanel(EngineUI.FloatMessagePanel);
            Text text = Play.Get<Text>(panel, "m_Text");
            Assert.Equal("Saved", text.text);
            Play.Seconds(1);
            FloatMessage.S.ShowMsg("Again");
            Play.Seconds(1);
            Assert.Same(panel, UIMgr.S.FindPanel(EngineUI.FloatMessagePanel));
            // A new message reuses the open panel and restarts its time, so the panel is still
            // open 1 s later.
            Assert.Equal("Again", text.text);
            Play.Seconds(0.6f);
            // 0.6 s further on the panel has closed.
            Assert.Null(UIMgr.S.FindPanel(EngineUI.FloatMessagePanel));
        }
    }
}
