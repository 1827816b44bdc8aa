using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Dorrimex.UI
{
    /// <summary>
    /// Turns the pointer events an object receives into delegate calls. Drags can be handed on to
    /// a scroll rect, and PassEvent hands an event on to the object under the pointer.
    /// </summary>
    public class UIEventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public delegate void VoidDelegate(GameObject go, PointerEventData data);

        public VoidDelegate onClick;
        public VoidDelegate onDown;
        public VoidDelegate onUp;
        public VoidDelegate onExit;
        public VoidDelegate onDrag;
        public VoidDelegate onBeginDrag;
        public VoidDelegate onEndDrag;

        private ScrollRect _scrollRect;

        public static UIEventListener Get(GameObject go)
        {
            return go.GetOrAddComponent<UIEventListener>();
        }

        /// <summary>
        /// Drags on this object also move the scroll rect.
        /// </summary>
        public void SetScrollRect(ScrollRect scrollRect)
        {
            _scrollRect = scrollRect;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null) onClick(gameObject, eventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null) onDown(gameObject, eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null) onUp(gameObject, eventData);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (onExit != null) onExit(gameObject, eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (onBeginDrag != null) onBeginDrag(gameObject, eventData);
            if (_scrollRect != null) _scrollRect.OnBeginDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (onDrag != null) onDrag(gameObject, eventData);
            if (_scrollRect != null) _scrollRect.OnDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (onEndDrag != null) onEndDrag(gameObject, eventData);
            if (_scrollRect != null) _scrollRect.OnEndDrag(eventData);
        }

        /// <summary>
        /// Hands the event to the objects under the pointer that carry a TComponent (this object
        /// left out), topmost first, calling back with each; with once, only the first.
        /// </summary>
        public void PassEvent<THandler, TComponent>(PointerEventData data, ExecuteEvents.EventFunction<THandler> function, bool once, Action<TComponent> onPass)
            where THandler : IEventSystemHandler
            where TComponent : Component
        {
            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, results);
            foreach (var result in results)
            {
                var target = result.gameObject.GetComponentInParent<TComponent>();
                if (target == null || target.gameObject == gameObject)
                {
                    continue;
                }
                ExecuteEvents.Execute(target.gameObject, data, function);
                onPass(target);
                if (once)
                {
                    break;
                }
            }
        }
    }
}
