// Stand-in for the Unity engine: UnityEngine.UI.GridLayoutGroup, cells of one size filled row by row from
// the upper left corner.
namespace UnityEngine.UI
{
    /// <summary>
    /// Abstract here, while Unity's GridLayoutGroup is a concrete component.
    /// </summary>
    public abstract class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        #region Fields
        [SerializeField]
        protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField]
        protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField]
        protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField]
        protected int m_ConstraintCount = 2;
        #endregion

        #region Properties
        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        /// <summary>
        /// Write-only here; Unity's GridLayoutGroup also lets it be read.
        /// </summary>
        public Constraint constraint
        {
            set { m_Constraint = value; }
        }

        /// <summary>
        /// Write-only here, unlike Unity; the clamp to at least 1 matches it.
        /// </summary>
        public int constraintCount
        {
            set { m_ConstraintCount = Mathf.Max(1, value); }
        }
        #endregion

        #region Layout
        public override void CalculateLayoutInputVertical()
        {
            int minRows = 0;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                minRows = Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount - 0.001f);
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                minRows = m_ConstraintCount;
            }
            else
            {
                minRows = Mathf.CeilToInt(rectChildren.Count / (float)CellCountX());
            }

            float minSpace = padding.vertical + (cellSize.y + spacing.y) * minRows - spacing.y;
            SetLayoutInputForAxis(minSpace, minSpace, -1, 1);
        }

        public override void SetLayoutHorizontal()
        {
            SetCellsAlongAxis(0);
        }

        public override void SetLayoutVertical()
        {
            SetCellsAlongAxis(1);
        }

        /// <summary>
        /// Columns: the constraint's, else as many cells as fit in the width (at least one).
        /// </summary>
        private int CellCountX()
        {
            int count = rectChildren.Count;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                return m_ConstraintCount;
            }
            if (m_Constraint == Constraint.FixedRowCount)
            {
                return Mathf.Max(1, Mathf.CeilToInt(count / (float)m_ConstraintCount - 0.001f));
            }
            if (cellSize.x + spacing.x <= 0)
            {
                return int.MaxValue;
            }
            float width = rectTransform.rect.size.x;
            return Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
        }

        /// <summary>
        /// Unity's pass for axis 0 sets only the cell sizes and places both axes in the vertical
        /// pass; here each pass places its own axis.
        /// </summary>
        private void SetCellsAlongAxis(int axis)
        {
            int count = rectChildren.Count;
            int columns = Mathf.Clamp(CellCountX(), 1, Mathf.Max(1, count));
            int cells = axis == 0 ? columns : Mathf.CeilToInt(count / (float)columns);
            float required = cells * cellSize[axis] + (cells - 1) * spacing[axis];
            float start = GetStartOffset(axis, required);
            for (int i = 0; i < count; i++)
            {
                int index = axis == 0 ? i % columns : i / columns;
                SetChildAlongAxis(rectChildren[i], axis, start + (cellSize[axis] + spacing[axis]) * index, cellSize[axis]);
            }
        }
        #endregion
    }
}
