using System;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// A timed job run by FunctionDelegate: waits a delay, then reports a value going from one
    /// number to another over a duration, then calls done and takes itself off the delegate.
    /// </summary>
    public class ProcessFunction
    {
        private float m_StartTime;
        private float m_From;
        private float m_To;
        private float m_Duration;
        private Action<float> m_Step;
        private Action m_Done;

        public ProcessFunction(float delay, Action done) : this(delay, 0f, 0f, 0f, null, done)
        {
        }

        public ProcessFunction(float delay, float from, float to, float duration, Action<float> step, Action done)
        {
            m_StartTime = Time.time + delay;
            m_From = from;
            m_To = to;
            m_Duration = duration;
            m_Step = step;
            m_Done = done;
            FunctionDelegate.Instance.Function += Step;
        }

        private void Step()
        {
            float passed = Time.time - m_StartTime;
            if (passed < 0)
            {
                return;
            }

            if (m_Step != null)
            {
                float progress = m_Duration <= 0 ? 1f : Math.Min(passed / m_Duration, 1f);
                m_Step(m_From + (m_To - m_From) * progress);
            }

            if (passed >= m_Duration)
            {
                FunctionDelegate.Instance.Function -= Step;
                if (m_Done != null)
                {
                    m_Done();
                }
            }
        }
    }
}
