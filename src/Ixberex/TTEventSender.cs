/*
 * Keeps an A/B config table that a native callback fills and GetABTestConf reads. A fetched value
 * wins over one stored in PlayerPrefs, which wins over the caller's default. The callback strips
 * quotes and parses the result into pairs only once; calls after a successful parse are ignored.
 * TTEventSendV3 flattens a dictionary into one list of alternating keys and values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

using System.Runtime.InteropServices;
using AOT;

namespace Ixberex
{
    public class TTEventSender
    {      
        public static void TTEventSendV3(string eventName,Dictionary<String,String> dict)
        { 
            List<String> tempList = new List<string>();     
            foreach (string key in dict.Keys)
            {
                tempList.Add(key);
                tempList.Add(dict[key]);
            }
        }

        /// <summary>
        /// Set after the first non-empty result that parses without an exception, so later results
        /// are dropped.
        /// </summary>
        private static bool m_HasFetchLibraIos = false;

        private static Dictionary<string, string> m_ABConfDic = new Dictionary<string, string>();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ABConfsCallback(string resultStr);
        [MonoPInvokeCallback(typeof(ABConfsCallback))]
        static void abConfsCallback(string resultStr)
        {
            if (string.IsNullOrEmpty(resultStr) || m_HasFetchLibraIos)
            {
                return;
            }
            try
            {
                m_ABConfDic.Clear();
                var strList = Helper.String2ListString(resultStr.Replace("\"", String.Empty), "=");
                // An odd count leaves a last item with no partner. Removing it keeps the key,
                // value order, so five items become four.
                if (strList.Count % 2 != 0)
                {
                    strList.RemoveAt(strList.Count - 1);
                }
                if (strList.Count > 1)
                {
                    for (int i = 0; i < strList.Count - 1; i += 2)
                    {
                        // Add throws on a duplicate key. The catch logs it, and the flag stays
                        // false, so a later callback can parse again.
                        m_ABConfDic.Add(strList[i].Trim(), strList[i+1].Trim());
                    }
                    // Sent only when at least one pair was stored.
                    TSingleton<EventSystem>.S.Send(SDKEventID.OnLibraABAllFetch);
                }
                m_HasFetchLibraIos = true;
            }
            catch (Exception e)
            {
                Log.e("abconfs exception:" + e.Message);
            }
        }

        public static void GetABTestConfs()
        {
        }

        public static string GetABTestConf(string keyName, string defaultVal)
        {
            // Read first as the fallback, because a fetched entry for the key takes precedence.
            var ret = PlayerPrefs.GetString("LibraABConfig_" + keyName, defaultVal);
            if (m_ABConfDic != null && m_ABConfDic.ContainsKey(keyName))
            {
                return m_ABConfDic[keyName];
            }
            return ret;
        }
    }
}
