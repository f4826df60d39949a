using System;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// One kind of wheel reward: handler(row, panel, target) pays the row's prize.
    /// </summary>
    public class WheelHandler
    {
        public Action<TDWheel, Transform, Vector3> handler;

        public WheelHandler(Action<TDWheel, Transform, Vector3> handler)
        {
            this.handler = handler;
        }
    }
}
