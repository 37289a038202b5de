// Stand-in for the Unity engine: UnityEngine.UI controls (Selectable, Button, Slider, Dropdown, InputField, ScrollRect) and Canvas.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>The root of a UI tree.</summary>
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>A control the player can use while it is interactable.</summary>
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>
    /// A value between 0 and maxValue (rounded when wholeNumbers); onValueChanged fires
    /// whenever the value changes, also when a new range moves it.
    /// </summary>
    public class Slider : Selectable
    {
        private float m_maxValue = 1f;
        private bool m_wholeNumbers;
        private float m_value;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float maxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; Set(m_value); }
        }

        public bool wholeNumbers
        {
            get { return m_wholeNumbers; }
            set { m_wholeNumbers = value; Set(m_value); }
        }

        public float value
        {
            get { return m_value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float v = Math.Min(Math.Max(input, 0f), m_maxValue);
            if (m_wholeNumbers)
            {
                v = MathF.Round(v);
            }
            if (v == m_value)
            {
                return;
            }
            m_value = v;
            onValueChanged.Invoke(v);
        }
    }

    /// <summary>
    /// A choice among options; value is the chosen index, kept inside the options. The caption
    /// shows the chosen option's text, and onValueChanged fires when the choice changes.
    /// </summary>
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

        public List<OptionData> options = new List<OptionData>();
        public Text captionText;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        private int m_value;

        public int value
        {
            get { return m_value; }
            set
            {
                int v = Math.Min(Math.Max(value, 0), Math.Max(options.Count - 1, 0));
                if (v == m_value)
                {
                    return;
                }
                m_value = v;
                if (captionText != null && v < options.Count)
                {
                    captionText.text = options[v].text;
                }
                onValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>An editable line of text, shown by its text component; onValueChanged fires on a change.</summary>
    public class InputField : Selectable
    {
        public Text textComponent;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        private string m_text = "";

        public string text
        {
            get { return m_text; }
            set
            {
                string v = value ?? "";
                if (v == m_text)
                {
                    return;
                }
                m_text = v;
                if (textComponent != null)
                {
                    textComponent.text = v;
                }
                onValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>A scrolling view over its content rect.</summary>
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
}
