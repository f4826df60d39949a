/*
 * Shows the garden upgrade screen and spends coins to raise the saved garden level. OnUIInit
 * allocates a resource loader, wires the back and level-up buttons, and reads the saved level into
 * gardenLv. UpdateUI fills every text, the icon and the button state from TDGardenTable rows
 * gardenLv (current) and gardenLv + 1 (next). OnLevelUp charges the next row's cost, raises the
 * saved level, re-reads and re-clamps gardenLv, refreshes, and tells GameCtrl to refresh its
 * garden system. Back closes the panel, reopens the gaming panel and exits the garden system.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;
namespace SydaTia.Game
{
    public class GardenPanel : AbstractPanel
    {

        [SerializeField]
        private Button m_BackBtn;
        [SerializeField]
        private Button m_LevelUpBtn;
        [SerializeField]
        private Text m_LevelText;
        [SerializeField]
        private Text m_IncomeText;
        [SerializeField]
        private Image m_IocnImg;
        [SerializeField]
        private Text m_WorldText;
        [SerializeField]
        private Text m_CostText;
        [SerializeField]
        private Text m_NextIcomeText;
        [SerializeField]
        private Text m_HomeText;
        /// <summary>
        /// Level index the panel displays, kept at most count - 2 so that row gardenLv + 1 always
        /// exists; at the top saved level the panel keeps showing the last step, e.g. with 10 rows
        /// a saved level of 9 displays as 8 with next row 9.
        /// </summary>
        int gardenLv;
        ResLoader m_ResLoader;


        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_ResLoader = ResLoader.Allocate("GardenPanel");
            m_BackBtn.onClick.AddListener(OnClickBack);
            m_LevelUpBtn.onClick.AddListener(OnLevelUp);
            gardenLv = DataClassHandler<GameData>.data.gardenData.GardenLevel;
            // Same clamp as after an upgrade, so the gardenLv + 1 lookups in OnOpen and UpdateUI
            // stay inside the table.
            if (gardenLv >= TDGardenTable.count - 1)
                gardenLv = TDGardenTable.count - 2;
        }
        protected override void OnOpen()
        {
            base.OnOpen();
            m_HomeText.text = TDLanguageTable.Get("UI_GardenHome");
            // Relies on gardenLv having been set in OnUIInit; the level-up button state is set
            // again on the next line with the same test.
            UpdateUI();
            m_LevelUpBtn.interactable = PlayerInfoMgr.playerCoins >= new BigInteger(TDGardenTable.GetData(gardenLv + 1).cost);
        }

        /// <summary>
        /// 升级
        /// </summary>
        private void OnLevelUp()
        {
            // There is no balance check here. The button is only interactable when coins cover
            // this cost, as set in UpdateUI and OnOpen. At the last level nothing is charged.
            if (DataClassHandler<GameData>.data.gardenData.GardenLevel >= TDGardenTable.count - 1)
                return;
            // The charge is passed to AddCoins as a negative amount and uses the next row of the
            // clamped index.
            PlayerInfoMgr.AddCoins(-new BigInteger(TDGardenTable.GetData(gardenLv + 1).cost));
            DataClassHandler<GameData>.data.gardenData.AddGardenLevel();
            // The saved level changed in AddGardenLevel, so the local copy is re-read and clamped
            // again before the refresh reads the table.
            gardenLv = DataClassHandler<GameData>.data.gardenData.GardenLevel;
            if (gardenLv >= TDGardenTable.count - 1)
                gardenLv = TDGardenTable.count - 2;
            UpdateUI();
            // Runs after the saved level is raised, so GameCtrl sees the new value.
            TMonoSingleton<GameCtrl>.S.UpdateGardenSystem();
            // The event carries the clamped, 0-based display index, not the 1-based level text.
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("HomeUpgrade", gardenLv.ToString());
        }

        private void UpdateUI()
        {
            // Re-evaluated on every refresh, so after a purchase the button reflects the reduced
            // balance against the new next cost.
            m_LevelUpBtn.interactable = PlayerInfoMgr.playerCoins >= new BigInteger(TDGardenTable.GetData(gardenLv + 1).cost);
            // Sprite names are 1-based: index 0 loads "gardenIcon_1". SetNativeSize then resizes
            // the image to that sprite.
            m_IocnImg.sprite = GameExtensions.FindSprite(m_ResLoader, "GardenIconSpritesData", string.Format("gardenIcon_{0}", gardenLv + 1));
            m_IocnImg.SetNativeSize();
            // Shown 1-based: index 0 reads as level 1.
            m_LevelText.text = TDLanguageTable.Get("UI_LV") + ": " + (gardenLv + 1);
            // Current income comes from row gardenLv's value as a formatted BigInteger; the next
            // income below shows row gardenLv + 1's dsc_Revenue text as stored.
            m_IncomeText.text = TDLanguageTable.Get("UI_GardenTotalIncome") + ": x" + StringHelper.FormatBigMoney(new BigInteger(TDGardenTable.GetData(gardenLv).value));
            m_WorldText.text = TDLanguageTable.Get(string.Format("UI_GardenWords_{0}", gardenLv + 1));
            m_CostText.text = StringHelper.FormatBigMoney(new BigInteger(TDGardenTable.GetData(gardenLv + 1).cost));
            m_NextIcomeText.text = TDLanguageTable.Get("UI_GardenIncome") + ": x" + TDGardenTable.GetData(gardenLv + 1).dsc_Revenue;
        }

        private void OnClickBack()
        {
            CloseSelfPanel();
            TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.GamingPanel);
            // Order: this panel closes, the gaming panel opens, then GameCtrl leaves the garden
            // system.
            TMonoSingleton<GameCtrl>.S.ExitGardenSystem();
        }

    }
}
