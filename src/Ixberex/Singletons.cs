using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A plain singleton, created on first use.
    /// </summary>
    public class TSingleton<T> where T : TSingleton<T>
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = (T)Activator.CreateInstance(typeof(T), true);
                }
                return s_Instance;
            }
        }
    }

    /// <summary>
    /// A behaviour singleton: the live instance, else one found in the scene, else a new object
    /// carrying it. OnSingletonInit runs once for each instance handed out.
    /// </summary>
    public class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    T instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    // Awake of the new instance may already have asked for S and set it up.
                    if (s_Instance == null)
                    {
                        s_Instance = instance;
                        instance.OnSingletonInit();
                    }
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }
}
