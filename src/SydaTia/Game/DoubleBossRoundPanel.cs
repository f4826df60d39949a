/*
 * Offers the boss-round diamond reward, either plain or doubled through a rewarded ad. OnPanelOpen
 * takes the reward count and a transform as its first two arguments. The close button flies that
 * many diamonds; a successful ad flies twice as many and counts the watch. PlayEffect spawns
 * pooled diamond images near StartPos, moves each to TargetPos after a random delay and adds one
 * diamond as each lands. After 0.7 seconds it closes the panel, which removes the mask and asks
 * the game controller to rebuild the ground for the boss level.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class DoubleBossRoundPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_CloseBtn;
        [SerializeField]
        private Button m_ADBtn;

        [SerializeField]
        private Text m_TitleText;

        [SerializeField]
        private Text m_AdBtnText;

        [SerializeField]
        private Transform StartPos;

        [SerializeField]
        private Transform TargetPos;

        [SerializeField]
        private GameObject MaskImg;

        private Transform m_effectParent;
        private int m_RewardCount;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_CloseBtn.onClick.AddListener(() => 
            {
                MaskImg.SetActive(true);
                PlayEffect(m_RewardCount);
            });

            m_ADBtn.onClick.AddListener(OnClickADBtn);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            m_AdBtnText.text = TDLanguageTable.Get("Button_Claim");

            m_TitleText.text = TDLanguageTable.Get("BossRound_Title");
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            // With fewer than two arguments, the reward count and effect parent keep their earlier
            // values.
            if (args.Length < 2)
            {
                return;
            }

            m_RewardCount = (int)args[0];
            // The as-cast leaves m_effectParent null when the second argument is not a Transform.
            m_effectParent = args[1] as Transform;
        }

        private void OnClickADBtn()
        {
            // When no rewarded ad is ready, a tip is shown and nothing is granted, so the close
            // button still gives the plain reward.
            if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("UI_Tip2"));
                return;
            }

            AdDisplayer.Builder().SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, isClick, rewardID) =>
            {
                // Only a shown and rewarded ad doubles the reward; for example, a reward count of
                // 5 flies 10 diamonds.
                if (isShowSuccess && isRewardSuccess)
                {
                    MaskImg.SetActive(true);
                    PlayEffect(m_RewardCount * 2);
                    DataClassHandler<GameData>.data.AddTotalWatchADCount();
                }
            }).SetRewardID("Reward0")
              .SetPlacementID("BonusReward")
              .Show("DoubleBossRoundPanel");
        }


        private void OnClosePanel()
        {
            CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
            CloseSelfPanel();

            //刷新地貌
            TMonoSingleton<GameCtrl>.S.isChangeBossLevel = true;
            TMonoSingleton<GameCtrl>.S.UpGround2Creat();
        }

        private void PlayEffect(int count)
        {
            // Each diamond is added on its own tween's completion, so a count of 5 adds five
            // single diamonds as they land rather than one lump sum.
            for (int i = 0; i < count; i++)
            {
                var numcell = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("FloatDiamondImg");
                numcell.transform.SetParent(StartPos, false);
                numcell.transform.localPosition = Vector3.zero;
                // The local position is reset to zero first, so the random offset scatters each
                // image around StartPos instead of piling onto a pooled object's old position.
                numcell.transform.localPosition += new Vector3(RandomHelper.Range(0, 100), RandomHelper.Range(0, 100), 0);
                numcell.transform.localScale = Vector3.one;

                this.CallWithDelay(() =>
                {
                    numcell.transform.DOMove(TargetPos.position, 0.3f)
                      .SetEase(Ease.InSine)
                      .OnComplete(() =>
                      {
                          TMonoSingleton<GameObjectPoolMgr>.S.Recycle(numcell);

                          DataClassHandler<GameData>.data.AddDiamondNum(1);
                      });

                }, Random.Range(0f, 0.4f));
            }

            // 0.7 seconds is the latest a diamond can land: up to 0.4 seconds of delay plus the
            // 0.3 second move.
            TMonoSingleton<Timer>.S.Post2Scale(a =>
            {
                OnClosePanel();
            }, 0.7f);
        }
    }
}
