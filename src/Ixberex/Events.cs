/*
 * Routes events by integer: Register and UnRegister file handlers under the key's Int32 value, and
 * Send calls a snapshot of that key's handlers in registration order, passing the int value and
 * the parameters.
 */
using System;
using System.Collections.Generic;

namespace Ixberex
{
    public delegate void OnEvent(int key, params object[] param);

    public enum SDKEventID
    {
        OnLibraABAllFetch,
    }

    /// <summary>
    /// Handlers keyed by the int value of an enum (or an int).
    /// </summary>
    public class EventSystem : TSingleton<EventSystem>
    {
        private readonly Dictionary<int, List<OnEvent>> m_Handlers = new Dictionary<int, List<OnEvent>>();

        public void Register<T>(T key, OnEvent handler) where T : IConvertible
        {
            // Only the number is kept, so members of different enums with the same value share one
            // handler list.
            int id = key.ToInt32(null);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(id, out list))
            {
                list = new List<OnEvent>();
                m_Handlers.Add(id, list);
            }
            // Duplicates are allowed: a handler registered twice runs twice per Send.
            list.Add(handler);
        }

        public void UnRegister<T>(T key, OnEvent handler) where T : IConvertible
        {
            List<OnEvent> list;
            if (m_Handlers.TryGetValue(key.ToInt32(null), out list))
            {
                // Removes only the first matching registration.
                list.Remove(handler);
            }
        }

        public void Send<T>(T key, params object[] param) where T : IConvertible
        {
            int id = key.ToInt32(null);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(id, out list))
            {
                return;
            }
            // A handler may register or unregister while the event is sent.
            foreach (OnEvent handler in list.ToArray())
            {
                handler(id, param);
            }
        }
    }
}
