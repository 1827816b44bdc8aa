// Stand-in for UnityEngine.UI: graphics that raycasts can hit (Image, Text), Button, Slider,
// ScrollRect, RectMask2D (clips raycasts to its rect) and GridLayoutGroup (lays its children out
// each frame). Nothing is drawn.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps plain UI state without drawing: the slider and scroll rect clamp each new value and
    /// call listeners only on a change, and the grid sets active children's sizes and positions in
    /// LateUpdate.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    /// <summary>
    /// Empty in this stub, with no onClick event, while Unity's Button raises onClick when clicked.
    /// </summary>
    public class Button : MonoBehaviour
    {
    }

    public class RectMask2D : MonoBehaviour
    {
    }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public float minValue;
        public float maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();
        float m_Value;

        /// <summary>Kept within min and max; a change calls the listeners.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                var clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == m_Value) return;
                m_Value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    /// <summary>
    /// Keeps normalized positions (0..1, vertical 1 at the top); dragging moves them by the drag
    /// over the part of the content that does not fit the view.
    /// </summary>
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public Vector2 velocity;
        Vector2 m_Position = new Vector2(0, 1);
        internal bool m_Dragging;

        public Vector2 normalizedPosition
        {
            get { return m_Position; }
            set
            {
                var clamped = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (clamped == m_Position) return;
                m_Position = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        public float horizontalNormalizedPosition { get { return m_Position.x; } set { normalizedPosition = new Vector2(value, m_Position.y); } }
        public float verticalNormalizedPosition { get { return m_Position.y; } set { normalizedPosition = new Vector2(m_Position.x, value); } }

        public void OnBeginDrag(PointerEventData eventData) { m_Dragging = true; }

        public void OnDrag(PointerEventData eventData)
        {
            var view = ((RectTransform)transform).sizeDelta;
            var size = content != null ? content.sizeDelta : view;
            var position = m_Position;
            if (horizontal && size.x > view.x) position.x -= eventData.delta.x / (size.x - view.x);
            if (vertical && size.y > view.y) position.y -= eventData.delta.y / (size.y - view.y);
            velocity = eventData.delta / Mathf.Max(Time.deltaTime, 0.001f);
            normalizedPosition = position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
            // Velocity drops to zero when a drag ends, so nothing glides on; Unity keeps it and
            // lets inertia slow the content down.
            velocity = Vector2.zero;
        }
    }

    /// <summary>Places active children in rows of constraintCount cells, from the top, centred.</summary>
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public int constraintCount = 1;

        void LateUpdate()
        {
            int index = 0, columns = Mathf.Clamp(constraintCount, 1, int.MaxValue);
            var width = columns * cellSize.x + (columns - 1) * spacing.x;
            var top = ((RectTransform)transform).sizeDelta.y / 2;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                int column = index % columns, row = index / columns;
                ((RectTransform)child).sizeDelta = cellSize;
                child.localPosition = new Vector3(-width / 2 + cellSize.x / 2 + column * (cellSize.x + spacing.x), top - cellSize.y / 2 - row * (cellSize.y + spacing.y), 0);
                index++;
            }
        }
    }
}
