using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Throws blades at the nearest live grass: one per tap with tap power and one ammo, and once
    /// auto fire is unlocked one a second with auto power and no ammo. GameCtrl calls Update every
    /// frame; spent blades come back through ReBack and are reused.
    /// </summary>
    public class Shooter
    {
        // The blades start in front of the field and are stopped once they fly farther than
        // FieldRadius from its centre.
        private static readonly Vector3 LaunchPos = new Vector3(0, 0, -3.2f);
        private const float FieldRadius = 3.6f;
        private const float BladeSpeed = 8f;

        public bool IsUIStop;
        public int WeaponId;

        private float m_LastAutoTime;
        private List<cut> m_LiveCuts = new List<cut>();
        private Stack<GameObject> m_Pool = new Stack<GameObject>();

        /// <summary>
        /// Ammo left, kept in the save.
        /// </summary>
        public int LastCount
        {
            get { return DataClassHandler<GameData>.data.GetShooterCount(); }
            set { DataClassHandler<GameData>.data.SetShooterCount(value); }
        }

        public void Update()
        {
            if (!IsUIStop)
            {
                GameData data = DataClassHandler<GameData>.data;
                if (Input.GetMouseButtonDown(0) && LastCount > 0
                    && Shoot(new BigInteger(TDManualStrengthTable.GetData(data.fireManualData.FireManLv).strength), true))
                {
                    LastCount -= 1;
                    ((NewGamingPanel)UIMgr.S.FindPanel(UIID.GamingPanel)).ShowShooterCount(LastCount);
                }

                if (data.fireAutomaticData.IsUnlock && Time.time - m_LastAutoTime >= 1f)
                {
                    m_LastAutoTime = Time.time;
                    Shoot(new BigInteger(TDAutoStrengthTable.GetData(data.fireAutomaticData.FireAutoLv).strength), false);
                }
            }

            // Backwards, because a blade that stops removes itself from the list.
            for (int i = m_LiveCuts.Count - 1; i >= 0; i--)
            {
                cut blade = m_LiveCuts[i];
                blade.CheckUpdate();
                if (blade.m_Model.activeSelf && Vector3.Distance(blade.Transform.position, Vector3.zero) > FieldRadius)
                {
                    blade.Stop();
                }
            }
        }

        /// <summary>
        /// Blades of the weapon in use go back to the pool; others are dropped.
        /// </summary>
        public void ReBack(cut blade)
        {
            m_LiveCuts.Remove(blade);
            if (blade.m_Model.name == "Blade" + WeaponId)
            {
                m_Pool.Push(blade.m_Model);
            }
            else
            {
                Object.Destroy(blade.m_Model);
            }
        }

        public void ChangeWeapon(int id)
        {
            WeaponId = id;
            while (m_Pool.Count > 0)
            {
                Object.Destroy(m_Pool.Pop());
            }
        }

        /// <summary>
        /// Skill 002 throws two blades side by side; skill 001 makes them cut every layer.
        /// Returns false when there is no grass to aim at.
        /// </summary>
        private bool Shoot(BigInteger power, bool isMain)
        {
            GameCtrl ctrl = TMonoSingleton<GameCtrl>.S;
            int count = ctrl.Skill2 == 1 ? 2 : 1;
            for (int k = 0; k < count; k++)
            {
                Vector3 from = LaunchPos + new Vector3((k - (count - 1) * 0.5f) * 0.4f, 0, 0);
                Transform target = NearestGrass(ctrl.GrassRoot.transform, from);
                if (target == null)
                {
                    return false;
                }

                cut blade = new cut(ctrl.Skill1 == 1, 0, TakeBlade(), WeaponId.ToString(), this, power, isMain, from);
                blade.Rig.velocity = (target.position - from).normalized * BladeSpeed;
                m_LiveCuts.Add(blade);
            }
            return true;
        }

        private Transform NearestGrass(Transform root, Vector3 from)
        {
            Transform nearest = null;
            float best = float.MaxValue;
            for (int i = 0; i < root.childCount; i++)
            {
                Transform grass = root.GetChild(i);
                float dis = Vector3.Distance(grass.position, from);
                if (dis < best)
                {
                    best = dis;
                    nearest = grass;
                }
            }
            return nearest;
        }

        private GameObject TakeBlade()
        {
            GameObject blade;
            if (m_Pool.Count > 0)
            {
                blade = m_Pool.Pop();
            }
            else
            {
                blade = new GameObject("Blade" + WeaponId);
                blade.AddComponent<Rigidbody>();
                GameObject model = Object.Instantiate(Resources.Load("Weapon" + WeaponId)) as GameObject;
                model.transform.SetParent(blade.transform, false);
            }
            blade.SetActive(true);
            return blade;
        }
    }
}
