// Stand-in for Unity's UI (UnityEngine.UI and CanvasGroup): the state the scripts set and read; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            RectTransform rt = GetComponent<RectTransform>();
            if (sprite != null && rt != null)
            {
                rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Slider : MonoBehaviour
    {
        public float minValue = 0;
        public float maxValue = 1;
        float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    // Scrolls its content along y: 1 is the top (content at rest), 0 the bottom (content moved up
    // by as much as it is taller than the scroll view).
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;

        float Overflow()
        {
            RectTransform view = GetComponent<RectTransform>();
            return Mathf.Max(0, content.sizeDelta.y - (view != null ? view.sizeDelta.y : 0));
        }

        public float verticalNormalizedPosition
        {
            get
            {
                float h = Overflow();
                return h > 0 ? 1 - content.anchoredPosition.y / h : 1;
            }
            set
            {
                Vector2 p = content.anchoredPosition;
                p.y = (1 - Mathf.Clamp01(value)) * Overflow();
                content.anchoredPosition = p;
            }
        }
    }

    // Cell size and spacing only: where the cells are drawn is not followed.
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
