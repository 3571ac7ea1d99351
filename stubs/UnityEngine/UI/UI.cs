// A plain stand-in for Unity's UnityEngine.UI: nothing is drawn; the graphics keep what the game sets.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        // fields, so that prefab descriptions can set them by name
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        private float _mFillAmount = 1f;

        public float fillAmount
        {
            get { return _mFillAmount; }
            set { _mFillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Nothing is drawn, and the placeholder sprites have no size: the rect keeps its size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        [SerializeField]
        private Graphic m_TargetGraphic;

        /// <summary>
        /// The graphic the button tints: as Unity's Reset, the Image on the same object when none is set.
        /// </summary>
        public Graphic targetGraphic
        {
            get { return m_TargetGraphic ??= GetComponent<Image>(); }
            set { m_TargetGraphic = value; }
        }

        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public virtual bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        // not serialized: a copy made by Instantiate starts with no listeners, as in Unity
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>
        /// What a click does (HostPointer): onClick when the button is active and interactable.
        /// </summary>
        internal void Press()
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    /// <summary>
    /// The content moves only when set: by the host's scroll or by the game; onValueChanged fires in
    /// LateUpdate after a move by the game (as Unity checks) and at once on the host's scroll.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;

        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        private Vector2 _mPrevPosition;

        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>
        /// (0, y): y is 0 at the bottom, 1 at the top, from how far the content is pushed up beyond the view.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get
            {
                float hidden = content.rect.height - ((RectTransform)transform).rect.height;
                return new Vector2(0f, hidden <= 0 ? 0f : Mathf.Clamp01(1f - content.anchoredPosition.y / hidden));
            }
        }

        private void LateUpdate()
        {
            if (content != null && content.anchoredPosition != _mPrevPosition) ContentMoved();
        }

        internal void ContentMoved()
        {
            _mPrevPosition = content.anchoredPosition;
            m_OnValueChanged.Invoke(normalizedPosition);
        }
    }
}
