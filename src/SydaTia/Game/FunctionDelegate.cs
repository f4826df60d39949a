/*
 * A scene component that stores itself in a static Instance and, every frame, invokes the
 * assignable Function callback while it is non-null.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class FunctionDelegate : MonoBehaviour
    {
        public static FunctionDelegate Instance;

        public function Function;

        private void Awake()
        {
            Instance = this;
        }

        private void Update()
        {
            if(Function !=null)
            Function();
        }
    }
}
