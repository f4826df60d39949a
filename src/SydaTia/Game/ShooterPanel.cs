/*
 * Shows the ammo offer over the gaming panel and wires its buttons once in OnUIInit. The close
 * button and a rewarded ad both end in ClosePanel, which closes this panel first and then has the
 * gaming panel check its show time.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Opened by the gaming panel at zero ammo, with the shooter paused. A rewarded ad fills the
    /// ammo; any close lets the gaming panel restart its wait and resume the shooter.
    /// </summary>
    public class ShooterPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_FillBtn;

        [SerializeField]
        private Text m_FillText;

        [SerializeField]
        private Button m_CloseBtn;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_FillText.text = TDLanguageTable.Get("Button_Fill");
            m_FillBtn.onClick.AddListener(OnClickFill);
            m_CloseBtn.onClick.AddListener(ClosePanel);
        }

        private void OnClickFill()
        {
            // With no ad ready, only a tip is shown; the panel stays open and no ad is requested.
            if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("UI_Tip2"));
                return;
            }

            AdDisplayer.Builder()
            .SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, isClick, rewardID) =>
            {
                // Ammo is filled only when the ad was both shown and rewarded; any other result
                // leaves the ammo, the watch count and the open panel as they were.
                if (isShowSuccess && isRewardSuccess)
                {
                    DataClassHandler<GameData>.data.AddTotalWatchADCount();
                    GetGamingPanel().AddShooterCountFull();
                    ClosePanel();
                }
            })
            .SetPlacementID("SkillReward")
            .Show("ShooterPanel");
        }

        private void ClosePanel()
        {
            CloseSelfPanel();
            GetGamingPanel().CheckLastShowShooterPanelTime();
        }

        private NewGamingPanel GetGamingPanel()
        {
            return TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel) as NewGamingPanel;
        }
    }
}
