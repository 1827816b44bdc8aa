// Stand-in for Unity's Transform and RectTransform. Position, scale and euler angles are kept per
// object; the world position is the parent's position plus the local position times the parent's
// scale (rotation does not turn children here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each transform's parent and child list, reads world position and scale by walking up
    /// the parents, and turns world values back into local ones when they are set or when SetParent
    /// keeps the world position; a transform left with no parent goes on the host's root list
    /// unless its object is an asset.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }

        public Vector3 lossyScale
        {
            get
            {
                var s = localScale;
                return m_Parent == null ? s : Vector3.Scale(m_Parent.lossyScale, s);
            }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, localPosition); }
            set { localPosition = m_Parent == null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale, localPosition); }
        }

        static Vector3 Divide(Vector3 v, Vector3 by, Vector3 keep)
        {
            return new Vector3(by.x != 0 ? v.x / by.x : keep.x, by.y != 0 ? v.y / by.y : keep.y, by.z != 0 ? v.z / by.z : keep.z);
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldScale = lossyScale;
            Detach();
            m_Parent = newParent;
            if (newParent != null) newParent.m_Children.Add(this);
            else if (!gameObject.m_Asset && !Host.s_Roots.Contains(gameObject)) Host.s_Roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale, localScale);
            }
            gameObject.Refresh();
        }

        internal void Detach()
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else Host.s_Roots.Remove(gameObject);
            m_Parent = null;
        }

        /// <summary>Finds a child by name, or by a path of names split by '/'.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                var next = t.m_Children.Find(c => c.name == part && !c.m_Destroyed);
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place in this stub, while Unity also reorders root
            // objects by sibling index.
            if (m_Parent == null) return;
            var siblings = m_Parent.m_Children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            localEulerAngles = other.localEulerAngles;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>The world rect: sizeDelta times the world scale, round the position.</summary>
        public bool Contains(Vector2 point)
        {
            var size = Vector3.Scale(lossyScale, sizeDelta);
            var center = position;
            return Mathf.Abs(point.x - center.x) <= Mathf.Abs(size.x) / 2 && Mathf.Abs(point.y - center.y) <= Mathf.Abs(size.y) / 2;
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            var rect = other as RectTransform;
            if (rect != null) sizeDelta = rect.sizeDelta;
        }
    }
}
