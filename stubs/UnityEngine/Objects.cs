// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class Object
    {
        internal bool m_Destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        // The project only copies GameObjects.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)Scene.Copy((GameObject)(Object)original, parent);
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            Scene.s_PendingDestroy.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Scene.s_Objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.m_Components)
                    {
                        if (c is T found)
                        {
                            return found;
                        }
                    }
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;

        public GameObject(string name) : this(name, true)
        {
        }

        // Every object has a RectTransform here: the UI objects need one, and nothing asks the others for a plain Transform.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_InScene = inScene;
            if (inScene)
            {
                Scene.s_Objects.Add(this);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return m_InScene && !m_Destroyed && m_ActiveSelf
                    && ((object)m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf != value)
            {
                Scene.ChangeActivation(this, () => m_ActiveSelf = value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T), true);
        }

        public Component AddComponent(Type componentType)
        {
            return AddComponent(componentType, true);
        }

        internal Component AddComponent(Type type, bool fill)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is BoxCollider collider)
            {
                Physics.s_Colliders.Add(collider);
            }
            if (c is Rigidbody body)
            {
                Physics.s_Bodies.Add(body);
            }
            if (fill)
            {
                Scene.Fill(c);
            }
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                Scene.Activate(mb);
            }
            return c;
        }

        // As the prefab would have it: an absent component is added.
        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            return Own(type) ?? AddComponent(type, true);
        }

        private Component Own(Type type)
        {
            return m_Components.Find(c => !c.m_Destroyed && type.IsInstanceOfType(c));
        }

        private Component FindInChildren(Type type)
        {
            Component found = Own(type);
            for (int i = 0; (object)found == null && i < m_Transform.m_Children.Count; i++)
            {
                found = m_Transform.m_Children[i].m_GameObject.FindInChildren(type);
            }
            return found;
        }

        // Searches this object and its children; an absent component is added to this object.
        public T GetComponentInChildren<T>()
        {
            return (T)(object)(FindInChildren(typeof(T)) ?? AddComponent(typeof(T), true));
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.m_Transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;

        // Runs the routine at once up to its first yield, then once a frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            if (Scene.Advance(co))
            {
                Scene.s_Coroutines.Add(co);
            }
            return co;
        }

        public void StopAllCoroutines()
        {
            Scene.s_Coroutines.RemoveAll(co => co.m_Owner == this);
        }
    }
}
