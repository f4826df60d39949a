/*
 * Runs the main in-game HUD. OnUIInit wires the buttons and event-bus listeners, builds the weapon
 * and mower item lists, and restores saved state such as the skill 003 timer, shooter count and
 * box count. Update then runs four checks each frame: the skill 003 countdown and its
 * once-a-second save, the empty-shooter prompt, the timed flying-skill offer, and the throttled
 * ground-upgrade button state. Rewards mostly follow one pattern: check that the Reward0 ad is
 * ready, show it through AdDisplayer, and apply the reward only when both show and reward succeed.
 * Saved values live in GameData, while gameplay effects go through GameCtrl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using DG.Tweening;
using Random = UnityEngine.Random;

namespace SydaTia.Game
{
    public class NewGamingPanel : AbstractPanel
    {
        [SerializeField] private Button m_MyDebugBtn;

        [SerializeField] private Button m_AttributeTabBtn;
        [SerializeField] private Button m_SkillTabBtn;
        [SerializeField] private Button m_MowerTabBtn;

        /// <summary>
        /// Tab highlight images indexed by SetTabState. Index 0 matches the skill tab's scroll
        /// target, 1 the attribute tab's and 2 the mower tab's, because of the ranges used in
        /// UpdateScrollUI.
        /// </summary>
        [SerializeField] private Image[] m_TabListImg;
        [SerializeField] private ScrollRect m_ScrollRect;

        [SerializeField] private GrassValueItem   m_GrassValueItem;
        [SerializeField] private FireAutomaticItem m_FireAutoItem;
        [SerializeField] private FireManualItem m_FireManualItem;

        [SerializeField] private Text m_GoldText;
        [SerializeField] private Text m_DiamonText;

        [SerializeField] private Text   m_GoldAddText;

        /// <summary>
        /// Scale the gold label briefly grows to on each coin event. OnUIInit sets it to 1.1 and
        /// UpdateGoldText passes it to SetGoldSize.
        /// </summary>
        float goldSize;

        [SerializeField] private Button m_BonusButton;
        [SerializeField] private Text   m_BonusGetLabel;

        [SerializeField] private Button m_GuideBtn;
        [SerializeField] private Image  m_RedPoint;


		//technique

        [SerializeField] private Button m_BtnWheel;

        [SerializeField] private Button m_BtnSkill001;
        [SerializeField] private Button m_BtnSkill002;
        [SerializeField] private Button m_BtnSkill003;
        [SerializeField] private Button m_BtnAddShooter;

        [SerializeField] private Text m_ShooterText;
        [SerializeField] private Image ShooterDur;
        [SerializeField] private Text m_ShooterBtnText;


        [SerializeField] private Text Skill002TimesShow;
        [SerializeField] private Image Skill003Dur;


        /// <summary>
        /// Time.time of the last skill 003 save. Skill003DurTimeCheckUI saves at most once per
        /// second, measured from this value.
        /// </summary>
        private float LastSaveTime;
        /// <summary>
        /// Start of the 10 second wait before ShooterCountCheckUI may open the shooter panel.
        /// OnUIInit and CheckLastShowShooterPanelTime reset it.
        /// </summary>
        private float LastShowShooterPanelTime;
        /// <summary>
        /// Remaining skill 003 seconds. The value is loaded from GameData, reduced by
        /// Time.deltaTime each frame while positive, and clamped to 0 when it runs out.
        /// </summary>
        private float CurSkill003DurTime;
        /// <summary>
        /// Seconds one skill 003 activation adds. Totals are capped at MaxSkill003DurTime, so 1800
        /// / 180 means ten stacked activations fill the bar.
        /// </summary>
        private float AddEveryDurTime = 180;
        private float MaxSkill003DurTime = 1800;
        /// <summary>
        /// Shooter capacity. It sets the bar fill, the "n/250" label and the refill amount. Its
        /// 20%, which is 50, is the count at which ShowShooterCount hides the refill button.
        /// </summary>
        private int MaxCount = 250;

        /// <summary>
        /// Coin amount shown on the bonus button. DoShowBonus sets it and ADGetBonus pays it, so
        /// the payout is the value from the latest time the button was shown.
        /// </summary>
        private BigInteger m_BonusNum;

        private ResLoader m_resloader;
        /// <summary>
        /// Panels that CheckOtherPanel closes before the garden guide appears. The list is built on
        /// first use.
        /// </summary>
        private List<UIID> OtherPanelList;

		//飞出的技能

		private float     LastTime;                // 最后一次刷新的时间
        /// <summary>
        /// Works with LastTime to gate the flying-skill offer. A new offer needs 25 seconds since
        /// LastTime and no offer already running. Both values are reset when an offer ends or is
        /// dropped.
        /// </summary>
        private bool      IsFlySkill;              // 是否正在飞
        /// <summary>
        /// Time.time of the last ground-button check. GroundCheckUI does its work only after more
        /// than one second has passed.
        /// </summary>
        private float     CoinCheck;

        /// <summary>
        /// Process that drives the animation of the current flying-skill offer.
        /// </summary>
        private ProcessFunction FlyAD;

        private bool isShowSkillADFree = false;
        [SerializeField] private GameObject Skill003Light;
        [SerializeField] private GameObject Skill003A;
        [SerializeField] private GameObject Skill003B;
        [SerializeField] private Button Btn_Skill003B;
        [SerializeField] private Image VedioSkill003Image;
        [SerializeField] private Image Skill003Tips;
        private Tween Skill003TweenAnim;


		//地皮
		[SerializeField] private Button MapBtn;
        private Tween MapBtnTween;
        [SerializeField] private Image  WheelTips;
        private Tween WheelTipsTweenAnim;


		[SerializeField] private GameObject m_IosRestore;

		//UI基础主菜单

		[SerializeField] private ScrollRect m_Scroll;

        [SerializeField] private Button m_BoxBtn;
        [SerializeField] private Text   m_BoxCountText;
        [SerializeField] private Image  m_BoxCountImg;



        /// <summary>
        /// True while the skill 003 panel is open. It pauses the per-second save of the countdown
        /// but not the countdown itself. CheckSkill003DurTime sets it back to false.
        /// </summary>
        public bool Skill003UIPanel = false;
        public Image TapPowerTips;
        private Tween TapPowerTipsTweenAnim;
        [SerializeField] private Button m_StoreBtn;

        [SerializeField] private Button m_AchievementBtn;
        [SerializeField] private Image  m_AchievementRedPoint;

        [Header("BossRound")]
        [SerializeField] private GameObject       m_BossRoundObj;
        [SerializeField] private List<GameObject> m_RoundObjList;
        [SerializeField] private Text             m_DiamondRewardText;
        [SerializeField] private Transform       m_FloatDiamondParent;
        [SerializeField] private Button          m_DiamondRwardBtn;
        [SerializeField] private Image           m_DiamondRwardGuide;

        [Header("Garden")]
        [SerializeField] private Button     m_GardenBtn;
        [SerializeField] private Image      m_GardenRedPointImg;

        [SerializeField] private Button m_SettingBtn;

        /// <summary>
        /// Shooter whose LastCount ShooterCountCheckUI polls. While it is null the empty-ammo
        /// prompt never opens.
        /// </summary>
        public Shooter MainShooter;
        protected override void OnUIInit()
        {
            // The loader must exist before the sprite lookups and the item lists below, because
            // all of them receive it.
            m_resloader = ResLoader.Allocate("NewGamingPanel", null);

            LastShowShooterPanelTime = Time.time;
            CoinCheck = Time.time;

            m_GrassValueItem.InitUI();
            m_FireAutoItem.InitUI();
            m_FireManualItem.InitUI();

            // Loads the saved skill 003 time and sets the A/B widgets before Update starts
            // counting down.
            CheckSkill003DurTime();
            // Shows the coin multiplier text from the table row for the current ground level.
            SetAddGold(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).dsc);
            //160级解锁技能轮盘
            if (TMonoSingleton<GameCtrl>.S.TDMission.id >= 3 || DataClassHandler<GameData>.data.GetGroundLv()>1)
            {
                // The wheel button appears from mission id 3, or at any ground level above 1.
                m_BtnWheel.gameObject.SetActive(true);
            }
     
            //设置匹配动效，再技能解锁后解开
            m_BtnSkill001.GetComponent<Animator>().enabled = false;
            // Together with the skill 001 animator above, this animator starts disabled.
            // FlySkillCheckUI enables one of them only for the length of a flying offer.
            m_BtnSkill002.GetComponent<Animator>().enabled = false;

            // Each handler takes an event key and a parameter array. Coin, diamond, box and
            // boss-round events refresh the matching parts of the HUD.
            TSingleton<EventSystem>.S.Register(EventID.OnCoinsAdd, UpdateGoldText);
            TSingleton<EventSystem>.S.Register(EventID.AddWatchADCount,OnRedPoint);
            TSingleton<EventSystem>.S.Register(EventID.OnAddDiamon, UpdateDiamondText);
            TSingleton<EventSystem>.S.Register(EventID.OnAddBoxCountList, UpdateBoxCountUI);
            TSingleton<EventSystem>.S.Register(EventID.OnUpGround2Creat, UpdateBossRoundUI);
            TSingleton<EventSystem>.S.Register(EventID.DiamondRewardGuide, OnDiamondRewardGuide);
            TSingleton<EventSystem>.S.Register(EventID.OnAchievementRedPoint, OnAchievementRedPoint);

            // Any scroll, whether from a drag or a tab button, updates the tab highlight through
            // UpdateScrollUI.
            m_ScrollRect.onValueChanged.AddListener(UpdateScrollUI);

            m_BoxBtn.onClick.AddListener(() => { 
                UIMgr.S.OpenTopPanel(UIID.UnlockBoxPanel);
            });
            m_BonusButton.onClick.AddListener(ADGetBonus);
            // Child 0 of the bonus button is its label, which is filled with the localised
            // UI_Bonus text.
            m_BonusButton.transform.GetChild(0).GetComponent<Text>().text = TDLanguageTable.Get("UI_Bonus");

            
            m_SkillTabBtn.onClick.AddListener(OnSkillTabClick);
            m_AttributeTabBtn.onClick.AddListener(OnAttributeTabClick);
            m_MowerTabBtn.onClick.AddListener(OnMowerTabClick);
            m_StoreBtn.onClick.AddListener(() => { UIMgr.S.OpenTopPanel(UIID.StorePanel); });

            m_GardenBtn.onClick.AddListener(OnClickGardenBtn);
            // Child 2 of the garden button holds a language-specific icon. The sprite name is
            // built from the UI_AtlasLanguage entry, and SetNativeSize resizes the image to fit
            // the sprite.
            m_GardenBtn.transform.GetChild(2).GetComponent<Image>().sprite =
                            GameExtensions.FindSprite(
                            m_resloader,
                            "UIAtlas_enzhSpritesData",
                            string.Format("GardenIcon_{0}", TDLanguageTable.Get("UI_AtlasLanguage")));
            m_GardenBtn.transform.GetChild(2).GetComponent<Image>().SetNativeSize();

            m_AchievementBtn.onClick.AddListener(() => {
                if(m_AchievementRedPoint.gameObject.activeSelf)
                {
                    m_AchievementRedPoint.gameObject.SetActive(false);
                }
                UIMgr.S.OpenTopPanel(UIID.MyAchievementPanel);
            });
            m_DiamondRwardBtn.onClick.AddListener(OnClickDiamondBtn);
            isShowSkillADFree = false;
            goldSize = 1.1f;

            // The video marker on skill 003 shows once the free first use is spent, because later
            // uses need an ad.
            VedioSkill003Image.gameObject.SetActive(DataClassHandler<GameData>.data.GetSkill003TapTimes() > 0);

            #region 技能类按钮

            if (m_BtnWheel!=null)
            {
                m_BtnWheel.onClick.AddListener(OnClickWheel);
                //更換語言
                m_BtnWheel.transform.GetChild(2).GetComponent<Image>().sprite =
                            GameExtensions.FindSprite(
                            m_resloader,
                            "UIAtlas_enzhSpritesData",
                            string.Format("SpinIcon_{0}", TDLanguageTable.Get("UI_AtlasLanguage")));
                m_BtnWheel.transform.GetChild(2).GetComponent<Image>().SetNativeSize();
            }

            if (m_BtnSkill001 != null)
            {
                m_BtnSkill001.onClick.AddListener(OnSkill001ADClick);
                // Child 0 of the skill button is shown when its free first use has already been
                // spent.
                if (DataClassHandler<GameData>.data.GetSkill001TapTimes() != 0)
                {
                    m_BtnSkill001.transform.GetChild(0).gameObject.SetActive(true);
                }
            }

            if (m_BtnSkill002 != null)
            {
                m_BtnSkill002.onClick.AddListener(OnSkill002ADClick);
                if (DataClassHandler<GameData>.data.GetSkill002TapTimes() != 0)
                {
                    m_BtnSkill002.transform.GetChild(0).gameObject.SetActive(true);
                }
            }

            if (m_BtnSkill003 != null)
            {
                m_BtnSkill003.onClick.AddListener(OnSkill003ADClick);
            }

            if(Btn_Skill003B != null)
            {
                Btn_Skill003B.onClick.AddListener(OnOpenSkill003Panel);
            }

            if (m_BtnAddShooter!=null)
            {
                m_BtnAddShooter.onClick.AddListener(OnAddShooterCount);
                m_BtnAddShooter.gameObject.SetActive(false);
                // The refill button starts hidden and appears only when the saved shooter count is
                // zero or below.
                if (DataClassHandler<GameData>.data.CurShooterCount <= 0)
                {
                    m_BtnAddShooter.gameObject.SetActive(true);
                }
            }

            #endregion

            


            #region 地皮
            // The map button shows while the ground level is at most the table count.
            // GroundCheckUI hides it later once the level equals the count.
            if (DataClassHandler<GameData>.data.GetGroundLv()<=TDGroundTable.count)
            {
                MapBtn.gameObject.SetActive(true);
                MapBtn.onClick.AddListener(OpenLevelMapPanel);
            }
            else
            {
                MapBtn.gameObject.SetActive(false);
            }
            //更換語言
            MapBtn.transform.GetChild(1).GetComponent<Image>().sprite =
                GameExtensions.FindSprite(
                m_resloader,
                "UIAtlas_enzhSpritesData",
                string.Format("UpgradelandIcon_{0}", TDLanguageTable.Get("UI_AtlasLanguage")));
            MapBtn.transform.GetChild(1).GetComponent<Image>().SetNativeSize();

            #endregion

            // Bar and label come from the saved count. For example, 125 gives a fill of 0.5 and
            // the text "125/250".
            ShooterDur.fillAmount = (float)DataClassHandler<GameData>.data.CurShooterCount / (float)MaxCount;
            m_ShooterText.text = DataClassHandler<GameData>.data.CurShooterCount.ToString() + "/" + MaxCount.ToString();

            // Draws the boss-round row for the current state. This call runs before
            // InitDiamondTweener, so the tweener null checks inside it matter here.
            UpdateBossRoundUI(0, null);
            #region 生成弓箭道具列表

            // One weapon item per table row, then one mower item per row, all under the same
            // scroll content. Each item is appended as the last child, so all weapons come before
            // the mowers.
            for (int i = 0; i < TDWeaponTable.count; i++) 
            {
                var itemObj = Instantiate(Resources.Load("WeaponItemObj") as GameObject);
                itemObj.transform.SetParent(m_Scroll.content.transform, false);
                itemObj.GetComponent<WeaponItemBtn>().InitWeaponData(i, m_resloader);
            }

            #endregion

            #region 生成割草道具列表

            for (int i = 0; i < TDMowerTable.count; i++)
            {
                var itemObj = Instantiate(Resources.Load("MowerItemObj") as GameObject);
                itemObj.transform.SetParent(m_Scroll.content.transform, false);
                itemObj.GetComponent<MowerItem>().InitMowerData(i, m_resloader);
            }

            #endregion

            m_GoldText.text    = StringHelper.FormatBigMoney(PlayerInfoMgr.playerCoins);
            m_DiamonText.text = DataClassHandler<GameData>.data.GetDiamondNum().ToString();
            m_ShooterBtnText.text = TDLanguageTable.Get("Button_Fill");
            // Schedules the first bonus offer 45 to 75 seconds out. DoShowBonus then schedules
            // each later one itself.
            int sec = RandomHelper.Range(45, 75);
            TMonoSingleton<Timer>.S.Post2Scale(DoShowBonus, sec, 1);

            // The unlock guide is shown only once. The flag is set right after showing it, so
            // later inits skip it.
            if (DataClassHandler<GameData>.data.GetIsOnlockGuide() <= 0)
            {
                TSingleton<GuideShowControl>.S.ShowGuideByButton(m_GuideBtn.rectTransform(), -1);
                DataClassHandler<GameData>.data.SetIsOnLockGuide();
            }

            // The box button is shown only while boxes are pending, and its text shows how many
            // there are.
            m_BoxBtn.gameObject.SetActive(DataClassHandler<GameData>.data.BoxCountList.Count > 0);
            m_BoxCountText.text = DataClassHandler<GameData>.data.BoxCountList.Count.ToString();
            InitDiamondTweener();

            // The settings button opens its panel with OpenPanel, while most other buttons here
            // use OpenTopPanel.
            m_SettingBtn.onClick.AddListener(() =>
            {
                UIMgr.S.OpenPanel(UIID.SettingPanel);
            });
        }

        private void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnCoinsAdd, UpdateGoldText);
            TSingleton<EventSystem>.S.UnRegister(EventID.AddWatchADCount, OnRedPoint);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnAddDiamon, UpdateDiamondText);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnAddBoxCountList, UpdateBoxCountUI);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
        }

        #region 表格数据刷新
        public void SetAddGold(string value)
        {
            // Adds the "X " prefix to the table text, so a value of "2" reads "X 2".
            m_GoldAddText.text = ("X " + value);
        }
        #endregion

        /// <summary>
        /// 显示长按提示
        /// </summary>
        public void ShowTapPowerTips()
        {
            // The active check keeps a second call from stacking another endless pulse on the same
            // transform. The pulse moves back and forth between the current scale and 90% of it
            // until HideTapPowerTips kills it.
            if (TapPowerTips.gameObject.activeInHierarchy)
            {
                return;
            }
            TapPowerTips.gameObject.SetActive(true);
            TapPowerTipsTweenAnim = TapPowerTips.transform.DOScale(TapPowerTips.transform.localScale * 0.9f, 0.5f).SetEase(Ease.InOutBack).SetLoops(-1, LoopType.Yoyo);
        }

        public void HideTapPowerTips()
        {
            // The null check covers a hide call made before any show.
            if (TapPowerTipsTweenAnim != null)
            {
                TapPowerTipsTweenAnim.Kill();
            }
            TapPowerTips.gameObject.SetActive(false);
        }

        /// <summary>
        /// 开启轮盘按钮功能
        /// </summary>
        public void OpenWheelPanel()
        {
            // Shows the wheel button and starts its tip pulse in the same step.
            m_BtnWheel.gameObject.SetActive(true);
            ShowWheelTips();
        }
        /// <summary>
        /// 显示轮盘长按提示
        /// </summary>
        public void ShowWheelTips()
        {
            if(WheelTips.gameObject.activeInHierarchy)
            {
                return;
            }
            WheelTips.gameObject.SetActive(true);
            // Unlike the other tips, this pulse ends on its own. It runs 80 half-second loops,
            // about 40 seconds, then the tip hides itself and its tweens are killed.
            WheelTipsTweenAnim = WheelTips.transform.DOScale(WheelTips.transform.localScale * 0.9f, 0.5f).SetEase(Ease.InOutBack).SetLoops(80, LoopType.Yoyo).OnComplete(()=> { WheelTips.gameObject.SetActive(false);WheelTips.transform.DOKill(); });
        }
        /// <summary>
        /// 隐藏轮盘长按提示
        /// </summary>
        public void HideWheelTips()
        {
            // Kills the tip's tween and hides the tip at once, even if the 80 loops have not
            // finished.
            if (WheelTipsTweenAnim != null)
            {
                WheelTipsTweenAnim.Kill();
            }
            WheelTips.gameObject.SetActive(false);
        }
        /// <summary>
        /// 显示技能003长按提示
        /// </summary>
       public void ShowSkill003Tips()
        {
            // Same guard as the other tips, so repeated calls do not add more endless pulses.
            if(Skill003Tips.gameObject.activeInHierarchy)
            {
                return;
            }
            Skill003Tips.gameObject.SetActive(true);
            Skill003TweenAnim = Skill003Tips.transform.DOScale(Skill003Tips.transform.localScale * 0.9f, 0.5f).SetEase(Ease.InOutBack).SetLoops(-1, LoopType.Yoyo);
        }
        /// <summary>
        /// 隐藏技能003长按提示
        /// </summary>
        public void HideSkill003Tips()
        {
            if (Skill003TweenAnim != null)
            {
                Skill003TweenAnim.Kill();
            }
            Skill003Tips.gameObject.SetActive(false);
        }

        /// <summary>
        /// Ignored on boss levels. The first use is free: it adds 180 seconds, saves the time,
        /// starts the effect, spends the free use and swaps the button for the video marker. Later
        /// uses need a ready Reward0 ad and add the same time only after a successful reward. For
        /// example, 1700 seconds left plus 180 gives 1880, which is clamped to 1800.
        /// </summary>
        private void OnSkill003ADClick()
        {
            if (TMonoSingleton<GameCtrl>.S.IsBossLevel)
            {
                return;
            }
            if (DataClassHandler<GameData>.data.GetSkill003TapTimes()==0)
            {
                HideSkill003Tips();
                Skill002TimesShow.gameObject.SetActive(true);
                CurSkill003DurTime = CurSkill003DurTime + AddEveryDurTime;
                CurSkill003DurTime = Math.Min(CurSkill003DurTime, MaxSkill003DurTime);
                // The value is saved on the next line, so the once-per-second save window restarts
                // from now.
                LastSaveTime = Time.time;
                DataClassHandler<GameData>.data.SaveSkill003DurTime((int)CurSkill003DurTime);
                TMonoSingleton<GameCtrl>.S.Skill003(CurSkill003DurTime);
                DataClassHandler<GameData>.data.AddSkill003TapTimes();
                m_BtnSkill003.gameObject.SetActive(false);
                VedioSkill003Image.gameObject.SetActive(true);

            }
            else
            {
                if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
                {
                    TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("UI_Tip2"));
                    return;
                }
                AdDisplayer.Builder()
            .SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, isClick, rewardID) =>
            {
                if (isShowSuccess && isRewardSuccess)
                {
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Skill", "003");
                    DataClassHandler<GameData>.data.AddTotalWatchADCount();
                    Skill002TimesShow.gameObject.SetActive(true);
                    CurSkill003DurTime = CurSkill003DurTime + AddEveryDurTime;
                    CurSkill003DurTime = Math.Min(CurSkill003DurTime, MaxSkill003DurTime);
                    LastSaveTime = Time.time;
                    DataClassHandler<GameData>.data.SaveSkill003DurTime((int)CurSkill003DurTime);
                    TMonoSingleton<GameCtrl>.S.Skill003(CurSkill003DurTime);
                    // The ad path updates the bar at once. The free path leaves that to the next
                    // Update.
                    Skill003Dur.fillAmount = CurSkill003DurTime / MaxSkill003DurTime;

                }
            })
            .SetRewardID("Reward0")
            .SetPlacementID("SkillReward")
            .Show("SkillReward:" + TDSkillTable.GetData(2).skillName);
            }
           
            
        }

        private void OnOpenSkill003Panel()
        {
            // Boss levels block the panel, just as they block the skill buttons.
            if (TMonoSingleton<GameCtrl>.S.IsBossLevel)
            {
                return;
            }
            // Setting this flag pauses the periodic save in Skill003DurTimeCheckUI while the panel
            // is open.
            Skill003UIPanel = true;
            UIMgr.S.OpenTopPanel(UIID.Skill003Panel);
        }

        public void CheckSkill003DurTime()                          //01-12技能显示，
        {
            // Reloads from GameData, so any saved change made while the panel had paused the save
            // is picked up. Zero or less shows widget A and clears the timer text; otherwise
            // widget B is shown.
            CurSkill003DurTime = DataClassHandler<GameData>.data.GetSkill003DurTime();
            if (CurSkill003DurTime <= 0)
            {
                Skill003A.gameObject.SetActive(true);
                Skill003B.gameObject.SetActive(false);
                Skill002TimesShow.text =null;
                Skill002TimesShow.gameObject.SetActive(false);

            }
            else
            {
                Skill003A.gameObject.SetActive(false);
                Skill003B.gameObject.SetActive(true);
            }
            LastSaveTime = Time.time;
            // Passes the loaded time to GameCtrl with true as the second argument. Then it clears
            // Skill003UIPanel so the periodic save can run again.
            TMonoSingleton<GameCtrl>.S.Skill003(CurSkill003DurTime, true);
            Skill003UIPanel = false;

        }

        private void OnSkill001ADClick()
        {
            // All clicks are ignored on boss levels. The first use is free and spends the stored
            // free use; after that, each use needs a ready ad.
            if (TMonoSingleton<GameCtrl>.S.IsBossLevel)
            {
                return;
            }
            //本地预存次数
            if (DataClassHandler<GameData>.data.GetSkill001TapTimes() == 0)
            {
                TMonoSingleton<GameCtrl>.S.Skill001();
                DataClassHandler<GameData>.data.AddSkill001TapTimes();
                m_BtnSkill001.gameObject.SetActive(false);
            }
            else
            {
                // While GameCtrl.Skill1 equals 1, paid clicks do nothing and no ad is shown.
                if (TMonoSingleton<GameCtrl>.S.Skill1 == 1)
                {
                    return;
                }
                if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
                {
                    TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("UI_Tip2"));
                    return;
                }
                AdDisplayer.Builder()
                .SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, isClick, rewardID) =>
                {
                    if (isShowSuccess && isRewardSuccess)
                    {
                        // The button hides only after a successful reward, so a failed or skipped
                        // ad leaves it available.
                        m_BtnSkill001.gameObject.SetActive(false);
                        DataClassHandler<GameData>.data.AddTotalWatchADCount();
                        TMonoSingleton<GameCtrl>.S.Skill001();
                    }
                })
                .SetRewardID("Reward0")
                .SetPlacementID("SkillReward")
                .Show("SkillReward:"+TDSkillTable.GetData(0).skillName);
            }
        }

      

        private void OnSkill002ADClick()
        {
            // Same flow as skill 001, but it checks Skill2 and labels the ad with table row 1.
            if (TMonoSingleton<GameCtrl>.S.IsBossLevel)
            {
                return;
            }
            //储存广告预存数量，否则直接发放技能，例如SkillFix001
            if (DataClassHandler<GameData>.data.GetSkill002TapTimes() == 0)
            {
                TMonoSingleton<GameCtrl>.S.Skill002();
                DataClassHandler<GameData>.data.AddSkill002TapTimes();
                m_BtnSkill002.gameObject.SetActive(false);
            }
            else
            {
                if (TMonoSingleton<GameCtrl>.S.Skill2 == 1)
                {
                    return;
                }
                if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
                {
                    TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("UI_Tip2"));
                    return;
                }
                AdDisplayer.Builder()
                .SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, isClick, rewardID) =>
                {
                    if (isShowSuccess && isRewardSuccess)
                    {
                        DataClassHandler<GameData>.data.AddTotalWatchADCount();
                        m_BtnSkill002.gameObject.SetActive(false);
                        TMonoSingleton<GameCtrl>.S.Skill002();
                    }
                })
                .SetRewardID("Reward0")
                .SetPlacementID("SkillReward")
                .Show("SkillReward:" + TDSkillTable.GetData(1).skillName);
            }
        }

       
        private void Skill003DurTimeCheckUI()
        {
            // Saves at most once per second, and only while time remains and the skill 003 panel
            // is closed.
            if (Time.time - LastSaveTime > 1 && CurSkill003DurTime > 0&& Skill003UIPanel!=true)
            {
                DataClassHandler<GameData>.data.SaveSkill003DurTime((int)CurSkill003DurTime);
                LastSaveTime = Time.time;
            }
            if (CurSkill003DurTime > 0)
            {
                
                // Keeps widget B shown and A hidden every frame while time remains, in case
                // something else toggled them.
                if (!Skill003B.gameObject.activeInHierarchy)
                {
                    Skill003B.gameObject.SetActive(true);
                }

                if (Skill003A.gameObject.activeInHierarchy)
                {
                    Skill003A.gameObject.SetActive(false);
                }
                // The fill uses the value before this frame's subtraction. For example, 900
                // seconds left gives 0.5.
                Skill003Dur.fillAmount = CurSkill003DurTime / MaxSkill003DurTime;
                CurSkill003DurTime = CurSkill003DurTime - Time.deltaTime;

                // On running out, the value is clamped to 0, the skill button and widget A come
                // back, and the timer text is cleared and hidden.
                if (CurSkill003DurTime <= 0)
                {
                    CurSkill003DurTime = 0;
                    m_BtnSkill003.gameObject.SetActive(true);
                    Skill003B.gameObject.SetActive(false);
                    Skill003A.gameObject.SetActive(true);
                    Skill002TimesShow.text = null;
                    Skill002TimesShow.gameObject.SetActive(false);
                }
                else
                {
                    if (!Skill002TimesShow.gameObject.activeInHierarchy)
                    {
                        Skill002TimesShow.gameObject.SetActive(true);
                    }
                    // Formats as mm:ss. For example, 125.4 seconds gives 2 minutes and 5 whole
                    // seconds. Each part below 10 gets a leading zero, so the text reads "02:05".
                    double doubleMin = Math.Floor(CurSkill003DurTime / 60);
                    int IntSec = (int)(CurSkill003DurTime - 60 * doubleMin);
                    string FixMin = null;
                    if (doubleMin < 10)
                    {
                        FixMin = "0";
                    }
                    string FixSec = null;
                    if (IntSec < 10)
                    {
                        FixSec = "0";
                    }
                    Skill002TimesShow.text = FixMin+Convert.ToString(doubleMin) + ":" + FixSec+ Convert.ToString(IntSec);
                    
                }
               
            }

        }

        /// <summary>
        /// 技能飞出更新
        /// </summary>
        private void FlySkillCheckUI()
        {
            // No flying offers on boss levels.
            if (TMonoSingleton<GameCtrl>.S.IsBossLevel)
            {
                return;
            }

            // An offer needs 25 seconds since the last offer ended, no offer running, mission
            // number 3 or more, and GameCtrl reporting over eight percent progress. LastTime
            // starts at zero, so the first offer can come once Time.time reaches 25.
            if (Time.time - LastTime >= 25 && !IsFlySkill && DataClassHandler<GameData>.data.GetCurMissionNum() >= 3 && TMonoSingleton<GameCtrl>.S.IsOverEightPerCent())      //08-20技能弹出，如果在关卡中，现在是3关开始弹出两个技能，且游戏进程大于8%           
            {
                // 准备飞出技能广告
                if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
                {                                                 // 广告没有准备
                    // Without a ready ad nothing changes, so the check runs again next frame.
                    return;
                }

                // Marked as flying before anything else, so later frames skip this block.
                IsFlySkill = true;
                Animator Target = null;
                
                // Random.Range(0, 100) gives 0 to 99. Values 0 to 50, which is 51 of the 100, pick
                // skill 002, and the rest pick skill 001. The chosen button's child 0 shows if its
                // free use is spent.
                int TapRandom = Random.Range(0, 100);
                if (TapRandom <= 50)
                {
                    Target = m_BtnSkill002.GetComponent<Animator>();
                    if (DataClassHandler<GameData>.data.GetSkill002TapTimes() != 0)
                    {
                        m_BtnSkill002.transform.GetChild(0).gameObject.SetActive(true);
                    } 
                }
                else
                {
                    Target = m_BtnSkill001.GetComponent<Animator>();
                    if (DataClassHandler<GameData>.data.GetSkill001TapTimes()!=0)
                    {
                        m_BtnSkill001.transform.GetChild(0).gameObject.SetActive(true);
                    }
                }

                // If GameCtrl.Skill2 equals 1, the offer switches to skill 001. Otherwise, if
                // Skill1 equals 1, the offer is dropped: the chosen animator is disabled, the 25
                // second wait restarts and IsFlySkill is cleared.
                if (TMonoSingleton<GameCtrl>.S.Skill2 == 1)
                {
                    Target = m_BtnSkill001.GetComponent<Animator>();
                }
                else if (TMonoSingleton<GameCtrl>.S.Skill1 == 1)
                {
                    Target.enabled = false;
                    Target = null;

                    LastTime = Time.time;
                    IsFlySkill = false;

                    return;
                }

                // The animator stays enabled only for the offer. The completion callback below
                // disables it again.
                Target.gameObject.SetActive(true);
                Target.enabled = true;

                // 实现了飞出和停顿几秒后回嗖的过程
               FlyAD = new ProcessFunction(0, 0, 1,15 , (float progress) =>
               {
                   if (Target.enabled)
                   {
                       Target.Play("FlySkill001", 0, progress);
                   }
                },
                () =>
                {
                    Target.enabled = false;
                    LastTime = Time.time;
                    IsFlySkill = false;
                });
            }
        }
        /// <summary>
        /// 地皮升级按钮更新
        /// </summary>
        private void GroundCheckUI()
        {
            // Runs at most once per second. At the last ground level the map button is hidden and
            // nothing else is checked.
            if (Time.time - CoinCheck > 1)
            {
                if (DataClassHandler<GameData>.data.GetGroundLv()==TDGroundTable.count)
                {
                    if (MapBtn.gameObject.activeInHierarchy)
                    {
                        MapBtn.gameObject.SetActive(false);
                    }
                    CoinCheck = Time.time;
                    return;
                }

                // Looks up the unlock cost of the next level's row. The cost string is parsed as a
                // BigInteger and raised by 10%, multiplying by 11 before dividing by 10 so whole
                // numbers keep their precision. For example, 1000 becomes 1100 and 1005 becomes
                // 1105.
                string CheckUnlock = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()+1).unlockCost;
                BigInteger CheckUnlockBigint = new BigInteger(CheckUnlock)*new BigInteger(11)/new BigInteger(10);
                if (PlayerInfoMgr.playerCoins>CheckUnlockBigint)
                {
                    // Returning here while the pulse is already shown also skips the colour update
                    // and the CoinCheck reset, so the check runs again on the next frame.
                    if (MapBtn.gameObject.transform.GetChild(2).gameObject.activeInHierarchy)
                    {
                        return;
                    }

                    // Child 2 of the map button pulses while coins exceed the threshold, and is
                    // shown only after the tween starts.
                    MapBtnTween = MapBtn.transform.GetChild(2).transform.DOScale(MapBtn.gameObject.transform.GetChild(2).transform.localScale * 0.9f, 0.5f)
                                      .SetEase(Ease.InOutBack).SetLoops(-1, LoopType.Yoyo);
                    MapBtn.gameObject.transform.GetChild(2).gameObject.SetActive(true);
                 
                }
                // Below the threshold the pulse stops and both icons turn gray. Coins exactly
                // equal to the threshold match neither pulse branch and fall to the else, which
                // turns the icons white.
                if(PlayerInfoMgr.playerCoins < CheckUnlockBigint)
                {
                    if (MapBtnTween!=null)
                    {
                        MapBtnTween.Kill();
                    }
                    if (MapBtn.gameObject.transform.GetChild(2).gameObject.activeInHierarchy)
                    {
                        MapBtn.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                    }               
                    MapBtn.transform.GetChild(0).GetComponent<Image>().color = Color.gray;

                    MapBtn.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = Color.gray;

                }
                else
                {
                    MapBtn.transform.GetChild(0).GetComponent<Image>().color = Color.white;

                    MapBtn.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = Color.white;
                }

                CoinCheck = Time.time;
            }
        }

        private void ShooterCountCheckUI()
        {
            // After 10 s since the last reset, empty ammo (LastCount == 0) opens the ShooterPanel
            // and pauses the shooter. CheckLastShowShooterPanelTime restarts the wait.
            if (Time.time - LastShowShooterPanelTime > 10)
            {
                // MainShooter is this panel's own field, while the pause flag below is set on
                // GameCtrl's MainShooter.
                if(MainShooter==null)
                {
                    return;
                }
                if (MainShooter.LastCount == 0)
                {
                    UIMgr.S.OpenTopPanel(UIID.ShooterPanel);
                    TMonoSingleton<GameCtrl>.S.MainShooter.IsUIStop = true;
                }
            }
        }
        private void UpdateBoxCountUI(int key, object[] param)
        {
            List<string> BoxCountList = DataClassHandler<GameData>.data.BoxCountList;
            if (BoxCountList.Count <= 0)
            {
                m_BoxBtn.gameObject.SetActive(false);
                // Stops any badge pulse once no boxes remain.
                m_BoxCountImg.transform.DOKill();
                return;
            }
            m_BoxBtn.gameObject.SetActive(true);
            // Every box event shakes the button for one second around its z axis.
            m_BoxBtn.transform.DOShakeRotation(1, new Vector3(0,0,10), 20, 90);
            m_BoxCountText.text = BoxCountList.Count.ToString();
            // The count badge pulses at 4 or more boxes, restarted from its own size on each
            // event. It is stopped only when the list becomes empty.
            if (BoxCountList.Count >= 4)
            {
                m_BoxCountImg.transform.DOKill();
                m_BoxCountImg.transform.localScale = Vector3.one;
                m_BoxCountImg.transform.DOScale(new Vector3(1.2f, 1.2f, 1), 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
        }
        #region 上方砖块显示 药剂数量、领取药剂、
        /// <summary>
        ///砖块显示
        /// </summary>
        /// <param name="Count"></param>
        public void ShowShooterCount(int Count)                 //07-18  修改了数值为ShooterCount的数值
        {
            // Counts from 1 to 49 leave the refill button as it was. Zero or below shows it, and
            // 50 or more, which is 20% of 250, hides it.
            m_ShooterText.text = Count.ToString() + "/" + MaxCount.ToString();
            ShooterDur.fillAmount = (float)Count / (float)MaxCount;
            if (Count <= 0)
            {
                m_BtnAddShooter.gameObject.SetActive(true);
            }
            else if (Count >= (MaxCount*0.2f))
            {
                m_BtnAddShooter.gameObject.SetActive(false);
            }

        }

        private void OnAddShooterCount()
        {
            // Like the other ad rewards, this shows a message and stops if the Reward0 ad is not
            // ready.
            if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("UI_Tip2"));
                return;
            }

            AdDisplayer.Builder()
            .SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, isClick, rewardID) =>
            {
                if (isShowSuccess && isRewardSuccess)
                {
                    DataClassHandler<GameData>.data.AddTotalWatchADCount();
                    // The ad refill sets LastCount and the bar to full. Unlike
                    // AddShooterCountFull, it does not call SetShooterCount or clear IsUIStop.
                    TMonoSingleton<GameCtrl>.S.MainShooter.LastCount = MaxCount;
                    ShooterDur.fillAmount = 1;
                    m_ShooterText.text = MaxCount.ToString() + "/" + MaxCount.ToString();
                    m_BtnAddShooter.gameObject.SetActive(false);
                }
            })
            .SetRewardID("Reward0")
            .SetPlacementID("SkillReward")
            .Show("AddShooterCount:"+MaxCount);
           
            
        }

        public void AddShooterCountFull()
        {
            // Refills the shooter, saves the count and clears the pause that ShooterCountCheckUI
            // set. The bar, label and refill button are updated to match.
            TMonoSingleton<GameCtrl>.S.MainShooter.LastCount = MaxCount;

            DataClassHandler<GameData>.data.SetShooterCount(MaxCount);
            ShooterDur.fillAmount = 1;
            TMonoSingleton<GameCtrl>.S.MainShooter.IsUIStop = false;
            m_ShooterText.text = MaxCount.ToString() + "/" + MaxCount.ToString();
            m_BtnAddShooter.gameObject.SetActive(false);
        }
        #endregion

        void OnRedPoint(int key,object[] param)
        {
            // Shows the red point and opens the top tips panel only while the total ad watch count
            // is at most 1 and the point is not already showing. OnAttributeTabClick hides it
            // again.
            if(DataClassHandler<GameData>.data.GetTotalWatchADCount()<=1&& !m_RedPoint.gameObject.activeSelf)
            {
                m_RedPoint.gameObject.SetActive(true);
                UIMgr.S.OpenTopPanel(UIID.TopTipsPanel);
            }
         }

        void OnSkinLvlRefresh(int key,params object[] param)
        {
            SetAddGold(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).dsc);
        }

        /// <summary>
        /// 主菜单功能切换
        /// </summary>
        public void OnAttributeTabClick()
        {
            // Scrolls to 0.2 over 0.25 seconds, which UpdateScrollUI maps to tab 1, and clears the
            // ad red point.
            m_ScrollRect.DoScrollHorizontal(0.2f, 0.25f);

            if(m_RedPoint.gameObject.activeSelf)
            {
                m_RedPoint.gameObject.SetActive(false);
            }
        }
        public void OnSkillTabClick()
        {
            // Position 0 maps to tab 0.
            m_ScrollRect.DoScrollHorizontal(0f, 0.25f);
        }
        public void OnMowerTabClick()
        {
            // Position 0.88 maps to tab 2.
            m_ScrollRect.DoScrollHorizontal(0.88f, 0.25f);
        }

        private void UpdateScrollUI(Vector2 position)
        {
            // Below 0.09 is tab 0, up to 0.77 is tab 1 and up to 1 is tab 2. Positions above 1
            // leave the tabs unchanged.
            if (m_ScrollRect.horizontalNormalizedPosition < 0.09f)
            {
                SetTabState(0);
            }
            else if (m_ScrollRect.horizontalNormalizedPosition <= 0.77f)
            {
                SetTabState(1);
            }
            else if(m_ScrollRect.horizontalNormalizedPosition <= 1)
            {
                SetTabState(2);
            }
        }

        void SetTabState(int v)
        {
            // Only the image at index v stays active. A value of v outside the array hides all of
            // them.
            for (int i = 0;i<m_TabListImg.Length;i++)
            {
                if(i == v)
                {
                    m_TabListImg[i].gameObject.SetActive(true);
                }
                else
                {
                    m_TabListImg[i].gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// 更新砖石信息
        /// </summary>
        /// <param name="key"></param>
        /// <param name="param"></param>
        private void UpdateDiamondText(int key, object[] param)
        {
            // Redraws the diamond count from GameData on each diamond event.
            m_DiamonText.text = DataClassHandler<GameData>.data.GetDiamondNum().ToString();
        }

        void UpdateGoldText(int key, object[] param)
        {
            // Each coin event redraws the label, pulses it, and checks the garden red point and
            // the garden guide again.
            m_GoldText.text = StringHelper.FormatBigMoney(PlayerInfoMgr.playerCoins);
            SetGoldSize(goldSize);
            CheckGardenRedPoint();
        }

        void SetGoldSize(float size)
        {
            // A pulse starts only from rest scale, so coin events that arrive during the 0.2
            // second pulse do not stack scales.
            if (m_GoldText.transform.localScale == Vector3.one)
            {
                m_GoldText.transform.DOScale(size, 0.1f).OnComplete(() =>
                {
                    m_GoldText.transform.DOScale(1, 0.1f);
                });
            }
        }

        private void DoShowBonus(int v)
        {
            // The timer calls this. The bonus shows only if the ad is ready, and is worth 100
            // times GameCtrl's base coin value. The next call is always scheduled 45 to 75 seconds
            // later, so a missing ad skips only one cycle.
            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                //金币发放
                m_BonusNum = TMonoSingleton<GameCtrl>.S.GetBaseCoin() * 100;
                //金币文本显示
                m_BonusGetLabel.text = StringHelper.FormatBigBonus(m_BonusNum);
                m_BonusButton.gameObject.SetActive(true);

                ShowBonusAnim();
            }
            int sec = RandomHelper.Range(45, 75);
            TMonoSingleton<Timer>.S.Post2Scale(DoShowBonus, sec, 1);
        }

        /// <summary>
        /// The button shakes for 20 seconds, then OnAnimComplete hides it, so an unclaimed offer
        /// lasts 20 seconds.
        /// </summary>
        private void ShowBonusAnim()
        {
            //摇动效果
            m_BonusButton.transform.DOShakeRotation(20, new Vector3(0,0,10), 20, 90).OnComplete(OnAnimComplete);
        }

        private void OnAnimComplete()
        {
            m_BonusButton.gameObject.SetActive(false);
        }

        public void CheckLastShowShooterPanelTime()                     //开启UI后调用那个
        {
            // Starts a new 10 second wait before the empty-ammo prompt can open again, and
            // unpauses GameCtrl's shooter.
            LastShowShooterPanelTime = Time.time;
            TMonoSingleton<GameCtrl>.S.MainShooter.IsUIStop = false;
        }

        private void ADGetBonus()
        {
            // Pays m_BonusNum only after a successful reward, then hides the button, logs the
            // event and counts the ad. A failed ad leaves the button up until its shake ends.
            AdDisplayer.Builder()
            .SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, isClick, rewardID) =>
            {
                if (isShowSuccess && isRewardSuccess)
                {
                    //发放100倍当前质量Tower金币
                    PlayerInfoMgr.AddCoins(m_BonusNum);
                    m_BonusButton.gameObject.SetActive(false);

                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("BonusWatch");
                    DataClassHandler<GameData>.data.AddTotalWatchADCount();
                }
                else
                {
                }
            })
            .SetRewardID("Reward0")
            .SetPlacementID("BonusReward")
            .Show("BonusReward");
        }

        private void Update()
        {
            // Each of the four checks does its own gating or one-second throttling, so most frames
            // do little work.
            Skill003DurTimeCheckUI();
            ShooterCountCheckUI();
            FlySkillCheckUI();
            GroundCheckUI();
        }
        /// <summary>
        /// 奖励按钮
        /// </summary>
        private void OnClickWheel()
        {
            // Hides the tip, counts the tap and plays the click sound before the wheel panel
            // opens.
            HideWheelTips();
            DataClassHandler<GameData>.data.AddWheelTapTimes();
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound, false, null, -1);
            UIMgr.S.OpenTopPanel(UIID.WheelPanel);
        }

        #region 弹出面板显示详见级别以及升级地皮
        /// <summary>
        /// 打开地皮面板
        /// </summary>
        private void OpenLevelMapPanel()
        {
            // At the last ground level there is no next row to buy.
            if (TMonoSingleton<GameCtrl>.S.IsBossLevel || DataClassHandler<GameData>.data.GetGroundLv() >= TDGroundTable.count)
            {
                return;
            }
            UIMgr.S.OpenTopPanel(UIID.GroundLevelUpPanel);
        }

        public void CloseGroundLevelUpBtn()
        {
            // Hides the map button straight away, without waiting for the one-second check in
            // GroundCheckUI.
            MapBtn.gameObject.SetActive(false);
        }
        Tweener m_DiamondTweener;
        Tweener m_DiamondGuideTweener;
        private void InitDiamondTweener()
        {
            // The pulse is built once, then paused. UpdateBossRoundUI and OnClickDiamondBtn play
            // and pause it without building it again.
            m_DiamondTweener = m_DiamondRwardBtn.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.4f)
                .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            m_DiamondTweener.Pause();
        }

        public void UpdateBossRoundUI(int key, object[] param)
        {
            // The row is hidden on boss levels and when the box data's current floor is 1.
            if(TMonoSingleton<GameCtrl>.S.IsBossLevel || DataClassHandler<GameData>.data.BoxData.GetCurFloor() == 1)
            {
                m_BossRoundObj.gameObject.SetActive(false);
                return;
            }
            m_BossRoundObj.gameObject.SetActive(true);

            int roundCount = DataClassHandler<GameData>.data.GetBossRoundCount();
            m_DiamondRewardText.text = "x4";
            // A round count above the number of markers makes the reward claimable and starts the
            // button pulse. The reward count goes up on each call made while the count is above
            // the marker total, and OnClickDiamondBtn reads that count.
            if (roundCount > m_RoundObjList.Count)
            {
                DataClassHandler<GameData>.data.AddDiamondRewardCount();
                m_DiamondRwardBtn.interactable = true;
                if (m_DiamondTweener != null)
                {
                    m_DiamondTweener.Play();
                }
            }
            else
            {
                m_DiamondRwardBtn.interactable = false;
                if(m_DiamondTweener != null)
                {
                    m_DiamondTweener.Pause();
                }
            }

            // With 4 markers and a round count of 3, markers 0 to 2 take the first colour and
            // marker 3 the second. The child pointer shows at index 2. A round count of 0 puts the
            // pointer at index 0.
            for (int i=0; i< m_RoundObjList.Count; i++)
            {
                if(i <= roundCount - 1)
                {
                    m_RoundObjList[i].transform.GetChild(0).GetComponent<Image>()
                        .color = new Color(232 / 255f, 86 / 255f, 35 / 255f, 1);
                }
                else
                {
                    m_RoundObjList[i].transform.GetChild(0).GetComponent<Image>()
                        .color = new Color(79 / 255f, 74 / 255f, 162 / 255f, 1);
                }

                m_RoundObjList[i].transform.GetChild(0).GetChild(0)
                    .gameObject.SetActive(Mathf.Max(0, roundCount - 1) == i);
                
            }
        }

        private void OnClickDiamondBtn()
        {
            // Resets the round count, stops both pulses, restores the scale and disables the
            // button before handing out the reward.
            DataClassHandler<GameData>.data.SetBossRoundCount(0);
            if (m_DiamondTweener != null)
            {
                m_DiamondTweener.Pause();
            }
            if (m_DiamondGuideTweener != null)
            {
                m_DiamondGuideTweener.Pause();
            }
            if (m_DiamondRwardGuide.gameObject.activeSelf)
            {
                m_DiamondRwardGuide.gameObject.SetActive(false);
            }
            m_DiamondRwardBtn.transform.localScale = Vector3.one;
            m_DiamondRwardBtn.interactable = false;
            // When DiamondRewardCount is a multiple of 3, such as 3 or 6, the double reward panel
            // opens and nothing else happens here. Otherwise, for example at 4, four diamonds fly
            // in and the ground is rebuilt with the boss-level change flag set.
            if (DataClassHandler<GameData>.data.DiamondRewardCount % 3 == 0)
            {
                UIMgr.S.OpenTopPanel(UIID.DoubleBossRoundPanel, null, 4, 4, m_DiamondRwardBtn.transform);
                return;
            }
            PlayDiamondEffect(4, m_DiamondRwardBtn.transform);

            TMonoSingleton<GameCtrl>.S.isChangeBossLevel = true;
            TMonoSingleton<GameCtrl>.S.UpGround2Creat(false);
            
        }

        public void PlayDiamondEffect(int count, Transform parent)
        {
            #region 从层数确定图标起始坐标
            // Each of the count icons comes from the pool. It starts at the parent's origin plus a
            // random offset of up to 100 units on x and y, and after a random delay of 0 to 0.4
            // seconds flies to the diamond label in 0.3 seconds.
            for (int i = 0; i < count; i++)
            {
                var cell = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("FloatDiamondImg");
                cell.transform.SetParent(parent, false);
                cell.transform.localPosition = Vector3.zero;
                cell.transform.localPosition += new Vector3(RandomHelper.Range(0, 100), RandomHelper.Range(0, 100), 0);
                // SetParent without the false flag keeps the world position, so the offset from
                // the source parent survives the move to the float parent.
                cell.transform.SetParent(m_FloatDiamondParent);
                cell.transform.localScale = Vector3.one;
                this.CallWithDelay(() => 
                {
                    cell.transform.DOMove(m_DiamonText.transform.position, 0.3f)
                    .SetEase(Ease.InCubic).OnComplete(() =>
                    {
                        // On arrival the icon goes back to the pool and adds one diamond, so a
                        // count of 4 adds 4 diamonds, one at a time.
                        TMonoSingleton<GameObjectPoolMgr>.S.Recycle(cell);
                        DataClassHandler<GameData>.data.AddDiamondNum(1);
                    });
                }, UnityEngine.Random.Range(0f, 0.4f));
            }
            #endregion
        }

        private void OnDiamondRewardGuide(int key, object[] param)
        {
            // The first call creates the guide pulse, and later calls resume the paused one.
            // OnClickDiamondBtn pauses it and hides the guide.
            m_DiamondRwardGuide.gameObject.SetActive(true);
            if (m_DiamondGuideTweener != null)
            {
                m_DiamondGuideTweener.Play();
                return;
            }
            m_DiamondGuideTweener = m_DiamondRwardGuide.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f)
                .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }

        private void OnAchievementRedPoint(int key, object[] param)
        {
            // The achievement button click hides the point again before opening its panel.
            if(m_AchievementRedPoint.gameObject.activeSelf)
            {
                return;
            }
            m_AchievementRedPoint.gameObject.SetActive(true);
        }

        #endregion

        #region 花园系统
        private void OnClickGardenBtn()
        {
            // Closes this panel before opening the garden panel and switching GameCtrl into the
            // garden system.
            CloseSelfPanel();
            UIMgr.S.OpenPanel(UIID.GardenPanel);
            TMonoSingleton<GameCtrl>.S.EnterGardenSystem();
        }

        private void CheckGardenRedPoint()
        {
            // The red point shows when coins cover the cost of the next garden level. The row
            // index is clamped to the last table row, so at the top level the cost of that last
            // row is used.
            CheckGardenGuide();
            //t1:今日金币已经足够升级花园了
            m_GardenRedPointImg.gameObject.SetActive(
                PlayerInfoMgr.playerCoins >= new BigInteger(TDGardenTable.GetData(Mathf.Min(DataClassHandler<GameData>.data.gardenData.GardenLevel + 1, TDGardenTable.count - 1)).cost));
        }

        private void CheckGardenGuide()
        {
            // A one-time guide. It is skipped once GardenGuide is set, or while coins are below
            // the cost in row 1.
            if(DataClassHandler<GameData>.data.GardenGuide == true)
            {
                return;
            }
            if(PlayerInfoMgr.playerCoins < new BigInteger(TDGardenTable.GetData(1).cost))
            {
                return;
            }
            // Closes any open panel from the list, then shows the guide and sets the flag so it
            // never shows again.
            CheckOtherPanel();
            TSingleton<GuideShowControl>.S.ShowGuideByButton(m_GardenBtn.rectTransform(), 9999);

            DataClassHandler<GameData>.data.SetGardenGuide();
        }

        private void CheckOtherPanel()
        {
            // The list is built on the first call and reused after that.
            if(OtherPanelList == null)
            {
                OtherPanelList = new List<UIID>()
                {
                    UIID.WheelPanel,
                    UIID.MyAchievementPanel, 
                    UIID.GroundLevelUpPanel,  
                    UIID.ShooterPanel, 
                    UIID.UnlockBoxPanel, 
                    UIID.Skill003Panel,
                    UIID.DoubleBossRoundPanel,
                    UIID.OfflinePanel,
                };
            }
            for(int i =0; i<OtherPanelList.Count; i++)
            {
                // Only panels that FindPanel reports as open are closed.
                if(UIMgr.S.FindPanel(OtherPanelList[i]) != null)
                {
                    UIMgr.S.ClosePanelAsUIID(OtherPanelList[i]);
                }
            }
        }
        #endregion
    }
}
