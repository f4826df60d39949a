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
            Time.time += deltaTime;
            Scene.RunBehaviours();
            Scene.StepCoroutines();
            DG.Tweening.TweenRunner.Step(deltaTime);
            UniRx.Observable.Step();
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

        // Input.GetMouseButtonDown(button) is true during the next Step; nothing reads the position.
        public static void PressMouse(int button, Vector3 position)
        {
            Input.s_Buttons.Add(button);
        }

        public static void Reset()
        {
            Scene.Clear();
            Time.frameCount = 0;
            Time.deltaTime = 0f;
            Time.time = 0f;
            Input.s_Keys.Clear();
            Input.s_Buttons.Clear();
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
        public static int frameCount { get; internal set; }

        // No time scale here.
        public static float unscaledTime
        {
            get { return time; }
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> s_Buttons = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_Buttons.Contains(button);
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        B = 98,
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal volatile bool m_IsDone;

        public bool isDone
        {
            get { return m_IsDone; }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal object m_Wait;
        internal float m_ResumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }
}
