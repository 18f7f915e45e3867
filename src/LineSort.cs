using System.Collections.Generic;

namespace SYRALIO
{
    /// <summary>
    ///  LineObject の並べ替え (始点の座標の昇順)
    /// </summary>
    /// <remarks>
    /// Lines are ordered by their starting point: X first and Y on a tie, or Y first and X on a
    /// tie when CompareY is set. Two horizontal lines are always ordered by Y, which is where
    /// they lie, so the horizontal grid or base lines gathered for division snapping run from
    /// bottom to top even when they start at different X.
    /// </remarks>
    public class LineSort : IComparer<LineObject>
    {
        private bool m_CompareY = false;

        /// <summary>
        ///  Y 座標を先に比較するか
        /// </summary>
        public bool CompareY
        {
            get { return m_CompareY; }
            set { m_CompareY = value; }
        }

        public int Compare(LineObject a, LineObject b)
        {
            int x = a.Sx.CompareTo(b.Sx);
            int y = a.Sy.CompareTo(b.Sy);
            if (m_CompareY || (a.IsHorizontal && b.IsHorizontal)) return y != 0 ? y : x;
            return x != 0 ? x : y;
        }
    }
}
