/*
 * Runs one upgrade row for the grass value level. It shows the current level, description and cost
 * from TDValueTable, spends coins when the upgrade button is clicked, and offers a rewarded-ad
 * upgrade when coins run short. Start wires the two buttons, and OnEnable/OnDisable add and remove
 * the coin-change and ground-level event handlers. InitUI must be called to fill the row. Each
 * path that may change the level then refreshes through UpdateUI, ChangeBtnUI and OnIsGround in
 * that order. m_cost is scratch state, reloaded from the current level's table row before every
 * comparison with PlayerInfoMgr.playerCoins.
 */
using System;
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 草值升级item
    /// </summary>
    public class GrassValueItem : MonoBehaviour
    {
        /// <summary>
        /// 等级文本
        /// </summary>
        public Text LvText;

        /// <summary>
        /// 草属性描述文本
        /// </summary>
        public Text DesText;

        /// <summary>
        /// 升级按钮上的升级花费文本
        /// </summary>
        public Text m_UpgradeCost;

        /// <summary>
        /// 升级按钮
        /// </summary>
        public Button UpgradeBtn;
        /// <summary>
        /// 看广告免费升级按钮
        /// </summary>
        public Button  m_FreeAdReward;
        /// <summary>
        /// 遮罩图片
        /// </summary>
        public Image m_MaskBtnImg;

        /// <summary>
        /// Hint image shown when the player's ground level is below the ground requirement in the
        /// current grass level's table row; its child Text gets the "UI_Tip1" string.
        /// </summary>
        public Image m_GroundImg;

        /// <summary>
        /// 用于暂存升级花费的变量
        /// </summary>
        private BigInteger m_cost;

        private void Start()
        {
            UpgradeBtn.onClick.AddListener(OnGrassAddLv);
            m_FreeAdReward.onClick.AddListener(ShowFreeAD);
            // GetComponentInChildren also searches m_GroundImg itself, so the Text may sit on the
            // image object or on any child.
            m_GroundImg.GetComponentInChildren<Text>().text = TDLanguageTable.Get("UI_Tip1");
        }

        private void OnEnable()
        {
            // These handlers are added here and removed in OnDisable with the same delegates, so a
            // disabled row ignores coin and ground events.
            TSingleton<EventSystem>.S.Register(EventID.OnCoinsAdd, OnCoinAddUpdateBtnUI);
            TSingleton<EventSystem>.S.Register(EventID.OnAddGroundLv, OnAddGroundLv);
        }

        private void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnCoinsAdd, OnCoinAddUpdateBtnUI);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnAddGroundLv, OnAddGroundLv);

        }

        /// <summary>
        /// 初始化UI
        /// </summary>
        public void InitUI()
        {
            // The table row for the current level supplies the price of the next upgrade;
            // OnGrassAddLv charges this same value.
            m_cost = new BigInteger(TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).cost);
            m_FreeAdReward.transform.GetChild(0).GetComponent<Text>().text = TDLanguageTable.Get("Button_Free");
            UpdateUI();    //更新UI
            ChangeBtnUI();
            OnIsGround();
        }

        /// <summary>
        /// 当货币改变时更改按钮
        /// </summary>
        /// <param name="key"></param>
        /// <param name="param"></param>
        private void OnCoinAddUpdateBtnUI(int key,object[] param)
        {
            // At max level, OnIsMaxLv has already rewritten the texts and forced the mask on, so
            // nothing else here should run.
            if (OnIsMaxLv()) return;
            m_cost = new BigInteger(TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).cost);

            // When the cost is affordable, both overlays are hidden, leaving the plain upgrade
            // button reachable.
            if (m_cost <= PlayerInfoMgr.playerCoins)
            {
                m_MaskBtnImg.gameObject.SetActive(false);
                m_FreeAdReward.gameObject.SetActive(false);
            }
            else
            {
                // If an overlay is already up, it is kept, so repeated coin changes do not re-run
                // ChangeBtnUI's random draw and swap between mask and ad button.
                if (m_MaskBtnImg.gameObject.activeSelf || m_FreeAdReward.gameObject.activeSelf) return;
                ChangeBtnUI();
            }
        }

        /// <summary>
        /// 升级草值
        /// </summary>
        private void OnGrassAddLv()
        {
            // The upgrade is blocked once GrassValueLv reaches TDValueTable.count.
            if (OnIsMaxLv()) return;
            GameExtensions.LoadOnClickEffect(UpgradeBtn.transform);
            m_cost = new BigInteger(TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).cost);
            
            if (m_cost <= PlayerInfoMgr.playerCoins)
            {
                // Coins are deducted by adding the negated cost. If coins are short, nothing is
                // spent, but the refresh below still runs.
                PlayerInfoMgr.AddCoins(-m_cost);
                DataClassHandler<GameData>.data.grassvalueData.AddGrassValueLv();
            }
            // The refresh runs even after a failed purchase, so the mask or ad button is chosen
            // again against the current coins.
            UpdateUI();
            ChangeBtnUI();
            OnIsGround();
        }

        /// <summary>
        /// 更新属性UI
        /// </summary>
        private void UpdateUI()
        {
            int lv = DataClassHandler<GameData>.data.grassvalueData.GrassValueLv;
            LvText.text = TDLanguageTable.Get("UI_LV") + ":" + lv;
            DesText.text = TDLanguageTable.Get("UI_Grass") + ":" + TDValueTable.GetData(lv).dsc;
            m_UpgradeCost.text = StringHelper.FormatBigMoney(new BigInteger(TDValueTable.GetData(lv).cost));

            //等级文字的动画
            Tweener textTween = LvText.transform.DOScale(1.2f, 0.1f);
            // Two yoyo loops scale the text up to 1.2 over 0.1s and back down. The scale is then
            // set to exactly one.
            textTween.SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                LvText.transform.localScale = Vector3.one;
            });

            Tweener textTween2 = DesText.transform.DOScale(1.2f, 0.1f);
            textTween2.SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                DesText.transform.localScale = Vector3.one;
            });

        }

        /// <summary>
        /// 看广告提升属性等级
        /// </summary>
        private void ShowFreeAD()
        {
            // Disabled while the ad is pending to stop repeated requests; the callback turns it
            // back on except on the max-level return.
            m_FreeAdReward.interactable = false;
            GameExtensions.LoadOnClickEffect(m_FreeAdReward.transform);
            AdDisplayer.Builder()
                .SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, isClick, rewardID) =>
                {
                    if (isShowSuccess && isRewardSuccess)
                    {
                        // The watch count is added before the max check, so a rewarded ad watched
                        // at max level still counts.
                        DataClassHandler<GameData>.data.AddTotalWatchADCount();    //解锁礼盒
                        // At max level this returns without re-enabling the button; OnIsMaxLv has
                        // hidden it anyway.
                        if (OnIsMaxLv())  return;
                        m_FreeAdReward.interactable = true;
                        DataClassHandler<GameData>.data.grassvalueData.AddGrassValueLv();
                        UpdateUI();
                        ChangeBtnUI();
                        OnIsGround();

                        DataClassHandler<GameData>.data.AddWatchCount();
                        // Called after each rewarded upgrade, alongside the watch count.
                        TMonoSingleton<GameCtrl>.S.FreeLevelUpDown();
                    }
                    else
                    {
                        m_FreeAdReward.interactable = true;
                    }
                })
                .SetRewardID("Reward0")
                .SetPlacementID("AttributReward")
                .Show("OnGrassAddLv");
        }

        /// <summary>
        /// 当升级无法点击时更改按钮UI
        /// </summary>
        private void ChangeBtnUI()
        {
            m_cost = new BigInteger(TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).cost);
            if (m_cost > PlayerInfoMgr.playerCoins)
            {
                // While fireAutomaticData is locked, an unaffordable upgrade always shows the mask
                // and never the ad option.
                if(!DataClassHandler<GameData>.data.fireAutomaticData.IsUnlock)
                {
                    m_FreeAdReward.gameObject.SetActive(false);
                    m_MaskBtnImg.gameObject.SetActive(true);
                    return;
                }

                // The int overload of Random.Range excludes the upper bound, so r is 0 or 1. The
                // ad button can appear only on 0, when the "Reward0" ad is ready and GameCtrl
                // allows a free level-up; otherwise the mask shows.
                int r = UnityEngine.Random.Range(0, 2);
                if (r == 0 && TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady && TMonoSingleton<GameCtrl>.S.IsCanFreeLevelUp)
                {
                    m_FreeAdReward.gameObject.SetActive(true);
                    m_MaskBtnImg.gameObject.SetActive(false);
                    return;
                }
                else
                {
                    m_FreeAdReward.gameObject.SetActive(false);
                    m_MaskBtnImg.gameObject.SetActive(true);
                }
            }
            else
            {
                m_MaskBtnImg.gameObject.SetActive(false);
                m_FreeAdReward.gameObject.SetActive(false);
            }
        }

        private void OnAddGroundLv(int key, object[] param)
        {
            // param[0] carries the new ground level as an int.
            if (param == null || param.Length <= 0) return;
            if (!m_GroundImg.gameObject.activeSelf) return;
            // Example: if the current grass row needs ground 3, an event carrying 3 hides the hint
            // and one carrying 2 leaves it shown.
            if ((int)param[0] >= TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).ground)
            {
                m_GroundImg.gameObject.SetActive(false);
            }
        }

        private void OnIsGround()
        {
            // This only shows the hint; hiding it is left to OnAddGroundLv when the ground level
            // catches up.
            int lv = DataClassHandler<GameData>.data.GetGroundLv();
            // Example: ground level 2 against a requirement of 3 shows the hint.
            if (lv < TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).ground)
            {
                m_GroundImg.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 是否达到等级上限
        /// </summary>
        private bool OnIsMaxLv()
        {
            // Example: with a count of 50, level 50 counts as max, and the level text shows 50
            // with the MAX description.
            if (DataClassHandler<GameData>.data.grassvalueData.GrassValueLv >= TDValueTable.count)
            {
                LvText.text = TDLanguageTable.Get("UI_LV") + ":" + TDValueTable.count;
                DesText.text = TDLanguageTable.Get("UI_LV") + ":" + TDLanguageTable.Get("MAX_Des");
                m_FreeAdReward.gameObject.SetActive(false);
                m_MaskBtnImg.gameObject.SetActive(true);
                return true;
            }

            return false;
        }
    }
}
