// Stand-in for Unity's UI (UnityEngine.UI): texts, images, buttons and toggles keep what the
// scripts set; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Text : Graphic
    {
        private string value = string.Empty;

        // As Unity's Text, a null text is kept as an empty one.
        public string text { get => value; set => this.value = value ?? string.Empty; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
}
