// The example host: it does Unity's part for the game's start and no more. It puts GameMgr in the
// scene, then runs the frame loop at 60 frames a second of game time (not waiting in real time)
// for the seconds given as the first argument (default 10). The engine stand-in's Debug prints
// the log to the console; nothing is drawn, so every 5 seconds of game time a line shows the
// screen's part: coins, diamonds, ammo and floor.
using System;
using Ixberex;
using SydaTia.Game;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int seconds = args.Length > 0 ? int.Parse(args[0]) : 10;

            new GameObject("GameMgr").AddComponent<GameMgr>();
            for (int i = 1; i <= seconds * 60; i++)
            {
                UnityHost.Step(1f / 60f);
                if (i % (5 * 60) == 0)
                {
                    GameData data = DataClassHandler<GameData>.data;
                    Console.WriteLine("[{0,3} s] coins {1}  diamonds {2}  ammo {3}  floor {4}", i / 60, PlayerInfoMgr.playerCoins,
                        data.GetDiamondNum(), TMonoSingleton<GameCtrl>.S.MainShooter.LastCount, data.BoxData.GetCurFloor());
                }
            }
        }
    }
}
