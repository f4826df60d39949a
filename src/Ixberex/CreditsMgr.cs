/*
 * A singleton whose first initialization builds the credit data manager, which loads the stored
 * balance and saves it automatically from then on. RegisterCreditsPanel adds eight credit panels
 * to UIDataTable. Each maps an SDKUI key to a path under CreditsPanel/ and uses the same trailing
 * arguments.
 */
using QFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace Ixberex
{
    public class CreditsMgr : TMonoSingleton<CreditsMgr>
    {
        private CreditsLocalInfoMgr m_LocalInfo;
        
        /// <summary>
        /// Runs when the singleton is set up, and constructing the manager triggers the load
        /// immediately.
        /// </summary>
        public override void OnSingletonInit ()
		{
            m_LocalInfo = new CreditsLocalInfoMgr();
        }

        //注册通用面板
        public void RegisterCreditsPanel ()
        {
           
            // Set before the registrations below, so all eight panels are added with this mode
            // switched off.
            UIDataTable.SetABMode(false);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.CreditsTopEntryPanel, null, "CreditsPanel/CreditsTopEntryPanel", true, 1);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.CreditsExchangePanel, null, "CreditsPanel/CreditsExchangePanel", true, 1);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.CreditsMainPanel, null, "CreditsPanel/CreditsMainPanel", true, 1);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.CreditsPopPrizePanel, null, "CreditsPanel/CreditsPopPrizePanel", true, 1);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.CreditsPopRecordPanel, null, "CreditsPanel/CreditsPopRecordPanel", true, 1);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.CreditsWheelPanel, null, "CreditsPanel/CreditsWheelPanel", true, 1);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.CreditsDrawPanel, null, "CreditsPanel/CreditsDrawPanel", true, 1);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.CreditsWithdrawPanel, null, "CreditsPanel/CreditsWithdrawPanel", true, 1);
        }
    }		
}
