// Stand-in for the Unity engine's player loop, clocks, input and coroutine types; UnityHost is the host's side of it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class UnityHost
    {
        // One frame: clocks, Start/Update, coroutines, tweens, observables, rigidbodies, destroys; then the frame's input is over.
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.unscaledDeltaTime = deltaTime;
            Time.time += deltaTime;
            Time.unscaledTime += deltaTime;
            Scene.RunBehaviours();
            Scene.StepCoroutines();
            DG.Tweening.TweenRunner.Step(deltaTime);
            UniRx.Observable.Step(Time.frameCount);
            Physics.StepBodies(deltaTime);
            Scene.ApplyDestroys();
            Input.s_Keys.Clear();
            Input.s_Buttons.Clear();
        }

        // Input.GetKeyDown(key) is true during the next Step.
        public static void PressKey(KeyCode key)
        {
            Input.s_Keys.Add(key);
        }

        // Input.GetMouseButtonDown/GetMouseButton(button) are true during the next Step, at that position.
        public static void PressMouse(int button, Vector3 position)
        {
            Input.s_Buttons.Add(button);
            Input.mousePosition = position;
        }

        public static void Reset()
        {
            Scene.Clear();
            Time.frameCount = 0;
            Time.deltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            Time.time = 0f;
            Time.unscaledTime = 0f;
            Input.s_Keys.Clear();
            Input.s_Buttons.Clear();
            Input.mousePosition = Vector3.zero;
            DG.Tweening.TweenRunner.Clear();
            UniRx.Observable.Clear();
            AdNetwork.AdNetworkSdk.Reset();
            PlayerPrefs.s_Values = null;
            Resources.s_Cache.Clear();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> s_Buttons = new HashSet<int>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_Buttons.Contains(button);
        }

        // A press lasts one frame here.
        public static bool GetMouseButton(int button)
        {
            return s_Buttons.Contains(button);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool m_IsDone;

        public bool isDone
        {
            get { return m_IsDone; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }
}
