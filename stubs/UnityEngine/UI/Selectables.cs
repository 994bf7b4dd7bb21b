// Stand-in for the Unity engine (Unity 4.6 shapes): uGUI selectables. State transitions run as in
// Unity (the tint itself is not drawn); Button, Toggle, InputField and Slider keep and report values.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        [SerializeField]
        private Color m_NormalColor;
        [SerializeField]
        private Color m_HighlightedColor;
        [SerializeField]
        private Color m_PressedColor;
        [SerializeField]
        private Color m_DisabledColor;
        [SerializeField]
        private float m_ColorMultiplier;
        [SerializeField]
        private float m_FadeDuration;

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
        public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
        public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }
        public float colorMultiplier { get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }
        public float fadeDuration { get { return m_FadeDuration; } set { m_FadeDuration = value; } }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block = new ColorBlock();
                block.m_NormalColor = new Color(1f, 1f, 1f, 1f);
                block.m_HighlightedColor = new Color(245f / 255f, 245f / 255f, 245f / 255f, 1f);
                block.m_PressedColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f);
                block.m_DisabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f);
                block.m_ColorMultiplier = 1f;
                block.m_FadeDuration = 0.1f;
                return block;
            }
        }
    }

    [Serializable]
    public struct SpriteState
    {
        [SerializeField]
        private Sprite m_HighlightedSprite;
        [SerializeField]
        private Sprite m_PressedSprite;
        [SerializeField]
        private Sprite m_DisabledSprite;

        public Sprite highlightedSprite { get { return m_HighlightedSprite; } set { m_HighlightedSprite = value; } }
        public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }
        public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }
    }

    [Serializable]
    public class AnimationTriggers
    {
        [SerializeField]
        private string m_NormalTrigger = "Normal";
        [SerializeField]
        private string m_HighlightedTrigger = "Highlighted";
        [SerializeField]
        private string m_PressedTrigger = "Pressed";
        [SerializeField]
        private string m_DisabledTrigger = "Disabled";

        public string normalTrigger { get { return m_NormalTrigger; } set { m_NormalTrigger = value; } }
        public string highlightedTrigger { get { return m_HighlightedTrigger; } set { m_HighlightedTrigger = value; } }
        public string pressedTrigger { get { return m_PressedTrigger; } set { m_PressedTrigger = value; } }
        public string disabledTrigger { get { return m_DisabledTrigger; } set { m_DisabledTrigger = value; } }
    }

    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Disabled
        }

        [SerializeField]
        private Transition m_Transition = Transition.ColorTint;
        [SerializeField]
        private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField]
        private SpriteState m_SpriteState;
        [SerializeField]
        private AnimationTriggers m_AnimationTriggers = new AnimationTriggers();
        [SerializeField]
        private bool m_Interactable = true;
        [SerializeField]
        private Graphic m_TargetGraphic;

        // Runtime state, not copied by Instantiate.
        [NonSerialized]
        private SelectionState m_CurrentSelectionState;
        [NonSerialized]
        private bool m_IsPointerInside;
        [NonSerialized]
        private bool m_IsPointerDown;
        [NonSerialized]
        private bool m_HasSelection;

        public Transition transition { get { return m_Transition; } set { m_Transition = value; OnSetProperty(); } }
        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; OnSetProperty(); } }
        public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; OnSetProperty(); } }
        public AnimationTriggers animationTriggers { get { return m_AnimationTriggers; } set { m_AnimationTriggers = value; OnSetProperty(); } }
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; OnSetProperty(); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; OnSetProperty(); } }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        public Animator animator
        {
            get { return GetComponent<Animator>(); }
        }

        protected SelectionState currentSelectionState
        {
            get { return m_CurrentSelectionState; }
        }

        protected override void Awake()
        {
            if (m_TargetGraphic == null)
            {
                m_TargetGraphic = GetComponent<Graphic>();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_CurrentSelectionState = m_HasSelection ? SelectionState.Highlighted : SelectionState.Normal;
            InternalEvaluateAndTransitionToSelectionState(true);
        }

        protected override void OnDisable()
        {
            InstantClearState();
            base.OnDisable();
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        private void OnSetProperty()
        {
            InternalEvaluateAndTransitionToSelectionState(false);
        }

        protected virtual void InstantClearState()
        {
            m_IsPointerInside = false;
            m_IsPointerDown = false;
            m_HasSelection = false;
            m_CurrentSelectionState = SelectionState.Normal;
            DoStateTransition(SelectionState.Normal, true);
        }

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            Color tint;
            Sprite newSprite;
            string trigger;
            switch (state)
            {
            case SelectionState.Normal:
                tint = m_Colors.normalColor;
                newSprite = null;
                trigger = m_AnimationTriggers.normalTrigger;
                break;
            case SelectionState.Highlighted:
                tint = m_Colors.highlightedColor;
                newSprite = m_SpriteState.highlightedSprite;
                trigger = m_AnimationTriggers.highlightedTrigger;
                break;
            case SelectionState.Pressed:
                tint = m_Colors.pressedColor;
                newSprite = m_SpriteState.pressedSprite;
                trigger = m_AnimationTriggers.pressedTrigger;
                break;
            case SelectionState.Disabled:
                tint = m_Colors.disabledColor;
                newSprite = m_SpriteState.disabledSprite;
                trigger = m_AnimationTriggers.disabledTrigger;
                break;
            default:
                tint = Color.black;
                newSprite = null;
                trigger = string.Empty;
                break;
            }
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            switch (m_Transition)
            {
            case Transition.ColorTint:
                if (m_TargetGraphic != null)
                {
                    m_TargetGraphic.CrossFadeColor(tint * m_Colors.colorMultiplier, instant ? 0f : m_Colors.fadeDuration, true, true);
                }
                break;
            case Transition.SpriteSwap:
                if (image != null)
                {
                    image.overrideSprite = newSprite;
                }
                break;
            case Transition.Animation:
                TriggerAnimation(trigger);
                break;
            }
        }

        private void TriggerAnimation(string trigger)
        {
            Animator anim = animator;
            if (anim == null || !anim.enabled || anim.runtimeAnimatorController == null || string.IsNullOrEmpty(trigger))
            {
                return;
            }
            anim.ResetTrigger(m_AnimationTriggers.normalTrigger);
            anim.ResetTrigger(m_AnimationTriggers.pressedTrigger);
            anim.ResetTrigger(m_AnimationTriggers.highlightedTrigger);
            anim.ResetTrigger(m_AnimationTriggers.disabledTrigger);
            anim.SetTrigger(trigger);
        }

        protected bool IsPressed()
        {
            return IsActive() && m_IsPointerInside && m_IsPointerDown;
        }

        protected bool IsHighlighted()
        {
            return IsActive() && !IsPressed() && (m_HasSelection || m_IsPointerInside);
        }

        private void EvaluateAndTransitionToSelectionState()
        {
            if (!IsActive())
            {
                return;
            }
            if (IsPressed())
            {
                m_CurrentSelectionState = SelectionState.Pressed;
            }
            else if (IsHighlighted())
            {
                m_CurrentSelectionState = SelectionState.Highlighted;
            }
            else
            {
                m_CurrentSelectionState = SelectionState.Normal;
            }
            InternalEvaluateAndTransitionToSelectionState(false);
        }

        private void InternalEvaluateAndTransitionToSelectionState(bool instant)
        {
            SelectionState state = m_CurrentSelectionState;
            if (IsActive() && !IsInteractable())
            {
                state = SelectionState.Disabled;
            }
            DoStateTransition(state, instant);
        }

        // No navigation in the stand-in: a move selects nothing else.
        public virtual void OnMove(AxisEventData eventData)
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            // Pressing an interactable selectable selects it, which deselects the previous one.
            if (IsInteractable() && EventSystem.current != null)
            {
                // Unity also requires a navigation mode other than None before selecting here.
                // This stub has no navigation setting, so a left press on an interactable
                // selectable selects it whenever an EventSystem exists.
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            }
            m_IsPointerDown = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            m_IsPointerDown = false;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            m_IsPointerInside = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            m_IsPointerInside = false;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            m_HasSelection = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            m_HasSelection = false;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting)
            {
                return;
            }
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        // Only an active, enabled and interactable button reacts.
        private void Press()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            Press();
        }

        /// <summary>
        /// On submit, Unity's Button also shows the pressed state and then fades back. Here a
        /// submit only invokes onClick, and the selection state stays as it was.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private ToggleGroup m_Group;
        [SerializeField]
        private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                SetToggleGroup(m_Group, true);
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            ToggleGroup oldGroup = m_Group;
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
            if (setMemberValue)
            {
                m_Group = newGroup;
            }
            if (m_Group != null && IsActive())
            {
                m_Group.RegisterToggle(this);
            }
            if (newGroup != null && newGroup != oldGroup && isOn && IsActive())
            {
                m_Group.NotifyToggleOn(this);
            }
        }

        // In a group that does not allow switching off, the last toggle on stays on; the
        // callback still fires.
        private void Set(bool value)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (m_Group != null && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
            }
            onValueChanged.Invoke(m_IsOn);
        }

        private void InternalToggle()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff;

        [NonSerialized]
        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        private void ValidateToggleIsInGroup(Toggle toggle)
        {
            if (toggle == null || !m_Toggles.Contains(toggle))
            {
                throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", toggle, this));
            }
        }

        // Turns every other toggle of the group off.
        public void NotifyToggleOn(Toggle toggle)
        {
            ValidateToggleIsInGroup(toggle);
            for (int i = 0; i < m_Toggles.Count; i++)
            {
                if (m_Toggles[i] == toggle)
                {
                    continue;
                }
                m_Toggles[i].isOn = false;
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        public bool AnyTogglesOn()
        {
            return m_Toggles.Find(x => x.isOn) != null;
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return m_Toggles.Where(x => x.isOn);
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = string.Empty;
        [SerializeField]
        private SubmitEvent m_EndEdit = new SubmitEvent();
        [SerializeField]
        private OnChangeEvent m_OnValueChange = new OnChangeEvent();

        [NonSerialized]
        private bool m_AllowInput;

        public string text
        {
            get { return m_Text; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                m_OnValueChange.Invoke(m_Text);
            }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_EndEdit; }
            set { m_EndEdit = value; }
        }

        public OnChangeEvent onValueChange
        {
            get { return m_OnValueChange; }
            set { m_OnValueChange = value; }
        }

        /// <summary>
        /// This only sets the flag that DeactivateInputField checks, so onEndEdit fires only after
        /// a select or this call has opened editing. This stub reads no keystrokes and updates no
        /// label, so the text changes only through the text property, while Unity's field takes
        /// typed input once active.
        /// </summary>
        public void ActivateInputField()
        {
            if (IsActive() && IsInteractable())
            {
                m_AllowInput = true;
            }
        }

        // Ends editing: onEndEdit gets the text, as when the field loses focus or Enter is pressed.
        public void DeactivateInputField()
        {
            if (!m_AllowInput)
            {
                return;
            }
            m_AllowInput = false;
            m_EndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_MinValue = 0f;
        [SerializeField]
        private float m_MaxValue = 1f;
        [SerializeField]
        private float m_Value;
        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>
        /// Unity's Slider also rounds to whole numbers when wholeNumbers is set, and it moves its
        /// fill and handle. This stub has neither, so only the clamp applies. With the default
        /// range 0 to 1 and value 0, setting 1.5 stores 1 and invokes onValueChanged with 1.
        /// Setting 1.2 next invokes nothing, because it clamps to the same value.
        /// </summary>
        private void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }
    }
}
