// Stand-in for Unity UI's ScrollRect, LayoutGroup and GridLayoutGroup (UnityEngine.UI), written for this project from its callers.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        /// <summary>
        /// A plain field here, so setting it moves no content, unlike Unity's ScrollRect property.
        /// </summary>
        public float verticalNormalizedPosition = 1f;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment = TextAnchor.UpperLeft;
    }

    // Lays its active children out in rows or columns of cellSize each frame.
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public enum Axis { Horizontal, Vertical }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Corner startCorner = Corner.UpperLeft;
        public Axis startAxis = Axis.Horizontal;
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
        public Constraint constraint = Constraint.Flexible;
        public int constraintCount = 2;

        /// <summary>
        /// Unity places cells during its layout rebuild and honours childAlignment; this stub
        /// re-places them each Update, centred on the parent's local origin whatever childAlignment
        /// says.
        /// </summary>
        protected virtual void Update()
        {
            int count = 0;
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    count++;
                }
            }
            if (count == 0)
            {
                return;
            }
            int columns;
            int rows;
            if (constraint == Constraint.FixedColumnCount)
            {
                columns = Mathf.Max(1, constraintCount);
                rows = (count + columns - 1) / columns;
            }
            else if (constraint == Constraint.FixedRowCount)
            {
                rows = Mathf.Max(1, constraintCount);
                columns = (count + rows - 1) / rows;
            }
            else
            {
                // Flexible fits columns to width even with a vertical start axis, where Unity fits
                // rows to height.
                columns = Mathf.Max(1, Mathf.FloorToInt((((RectTransform)transform).rect.width + spacing.x) / (cellSize.x + spacing.x)));
                rows = (count + columns - 1) / columns;
            }
            float width = columns * cellSize.x + (columns - 1) * spacing.x;
            float height = rows * cellSize.y + (rows - 1) * spacing.y;
            int index = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                int column = startAxis == Axis.Horizontal ? index % columns : index / rows;
                int row = startAxis == Axis.Horizontal ? index / columns : index % rows;
                if (startCorner == Corner.UpperRight || startCorner == Corner.LowerRight)
                {
                    column = columns - 1 - column;
                }
                if (startCorner == Corner.LowerLeft || startCorner == Corner.LowerRight)
                {
                    row = rows - 1 - row;
                }
                ((RectTransform)child).sizeDelta = cellSize;
                child.localPosition = new Vector3(
                    -width / 2f + cellSize.x / 2f + column * (cellSize.x + spacing.x),
                    height / 2f - cellSize.y / 2f - row * (cellSize.y + spacing.y),
                    child.localPosition.z);
                index++;
            }
        }
    }
}
