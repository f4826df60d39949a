/*
 * A Unity component that exposes an inspector-editable, serialized list of colours.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorPick : MonoBehaviour
{
    /// <summary>
    /// 各季节的草的颜色
    /// </summary>
   public List<Color> SeasonColor = new List<Color>();
}
