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

        // Emits the frame count once a frame.
        public static IObservable<long> EveryUpdate()
        {
            return new EveryUpdateObservable();
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new WhereObservable<T>(source, predicate);
        }

        // Called by UnityHost.Step once a frame with the frame count.
        internal static void Step(long frameCount)
        {
            foreach (FrameSubscription subscription in s_Subscriptions.ToArray())
            {
                if (!subscription.m_Disposed)
                {
                    subscription.m_OnNext(frameCount);
                }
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
            internal bool m_Disposed;

            public void Dispose()
            {
                m_Disposed = true;
                s_Subscriptions.Remove(this);
            }
        }

        private class EveryUpdateObservable : IObservable<long>
        {
            public System.IDisposable Subscribe(Action<long> onNext)
            {
                FrameSubscription subscription = new FrameSubscription { m_OnNext = onNext };
                s_Subscriptions.Add(subscription);
                return subscription;
            }
        }

        private class WhereObservable<T> : IObservable<T>
        {
            private readonly IObservable<T> m_Source;
            private readonly Func<T, bool> m_Predicate;

            public WhereObservable(IObservable<T> source, Func<T, bool> predicate)
            {
                m_Source = source;
                m_Predicate = predicate;
            }

            public System.IDisposable Subscribe(Action<T> onNext)
            {
                return m_Source.Subscribe(value =>
                {
                    if (m_Predicate(value))
                    {
                        onNext(value);
                    }
                });
            }
        }
    }
}
