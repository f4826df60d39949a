/*
 * On first UI init, builds a skin list by cloning a template row once per TDSkinItemTable entry
 * into the scroll content and binding each clone by index. Opening the panel also opens the mask
 * panel. Closing plays a click sound and runs the hide animation, and the panel closes itself only
 * once that hide completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    public class GamingSkinPanel : AbstractAnimPanel
    {
        [SerializeField] Button m_BtnClose;
        [SerializeField] Button m_BtnCloseMask;
        [SerializeField] GameObject m_ObjItemBase;
        [SerializeField] ScrollRect m_Scroll;

        List<GamingSkinItem> m_Items;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnCloseMask.onClick.AddListener(OnClickClose);
            LoadSkin();
        }

        void LoadSkin()
        {
            m_Items = new List<GamingSkinItem>();
            for (int i = 0; i < TDSkinItemTable.count; i++)
            {
                GameObject obj = GameObject.Instantiate(m_ObjItemBase);
                // Assigning transform.parent keeps the world transform, so local z and scale are
                // reset afterwards to fit the content.
                obj.transform.parent = m_Scroll.content.transform;
                obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
                obj.transform.localScale = Vector3.one;
                GamingSkinItem item = obj.GetComponent<GamingSkinItem>();
                item.SetIndex(i);
                m_Items.Add(item);
            }
            // The template is hidden only after the loop, so clones taken from an active template
            // start active.
            m_ObjItemBase.SetActive(false);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel, -1, null);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Closing waits for the hide animation to finish, so the panel is not removed
            // mid-animation.
            CloseSelfPanel();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            OnClickClaim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        void OnClickClose()
        {
            // 播放界面系统点击音效
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound, false, null, -1);

            HideSelfWithAnim();
        }

        void OnClickClaim()
        {
        }

        void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
            }
        }
    }
}
