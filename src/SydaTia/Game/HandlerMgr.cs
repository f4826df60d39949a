using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The wheel's rewards, one handler per handlerName of the wheel table.
    /// </summary>
    public class HandlerMgr : TSingleton<HandlerMgr>
    {
        private Dictionary<string, WheelHandler> m_Handlers = new Dictionary<string, WheelHandler>()
        {
            { "CoinHandler", new WheelHandler(AddCoins) },
            { "DiamondHandler", new WheelHandler(AddDiamonds) },
            { "SkillHandler", new WheelHandler(RunSkill) },
        };

        public WheelHandler GetHandlerByName(string name)
        {
            return m_Handlers[name];
        }

        private static void AddCoins(TDWheel tdWheel, Transform from, Vector3 to)
        {
            PlayerInfoMgr.AddCoins(new BigInteger(TMonoSingleton<WheelMgr>.S.GetRewardAmountStr(tdWheel.id)));
        }

        /// <summary>
        /// The diamonds fly from the panel to the target and are paid one by one as they land.
        /// </summary>
        private static void AddDiamonds(TDWheel tdWheel, Transform from, Vector3 to)
        {
            GameExtensions.PlayDiaAndCoinEffect(1, from, to, int.Parse(tdWheel.amount));
        }

        /// <summary>
        /// The amount is the skill's index in the skill table: 0 runs skill 001, 1 runs skill 002.
        /// </summary>
        private static void RunSkill(TDWheel tdWheel, Transform from, Vector3 to)
        {
            if (int.Parse(tdWheel.amount) == 1)
            {
                TMonoSingleton<GameCtrl>.S.Skill002();
            }
            else
            {
                TMonoSingleton<GameCtrl>.S.Skill001();
            }
        }
    }
}
