/*
 * Shows a countdown label that restarts at 10 on each enable and drops by one per timer callback;
 * the timer is cancelled on disable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class ADBonusBtn : MonoBehaviour
    {
        [SerializeField] private Text m_TimerLable;

        private int m_TotalTime;
        private int m_TimerID = -1;

        private void OnEnable()
        {
            m_TotalTime = 10;
            m_TimerLable.text = string.Format("00 : {0}", m_TotalTime);
            m_TimerID = TMonoSingleton<Timer>.S.Post2Really(UpdateLabel, 1f, m_TotalTime);
        }

        void UpdateLabel(int v)
        {
            m_TotalTime--;
            // No zero padding is applied, so starting from 10 the first tick shows "00 : 9".
            m_TimerLable.text = string.Format("00 : {0}", m_TotalTime);
        }

        private void OnDisable()
        {
            if (m_TimerID != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_TimerID);
                // Resetting to -1 stops a later disable from cancelling the same id twice.
                m_TimerID = -1;
            }
        }
    }
}
