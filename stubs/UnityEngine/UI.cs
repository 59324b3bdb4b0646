// Stand-in for Unity's UnityEngine.UI widgets: Graphic, Image, Text, RawImage, Button, Toggle, InputField.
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
        public bool isOn { get; set; }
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
