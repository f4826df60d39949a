/*
 * A component holding a serialized array of toggles set in the Inspector, with no behavior of its
 * own.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MyFuncControlTest : MonoBehaviour
    {

        [SerializeField]
        private Toggle[] toggles;
    }
}
