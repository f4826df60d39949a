/*
 * A MonoBehaviour that declares an observable, key and print delegates, a key code array and a
 * time field, with no methods that use them.
 */
using UnityEngine;
using System;
using Ixberex;
using UniRx;
using LitJson;

namespace SydaTia.Game
{
    public class TestUniRx : MonoBehaviour
    {
        UniRx.IObservable<long> m_Observable;

        delegate bool KeyEvent(KeyCode key);

        event KeyEvent keyEvent;

        delegate void PrintFunc(long args);

        PrintFunc printFunc;

        System.Array keycodeArray;

        private float timeSinceStart;
    }
}
