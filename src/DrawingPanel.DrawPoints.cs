/*
 * Draws the panel's point markers onto a Graphics surface during a paint pass. DrawPoints walks
 * the m_Points collection and skips hidden points and points outside the requested layers. For
 * each remaining point it scales the marker size on deform layers and picks an anchor offset from
 * the point's Location and Angle. It then translates and rotates g to the point and draws one of
 * many marker shapes sized by the point's Rectangle, using a pen and brush that are recolored for
 * each point. After each shape g is reset to the identity transform, and the point's Rects1 and
 * Rects2 rectangles are drawn unrotated when the collection enables them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using System.Data.Common;
using System.Xml.Linq;
using System.Reflection.Emit;

namespace SYRALIO
{
    public partial class DrawingPanel : PictureBox
    {
        #region 포인트 그리기
        /// <summary>
        /// Draws every visible point, or only those whose Layer appears in layer when it is given.
        /// A null layer means no filter, while an empty array draws nothing, not even the attached
        /// rectangles. The transform of g is changed and reset for each drawn shape, so g ends at
        /// the identity transform whenever a point matched one of the shapes below.
        /// </summary>
        private void DrawPoints(Graphics g, string[] layer = null)
        {
            // Returns before any pen or brush is created when the collection is empty or hidden as
            // a whole, so each point's own Visible flag is only checked once the collection itself
            // is visible.
            if (m_Points.Count == 0 || !m_Points.Visible)
                return;
            Pen pen = new Pen(m_Points.Color, m_Points.Width);
            SolidBrush b = new SolidBrush(m_Points.Color);
            // Points are drawn in collection order, so a later point paints over an earlier one
            // where they overlap.
            for (int i = 0; i < m_Points.Count; i++)
            {
                //라인 레이어 별 설정 확인
                if (m_Points[i].Visible)
                {
                    // With a string array, Contains is the LINQ extension using default string
                    // equality, so layer names must match exactly, including case.
                    if (layer == null || layer.Contains(m_Points[i].Layer))
                    {
                        // def is the size factor for this point; 1 leaves the marker at its
                        // converted size.
                        float def = 1f;
                        // Only points on the deform layers are scaled by m_DeformPoint; every
                        // other point keeps the factor 1 and stays unscaled.
                        if (m_DeformPointLayers != null && m_DeformPointLayers.Contains(m_Points[i].Layer))
                            def = m_DeformPoint;

                        // The shared pen and brush are reconfigured here rather than recreated, so
                        // every setting a shape relies on must be assigned for every point, or the
                        // value left by the previous point would leak into this one.
                        pen.Color = m_Points[i].Color;
                        pen.Width = m_Points[i].Width;
                        pen.DashStyle = m_Points[i].Style;
                        b.Color = m_Points[i].Color;
                        // p becomes the origin of the translate-and-rotate step for every shape,
                        // so markers are positioned and rotated about this converted point.
                        Point p = ConvertToUcs(m_Points[i].Point);
                        // Only the Width and Height of this converted rectangle are used for the
                        // marker; its location is replaced on the next lines by an offset relative
                        // to p.
                        Rectangle r = ConvertToUcs(m_Points[i].Rectangle);
                        if (def != 1f)
                        {
                            // Scaling truncates toward zero after multiplying, e.g. def 1.5 on a
                            // width of 7 gives (int)10.5 = 10, and on a height of 6 gives 9.
                            r.Width = (int)(def * r.Width); r.Height = (int)(def * r.Height);
                        }
                        // The default placement centers the marker on p, e.g. width 10 and height
                        // 6 give a location of (-5, -3). Any Location value not matched below, and
                        // every shape that ignores r.Location, keeps this centered offset.
                        r.Location = new Point(-r.Width / 2, -r.Height / 2);
                        // The angle is split into four 90° sectors: (45,135], (135,225],
                        // (225,315], and everything else. Angles of 45 or less or above 315 fall
                        // to the final else branch, and so do 0, 360, negative values and values
                        // above 360, because the angle is not wrapped.
                        float angle = m_Points[i].Angle;
                        if (m_Points[i].Location == PointLocationEnum.LeftTop)
                        {
                            // Each sector chooses which corner of the unrotated rectangle sits on
                            // p so that, after the rotation by -angle applied later, p stays at
                            // the named corner on screen. With width 10, height 6 and angle 90 the
                            // rectangle starts at (-10, 0); rotating by -90 maps it to x 0..6, y
                            // 0..10, leaving p at the top-left again. At angle 180, (-10, -6)
                            // rotates to x 0..10, y 0..6, which is also top-left.
                            if (45 < angle && angle <= 135) r.Location = new Point(-r.Width, 0);
                            else if (135 < angle && angle <= 225) r.Location = new Point(-r.Width, -r.Height);
                            else if (225 < angle && angle <= 315) r.Location = new Point(0, -r.Height);
                            else r.Location = new Point(0, 0);
                        }
                        else if (m_Points[i].Location == PointLocationEnum.LeftCenter)
                        {
                            // At angles in the last sector, (0, -h/2) puts p at the middle of the
                            // left edge. The other sectors move p to the edge midpoint that
                            // rotates into that same left-middle position. With height 6 the
                            // offset is (0, -3).
                            if (45 < angle && angle <= 135) r.Location = new Point(-r.Width / 2, 0);
                            else if (135 < angle && angle <= 225) r.Location = new Point(-r.Width, -r.Height / 2);
                            else if (225 < angle && angle <= 315) r.Location = new Point(-r.Width / 2, -r.Height);
                            else r.Location = new Point(0, -r.Height / 2);
                        }
                        else if (m_Points[i].Location == PointLocationEnum.LeftBottom)
                        {
                            // At angles in the last sector, (0, -h) puts p at the bottom-left
                            // corner of the marker, and the other sectors pick the corner that
                            // rotates onto bottom-left.
                            if (45 < angle && angle <= 135) r.Location = new Point(0, 0);
                            else if (135 < angle && angle <= 225) r.Location = new Point(-r.Width, 0);
                            else if (225 < angle && angle <= 315) r.Location = new Point(-r.Width, -r.Height);
                            else r.Location = new Point(0, -r.Height);
                        }
                        else if (m_Points[i].Location == PointLocationEnum.CenterTop)
                        {
                            // At angles in the last sector, (-w/2, 0) puts p at the middle of the
                            // top edge. Integer division means an odd width such as 7 gives -3,
                            // shifting the marker one unit to the right of a true center.
                            if (45 < angle && angle <= 135) r.Location = new Point(-r.Width, -r.Height / 2);
                            else if (135 < angle && angle <= 225) r.Location = new Point(-r.Width / 2, -r.Height);
                            else if (225 < angle && angle <= 315) r.Location = new Point(0, -r.Height / 2);
                            else r.Location = new Point(-r.Width / 2, 0);
                        }
                        else if (m_Points[i].Location == PointLocationEnum.CenterBottom)
                        {
                            // At angles in the last sector, (-w/2, -h) puts p at the middle of the
                            // bottom edge, and the other sectors pick the edge midpoint that
                            // rotates there.
                            if (45 < angle && angle <= 135) r.Location = new Point(0, -r.Height / 2);
                            else if (135 < angle && angle <= 225) r.Location = new Point(-r.Width / 2, 0);
                            else if (225 < angle && angle <= 315) r.Location = new Point(-r.Width, -r.Height / 2);
                            else r.Location = new Point(-r.Width / 2, -r.Height);
                        }
                        else if (m_Points[i].Location == PointLocationEnum.RightTop)
                        {
                            // At angles in the last sector, (-w, 0) puts p at the top-right corner
                            // of the marker.
                            if (45 < angle && angle <= 135) r.Location = new Point(-r.Width, -r.Height);
                            else if (135 < angle && angle <= 225) r.Location = new Point(0, -r.Height);
                            else if (225 < angle && angle <= 315) r.Location = new Point(0, 0);
                            else r.Location = new Point(-r.Width, 0);
                        }
                        else if (m_Points[i].Location == PointLocationEnum.RightCenter)
                        {
                            // At angles in the last sector, (-w, -h/2) puts p at the middle of the
                            // right edge.
                            if (45 < angle && angle <= 135) r.Location = new Point(-r.Width / 2, -r.Height);
                            else if (135 < angle && angle <= 225) r.Location = new Point(0, -r.Height / 2);
                            else if (225 < angle && angle <= 315) r.Location = new Point(-r.Width / 2, 0);
                            else r.Location = new Point(-r.Width, -r.Height / 2);
                        }
                        else if (m_Points[i].Location == PointLocationEnum.RightBottom)
                        {
                            // At angles in the last sector, (-w, -h) puts p at the bottom-right
                            // corner, so the whole marker lies above and to the left of the point.
                            if (45 < angle && angle <= 135) r.Location = new Point(0, -r.Height);
                            else if (135 < angle && angle <= 225) r.Location = new Point(0, 0);
                            else if (225 < angle && angle <= 315) r.Location = new Point(-r.Width, 0);
                            else r.Location = new Point(-r.Width, -r.Height);
                        }

                        // Every shape branch follows the same pattern: translate to p, then
                        // rotate. Rotation therefore pivots about p and not about the surface
                        // origin; swapping the two calls would rotate the point's position around
                        // the panel's origin.
                        if (m_Points[i].Shape == PointShapeEnum.Circle)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            // GDI+ rotates clockwise on screen for positive angles, so the negated
                            // Angle turns markers counterclockwise. The rotation is skipped at
                            // exactly 0 to avoid a needless matrix change.
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // Circle honors IsFill with the brush; otherwise it draws an outline
                            // using the point's pen width and dash style.
                            if (m_Points[i].IsFill) g.FillEllipse(b, r); else g.DrawEllipse(pen, r);
                            // ResetTransform sets g back to identity rather than restoring
                            // whatever transform g had on entry, so any transform the caller set
                            // up is gone after the first drawn point.
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.DoubleCircle)
                        {
                            // The inner ellipse uses a rectangle of half the size, inset by a
                            // quarter on each side. With r at (-5, -3) and size 10×6, r2 is at
                            // (-3, -2) with size 5×3 after integer division.
                            Point sq_p = new Point(r.Location.X + r.Width / 4, r.Location.Y + r.Height / 4);
                            Size sq = new Size(r.Width / 2, r.Height / 2);
                            Rectangle r2 = new Rectangle(sq_p, sq);
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);
                            // DoubleCircle is outline-only and ignores IsFill; both ellipses share
                            // the same pen.
                            g.DrawEllipse(pen, r);
                            g.DrawEllipse(pen, r2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.X)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);
                            // X draws the two diagonals of r, from bottom-left to top-right and
                            // from top-left to bottom-right.
                            Point p1 = new Point(r.Left, r.Bottom), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Top); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.CircleX)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);
                            g.DrawEllipse(pen, r);
                            // CircleX is the outline ellipse with the same two diagonals as the X
                            // shape, so the cross reaches the corners of r, outside the ellipse.
                            Point p1 = new Point(r.Left, r.Bottom), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Top); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.CircleCross)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);
                            g.DrawEllipse(pen, r);

                            // CircleCross draws a horizontal line through the vertical midpoint
                            // and a vertical line through the horizontal midpoint. For r at (-5,
                            // -3) with size 10×6, these are y = 0 and x = 0.
                            Point p1 = new Point(r.Left, r.Top + r.Height / 2), p2 = new Point(r.Right, r.Top + r.Height / 2);
                            g.DrawLine(pen, p1, p2);

                            p1 = new Point(r.Left + r.Width / 2, r.Top); p2 = new Point(r.Left + r.Width / 2, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.DoubleCircleX)
                        {
                            // DoubleCircleX builds the same half-size inner rectangle as
                            // DoubleCircle and adds the full-size diagonals of r.
                            Point sq_p = new Point(r.Location.X + r.Width / 4, r.Location.Y + r.Height / 4);
                            Size sq = new Size(r.Width / 2, r.Height / 2);
                            Rectangle r2 = new Rectangle(sq_p, sq);
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);
                            g.DrawEllipse(pen, r);
                            g.DrawEllipse(pen, r2);

                            Point p1 = new Point(r.Left, r.Bottom), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Top); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.Phi)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);
                            g.DrawEllipse(pen, r);
                            // Phi draws a single diagonal, from bottom-left to top-right, across
                            // the outline ellipse.
                            Point p1 = new Point(r.Left, r.Bottom), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.Square)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);
                            // Square honors IsFill like Circle; the other square variants below
                            // always draw outlines.
                            if (m_Points[i].IsFill) g.FillRectangle(b, r); else g.DrawRectangle(pen, r);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.SquareX)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // SquareX draws the outline rectangle and then both of its
                            // corner-to-corner diagonals.
                            g.DrawRectangle(pen, r);

                            Point p1 = new Point(r.Left, r.Bottom), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Top); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.SquareCross)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // SquareCross splits the rectangle into four quadrants with lines
                            // through its horizontal and vertical midpoints.
                            g.DrawRectangle(pen, r);
                            Point p1 = new Point(r.Left, r.Top + r.Height / 2), p2 = new Point(r.Right, r.Top + r.Height / 2);
                            g.DrawLine(pen, p1, p2);

                            p1 = new Point(r.Left + r.Width / 2, r.Top); p2 = new Point(r.Left + r.Width / 2, r.Bottom);
                            g.DrawLine(pen, p1, p2);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.SquareDouble)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // SquareDouble is drawn as five separate lines (top, bottom, middle
                            // vertical, left, right) rather than with DrawRectangle, giving an
                            // outline divided into two halves side by side.
                            Point p1 = new Point(r.Left, r.Top), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Bottom); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            // (r.Right - r.Left) / 2 equals Width / 2, so the middle line sits at
                            // r.Left + Width/2, e.g. x = 0 for r at -5 with width 10.
                            p1 = new Point(r.Left + (r.Right - r.Left) / 2, r.Top); p2 = new Point(r.Left + (r.Right - r.Left) / 2, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Top); p2 = new Point(r.Left, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Right, r.Top); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.H)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // H draws the top edge, the bottom edge and a vertical line through
                            // the middle joining them.
                            Point p1 = new Point(r.Left, r.Top), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Bottom); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left + (r.Right - r.Left) / 2, r.Top); p2 = new Point(r.Left + (r.Right - r.Left) / 2, r.Bottom);
                            g.DrawLine(pen, p1, p2);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.CT)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // CT draws only the top edge and a vertical line from its midpoint
                            // down to the bottom, forming a T.
                            Point p1 = new Point(r.Left, r.Top), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left + (r.Right - r.Left) / 2, r.Top); p2 = new Point(r.Left + (r.Right - r.Left) / 2, r.Bottom);
                            g.DrawLine(pen, p1, p2);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.MizoRight)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // MizoRight draws top, bottom and left edges, leaving the right side
                            // of the rectangle open.
                            Point p1 = new Point(r.Left, r.Top), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Bottom); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Top); p2 = new Point(r.Left, r.Bottom);
                            g.DrawLine(pen, p1, p2);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.MizoLeft)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // MizoLeft mirrors MizoRight, drawing top, bottom and right edges and
                            // leaving the left side open.
                            Point p1 = new Point(r.Left, r.Top), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Bottom); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Right, r.Top); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.LipRight)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // LipRight starts from the same three edges as MizoRight, with the
                            // left side closed.
                            Point p1 = new Point(r.Left, r.Top), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Bottom); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Top); p2 = new Point(r.Left, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            // The right side gets two short stubs, each Height/5 long, one down
                            // from the top corner and one up from the bottom corner. With height 6
                            // they are 1 unit long; below a height of 5 they have zero length.
                            p1 = new Point(r.Right, r.Top); p2 = new Point(r.Right, r.Top + r.Height / 5);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Right, r.Bottom); p2 = new Point(r.Right, r.Bottom - r.Height / 5);
                            g.DrawLine(pen, p1, p2);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.LipLeft)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // LipLeft mirrors LipRight, closing the right side and putting the
                            // Height/5 stubs on the left.
                            Point p1 = new Point(r.Left, r.Top), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Bottom); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Right, r.Top); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Top); p2 = new Point(r.Left, r.Top + r.Height / 5);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Bottom); p2 = new Point(r.Left, r.Bottom - r.Height / 5);
                            g.DrawLine(pen, p1, p2);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.LipDouble)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // LipDouble draws top, bottom and a middle vertical line, plus
                            // Height/5 stubs on both outer sides at every corner.
                            Point p1 = new Point(r.Left, r.Top), p2 = new Point(r.Right, r.Top);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Bottom); p2 = new Point(r.Right, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left + (r.Right - r.Left) / 2, r.Top); p2 = new Point(r.Left + (r.Right - r.Left) / 2, r.Bottom);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Top); p2 = new Point(r.Left, r.Top + r.Height / 5);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left, r.Bottom); p2 = new Point(r.Left, r.Bottom - r.Height / 5);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Right, r.Top); p2 = new Point(r.Right, r.Top + r.Height / 5);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Right, r.Bottom); p2 = new Point(r.Right, r.Bottom - r.Height / 5);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.AngleLeftBottom)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // Both lines start at the rectangle's center and extend a full width
                            // to the right and a full height upward. For r at (-5, -3) with size
                            // 10×6 the corner is (0, 0), the horizontal arm ends at (10, 0) and
                            // the vertical arm at (0, -6), so the arms reach beyond r.
                            Point p1 = new Point(r.Left + r.Width / 2, r.Bottom - r.Height / 2), p2 = new Point(r.Left + 3 * r.Width / 2, r.Bottom - r.Height / 2);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left + r.Width / 2, r.Bottom - r.Height / 2); p2 = new Point(r.Left + r.Width / 2, r.Bottom - 3 * r.Height / 2);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.AngleRightBottom)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // Same corner at the center as AngleLeftBottom, but the horizontal arm
                            // runs left to r.Left - Width/2, e.g. to -10 for the 10×6 case.
                            Point p1 = new Point(r.Left + r.Width / 2, r.Bottom - r.Height / 2), p2 = new Point(r.Left - r.Width / 2, r.Bottom - r.Height / 2);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left + r.Width / 2, r.Bottom - r.Height / 2); p2 = new Point(r.Left + r.Width / 2, r.Bottom - 3 * r.Height / 2);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.AngleLeftTop)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // The horizontal arm runs right as in AngleLeftBottom, but the
                            // vertical arm runs downward to r.Bottom + Height/2, e.g. to y = 6.
                            Point p1 = new Point(r.Left + r.Width / 2, r.Bottom - r.Height / 2), p2 = new Point(r.Left + 3 * r.Width / 2, r.Bottom - r.Height / 2);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left + r.Width / 2, r.Bottom - r.Height / 2); p2 = new Point(r.Left + r.Width / 2, r.Bottom + r.Height / 2);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.AngleRightTop)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // Left-pointing horizontal arm and downward vertical arm, each a full
                            // width or height from the center corner.
                            Point p1 = new Point(r.Left + r.Width / 2, r.Bottom - r.Height / 2), p2 = new Point(r.Left - r.Width / 2, r.Bottom - r.Height / 2);
                            g.DrawLine(pen, p1, p2);
                            p1 = new Point(r.Left + r.Width / 2, r.Bottom - r.Height / 2); p2 = new Point(r.Left + r.Width / 2, r.Bottom + r.Height / 2);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.TriangleUp)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // TriangleUp has its apex at the middle of the top edge and its base
                            // along the bottom edge; IsFill selects FillPolygon or DrawPolygon
                            // with the same three points.
                            Point p1 = new Point(r.Left + (r.Right - r.Left) / 2, r.Top), p2 = new Point(r.Left, r.Bottom), p3 = new Point(r.Right, r.Bottom);
                            Point[] p4 = new Point[] { p1, p2, p3 };
                            if (m_Points[i].IsFill) g.FillPolygon(b, p4); else g.DrawPolygon(pen, p4);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.TriangleDown)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // TriangleDown flips the triangle, with the apex at the middle of the
                            // bottom edge and the base along the top.
                            Point p1 = new Point(r.Left + (r.Right - r.Left) / 2, r.Bottom), p2 = new Point(r.Left, r.Top), p3 = new Point(r.Right, r.Top);
                            Point[] p4 = new Point[] { p1, p2, p3 };
                            if (m_Points[i].IsFill) g.FillPolygon(b, p4); else g.DrawPolygon(pen, p4);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.TriangleLeft)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // The apex y is r.Bottom plus a negative half height. C# division
                            // truncates toward zero, so with Top -3 and Bottom 4 the apex lands at
                            // y = 1, while Top + Height/2 would give 0.
                            Point p1 = new Point(r.Left, r.Bottom + (r.Top - r.Bottom) / 2), p2 = new Point(r.Right, r.Top), p3 = new Point(r.Right, r.Bottom);
                            Point[] p4 = new Point[] { p1, p2, p3 };
                            if (m_Points[i].IsFill) g.FillPolygon(b, p4); else g.DrawPolygon(pen, p4);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.TriangleRight)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // TriangleRight mirrors TriangleLeft, with the apex at the right
                            // edge's middle and the base along the left edge.
                            Point p1 = new Point(r.Right, r.Bottom + (r.Top - r.Bottom) / 2), p2 = new Point(r.Left, r.Top), p3 = new Point(r.Left, r.Bottom);
                            Point[] p4 = new Point[] { p1, p2, p3 };
                            if (m_Points[i].IsFill) g.FillPolygon(b, p4); else g.DrawPolygon(pen, p4);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.UpArrow)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // Arrows ignore r.Location and draw from the origin, so the tip sits
                            // exactly on p. The shaft runs Height units down (screen y grows
                            // downward) and the two head strokes go to (±Width/2, Height/2), so
                            // the arrow points up.
                            Point p1 = new Point(0, 0), p2 = new Point(0, r.Height);
                            g.DrawLine(pen, p1, p2);

                            p2 = new Point(-r.Width / 2, r.Height / 2);
                            g.DrawLine(pen, p1, p2);

                            p2 = new Point(r.Width / 2, r.Height / 2);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.DownArrow)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // DownArrow negates every y of UpArrow: the shaft runs upward from p
                            // and the tip at p points down.
                            Point p1 = new Point(0, 0), p2 = new Point(0, -r.Height);
                            g.DrawLine(pen, p1, p2);

                            p2 = new Point(-r.Width / 2, -r.Height / 2);
                            g.DrawLine(pen, p1, p2);

                            p2 = new Point(r.Width / 2, -r.Height / 2);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.LeftArrow)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // For the horizontal arrows the shaft length comes from Height and the
                            // head spread from Width, so a 10×6 marker gives a 6-unit shaft and
                            // head strokes ending 5 units above and below it.
                            Point p1 = new Point(0, 0), p2 = new Point(r.Height, 0);
                            g.DrawLine(pen, p1, p2);

                            p2 = new Point(r.Height / 2, -r.Width / 2);
                            g.DrawLine(pen, p1, p2);

                            p2 = new Point(r.Height / 2, r.Width / 2);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.RightArrow)
                        {
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // RightArrow mirrors LeftArrow: the shaft runs Height units to the
                            // left and the tip at p points right.
                            Point p1 = new Point(0, 0), p2 = new Point(-r.Height, 0);
                            g.DrawLine(pen, p1, p2);

                            p2 = new Point(-r.Height / 2, -r.Width / 2);
                            g.DrawLine(pen, p1, p2);

                            p2 = new Point(-r.Height / 2, r.Width / 2);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.PinUp)
                        {
                            r.Location = new Point(-r.Width / 2, r.Height);
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // Pin triangles ignore the anchor offset and put the apex on p, with
                            // the base a full Height away. For PinUp the base lies below p, from
                            // (-Width/2, Height) to (Width/2, Height), so the triangle points up
                            // at p.
                            Point p1 = new Point(0, 0), p2 = new Point(-r.Width / 2, r.Height), p3 = new Point(r.Width / 2, r.Height);
                            Point[] p4 = new Point[] { p1, p2, p3 };
                            if (m_Points[i].IsFill) g.FillPolygon(b, p4); else g.DrawPolygon(pen, p4);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.PinDown)
                        {
                            r.Location = new Point(-r.Width / 2, -r.Height);
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // PinDown puts the base Height units above p, so the apex on p points
                            // down.
                            Point p1 = new Point(0, 0), p2 = new Point(-r.Width / 2, -r.Height), p3 = new Point(r.Width / 2, -r.Height);
                            Point[] p4 = new Point[] { p1, p2, p3 };
                            if (m_Points[i].IsFill) g.FillPolygon(b, p4); else g.DrawPolygon(pen, p4);

                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.PinLeft)
                        {
                            r.Location = new Point(0, -r.Height / 2);
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // PinLeft measures the distance to the base with Width and its span
                            // with Height, placing the base to the right of p so the apex points
                            // left.
                            Point p1 = new Point(0, 0), p2 = new Point(r.Width, r.Height / 2), p3 = new Point(r.Width, -r.Height / 2);
                            Point[] p4 = new Point[] { p1, p2, p3 };
                            if (m_Points[i].IsFill) g.FillPolygon(b, p4); else g.DrawPolygon(pen, p4);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.PinRight)
                        {
                            r.Location = new Point(-r.Width, -r.Height / 2);
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // PinRight puts the base Width units to the left of p, so the apex
                            // points right.
                            Point p1 = new Point(0, 0), p2 = new Point(-r.Width, r.Height / 2), p3 = new Point(-r.Width, -r.Height / 2);
                            Point[] p4 = new Point[] { p1, p2, p3 };
                            if (m_Points[i].IsFill) g.FillPolygon(b, p4); else g.DrawPolygon(pen, p4);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.RollerUp)
                        {
                            r.Location = new Point(-r.Width / 2, r.Height);
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            // Roller shapes are the matching pin triangle plus a bar beyond the
                            // base; IsFill affects only the triangle.
                            Point p1 = new Point(0, 0), p2 = new Point(-r.Width / 2, r.Height), p3 = new Point(r.Width / 2, r.Height);
                            Point[] p4 = new Point[] { p1, p2, p3 };
                            if (m_Points[i].IsFill) g.FillPolygon(b, p4); else g.DrawPolygon(pen, p4);

                            // The bar sits at 1.3 times the height, truncated, e.g. height 6 gives
                            // (int)7.8 = 7, one unit beyond the base at 6, spanning the base width
                            // from -Width/2 to Width/2.
                            p1 = new Point(-r.Width / 2, (int)(1.3f * r.Height)); p2 = new Point(r.Width / 2, (int)(1.3f * r.Height));
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.RollerDown)
                        {
                            r.Location = new Point(-r.Width / 2, -r.Height);
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            Point p1 = new Point(0, 0), p2 = new Point(-r.Width / 2, -r.Height), p3 = new Point(r.Width / 2, -r.Height);
                            Point[] p4 = new Point[] { p1, p2, p3 };
                            if (m_Points[i].IsFill) g.FillPolygon(b, p4); else g.DrawPolygon(pen, p4);

                            // RollerDown negates the truncated offset, so the bar sits at -7 for
                            // height 6, just above the base at -6.
                            p1 = new Point(-r.Width / 2, -(int)(1.3f * r.Height)); p2 = new Point(r.Width / 2, -(int)(1.3f * r.Height));
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.RollerLeft)
                        {
                            r.Location = new Point(0, -r.Height / 2);
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            Point p1 = new Point(0, 0), p2 = new Point(r.Width, r.Height / 2), p3 = new Point(r.Width, -r.Height / 2);
                            Point[] p4 = new Point[] { p1, p2, p3 };
                            if (m_Points[i].IsFill) g.FillPolygon(b, p4); else g.DrawPolygon(pen, p4);

                            // RollerLeft places its vertical bar at 1.3 times Width to the right
                            // of p, beyond the base at Width.
                            p1 = new Point((int)(1.3f * r.Width), -r.Height / 2); p2 = new Point((int)(1.3f * r.Width), r.Height / 2);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }
                        else if (m_Points[i].Shape == PointShapeEnum.RollerRight)
                        {
                            r.Location = new Point(-r.Width, -r.Height / 2);
                            g.TranslateTransform(p.X, p.Y);
                            if (m_Points[i].Angle != 0f) g.RotateTransform(-m_Points[i].Angle);

                            Point p1 = new Point(0, 0), p2 = new Point(-r.Width, r.Height / 2), p3 = new Point(-r.Width, -r.Height / 2);
                            Point[] p4 = new Point[] { p1, p2, p3 };
                            if (m_Points[i].IsFill) g.FillPolygon(b, p4); else g.DrawPolygon(pen, p4);

                            // RollerRight places the bar at the negated 1.3×Width, to the left of
                            // a base at -Width.
                            p1 = new Point(-(int)(1.3f * r.Width), -r.Height / 2); p2 = new Point(-(int)(1.3f * r.Width), r.Height / 2);
                            g.DrawLine(pen, p1, p2);
                            g.ResetTransform();
                        }

                        //+붙이기
                        if (m_Points.ShowRect1)
                        {
                            // The attached rectangles are drawn after ResetTransform, with their
                            // own converted positions. They are not rotated or offset by the
                            // marker, and they are drawn whenever the point passed the visibility
                            // and layer checks, even if its Shape matched no branch above. Null
                            // slots in the array are skipped.
                            for (int k = 0; k < m_Points[i].Rects1.Length; k++)
                            {
                                RectangleObject rect = m_Points[i].Rects1[k];
                                if (rect != null)
                                {
                                    // Unlike the marker rectangle, this conversion keeps its
                                    // location, because no translation is active on g at this
                                    // point.
                                    Rectangle r1 = ConvertToUcs(rect.Rectangle);
                                    if (rect.IsFill)
                                    {
                                        // A filled rectangle uses FillColor, while an outlined one
                                        // uses Color and Width. Each brush or pen is created per
                                        // rectangle and released by its using statement, separate
                                        // from the shared pen.
                                        using (SolidBrush fillbr = new SolidBrush(rect.FillColor))
                                        g.FillRectangle(fillbr, r1);
                                    }
                                    else
                                    {
                                        using (Pen pen2 = new Pen(rect.Color, rect.Width))
                                        g.DrawRectangle(pen2, r1);
                                    }
                                }
                            }
                        }
                        // Rects2 follows the same rules as Rects1 but has its own collection-level
                        // switch, so either set can be shown without the other, and Rects2 is
                        // drawn over Rects1.
                        if (m_Points.ShowRect2)
                        {
                            for (int k = 0; k < m_Points[i].Rects2.Length; k++)
                            {
                                RectangleObject rect = m_Points[i].Rects2[k];
                                if (rect != null)
                                {
                                    Rectangle r2 = ConvertToUcs(rect.Rectangle);
                                    if (rect.IsFill)
                                    {
                                        using (SolidBrush fillbr = new SolidBrush(rect.FillColor))
                                        g.FillRectangle(fillbr, r2);
                                    }
                                    else
                                    {
                                        using (Pen pen2 = new Pen(rect.Color, rect.Width))
                                        g.DrawRectangle(pen2, r2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The pen is released only after the loop because it is shared by every point; the
            // early return at the top exits before it is created, so that path has nothing to
            // release.
            pen.Dispose();
        }
        #endregion


    }
}
