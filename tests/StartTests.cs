/*
 * Checks that gold and diamonds saved in one session show on the HUD after a restart from the
 * saved GameData string.
 */
using SydaTia.Game;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TheHudShowsTheSavedGoldAndDiamonds()
        {
            NewGamingPanel panel = Play.Start();
            Play.Data.AddDiamondNum(7);
            PlayerInfoMgr.AddCoins(1234);
            Play.Frames(2);

            panel = Play.Start(UnityEngine.PlayerPrefs.GetString("GameData", ""));
            Assert.NotNull(panel);
            // The 1234 saved coins are shown shortened as 1.23K.
            Assert.Equal("1.23K", Play.Get<Text>(panel, "m_GoldText").text);
            Assert.Equal("7", Play.Get<Text>(panel, "m_DiamonText").text);
            Assert.Same(GameCtrl.S.MainShooter, panel.MainShooter);
        }
    }
}
