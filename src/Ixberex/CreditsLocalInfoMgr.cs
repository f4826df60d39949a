/*
 * Loads the credit data as soon as it is constructed, then turns on automatic saving; it also
 * holds static event and dirty-recorder instances.
 */
using UnityEngine;
using QFramework;

namespace Ixberex
{
    public class CreditsLocalInfoMgr : DataClassHandler<CrediteLocalData>
    {
        public CreditsLocalInfoMgr()
        {
            Load();
            EnableAutoSave();
        }

        public static EventSystem itemEventSystem = new EventSystem();
        /// <summary>
        /// Static, so every CrediteLocalData that is built shares this one recorder.
        /// </summary>
        public static  DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();
    }
}
