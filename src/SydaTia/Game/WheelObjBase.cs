/*
 * Fills one wheel segment: a positive parsed amount shows the money-formatted reward amount
 * WheelMgr gives for the row id, otherwise the localized titleIcon text; the icon sprite is found
 * by desIcon.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class WheelObjBase : MonoBehaviour
	{
		[SerializeField]
		private Text m_TxtDes;

		[SerializeField]
		private Image m_ImgIcon;

		public void UpdateUI(TDWheel tdWheel, WheelPanel panel)
		{
			if (float.Parse(tdWheel.amount) > 0)
			{
				m_TxtDes.text = new BigInteger(TMonoSingleton<WheelMgr>.S.GetRewardAmountStr(tdWheel.id)).FormatBigMoney();
			}
			else
			{
				m_TxtDes.text = TDLanguageTable.Get(tdWheel.titleIcon);
			}

			m_ImgIcon.sprite = TMonoSingleton<GameplayMgr>.S.MainLoader.FindSprite("WheelItemIconSpritesData", tdWheel.desIcon);
		}
	}
}
