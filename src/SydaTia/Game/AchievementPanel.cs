/*
 * Shows the achievement list over a mask panel. OnOpen opens the mask and sets the grid's item
 * count to the number of saved achievement entries. The grid then calls OnCellRender for each
 * index, which passes the index and the shared diamond target to that row's cell. Closing removes
 * the mask, requests an interstitial ad and then closes this panel.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class AchievementPanel : AbstractPanel
    {

        [SerializeField]
        private Text m_Title;

        [SerializeField]
        private UGridListView m_ListView;

        [SerializeField]
        private Button m_CloseBtn;

        [SerializeField]
        private Transform m_DiamondTarget;

        private List<MyAchievementLvData> m_AchievementViewList;

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        protected override void OnUIInit()
        {
            // The renderer is registered once at init, before OnOpen sets the count that makes the
            // grid ask for cells.
            m_ListView.SetCellRenderer(OnCellRender);

            m_CloseBtn.onClick.AddListener(() =>
            {
                CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
                TMonoSingleton<PlayInterVideo>.S.PlayAdInter(InterPlacementType.Achievement);

                CloseSelfPanel();
            });
        }

        protected override void OnOpen()
        {
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            m_ListView.SetDataCount(DataClassHandler<GameData>.data.myAchievementData.listAchLvDatas.Count);

            m_Title.text = TDLanguageTable.Get("Achivement_Title");
        }

        

        private void OnCellRender(Transform root, int index)
        {
            var cell = root.GetComponent<AchievementListCell>();
            cell.SetData(index, m_DiamondTarget);
        }
    }
}
