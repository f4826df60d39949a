/*
 * Drives one skill button's active-time and cooldown display. InitSkillData binds the button to a
 * skill id and sets its start state from saved data: locked, cooling down (resumed from the saved
 * remaining time), or ready. StartADSkill starts the active phase with a length from
 * GameCtrl.SkillCDList; Update then counts TimeCount up each frame, switches to a cooldown of the
 * table's coldTime when the active phase ends, and clears the state and saved cold time when the
 * cooldown ends. UpdateItemBool sets three flags together to select the phase and UpdateItemUI
 * sets the four overlays.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class SkillItemBtn : MonoBehaviour 
	{
		public Image m_BlackImg;
		public Image m_UnlockImg;
		public Button adBtn;
		public Button ADBtn;
		public Image m_CdBlackImg;

		private int m_id;
        /// <summary>
        /// m_IsEnterCd marks the cooldown phase and m_IsEnterContinued the active phase;
        /// isEnterTime lets Update count at all.
        /// </summary>
        private bool m_IsEnterCd;
        private bool m_IsEnterContinued;
        /// <summary>
        /// Length in seconds of the current phase; TimeCount is the seconds elapsed in it.
        /// </summary>
        private float m_SkillTime;
        private float TimeCount;
        private bool isEnterTime;

		public Button m_Button;

		public Button Button
		{
			get
			{
				return m_Button;
			}
		}
        private void OnEnable()
        {
            // Registered only while enabled, so a disabled button does not react to unlock events.
            TSingleton<EventSystem>.S.Register((int)EventID.SkillOnlock, OnSkillOnlock);
        }

        private void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister((int)EventID.SkillOnlock, OnSkillOnlock);
        }

		/// <summary>
        /// 解锁技能
        /// </summary>
        private void OnSkillOnlock(int key, params object[] param)
        {
            // Empty event data is ignored; otherwise the first value is cast to int and compared
            // with this button's id.
            if (param.Length <= 0)
            {
                return;
            }

            if ((int)param[0] == m_id)
            {
                UpdateItemUI(false, false, false, false);
            }
        }
  
		/// <summary>
        /// 初始化技能数据
        /// </summary>
        /// <param name="id"></param>
        public void InitSkillData(int id)
        {
            m_id = id;
            // The id indexes the saved skill list directly.
            SkillData data = DataClassHandler<GameData>.data.GetSkillDataList()[id];

            // Clears all flags so no timing runs unless a branch below turns it on.
            UpdateItemBool(false, false, false);

            // 设置初始化界面
            if (data.GetIsOnlock() == 0)
            {
                UpdateItemUI(false, true, false, true);
            }
            else
            {
                // 支持技能时间
                if (data.GetColdTime() > 0)
                {
                    UpdateItemBool(true, true, false);
                    m_SkillTime = TDSkillTable.GetData(m_id).coldTime;
                    // The saved value is seconds remaining, so the elapsed time is rebuilt from
                    // it: coldTime 60 with 15 saved gives TimeCount 45, leaving 15 seconds.
                    TimeCount = m_SkillTime - data.GetColdTime();
                    UpdateItemUI(true, true, true, false);
                }
                else
                {
                    UpdateItemUI(false, false, false, false);
                }
            }
        }

		public void StartADSkill()
        {
            // Active phase: timing on, cooldown off, active on.
            UpdateItemBool(true, false, true);
            m_SkillTime = TMonoSingleton<GameCtrl>.S.SkillCDList[m_id];

            UpdateItemUI(false, true, false, false);

            StartSkillId();

            // First use of this skill: it is marked in saved data and a SkillGuide event is
            // logged; for id 2, ShowStarPanel is also scheduled on the Timer with 23f.
            if (DataClassHandler<GameData>.data.GetSkillDataList()[m_id].GetFirstFree() <= 0)
            {
               
                //设置第一次免费置真
                DataClassHandler<GameData>.data.GetSkillDataList()[m_id].SetFirstFree();

                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("SkillGuide", m_id.ToString());
                if (m_id == 2)
                {
                    TMonoSingleton<Timer>.S.Post2Scale(ShowStarPanel, 23f, 1);
                }
                return;
            }
        }
  
        private void Update()
        {

            // Nothing is counted when the black image reference is missing.
            if (isEnterTime && m_BlackImg != null)
            {
                TimeCount += Time.deltaTime;
                // 时间到
                if (TimeCount > m_SkillTime)
                {
                    // End of cooldown: flags and counters reset, the saved cold time is set to
                    // zero, and all overlays are hidden (ready state).
                    if (m_IsEnterCd)
                    {
                        UpdateItemBool(false, false, false);

                        TimeCount = 0;
                        m_SkillTime = 0;

                        DataClassHandler<GameData>.data.GetSkillDataList()[m_id].SetColdTime(0);

                        UpdateItemUI(false, false, false, false);
                    }

                    // End of the active phase: a cooldown of the table's coldTime starts from
                    // zero, so the two phases run back to back.
                    if (m_IsEnterContinued)
                    {
                        TimeCount = 0;
                        m_SkillTime = TDSkillTable.GetData(m_id).coldTime;
                        UpdateItemBool(true, true, false);
                        m_BlackImg.fillAmount = 1;
                        UpdateItemUI(true, true, true, false);
                    }
                }
                else
                {
                    if (m_IsEnterCd)
                    {
                        // During cooldown the ad button is activated every frame, and the
                        // remaining seconds are saved each frame so InitSkillData can resume them.
                        ADBtn.gameObject.SetActive(true);

                        DataClassHandler<GameData>.data.GetSkillDataList()[m_id].SetColdTime(m_SkillTime - TimeCount);

                        // Fill drains from 1 to 0 over the phase: 30 seconds into 60 gives 0.5.
                        // The active-phase fill below uses the same formula.
                        m_CdBlackImg.fillAmount = 1 - (TimeCount / m_SkillTime);
                    }
                    if (m_IsEnterContinued)
                    {
                        m_BlackImg.fillAmount = 1 - (TimeCount / m_SkillTime);
                    }
                }
            }
        }

        private void StartSkillId()
        {
            // Ids 0 and 1 each call a GameCtrl skill method; id 2 and any other id trigger nothing
            // here.
            switch (m_id)
            {
                case 0:
                    TMonoSingleton<GameCtrl>.S.Skill001();
                    break;
                case 1:
                    TMonoSingleton<GameCtrl>.S.Skill002();
                    break;
                case 2:
                    break;
                default:
                    break;
            }
        }
 
		private void ShowStarPanel(int h)
        {
        }

        /// <summary>
        /// 刷新UI状态
        /// 黑色背景进度条
        /// 免费文字黄色进度条
        /// CD进度黄色进度条
        /// </summary>
        /// <param name="adbtn"></param>
        /// <param name="black"></param>
        /// <param name="cd"></param>
        /// <param name="unlock"></param>
        private void UpdateItemUI(bool adbtn = false, bool black = false, bool cd = false, bool unlock = false)
        {
            // Each call sets all four overlays, so any argument left out hides its overlay.
            ADBtn.gameObject.SetActive(adbtn);
           m_BlackImg.gameObject.SetActive(black);
            m_UnlockImg.gameObject.SetActive(unlock);
            m_CdBlackImg.gameObject.SetActive(cd);
        }
 
        /// <summary>
        /// 刷新变量状态
        /// </summary>
        /// <param name="enterTime"></param>
        /// <param name="enterCd"></param>
        /// <param name="enterContinued"></param>
        private void UpdateItemBool(bool enterTime = false, bool enterCd = false, bool enterContinued = false)
        {
            // All three flags are written on each call, so omitted arguments turn those states
            // off.
            isEnterTime = enterTime;
            m_IsEnterCd = enterCd;
            m_IsEnterContinued = enterContinued;
        }

    }
}
