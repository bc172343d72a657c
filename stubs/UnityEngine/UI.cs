// Stand-in for the game engine's UI module (UnityEngine.UI): Graphic, Image and Text holding their
// sprite, colour, fill amount and text. Nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public FillMethod fillMethod = FillMethod.Radial360;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public bool preserveAspect;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
}
