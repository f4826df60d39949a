/*
 * Runs the lucky-spin wheel. Init builds eight segments from TDWheel rows and subscribes to the
 * countdown events. A spin is paid by a rewarded ad, by 10 diamonds, or started on open when
 * arguments are passed. CheckWheel spins, records a chance, starts a two-hour countdown when no
 * chance can be added, and refreshes the free-spin view. m_IsWheel stays true from spin start
 * until the tween completes, and while it is set, Update and CheckSpinFree leave the draw button
 * alone and closing is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
	public class WheelPanel : AbstractAnimPanel
	{
		[SerializeField]
		private Image m_ImgSpin;

		[SerializeField]
		private Text m_SpinCountText;

		[SerializeField]
		private Button m_BtnClose;

		[SerializeField]
		private Button m_BtnDraw;

		[SerializeField]
		private Text m_TimeCount;

		[SerializeField]
		private GameObject m_ObjWheelBase;

		[SerializeField]
		private Transform m_WheelParent;

		[SerializeField]
		private Transform m_BgTrans;
		[SerializeField]
		private Button m_BtnDtawDiamond;

		[SerializeField]
		private Text m_TxtDes;
		[SerializeField]
		private Text m_TxtTitle;

		[SerializeField]
		private Transform m_Target;

		/// <summary>
		/// Set only through EnableBtn: true while a spin tween is running.
		/// </summary>
		private bool m_IsWheel = false;
		private int m_RewardCount = 8;
		private float m_Offset = 22.5f;

		protected override void OnUIInit()
		{
			base.OnUIInit();

			InitWheelBg();

			m_BtnClose.onClick.AddListener(OnClickClose);
			m_BtnDraw.onClick.AddListener(OnClickDraw);
			m_BtnDtawDiamond.onClick.AddListener(OnClickDrawDiamond);
			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnWheelTimeCountDown, OnUpdateTimeCountUI);
			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnWheelTimeCountDownEnd, OnUpdateTimeCountEnd);

			// Pauses the main shooter while the panel exists; OnPanelHideComplete sets it back to
			// false.
			TMonoSingleton<GameCtrl>.S.MainShooter.IsUIStop = true;
		}

		void OnClickDrawDiamond()
        {
            
			// At least 10 diamonds are needed; with fewer, a message is shown and nothing is
			// deducted or spun.
			if (DataClassHandler<GameData>.data.GetDiamondNum() < 10)
			{
				TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("ShortDiamonds"));
				return;
			}
			DataClassHandler<GameData>.data.AddDiamondNum(-10);
			TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);

			CheckWheel();
		}

		private void OnDisable()
		{
			TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnWheelTimeCountDown, OnUpdateTimeCountUI);
			TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnWheelTimeCountDownEnd, OnUpdateTimeCountEnd);
		}

		private void OnUpdateTimeCountEnd(int key, object[] param)
		{
			CheckSpinFree();
		}

		private void OnUpdateTimeCountUI(int key, object[] param)
		{
			// param[0] is read as the remaining seconds to display.
			if (param == null || param.Length <= 0)
			{
				return;
			}

			m_TimeCount.text = SetShowTime((int)param[0]);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);

            m_TxtTitle.text = TDLanguageTable.Get("Luckyspin_Title");
            m_TxtDes.text = TDLanguageTable.Get("Luckyspin_Des");

			OpenDependPanel(EngineUI.MaskPanel);

			CheckSpinFree();
			if (args != null && args.Length > 0)
			{
				TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);

				CheckWheel();
			}

		}

		private void CheckSpinFree()
		{
			// A negative timeCount means no countdown is running. The label shows 3 minus the used
			// chances, e.g. chance 1 gives "(2/3)".
			if (DataClassHandler<GameData>.data.wheelData.timeCount < 0)
			{
				m_SpinCountText.text = TDLanguageTable.Get("Button_Free") + string.Format("({0}/3)", 3-DataClassHandler<GameData>.data.wheelData.chance);
				m_TimeCount.gameObject.SetActive(false);
				m_ImgSpin.gameObject.SetActive(true);
				if (!m_IsWheel)
				{

					m_BtnDraw.interactable = true;
				}
			}
			else
			{
				m_TimeCount.gameObject.SetActive(true);
				m_ImgSpin.gameObject.SetActive(false);
				m_TimeCount.text = SetShowTime(DataClassHandler<GameData>.data.wheelData.timeCount);
				m_BtnDraw.interactable = false;
			}
		}

		/// <summary>
		/// Example: 3725 seconds gives hour 1, min 2, sec 5, formatted "01:02:05".
		/// </summary>
		private string SetShowTime(int seconds)
		{
			int hour = seconds / 3600;     //计算小时数.
			int min = (seconds - hour * 3600) / 60;
			int sec = seconds - (hour * 3600) - (min * 60);
			return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
		}

		private void Update()
		{
			// Each frame outside a spin, the draw button is off during a countdown and otherwise
			// follows rewarded-ad readiness, overriding the true set by CheckSpinFree.
			if (!m_IsWheel)
			{
				if (DataClassHandler<GameData>.data.wheelData.timeCount >= 0)
				{
					m_BtnDraw.interactable = false;
				}
				else
				{
					m_BtnDraw.interactable = TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady;
				}
				
			}
		}

		/// <summary>
		/// Runs after the hide animation: closes the panel, resumes the shooter, plays the wheel
		/// interstitial and closes the mask.
		/// </summary>
		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();

           
			CloseSelfPanel();
			TMonoSingleton<GameCtrl>.S.MainShooter.IsUIStop = false;
			TMonoSingleton<PlayInterVideo>.S.PlayAdInter(InterPlacementType.Wheel);
			this.CloseDependPanel(EngineUI.MaskPanel);
		}

		private void OnClickClose()
		{
			// Closing is ignored while the wheel is spinning.
			if (!m_IsWheel)
			{

				TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);

				HideSelfWithAnim();
			}
		}

		/// <summary>
		/// 抽奖
		/// </summary>
		private void OnClickDraw()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
		
			// OnAdFinishedEvent starts the spin only when the ad reports show and reward success.
			AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent).SetForceShow(true)
				.SetPlacementID("BonusReward").Show("WheelPanel");
			
		}

		private void CheckWheel()
		{
			Wheel();

			// When AddChance(1) returns false, a 2 * 60 * 60 = 7200 second countdown starts, which
			// SetShowTime shows as "02:00:00".
			if (!AddChanceData())
			{
				TMonoSingleton<WheelMgr>.S.StartTimeCountDown(2 * 60 * 60);
			}

			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickWheelStart");
			
			TSingleton<EventSystem>.S.Send<EventID>(EventID.OnWheelPlay);
			
			// Refreshes after the countdown may have started, so the free label or timer matches
			// the new state.
			CheckSpinFree();
		}

		private bool AddChanceData()
		{
			return DataClassHandler<GameData>.data.wheelData.AddChance(1);
		}

		void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardID)
		{
			if (isShowSuccess && isRewardSuccess)
			{
				CheckWheel();
               
                DataClassHandler<GameData>.data.AddTotalWatchADCount();
               
              

			}
		}

		/// <summary>
		/// 初始化转盘背景
		/// 8个奖励；8个d的角度为45度
		/// 第一个为22.5度
		/// </summary>
		private void InitWheelBg()
		{
			// 360 / 8 = 45 degrees per segment.
			float angle = 360f / m_RewardCount;
			TDWheel tdWheel = null;
			for (int i = 0; i < m_RewardCount; i++)
			{
				GameObject wheelBase = GameObject.Instantiate(m_ObjWheelBase, m_WheelParent);
				wheelBase.transform.localPosition = Vector3.zero;
				// Segment i sits at 45*i + 22.5 degrees: i = 0 gives 22.5, i = 3 gives 157.5.
				wheelBase.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle* i + m_Offset));
				// Row i goes into segment i, so a reward id from Wheel maps directly to this
				// placement angle.
				tdWheel = TDWheelTable.GetData(i);
				wheelBase.GetComponent<WheelObjBase>().UpdateUI(tdWheel, this);
			}
		}

		private void Wheel()
		{
			DataClassHandler<GameData>.data.myAchievementData.AddValue(2);
			EnableBtn(false);
			TMonoSingleton<AudioMgr>.S.PlaySound("Effect_wheel");

			float angle = 360f / m_RewardCount;

			int rewardId = TMonoSingleton<WheelMgr>.S.GetRandomRewardId();

			// The target is six full turns minus the angle at which InitWheelBg placed segment
			// rewardId. For rewardId 2 this is 2160 - 90 - 22.5 = 2047.5 degrees over 4.5 s.
			// FastBeyond360 keeps the rotation from being shortened to under one turn.
			m_BgTrans.DORotate(new Vector3(0, 0, 360 * 6 - rewardId * angle - m_Offset), 4.5f, RotateMode.FastBeyond360).OnComplete(() => {
				TDWheel tdWheel = TDWheelTable.GetData(rewardId);
				// The reward is granted through a handler looked up by the row's handlerName, and
				// only after this is the spin state cleared.
				TSingleton<HandlerMgr>.S.GetHandlerByName(tdWheel.handlerName).handler(tdWheel, this.transform, m_Target.position);
				EnableBtn(true);
			}).SetEase(Ease.InOutCubic);
		}

		private void EnableBtn(bool enable)
		{
			// Disabling all three buttons marks the spin as running.
			m_IsWheel = !enable;
			m_BtnDraw.interactable = enable;
			m_BtnDtawDiamond.interactable = enable;
			m_BtnClose.interactable = enable;
		}
	}
}
