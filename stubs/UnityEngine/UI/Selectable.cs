// Stands in for UnityEngine.UI's controls (uGUI): Selectable with its colour states, Button,
// Toggle, Slider, Scrollbar and Dropdown, holding the values the code sets and reads.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public float fadeDuration { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        bool m_Interactable = true;
        Image m_Image;
        ColorBlock m_Colors = new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
            fadeDuration = 0.1f
        };
        Transition m_Transition = Transition.ColorTint;

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value)
                    return;
                m_Interactable = value;
                DoStateTransition(value ? SelectionState.Normal : SelectionState.Disabled, false);
            }
        }

        // The control's own image, as the prefab gives it.
        public Image image
        {
            get
            {
                if (m_Image == null)
                    m_Image = GetComponent<Image>();
                // Unity returns the target graphic as an Image, or null when it is none; this stub
                // finds or adds an Image on the object instead.
                if (m_Image == null)
                    m_Image = gameObject.AddComponent<Image>();
                return m_Image;
            }
        }

        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }

        // The tint goes to the canvas renderer, which draws nothing here.
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        /// <summary>
        /// A plain stored value: unlike Unity, setting it sends no value-changed event and updates
        /// no checkmark.
        /// </summary>
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        float m_Value;

        /// <summary>
        /// Always clamped to 0..1 with no event sent; Unity clamps to the slider's own minimum and
        /// maximum (0 and 1 by default) and sends onValueChanged.
        /// </summary>
        public virtual float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class Scrollbar : Selectable
    {
        float m_Size = 0.2f;

        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
    }

    public class Dropdown : Selectable
    {
        [System.Serializable]
        public class OptionData
        {
            public string text { get; set; }
            public OptionData(string text) { this.text = text; }
        }

        List<OptionData> m_Options = new List<OptionData>();
        Text m_CaptionText;
        int m_Value;

        public List<OptionData> options { get { return m_Options; } }

        // The label the prefab holds under the dropdown.
        public Text captionText
        {
            get
            {
                if (m_CaptionText == null)
                {
                    m_CaptionText = UIChild.Make<Text>(this, "Label");
                    RefreshShownValue();
                }
                return m_CaptionText;
            }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                m_Value = m_Options.Count > 0 ? Mathf.Clamp(value, 0, m_Options.Count - 1) : value;
                RefreshShownValue();
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
                m_Options.Add(new OptionData(option));
            RefreshShownValue();
        }

        void RefreshShownValue()
        {
            if (m_CaptionText != null)
                m_CaptionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text : "";
        }
    }
}
