/*
 * Runs the upgrade row for the manual tap level with the same scheme as the automatic row, keyed
 * on fireManualData.FireManLv and TDManualStrengthTable. Coins pay for an upgrade when the balance
 * covers the next cost; otherwise ChangeBtnUI either masks the upgrade button or offers a
 * rewarded-ad upgrade. Start attaches the click handlers once, OnEnable and OnDisable subscribe to
 * and unsubscribe from the coin, unlock and ground-level events, and InitUI fills the row. Each
 * level change is followed by UpdateUI, ChangeBtnUI and OnIsGround, and a tap on the upgrade
 * button also calls GameCtrl's CheckTapPowerFunc.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class FireManualItem : MonoBehaviour
    {
        public Text LvText;
        public Text DesText;
        public Text m_UpgradeCost;
        public Button UpgradeBtn;
        public Button m_FreeAdReward;
        public Image BlackImg;
        public Image LockImg;
        public Image m_MaskBtnImg;
        public Image m_GroundImg;

        /// <summary>
        /// Next-upgrade price, refreshed from the current level's table row wherever it is compared
        /// with the coin balance.
        /// </summary>
        private BigInteger m_cost;

        private void Start()
        {
            UpgradeBtn.onClick.AddListener(OnFireManAddLv);
            m_FreeAdReward.onClick.AddListener(ShowFreeAD);
            m_GroundImg.GetComponentInChildren<Text>().text = TDLanguageTable.Get("UI_Tip1");
        }

        private void OnEnable()
        {
            EventSystem.S.Register(EventID.OnCoinsAdd, OnCoinAddUpdateBtnUI);
            EventSystem.S.Register(EventID.OnFireManualUnlock, OnFireManualUnlock);
            EventSystem.S.Register(EventID.OnAddGroundLv, OnAddGroundLv);
        }

        private void OnDisable()
        {
            EventSystem.S.UnRegister(EventID.OnCoinsAdd, OnCoinAddUpdateBtnUI);
            EventSystem.S.UnRegister(EventID.OnFireManualUnlock, OnFireManualUnlock);
            EventSystem.S.UnRegister(EventID.OnAddGroundLv, OnAddGroundLv);
        }

        public void InitUI()
        {
            m_cost = new BigInteger(TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).cost);
            m_FreeAdReward.transform.GetChild(0).GetComponent<Text>().text = TDLanguageTable.Get("Button_Free");

            // Inverted because UpdateUnlockImg shows the overlays on true, so a locked row is
            // covered.
            UpdateUnlockImg(!DataClassHandler<GameData>.data.fireManualData.IsUnlock);
            UpdateUI();

            ChangeBtnUI();
            OnIsGround();
        }

        /// <summary>
        /// On every coin event, an affordable row hides both the mask and the ad. An unaffordable
        /// row leaves an existing mask or ad button untouched, so the coin-or-ad choice is not
        /// re-rolled each time coins change; ChangeBtnUI decides only when neither is showing.
        /// </summary>
        private void OnCoinAddUpdateBtnUI(int key, params object[] param)
        {
            if (OnIsMaxLv())
            {
                return;
            }

            m_cost = new BigInteger(TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).cost);

            //=》如果钱足够自动点击按钮要显示可点击状态
            if (m_cost <= PlayerInfoMgr.playerCoins)
            {
                //开始点击时要关闭遮罩层显示
                m_MaskBtnImg.gameObject.SetActive(false);
                m_FreeAdReward.gameObject.SetActive(false);
            }
            else
            {
                if (m_MaskBtnImg.gameObject.activeSelf || m_FreeAdReward.gameObject.activeSelf)
                    return;

                ChangeBtnUI();
            }
        }

        void OnFireManAddLv()
        {
            if (OnIsMaxLv())
            {
                return;
            }

            GameExtensions.LoadOnClickEffect(UpgradeBtn.transform);

            m_cost = new BigInteger(TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).cost);
            // Spending and levelling happen together only when affordable; an unaffordable tap
            // still redraws the row.
            if (m_cost <= PlayerInfoMgr.playerCoins)
            {
                PlayerInfoMgr.AddCoins(-m_cost);
                DataClassHandler<GameData>.data.fireManualData.AddFireManLv();
            }

            UpdateUI();

            ChangeBtnUI();
            OnIsGround();

            // The callback is optional, so it is invoked only when set. It runs after every tap
            // that passes the max check, whether or not a level was bought.
            if (TMonoSingleton<GameCtrl>.S.CheckTapPowerFunc != null)
                TMonoSingleton<GameCtrl>.S.CheckTapPowerFunc();
        }

        void UpdateUI()
        {
            int nowLv = DataClassHandler<GameData>.data.fireManualData.FireManLv;

            LvText.text = TDLanguageTable.Get("UI_LV") + ":" + nowLv.ToString();

            DesText.text = TDLanguageTable.Get("UI_Tap") + ":" + TDManualStrengthTable.GetData(nowLv).dsc;

            m_UpgradeCost.text = StringHelper.FormatBigMoney(new BigInteger(TDManualStrengthTable.GetData(nowLv).cost));

            // Each label pops to 1.2 and back in two 0.1-second yoyo loops, and its scale is
            // forced back to one when the tween ends.
            LvText.transform.DOScale(1.2f, 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                LvText.transform.localScale = Vector3.one;
            });
            DesText.transform.DOScale(1.2f, 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                DesText.transform.localScale = Vector3.one;
            });
        }

        void ShowFreeAD()
        {
            // Blocks further taps until the ad result arrives; both the success and failure paths
            // below re-enable it, except the max-level return.
            m_FreeAdReward.interactable = false;
            GameExtensions.LoadOnClickEffect(m_FreeAdReward.transform);
            AdDisplayer.Builder()
                    .SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, isClick, rewardID) =>
                    {
                        if (isShowSuccess && isRewardSuccess)
                        {
                            DataClassHandler<GameData>.data.AddTotalWatchADCount();
                            // A successful ad is counted in the total even when the level is
                            // already maxed, in which case no level is added.
                            if (OnIsMaxLv())
                            {
                                return;
                            }
                            m_FreeAdReward.interactable = true;
                            DataClassHandler<GameData>.data.fireManualData.AddFireManLv();
                            UpdateUI();

                            ChangeBtnUI();

                            OnIsGround();

                            DataClassHandler<GameData>.data.AddWatchCount();

                            TMonoSingleton<GameCtrl>.S.FreeLevelUpDown();
                        }
                        else
                        {
                            m_FreeAdReward.interactable = true;
                        }
                    })
            .SetRewardID("Reward0")
            .SetPlacementID("AttributReward")
            .Show("OnFireManualAddLv");
        }

        void OnFireManualUnlock(int key, params object[] param)
        {
            UpdateUnlockImg(false);
            ChangeBtnUI();
        }

        /// <summary>
        /// Passing true shows the black and lock overlays; passing false removes them once the row
        /// unlocks.
        /// </summary>
        void UpdateUnlockImg(bool isUnlock)
        {
            BlackImg.gameObject.SetActive(isUnlock);
            LockImg.gameObject.SetActive(isUnlock);
        }

        void ChangeBtnUI()
        {
            if (!DataClassHandler<GameData>.data.fireManualData.IsUnlock)
                return;

            m_cost = new BigInteger(TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).cost);
            //=》如果钱足够自动点击按钮要显示可点击状态
            if (m_cost > PlayerInfoMgr.playerCoins)
            {
                // Range(0, 2) yields 0 or 1, so about half the unaffordable refreshes can offer
                // the ad. The ad also needs a ready "Reward0" ad and GameCtrl's free level-up
                // permission; failing any of these shows the mask instead.
                int freeAd = UnityEngine.Random.Range(0, 2);
                //广告可用：显示广告按钮，隐藏金币解锁按钮
                if (freeAd == 0 && TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady && TMonoSingleton<GameCtrl>.S.IsCanFreeLevelUp)
                {
                    m_FreeAdReward.gameObject.SetActive(true);
                    m_MaskBtnImg.gameObject.SetActive(false);

                }
                else //广告不可用：隐藏广告按钮，显示金币解锁按钮
                {
                    m_FreeAdReward.gameObject.SetActive(false);
                    m_MaskBtnImg.gameObject.SetActive(true);
                }
            }
            //否则隐藏按钮
            else
            {
                m_MaskBtnImg.gameObject.SetActive(false);
                m_FreeAdReward.gameObject.SetActive(false);
            }
        }

        private void OnAddGroundLv(int key, params object[] param)
        {
            if (param == null || param.Length <= 0)
            {
                return;
            }

            if (!m_GroundImg.gameObject.activeSelf)
                return;

            // The payload is unboxed as an int, the new ground level. The hint hides once it
            // reaches the ground value of the current row, for example 3 on a row requiring 3.
            int nowLv = (int)param[0];
            if (nowLv >= TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).ground)
            {
                m_GroundImg.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only turns the hint on when the ground level is below the requirement; it never turns it
        /// off.
        /// </summary>
        void OnIsGround()
        {
            int groundLv = DataClassHandler<GameData>.data.GetGroundLv();
            if (groundLv < TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).ground)
            {
                m_GroundImg.gameObject.SetActive(true);
            }
        }

        private bool OnIsMaxLv()
        {
            // When the level reaches the row count, the label shows that count, the description
            // shows the max text, the ad button hides and the mask blocks further upgrades.
            if (DataClassHandler<GameData>.data.fireManualData.FireManLv >= TDManualStrengthTable.count)
            {
                //关闭显示
                LvText.text = TDLanguageTable.Get("UI_LV") + ":" + TDManualStrengthTable.count;
                DesText.text = TDLanguageTable.Get("UI_Tap") + ":" + TDLanguageTable.Get("MAX_Des");
                m_FreeAdReward.gameObject.SetActive(false);
                m_MaskBtnImg.gameObject.SetActive(true);
                return true;
            }
            return false;
        }
    }
}
