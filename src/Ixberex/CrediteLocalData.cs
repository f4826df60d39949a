/*
 * Keeps the credit token balance as the text field strToken, with a parsed BigInteger cache beside
 * it. The constructor attaches the manager's shared dirty recorder, so the SetDataDirty call in
 * AddTokenCount reports there; a finished load re-parses the text, and a reset returns it to "0".
 */
using UnityEngine;
using QFramework;
using UnityEngine.UI;
using DG.Tweening;

namespace Ixberex
{
    public class CrediteLocalData : IDataClass
    {
        public string strToken = "0";

        /// <summary>
        /// Parsed copy of strToken; null means GetTokens must parse the text again.
        /// </summary>
        private BigInteger m_TokenCount;
        public CrediteLocalData()
        {
            SetDirtyRecorder(CreditsLocalInfoMgr.dataDirtyRecorder);
        }

        

        public override void InitWithEmptyData()
        {
            Log.w("InitWithEmptyData");
            strToken = "0";
            m_TokenCount = null;
        }

        public BigInteger GetTokens()
        {
            if (m_TokenCount == null)
            { 
                m_TokenCount = new BigInteger(strToken);
            }
            return m_TokenCount;
        }

        public override void OnDataLoadFinish()
        {
            m_TokenCount = new BigInteger(strToken);
        }

        public void ResetData ()
		{
			InitWithEmptyData();
		}

        public void AddTokenCount(BigInteger count)
        {
            m_TokenCount += count;
            // Clamps at zero: a balance of 5 with -8 added ends as 0, not -3.
            if (m_TokenCount < 0)
            {
                m_TokenCount = 0;
            }
            strToken = m_TokenCount.ToString();
            SetDataDirty();
        }
    }
}
