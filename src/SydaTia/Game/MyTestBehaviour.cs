/*
 * Keeps at most one global key-press subscription in a static field. Binding disposes the previous
 * subscription, then subscribes to every frame, filtered to frames where the key went down,
 * passing the long value EveryUpdate emits. BreakBinding logs an error and disposes the
 * subscription.
 */
using UnityEngine;
using System;
using Ixberex;
using UniRx;

namespace SydaTia.Game
{
    public static class MyTestBehaviour
    {
        public static IDisposable disposable;

        public static void BindingKeycodeEvent(KeyCode key, Action<long> value)
        {
            if (disposable != null)
            {
                disposable.Dispose();
            }
            disposable = UniRx.Observable.EveryUpdate()
              .Where(_ => Input.GetKeyDown(key))
              .Subscribe(value);
        }

        public static void ReBinding(KeyCode key, Action<long> value)
        {
            BreakBinding();
            BindingKeycodeEvent(key, value);
        }

        public static void BreakBinding()
        {
            Debug.LogError("Breaked");
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
