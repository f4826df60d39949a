/*
 * Holds one player's saved progress and the records that hang off it: currencies, counters, flags,
 * and per-item lists for skills, attributes, weapons, mowers, skins and achievements. Gold,
 * lifetime gold and experience are BigInteger values mirrored into decimal strings, and the
 * BigInteger values are rebuilt from those strings when they are null. Most mutators call
 * SetDataDirty, many also send an EventSystem event, and the record objects report to the recorder
 * from PlayerInfoMgr. A fresh save goes through InitWithEmptyData, which builds records from the
 * TD tables. A loaded one goes through OnDataLoadFinish, which creates any missing sub-objects,
 * adds weapon rows the table gained, and hands the sub-objects the shared recorder.
 */
using UnityEngine;
using System.Collections.Generic;
using SydaTia.Game;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Root player-data object. Sub-objects are public fields, so they can arrive as null on load,
    /// and OnDataLoadFinish fills in the ones it checks.
    /// </summary>
    public class GameData : IDataClass
    {
        /// <summary>
        /// Working value for gold. GetCoins and AddGoldCount rebuild it from strCoins when it is
        /// null, so strCoins has to be kept in step after every change.
        /// </summary>
        private BigInteger m_GoldCount;
        private BigInteger m_EXPCount;
        private BigInteger m_GoldTotalCount;
        public int m_CurGrassSkin;
        public int Skill003DurTime;


        public SkillData m_SkillData;
        public List<SkillData> m_SkillDataList;
        public AttributeData m_AttributeData;
        public List<AttributeData> m_AttributeDataList;
        public WeaponData m_WeaponData;
        public List<WeaponData> m_WeaponDataList;
        public int m_WeaponId;

        public int m_PlayerLevel;
        public int m_FirstLandingDay;
        public int m_IsNextDayReward;

        /// <summary>
        /// Decimal text of the three big counters. m_GoldCount, m_GoldTotalCount and m_EXPCount are
        /// rebuilt from these, and each change writes the new value back through ToString.
        /// </summary>
        public string strCoins;
        public string totalCoins;
        public string strExp;
        /// <summary>
        /// A numeric string compared with long.Parse in SetLastPlayTime, so it must always hold a
        /// whole number. It starts as "0".
        /// </summary>
        public string lastPlayTimeString;
        /// <summary>
        /// Written with DateTime.Now.ToLongDateString and read back with DateTime.Parse in
        /// GetPassDay, so the text format has to parse under the current culture.
        /// </summary>
        public string fistStartTimeString;

        public WheelData wheelData;
        public SkinData skinData;

        public bool IsDoubleCut;
        public GrassValueData grassvalueData;
        public FireAutomaticData fireAutomaticData;
        public FireManualData fireManualData;
        public GardenData gardenData;
        public MyAchievementData myAchievementData;
        public int AdsCount;
        public int MissionCount;
        public int m_IsStarGrade;
        public int m_IsOnlockGudie;
        public int m_WatchCont;

        public int m_FirstFreeADSkill;
        public int m_TotalWatchADCount;

        public int CurShooterCount;
        public int GroundLv;
        public int TapSkill001Times;
        public int TapSkill002Times;
        public int TapSkill003Times;
        public int WheelTapTimes;
        public int AddShooterTimes;

        /// <summary>
        /// Used only as a counter: entries are always 1, and only Count is read. Count equals Add
        /// calls minus Remove calls and never drops below zero.
        /// </summary>
        public List<int> m_InCDSkillList;

        public BoxShowData BoxData;
        public int GroundNUm;

        public int DiamondNum;

        public MowerData mowerData;

        /// <summary>
        /// Holds at most the four most recent strings given to AddBoxCountList. The value "0"
        /// empties it.
        /// </summary>
        public List<string> BoxCountList;
        public int BossRoundCount;

        public int DiamondRewardCount;
        public bool GardenGuide;
        public int GuidCount;

        /// <summary>
        /// Each GameData reports changes to the shared PlayerInfoMgr recorder from the moment it is
        /// built, before any data is set.
        /// </summary>
        public GameData()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public void SetDoubleCut()
        {
            IsDoubleCut = true;
            SetDataDirty();
        }

        public bool GetDoubleCut()
        {
            return IsDoubleCut;
        }

        /// <summary>
        /// Builds a new save. The coin, total-coin and experience texts are kept when they already
        /// hold text, so a reset keeps those balances and rebuilds everything else. Skill,
        /// attribute and weapon lists get one record per table row, in table order.
        /// </summary>
        public override void InitWithEmptyData()
        {
            if (string.IsNullOrEmpty(strCoins))
            {
                strCoins = "0";
            }
            if (string.IsNullOrEmpty(totalCoins))
            {
                totalCoins = "0";
            }
            lastPlayTimeString = "0";
            // The first-start date is reset here every time, so ResetData also restarts the day
            // count in GetPassDay.
            fistStartTimeString = System.DateTime.Now.ToLongDateString();
            m_GoldCount = new BigInteger(strCoins);
            m_GoldTotalCount = new BigInteger(totalCoins);
            if (string.IsNullOrEmpty(strExp))
            {
                strExp = "0";
            }
            m_EXPCount = new BigInteger(strExp);

            TapSkill001Times = 0;
            TapSkill002Times = 0;
            TapSkill003Times = 0;
            WheelTapTimes = 0;
            CurShooterCount = 250;
            Skill003DurTime = 0;

            IsDoubleCut = false;

            m_CurGrassSkin = 0;
            MissionCount = 0;
            AdsCount = 0;
            GuidCount = 0;
            GroundNUm = 1;
            BoxCountList = new List<string>();

            m_SkillDataList = new List<SkillData>();
            // m_SkillData serves as the loop variable, so afterwards it refers to the last record
            // added. The attribute and weapon loops below work the same way.
            for (int i = 0; i < TDSkillTable.count; ++i)
            {
                TDSkill tD = TDSkillTable.dataList[i];
                m_SkillData = new SkillData();
                m_SkillData.SetData(tD);
                m_SkillDataList.Add(m_SkillData);
            }

            m_AttributeDataList = new List<AttributeData>();
            for (int i = 0; i < TDAttributeTable.count; ++i)
            {
                TDAttribute tD = TDAttributeTable.dataList[i];
                m_AttributeData = new AttributeData();
                m_AttributeData.SetData(tD);
                m_AttributeDataList.Add(m_AttributeData);
            }

            m_WeaponId = 0;
            // Weapon records are added in TDWeaponTable order. ReduceLevelUnlockWeaponADCount and
            // the top-up in OnDataLoadFinish both rely on list position following table order.
            m_WeaponDataList = new List<WeaponData>();
            for (int i = 0; i < TDWeaponTable.count; ++i)
            {
                TDWeapon tD = TDWeaponTable.dataList[i];
                m_WeaponData = new WeaponData();
                m_WeaponData.SetData(tD);
                m_WeaponDataList.Add(m_WeaponData);
            }

            m_InCDSkillList = new List<int>();
            m_IsStarGrade = 0;
            m_IsOnlockGudie = 0;
            m_WatchCont = 0;
            m_FirstFreeADSkill = 0;
            m_PlayerLevel = 1;
            m_TotalWatchADCount = 0;
            // Stores only the day of the month, for example 17, not a full date.
            m_FirstLandingDay = System.DateTime.Today.Day;
            m_IsNextDayReward = 0;

            // Sub-objects are initialised from their tables here, but unlike in OnDataLoadFinish
            // they are not handed the shared recorder in this method.
            skinData = new SkinData();
            skinData.InitSkinData();

            wheelData = new WheelData();

            BoxData = new BoxShowData();
            BoxData.InitBoxData();

            mowerData = new MowerData();
            mowerData.InitMowerData();

            myAchievementData = new MyAchievementData();
            myAchievementData.InitAchievementData();

            grassvalueData = new GrassValueData();
            fireAutomaticData = new FireAutomaticData();
            fireManualData = new FireManualData();

            GroundLv = 1;
            AddShooterTimes = 0;
            DiamondNum = 0;
            BossRoundCount = 0;
            DiamondRewardCount = 0;

            gardenData = new GardenData();
            GardenGuide = false;

            SetDataDirty();
        }

        /// <summary>
        /// Adds a signed amount and floors the result at zero. For example, 5 plus -8 gives -3,
        /// which is stored as 0. The diamond event is sent even when the amount is clamped or zero.
        /// </summary>
        public void AddDiamondNum(int num)
        {
            DiamondNum += num;
            if (DiamondNum < 0)
            {
                DiamondNum = 0;
            }
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.OnAddDiamon);
        }

        public int GetDiamondNum()
        {
            return DiamondNum;
        }

        /// <summary>
        /// Stops once the count is above 10. Starting from 1, calls raise it to 10 and then to 11,
        /// and later calls return without change, so 11 is the highest value.
        /// </summary>
        public void AddGroundNum()
        {
            if (GroundNUm > 10)
            {
                return;
            }
            GroundNUm++;
            SetDataDirty();
        }

        public int GetAddShooterTimes()
        {
            return AddShooterTimes;
        }
        public void AddTapShooterTimes()
        {
            AddShooterTimes++;
            SetDataDirty();
        }

        public int GetGroundLv()
        {
            return GroundLv;
        }

        public int GetSkill001TapTimes()
        {
            return TapSkill001Times;
        }
        public void AddSkill001TapTimes()
        {
            TapSkill001Times++;
            SetDataDirty();
        }

        public int GetSkill002TapTimes()
        {
            return TapSkill002Times;
        }
        public void AddSkill002TapTimes()
        {
            TapSkill002Times++;
            SetDataDirty();
        }

        public int GetSkill003TapTimes()
        {
            return TapSkill003Times;
        }
        public void AddSkill003TapTimes()
        {
            TapSkill003Times++;
            SetDataDirty();
        }

        public int GetWheelTapTimes()
        {
            return WheelTapTimes;
        }
        public void AddWheelTapTimes()
        {
            WheelTapTimes++;
            SetDataDirty();
        }

        /// <summary>
        /// The event carries the new level, for example 3 after a call made at level 2.
        /// </summary>
        public void AddGroundLv()
        {
            GroundLv++;
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.OnAddGroundLv, GroundLv);
        }

        /// <summary>
        /// Stores any value as given, with no range check.
        /// </summary>
        public void SetShooterCount(int Count)
        {
            CurShooterCount = Count;
            SetDataDirty();
        }

        public int GetShooterCount()
        {
            return CurShooterCount;
        }

        /// <summary>
        /// Runs after a save is loaded. It creates any missing sub-objects, tops up the weapon list
        /// from the table, then attaches the shared recorder to the sub-objects. Of the sub-objects
        /// used at the end, all except grassvalueData get a null check here.
        /// </summary>
        public override void OnDataLoadFinish()
        {
            if (null == wheelData)
            {
                wheelData = new WheelData();
            }

            if (null == skinData)
            {
                skinData = new SkinData();
                skinData.InitSkinData();
            }

            // A save with no mower data gets fresh records, mower 0 unlocked (if the table has
            // that id), and the diamond count reset to 0.
            if (null == mowerData)
            {
                mowerData = new MowerData();
                mowerData.InitMowerData();
                mowerData.UnlockMower(0);
                DiamondNum = 0;
            }

            if (null == BoxData)
            {
                BoxData = new BoxShowData();
                BoxData.InitBoxData();
            }

            if (null == myAchievementData)
            {
                myAchievementData = new MyAchievementData();
                myAchievementData.InitAchievementData();
            }

            if (string.IsNullOrEmpty(fistStartTimeString))
            {
                fistStartTimeString = System.DateTime.Now.ToLongDateString();
            }

            // Only the null cases here call SetDataDirty, so a load that needed no repair does not
            // mark the data dirty from these checks.
            if (BoxCountList == null)
            {
                BoxCountList = new List<string>();
                SetDataDirty();
            }

            if (gardenData == null)
            {
                gardenData = new GardenData();
                GardenGuide = false;
                SetDataDirty();
            }

            // Adds records only for table rows past the saved count. For example, 5 saved weapons
            // and a 7-row table add rows 5 and 6. This relies on the saved list following table
            // order, and it does not handle a saved list longer than the table.
            if (m_WeaponDataList != null)
            {
                if (m_WeaponDataList.Count < TDWeaponTable.count)
                {
                    for (int i = m_WeaponDataList.Count; i < TDWeaponTable.count; ++i)
                    {
                        TDWeapon tD = TDWeaponTable.dataList[i];
                        m_WeaponData = new WeaponData();
                        m_WeaponData.SetData(tD);
                        m_WeaponDataList.Add(m_WeaponData);
                    }
                    // Called again so that any mower rows missing from the saved mower data are
                    // added too; existing mower records and a known usingId are kept.
                    mowerData.InitMowerData();
                    SetDataDirty();
                }
            }

            // Done last so that the sub-objects created above report to the same recorder as this
            // object.
            wheelData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            skinData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            mowerData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            myAchievementData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            gardenData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            grassvalueData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        /// <summary>
        /// The text "0" clears the list. Any other value is appended, and on a fifth entry the
        /// oldest is removed. For example, [a,b,c,d] plus e becomes [b,c,d,e].
        /// </summary>
        public void AddBoxCountList(string count)
        {
            if (count == "0")
            {
                BoxCountList.Clear();
            }
            else
            {
                BoxCountList.Add(count);
                if (BoxCountList.Count > 4)
                {
                    // When the oldest entry is dropped, the list event is sent before the method
                    // returns.
                    BoxCountList.RemoveAt(0);
                    SetDataDirty();
                    TSingleton<EventSystem>.S.Send(EventID.OnAddBoxCountList);
                    return;
                }
            }

            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.OnAddBoxCountList);
        }

        public int GetIsNextDayReward()
        {
            return m_IsNextDayReward;
        }

        public void SetIsNextDayReward()
        {
            m_IsNextDayReward = 1;
            SetDataDirty();
        }

        public int GetFirstLandingDay()
        {
            return m_FirstLandingDay;
        }

        public List<WeaponData> GetWeaponDataList()
        {
            return m_WeaponDataList;
        }

        /// <summary>
        /// Same as InitWithEmptyData, so the coin, total-coin and experience strings survive a
        /// reset.
        /// </summary>
        public void ResetData()
        {
            InitWithEmptyData();
        }

        /// <summary>
        /// Stored as an int, while GetSkill003DurTime returns it widened to float.
        /// </summary>
        public void SaveSkill003DurTime(int Time)
        {
            Skill003DurTime = Time;
            SetDataDirty();
        }

        public float GetSkill003DurTime()
        {
            return Skill003DurTime;
        }

        public void SetGrassSkin(int id)
        {
            m_CurGrassSkin = id;
            SetDataDirty();
        }

        public int GetGrassSkin()
        {
            return m_CurGrassSkin;
        }

        public int GetPlayerLevel()
        {
            return m_PlayerLevel;
        }

        public void AddPlayerLevel()
        {
            m_PlayerLevel++;
            SetDataDirty();
        }

        public int GetWatchCount()
        {
            return m_WatchCont;
        }

        public void AddWatchCount()
        {
            m_WatchCont++;
            SetDataDirty();
        }

        public int GetWeaponId()
        {
            return m_WeaponId;
        }

        /// <summary>
        /// Order of steps: the game controller switches weapon, listeners hear the new id, then the
        /// change is marked dirty. No check is made that the id exists in the weapon list.
        /// </summary>
        public void SetWeaponId(int id)
        {
            m_WeaponId = id;
            TMonoSingleton<GameCtrl>.S.ChangeWeapon(id);
            TSingleton<EventSystem>.S.Send(EventID.ShowWeaponId, id);
            SetDataDirty();
        }

        public int GetIsStarGrade()
        {
            return m_IsStarGrade;
        }

        public void SetIsStarGrade()
        {
            m_IsStarGrade = 1;
            SetDataDirty();
        }

        public int GetIsOnlockGuide()
        {
            return m_IsOnlockGudie;
        }

        /// <summary>
        /// Despite the setter name, this increments, so the value counts calls rather than holding
        /// a 0/1 flag.
        /// </summary>
        public void SetIsOnLockGuide()
        {
            m_IsOnlockGudie++;
            SetDataDirty();
        }

        public List<SkillData> GetSkillDataList()
        {
            return m_SkillDataList;
        }

        public List<AttributeData> GetAttributeDataList()
        {
            return m_AttributeDataList;
        }

        public void InitCurMissionNum()
        {
            MissionCount = 0;
            SetDataDirty();
        }

        public int GetCurMissionNum()
        {
            return MissionCount;
        }

        public int GetGuideCount()
        {
            return GuidCount;
        }
        public int AddGuideCount()
        {
            GuidCount++;
            SetDataDirty();
            return GuidCount;
        }

        public int GetAdsCount()
        {
            return AdsCount;
        }
        public int AddAdsCount()
        {
            AdsCount++;
            SetDataDirty();
            return AdsCount;
        }

        public int AddMissionNum()
        {
            MissionCount++;
            SetDataDirty();
            return MissionCount;
        }

        /// <summary>
        /// If the cached value is null, it is parsed from strCoins. A null or non-numeric strCoins
        /// is passed straight to the BigInteger constructor.
        /// </summary>
        public BigInteger GetCoins()
        {
            if (m_GoldCount == null)
            {
                m_GoldCount = new BigInteger(strCoins);
            }

            return m_GoldCount;
        }

        public BigInteger GetTotalCoins()
        {
            if (m_GoldTotalCount == null)
            {
                m_GoldTotalCount = new BigInteger(totalCoins);
            }

            return m_GoldTotalCount;
        }

        /// <summary>
        /// The positive amount is added, then the text and dirty flag are updated. For example, a
        /// total of 100 with count 30 becomes 130 and totalCoins becomes "130".
        /// </summary>
        public void AddTotalCoins(BigInteger count)
        {
            if (m_GoldTotalCount == null)
            {
                m_GoldTotalCount = new BigInteger(totalCoins);
            }
            // Spending (zero or less) leaves the total as it is, and positive amounts are added.
            if (count <= 0)
            {
                return;
            }
            else
            {
                m_GoldTotalCount += count;
            }

            if (m_GoldTotalCount < 0)
            {
                m_GoldTotalCount = 0;
            }

            totalCoins = m_GoldTotalCount.ToString();
            SetDataDirty();
        }

        /// <summary>
        /// Gold is floored at zero. The same signed amount is then passed to AddTotalCoins, which
        /// ignores spending. For example, gold 3 with count -5 gives gold 0 and an unchanged total,
        /// while count 7 raises both by 7.
        /// </summary>
        public void AddGoldCount(BigInteger count)
        {
            if (m_GoldCount == null)
            {
                m_GoldCount = new BigInteger(strCoins);
            }

            m_GoldCount += count;
            if (m_GoldCount < 0)
            {
                m_GoldCount = 0;
            }

            strCoins = m_GoldCount.ToString();

            AddTotalCoins(count);

            SetDataDirty();
        }

        public BigInteger GetExpCount()
        {
            if (m_EXPCount == null)
            {
                m_EXPCount = new BigInteger(strExp);
            }

            return m_EXPCount;
        }

        /// <summary>
        /// Signed add, floored at zero, with strExp rewritten to match. For example, 10 plus -15
        /// stores 0 and "0".
        /// </summary>
        public void AddExpCount(BigInteger count)
        {
            if (m_EXPCount == null)
            {
                m_EXPCount = new BigInteger(strExp);
            }

            m_EXPCount += count;
            if (m_EXPCount < 0)
            {
                m_EXPCount = 0;
            }

            strExp = m_EXPCount.ToString();

            SetDataDirty();
        }

        /// <summary>
        /// Replaces experience outright, with negatives turned into 0.
        /// </summary>
        public void SetExpCount(BigInteger count)
        {
            m_EXPCount = count;
            if (m_EXPCount < 0)
            {
                m_EXPCount = 0;
            }

            strExp = m_EXPCount.ToString();

            SetDataDirty();
        }

        /// <summary>
        /// Keeps only later times. Both strings are parsed as long, so the time must be
        /// whole-number text, and non-numeric input throws FormatException. For example, "500"
        /// replaces "200", but "100" is ignored.
        /// </summary>
        public void SetLastPlayTime(string time)
        {
            if (long.Parse(time) > long.Parse(lastPlayTimeString))
            {
                lastPlayTimeString = time;

                SetDataDirty();
            }
        }

        public int GetInCDSkillList()
        {
            return m_InCDSkillList.Count;
        }

        public void AddInCDSkillList()
        {
            m_InCDSkillList.Add(1);
            SetDataDirty();
        }

        /// <summary>
        /// Removing from an empty list does nothing except mark the data dirty.
        /// </summary>
        public void RemoveInCDSkillList()
        {
            int count = m_InCDSkillList.Count;
            if (count > 0)
            {
                m_InCDSkillList.RemoveAt(count - 1);
            }
            SetDataDirty();
        }

        public int GetIsFirstFreeADSkill()
        {
            return m_FirstFreeADSkill;
        }

        public void AddFirstFreeADSkill()
        {
            m_FirstFreeADSkill++;
            SetDataDirty();
        }

        public int GetTotalWatchADCount()
        {
            return m_TotalWatchADCount;
        }
        /// <summary>
        /// The event is sent before the change is marked dirty. Listeners reading
        /// GetTotalWatchADCount already see the new value.
        /// </summary>
        public void AddTotalWatchADCount()
        {
            m_TotalWatchADCount++;

            TSingleton<EventSystem>.S.Send(EventID.AddWatchADCount);
            SetDataDirty();
        }

        /// <summary>
        /// The id is used as a list position, not looked up by m_id. This matches only while the
        /// list follows table order, and a position outside 0..Count-1 throws
        /// ArgumentOutOfRangeException. The weapon record marks itself dirty.
        /// </summary>
        public void ReduceLevelUnlockWeaponADCount(int id)
        {
            m_WeaponDataList[id].ReduceADCount();
        }

        public int GetBossRoundCount()
        {
            return BossRoundCount;
        }

        /// <summary>
        /// Values above 6 are ignored. Values from 6 down, including negatives, are stored.
        /// </summary>
        public void SetBossRoundCount(int count)
        {
            if (count > 6)
            {
                return;
            }
            BossRoundCount = count;
            SetDataDirty();
        }

        /// <summary>
        /// The guide event goes out on the first three calls only (counts 1, 2 and 3). The counter
        /// keeps rising after that.
        /// </summary>
        public void AddDiamondRewardCount()
        {
            DiamondRewardCount++;
            if (DiamondRewardCount <= 3)
            {
                TSingleton<EventSystem>.S.Send(EventID.DiamondRewardGuide);
            }
            SetDataDirty();
        }

        public void SetGardenGuide()
        {
            GardenGuide = true;
            SetDataDirty();
        }

        /// <summary>
        /// Counts calendar days from the first start to now using day-of-year numbers, so the time
        /// of day does not matter. Going from 23:59 to 00:01 the next day counts as 1.
        /// </summary>
        public int GetPassDay()
        {
            System.DateTime fromDateValue = System.DateTime.Parse(fistStartTimeString);
            System.DateTime toDateValue = System.DateTime.Now;

            // Within one year this is a plain difference. For example, day 45 minus day 40 gives
            // 5.
            int pass = toDateValue.DayOfYear - fromDateValue.DayOfYear;
            if (toDateValue.Year != fromDateValue.Year)
            {
                // Across years, the days of the years between are added. Example: day 360 of a
                // 365-day year to day 3 of the next gives 3 - 360 + 365 = 8.
                pass = pass + (new System.DateTime(toDateValue.Year, 1, 1) - new System.DateTime(fromDateValue.Year, 1, 1)).Days;
            }
            return pass;
        }
    }

    /// <summary>
    /// Garden level runs from 0 to TDGardenTable.count - 1. With a 5-row table, the level stops at
    /// 4.
    /// </summary>
    public class GardenData : DataDirtyHandler
    {
        public int GardenLevel;
        public GardenData()
        {
            GardenLevel = 0;
            SetDataDirty();
        }

        public void AddGardenLevel()
        {
            if (GardenLevel >= TDGardenTable.count - 1)
            {
                return;
            }
            GardenLevel++;
            SetDataDirty();
        }
    }

    /// <summary>
    /// Grass value level starts at 1 and stops at TDValueTable.count. With a 10-row table, the
    /// level stops at 10. The analytics custom event fires only when the level actually rises, and
    /// it carries the new level as text.
    /// </summary>
    public class GrassValueData : DataDirtyHandler
    {
        public int GrassValueLv;
        public GrassValueData()
        {
            GrassValueLv = 1;
            SetDataDirty();
        }

        public void AddGrassValueLv()
        {
            if (GrassValueLv >= TDValueTable.count)
            {
                return;
            }
            GrassValueLv++;
            SetDataDirty();
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("AddGrassValueLv", GrassValueLv.ToString());
        }
    }

    /// <summary>
    /// Mission progress kept as its own save object, wired to the shared recorder in its
    /// constructor. Init is just another name for InitWithEmptyData.
    /// </summary>
    public class MissionSysData : IDataClass
    {
        public int CurMissionNumber;

        public MissionSysData()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public void Init()
        {
            InitWithEmptyData();
        }

        public override void InitWithEmptyData()
        {
            CurMissionNumber = 0;

            SetDataDirty();
        }

        public int GetCurMissionNumber()
        {
            return CurMissionNumber;
        }
    }

    /// <summary>
    /// Mower records are kept as a list (lstMowerDatas) and indexed by id in a dictionary built
    /// lazily from it. Entries added through InitMowerData go into both, so the two stay in step.
    /// </summary>
    public class MowerData : DataDirtyHandler
    {
        public int usingId;
        public List<MowerItemData> lstMowerDatas;
        private Dictionary<int, MowerItemData> m_DictMowerDatas;
        public MowerData()
        {
        }

        /// <summary>
        /// Builds the dictionary on first use and gives each loaded record this object's recorder.
        /// After that the cached dictionary is returned as is, so later changes to lstMowerDatas
        /// made directly are not seen. A repeated id in the list makes Dictionary.Add throw.
        /// </summary>
        public Dictionary<int, MowerItemData> GetMowerData()
        {
            if (null == m_DictMowerDatas)
            {
                m_DictMowerDatas = new Dictionary<int, MowerItemData>();
                if (null == lstMowerDatas)
                {
                    lstMowerDatas = new List<MowerItemData>();
                }
                else
                {
                    for (int i = lstMowerDatas.Count - 1; i >= 0; --i)
                    {
                        lstMowerDatas[i].SetDirtyRecorder(m_Recorder);
                        m_DictMowerDatas.Add(lstMowerDatas[i].id, lstMowerDatas[i]);
                    }
                }
            }
            return m_DictMowerDatas;
        }

        /// <summary>
        /// Adds a locked record for each table id not yet present and leaves existing records
        /// alone, so it can be called again after a load to add new table rows.
        /// </summary>
        public void InitMowerData()
        {
            for (int i = 0; i < TDMowerTable.count; ++i)
            {
                TDMower tD = TDMowerTable.dataList[i];

                if (!GetMowerData().ContainsKey(tD.id))
                {
                    MowerItemData itemData = new MowerItemData();
                    itemData.id = tD.id;
                    itemData.unlock = false;
                   
                    itemData.SetDirtyRecorder(m_Recorder);

                    GetMowerData().Add(itemData.id, itemData);
                    lstMowerDatas.Add(itemData);
                }

            }
            // usingId keeps a known mower, so the top-up call after a weapon table change in
            // OnDataLoadFinish keeps the selection; otherwise it is 0.
            usingId = GetMowerData().ContainsKey(usingId) ? usingId : 0;
            SetDataDirty();
        }

        /// <summary>
        /// Returns null for an id that has no record.
        /// </summary>
        public MowerItemData GetMowerItemData(int id)
        {
            MowerItemData item = null;
            GetMowerData().TryGetValue(id, out item);

            return item;
        }

        /// <summary>
        /// Unknown ids are ignored, with no dirty flag and no event.
        /// </summary>
        public void UnlockMower(int id)
        {
            if (GetMowerData().ContainsKey(id))
            {
                m_DictMowerDatas[id].UnlockMower();
                SetDataDirty();
            }

        }

        /// <summary>
        /// Only ids that have a record can be selected. A valid id updates usingId, sends the
        /// refresh event with the id, then sets the car texture. Whether the mower is unlocked is
        /// not checked.
        /// </summary>
        public void SetUsingMower(int id)
        {
            if (GetMowerData().ContainsKey(id))
            {
                usingId = id;
                SetDataDirty();
                TSingleton<EventSystem>.S.Send(EventID.OnUsingMowerRefresh, id); 
                TMonoSingleton<GameCtrl>.S.SetCarTexture(id);
            }
        }
    }

    public class MowerItemData : DataDirtyHandler
    {
        public int id;
        public bool unlock;

        public MowerItemData()
        {
        }

        public void UnlockMower()
        {
            unlock = true;
            SetDataDirty();
        }
    }

    /// <summary>
    /// Achievement progress per id, stored as a list and indexed lazily by id in the same way as
    /// MowerData. The requirement and reward arrays come from TDMyAchievementTable.
    /// </summary>
    public class MyAchievementData : DataDirtyHandler
    {
        public List<MyAchievementLvData> listAchLvDatas;
        private Dictionary<int, MyAchievementLvData> m_DicAchLvDatas;

        public MyAchievementData()
        {
        }

        /// <summary>
        /// Built once from listAchLvDatas, giving each record this object's recorder. Duplicate ids
        /// throw, and later direct list edits are not reflected.
        /// </summary>
        public Dictionary<int, MyAchievementLvData> GetDicAchLvDatas()
        {
            if (null == m_DicAchLvDatas)
            {
                m_DicAchLvDatas = new Dictionary<int, MyAchievementLvData>();
                if (null == listAchLvDatas)
                {
                    listAchLvDatas = new List<MyAchievementLvData>();
                }
                else
                {
                    for (int i = listAchLvDatas.Count - 1; i >= 0; --i)
                    {
                        listAchLvDatas[i].SetDirtyRecorder(m_Recorder);
                        m_DicAchLvDatas.Add(listAchLvDatas[i].id, listAchLvDatas[i]);
                    }
                }
            }
            return m_DicAchLvDatas;
        }

        /// <summary>
        /// New ids from the table start at level 0, with a value of 0 and no warning shown.
        /// Existing records keep their progress.
        /// </summary>
        public void InitAchievementData()
        {
            for (int i = 0; i < TDMyAchievementTable.count; ++i)
            {
                TDMyAchievement tD = TDMyAchievementTable.dataList[i];

                if (!GetDicAchLvDatas().ContainsKey(tD.id))
                {
                    MyAchievementLvData itemData = new MyAchievementLvData();
                    itemData.id = tD.id;
                    itemData.lv = 0;
                    itemData.value = 0;
                    itemData.isShowWarn = false;

                    itemData.SetDirtyRecorder(m_Recorder);

                    GetDicAchLvDatas().Add(itemData.id, itemData);
                    listAchLvDatas.Add(itemData);
                }

            }
            SetDataDirty();
        }

        public MyAchievementLvData GetAchLvData(int id)
        {
            MyAchievementLvData item = null;
            GetDicAchLvDatas().TryGetValue(id, out item);

            return item;
        }

        public void AddLv(int id)
        {
            if (GetDicAchLvDatas().ContainsKey(id))
            {
                m_DicAchLvDatas[id].AddLv();
                SetDataDirty();
            }
        }

        public void AddValue(int id)
        {
            if (GetDicAchLvDatas().ContainsKey(id))
            {
                m_DicAchLvDatas[id].AddValue();
                SetDataDirty();
            }
        }

        public void SetIsShowWarn(int id)
        {
            if (GetDicAchLvDatas().ContainsKey(id))
            {
                m_DicAchLvDatas[id].SetIsShowWarn();
                SetDataDirty();
            }
        }

        /// <summary>
        /// Returns -1 for an unknown id or a level outside 1..topLevel. Otherwise it returns the
        /// requirement for the current level. For example, level 2 reads RequirementList[1].
        /// </summary>
        public int GetRequirement(int id)
        {
            if (GetDicAchLvDatas().ContainsKey(id))
            {
                int lv = m_DicAchLvDatas[id].lv;
                if (lv <= 0 || lv > TDMyAchievementTable.GetData(id).topLevel)
                {
                    return -1;
                }
                else
                {
                    return TDMyAchievementTable.GetData(id).RequirementList[lv - 1];
                }
            }
            return -1;
        }

        /// <summary>
        /// Uses the same level rule as GetRequirement, but reads RewardList. For example, level 1
        /// reads RewardList[0], and level 0 gives -1.
        /// </summary>
        public int GetReward(int id)
        {
            if (GetDicAchLvDatas().ContainsKey(id))
            {
                int lv = m_DicAchLvDatas[id].lv;
                if (lv <= 0 || lv > TDMyAchievementTable.GetData(id).topLevel)
                {
                    return -1;
                }
                else
                {
                    return TDMyAchievementTable.GetData(id).RewardList[lv - 1];
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Progress for one achievement. lv is the number of reached tiers, value is a running count,
    /// and isShowWarn stops the warning panel from reopening.
    /// </summary>
    public class MyAchievementLvData : DataDirtyHandler
    {
        public int id;
        public int lv;
        public int value;
        public bool isShowWarn;

        public MyAchievementLvData()
        {
        }

        /// <summary>
        /// The level is capped at topLevel, and calls at the cap change nothing.
        /// </summary>
        public void AddLv()
        {
            if (lv >= TDMyAchievementTable.GetData(id).topLevel)
            {
                return;
            }
            lv++;
            SetDataDirty();
        }

        /// <summary>
        /// The count rises on every call. At topLevel the method returns right after the increment,
        /// before the warning check and before SetDataDirty. Below the cap, the target for the next
        /// tier is RequirementList[lv]. For example, at level 0 with RequirementList[0] = 10, the
        /// tenth call opens the warning panel once.
        /// </summary>
        public void AddValue()
        {
            value++;
            if (lv >= TDMyAchievementTable.GetData(id).topLevel)
            {
                return;
            }
            if (!isShowWarn && value >= TDMyAchievementTable.GetData(id).RequirementList[lv])
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.AchievementWarnPanel, null, id);
                isShowWarn = true;
                TSingleton<EventSystem>.S.Send(EventID.OnAchievementRedPoint);
            }


            SetDataDirty();
        }

        /// <summary>
        /// Despite the name, this clears the flag. That lets AddValue open the warning panel again
        /// the next time the requirement is met.
        /// </summary>
        public void SetIsShowWarn()
        {
            if (isShowWarn)
            {
                isShowWarn = false;
                SetDataDirty();
            }
        }
    }

    /// <summary>
    /// Saved state of one skill, identified by its table id. Flags use 0/1 ints, and cooldown time
    /// is kept as text.
    /// </summary>
    public class SkillData : IDataClass
    {
        public int m_id;
        public int m_isOnlock;
        public string m_coldTime;
        public int m_isFirstFree;


        public SkillData()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }
        public int GetId()
        {
            return m_id;
        }

        public TDSkill GetData()
        {
            return TDSkillTable.GetData(m_id);
        }

        /// <summary>
        /// Resets everything except the id. The skill starts locked, with cooldown "0" and no free
        /// use, whatever the table row says.
        /// </summary>
        public void SetData(TDSkill tD)
        {
            m_id = tD.id;
            m_isOnlock = 0;
            m_coldTime = "0";
            m_isFirstFree = 0;
            SetDataDirty();
        }

        public int GetFirstFree()
        {
            return m_isFirstFree;
        }

        public void SetFirstFree()
        {
            m_isFirstFree = 1;
            SetDataDirty();
        }

        public int GetIsOnlock()
        {
            return m_isOnlock;
        }

        public void SetIsOnlock()
        {
            m_isOnlock = 1;
            TSingleton<EventSystem>.S.Send(EventID.SkillOnlock, m_id);
            SetDataDirty();
        }

        /// <summary>
        /// The cooldown is stored as text from float.ToString and read back with float.Parse, so
        /// text that does not parse throws FormatException.
        /// </summary>
        public float GetColdTime()
        {
            return float.Parse(m_coldTime);
        }

        public void SetColdTime(float time)
        {
            m_coldTime = time.ToString();
            SetDataDirty();
        }
    }

    /// <summary>
    /// Skin records are kept as a list indexed lazily by id, like MowerData. Unlike mowers, unknown
    /// skin ids passed to AddSkinLvl or UnlockSkin are created on the spot.
    /// </summary>
    public class SkinData : DataDirtyHandler
    {
        public int usingId;
        public List<SkinLvlData> lstSkinLvlDatas;
        private Dictionary<int, SkinLvlData> m_DictSkinLvlDatas;
        public SkinData()
        {
        }

        /// <summary>
        /// Built once from lstSkinLvlDatas, giving each record this object's recorder. Duplicate
        /// ids throw, and later direct list changes are not picked up.
        /// </summary>
        public Dictionary<int, SkinLvlData> GetLvlMap()
        {
            if (null == m_DictSkinLvlDatas)
            {
                m_DictSkinLvlDatas = new Dictionary<int, SkinLvlData>();
                if (null == lstSkinLvlDatas)
                {
                    lstSkinLvlDatas = new List<SkinLvlData>();
                }
                else
                {
                    for (int i = lstSkinLvlDatas.Count - 1; i >= 0; --i)
                    {
                        lstSkinLvlDatas[i].SetDirtyRecorder(m_Recorder);
                        m_DictSkinLvlDatas.Add(lstSkinLvlDatas[i].id, lstSkinLvlDatas[i]);
                    }
                }
            }
            return m_DictSkinLvlDatas;
        }

        public void InitSkinData()
        {
            for (int i = 0; i < TDSkinItemTable.count; ++i)
            {
                TDSkinItem tD = TDSkinItemTable.dataList[i];

                if (!GetLvlMap().ContainsKey(tD.id))
                {
                    SkinLvlData itemData = new SkinLvlData();
                    itemData.id = tD.id;
                    itemData.lvl = 0;
                    // The table's unlockInit text is compared after lowering its case and
                    // trimming, so "Y" and " y " also unlock. Any other text leaves the skin
                    // locked.
                    itemData.unlock = (tD.unlockInit.ToLower().Trim() == "y");

                    itemData.SetDirtyRecorder(m_Recorder);

                    GetLvlMap().Add(itemData.id, itemData);
                    lstSkinLvlDatas.Add(itemData);
                }

            }
            SetDataDirty();
        }

        public SkinLvlData GetSkinLvlData(int id)
        {
            SkinLvlData item = null;
            GetLvlMap().TryGetValue(id, out item);

            return item;
        }

        /// <summary>
        /// For a known id this raises the level without changing unlock. An unknown id gets a new
        /// unlocked record that ends at level 1 (it starts at 0 and has one AddLvl). Both paths
        /// mark the data dirty and send the refresh event.
        /// </summary>
        public void AddSkinLvl(int id)
        {
            if (GetLvlMap().ContainsKey(id))
            {
                m_DictSkinLvlDatas[id].AddLvl();
                // 防止引导阶段因为未激活所以有的皮肤缺失
            }
            else
            {
                SkinLvlData lvlData = new SkinLvlData();
                lvlData.SetDirtyRecorder(m_Recorder);
                lvlData.id = id;
                lvlData.lvl = 0;
                lvlData.unlock = true;
                lvlData.AddLvl();
                GetLvlMap().Add(id, lvlData);
                lstSkinLvlDatas.Add(lvlData);
            }
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.OnSkinLvlRefresh, id);
        }
        /// <summary>
        /// A known id is set to unlocked. An unknown id gets a new unlocked record at level 0.
        /// </summary>
        public void UnlockSkin(int id)
        {
            if (GetLvlMap().ContainsKey(id))
            {
                m_DictSkinLvlDatas[id].UnlockSkin();
            }
            else
            {
                SkinLvlData lvlData = new SkinLvlData();
                lvlData.SetDirtyRecorder(m_Recorder);
                lvlData.id = id;
                lvlData.lvl = 0;
                lvlData.unlock = true;
                GetLvlMap().Add(id, lvlData);
                lstSkinLvlDatas.Add(lvlData);
            }
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.OnSkinLvlRefresh, id);
        }

        /// <summary>
        /// Unknown ids are ignored. A valid id sends both the refresh and change events, and
        /// whether the skin is unlocked is not checked.
        /// </summary>
        public void SetUsingSkin(int id)
        {
            if (GetLvlMap().ContainsKey(id))
            {
                usingId = id;
                SetDataDirty();
                TSingleton<EventSystem>.S.Send(EventID.OnSkinLvlRefresh, id);
                TSingleton<EventSystem>.S.Send(EventID.OnSkinLvlChange, id);
            }
        }
    }

    /// <summary>
    /// State of one skin. The level has no upper bound here.
    /// </summary>
    public class SkinLvlData : DataDirtyHandler
    {
        public int id;
        public bool unlock;
        public int lvl;

        public SkinLvlData()
        {
        }

        public void AddLvl()
        {
            lvl++;
            SetDataDirty();
        }

        public void UnlockSkin()
        {
            unlock = true;
            SetDataDirty();
        }
    }

    /// <summary>
    /// Saved state of one weapon. It can be unlocked directly through SetIsOnlock or by counting
    /// down m_LevelUnlockADCount.
    /// </summary>
    public class WeaponData : IDataClass
    {
        public int m_id;
        public int m_isOnlock;
        public int m_ADcount;
        public int m_LevelUnlockADCount;


        public WeaponData()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }
        public int GetId()
        {
            return m_id;
        }

        public TDWeapon GetData()
        {
            return TDWeaponTable.GetData(m_id);
        }

        /// <summary>
        /// The unlock state comes from the table's unlockStart, and the countdown starts at 2.
        /// </summary>
        public void SetData(TDWeapon tD)
        {
            m_id = tD.id;
            m_isOnlock = tD.unlockStart;
            m_ADcount = 0;
            m_LevelUnlockADCount = 2;
            SetDataDirty();
        }

        public int GetIsOnlock()
        {
            return m_isOnlock;
        }
        /// <summary>
        /// Sends the unlock event with the weapon id before marking the data dirty.
        /// </summary>
        public void SetIsOnlock()
        {
            m_isOnlock = 1;
            TSingleton<EventSystem>.S.Send(EventID.WeaponOnlocl, GetId());
            SetDataDirty();
        }

        public int GetACount()
        {
            return m_ADcount;
        }
        public void AddADCount()
        {
            m_ADcount++;
            SetDataDirty();
        }

        /// <summary>
        /// Each call lowers the countdown, and the weapon unlocks when it reaches zero or less.
        /// From 2, the second call unlocks it. Unlike SetIsOnlock, this path sends no unlock event.
        /// </summary>
        public void ReduceADCount()
        {
            m_LevelUnlockADCount--;
            if (m_LevelUnlockADCount <= 0)
            {
                m_isOnlock = 1;
            }
            SetDataDirty();
        }
    }
}
