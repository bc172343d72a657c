// Stand-in for the game engine's UI module (UnityEngine.UI): Graphic, Image and Text holding their
// sprite, colour, fill amount and text, and Button calling its click handlers. Nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>A button: a press (Host.Click) calls the handlers added to onClick while it is on screen.</summary>
    public class Button : MonoBehaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            System.Action calls;
            public void AddListener(System.Action call) => calls += call;
            public void Invoke() => calls?.Invoke();
        }
    }
}
