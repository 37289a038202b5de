// Stand-in for the Unity engine: UnityEngine.UI layout groups (HorizontalLayoutGroup, GridLayoutGroup).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Places the active child rects of its object once a frame.</summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        internal List<RectTransform> Children()
        {
            var list = new List<RectTransform>();
            foreach (Transform child in transform)
            {
                var rt = child as RectTransform;
                if (rt != null && rt.gameObject.activeSelf) list.Add(rt);
            }
            return list;
        }

        // Moves a child so that its left and top edges sit at (left, top) in this rect's space.
        internal static void Place(RectTransform child, Rect area, float left, float top)
        {
            Rect r = child.rect;
            float refX = area.xMin + area.width * (child.anchorMin.x + (child.anchorMax.x - child.anchorMin.x) * child.pivot.x);
            float refY = area.yMin + area.height * (child.anchorMin.y + (child.anchorMax.y - child.anchorMin.y) * child.pivot.y);
            float x = left + child.pivot.x * r.width - refX;
            float y = top - (1f - child.pivot.y) * r.height - refY;
            child.anchoredPosition = new Vector2(x, y);
        }

        internal override void EngineUpdate()
        {
            var self = transform as RectTransform;
            if (self != null) Arrange(self, Children());
        }

        internal abstract void Arrange(RectTransform self, List<RectTransform> children);
    }

    /// <summary>Lines the children up left to right, spacing apart, from the top left corner.</summary>
    public class HorizontalLayoutGroup : LayoutGroup
    {
        public float spacing;

        /// <summary>The width the children need side by side.</summary>
        public float preferredWidth
        {
            get
            {
                var children = Children();
                float w = 0f;
                foreach (var c in children) w += c.rect.width;
                return children.Count > 0 ? w + spacing * (children.Count - 1) : 0f;
            }
        }

        internal override void Arrange(RectTransform self, List<RectTransform> children)
        {
            Rect area = self.rect;
            float x = area.xMin;
            foreach (var c in children)
            {
                Place(c, area, x, area.yMax);
                x += c.rect.width + spacing;
            }
        }
    }

    /// <summary>Sizes every child to cellSize and places them in rows, left to right, top to bottom.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
        public Constraint constraint = Constraint.Flexible;
        public int constraintCount = 2;

        int Columns(float width, int count)
        {
            if (constraint == Constraint.FixedColumnCount) return Math.Max(1, constraintCount);
            if (constraint == Constraint.FixedRowCount) return Math.Max(1, (count + Math.Max(1, constraintCount) - 1) / Math.Max(1, constraintCount));
            return Math.Max(1, (int)Math.Floor((width + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
        }

        /// <summary>The height the rows of cells need.</summary>
        public float preferredHeight
        {
            get
            {
                int n = Children().Count;
                if (n == 0) return 0f;
                var self = transform as RectTransform;
                int cols = Columns(self != null ? self.rect.width : 0f, n);
                int rows = (n + cols - 1) / cols;
                return rows * cellSize.y + (rows - 1) * spacing.y;
            }
        }

        internal override void Arrange(RectTransform self, List<RectTransform> children)
        {
            Rect area = self.rect;
            int cols = Columns(area.width, children.Count);
            for (int i = 0; i < children.Count; i++)
            {
                var c = children[i];
                c.sizeDelta = cellSize;
                Place(c, area, area.xMin + (i % cols) * (cellSize.x + spacing.x), area.yMax - (i / cols) * (cellSize.y + spacing.y));
            }
        }
    }
}
