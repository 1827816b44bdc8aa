// Working replacement for EnhancedUI.EnhancedScroller (a third-party scroller, not here), with
// the members the game calls: a horizontal list of cell views laid out from a delegate, kept in
// step with the ScrollRect, jumping to a data index, and snapping to the nearest cell after a drag.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        [NonSerialized]
        public int dataIndex;
    }

    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);
    public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex);
    public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);

    [RequireComponent(typeof(ScrollRect))]
    public class EnhancedScroller : MonoBehaviour
    {
        public enum TweenType
        {
            immediate,
            easeInOutSine
        }

        public bool snapping;
        public float snapWatchOffset = 0.5f;
        public float snapJumpToOffset = 0.5f;
        public float snapCellCenterOffset = 0.5f;
        public float snapTweenTime = 0.3f;

        public ScrollerScrolledDelegate scrollerScrolled;
        public ScrollerSnappedDelegate scrollerSnapped;
        public ScrollerScrollingChangedDelegate scrollerScrollingChanged;

        [NonSerialized]
        public IEnhancedScrollerDelegate Delegate;

        readonly List<EnhancedScrollerCellView> m_Active = new List<EnhancedScrollerCellView>();
        readonly List<EnhancedScrollerCellView> m_Recycled = new List<EnhancedScrollerCellView>();
        readonly Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView> m_Prefabs = new Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView>();
        readonly List<float> m_Offsets = new List<float>();
        readonly List<float> m_Sizes = new List<float>();
        float m_Position;
        ScrollRect m_ScrollRect;
        bool m_WasDragging;
        bool m_Tweening;
        float m_TweenFrom, m_TweenTo, m_TweenTime;

        public ScrollRect ScrollRect
        {
            get
            {
                if (m_ScrollRect == null)
                {
                    m_ScrollRect = GetComponent<ScrollRect>();
                    m_ScrollRect.onValueChanged.AddListener(OnValueChanged);
                }
                return m_ScrollRect;
            }
        }

        float ViewSize { get { return ((RectTransform)transform).sizeDelta.x; } }
        float ContentSize { get { return m_Offsets.Count == 0 ? 0 : m_Offsets[m_Offsets.Count - 1] + m_Sizes[m_Sizes.Count - 1]; } }
        float MaxPosition { get { return Mathf.Max(0, ContentSize - ViewSize); } }

        public float ScrollPosition
        {
            get { return m_Position; }
            set
            {
                m_Position = Mathf.Clamp(value, 0, MaxPosition);
                ScrollRect.horizontalNormalizedPosition = MaxPosition > 0 ? m_Position / MaxPosition : 0;
                Layout();
            }
        }

        public float LinearVelocity
        {
            get { return ScrollRect.velocity.x; }
            set { ScrollRect.velocity = new Vector2(value, ScrollRect.velocity.y); }
        }

        public bool IsScrolling { get; private set; }

        void OnValueChanged(Vector2 value)
        {
            m_Position = value.x * MaxPosition;
            Layout();
            if (scrollerScrolled != null) scrollerScrolled(this, value, m_Position);
        }

        void Layout()
        {
            var content = ScrollRect.content;
            if (content == null) return;
            content.sizeDelta = new Vector2(ContentSize, ((RectTransform)transform).sizeDelta.y);
            content.localPosition = new Vector3(-m_Position - ViewSize / 2, 0, 0);
            foreach (var view in m_Active)
            {
                var i = view.dataIndex;
                view.transform.localPosition = new Vector3(m_Offsets[i] + m_Sizes[i] / 2, 0, 0);
                ((RectTransform)view.transform).sizeDelta = new Vector2(m_Sizes[i], ((RectTransform)transform).sizeDelta.y);
            }
        }

        public void ClearRecycled()
        {
            foreach (var view in m_Recycled) Destroy(view.gameObject);
            m_Recycled.Clear();
        }

        /// <summary>Builds one cell view per data index, recycling the old ones first.</summary>
        public void ReloadData(float scrollPositionFactor = 0)
        {
            foreach (var view in m_Active)
            {
                view.gameObject.SetActive(false);
                m_Recycled.Add(view);
            }
            m_Active.Clear();
            m_Offsets.Clear();
            m_Sizes.Clear();
            var count = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++)
            {
                m_Offsets.Add(ContentSize);
                m_Sizes.Add(Delegate.GetCellViewSize(this, i));
            }
            // Every data index gets its own view here at once, with cell index equal to data
            // index; the real EnhancedScroller creates views only for the cells in view and
            // recycles them while scrolling.
            for (int i = 0; i < count; i++)
            {
                var view = Delegate.GetCellView(this, i, i);
                view.dataIndex = i;
                m_Active.Add(view);
            }
            ScrollPosition = scrollPositionFactor * MaxPosition;
        }

        /// <summary>A recycled view made from the same prefab, or a new one.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            var view = m_Recycled.Find(v => v != null && m_Prefabs[v] == cellPrefab);
            if (view != null)
            {
                m_Recycled.Remove(view);
            }
            else
            {
                view = Instantiate(cellPrefab, ScrollRect.content);
                m_Prefabs[view] = cellPrefab;
            }
            view.gameObject.SetActive(true);
            return view;
        }

        public int GetCellViewIndexAtPosition(float position)
        {
            for (int i = m_Offsets.Count - 1; i > 0; i--)
            {
                if (position >= m_Offsets[i]) return i;
            }
            return 0;
        }

        float PositionOf(int dataIndex, float scrollerOffset, float cellOffset)
        {
            return m_Offsets[dataIndex] + m_Sizes[dataIndex] * cellOffset - ViewSize * scrollerOffset;
        }

        /// <summary>Jumps at once: every caller asks for a tween time of 0.</summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0, float cellOffset = 0, bool useSpacing = true, TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            // tweenType, tweenTime and useSpacing are ignored, so jumpComplete runs straight away;
            // the real scroller can tween the jump.
            ScrollPosition = PositionOf(Mathf.Clamp(dataIndex, 0, m_Offsets.Count - 1), scrollerOffset, cellOffset);
            if (jumpComplete != null) jumpComplete();
        }

        void SetScrolling(bool scrolling)
        {
            if (IsScrolling == scrolling) return;
            IsScrolling = scrolling;
            if (scrollerScrollingChanged != null) scrollerScrollingChanged(this, scrolling);
        }

        void Update()
        {
            var dragging = ScrollRect.m_Dragging;
            if (dragging)
            {
                m_Tweening = false;
                SetScrolling(true);
            }
            else if (m_WasDragging)
            {
                if (snapping && m_Offsets.Count > 0)
                {
                    var index = GetCellViewIndexAtPosition(m_Position + ViewSize * snapWatchOffset);
                    m_Tweening = true;
                    m_TweenFrom = m_Position;
                    m_TweenTo = Mathf.Clamp(PositionOf(index, snapJumpToOffset, snapCellCenterOffset), 0, MaxPosition);
                    m_TweenTime = 0;
                }
                else
                {
                    SetScrolling(false);
                }
            }
            m_WasDragging = dragging;
            if (!m_Tweening) return;
            m_TweenTime += Time.deltaTime;
            var t = Mathf.Clamp01(snapTweenTime > 0 ? m_TweenTime / snapTweenTime : 1);
            // The snap always follows an ease-in-out sine curve; this stub has no setting to
            // choose another.
            ScrollPosition = Mathf.Lerp(m_TweenFrom, m_TweenTo, -(float)(Math.Cos(Math.PI * t) - 1) / 2);
            if (t < 1) return;
            m_Tweening = false;
            SetScrolling(false);
            if (scrollerSnapped != null)
            {
                var index = GetCellViewIndexAtPosition(m_Position + ViewSize * snapWatchOffset);
                // Cell and data index are passed as the same number because this stub has no
                // looping.
                scrollerSnapped(this, index, index);
            }
        }
    }
}
