/*
 * Pops up a short notice for one achievement, whose index comes as the first open argument. It
 * shows that achievement's current-level title and reward, then closes itself through a timer call
 * posted with 3 and 1.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class AchievementWarnPanel : AbstractPanel
    {

        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_RewardText;

        TDMyAchievement tdAch;

        MyAchievementLvData myAchLvData;
        protected override void OnUIInit()
        {
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // Without an argument, the texts keep their previous values and no close timer is
            // posted.
            if (args == null||args.Length<=0) { return; }

            tdAch = TDMyAchievementTable.GetData((int)args[0]);
            myAchLvData = DataClassHandler<GameData>.data.myAchievementData.GetAchLvData((int)args[0]);

            m_TitleText.text = string.Format(TDLanguageTable.Get("Achivement_" + ((int)args[0] + 1)), tdAch.RequirementList[myAchLvData.lv]);
            m_RewardText.text = tdAch.RewardList[myAchLvData.lv].ToString();

            TMonoSingleton<Timer>.S.Post2Scale((int v) =>
            {
                CloseSelfPanel();
            }, 3, 1);
        }
    }
}
