/*
 * Hooks the restore button in Start; a click only writes a log line.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class IosRestoreItem : MonoBehaviour
    {
        public Button m_RestoreBtn;

        private void Start()
        {
            m_RestoreBtn.onClick.AddListener(OnClickRestore);
        }

        void OnClickRestore()
        {
            Log.e("OnClickRestore");
        }
    }
}
