// Stand-in for the Unity engine: Selectable, Button, Toggle, ToggleGroup and InputField (UnityEngine.UI).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        public virtual bool IsInteractable()
        {
            // Only the flag is read here; Unity's Selectable also reports false when a parent
            // CanvasGroup disallows interaction.
            return m_Interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        // What a click does: nothing unless the button is active and interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here, while Unity's Button and Toggle react only to the
            // left button.
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                // A toggle joins the group's list only here, when its value changes. Unity
                // registers a toggle with its group when the toggle is enabled, so this group
                // never sees a toggle that has not changed, and AnyTogglesOn ignores it.
                m_Group.RegisterToggle(this);
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;
        private readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        public void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle)) toggles.Add(toggle);
        }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t == toggle || t == null) continue;
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn()
        {
            return toggles.Exists(t => t != null && t.isOn);
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private Text m_TextComponent;
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        private void SetText(string value, bool sendCallback)
        {
            value = value ?? "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_TextComponent != null) m_TextComponent.text = value;
            if (m_Text == value) return;
            m_Text = value;
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }
    }
}
