/*
 * Persistent counters for a prize-wheel feature: spin totals, big-prize hit counts, available
 * chances, a cooldown value and per-reward draw counts. Each mutator calls SetDataDirty when it
 * changes a counter, so the DataDirtyHandler base can tell the object changed. CheckWheelChance
 * compares the stored passDay with GameData's day count to run a once-per-day step.
 * GetWheelWeightData must create a reward entry before AddWheelDataCount can count it.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class WheelData : DataDirtyHandler
    {
        public int totalWheelCount = 0;
        public int totalMaxCoinCount = 0;
        public int totalMaxScoreCount = 0;
        public int chance = 0;
        public int coins;
        public int timeCount;
        /// <summary>
        /// Starts at -1, so the first CheckWheelChance passes for any day count of 0 or more.
        /// </summary>
        public int passDay = -1;

        /// <summary>
        /// Null until first use; both lookup methods create it lazily.
        /// </summary>
        public List<WheelWeightData> lstWheelWeightData = null;

        public WheelData()
        {
            totalWheelCount = 0;
            totalMaxCoinCount = 0;
            totalMaxScoreCount = 0;
            // The constructor sets -1 here, while AddChance sets 120 * 60 = 7200 when it resets
            // the chances.
            timeCount = -1;
            SetDataDirty();
        }
        
        public void SetTimeCount(int time) {
            timeCount = time;
            SetDataDirty();
        }
        
        /// <summary>
        /// 重置机会
        /// </summary>
        public void ResetChance()
        {
            chance = 0;
            SetDataDirty();
        }
        
        /// <summary>
        /// 总转轮次数
        /// </summary>
        public void AddTotalWheelCount()
        {
            totalWheelCount += 1;
            SetDataDirty();
        }
        
        /// <summary>
        /// 抽中草地大奖金币
        /// </summary>
        public void AddTotalMaxCoinCount()
        {
            totalMaxCoinCount += 1;
            SetDataDirty();
        }
        
        /// <summary>
        /// 抽中NO.1次数
        /// </summary>
        public void AddTotalMaxScoreCount()
        {
            totalMaxScoreCount += 1;
            SetDataDirty();
        }
        
        /// <summary>
        /// 增加转盘机会，超出范围则重置并进入冷却
        /// </summary>
        /// <param name="count"></param>
        public bool AddChance(int count)
        {
            // Valid totals are 0, 1 and 2. For example, chance 2 plus 1 gives 3, so chance resets
            // to 0, timeCount becomes 7200 and the call returns false without sending an event.
            chance += count;
            
            if (chance < 0 || chance >= 3)
            {
                chance = 0;
                timeCount = 120 * 60;
                SetDataDirty();
                return false;
            }
            
            SetDataDirty();
            
            // The event carries the added count, not the new total.
            TSingleton<EventSystem>.S.Send(EventID.WheelChanceChanged, count);
            return true;
        }
        
        /// <summary>
        /// 增加转动机会 免费
        /// </summary>
        public void AddGiftChance()
        {
            // Only lifts a negative chance to 0; a chance of 0 or more is left as is and nothing
            // is marked dirty.
            if (chance < 0)
            {
                chance = 0;
                SetDataDirty();
            }
        }
        
        /// <summary>
        /// 看第二天转盘设定
        /// </summary>
        public void CheckWheelChance()
        {
            // Runs once per new day value: storing passDay first makes repeat calls on the same
            // day do nothing.
            if (DataClassHandler<GameData>.data.GetPassDay() > passDay)
            {
                passDay = DataClassHandler<GameData>.data.GetPassDay();
                SetDataDirty();
                AddGiftChance();
            }
        }

        /// <summary>
        /// Increments only an entry that already exists, and only the first with a matching id; an
        /// unknown id is silently ignored.
        /// </summary>
        public void AddWheelDataCount(int id)
        {
            if (lstWheelWeightData == null)
            {
                lstWheelWeightData = new List<WheelWeightData>();
            }
            for (int index = 0; index < lstWheelWeightData.Count; index++)
            {
                if (lstWheelWeightData[index].id == id)
                {
                    lstWheelWeightData[index].rewardCount += 1;
                    SetDataDirty();
                    break;
                }
            }
        }
        

        /// <summary>
        /// Find-or-create by id: the first match is returned, otherwise a new entry with
        /// rewardCount 0 is appended and marked dirty.
        /// </summary>
        public WheelWeightData GetWheelWeightData(int id)
        {
            if (lstWheelWeightData == null)
            {
                lstWheelWeightData = new List<WheelWeightData>();
            }
            WheelWeightData wheelWeightData = null;
            for (int index = 0; index < lstWheelWeightData.Count; index++)
            {
                if (lstWheelWeightData[index].id == id)
                {
                    wheelWeightData = lstWheelWeightData[index];
                    break;
                }
            }

            if (wheelWeightData == null)
            {
                wheelWeightData = new WheelWeightData();
                wheelWeightData.id = id;
                wheelWeightData.rewardCount = 0;
                lstWheelWeightData.Add(wheelWeightData);
                SetDataDirty();
            }

            return wheelWeightData;
        }
    }

    /// <summary>
    /// One reward's id and how many times it has been drawn.
    /// </summary>
    public class WheelWeightData : DataDirtyHandler 
    {
        public int id;
        public int rewardCount;

        public WheelWeightData() {
           
        }
    }
}
