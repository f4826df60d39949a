// Stand-in for the Unity engine's Transform and RectTransform: parent-relative translation; rotation and scale are the object's own.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
        [NonSerialized] internal Vector3 m_LocalPosition;
        [NonSerialized] internal Vector3 m_LocalEuler;
        [NonSerialized] internal Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = (object)m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalEuler; }
            set { m_LocalEuler = value; }
        }

        public Vector3 eulerAngles
        {
            get { return m_LocalEuler; }
            set { m_LocalEuler = value; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(m_LocalEuler); }
            set { m_LocalEuler = value.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(m_LocalEuler); }
            set { m_LocalEuler = value.eulerAngles; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        // Unity's convention: yaw about y, then pitch about x; roll does not move the forward axis.
        public Vector3 forward
        {
            get
            {
                float pitch = m_LocalEuler.x * Mathf.Deg2Rad;
                float yaw = m_LocalEuler.y * Mathf.Deg2Rad;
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
                m_LocalEuler = new Vector3(pitch, yaw, 0f);
            }
        }

        public Transform parent
        {
            get { return m_Parent; }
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
            while (m_Children.Count <= index)
            {
                GameObject child = new GameObject("Child" + m_Children.Count, m_GameObject.m_InScene, this is RectTransform);
                child.m_Transform.Link(this);
            }
            return m_Children[index];
        }

        // A name or a path of names ("a/b"); null when absent.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
    }
}
