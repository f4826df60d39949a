using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Loads assets from Resources. Sprites live at "atlas/sprite".
    /// </summary>
    public class ResLoader
    {
        public static ResLoader Allocate(string name, object strategy = null)
        {
            return new ResLoader();
        }

        public Sprite FindSprite(string atlas, string sprite)
        {
            return Resources.Load<Sprite>(atlas + "/" + sprite);
        }
    }

    /// <summary>
    /// Pools instances of resources by name: Allocate reuses a recycled one (shown again) or makes
    /// a new instance; Recycle hides it and keeps it under the pool.
    /// </summary>
    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private readonly Dictionary<string, Stack<GameObject>> m_Pools = new Dictionary<string, Stack<GameObject>>();

        public GameObject Allocate(string name)
        {
            Stack<GameObject> pool;
            if (m_Pools.TryGetValue(name, out pool) && pool.Count > 0)
            {
                GameObject pooled = pool.Pop();
                pooled.SetActive(true);
                return pooled;
            }
            GameObject go = UnityExtensions.LoadRes(name);
            go.name = name;
            return go;
        }

        public void Recycle(GameObject go)
        {
            if (go == null)
            {
                return; // destroyed with its parent: nothing to keep
            }
            go.SetActive(false);
            go.transform.SetParent(transform, false);
            Stack<GameObject> pool;
            if (!m_Pools.TryGetValue(go.name, out pool))
            {
                pool = new Stack<GameObject>();
                m_Pools.Add(go.name, pool);
            }
            pool.Push(go);
        }
    }
}
