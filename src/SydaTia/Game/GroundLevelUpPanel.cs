/*
 * Shows the current and next ground with their images and multiplier texts, plus the unlock price
 * of the next ground, and pays it to advance the saved ground level. Opening sets the main
 * shooter's IsUIStop and opens a mask panel; Back and a successful UnlockNextGround both close the
 * mask and clear IsUIStop again. NeedCost is computed in OnOpen and read by UnlockNextGround, so
 * the price checked on purchase is the one captured when the panel opened.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
namespace SydaTia.Game
{
    public class GroundLevelUpPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_CloseBtn;
        [SerializeField]
        private Button m_CostBtn;
        [SerializeField]
        private Text m_TitleTest;
        [SerializeField]
        private Image m_MaskImg;//判断是否解锁
        [SerializeField]
        private Text m_Text;//解锁的价格

        int CurGroundLv;//区域等级
        /// <summary>
        /// Price of the next ground, set in OnOpen from the next row's unlockCost.
        /// </summary>
        BigInteger NeedCost;//解锁的价格
        [SerializeField]
        private Image m_NextFloorUI;
        [SerializeField]
        private Image m_CurFloorUI;
        [SerializeField]
        private Text m_NextValueText;
        [SerializeField]
        private Text m_CurValueText;
        /// <summary>
        /// Sprite names taken from the uI field of the next and current ground rows.
        /// </summary>
        private string NextString;
        private string CurString;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_CloseBtn.onClick.AddListener(Back);
            m_CostBtn.onClick.AddListener(UnlockNextGround);
        }



        void Back()
        {
            CloseSelfPanel();
            this.CloseDependPanel(EngineUI.MaskPanel);
            // Undoes what OnOpen set: the mask panel and the shooter pause.
            TMonoSingleton<GameCtrl>.S.MainShooter.IsUIStop = false;
        }


        void UnlockNextGround()
        {

            // Compared with the price captured at open; when coins fall short nothing happens and
            // the panel stays open.
            if (PlayerInfoMgr.playerCoins < NeedCost)
            {
                return;
            }
            DataClassHandler<GameData>.data.myAchievementData.AddValue(3);
            //切换场景花销
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("LandUpgrade", DataClassHandler<GameData>.data.GetGroundLv().ToString());
            // The panel closes before coins are taken and the level rises; IsUIStop is cleared
            // only at the end of this method.
            OnClosePanel();
            PlayerInfoMgr.AddCoins(-NeedCost);
            DataClassHandler<GameData>.data.AddGroundLv();

            // The floor switch reads the level after the increment.
            TMonoSingleton<GameCtrl>.S.ChangeFloor(DataClassHandler<GameData>.data.GetGroundLv());
            TMonoSingleton<GameCtrl>.S.MainShooter.IsUIStop = false;
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            // Pauses the main shooter while this panel is up.
            TMonoSingleton<GameCtrl>.S.MainShooter.IsUIStop = true;
            m_TitleTest.text = TDLanguageTable.Get("Land_Des");
            this.OpenDependPanel(EngineUI.MaskPanel);
            // Both this lookup and the cost below read row level + 1, so they need the next ground
            // row to exist.
            NextString = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv() + 1).uI;
            CurString = TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).uI;
            m_NextFloorUI.sprite = FindSprite(NextString);
            m_CurFloorUI.sprite = FindSprite(CurString);
            m_CurValueText.text = "X" + TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv()).dsc;
            m_NextValueText.text = "X" + TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv() + 1).dsc;
            CurGroundLv = DataClassHandler<GameData>.data.GetGroundLv();
            // The price, its text and the mask are set only inside this branch.
            if (CurGroundLv <= TDGroundTable.count - 1)
            {
                NeedCost = new BigInteger(TDGroundTable.GetData(DataClassHandler<GameData>.data.GetGroundLv() + 1).unlockCost);
                m_Text.text = StringHelper.FormatBigMoney(NeedCost);

                // The mask shows when coins do not cover the price; it reflects the balance at
                // open time only.
                if (PlayerInfoMgr.playerCoins < NeedCost)
                {
                    m_MaskImg.gameObject.SetActive(true);
                }
                else
                {
                    m_MaskImg.gameObject.SetActive(false);
                }

            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // Arguments are not used; the method returns early when none are passed and does
            // nothing more otherwise.
            if (args == null || args.Length <= 0)
            {

                return;
            }
        }


        /// <summary>
        /// Closes the mask before the panel itself; unlike Back it leaves IsUIStop unchanged.
        /// </summary>
        private void OnClosePanel()
        {
            this.CloseDependPanel(EngineUI.MaskPanel);
            CloseSelfPanel();
        }



    }
}
