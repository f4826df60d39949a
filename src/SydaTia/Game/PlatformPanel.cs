/*
 * A platform panel with no members of its own; its behavior comes entirely from BasePlatformPanel.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class PlatformPanel : BasePlatformPanel
    {
    }
}
