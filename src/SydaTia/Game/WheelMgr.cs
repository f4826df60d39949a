using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Draws the lucky wheel's rewards and runs its cooldown, one tick a second on the real clock.
    /// </summary>
    public class WheelMgr : TMonoSingleton<WheelMgr>
    {
        private int m_TimerId = -1;

        private WheelData wheelData
        {
            get { return DataClassHandler<GameData>.data.wheelData; }
        }

        public override void OnSingletonInit()
        {
            // A cooldown saved by the last run goes on from the seconds it had left.
            if (wheelData.timeCount > 0)
            {
                StartTimeCountDown(wheelData.timeCount);
            }
            wheelData.CheckWheelChance();
        }

        /// <summary>
        /// Picks a slot by the table's weights, e.g. weights 25 and 15 give the first slot 25 of 40
        /// draws, and counts the draw in the saved wheel data.
        /// </summary>
        public int GetRandomRewardId()
        {
            int totalWeight = 0;
            foreach (TDWheel row in TDWheelTable.dataList)
            {
                totalWeight += row.weight;
            }

            int pick = RandomHelper.Range(0, totalWeight);
            int slot = 0;
            while (pick >= TDWheelTable.dataList[slot].weight)
            {
                pick -= TDWheelTable.dataList[slot].weight;
                slot++;
            }
            int rewardId = TDWheelTable.dataList[slot].id;

            wheelData.GetWheelWeightData(rewardId);
            wheelData.AddWheelDataCount(rewardId);
            return rewardId;
        }

        /// <summary>
        /// The reward as a whole number: coin slots pay their amount times the base coin, the
        /// others their amount.
        /// </summary>
        public string GetRewardAmountStr(int id)
        {
            TDWheel tdWheel = TDWheelTable.GetData(id);
            if (tdWheel.handlerName == "CoinHandler")
            {
                return (new BigInteger(tdWheel.amount) * TMonoSingleton<GameCtrl>.S.GetBaseCoin()).ToString();
            }
            return tdWheel.amount;
        }

        public void StartTimeCountDown(int seconds)
        {
            wheelData.SetTimeCount(seconds);
            // A second start replaces the running countdown instead of ticking beside it.
            if (m_TimerId != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_TimerId);
            }
            m_TimerId = TMonoSingleton<Timer>.S.Post2Really(OnTimeCountDown, 1f, seconds);
        }

        private void OnTimeCountDown(int count)
        {
            int remaining = wheelData.timeCount - 1;
            if (remaining > 0)
            {
                wheelData.SetTimeCount(remaining);
                TSingleton<EventSystem>.S.Send(EventID.OnWheelTimeCountDown, remaining);
                return;
            }

            // -1 means no cooldown: the free spins are back.
            m_TimerId = -1;
            wheelData.SetTimeCount(-1);
            TSingleton<EventSystem>.S.Send(EventID.OnWheelTimeCountDownEnd);
        }
    }
}
