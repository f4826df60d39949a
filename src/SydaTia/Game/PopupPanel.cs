using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Shows the MessageCell it is opened with: its text, its image and a button that runs the
    /// cell's callBack, closes the panel, then runs appendCallBack (the back key does the last two).
    /// </summary>
    public class PopupPanel : AbstractPanel
    {
        [SerializeField]
        private Text m_LabelText;

        [SerializeField]
        private Image m_Img;

        [SerializeField]
        private Button m_Btn;

        private MessageCell m_MessageCell;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_Btn.onClick.AddListener(OnClickBtn);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            m_MessageCell = args[0] as MessageCell;
            m_LabelText.text = m_MessageCell.label;

            // The image shows when the cell names one or forces it.
            bool showImg = !string.IsNullOrEmpty(m_MessageCell.imgName) || m_MessageCell.isForceShowImg;
            m_Img.gameObject.SetActive(showImg);
            if (showImg)
            {
                m_Img.sprite = FindSprite(m_MessageCell.imgName);
            }
        }

        private void OnClickBtn()
        {
            if (m_MessageCell.callBack != null)
            {
                m_MessageCell.callBack();
            }

            OnBackKeyDown();
        }

        // The back key closes the popup as its button does, without the button's callBack.
        public override BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelfPanel();

            if (m_MessageCell.appendCallBack != null)
            {
                m_MessageCell.appendCallBack();
            }
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
