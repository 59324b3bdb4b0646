// Stand-in for Unity's UnityEngine.UI widgets: Graphic, Image, Text, RawImage, Button, Toggle, ToggleGroup, InputField.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }

        private float fill = 1f;

        // Kept within 0..1, as the engine keeps it.
        public float fillAmount
        {
            get { return fill; }
            set { fill = System.Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : Graphic
    {
        private string content = "";

        public string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : Behaviour
    {
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        private ToggleGroup m_Group;
        private bool m_IsOn;

        /// <summary>Toggles of one group are exclusive: turning one on turns the others off.</summary>
        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                if (value != null && !value.toggles.Contains(this))
                {
                    value.toggles.Add(this);
                }
            }
        }

        /// <summary>
        /// Unlike Unity, setting this raises no onValueChanged and ignores allowSwitchOff, so
        /// switching the toggle that is on off leaves none on.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                m_IsOn = value;
                if (value && m_Group != null)
                {
                    foreach (Toggle t in m_Group.toggles)
                    {
                        if (t != this)
                        {
                            t.m_IsOn = false;
                        }
                    }
                }
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class InputField : Selectable
    {
        private string content = "";

        public string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }
    }
}
