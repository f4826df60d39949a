/*
 * Renders one row of the achievement list and lets the player claim that achievement's current
 * level. SetData stores the row index and the diamond fly target, then UpdateUI reads the table
 * entry and the saved level data for that index and fills the title, progress bar, reward and
 * button. Once the saved level reaches the table's top level, the row shows a maxed-out state with
 * the button disabled. Otherwise the button is enabled only when progress meets the current
 * level's requirement. A click plays the diamond effect, raises the level, refreshes the row and
 * then updates the warning flag.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class AchievementListCell : IUListItemView
    {
        [SerializeField]
        private Image m_ItemBg;
        [SerializeField]
        private Button m_ClickBtn;

        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Image m_SliderFill;
        [SerializeField]
        private Text m_SliderText;
        [SerializeField]
        private Text m_DiamondText;
        [SerializeField]
        private Image m_CanImg;

        private Transform m_DiamondTarget;

        private int m_id;

        TDMyAchievement tdAch;

        MyAchievementLvData myAchLvData;

        /// <summary>
        /// The listener is added on enable and removed on disable, so a re-enabled cell holds one
        /// subscription rather than two.
        /// </summary>
        private void OnEnable()
        {
            m_ClickBtn.onClick.AddListener(OnAddLevel);
        }

        private void OnDisable()
        {
            m_ClickBtn.onClick.RemoveListener(OnAddLevel);
        }

        public void SetData(int index,Transform target)
        {
            m_id = index;
            m_DiamondTarget = target;
            UpdateUI();
        }

        private void UpdateUI()
        {
            tdAch = TDMyAchievementTable.GetData(m_id);
            myAchLvData = DataClassHandler<GameData>.data.myAchievementData.GetAchLvData(m_id);

            // The else branch indexes RequirementList and RewardList by lv, and it is reached only
            // while lv is below topLevel.
            if (myAchLvData.lv >= tdAch.topLevel)
            {
                m_ItemBg.sprite = GameExtensions.FindSprite(TMonoSingleton<GameplayMgr>.S.MainLoader, "AchievementPanelSpritesData", "chengjiu_1");
                m_CanImg.gameObject.SetActive(false);
                m_DiamondText.text = "Max";
                m_DiamondText.fontSize = 30;
                m_ClickBtn.interactable = false;

                m_TitleText.text = string.Format(TDLanguageTable.Get("Achivement_" + (m_id + 1)), "Max");

                m_SliderText.text = "Max/Max";
                m_SliderFill.fillAmount = 1;
            }
            else
            {
                m_ClickBtn.interactable = myAchLvData.value >= tdAch.RequirementList[myAchLvData.lv];
                m_CanImg.gameObject.SetActive(myAchLvData.value >= tdAch.RequirementList[myAchLvData.lv]);

                m_ItemBg.sprite = myAchLvData.value >= tdAch.RequirementList[myAchLvData.lv] ? GameExtensions.FindSprite(TMonoSingleton<GameplayMgr>.S.MainLoader, "AchievementPanelSpritesData", "chengjiu_2") : GameExtensions.FindSprite(TMonoSingleton<GameplayMgr>.S.MainLoader, "AchievementPanelSpritesData", "chengjiu_1");

                m_TitleText.text = string.Format(TDLanguageTable.Get("Achivement_" + (m_id + 1)), tdAch.RequirementList[myAchLvData.lv]);

                m_SliderText.text = myAchLvData.value + "/" + tdAch.RequirementList[myAchLvData.lv];
                // Example: a value of 30 against a requirement of 120 gives a fill of 0.25.
                m_SliderFill.fillAmount = (float)myAchLvData.value / (float)tdAch.RequirementList[myAchLvData.lv];
                m_DiamondText.text = tdAch.RewardList[myAchLvData.lv].ToString();
            }
        }


        private void OnAddLevel()
        {
            // The reward is read before AddLv, so the effect shows the amount of the level being
            // claimed rather than the next one.
            GameExtensions.PlayDiaAndCoinEffect(1, transform, m_DiamondTarget.position,tdAch.RewardList[myAchLvData.lv]);
            // UpdateUI runs after AddLv so the row picks up the new level's requirement and
            // reward, or the max state.
            DataClassHandler<GameData>.data.myAchievementData.AddLv(m_id);
            UpdateUI();

            DataClassHandler<GameData>.data.myAchievementData.SetIsShowWarn(m_id);
        }
    }
}
