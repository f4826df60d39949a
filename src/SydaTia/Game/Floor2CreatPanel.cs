/*
 * Shows a guide prompt over the mask panel. Confirming runs the game controller's second-floor
 * check, closes the panel and the mask, unlocks mower 0 in the saved data and sends the
 * first-mower-skin event.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class Floor2CreatPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_Floor2Check;

        [SerializeField]
        private Text m_TitleText;

        [SerializeField]
        private Text m_ClaimText;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_Floor2Check.onClick.AddListener(OnCheck);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            m_TitleText.text = TDLanguageTable.Get("Guide2");
            // The mask opened here is closed again in OnClosePanel, so every path that closes this
            // panel should go through it.
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            m_ClaimText.text = TDLanguageTable.Get("Button_Claim");
        }

        /// <summary>
        /// The event is sent after UnlockMower, so its listeners already see mower 0 as unlocked.
        /// </summary>
        public void OnCheck()
        {
            TMonoSingleton<GameCtrl>.S.Check2FloorCreat();
            OnClosePanel();

            DataClassHandler<GameData>.data.mowerData.UnlockMower(0);
            TSingleton<EventSystem>.S.Send(EventID.OnClickFirstMowerSkin);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            if (args == null || args.Length <= 0)
            {
                return;
            }
        }

        private void OnClosePanel()
        {
            CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
            CloseSelfPanel();
        }

    }
}
