/*
 * Shows one mower skin entry, keyed by its table id. InitMowerData must run first: it loads the
 * player's saved entry (m_data) and the table row (m_tddata), sets the icon and labels, and
 * chooses between the buy button and the use/using pair. Buying spends diamonds and unlocks the
 * mower through mowerData. Use calls SetUsingMower. Entries swap their use/using buttons when
 * OnUsingMowerRefresh arrives carrying the id in use. Id 0 has a locked image that is cleared by
 * OnClickFirstMowerSkin or when mower 0 becomes the one in use.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class MowerItem : MonoBehaviour
	{
		[SerializeField]
		private Image m_Icon;
		[SerializeField]
		private Button m_BuyBtn;
		[SerializeField]
		private Button m_UseBtn;
		[SerializeField]
		private Image m_UsingBtn;
		[SerializeField]
		private Text m_BuyCostText;
        [SerializeField]
		private Image m_LockedImg;

		private int m_id;
		private MowerItemData m_data;
		private TDMower m_tddata;

        public void InitMowerData(int id, ResLoader resloader)
		{
			m_id = id;
			m_data = DataClassHandler<GameData>.data.mowerData.GetMowerItemData(m_id);
			m_tddata = TDMowerTable.GetData(m_id);
			m_Icon.sprite = GameExtensions.FindSprite( resloader, "MowerIconSpritesData", m_tddata.iconid);
			m_Icon.SetNativeSize();
			m_UsingBtn.transform.GetChild(0).GetComponent<Text>().text = TDLanguageTable.Get("UI_Using");
			m_UseBtn.transform.GetChild(0).GetComponent<Text>().text = TDLanguageTable.Get("UI_Use");
			m_LockedImg.transform.GetChild(0).GetComponent<Text>().text = TDLanguageTable.Get("UI_Locked");

			// With no saved entry for this id, the buttons keep their scene state and no click
			// listeners are added.
			if(null != m_data)
			{
				if(false == m_data.unlock)
				{
					m_BuyBtn.gameObject.SetActive(true);
					
					// With default arguments, both the use and using buttons are hidden while the
					// mower is locked.
					CheckUseBtnState();
					m_BuyCostText.text = m_tddata.unlockCost.ToString();
                    // Only entry 0 shows the locked image; other locked entries show only the buy
                    // button.
                    m_LockedImg.gameObject.SetActive(m_id == 0);
                }
				else
				{
					m_BuyBtn.gameObject.SetActive(false);
					bool isUsing = DataClassHandler<GameData>.data.mowerData.usingId == m_id;
					// For an unlocked mower, exactly one of "using" and "use" is shown, depending
					// on whether this id is mowerData.usingId.
					CheckUseBtnState(isUsing, !isUsing);
				}
				m_BuyBtn.onClick.AddListener(OnClickBuy);
				m_UseBtn.onClick.AddListener(OnClickUse);
			}
		}

		/// <summary>
		/// 使用按钮
		/// </summary>
		private void OnClickUse()
		{
			if(null != m_data && m_data.unlock)
			{
				DataClassHandler<GameData>.data.mowerData.SetUsingMower(m_id);
			}
		}

		private void OnEnable()
		{
			TSingleton<EventSystem>.S.Register(EventID.OnUsingMowerRefresh, OnUpdateUsing);
			TSingleton<EventSystem>.S.Register(EventID.OnClickFirstMowerSkin, OnClickFirstMowerSkin);
		}
		private void OnClickFirstMowerSkin(int key, object[] param)
		{
			// Only entry 0 reacts: its lock and buy button are hidden, and it is shown as in use.
			if (m_id == 0)
			{
				m_LockedImg.gameObject.SetActive(false);
				m_BuyBtn.gameObject.SetActive(false);
				CheckUseBtnState(true);
			}
		}

		private void OnDisable()
		{
			TSingleton<EventSystem>.S.UnRegister(EventID.OnUsingMowerRefresh, OnUpdateUsing);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnClickFirstMowerSkin, OnClickFirstMowerSkin);
		}
		/// <summary>
		/// 更改使用按钮和使用中按钮
		/// </summary>
		/// <param name="key"></param>
		/// <param name="param"></param>
		private void OnUpdateUsing(int key, object[] param)
		{
			if (param.Length <= 0) return;
			// param[0] is the id now in use. Every entry compares it with its own id, so only one
			// shows "using".
			bool isUsing = (int)param[0] == m_id;
			CheckUseBtnState(isUsing, !isUsing);

			// When mower 0 becomes the one in use, its lock and buy button are cleared if they are
			// still shown.
			if ((int)param[0] == 0 && m_LockedImg.gameObject.activeSelf)
			{
				m_LockedImg.gameObject.SetActive(false);
				m_BuyBtn.gameObject.SetActive(false);
			}
		}


		///<summary>
		///购买
		/// </summary>
		private void OnClickBuy()
		{
			// If diamonds fall short, a message is shown and nothing is spent or unlocked.
			if (DataClassHandler<GameData>.data.GetDiamondNum() < m_tddata.unlockCost)
			{
				TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("ShortDiamonds"));
				return;
			}
			DataClassHandler<GameData>.data.AddDiamondNum(-m_tddata.unlockCost);
			DataClassHandler<GameData>.data.mowerData.UnlockMower(m_id);
			m_BuyBtn.gameObject.SetActive(false);
			// After buying, the mower shows "use" but is not switched to; the player must press
			// use.
			CheckUseBtnState(false,true);
		}
		

		/// <summary>
		/// 更改使用/使用中按钮的状态
		/// </summary>
		private void CheckUseBtnState(bool isusing = false,bool isuse = false)
		{
			m_UseBtn.gameObject.SetActive(isuse);
			m_UsingBtn.gameObject.SetActive(isusing);
		}

	}
}
