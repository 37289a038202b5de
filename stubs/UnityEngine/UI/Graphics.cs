// Stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Something drawn on a canvas: holds its colour and its rect.</summary>
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public bool preserveAspect;
        public bool fillClockwise = true;
        public int fillOrigin;

        private float m_fillAmount = 1f;

        /// <summary>The shown part of a filled image, kept between 0 and 1.</summary>
        public float fillAmount
        {
            get { return m_fillAmount; }
            set { m_fillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        /// <summary>The texture drawn: the sprite's, or the plain white one without a sprite.</summary>
        public Texture mainTexture
        {
            get { return sprite != null ? (Texture)sprite.texture : Texture2D.whiteTexture; }
        }
    }
}
