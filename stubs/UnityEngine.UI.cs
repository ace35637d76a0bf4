// Stand-in for Unity's uGUI package: the UnityEngine.UI and UnityEngine.EventSystems namespaces.
// Only the members the game's scripts use. Nothing is drawn and no pointer input is routed: the components
// hold their values (text, colour, sprite, fill, toggle state, ...) and raise their events when told to.
// Clicks are made by the host: Button -> onClick.Invoke() (when interactable and active), Toggle -> isOn = !isOn,
// EventTrigger -> OnPointerClick(new PointerEventData(EventSystem.current) { selectedObject = go }).
// Prefab JSON: the value members are backed by private m_* fields; the key "isOn" goes through the setter (and so
// raises onValueChanged), the key "m_IsOn" sets the stored state without an event, as a loaded scene does in Unity.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    /// <summary>The scene's event system; the last one enabled is current.</summary>
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;

        public static EventSystem current
        {
            get { return s_Current; }
        }

        void OnEnable()
        {
            s_Current = this;
        }
    }

    /// <summary>Data of an event sent to a UI object.</summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }

        /// <summary>The object the event is about (the clicked or dragged object).</summary>
        public GameObject selectedObject { get; set; }
    }

    /// <summary>Data of a pointer (touch/mouse) event.</summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }

        /// <summary>Pointer movement since the last event.</summary>
        public Vector2 delta { get; set; }
    }

    /// <summary>The kinds of event an EventTrigger entry can answer (values as in Unity).</summary>
    public enum EventTriggerType
    {
        PointerClick = 4,
        Drag = 5,
        BeginDrag = 13,
        EndDrag = 14,
    }

    /// <summary>Invokes the callbacks of its entries whose eventID matches the event it receives.</summary>
    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Triggers;

        public List<Entry> triggers
        {
            get
            {
                if (m_Triggers == null)
                    m_Triggers = new List<Entry>();
                return m_Triggers;
            }
            set { m_Triggers = value; }
        }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            List<Entry> entries = triggers;
            for (int i = 0; i < entries.Count; i++)
            {
                Entry entry = entries[i];
                if (entry != null && entry.eventID == id && entry.callback != null)
                    entry.callback.Invoke(eventData);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerClick, eventData);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            Execute(EventTriggerType.BeginDrag, eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Execute(EventTriggerType.Drag, eventData);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            Execute(EventTriggerType.EndDrag, eventData);
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Base of everything drawn on a canvas: holds its colour.</summary>
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>A sprite on the canvas.</summary>
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>Shown part of a filled image, clamped to 0..1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>Sizes the RectTransform to the sprite's pixel size. A placeholder sprite (no art) has no size,
        /// so then the size is kept.</summary>
        public void SetNativeSize()
        {
            if (m_Sprite == null)
                return;
            Rect r = m_Sprite.rect;
            if (r.width <= 0f || r.height <= 0f)
                return;
            RectTransform rt = GetComponent<RectTransform>();
            if (rt != null)
                rt.sizeDelta = new Vector2(r.width, r.height);
        }
    }

    /// <summary>A text label.</summary>
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }

    /// <summary>Base of the interactive controls.</summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Setting a different value stores it and raises onValueChanged with it.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                if (onValueChanged != null)
                    onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] float m_Size = 0.2f;

        /// <summary>Handle size as a fraction of the bar, clamped to 0..1.</summary>
        public float size
        {
            get { return m_Size; }
            set { m_Size = Mathf.Clamp01(value); }
        }
    }

    /// <summary>A scroll view. Nothing drags the content here; whenever the content's anchored position changes
    /// (moved by code or by a tween), onValueChanged is raised in LateUpdate with the scroll position
    /// (0..1 on each axis, from the content's and the view's sizes).</summary>
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] RectTransform m_Content;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        bool m_HasPrev;
        Vector2 m_PrevPosition;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        void LateUpdate()
        {
            if (m_Content == null)
                return;
            Vector2 pos = m_Content.anchoredPosition;
            if (m_HasPrev && pos == m_PrevPosition)
                return;
            bool changed = m_HasPrev;
            m_HasPrev = true;
            m_PrevPosition = pos;
            if (changed && m_OnValueChanged != null)
                m_OnValueChanged.Invoke(NormalizedPosition());
        }

        // Where the view's edge is within the content's scrollable range: 0 = left/bottom end, 1 = right/top end.
        Vector2 NormalizedPosition()
        {
            Vector3[] view = new Vector3[4];
            Vector3[] cont = new Vector3[4];
            GetComponent<RectTransform>().GetWorldCorners(view);
            m_Content.GetWorldCorners(cont);
            return new Vector2(Axis(view[0].x, view[2].x, cont[0].x, cont[2].x),
                               Axis(view[0].y, view[2].y, cont[0].y, cont[2].y));
        }

        static float Axis(float viewMin, float viewMax, float contentMin, float contentMax)
        {
            float range = (contentMax - contentMin) - (viewMax - viewMin);
            if (range <= 0f)
                return 0f;
            return (viewMin - contentMin) / range;
        }
    }

    /// <summary>Sizes its object to its content in Unity; here it only exists to be found and switched off.</summary>
    public class ContentSizeFitter : UIBehaviour
    {
    }

    /// <summary>Lays out its children in Unity; here the children keep the positions they are given.</summary>
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] float m_Spacing;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    /// <summary>Preferred size a layout gives this object (-1 = not set).</summary>
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] float m_PreferredWidth = -1f;
        [SerializeField] float m_PreferredHeight = -1f;

        public float preferredWidth
        {
            get { return m_PreferredWidth; }
            set { m_PreferredWidth = value; }
        }

        public float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }

    /// <summary>Drop-shadow effect on a graphic (nothing drawn here).</summary>
    public class Shadow : UIBehaviour
    {
    }

    public class Outline : Shadow
    {
    }
}
