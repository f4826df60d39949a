/*
 * Shows one weapon entry in the weapon list and handles unlocking and equipping it. InitWeaponData
 * binds the entry to an id, reads the saved WeaponData and the TDWeapon row, and picks the unlock
 * widget by the row's type: 0 shows neither widget, 1 shows an ad-watch counter, 2 shows a diamond
 * buy button. Unlocked weapons show either the Use button or the in-use image. While the entry is
 * enabled it listens for ShowWeaponId, to refresh the in-use state, and AddWatchADCount, to update
 * ad progress; buying with diamonds or reaching the ad target unlocks it.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
namespace SydaTia.Game
{
    public class WeaponItemBtn : MonoBehaviour
    {
        [SerializeField]
        private Image m_Icon;//武器背景图
        [SerializeField]
        private Text m_WeaponName;//武器名字
        [SerializeField]
        private Image m_UsingImg;
        [SerializeField]
        private Button m_UseBtn;
        [SerializeField]
        private Button m_BuyBtn;
        [SerializeField]
        private GameObject m_ADNumobj;
        [SerializeField]
        private Image BlackMaskImg;//黑色遮罩
        [SerializeField]
        private Text m_ADNumText;
        [SerializeField]
        private Text m_DiamondText;
        private int m_id;
        /// <summary>
        /// Saved state of this weapon, indexed by id in the saved weapon list; m_tddata is its
        /// table row.
        /// </summary>
        private WeaponData m_data;
        private TDWeapon m_tddata;
        private void OnEnable()
        {
            TSingleton<EventSystem>.S.Register((int)EventID.ShowWeaponId, OnShowWeaponId);
            TSingleton<EventSystem>.S.Register((int)EventID.AddWatchADCount, OnAddWatchADCount);
            // Added on enable and removed on disable, so enabling the entry again does not stack
            // listeners.
            m_UseBtn.onClick.AddListener(UseWeapon);
        }

        private void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister((int)EventID.ShowWeaponId, OnShowWeaponId);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.AddWatchADCount, OnAddWatchADCount);
            m_UseBtn.onClick.RemoveListener(UseWeapon);
        }

        public void InitWeaponData(int id ,ResLoader resLoader)
        {
            m_id = id;
            m_data = DataClassHandler<GameData>.data.GetWeaponDataList()[id];
            m_tddata = TDWeaponTable.GetData(id);
            m_Icon.sprite = GameExtensions.FindSprite(resLoader, "WeaponIconSpritesData", TDWeaponTable.GetData(id).skillImgName);
            m_Icon.SetNativeSize();
            m_WeaponName.text = TDLanguageTable.Get(m_tddata.languageId);
            // Expects the first child of the in-use image and of the Use button to carry a Text
            // component.
            m_UsingImg.transform.GetChild(0).GetComponent<Text>().text = TDLanguageTable.Get("UI_Using");
            m_UseBtn.transform.GetChild(0).GetComponent<Text>().text = TDLanguageTable.Get("UI_Use");
            switch (m_tddata.type)
            {
                case 0:
                    HideOrShowADImgBtn(false, false);
                    break;
                case 1:
                    HideOrShowADImgBtn(true, false);
                    // Progress counts ads watched across the whole game against the row's aDNum,
                    // e.g. "3/5".
                    int nowADNum = DataClassHandler<GameData>.data.GetTotalWatchADCount();
                    int AllADNum = TDWeaponTable.GetData(id).aDNum;
                    m_ADNumText.text = nowADNum + "/" + AllADNum;
                    break;
                case 2:
                    HideOrShowADImgBtn(false, true);
                    // The buy listener is attached only for type 2 rows, here rather than in
                    // OnEnable.
                    m_BuyBtn.onClick.AddListener(OnClickBuy);
                    // For type 2 the row's aDNum is used as the diamond price.
                    m_DiamondText.text = m_tddata.aDNum.ToString();
                    break;
                default:
                    break;
            }
            //解锁
            if (m_data.GetIsOnlock() != 0)
            {
                BlackMaskImg.gameObject.SetActive(false);
                HideOrShowADImgBtn(false, false);
                // canUse is true when this weapon is not the equipped one. In that case the Use
                // button shows, otherwise the in-use image.
                bool canUse = DataClassHandler<GameData>.data.GetWeaponId() != id;
                HideOrShowUsingBtn(canUse, !canUse);
            }
            else
            {
                BlackMaskImg.gameObject.SetActive(true);
                HideOrShowUsingBtn(false, false);
            }
        }

        private void OnClickBuy()
        {
            // When diamonds fall short, a floating message is shown and the weapon stays locked.
            if (DataClassHandler<GameData>.data.GetDiamondNum() < m_tddata.aDNum)
            {
                TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("ShortDiamonds"));
                return;
            }
            // Diamonds are deducted first, then the saved unlock is set, then the entry's UI is
            // refreshed.
            DataClassHandler<GameData>.data.AddDiamondNum(-m_tddata.aDNum);
            m_data.SetIsOnlock();
            SetUnlock();
        }

        private void UseWeapon()
        {
            // Updates only this entry and the saved weapon id; other entries change their display
            // when they receive ShowWeaponId with the new id.
            HideOrShowUsingBtn(false, true);
            DataClassHandler<GameData>.data.SetWeaponId(m_id);
        }


        /// <summary>
        /// 解锁
        /// </summary>
        /// <param name="key"></param>
        /// <param name="param"></param>
        private void OnAddWatchADCount(int key, params object[] param)
        {
            // Only entries that are still locked and of type 1 react to a new ad count.
            if (m_data.GetIsOnlock() == 0 && m_tddata.type == 1)
            {
                int NowAd = DataClassHandler<GameData>.data.GetTotalWatchADCount();
                int AllAd = m_tddata.aDNum;
                m_ADNumText.text = NowAd + "/" + AllAd;
                // Unlocks once the total reaches the target: at 5 of 5 the weapon unlocks and a
                // WeaponUnlock event is logged.
                if (NowAd >= AllAd)
                {
                    SetUnlock();
                    m_data.SetIsOnlock();
                    //解锁新武器
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("WeaponUnlock", m_id.ToString());
                }
            }
        }

        private void OnShowWeaponId(int key, params object[] param)
        {
            if (param.Length <= 0)
            {
                return;
            }
            // Locked entries ignore the event; an unlocked entry shows the in-use image if the
            // sent id is its own, otherwise the Use button.
            if (m_data.GetIsOnlock() != 0)
            {
                bool isusing = (int)param[0] == m_id;
                HideOrShowUsingBtn(!isusing, isusing);
            }
        }

        private void SetUnlock()
        {
            BlackMaskImg.gameObject.SetActive(false);
            HideOrShowUsingBtn(true, false);
            // Default arguments hide both the ad counter and the buy button.
            HideOrShowADImgBtn();
        }

        private void HideOrShowUsingBtn(bool isuse = false, bool isusing = false)
        {
            m_UseBtn.gameObject.SetActive(isuse);
            m_UsingImg.gameObject.SetActive(isusing);
        }

        /// <summary>
        /// 显示广告按钮
        /// </summary>
        private void HideOrShowADImgBtn(bool isshowADImg = false, bool isshowbuyImg = false)
        {
            m_ADNumobj.SetActive(isshowADImg);
            m_BuyBtn.gameObject.SetActive(isshowbuyImg);
        }
    }
}
