using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// One grass piece: how many layers are still standing.
    /// </summary>
    public class GrassPlies : MonoBehaviour
    {
        public int PliesCount;
    }
}
