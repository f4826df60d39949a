// Stand-in for the Unity engine's UI: events, pointer handlers, Graphic/Text/Image, Selectable/Button/Toggle, ScrollRect.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            m_Calls.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray())
            {
                call();
            }
        }
    }

    /// <summary>
    /// No RemoveListener here, unlike Unity's UnityEvent&lt;T0&gt;.
    /// </summary>
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    /// <summary>
    /// Empty, unlike Unity's, which carries position and button.
    /// </summary>
    public class PointerEventData
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";

        public int fontSize { get; set; }
    }

    public class Image : Graphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // There are no pixel sizes here: nothing to fit.
        public void SetNativeSize()
        {
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        // Read-only: a copy made by Instantiate gets its own, without the original's listeners.
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    /// <summary>
    /// Empty: no isOn or onValueChanged, unlike Unity's Toggle.
    /// </summary>
    public class Toggle : Selectable
    {
    }

    public class ScrollRect : MonoBehaviour
    {
        // Filled like any serialized reference: a child of the scroll view.
        public RectTransform content;

        private float m_HorizontalNormalizedPosition;

        public UnityEvent<Vector2> onValueChanged { get; } = new UnityEvent<Vector2>();

        // As in Unity, setting the position raises onValueChanged.
        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set
            {
                // Kept as given, moving no content; Unity moves the content and derives the value
                // back from content and view bounds.
                m_HorizontalNormalizedPosition = value;
                onValueChanged.Invoke(new Vector2(value, 0f));
            }
        }
    }
}
