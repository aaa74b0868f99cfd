// Stands in for UnityEngine.UI's layout groups (LayoutGroup, VerticalLayoutGroup, GridLayoutGroup) and RectOffset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }
}

namespace UnityEngine.UI
{
    // Preferred sizes are worked out from the sizeDelta of the active child RectTransforms.
    public abstract class LayoutGroup : EventSystems.UIBehaviour
    {
        [SerializeField] RectOffset m_Padding = new RectOffset();
        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
        public abstract float preferredWidth { get; }
        public abstract float preferredHeight { get; }

        internal List<Vector2> ChildSizes()
        {
            var sizes = new List<Vector2>();
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                var rt = child.GetComponent<RectTransform>();
                if (child.gameObject.activeSelf && rt != null) sizes.Add(rt.sizeDelta);
            }
            return sizes;
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override float preferredWidth
        {
            get { float w = 0; foreach (var s in ChildSizes()) w = Math.Max(w, s.x); return padding.horizontal + w; }
        }

        public override float preferredHeight
        {
            get
            {
                var sizes = ChildSizes();
                float h = padding.vertical + Math.Max(0, sizes.Count - 1) * spacing;
                foreach (var s in sizes) h += s.y;
                return h;
            }
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        /// <summary>
        /// Unity applies this through its constraint mode, keeps a fixed column count even with
        /// fewer children and lays out a flexible grid roughly square; here it is always a column
        /// cap, never above the child count.
        /// </summary>
        public int constraintCount;

        // A constraintCount of 0 puts every cell in one row.
        int Columns(int n) => constraintCount > 0 ? Math.Min(constraintCount, n) : n;

        public override float preferredWidth
        {
            get { int c = Columns(ChildSizes().Count); return padding.horizontal + c * cellSize.x + Math.Max(0, c - 1) * spacing.x; }
        }

        public override float preferredHeight
        {
            get
            {
                int n = ChildSizes().Count, c = Columns(n), r = c == 0 ? 0 : (n + c - 1) / c;
                return padding.vertical + r * cellSize.y + Math.Max(0, r - 1) * spacing.y;
            }
        }
    }
}
