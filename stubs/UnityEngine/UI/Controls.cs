// Stand-in for UnityEngine.UI's controls: Selectable, Button, Slider, InputField, Toggle, ScrollRect, GridLayoutGroup.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue = 0f, m_MaxValue = 1f, m_Value;

        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        /// <summary>
        /// Clamps like Unity's Slider but sends no onValueChanged, since this stub has no such
        /// event.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Math.Clamp(value, m_MinValue, m_MaxValue); } }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Toggle : Selectable { }

    public class ScrollRect : UIBehaviour { }

    public class GridLayoutGroup : UIBehaviour { }
}
