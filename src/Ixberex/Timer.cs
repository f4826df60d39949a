/*
 * Runs repeating callbacks from the singleton's Update: Post stores an item first due one interval
 * from now, each frame fires every due item and moves it one interval on, and an item is dropped
 * after count calls; the returned id lets Cancel drop it early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Calls back count times, one interval apart, passing the call's number (1, 2, ...).
    /// Post2Really runs on the unscaled clock, Post2Scale on Time.time.
    /// </summary>
    public class Timer : TMonoSingleton<Timer>
    {
        private class TimerItem
        {
            public int id;
            public Action<int> callback;
            public float interval;
            public int count;
            public int done;
            public float next;
            public bool unscaled;
        }

        private readonly List<TimerItem> m_Items = new List<TimerItem>();
        private int m_LastId;

        public int Post2Really(Action<int> callback, float interval, int count)
        {
            return Post(callback, interval, count, true);
        }

        public int Post2Scale(Action<int> callback, float interval, int count = 1)
        {
            return Post(callback, interval, count, false);
        }

        public void Cancel(int id)
        {
            m_Items.RemoveAll(item => item.id == id);
        }

        private int Post(Action<int> callback, float interval, int count, bool unscaled)
        {
            TimerItem item = new TimerItem();
            item.id = ++m_LastId;
            item.callback = callback;
            item.interval = interval;
            item.count = count;
            item.unscaled = unscaled;
            // Later due times are advanced by exactly one interval per call, so the schedule does
            // not drift with frame timing.
            item.next = (unscaled ? Time.unscaledTime : Time.time) + interval;
            m_Items.Add(item);
            return item.id;
        }

        private void Update()
        {
            // Works on a copy, so timers posted inside a callback start being checked next frame.
            foreach (TimerItem item in m_Items.ToArray())
            {
                float now = item.unscaled ? Time.unscaledTime : Time.time;
                // Catches up within one frame: due at 10 with interval 0.5 and a frame at 11.2,
                // calls for 10, 10.5 and 11 all run now. Contains ends the loop once a callback
                // cancels its own timer.
                while (item.done < item.count && now >= item.next && m_Items.Contains(item))
                {
                    item.done++;
                    item.next += item.interval;
                    item.callback(item.done);
                }
                // A count of 0 or less is removed on the first Update without any call.
                if (item.done >= item.count)
                {
                    m_Items.Remove(item);
                }
            }
        }
    }
}
