// Stand-in for UnityEngine.EventSystems: handler interfaces, pointer data, ExecuteEvents, the
// EventSystem's raycast (hit test of active Images and Texts that are raycast targets, topmost
// first) and a touch input module that the host drives with press, move and release.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The eventSystem argument is not kept. In Unity the event data holds it and exposes its
        /// input module and selected object through it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
        public GameObject pointerPress;
        public GameObject pointerDrag;
        public bool dragging;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit((PointerEventData)d);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);

        static List<T> Handlers<T>(GameObject target)
        {
            var list = new List<T>();
            if (target == null) return list;
            foreach (var c in target.GetComponents<T>())
            {
                var behaviour = c as Behaviour;
                if (behaviour == null || behaviour.isActiveAndEnabled) list.Add(c);
            }
            return list;
        }

        /// <summary>Sends the event to every active handler on the object.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var handler in handlers)
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        /// <summary>The object itself or the nearest parent that handles T.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            }
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handler = GetEventHandler<T>(root);
            Execute(handler, eventData, functor);
            return handler;
        }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        /// <summary>
        /// current is only ever set here, so it stays set after this object is disabled or
        /// destroyed. Unity drops a disabled event system, and current moves to another enabled one
        /// or to null.
        /// </summary>
        void OnEnable() { current = this; }

        /// <summary>
        /// Every active raycast-target graphic whose rect holds the point, topmost (last drawn)
        /// first; a RectMask2D hides what lies outside its rect.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Unity asks each raycaster module and sorts hits by canvas and depth. This stub walks
            // the scene roots and treats later hierarchy order as drawn on top, and it does not
            // consult canvas groups or cameras.
            var hits = new List<GameObject>();
            foreach (var root in Host.Roots) Collect(root, eventData.position, hits);
            hits.Reverse();
            raycastResults.Clear();
            foreach (var hit in hits) raycastResults.Add(new RaycastResult { gameObject = hit });
        }

        static void Collect(GameObject go, Vector2 point, List<GameObject> hits)
        {
            if (!go.activeInHierarchy) return;
            var rect = (RectTransform)go.transform;
            var mask = go.GetComponent<RectMask2D>();
            if (mask != null && mask.enabled && !rect.Contains(point)) return;
            foreach (var graphic in go.GetComponents<Graphic>())
            {
                if (graphic.enabled && graphic.raycastTarget && rect.Contains(point))
                {
                    hits.Add(go);
                    break;
                }
            }
            foreach (Transform child in go.transform) Collect(child.gameObject, point, hits);
        }

        public GameObject RaycastTop(Vector2 point)
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = point }, results);
            return results.Count > 0 ? results[0].gameObject : null;
        }
    }

    /// <summary>
    /// Turns the host's touches into events as a touch does: down on press; begin-drag and drag
    /// once the finger has moved 10 pixels; up, click (released over the pressed object),
    /// end-drag and exit on release. Moving off an object sends it exit.
    /// </summary>
    public class TouchInputModule : MonoBehaviour
    {
        const float DragThreshold = 10;
        PointerEventData m_Data;
        GameObject m_Hover;

        public void Press(Vector2 position)
        {
            // Unity's Input.mousePosition is read-only. Here the module writes it so that code
            // reading the mouse sees the touch.
            Input.mousePosition = position;
            var data = m_Data = new PointerEventData(EventSystem.current) { position = position, pressPosition = position };
            var hit = EventSystem.current.RaycastTop(position);
            m_Hover = hit;
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(hit, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
        }

        public void Move(Vector2 position)
        {
            var data = m_Data;
            if (data == null) return;
            Input.mousePosition = position;
            data.delta = position - data.position;
            data.position = position;
            Hover(EventSystem.current.RaycastTop(position), data);
            if (data.pointerDrag == null) return;
            if (!data.dragging && (position - data.pressPosition).magnitude >= DragThreshold)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }

        public void Release(Vector2 position)
        {
            var data = m_Data;
            if (data == null) return;
            Move(position);
            var hit = EventSystem.current.RaycastTop(position);
            // When a drag ends without a click, Unity also sends drop to the handler under the
            // finger before end-drag. No drop event is defined here.
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            if (data.pointerPress != null && data.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit))
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            }
            if (data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            Hover(null, data);
            m_Data = null;
        }

        void Hover(GameObject hit, PointerEventData data)
        {
            // Only exit is sent. Unity also sends pointer-enter to objects that come under the
            // pointer.
            var old = ExecuteEvents.GetEventHandler<IPointerExitHandler>(m_Hover);
            m_Hover = hit;
            if (old != null && old != ExecuteEvents.GetEventHandler<IPointerExitHandler>(hit))
            {
                ExecuteEvents.Execute(old, data, ExecuteEvents.pointerExitHandler);
            }
        }
    }
}
