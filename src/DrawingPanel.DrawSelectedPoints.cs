/*
 * Paints the highlight markers for the selected points onto a caller-supplied Graphics, using the
 * selection colour and dash style. For each visible selected point, DrawSelectedPoints works out
 * the marker's size, scaling it when the point's layer is in the deform list. It then places a
 * local rectangle so that the point sits on the anchor named by the point's Location, allowing for
 * its Angle. Next it moves the Graphics origin to the converted point, rotates it, draws the
 * marker geometry and resets the transform. After each marker, the point's optional Rects1 and
 * Rects2 rectangles are drawn without rotation, controlled by the ShowRect1 and ShowRect2 flags on
 * m_Points.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Security.Cryptography;

using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace SYRALIO
{
    public partial class DrawingPanel : PictureBox
    {
        /// <summary>
        /// Works in two coordinate spaces. The marker is built in a local space whose origin is the
        /// selected point, and is rotated by its Angle. The attached rectangles are drawn in plain
        /// converted coordinates after the transform has been reset. The single pen and brush
        /// created up front are reused for every marker, so per-point colour differences only come
        /// from the attached RectangleObject entries.
        /// </summary>
        private void DrawSelectedPoints(Graphics g)
        {
            // An empty selection returns before any pen or brush is created, so nothing is
            // allocated or drawn.
            if (m_SelectedPoints.Count == 0) return;

            // Every marker outline uses the selection colour and the m_PointStyle dash pattern,
            // whatever colour the point has elsewhere.
            Pen p = new Pen(m_SelectedColor);
            p.DashStyle = m_PointStyle;
            // The brush is only used by shapes that honour IsFill: Circle, Square, the four
            // triangles, and the pin and roller shapes. The other shapes always stroke with the
            // pen.
            SolidBrush b = new SolidBrush(m_SelectedColor);
            for (int i = 0; i < m_SelectedPoints.Count; i++)
            {
                // Hidden points are skipped entirely, including their Rects1 and Rects2
                // rectangles.
                if (m_SelectedPoints[i].Visible == false) continue;

                // A factor of 1.0 means no scaling. It becomes m_DeformPoint only when the deform
                // layer list exists and holds the point's Layer string exactly, using default
                // string equality.
                float deform = 1.0f;
                if (m_DeformPointLayers != null && m_DeformPointLayers.Contains<string>(m_SelectedPoints[i].Layer)) deform = m_DeformPoint;

                // The stroke width comes from the collection-level Width plus one, so every
                // selected marker in this pass is drawn one unit thicker than that setting.
                p.Width = m_SelectedPoints.Width + 1.0f;
                // The converted point becomes the origin of the local marker space through
                // TranslateTransform below.
                Point pt = ConvertToUcs(m_SelectedPoints[i].Point);
                // Only the converted Width and Height are used from here on, because the
                // rectangle's Location is overwritten before any drawing.
                Rectangle rect = ConvertToUcs(m_SelectedPoints[i].Rectangle);
                if (deform != 1.0f)
                {
                    // Scaling happens before anchoring, so the anchor offsets below use the scaled
                    // size. Example: deform 1.5 on a 10 by 7 rectangle gives (int)15.0 = 15 wide
                    // and (int)10.5 = 10 high.
                    rect.Width = (int)(deform * rect.Width);
                    rect.Height = (int)(deform * rect.Height);
                }
                // The default is centred on the point: a 10 by 6 rectangle starts at (-5, -3). Any
                // Location value not handled below keeps this centred placement.
                rect.Location = new Point(-rect.Width / 2, -rect.Height / 2);

                // The angle is sorted into four quarter-turn buckets: (45, 135], (135, 225], (225,
                // 315], and everything else. The last bucket also takes values at or below 45,
                // above 315, negative angles and angles of 360 or more. An angle of exactly 45
                // falls into the last bucket, while exactly 135 stays in the first.
                float angle = m_SelectedPoints[i].Angle;

                // Each bucket picks the local offset that, after the later rotation by -angle,
                // brings the point back to the marker's top-left corner on screen. Example with a
                // w by h rectangle at angle 90: the offset (-w, 0) gives local x in [-w, 0] and y
                // in [0, h]. Rotating by -90 maps (x, y) to (y, -x), giving screen x in [0, h] and
                // y in [0, w], so the point is again the upper-left corner.
                if (m_SelectedPoints[i].Location == PointLocationEnum.LeftTop)
                {
                    if (45.0f < angle && angle <= 135.0f) rect.Location = new Point(-rect.Width, 0);                    // 0도 우하, 90도 좌하, 180도 좌상, 270도 우상
                    else if (135.0f < angle && angle <= 225.0f) rect.Location = new Point(-rect.Width, -rect.Height);   // 0도 우상, 90도 우하, 180도 좌하, 270도 좌상
                    else if (225.0f < angle && angle <= 315.0f) rect.Location = new Point(0, -rect.Height);             // 0도 좌상, 90도 우상, 180도 우하, 270도 좌하
                    else rect.Location = new Point(0, 0);                                                               // 0도 좌하, 90도 좌상, 180도 우상, 270도 우하
                }
                else if (m_SelectedPoints[i].Location == PointLocationEnum.LeftCenter)
                {
                    // The same counter-rotation scheme keeps the point on the middle of the
                    // marker's left side on screen. At angle 0, the offset (0, -h/2) puts the
                    // origin at the left edge, halfway down.
                    if (45.0f < angle && angle <= 135.0f) rect.Location = new Point(-rect.Width / 2, 0);                    // 0도 상, 90도 좌, 180도 하, 270도 우
                    else if (135.0f < angle && angle <= 225.0f) rect.Location = new Point(-rect.Width, -rect.Height / 2);   // 0도 우, 90도 상, 180도 좌, 270도 하
                    else if (225.0f < angle && angle <= 315.0f) rect.Location = new Point(-rect.Width / 2, -rect.Height);   // 0도 하, 90도 우, 180도 상, 270도 좌
                    else rect.Location = new Point(0, -rect.Height / 2);                                                    // 0도 좌, 90도 하, 180도 우, 270도 상
                }
                else if (m_SelectedPoints[i].Location == PointLocationEnum.LeftBottom)
                {
                    // Keeps the point at the marker's bottom-left on screen. At angle 0, the
                    // offset (0, -h) makes the rectangle extend right of and above the point.
                    if (45.0f < angle && angle <= 135.0f) rect.Location = new Point(0, 0);                              // 0도 좌상, 90도 좌하, 180도 우하, 270도 우상
                    else if (135.0f < angle && angle <= 225.0f) rect.Location = new Point(-rect.Width, 0);              // 0도 우상, 90도 좌상, 180도 좌하, 270도 우하
                    else if (225.0f < angle && angle <= 315.0f) rect.Location = new Point(-rect.Width, -rect.Height);   // 0도 우하, 90도 우상, 180도 좌상, 270도 좌하
                    else rect.Location = new Point(0, -rect.Height);
                }
                else if (m_SelectedPoints[i].Location == PointLocationEnum.CenterTop)
                {
                    // Keeps the point at the middle of the marker's top edge on screen. At angle
                    // 0, the offset (-w/2, 0) centres the rectangle horizontally and hangs it
                    // below the point.
                    if (45.0f < angle && angle <= 135.0f) rect.Location = new Point(-rect.Width, -rect.Height / 2);    // 0도 우, 90도 상, 180도 좌, 270도 하
                    else if (135.0f < angle && angle <= 225.0f) rect.Location = new Point(-rect.Width / 2, -rect.Height);   // 0도 하, 90도 우, 180도 상, 270도 좌
                    else if (225.0f < angle && angle <= 315.0f) rect.Location = new Point(0, -rect.Height / 2);        // 0도 좌, 90도 하, 180도 우, 270도 상
                    else rect.Location = new Point(-rect.Width / 2, 0);                                                 // 0도 상, 90도 좌, 180도 하, 270도 우
                }
                else if (m_SelectedPoints[i].Location == PointLocationEnum.CenterBottom)
                {
                    // Keeps the point at the middle of the bottom edge. At angle 0, the offset
                    // (-w/2, -h) centres the rectangle horizontally above the point.
                    if (45.0f < angle && angle <= 135.0f) rect.Location = new Point(0, -rect.Height / 2);               // 0도 좌, 90도 하, 180도 우, 270도 상
                    else if (135.0f < angle && angle <= 225.0f) rect.Location = new Point(-rect.Width / 2, 0);          // 0도 상, 90도 좌, 180도 하, 270도 우
                    else if (225.0f < angle && angle <= 315.0f) rect.Location = new Point(-rect.Width, -rect.Height / 2);    // 0도 우, 90도 상, 180도 좌, 270도 하
                    else rect.Location = new Point(-rect.Width / 2, -rect.Height);                                      // 0도 하, 90도 우, 180도 상, 270도 좌
                }
                else if (m_SelectedPoints[i].Location == PointLocationEnum.RightTop)
                {
                    // Keeps the point at the top-right corner. At angle 0, the offset (-w, 0)
                    // makes the rectangle extend left of and below the point.
                    if (45.0f < angle && angle <= 135.0f) rect.Location = new Point(-rect.Width, -rect.Height);         // 0도 우하, 90도 좌하, 180도 좌상, 270도 우상
                    else if (135.0f < angle && angle <= 225.0f) rect.Location = new Point(0, -rect.Height);             // 0도 우상, 90도 우하, 180도 좌하, 270도 좌상
                    else if (225.0f < angle && angle <= 315.0f) rect.Location = new Point(0, 0);                        // 0도 좌상, 90도 우상, 180도 우하, 270도 좌하
                    else rect.Location = new Point(-rect.Width, 0);                                                     // 0도 좌하, 90도 좌상, 180도 우상, 270도 우하
                }
                else if (m_SelectedPoints[i].Location == PointLocationEnum.RightCenter)
                {
                    // Keeps the point at the middle of the right edge. At angle 0, the offset (-w,
                    // -h/2) makes the rectangle extend left, centred vertically.
                    if (45.0f < angle && angle <= 135.0f) rect.Location = new Point(-rect.Width / 2, -rect.Height);    // 0도 우, 90도 상, 180도 좌, 270도 하
                    else if (135.0f < angle && angle <= 225.0f) rect.Location = new Point(0, -rect.Height / 2);         // 0도 하, 90도 우, 180도 상, 270도 좌
                    else if (225.0f < angle && angle <= 315.0f) rect.Location = new Point(-rect.Width / 2, 0);         // 0도 좌, 90도 하, 180도 우, 270도 상
                    else rect.Location = new Point(-rect.Width, -rect.Height / 2);                                      // 0도 상, 90도 좌, 180도 하, 270도 우
                }
                else if (m_SelectedPoints[i].Location == PointLocationEnum.RightBottom)
                {
                    // Keeps the point at the bottom-right corner. At angle 0, the offset (-w, -h)
                    // makes the rectangle extend left of and above the point.
                    if (45.0f < angle && angle <= 135.0f) rect.Location = new Point(0, -rect.Height);                   // 0도 좌하, 90도 좌상, 180도 우상, 270도 우하
                    else if (135.0f < angle && angle <= 225.0f) rect.Location = new Point(0, 0);                        // 0도 좌상, 90도 우상, 180도 우하, 270도 좌하
                    else if (225.0f < angle && angle <= 315.0f) rect.Location = new Point(-rect.Width, 0);              // 0도 우상, 90도 우하, 180도 좌하, 270도 좌상
                    else rect.Location = new Point(-rect.Width, -rect.Height);                                          // 0도 우하, 90도 우상, 180도 좌상, 270도 좌하
                }

                // Each shape branch follows the same order: translate, rotate if needed, draw,
                // reset. A Shape value with no branch draws no marker, but the attached rectangles
                // are still drawn.
                if (m_SelectedPoints[i].Shape == PointShapeEnum.Circle)
                {
                    // Translating before rotating makes the rotation turn about the selected point
                    // itself, not about the control's origin. Swapping the two calls would swing
                    // the marker around the panel origin.
                    g.TranslateTransform(pt.X, pt.Y);
                    // The angle is negated because GDI+ treats positive angles as clockwise on a
                    // y-down surface, so the stored angle is applied in the opposite sense. A zero
                    // angle skips the call.
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // A filled circle uses the brush and draws no outline. An unfilled circle is
                    // stroked with the pen.
                    if (m_SelectedPoints[i].IsFill) g.FillEllipse(b, rect);
                    else g.DrawEllipse(p, rect);
                    // ResetTransform returns the Graphics to identity rather than to a saved
                    // state, so any transform the caller set before this method does not survive
                    // the first drawn marker.
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.DoubleCircle)
                {
                    // The inner ellipse is concentric at half size. For a rectangle at (-10, -10)
                    // of 20 by 20, the inner one starts at (-5, -5) and is 10 by 10.
                    Point pt1 = new Point(rect.Location.X + rect.Width / 4, rect.Location.Y + rect.Height / 4);
                    Size size1 = new Size(rect.Width/2, rect.Height/2);
                    Rectangle rect1 = new Rectangle(pt1, size1);

                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // DoubleCircle ignores IsFill and only strokes both rings.
                    g.DrawEllipse(p, rect);
                    g.DrawEllipse(p, rect1);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.X)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // The two lines join opposite corners of the placed rectangle, forming an X
                    // that fills its bounds.
                    Point pt1 = new Point(rect.Left, rect.Bottom);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Top);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.CircleX)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // The circle is stroked first, and the corner-to-corner diagonals are then
                    // drawn over it, so their ends reach the rectangle's corners outside the
                    // circle.
                    g.DrawEllipse(p, rect);

                    Point pt1 = new Point(rect.Left, rect.Bottom);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Top);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.CircleCross)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    g.DrawEllipse(p, rect);
                    // The horizontal and vertical lines run through the rectangle's midpoints,
                    // giving a plus sign across the circle. With odd sizes, integer division puts
                    // the line half a unit toward the top or left.
                    Point pt1 = new Point(rect.Left, rect.Top + rect.Height/2);
                    Point pt2 = new Point(rect.Right, rect.Top + rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left+rect.Width/2, rect.Top);
                    pt2 = new Point(rect.Left + rect.Width / 2, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.DoubleCircleX)
                {
                    // This is the same concentric half-size inner ring as DoubleCircle, combined
                    // with the X diagonals drawn afterwards.
                    Point pt1 = new Point(rect.Location.X + rect.Width / 4, rect.Location.Y + rect.Height / 4);
                    Size size1 = new Size(rect.Width / 2, rect.Height / 2);
                    Rectangle rect1 = new Rectangle(pt1, size1);

                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    g.DrawEllipse(p, rect);
                    g.DrawEllipse(p, rect1);

                    pt1 = new Point(rect.Left, rect.Bottom);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Top);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.Phi)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // Only the outline is drawn here, even when IsFill is set.
                    g.DrawEllipse(p, rect);

                    // A single diagonal from the bottom-left to the top-right crosses the circle.
                    Point pt1 = new Point(rect.Left, rect.Bottom);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.Square)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // A filled square uses the brush. Otherwise only the border is stroked.
                    if (m_SelectedPoints[i].IsFill) g.FillRectangle(b, rect);
                    else g.DrawRectangle(p, rect);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.SquareX)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // The square border is drawn first, then both diagonals.
                    g.DrawRectangle(p, rect);

                    Point pt1 = new Point(rect.Left, rect.Bottom);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Top);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.SquareCross)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // The square border is drawn with lines through the midpoints of both axes.
                    g.DrawRectangle(p, rect);
                    Point pt1 = new Point(rect.Left, rect.Top + rect.Height / 2);
                    Point pt2 = new Point(rect.Right, rect.Top + rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left + rect.Width / 2, rect.Top);
                    pt2 = new Point(rect.Left + rect.Width / 2, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.SquareDouble)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);

                    // This is the full rectangle outline built from separate lines, plus a
                    // vertical divider at (Right - Left) / 2, which equals Width / 2, giving two
                    // side-by-side halves.
                    Point pt1 = new Point(rect.Left, rect.Top);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Bottom);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left+(rect.Right-rect.Left)/2, rect.Top);
                    pt2 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Top);
                    pt2 = new Point(rect.Left , rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Right, rect.Top);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.H)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);

                    // Only the top edge, the bottom edge and a centred vertical line are drawn.
                    // The left and right sides are left open.
                    Point pt1 = new Point(rect.Left, rect.Top);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Bottom);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Top);
                    pt2 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.CT)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);

                    // Only the top edge and a centred vertical line hanging from it are drawn.
                    Point pt1 = new Point(rect.Left, rect.Top);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Top);
                    pt2 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.MizoRight)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);

                    // The top, bottom and left edges are drawn, leaving the right side open.
                    Point pt1 = new Point(rect.Left, rect.Top);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Bottom);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Top);
                    pt2 = new Point(rect.Left, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.MizoLeft)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);

                    // The top, bottom and right edges are drawn, leaving the left side open.
                    Point pt1 = new Point(rect.Left, rect.Top);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Bottom);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Right, rect.Top);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.LipRight)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);

                    // This is the same open-right outline as MizoRight, plus two short stubs on
                    // the right edge that turn inward from the top and bottom corners.
                    Point pt1 = new Point(rect.Left, rect.Top);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Bottom);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Top);
                    pt2 = new Point(rect.Left, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Right, rect.Top);
                    // Each stub is one fifth of the height, truncated. A height of 12 gives stubs
                    // of 2, leaving an 8-unit gap between them.
                    pt2 = new Point(rect.Right, rect.Top + rect.Height/5);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Right, rect.Bottom);
                    pt2 = new Point(rect.Right, rect.Bottom - rect.Height / 5);
                    g.DrawLine(p, pt1, pt2);

                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.LipLeft)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);

                    // This is the same open-left outline as MizoLeft, plus one-fifth-height stubs
                    // on the left edge at the top and bottom corners.
                    Point pt1 = new Point(rect.Left, rect.Top);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Bottom);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Right, rect.Top);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Top);
                    pt2 = new Point(rect.Left, rect.Top + rect.Height / 5);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Bottom);
                    pt2 = new Point(rect.Left, rect.Bottom - rect.Height / 5);
                    g.DrawLine(p, pt1, pt2);

                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.LipDouble)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);

                    // Top and bottom edges with a centre divider, plus one-fifth-height stubs at
                    // all four corners, so both sides are only partly closed.
                    Point pt1 = new Point(rect.Left, rect.Top);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Bottom);
                    pt2 = new Point(rect.Right, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left+(rect.Right-rect.Left)/2, rect.Top);
                    pt2 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Bottom);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Top);
                    pt2 = new Point(rect.Left, rect.Top + rect.Height / 5);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left, rect.Bottom);
                    pt2 = new Point(rect.Left, rect.Bottom - rect.Height / 5);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Right, rect.Top);
                    pt2 = new Point(rect.Right, rect.Top + rect.Height / 5);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Right, rect.Bottom);
                    pt2 = new Point(rect.Right, rect.Bottom - rect.Height / 5);
                    g.DrawLine(p, pt1, pt2);

                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.AngleLeftBottom)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // The corner of the L sits at the placed rectangle's centre, not at the
                    // origin. Arms run Width to the right and Height upward. Example: a rectangle
                    // at (-5, -5), 10 by 10, has its corner at (0, 0) and arm ends at (10, 0) and
                    // (0, -10).
                    Point pt1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                    Point pt2 = new Point(rect.Left + 3 * rect.Width / 2, rect.Bottom - rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                    pt2 = new Point(rect.Left + rect.Width / 2, rect.Bottom - 3 * rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.AngleRightBottom)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                    // The corner is at the rectangle centre, with one arm running Width to the
                    // left (Left - Width / 2 is centre x minus Width) and the other running Height
                    // upward.
                    Point pt2 = new Point(rect.Left - rect.Width / 2, rect.Bottom - rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                    pt2 = new Point(rect.Left + rect.Width / 2, rect.Bottom - 3 * rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.AngleLeftTop)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // The corner is at the rectangle centre, with arms running Width to the right
                    // and Height downward (Bottom + Height / 2 is centre y plus Height).
                    Point pt1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                    Point pt2 = new Point(rect.Left + 3 * rect.Width / 2, rect.Bottom - rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                    pt2 = new Point(rect.Left + rect.Width / 2, rect.Bottom + rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.AngleRightTop)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                    // The corner is at the rectangle centre, with arms running Width to the left
                    // and Height downward.
                    Point pt2 = new Point(rect.Left - rect.Width / 2, rect.Bottom - rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);

                    pt1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                    pt2 = new Point(rect.Left + rect.Width / 2, rect.Bottom + rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.TriangleUp)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // The apex is at the middle of the top edge and the base runs along the bottom
                    // edge, so the triangle fills the placed rectangle.
                    Point pt1 = new Point(rect.Left+(rect.Right-rect.Left)/2, rect.Top);
                    Point pt2 = new Point(rect.Left, rect.Bottom);
                    Point pt3 = new Point(rect.Right, rect.Bottom);
                    Point[] pts = new Point[] { pt1, pt2, pt3 };
                    if (m_SelectedPoints[i].IsFill) g.FillPolygon(b, pts);
                    else g.DrawPolygon(p, pts);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.TriangleDown)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // The apex is at the middle of the bottom edge and the base runs along the top
                    // edge.
                    Point pt1 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Bottom);
                    Point pt2 = new Point(rect.Left, rect.Top);
                    Point pt3 = new Point(rect.Right, rect.Top);
                    Point[] pts = new Point[] { pt1, pt2, pt3 };
                    if (m_SelectedPoints[i].IsFill) g.FillPolygon(b, pts);
                    else g.DrawPolygon(p, pts);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.TriangleLeft)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // (Top - Bottom) / 2 is minus half the height, so the apex lands halfway up
                    // the left edge and the base is the right edge.
                    Point pt1 = new Point(rect.Left, rect.Bottom + (rect.Top - rect.Bottom) / 2);
                    Point pt2 = new Point(rect.Right, rect.Top);
                    Point pt3 = new Point(rect.Right, rect.Bottom);
                    Point[] pts = new Point[] { pt1, pt2, pt3 };
                    if (m_SelectedPoints[i].IsFill) g.FillPolygon(b, pts);
                    else g.DrawPolygon(p, pts);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.TriangleRight)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // The apex is halfway up the right edge and the base is the left edge.
                    Point pt1 = new Point(rect.Right, rect.Bottom + (rect.Top - rect.Bottom) / 2);
                    Point pt2 = new Point(rect.Left, rect.Top);
                    Point pt3 = new Point(rect.Left, rect.Bottom);
                    Point[] pts = new Point[] { pt1, pt2, pt3 };
                    if (m_SelectedPoints[i].IsFill) g.FillPolygon(b, pts);
                    else g.DrawPolygon(p, pts);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.UpArrow)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    // The arrow ignores the placed rectangle's location and starts at the origin,
                    // so the tip is always on the point. With Width 8 and Height 12, the shaft
                    // goes to (0, 12) and the head lines go to (-4, 6) and (4, 6).
                    Point pt1 = new Point(0, 0);
                    Point pt2 = new Point(0, rect.Height);
                    g.DrawLine(p, pt1, pt2);

                    pt2 = new Point(-rect.Width / 2, rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);

                    pt2 = new Point(rect.Width / 2, rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.DownArrow)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(0, 0);
                    // The tip is on the point and the shaft runs Height upward, so the head opens
                    // upward and the arrow points down.
                    Point pt2 = new Point(0, -rect.Height);
                    g.DrawLine(p, pt1, pt2);

                    pt2 = new Point(-rect.Width / 2, -rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);

                    pt2 = new Point(rect.Width / 2, -rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.LeftArrow)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(0, 0);
                    // For horizontal arrows the axes are swapped: Height sets the shaft length
                    // along x and Width sets the head spread along y, keeping arrow length tied to
                    // Height in every direction.
                    Point pt2 = new Point(rect.Height, 0);
                    g.DrawLine(p, pt1, pt2);

                    pt2 = new Point(rect.Height/ 2, -rect.Width / 2);
                    g.DrawLine(p, pt1, pt2);

                    pt2 = new Point(rect.Height / 2, rect.Width / 2);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.RightArrow)
                {
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(0, 0);
                    // The shaft runs Height to the left of the point, so the tip on the point
                    // faces right.
                    Point pt2 = new Point(-rect.Height, 0);
                    g.DrawLine(p, pt1, pt2);

                    pt2 = new Point(-rect.Height / 2, -rect.Width / 2);
                    g.DrawLine(p, pt1, pt2);

                    pt2 = new Point(-rect.Height / 2, rect.Width / 2);
                    g.DrawLine(p, pt1, pt2);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.PinUp)
                {
                    rect.Location = new Point(-rect.Width/2, rect.Height);
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(0, 0);
                    // The triangle is built from the origin, not from the rectangle, so its apex
                    // is on the point and its base lies Height below, spanning Width.
                    Point pt2 = new Point(-rect.Width / 2, rect.Height);
                    Point pt3 = new Point(rect.Width / 2, rect.Height);
                    Point[] pts = new Point[] { pt1, pt2, pt3 };
                    if (m_SelectedPoints[i].IsFill) g.FillPolygon(b, pts);
                    else g.DrawPolygon(p, pts);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.PinDown)
                {
                    rect.Location = new Point(-rect.Width / 2, -rect.Height);
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(0, 0);
                    // The apex is on the point and the base lies Height above it.
                    Point pt2 = new Point(-rect.Width / 2, -rect.Height);
                    Point pt3 = new Point(rect.Width / 2, -rect.Height);
                    Point[] pts = new Point[] { pt1, pt2, pt3 };
                    if (m_SelectedPoints[i].IsFill) g.FillPolygon(b, pts);
                    else g.DrawPolygon(p, pts);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.PinLeft)
                {
                    rect.Location = new Point(0, -rect.Height/2);
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(0, 0);
                    // The apex is on the point and the base lies Width to the right, spanning
                    // Height vertically.
                    Point pt2 = new Point(rect.Width , rect.Height / 2);
                    Point pt3 = new Point(rect.Width , -rect.Height / 2);
                    Point[] pts = new Point[] { pt1, pt2, pt3 };
                    if (m_SelectedPoints[i].IsFill) g.FillPolygon(b, pts);
                    else g.DrawPolygon(p, pts);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.PinRight)
                {
                    rect.Location = new Point(-rect.Width, -rect.Height / 2);
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(0, 0);
                    // The apex is on the point and the base lies Width to the left.
                    Point pt2 = new Point(-rect.Width, rect.Height / 2);
                    Point pt3 = new Point(-rect.Width, -rect.Height / 2);
                    Point[] pts = new Point[] { pt1, pt2, pt3 };
                    if (m_SelectedPoints[i].IsFill) g.FillPolygon(b, pts);
                    else g.DrawPolygon(p, pts);
                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.RollerUp)
                {
                    rect.Location = new Point(-rect.Width / 2, rect.Height);
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(0, 0);
                    Point pt2 = new Point(-rect.Width / 2, rect.Height);
                    Point pt3 = new Point(rect.Width / 2, rect.Height);
                    Point[] pts = new Point[] { pt1, pt2, pt3 };
                    if (m_SelectedPoints[i].IsFill) g.FillPolygon(b, pts);
                    else g.DrawPolygon(p, pts);

                    // The extra bar is parallel to the base at 1.3 times the height, truncated.
                    // With Height 10 the base is at y 10 and the bar at y 13, a gap of 3.
                    pt1 = new Point(-rect.Width / 2, (int)(1.3f*rect.Height));
                    pt2 = new Point(rect.Width / 2, (int)(1.3f * rect.Height));
                    g.DrawLine(p, pt1, pt2);

                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.RollerDown)
                {
                    rect.Location = new Point(-rect.Width / 2, -rect.Height);
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(0, 0);
                    Point pt2 = new Point(-rect.Width / 2, -rect.Height);
                    Point pt3 = new Point(rect.Width / 2, -rect.Height);
                    Point[] pts = new Point[] { pt1, pt2, pt3 };
                    if (m_SelectedPoints[i].IsFill) g.FillPolygon(b, pts);
                    else g.DrawPolygon(p, pts);

                    // This mirrors RollerUp above the point: the base is at -Height and the bar at
                    // -(int)(1.3 * Height).
                    pt1 = new Point(-rect.Width / 2, -(int)(1.3f * rect.Height));
                    pt2 = new Point(rect.Width / 2, -(int)(1.3f * rect.Height));
                    g.DrawLine(p, pt1, pt2);

                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.RollerLeft)
                {
                    rect.Location = new Point(0, -rect.Height / 2);
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(0, 0);
                    Point pt2 = new Point(rect.Width, rect.Height / 2);
                    Point pt3 = new Point(rect.Width, -rect.Height / 2);
                    Point[] pts = new Point[] { pt1, pt2, pt3 };
                    if (m_SelectedPoints[i].IsFill) g.FillPolygon(b, pts);
                    else g.DrawPolygon(p, pts);

                    // The bar is vertical at 1.3 times the Width to the right of the point, beyond
                    // the triangle's base at x = Width.
                    pt1 = new Point((int)(1.3f * rect.Width), -rect.Height / 2);
                    pt2 = new Point((int)(1.3f * rect.Width), rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);

                    g.ResetTransform();
                }
                else if (m_SelectedPoints[i].Shape == PointShapeEnum.RollerRight)
                {
                    rect.Location = new Point(-rect.Width, -rect.Height / 2);
                    g.TranslateTransform(pt.X, pt.Y);
                    if (m_SelectedPoints[i].Angle != 0) g.RotateTransform(-m_SelectedPoints[i].Angle);
                    Point pt1 = new Point(0, 0);
                    Point pt2 = new Point(-rect.Width, rect.Height / 2);
                    Point pt3 = new Point(-rect.Width, -rect.Height / 2);
                    Point[] pts = new Point[] { pt1, pt2, pt3 };
                    if (m_SelectedPoints[i].IsFill) g.FillPolygon(b, pts);
                    else g.DrawPolygon(p, pts);

                    // The bar is vertical at 1.3 times the Width to the left, beyond the base at x
                    // = -Width.
                    pt1 = new Point(-(int)(1.3f * rect.Width), -rect.Height / 2);
                    pt2 = new Point(-(int)(1.3f * rect.Width), rect.Height / 2);
                    g.DrawLine(p, pt1, pt2);

                    g.ResetTransform();
                }

                // These rectangles are drawn after ResetTransform, so they use plain converted
                // coordinates. They are not rotated, deformed or anchored like the marker. The
                // on/off switch is read from m_Points, not from the point itself.
                if (m_Points.ShowRect1)
                {
                    // The array is read through Length directly, so a selected point must carry a
                    // non-null Rects1 whenever this flag is on. An empty array draws nothing.
                    for (int j = 0; j < m_SelectedPoints[i].Rects1.Length; j++)
                    {
                        RectangleObject r = m_SelectedPoints[i].Rects1[j];
                        // Null slots are allowed and skipped, so the array can keep fixed
                        // positions with gaps.
                        if (r == null) continue;
                        // Each rectangle is converted with the same ConvertToUcs overload as the
                        // marker rectangle, keeping both in the same drawing space.
                        Rectangle rect1 = ConvertToUcs(r.Rectangle);
                        // A filled rectangle uses its own FillColor and draws no border. An
                        // unfilled one is stroked with its own Color and Width, not with the
                        // selection pen.
                        if (r.IsFill)
                        {
                            // Each temporary brush or pen is disposed by the using block right
                            // after one draw call.
                            using (SolidBrush fillPen = new SolidBrush(r.FillColor))
                                g.FillRectangle(fillPen, rect1);
                        }
                        else
                        {
                            using (Pen borderPen = new Pen(r.Color, r.Width))
                                g.DrawRectangle(borderPen, rect1);
                        }

                    }
                }

                // Rects2 follows the same rules as Rects1: the array must be non-null, null
                // entries are skipped, and each rectangle is drawn with its own colours in
                // unrotated converted coordinates after Rects1.
                if (m_Points.ShowRect2)
                {
                    // The Rects2 array is dereferenced the same way, so it must exist when
                    // ShowRect2 is on.
                    for (int j = 0; j < m_SelectedPoints[i].Rects2.Length; j++)
                    {
                        RectangleObject r = m_SelectedPoints[i].Rects2[j];
                        if (r == null) continue;
                        Rectangle rect1 = ConvertToUcs(r.Rectangle);
                        if (r.IsFill)
                        {
                            using (SolidBrush fillPen = new SolidBrush(r.FillColor))
                                g.FillRectangle(fillPen, rect1);
                        }
                        else
                        {
                            using (Pen borderPen = new Pen(r.Color, r.Width))
                                g.DrawRectangle(borderPen, rect1);
                        }
                    }
                }

            }
            // The shared selection pen is released once after all points are drawn. The
            // per-rectangle pens and brushes were released inside the loop.
            p.Dispose();
        }
    }
}
