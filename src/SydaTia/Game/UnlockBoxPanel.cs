/*
 * Shows the pending box rewards: each open fills one image slot per saved amount, sums every
 * amount into count, and labels two claim buttons with the sum and its double. The plain claim
 * credits count at once; the double claim needs a ready rewarded ad and credits count*2 only after
 * the ad reports both a successful show and a reward. Both paths then append "0" to the box list
 * and close, and closing also closes the mask panel and plays a box interstitial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class UnlockBoxPanel : AbstractPanel
	{
		[SerializeField]
		private Button m_CloseBtn;
		[SerializeField]
		private List<Image> m_BoxList;
		[SerializeField]
		private Button m_huiBtn;
		[SerializeField]
		private Text m_huiText;
		[SerializeField]
		private Button m_huangBtn;
		[SerializeField]
		private Text m_huangText;
		[SerializeField]
		private Text m_TitleText;
		[SerializeField]
		private Text m_ClaimAllText;
		[SerializeField]
		private Text m_DoubleText;
		[SerializeField]
		private Transform m_Target;

		private List<string> BoxCountList;
		private BigInteger count;
		protected override void OnUIInit()
		{
			// The list reference is fetched once here and reused by every later OnOpen.
			BoxCountList = DataClassHandler<GameData>.data.BoxCountList;
			m_CloseBtn.onClick.AddListener(() => {
				ClosePanel();
			});
			count = new BigInteger();
			
			m_huiBtn.onClick.AddListener(() => {
				ClickHuiBtn();
			});
			m_huangBtn.onClick.AddListener(() => {
                ClickHuangBtn();
            });
		}

		protected override void OnOpen()
		{
			OpenDependPanel(EngineUI.MaskPanel);

			m_TitleText.text = TDLanguageTable.Get("Box_Des");
			m_ClaimAllText.text = TDLanguageTable.Get("Button_Claimall");
			m_DoubleText.text = TDLanguageTable.Get("Button_Double");

			// Only slots with a matching list entry are activated and labelled. With 3 entries and
			// 5 images, images 0–2 are shown and 3–4 keep whatever active state they already had.
			for (int i = 0; i < m_BoxList.Count; i++)
			{
                
				if (i< BoxCountList.Count)
				{
                    m_BoxList[i].gameObject.SetActive(true);
					m_BoxList[i].transform.GetComponentInChildren<Text>().text = new BigInteger(BoxCountList[i]).FormatBigMoney();
				}
			}

			// The total starts from zero on each opening of this panel.
			count = new BigInteger();
			// Example: entries "100" and "250" give count 350, so the double label is built from
			// count*2 = 700.
			for (int i = 0; i < BoxCountList.Count; i++)
			{
				count += new BigInteger(BoxCountList[i]);
			}

			m_huiText.text = "$"+ count.FormatBigMoney();
			m_huangText.text = "+$"+ (count*2).FormatBigMoney();
		}

		void ClickHuangBtn()
		{
			// With no ready ad, a tip is shown and the panel stays open with nothing credited.
			if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
			{
				TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("UI_Tip2"));
				return;
			}

			AdDisplayer.Builder().SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, isClick, rewardID) =>
			{
				// Any other result leaves the panel open and credits nothing.
				if (isShowSuccess && isRewardSuccess)
				{
					PlayerInfoMgr.AddCoins(count*2);
					DataClassHandler<GameData>.data.AddBoxCountList("0");
					ClosePanel();
					DataClassHandler<GameData>.data.AddTotalWatchADCount();
				}
			}
			).SetRewardID("Reward0").SetPlacementID("OfflineReward").Show("UnlockBox");
		}

		void ClickHuiBtn()
        {
            PlayerInfoMgr.AddCoins(count);
            DataClassHandler<GameData>.data.AddBoxCountList("0");
            ClosePanel();
        }
		/// <summary>
		/// Used by the close button and by both claim paths.
		/// </summary>
		void ClosePanel()
        {
			CloseSelfPanel();

			this.CloseDependPanel(EngineUI.MaskPanel);
			TMonoSingleton<PlayInterVideo>.S.PlayAdInter(InterPlacementType.Box);
		}
	}
}
