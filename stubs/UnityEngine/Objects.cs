// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    public class Object
    {
        [NonSerialized] internal bool m_Destroyed;
        private string m_Name;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject;
            Component component = original as Component;
            if (component != null)
            {
                source = component.gameObject;
            }
            if (source == null)
            {
                Material material = original as Material;
                return (T)(material != null ? new Material(material) : original.MemberwiseClone());
            }
            Dictionary<Object, Object> map = Scene.Copy(source, parent);
            return (T)map[original];
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            Scene.MarkDestroy(obj);
        }

        // There is one scene only: nothing to do.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Scene.s_Objects)
            {
                if (!go.m_Destroyed && go.activeInHierarchy)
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
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_InScene;
        private string m_Tag = "Untagged";
        private int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true, false)
        {
        }

        internal GameObject(string name, bool inScene, bool rect)
        {
            this.name = name;
            m_Transform = rect ? new RectTransform() : new Transform();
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

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        public int layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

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
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform))
                {
                    MakeRect();
                }
                return m_Transform;
            }
            if (typeof(UIBehaviour).IsAssignableFrom(type))
            {
                MakeRect();
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is Collider collider)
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

        // Objects carrying a UI component have a RectTransform: the plain one is replaced.
        internal void MakeRect()
        {
            if (m_Transform is RectTransform)
            {
                return;
            }
            Transform old = m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalEuler = old.m_LocalEuler;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if ((object)old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
        }

        // As the prefab would have it: an absent component is added.
        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                return AddComponent(type, true);
            }
            return null;
        }

        internal Component FindInChildren(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                Component found = child.m_GameObject.FindInChildren(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // Searches this object and its children; an absent component is added to this object.
        public T GetComponentInChildren<T>()
        {
            Component found = FindInChildren(typeof(T));
            return (T)(object)(found ?? GetComponent(typeof(T)));
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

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
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && m_GameObject.activeInHierarchy && mb.m_Awoken)
                {
                    Scene.Call(mb, value ? Scene.OnEnable : Scene.OnDisable);
                }
            }
        }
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
