// Stand-in for the Unity engine's Transform and RectTransform: parent-relative translation; rotation and scale are the object's own.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = (object)m_Parent == null ? value : value - m_Parent.position; }
        }

        private Vector3 m_EulerAngles;

        // Read back within 0 to 360, as Unity does.
        public Vector3 eulerAngles
        {
            get { return new Vector3(Within360(m_EulerAngles.x), Within360(m_EulerAngles.y), Within360(m_EulerAngles.z)); }
            set { m_EulerAngles = value; }
        }

        private static float Within360(float angle)
        {
            angle %= 360f;
            return angle < 0f ? angle + 360f : angle;
        }

        /// <summary>
        /// Setter only, unlike Unity, where localRotation can also be read.
        /// </summary>
        public Quaternion localRotation
        {
            set { eulerAngles = value.eulerAngles; }
        }

        public Vector3 localScale { get; set; } = Vector3.one;

        // Unity's convention: yaw about y, then pitch about x; roll does not move the forward axis.
        public Vector3 forward
        {
            get
            {
                float pitch = eulerAngles.x * Mathf.Deg2Rad;
                float yaw = eulerAngles.y * Mathf.Deg2Rad;
                return new Vector3(MathF.Sin(yaw) * MathF.Cos(pitch), -MathF.Sin(pitch), MathF.Cos(yaw) * MathF.Cos(pitch));
            }
            set
            {
                float length = value.magnitude;
                if (length <= 0f)
                {
                    return;
                }
                float yaw = MathF.Atan2(value.x, value.z) * Mathf.Rad2Deg;
                float pitch = -MathF.Asin(value.y / length) * Mathf.Rad2Deg;
                eulerAngles = new Vector3(pitch, yaw, 0f);
            }
        }

        /// <summary>
        /// Setter only, unlike Unity, where parent can also be read.
        /// </summary>
        public Transform parent
        {
            set { SetParent(value); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Scene.ChangeActivation(m_GameObject, () => Link(p));
            if (worldPositionStays)
            {
                position = world;
            }
        }

        internal void Link(Transform p)
        {
            if (ReferenceEquals(m_Parent, p))
            {
                return;
            }
            if ((object)m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = p;
            if ((object)p != null)
            {
                p.m_Children.Add(this);
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        // As the prefab would have it: children past the last one are created.
        public Transform GetChild(int index)
        {
            // Unity throws for an index past the last child; this stub never does.
            while (m_Children.Count <= index)
            {
                new GameObject("Child" + m_Children.Count, m_GameObject.m_InScene).m_Transform.Link(this);
            }
            return m_Children[index];
        }
    }

    /// <summary>
    /// Empty: none of Unity's anchors, pivot or size; it acts as a plain Transform.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
