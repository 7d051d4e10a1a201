// Stand-in for UGUI's UnityEngine.UI.Graphic, Text and Image, written for MiniGame from its windows:
// they set Text.text, Image.overrideSprite, Image.fillAmount (the skill and item cool-downs) and
// Graphic.color (buttons greyed out). Nothing is drawn: the values are kept for whoever reads the screen.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color _color = Color.white;

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    public class Text : Graphic
    {
        private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }
    }

    public class Image : Graphic
    {
        private float _fillAmount = 1f;

        // The sprite shown (the prefab's image has none of its own).
        public Sprite overrideSprite { get; set; }

        // How much of the image is shown, 0 to 1.
        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }
}
