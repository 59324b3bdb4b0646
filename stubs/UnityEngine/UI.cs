// Stand-in for Unity's UnityEngine.UI widgets: Graphic, Image, Text, RawImage, Button, Toggle, ToggleGroup, InputField.
using UnityEngine;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        private Color tint = Color.white;

        public virtual Color color
        {
            get { return tint; }
            set { tint = value; }
        }
    }

    public class Image : Graphic
    {
        private Sprite overridden;

        public Sprite sprite { get; set; }

        /// <summary>The sprite shown: the override if set, else sprite.</summary>
        public Sprite overrideSprite
        {
            get { return overridden ?? sprite; }
            set { overridden = value; }
        }

        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic
    {
        private string content = "";

        public virtual string text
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
        internal readonly System.Collections.Generic.List<Toggle> toggles = new System.Collections.Generic.List<Toggle>();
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
