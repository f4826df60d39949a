// Replacement for UniRx: the few observables the project's code uses, driven by the stand-in engine's frame loop.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IObservable<T>
    {
        // Calls onNext with each value until the returned handle is disposed.
        System.IDisposable Subscribe(Action<T> onNext);
    }

    public static class Observable
    {
        private static readonly List<FrameSubscription> s_Subscriptions = new List<FrameSubscription>();

        // Emits a counter once a frame, from 0 at each subscription.
        public static IObservable<long> EveryUpdate()
        {
            return new AnonymousObservable<long>(onNext =>
            {
                FrameSubscription subscription = new FrameSubscription { m_OnNext = onNext };
                s_Subscriptions.Add(subscription);
                return subscription;
            });
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new AnonymousObservable<T>(onNext => source.Subscribe(value =>
            {
                if (predicate(value))
                {
                    onNext(value);
                }
            }));
        }

        // Called by UnityHost.Step once a frame.
        internal static void Step()
        {
            foreach (FrameSubscription subscription in s_Subscriptions.ToArray())
            {
                subscription.m_OnNext(subscription.m_Count++);
            }
        }

        // Called by UnityHost.Reset: drops every subscription.
        internal static void Clear()
        {
            s_Subscriptions.Clear();
        }

        private class FrameSubscription : System.IDisposable
        {
            internal Action<long> m_OnNext;
            internal long m_Count;

            public void Dispose()
            {
                s_Subscriptions.Remove(this);
            }
        }

        private class AnonymousObservable<T> : IObservable<T>
        {
            private readonly Func<Action<T>, System.IDisposable> m_Subscribe;

            public AnonymousObservable(Func<Action<T>, System.IDisposable> subscribe)
            {
                m_Subscribe = subscribe;
            }

            public System.IDisposable Subscribe(Action<T> onNext)
            {
                return m_Subscribe(onNext);
            }
        }
    }
}
