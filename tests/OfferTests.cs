using AdNetwork;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class OfferTests
    {
        // Plays half seconds until the bonus button shows (at most 80 s); false if it never did.
        private static bool WaitForOffer(Button bonus)
        {
            for (int i = 0; i < 160 && !bonus.gameObject.activeSelf; i++)
            {
                Play.Seconds(0.5f);
            }
            return bonus.gameObject.activeSelf;
        }

        [Fact]
        public void TheBonusOfferComesWithinSeventyFiveSecondsAndPaysAHundredBaseCoins()
        {
            NewGamingPanel hud = Play.Start();
            Button bonus = Play.Get<Button>(hud, "m_BonusButton");
            bonus.gameObject.SetActive(false);
            Play.Seconds(44);
            Assert.False(bonus.gameObject.activeSelf);
            Assert.True(WaitForOffer(bonus));
            Assert.InRange(Time.time, 45f, 75.6f);
            BigInteger prize = GameCtrl.S.GetBaseCoin() * 100;
            Assert.Equal(prize.FormatBigMoney(), Play.Get<Text>(hud, "m_BonusGetLabel").text);

            BigInteger coins = PlayerInfoMgr.playerCoins;
            Play.Click(hud, "m_BonusButton");
            Assert.Equal((coins + prize).ToString(), PlayerInfoMgr.playerCoins.ToString());
            Play.Frames(1);
            Assert.False(bonus.gameObject.activeSelf);
        }

        [Fact]
        public void AnUntakenOfferLeavesAfterTwentySecondsAndComesBackOnlyWithAnAdReady()
        {
            NewGamingPanel hud = Play.Start();
            Button bonus = Play.Get<Button>(hud, "m_BonusButton");
            bonus.gameObject.SetActive(false);
            Assert.True(WaitForOffer(bonus));
            Play.Seconds(19);
            Assert.True(bonus.gameObject.activeSelf);
            Play.Seconds(1.5f);
            Assert.False(bonus.gameObject.activeSelf);
            Assert.True(WaitForOffer(bonus));

            Play.Seconds(21);
            AdNetworkSdk.AdReady = false;
            Assert.False(WaitForOffer(bonus));
            bonus.gameObject.SetActive(true);
            string coins = PlayerInfoMgr.playerCoins.ToString();
            Play.Click(hud, "m_BonusButton");
            Assert.Equal(coins, PlayerInfoMgr.playerCoins.ToString());
            Assert.True(bonus.gameObject.activeSelf);
        }

        [Fact]
        public void TheAdBonusButtonCountsDownTenSecondsFromEachShowing()
        {
            Play.Start();
            ADBonusBtn btn = new GameObject("ADBonus").AddComponent<ADBonusBtn>();
            Text label = Play.Get<Text>(btn, "m_TimerLable");
            Assert.Equal("00 : 10", label.text);
            Play.Seconds(3.05f);
            Assert.Equal("00 : 7", label.text);
            Play.Seconds(8);
            Assert.Equal("00 : 0", label.text);

            btn.gameObject.SetActive(false);
            btn.gameObject.SetActive(true);
            Play.Seconds(1.05f);
            Assert.Equal("00 : 9", label.text);
            btn.gameObject.SetActive(false);
            Play.Seconds(2);
            Assert.Equal("00 : 9", label.text);
        }
    }
}
