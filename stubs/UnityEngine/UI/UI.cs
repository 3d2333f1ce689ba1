// Stand-in for the Unity engine's UI components: the values they hold.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Unlike Unity's Slider, there is no clamping to minValue and maxValue and no
        /// onValueChanged event here.
        /// </summary>
        public float value;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Scrollbar : Behaviour
    {
        float current;
        public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
    }
}
