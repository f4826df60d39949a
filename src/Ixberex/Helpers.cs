/*
 * Small static helpers: logging through Unity's Debug, string splitting, a random range, short
 * money text, and Unity shortcuts for instancing resources, delayed calls, RectTransform access
 * and scroll tweens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public static class Log
    {
        public static void i(string msg)
        {
            Debug.Log(msg);
        }

        public static void w(string msg)
        {
            Debug.LogWarning(msg);
        }

        public static void e(string msg)
        {
            Debug.LogError(msg);
        }
    }

    public static class Helper
    {
        public static List<string> String2ListString(string str, string separator)
        {
            // Empty pieces are kept: "a,,b" gives "a", "", "b", and "" gives one empty entry.
            return new List<string>(str.Split(new string[] { separator }, StringSplitOptions.None));
        }
    }

    public static class RandomHelper
    {
        // As Unity's: max is excluded.
        public static int Range(int min, int max)
        {
            // Range(0, 3) returns 0, 1 or 2.
            return UnityEngine.Random.Range(min, max);
        }
    }

    public static class StringHelper
    {
        private static readonly string[] s_Units = { "", "K", "M", "B", "T" };

        /// <summary>
        /// Short money text (amounts are never negative): 999 stays "999", 1234 is "1.23K", then
        /// M, B, T, and past T two letters a thousand apart: "aa", "ab", ... "az", "ba"... Decimals
        /// are cut, not rounded.
        /// </summary>
        public static string FormatBigMoney(this BigInteger value)
        {
            string digits = value.ToString();
            // Counts the three-digit groups after the leading one: 4 to 6 digits give 1 (K), 7 to
            // 9 give 2 (M); up to 3 digits give 0 and the text is returned unchanged.
            int group = (digits.Length - 1) / 3;
            if (group == 0)
            {
                return digits;
            }
            int intLength = digits.Length - group * 3;
            // The two digits after the leading part, trailing zeros dropped: 1234 gives "23", 1205
            // gives "2" so "1.2K", 1000 gives "" so "1K". A group of 1 or more means at least
            // three digits follow.
            string fraction = digits.Substring(intLength, 2).TrimEnd('0');
            string unit;
            if (group < s_Units.Length)
            {
                unit = s_Units[group];
            }
            else
            {
                // Group 5 (16 to 18 digits) gives k = 0 and "aa", group 6 gives "ab", group 31
                // gives "ba".
                int k = group - s_Units.Length;
                unit = new string(new char[] { (char)('a' + k / 26), (char)('a' + k % 26) });
            }
            return digits.Substring(0, intLength) + (fraction.Length > 0 ? "." + fraction : "") + unit;
        }

        public static string FormatBigBonus(BigInteger value)
        {
            return FormatBigMoney(value);
        }
    }

    public static class UnityExtensions
    {
        public static GameObject LoadRes(string path)
        {
            return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path));
        }

        public static void CallWithDelay(this MonoBehaviour behaviour, Action action, float delay)
        {
            // The coroutine runs on behaviour, so action never runs if that object is destroyed or
            // deactivated first; the wait counts scaled game time.
            behaviour.StartCoroutine(DelayCall(action, delay));
        }

        private static IEnumerator DelayCall(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        public static RectTransform rectTransform(this Component component)
        {
            // Null when the transform is not a RectTransform.
            return component.transform as RectTransform;
        }

        public static void DoScrollHorizontal(this ScrollRect scrollRect, float pos, float duration)
        {
            // Tweens the normalized position, where 0 is the left edge and 1 the right.
            DOTween.To(() => scrollRect.horizontalNormalizedPosition, v => scrollRect.horizontalNormalizedPosition = v, pos, duration);
        }
    }
}
