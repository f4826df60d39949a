/*
 * Holds the content of one popup message: text, image name, where the text, image and button sit,
 * a callback and a flag that forces the image to show. A cell is made with the constructor or the
 * static Builder, adjusted with setters that return the same instance, and PostMsg hands that
 * instance to UIMgr to open the popup panel, which can read it through the read-only properties.
 * Positions keep the default BerthType value unless UpdateItemPositionInfo is called.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class MessageCell
    {

        /// <summary>
        /// 展示文本
        /// </summary>
        protected string m_label;
        /// <summary>
        /// 图片资源路径
        /// </summary>
        protected string m_ImgName;//表名为Item的name
        /// <summary>
        /// 提示框文本显示位置
        /// </summary>
        protected BerthType m_TextLabelPos;
        /// <summary>
        /// 图片显示位置
        /// </summary>
        protected BerthType m_ImgPos;
        //按键显示位置
        protected BerthType m_ButtonPos;
        /// <summary>
        /// 按键按下后的回调事件
        /// </summary>
        protected System.Action m_CallBack;
        /// <summary>
        /// 强制显示图片
        /// </summary>
        protected bool m_IsForceShowImg;

        /// <summary>
        /// The image name defaults to empty and the callback to null when they are not given.
        /// </summary>
        public MessageCell(string msg, string imgName = "", System.Action callBack = null)
        {
            m_label = msg;
            m_ImgName = imgName;
            m_CallBack = callBack;
        }

        public string label
        {
            get { return m_label; }
        }

        public string imgName
        {
            get { return m_ImgName; }
        }
        public System.Action callBack
        {
            get
            {
                return m_CallBack;
            }
        }

        public BerthType textLabelPos
        {
            get { return m_TextLabelPos; }
        }
        public BerthType imgPosType
        {
            get { return m_ImgPos; }
        }
        public BerthType buttonType
        {
            get { return m_ButtonPos; }
        }

        public bool isForceShowImg
        {
            get { return m_IsForceShowImg; }
        }

        /// <summary>
        /// Setters return this so calls chain, e.g.
        /// MessageCell.Builder(msg).UpdateItemPositionInfo().PostMsg().
        /// </summary>
        public MessageCell ResetLabel(string des)
        {
            m_label = des;
            return this;
        }
        /// <summary>
        /// 更新item的展示内容
        /// </summary>
        /// <param name="textPos"></param>
        /// <param name="imgPos"></param>
        /// <param name="buttonPos"></param>
        /// <returns></returns>
        public MessageCell UpdateItemPositionInfo(BerthType textPos = BerthType.Center, BerthType imgPos = BerthType.Top, BerthType buttonPos = BerthType.Bottom)
        {
            // The Center, Top and Bottom defaults apply only to arguments left out of the call.
            m_TextLabelPos = textPos;
            m_ImgPos = imgPos;
            m_ButtonPos = buttonPos;
            return this;
        }

        public void PostMsg()
        {
            // The cell itself is the argument passed to the popup panel.
            TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.PopupPanel, this);
        }

        /// <summary>
        /// Public field written by both OnMsgPanelClosed and AppendCallBack; each call replaces the
        /// stored action rather than adding to it.
        /// </summary>
        public System.Action appendCallBack;
        public MessageCell OnMsgPanelClosed(System.Action action)
        {
            appendCallBack = action;
            return this;
        }

        /// <summary>
        /// Sets the flag behind isForceShowImg and returns this for chaining.
        /// </summary>
        public MessageCell SetForceShowImg(bool isForceShow)
        {
            m_IsForceShowImg = isForceShow;
            return this;
        }

        /// <summary>
        /// 添加回调
        /// </summary>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public MessageCell AppendCallBack(System.Action callBack)
        {
            // Writes the same field as OnMsgPanelClosed, so whichever of the two is called last
            // wins.
            appendCallBack = callBack;
            return this;
        }
        /// <summary>
        /// Same as the constructor, so a chain can start from a static call.
        /// </summary>
        public static MessageCell Builder(string msg, string imgName = "", System.Action callBack = null)
        {
            return new MessageCell(msg, imgName, callBack);
        }

    }
}
