using System.Collections.Generic;
using System.Drawing;

namespace SYRALIO
{
    /// <summary>
    ///  PointF の並べ替え (X の昇順、X が等しければ Y の昇順)
    /// </summary>
    /// <remarks>
    /// Points on one straight line come out in order along it, so the first and last elements
    /// are its two outermost points (PolygonObject.GetDivided); a vertical line is ordered by Y.
    /// </remarks>
    public class PointFSort : IComparer<PointF>
    {
        public int Compare(PointF a, PointF b)
        {
            int result = a.X.CompareTo(b.X);
            if (result == 0) result = a.Y.CompareTo(b.Y);
            return result;
        }
    }
}
