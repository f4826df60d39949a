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
                    s_Instance = Activator.CreateInstance<T>();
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
                    s_Instance = FindObjectOfType<T>();
                    if (s_Instance == null)
                    {
                        s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    s_Instance.OnSingletonInit();
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }
}
