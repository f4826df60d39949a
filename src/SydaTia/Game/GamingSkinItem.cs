/*
 * Shows one skin row, bound by SetIndex to a TDSkinItemTable entry and to the saved skin state in
 * skinData. Its level, profit multiplier and buttons are redrawn from that state on SetIndex and
 * on every OnSkinLvlRefresh event. Unlocking and levelling are paid with rewarded ads, while using
 * a skin only requires it to be unlocked. SetIndex must run before any button is used, since every
 * handler reads m_Index.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    public class GamingSkinItem : MonoBehaviour
    {
        public GameObject objBG;
        public GameObject objAdUp;
        public Text txtLvl;
        public Text txtName;
        public Text txtProfit;
        public Button btnUpgrade;
        public Button btnUse;
        public Button btnUnlock;
        public Image imgIcon;
        public Text txtBtnUpgrade;
        public Text txtBtnUse;
        public Text txtUpgrade;

        protected TDSkinItem m_Conf;
        protected int m_Index;

        void Start()
        {
            btnUpgrade.onClick.AddListener(OnClickUpgrade);
            btnUse.onClick.AddListener(OnClickUse);
            btnUnlock.onClick.AddListener(OnClickUnlock);
        }

        void OnEnable()
        {
            EventSystem.S.Register(EventID.OnSkinLvlRefresh, UpdateUI);
        }

        void OnDisable()
        {
            EventSystem.S.UnRegister(EventID.OnSkinLvlRefresh, UpdateUI);
        }

        public void SetIndex(int index)
        {
            m_Index = index;
            m_Conf = TDSkinItemTable.GetData(m_Index);
            if (m_Conf != null)
            {
                // Even indices show the background, so rows 0, 2 and 4 are striped.
                objBG.SetActive(m_Index % 2 == 0);
                txtName.text = m_Conf.name;
                imgIcon.sprite = GameExtensions.FindSprite(TMonoSingleton<GameplayMgr>.S.MainLoader, "SkinSpritesData", m_Conf.icon);
                // Called directly with key 0 to draw the row once without waiting for the refresh
                // event.
                UpdateUI(0);
            }
        }

        void UpdateUI(int key, params object[] args)
        {
            // A skin with no saved entry counts as level 0.
            int lvl = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index) == null ? 0 : DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index).lvl;

            txtLvl.text = string.Format("Lvl.{0}", lvl);
            // Each level adds 0.1 to the multiplier: level 0 shows "x1.0" and level 3 shows
            // "x1.3".
            txtProfit.text = string.Format("x{0:0.0}", 1 + lvl * 0.1f);

            CheckButtonState();
        }

        void OnClickUpgrade()
        {
            // Without a ready "Reward0" ad the tap does nothing; at max level CheckButtonState has
            // already made this button non-interactable.
            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                AdDisplayer.Builder()
                    .SetOnAdShowResultCallback(OnAdFinishedEvent_AddLvl)
                    .SetForceShow(true)
                    .SetPlacementID("BonusReward")
                    .Show("SkinItemUpgrade_" + m_Index);
            }
        }

        void OnClickUse()
        {
            var skinData = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index);
            if (skinData != null && skinData.unlock)
            {
                DataClassHandler<GameData>.data.skinData.SetUsingSkin(m_Index);
            }
        }

        void OnClickUnlock()
        {
            var skinData = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index);
            if (skinData != null)
            {
                // An already unlocked skin is selected directly instead of showing an ad.
                if (skinData.unlock)
                {
                    CheckButtonState();
                    DataClassHandler<GameData>.data.skinData.SetUsingSkin(m_Index);
                    return;
                }

                if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
                {
                    AdDisplayer.Builder()
                        .SetOnAdShowResultCallback(OnAdFinishedEvent_Unlock)
                        .SetForceShow(true)
                        .SetPlacementID("BonusReward")
                        .Show("SkinItemUnlock_" + m_Index);
                }
            }
        }

        void OnAdFinishedEvent_Unlock(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                // The skin is unlocked first so that selecting it as the used skin follows the
                // same rule OnClickUse checks.
                DataClassHandler<GameData>.data.skinData.UnlockSkin(m_Index);
                DataClassHandler<GameData>.data.skinData.SetUsingSkin(m_Index);
            }
        }

        void OnAdFinishedEvent_AddLvl(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                DataClassHandler<GameData>.data.skinData.AddSkinLvl(m_Index);
            }
        }

        // check unlock button state
        void CheckButtonState()
        {
            // Without saved data the buttons keep their prefab state. Use appears only for
            // unlocked skins and is disabled, with the text "InUse", while this skin is in use;
            // Unlock appears only for locked skins. At level 10 or above, the upgrade button is
            // disabled, the ad icon and upgrade text hide, and the max text shows.
            var skinData = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index);
            if (skinData != null)
            {
                btnUse.gameObject.SetActive(skinData.unlock);
                txtBtnUse.text = (DataClassHandler<GameData>.data.skinData.usingId == m_Index) ? "InUse" : "Use";
                btnUse.interactable = !(DataClassHandler<GameData>.data.skinData.usingId == m_Index);

                btnUnlock.gameObject.SetActive(!skinData.unlock);

                bool isMax = skinData.lvl >= 10;
                btnUpgrade.interactable = !isMax;
                objAdUp.SetActive(!isMax);
                txtBtnUpgrade.gameObject.SetActive(isMax);
                txtUpgrade.gameObject.SetActive(!isMax);
            }
        }
    }
}
