/*
 * Names the game's event IDs and panel IDs and declares two parameterless void delegate types;
 * GameMgr registers panels by their UIID names.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// The game's events. Values start at 1000 so they never meet Ixberex.SDKEventID.
    /// </summary>
    public enum EventID
    {
        /// <summary>
        /// Later members count up from here, so DiamondRewardGuide is 1001, and inserting a member
        /// shifts every value after it.
        /// </summary>
        AddWatchADCount = 1000,
        DiamondRewardGuide,
        OnAchievementRedPoint,
        OnAddBoxCountList,
        OnAddDiamon,
        OnAddGroundLv,
        OnClickFirstMowerSkin,
        OnCoinsAdd,
        OnFireAutoUnlock,
        OnFireManualUnlock,
        OnSkinLvlChange,
        OnSkinLvlRefresh,
        OnUpGround2Creat,
        OnUsingMowerRefresh,
        OnWheelPlay,
        OnWheelTimeCountDown,
        OnWheelTimeCountDownEnd,
        ShowWeaponId,
        SkillOnlock,
        WeaponOnlocl,
        WheelChanceChanged,
    }

    /// <summary>
    /// Each panel loads from "UIPanel/" plus its member name, so renaming a member changes which
    /// resource loads.
    /// </summary>
    public enum UIID
    {
        GamingPanel,
        AchievementWarnPanel,
        DoubleBossRoundPanel,
        GardenPanel,
        GroundLevelUpPanel,
        MyAchievementPanel,
        OfflinePanel,
        PopupPanel,
        SettingPanel,
        ShooterPanel,
        Skill003Panel,
        StorePanel,
        TopTipsPanel,
        UnlockBoxPanel,
        WheelPanel,
        GamingSkinPanel,
        Floor2CreatPanel,
    }

    public delegate void function();

    public delegate void Run();
}
