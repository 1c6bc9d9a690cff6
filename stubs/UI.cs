// Stands in for Unity's UI module (UnityEngine.UI), a plain stand-in: components that hold their
// state (text, colours, fill, values, events) and draw nothing. Public fields are what Instantiate
// copies, as Unity's serializer does.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }

    public class Selectable : MonoBehaviour
    {
        /// <summary>The last selected control (Unity keeps this in its EventSystem).</summary>
        public static Selectable selected { get; private set; }

        public virtual void Select() { selected = this; }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class InputField : Selectable
    {
        public Text textComponent;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        [SerializeField] private string m_Text = "";

        /// <summary>The entered text, mirrored to textComponent as Unity shows it there.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                if (textComponent != null) textComponent.text = m_Text;
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition = 1f;
    }
}
