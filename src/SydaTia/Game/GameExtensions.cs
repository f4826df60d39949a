using Ixberex;
using UnityEngine;
using DG.Tweening;

namespace SydaTia.Game
{
    public static class GameExtensions
    {
        public static Sprite FindSprite(this ResLoader loader, string atlasName, string spriteName)
        {
            return loader.FindSprite(atlasName, spriteName);
        }

        /// <summary>
        /// Flies count icons from around the from transform to the to position. Each landing icon
        /// pays one diamond for type 1, one coin for any other type.
        /// </summary>
        public static void PlayDiaAndCoinEffect(int type, Transform from, Vector3 to, int count)
        {
            string cellName = type == 1 ? "FloatDiamondImg" : "FloatCoinImg";
            for (int i = 0; i < count; i++)
            {
                GameObject cell = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(cellName);
                cell.transform.SetParent(from, false);
                cell.transform.localPosition = new Vector3(RandomHelper.Range(0, 100), RandomHelper.Range(0, 100), 0);
                cell.transform.localScale = Vector3.one;
                // Flies on the UI root, so closing the panel it starts from does not drop the payment.
                cell.transform.SetParent(TMonoSingleton<UIMgr>.S.transform, true);

                TMonoSingleton<Timer>.S.Post2Scale(a =>
                {
                    cell.transform.DOMove(to, 0.3f).SetEase(Ease.InCubic).OnComplete(() =>
                    {
                        TMonoSingleton<GameObjectPoolMgr>.S.Recycle(cell);
                        if (type == 1)
                        {
                            DataClassHandler<GameData>.data.AddDiamondNum(1);
                        }
                        else
                        {
                            PlayerInfoMgr.AddCoins(1);
                        }
                    });
                }, Random.Range(0f, 0.4f));
            }
        }

        /// <summary>
        /// A click effect on the button, given back to the pool after half a second.
        /// </summary>
        public static void LoadOnClickEffect(Transform parent)
        {
            GameObject effect = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("OnClickEffect");
            effect.transform.SetParent(parent, false);
            effect.transform.localPosition = Vector3.zero;
            TMonoSingleton<Timer>.S.Post2Scale(a =>
            {
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(effect);
            }, 0.5f);
        }
    }
}
