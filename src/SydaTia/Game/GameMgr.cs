using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The game's start, the behaviour a scene holds. Awake loads the tables and the save and
    /// registers the panels; Start starts the wheel and the field and opens the gaming panel.
    /// </summary>
    public class GameMgr : MonoBehaviour
    {
        /// <summary>
        /// Set once the network time has been fetched.
        /// </summary>
        public static bool s_GameInNet = false;

        private void Awake()
        {
            TDTableLoader.LoadAll();
            new PlayerInfoMgr();

            // Also turns the asset-bundle mode off, so the game panels below load from their
            // resource paths as well.
            TMonoSingleton<CreditsMgr>.S.RegisterCreditsPanel();
            RegisterPanel(UIID.GamingPanel, typeof(NewGamingPanel), 0);
            RegisterPanel(UIID.GardenPanel, typeof(GardenPanel), 0);
            RegisterPanel(UIID.MyAchievementPanel, typeof(AchievementPanel), 1);
            RegisterPanel(UIID.AchievementWarnPanel, typeof(AchievementWarnPanel), 1);
            RegisterPanel(UIID.DoubleBossRoundPanel, typeof(DoubleBossRoundPanel), 1);
            RegisterPanel(UIID.GroundLevelUpPanel, typeof(GroundLevelUpPanel), 1);
            RegisterPanel(UIID.UnlockBoxPanel, typeof(UnlockBoxPanel), 1);
            RegisterPanel(UIID.WheelPanel, typeof(WheelPanel), 1);
            RegisterPanel(UIID.GamingSkinPanel, typeof(GamingSkinPanel), 1);
            RegisterPanel(UIID.Floor2CreatPanel, typeof(Floor2CreatPanel), 1);
            RegisterPanel(UIID.ShooterPanel, typeof(ShooterPanel), 1);
            RegisterPanel(UIID.PopupPanel, typeof(PopupPanel), 1);

            new GameObject("FunctionDelegate").AddComponent<FunctionDelegate>();
        }

        private void Start()
        {
            WheelMgr wheelMgr = TMonoSingleton<WheelMgr>.S;
            GameCtrl gameCtrl = TMonoSingleton<GameCtrl>.S;

            NewGamingPanel gamingPanel = (NewGamingPanel)TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GamingPanel);
            gamingPanel.MainShooter = gameCtrl.MainShooter;
        }

        private void RegisterPanel(UIID id, Type panelClass, int sortIndex)
        {
            UIDataTable.AddPanelData(id, panelClass, "UIPanel/" + id, true, sortIndex);
        }
    }
}
