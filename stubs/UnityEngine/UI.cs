// Stands in for the Unity engine's UI (UnityEngine.UI and the canvas): controls hold their values and raise their events;
// nothing is drawn and layout groups place no children.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        /// <summary>
        /// The body is empty, so the alpha is neither stored nor shown, unlike Unity, where it sets
        /// the alpha the renderer draws with. A toggle's graphic therefore changes nothing visible
        /// here.
        /// </summary>
        public void SetAlpha(float alpha) { }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public struct UIVertex { }

    public struct UICharInfo
    {
        public float charWidth;
    }

    /// <summary>Lays text out as the UI's estimate does: each character half the font size wide.</summary>
    public class TextGenerator
    {
        readonly Func<string> m_Text;
        readonly Func<int> m_FontSize;
        internal TextGenerator(Func<string> text, Func<int> fontSize) { m_Text = text; m_FontSize = fontSize; }
        public TextGenerator() : this(() => "", () => 14) { }
        public UICharInfo[] GetCharactersArray()
        {
            string text = m_Text() ?? "";
            float width = m_FontSize() * 0.5f;
            var chars = new UICharInfo[text.Length];
            for (int i = 0; i < text.Length; i++) chars[i] = new UICharInfo { charWidth = text[i] == '\n' ? 0f : width };
            return chars;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Something shown on the canvas: holds its colour and material.</summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultUI;
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;

        public static Material defaultGraphicMaterial => s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" });
        public virtual Material defaultMaterial => defaultGraphicMaterial;
        public virtual Material material { get => m_Material ?? defaultMaterial; set => m_Material = value; }
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        public virtual void SetNativeSize() { }
        /// <summary>
        /// These register methods and their unregister pairs keep no callbacks, so a registered
        /// action is never called. In Unity the action runs when the graphic's layout, vertices or
        /// material are marked dirty.
        /// </summary>
        public virtual void RegisterDirtyLayoutCallback(UnityAction action) { }
        public virtual void UnregisterDirtyLayoutCallback(UnityAction action) { }
        public virtual void RegisterDirtyVerticesCallback(UnityAction action) { }
        public virtual void UnregisterDirtyVerticesCallback(UnityAction action) { }
        public virtual void RegisterDirtyMaterialCallback(UnityAction action) { }
        public virtual void UnregisterDirtyMaterialCallback(UnityAction action) { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] int m_FontSize = 14;

        public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
        public float lineSpacing { get; set; } = 1f;
        /// <summary>
        /// Builds a new generator on every read, unlike Unity, which keeps one cached instance per
        /// Text. The generator reads the text and font size through delegates, so it still sees
        /// later changes.
        /// </summary>
        public TextGenerator cachedTextGenerator => new TextGenerator(() => m_Text, () => m_FontSize);
        public TextGenerator cachedTextGeneratorForLayout => cachedTextGenerator;

        /// <summary>Estimates: half the font size per character, one font size per line.</summary>
        public virtual float preferredWidth => (m_Text ?? "").Split('\n').Select(l => l.Length).DefaultIfEmpty(0).Max() * m_FontSize * 0.5f;
        public virtual float preferredHeight => (m_Text ?? "").Split('\n').Length * m_FontSize * lineSpacing;
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [NonSerialized] Sprite m_OverrideSprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => m_OverrideSprite ?? m_Sprite; set => m_OverrideSprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public override void SetNativeSize()
        {
            if (overrideSprite == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            // The sprite's rect size is used as it is, unlike Unity, which divides it by the
            // image's pixels-per-unit ratio. For a sprite at 200 pixels per unit on a canvas whose
            // reference is 100, Unity gives half this size.
            rectTransform.sizeDelta = overrideSprite.rect.size;
        }
        public virtual float preferredWidth => overrideSprite?.rect.width ?? 0f;
    }

    /// <summary>A control that can be interacted with; not interactable when it or a parent CanvasGroup says so.</summary>
    [DisallowMultipleComponent]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, ISelectHandler, IDeselectHandler
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled)
                {
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) break;
                }
            }
            return true;
        }

        protected override void Awake() { if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>(); }

        public virtual void Select()
        {
            if (EventSystem.current != null && !EventSystem.current.alreadySelecting) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>
        /// Any pointer button selects the control here, unlike Unity, whose Selectable ignores a
        /// press with any button but the left.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { if (IsInteractable()) Select(); }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        protected Button() { }

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
        /// <summary>A click with the left button presses the button when it is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            Press();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        protected Toggle() { }

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group?.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null && IsActive())
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn) m_Group.NotifyToggleOn(this);
                }
            }
        }

        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this, sendCallback);
            }
            graphic?.canvasRenderer.SetAlpha(m_IsOn ? 1f : 0f);
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        void InternalToggle()
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
                if (m_IsOn) m_Group.NotifyToggleOn(this);
            }
        }
        protected override void OnDisable()
        {
            m_Group?.UnregisterToggle(this);
            base.OnDisable();
        }

        /// <summary>A click with the left button flips the toggle (a group that allows no switch-off keeps one on).</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            InternalToggle();
        }
    }

    /// <summary>Keeps at most one of its toggles on.</summary>
    [DisallowMultipleComponent]
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        readonly List<Toggle> m_Toggles = new List<Toggle>();

        protected ToggleGroup() { }

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        public void NotifyToggleOn(Toggle toggle) => NotifyToggleOn(toggle, true);
        /// <summary>
        /// A toggle that is not registered in the group is accepted and still switches the others
        /// off, unlike Unity, which throws an ArgumentException for a toggle outside the group.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (Toggle t in m_Toggles.ToArray())
                if (t != toggle)
                {
                    if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
                }
        }
        public void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);
        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public bool AnyTogglesOn() => m_Toggles.Any(t => t.isOn);
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        protected Slider() { }

        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value); } }
        public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value); }
        public float normalizedValue
        {
            get => Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value);
            set => this.value = Mathf.Lerp(minValue, maxValue, value);
        }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        float Clamp(float input)
        {
            float v = Mathf.Clamp(input, minValue, maxValue);
            return m_WholeNumbers ? Mathf.Round(v) : v;
        }
        protected virtual void Set(float input, bool sendCallback = true)
        {
            float v = Clamp(input);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

        protected Scrollbar() { }

        public float value { get => m_Value; set => Set(value); }
        public ScrollEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        void Set(float input, bool sendCallback = true)
        {
            float old = value;
            m_Value = Mathf.Clamp01(input);
            if (sendCallback && old != value) m_OnValueChanged.Invoke(value);
        }
    }

    /// <summary>
    /// Scrolls its content inside its own rect: the normalized positions and a drag move the content, a drag within the
    /// content's reach past the view (where elasticity would bring it back); no inertia is simulated.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        protected ScrollRect() { }

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        RectTransform ViewRect => (RectTransform)transform;

        /// <summary>The content's rect in the view's space.</summary>
        Rect ContentBounds()
        {
            Rect r = m_Content.rect;
            Vector3 a = ViewRect.InverseTransformPoint(m_Content.TransformPoint(r.min));
            Vector3 b = ViewRect.InverseTransformPoint(m_Content.TransformPoint(r.max));
            return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
        }

        float GetNormalized(int axis)
        {
            if (m_Content == null) return 0f;
            Rect view = ViewRect.rect, c = ContentBounds();
            float hidden = c.size[axis] - view.size[axis];
            if (hidden <= 0f) return view.min[axis] > c.min[axis] ? 1f : 0f;
            return (view.min[axis] - c.min[axis]) / hidden;
        }

        void SetNormalized(float value, int axis)
        {
            if (m_Content == null) return;
            Rect view = ViewRect.rect, c = ContentBounds();
            float hidden = c.size[axis] - view.size[axis];
            float offset = view.min[axis] - value * hidden - c.min[axis];
            if (Mathf.Abs(offset) <= 0.001f) return;
            Vector2 p = m_Content.anchoredPosition;
            p[axis] += offset;
            m_Content.anchoredPosition = p;
            // onValueChanged is raised at once, both here and in OnDrag, unlike Unity, which
            // raises it from LateUpdate after the content has moved.
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get => GetNormalized(0); set => SetNormalized(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalized(1); set => SetNormalized(value, 1); }

        public virtual void StopMovement() { }

        Vector2 m_PointerStartPosition, m_ContentStartPosition;

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            m_PointerStartPosition = eventData.position;
            if (m_Content != null) m_ContentStartPosition = m_Content.anchoredPosition;
        }

        /// <summary>The content follows the pointer on the axes that scroll, as far as it reaches past the view.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Content == null) return;
            Vector2 before = m_Content.anchoredPosition;
            for (int axis = 0; axis < 2; axis++)
            {
                if (!(axis == 0 ? m_Horizontal : m_Vertical)) continue;
                Rect view = ViewRect.rect, c = ContentBounds();
                float hidden = c.size[axis] - view.size[axis];
                if (hidden <= 0f) continue;
                float wanted = m_ContentStartPosition[axis] + eventData.position[axis] - m_PointerStartPosition[axis];
                float min = Mathf.Clamp(c.min[axis] + wanted - m_Content.anchoredPosition[axis], view.min[axis] - hidden, view.min[axis]);
                Vector2 p = m_Content.anchoredPosition;
                p[axis] += min - c.min[axis];
                m_Content.anchoredPosition = p;
            }
            if (m_Content.anchoredPosition != before) m_OnValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal) position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
            if (position == m_Content.anchoredPosition) return;
            m_Content.anchoredPosition = position;
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public enum ContentType { Standard = 0, Password = 7 }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] protected Text m_TextComponent;
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [NonSerialized] bool m_Focused;

        protected InputField() { }

        /// <summary>Setting it shows it on the text component and raises onValueChanged.</summary>
        public string text { get => m_Text; set => SetText(value, true); }
        void SetText(string value, bool sendCallback)
        {
            value = value ?? "";
            if (m_Text == value) return;
            m_Text = value;
            if (m_TextComponent != null) m_TextComponent.text = contentType == ContentType.Password ? new string(asteriskChar, value.Length) : value;
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }

        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public ContentType contentType { get; set; }
        public char asteriskChar { get; set; } = '*';

        /// <summary>
        /// Focus is taken at once, unlike Unity, which only marks the field to activate on its next
        /// update and also needs a text component with a font.
        /// </summary>
        public void ActivateInputField() { if (IsActive() && IsInteractable()) m_Focused = true; }
        /// <summary>Ends editing: raises onEndEdit with the text when the field was focused.</summary>
        public void DeactivateInputField()
        {
            if (!m_Focused) return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }
        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
        /// <summary>
        /// Any pointer button focuses the field here, unlike Unity, which ignores clicks with any
        /// button but the left.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
        /// <summary>
        /// Focus is dropped without raising onEndEdit, unlike Unity, whose OnDisable deactivates
        /// the field and so ends the edit.
        /// </summary>
        protected override void OnDisable() { m_Focused = false; base.OnDisable(); }
    }

    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public string text { get; set; }
        }

        [SerializeField] int m_Value;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        protected Dropdown() { }

        public Text captionText { get; set; }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public int value { get => m_Value; set => Set(value, true); }
        void Set(int input, bool sendCallback)
        {
            int v = Mathf.Clamp(input, 0, Math.Max(0, m_Options.Count - 1));
            if (v == m_Value) return;
            m_Value = v;
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }
        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Value < m_Options.Count ? m_Options[m_Value].text ?? "" : "";
        }
        /// <summary>
        /// The body is empty, so no option list is built or shown, unlike Unity, which creates the
        /// dropdown list of options.
        /// </summary>
        public void Show() { }
        public virtual void OnPointerClick(PointerEventData eventData) => Show();
    }

    public class LayoutElement : UIBehaviour
    {
        public virtual float minWidth { get; set; } = -1f;
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        protected GridLayoutGroup() { }
    }
}
