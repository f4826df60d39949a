/*
 * Fetches a time string over HTTP from a fixed address and returns it through a callback.
 * GetNetTime starts a coroutine that waits up to 3 seconds. On a 200 response it marks the game as
 * online, drops the first two characters of the body, logs the rest and passes it on; otherwise it
 * calls back with null.
 */
using System.Collections;
using UnityEngine;
using System;
using Ixberex;
using UnityEngine.Networking;

namespace SydaTia.Game
{
    public class NetworkTimer : TMonoSingleton<NetworkTimer>
    {
        private string m_ReqUrl = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1";

        public void GetNetTime(Action<string> callback)
        {
            StartCoroutine(RequestTime(callback));
        }

        private IEnumerator RequestTime(Action<string> callback)
        {
            UnityWebRequest www = UnityWebRequest.Get(m_ReqUrl);
            www.timeout = 3;
            yield return www.Send();

            if (www.isDone && !www.isNetworkError && www.responseCode == 200)
            {
                GameMgr.s_GameInNet = true;
                // A body shorter than two characters makes Substring throw, and then the callback
                // is not called.
                string data = www.downloadHandler.text.Substring(2);
                Log.i(data);

                callback(data);
            }
            else
            {
                callback(null);
            }
        }
    }
}
