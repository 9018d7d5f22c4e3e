// Stand-in for Unity's UI controls (UnityEngine.UI Selectable, Button, Toggle, ToggleGroup, Slider, InputField,
// Dropdown, ScrollRect): each holds its state as plain values and raises its events when that state changes.
// Nothing is drawn or laid out; the host's input presses them (Button.onClick, Toggle.isOn, InputField.text).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;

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

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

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

        private bool m_IsOn;
        private ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                SetToggleGroup(m_Group, true);
            }
        }

        private void Set(bool value)
        {
            bool before = m_IsOn;
            if (before == value)
            {
                return;
            }
            m_IsOn = value;
            // In a group the last toggle on stays on unless the group allows none; turning one on turns the others off.
            if (m_Group != null && IsActive())
            {
                // Unity also requires the group itself to be active and enabled; here only the
                // toggle's own IsActive is checked.
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
            }
            // Unity calls onValueChanged even when the group forces the toggle back on; this stub
            // stays silent in that case.
            if (m_IsOn != before)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
            if (setMemberValue)
            {
                m_Group = newGroup;
            }
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (m_IsOn)
                {
                    newGroup.NotifyToggleOn(this);
                }
            }
        }

        protected override void OnEnable()
        {
            SetToggleGroup(m_Group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [NonSerialized] private readonly List<Toggle> toggles = new List<Toggle>();
        private bool m_AllowSwitchOff;

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        public void NotifyToggleOn(Toggle toggle)
        {
            // There is no check that the toggle belongs to this group; Unity throws
            // ArgumentException for one that doesn't.
            foreach (Toggle other in toggles.ToArray())
            {
                if (other != toggle && other != null)
                {
                    other.isOn = false;
                }
            }
        }

        public bool AnyTogglesOn()
        {
            return toggles.Exists(toggle => toggle != null && toggle.isOn);
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            // The range is fixed at 0 to 1; Unity clamps to minValue and maxValue, which default
            // to those values.
            float clamped = Mathf.Clamp01(input);
            if (m_Value == clamped)
            {
                return;
            }
            m_Value = clamped;
            onValueChanged.Invoke(m_Value);
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string m_Text = string.Empty;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        /// <summary>
        /// This class never raises onEndEdit itself; in Unity it fires when editing ends.
        /// </summary>
        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                string input = value ?? string.Empty;
                if (m_Text == input)
                {
                    return;
                }
                m_Text = input;
                onValueChanged.Invoke(m_Text);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        // The label that shows the chosen option's text.
        public Text captionText;
        private List<OptionData> m_Options = new List<OptionData>();
        private int m_Value;
        public DropdownEvent onValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get { return m_Options; }
            set
            {
                m_Options = value ?? new List<OptionData>();
                RefreshShownValue();
            }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Options.Count == 0)
                {
                    return;
                }
                int clamped = Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (clamped == m_Value)
                {
                    return;
                }
                m_Value = clamped;
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                captionText.text = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text : string.Empty;
            }
        }

        private void Start()
        {
            RefreshShownValue();
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        // The scrolled content, whose children are the list's items.
        public RectTransform content;
        private Vector2 m_Velocity;
        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            // Unity computes this from the content and viewport sizes and moves the content; here
            // it is only a stored value, which starts at 1, the top.
            set { SetNormalizedPosition(new Vector2(m_NormalizedPosition.x, value)); }
        }

        private void SetNormalizedPosition(Vector2 position)
        {
            if (position == m_NormalizedPosition)
            {
                return;
            }
            m_NormalizedPosition = position;
            onValueChanged.Invoke(m_NormalizedPosition);
        }
    }
}
