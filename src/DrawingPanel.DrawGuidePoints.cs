/*
 * Draws the panel's guide-point markers onto a Graphics surface, one marker for each visible entry
 * in m_GuidePoints. For each point the code takes a rectangle from the point's data and scales it
 * by m_DeformPoint when the point's layer is listed in m_DeformPointLayers. It then picks where
 * the rectangle sits relative to the point from the point's Location and Angle. Next it moves the
 * Graphics origin onto the point, rotates by the negated Angle, draws the shape chosen by Shape in
 * local coordinates, and resets the transform before the next point. One pen and one brush are
 * created per call and restyled for each point with that point's width, dash style and fill
 * colour.
 */
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Versioning;
using System.Windows.Forms;
using FileIO = Microsoft.VisualBasic.FileIO;

namespace SYRALIO
{
    public partial class DrawingPanel : PictureBox
    {
        /// <summary>
        /// Expects g to carry no transform that has to survive the call: each drawn point ends with
        /// ResetTransform, so g is left with the identity matrix afterwards.
        /// </summary>
        private void DrawGuidePoints(Graphics g)
        {
            // When the collection is empty or hidden as a whole, nothing is drawn and no pen or
            // brush is created. Individual points are filtered again inside the loop.
            if (m_GuidePoints.Count == 0 || !m_GuidePoints.Visible) return;

            // The pen starts with the collection's colour and width. Inside the loop only its
            // width and dash style are replaced, so outlines keep this colour for every point.
            Pen pen = new Pen(m_GuidePoints.Color, m_GuidePoints.Width);
            // The brush colour is overwritten with each point's own colour before use, so fills
            // follow the point rather than the collection.
            SolidBrush brush = new SolidBrush(m_GuidePoints.Color);

            // Points are drawn in collection order, so a later point paints over an earlier one
            // where their markers overlap.
            for (int i = 0; i < m_GuidePoints.Count; i++)
            {
                // A hidden point is skipped entirely, including the transform calls, so g is not
                // touched for it.
                if (m_GuidePoints[i].Visible)
                {
                    // Size factor for the marker, where 1.0 means unchanged. It becomes
                    // m_DeformPoint only when a deform layer list exists and this point's Layer is
                    // found in it. A null list means no point is resized.
                    float deformRatio = 1.0f;
                    if (m_DeformPointLayers != null
                        && m_DeformPointLayers.Contains(m_GuidePoints[i].Layer))
                        deformRatio = m_DeformPoint;

                    // Restyles the shared pen and brush for this point. DashStyle then applies to
                    // every outline and stroke drawn below, including crosses, stubs and arrow
                    // lines.
                    pen.Width = m_GuidePoints[i].Width;
                    pen.DashStyle = m_GuidePoints[i].Style;
                    brush.Color = m_GuidePoints[i].Color;
                    // Both the anchor point and the marker rectangle pass through ConvertToUcs.
                    // Only the rectangle's size is kept from rect, because its Location is always
                    // recomputed below relative to the point.
                    Point point = ConvertToUcs(m_GuidePoints[i].Point);
                    Rectangle rect = ConvertToUcs(m_GuidePoints[i].Rectangle);

                    // The multiply is skipped at exactly 1, which leaves the size as converted.
                    // The scaled size is truncated toward zero: width 25 at ratio 0.5 gives 12,
                    // and width 20 at ratio 1.5 gives 30. The pen width is not scaled.
                    if (deformRatio != 1.0f)
                    {
                        rect.Width = (int)(deformRatio * rect.Width);
                        rect.Height = (int)(deformRatio * rect.Height);
                    }

                    // Default placement centres the rectangle on the origin, which becomes the
                    // point once the transform below is applied. Integer halving truncates, so
                    // width 21 gives Left -10 and Right 11. A Location value not handled by the
                    // branches below keeps this centred rectangle.
                    rect.Location = new Point(-rect.Width / 2, -rect.Height / 2);
                    // The angle selects a quadrant. The ranges (45,135], (135,225] and (225,315]
                    // each pick a rotated offset. Every other value takes the unrotated offset in
                    // the final else: 0, anything up to 45, above 315, negative, or 360 and
                    // beyond.
                    float a = m_GuidePoints[i].Angle;

                    // Each Location branch places the rectangle so that, after the
                    // RotateTransform(-Angle) below, the named corner or edge midpoint stays on
                    // the same visual side of the point. Example for LeftTop at Angle 90: the
                    // rectangle spans (-w,0) to (0,h). Rotating by -90 maps (x,y) to (y,-x), so it
                    // ends up spanning x 0..h and y 0..w, and the point is again its visual
                    // top-left corner.
                    if (m_GuidePoints[i].Location == PointLocationEnum.LeftTop)
                    {
                        // Unrotated, LeftTop puts the point at the rectangle's top-left corner, so
                        // the marker extends right and down from it.
                        if (45 < a && a <= 135) rect.Location = new Point(-rect.Width, 0);
                        else if (135 < a && a <= 225) rect.Location = new Point(-rect.Width, -rect.Height);
                        else if (225 < a && a <= 315) rect.Location = new Point(0, -rect.Height);
                        else rect.Location = new Point(0, 0);
                    }
                    else if (m_GuidePoints[i].Location == PointLocationEnum.LeftCenter)
                    {
                        // LeftCenter keeps the point at the middle of the left edge. At angle 0
                        // the rectangle spans x 0..w and y -h/2..h/2.
                        if (45 < a && a <= 135) rect.Location = new Point(-rect.Width / 2, 0);
                        else if (135 < a && a <= 225) rect.Location = new Point(-rect.Width, -rect.Height / 2);
                        else if (225 < a && a <= 315) rect.Location = new Point(-rect.Width / 2, -rect.Height);
                        else rect.Location = new Point(0, -rect.Height / 2);
                    }
                    else if (m_GuidePoints[i].Location == PointLocationEnum.LeftBottom)
                    {
                        // LeftBottom makes the point the bottom-left corner. At angle 0 the
                        // rectangle rises from it over y -h..0 and extends right.
                        if (45 < a && a <= 135) rect.Location = new Point(0, 0);
                        else if (135 < a && a <= 225) rect.Location = new Point(-rect.Width, 0);
                        else if (225 < a && a <= 315) rect.Location = new Point(-rect.Width, -rect.Height);
                        else rect.Location = new Point(0, -rect.Height);
                    }
                    else if (m_GuidePoints[i].Location == PointLocationEnum.CenterTop)
                    {
                        // CenterTop keeps the point at the middle of the top edge. At angle 0 the
                        // rectangle hangs below it, centred horizontally.
                        if (45 < a && a <= 135) rect.Location = new Point(-rect.Width, -rect.Height / 2);
                        else if (135 < a && a <= 225) rect.Location = new Point(-rect.Width / 2, -rect.Height);
                        else if (225 < a && a <= 315) rect.Location = new Point(0, -rect.Height / 2);
                        else rect.Location = new Point(-rect.Width / 2, 0);
                    }
                    else if (m_GuidePoints[i].Location == PointLocationEnum.CenterBottom)
                    {
                        // CenterBottom keeps the point at the middle of the bottom edge. At angle
                        // 0 the rectangle sits above it, centred horizontally.
                        if (45 < a && a <= 135) rect.Location = new Point(0, -rect.Height / 2);
                        else if (135 < a && a <= 225) rect.Location = new Point(-rect.Width / 2, 0);
                        else if (225 < a && a <= 315) rect.Location = new Point(-rect.Width, -rect.Height / 2);
                        else rect.Location = new Point(-rect.Width / 2, -rect.Height);
                    }
                    else if (m_GuidePoints[i].Location == PointLocationEnum.RightTop)
                    {
                        // RightTop makes the point the top-right corner. At angle 0 the rectangle
                        // extends left over x -w..0 and down.
                        if (45 < a && a <= 135) rect.Location = new Point(-rect.Width, -rect.Height);
                        else if (135 < a && a <= 225) rect.Location = new Point(0, -rect.Height);
                        else if (225 < a && a <= 315) rect.Location = new Point(0, 0);
                        else rect.Location = new Point(-rect.Width, 0);
                    }
                    else if (m_GuidePoints[i].Location == PointLocationEnum.RightCenter)
                    {
                        // RightCenter keeps the point at the middle of the right edge. At angle 0
                        // the rectangle spans x -w..0, centred vertically.
                        if (45 < a && a <= 135) rect.Location = new Point(-rect.Width / 2, -rect.Height);
                        else if (135 < a && a <= 225) rect.Location = new Point(0, -rect.Height / 2);
                        else if (225 < a && a <= 315) rect.Location = new Point(-rect.Width / 2, 0);
                        else rect.Location = new Point(-rect.Width, -rect.Height / 2);
                    }
                    else if (m_GuidePoints[i].Location == PointLocationEnum.RightBottom)
                    {
                        // RightBottom makes the point the bottom-right corner. At angle 0 the
                        // rectangle lies entirely up and to the left of it.
                        if (45 < a && a <= 135) rect.Location = new Point(0, -rect.Height);
                        else if (135 < a && a <= 225) rect.Location = new Point(0, 0);
                        else if (225 < a && a <= 315) rect.Location = new Point(-rect.Width, 0);
                        else rect.Location = new Point(-rect.Width, -rect.Height);
                    }

                    // Every shape branch follows the same order: translate to the point, rotate,
                    // draw in local coordinates, then ResetTransform. Translating first makes the
                    // rotation turn about the point. The reset must come last, because
                    // TranslateTransform would otherwise accumulate onto this point's matrix for
                    // the next one. A Shape value matched by no branch draws nothing.
                    if (m_GuidePoints[i].Shape == PointShapeEnum.Circle)
                    {
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        // Circle honours IsFill. It is either filled with the point's brush colour
                        // or outlined with the shared pen.
                        if (m_GuidePoints[i].IsFill) g.FillEllipse(brush, rect);
                        else g.DrawEllipse(pen, rect);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.DoubleCircle)
                    {
                        // DoubleCircle adds a second ellipse half the size, inset by a quarter on
                        // each side so both share a centre. A 40x40 rect at (-20,-20) gives an
                        // inner 20x20 at (-10,-10). IsFill is not consulted here, so both ellipses
                        // are outlined.
                        Point tempPoint = new Point(rect.Location.X + rect.Width / 4, rect.Location.Y + rect.Height / 4);
                        Size tempSize = new Size(rect.Width / 2, rect.Height / 2);
                        Rectangle tempRect = new Rectangle(tempPoint, tempSize);
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        g.DrawEllipse(pen, rect);
                        g.DrawEllipse(pen, tempRect);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.X)
                    {
                        // Two diagonals run corner to corner. Bottom and Right are Top+Height and
                        // Left+Width, so the cross spans the full rectangle.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left, rect.Bottom);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Top);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.CircleX)
                    {
                        // An outlined ellipse with the same two diagonals. The diagonals end at
                        // the rectangle's corners, outside the ellipse's curve.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        g.DrawEllipse(pen, rect);
                        Point p1 = new Point(rect.Left, rect.Bottom);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Top);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.CircleCross)
                    {
                        // An outlined ellipse plus a horizontal and a vertical line through the
                        // rectangle's midpoint, giving an upright plus rather than a diagonal
                        // cross.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        g.DrawEllipse(pen, rect);
                        Point p1 = new Point(rect.Left, rect.Top + rect.Height / 2);
                        Point p2 = new Point(rect.Right, rect.Top + rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left + rect.Width / 2, rect.Top);
                        p2 = new Point(rect.Left + rect.Width / 2, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.DoubleCircleX)
                    {
                        // Builds the same inset inner rectangle as DoubleCircle, then draws both
                        // diagonals across the outer rectangle.
                        Point tempPoint = new Point(rect.Location.X + rect.Width / 4, rect.Location.Y + rect.Height / 4);
                        Size tempSize = new Size(rect.Width / 2, rect.Height / 2);
                        Rectangle tempRect = new Rectangle(tempPoint, tempSize);
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        g.DrawEllipse(pen, rect);
                        g.DrawEllipse(pen, tempRect);
                        Point p1 = new Point(rect.Left, rect.Bottom);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Top);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.Phi)
                    {
                        // An outlined ellipse with a single diagonal from the bottom-left corner
                        // to the top-right corner.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        g.DrawEllipse(pen, rect);
                        Point p1 = new Point(rect.Left, rect.Bottom);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.Square)
                    {
                        // Square honours IsFill in the same way as Circle.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        if (m_GuidePoints[i].IsFill) g.FillRectangle(brush, rect);
                        else g.DrawRectangle(pen, rect);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.SquareX)
                    {
                        // A rectangle outline with both corner-to-corner diagonals.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        g.DrawRectangle(pen, rect);
                        Point p1 = new Point(rect.Left, rect.Bottom);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Top);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.SquareCross)
                    {
                        // A rectangle outline with its horizontal and vertical midlines.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        g.DrawRectangle(pen, rect);
                        Point p1 = new Point(rect.Left, rect.Top + rect.Height / 2);
                        Point p2 = new Point(rect.Right, rect.Top + rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left + rect.Width / 2, rect.Top);
                        p2 = new Point(rect.Left + rect.Width / 2, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.SquareDouble)
                    {
                        // Built from five separate lines: top, bottom, the vertical midline, then
                        // the left and right sides. The result is an outlined rectangle split into
                        // two halves. (rect.Right - rect.Left) / 2 equals Width / 2.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left, rect.Top);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Bottom);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Top);
                        p2 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Top);
                        p2 = new Point(rect.Left, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Right, rect.Top);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.H)
                    {
                        // Draws the same first three lines as SquareDouble but without the sides:
                        // top edge, bottom edge and vertical midline.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left, rect.Top);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Bottom);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Top);
                        p2 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.CT)
                    {
                        // Draws only the top edge and the vertical midline, so a T hangs from the
                        // top of the rectangle.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left, rect.Top);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Top);
                        p2 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.MizoRight)
                    {
                        // Draws the top, bottom and left edges, leaving the right side open.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left, rect.Top);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Bottom);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Top);
                        p2 = new Point(rect.Left, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.MizoLeft)
                    {
                        // Mirror of MizoRight: top, bottom and right edges, leaving the left side
                        // open.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left, rect.Top);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Bottom);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Right, rect.Top);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.LipRight)
                    {
                        // Draws the three closed sides of MizoRight, while the right side gets
                        // only short stubs one fifth of the height long, one from each end. With
                        // height 50 the stubs are 10 px each, leaving a 30 px opening in the
                        // middle of the right side.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left, rect.Top);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Bottom);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Top);
                        p2 = new Point(rect.Left, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Right, rect.Top);
                        p2 = new Point(rect.Right, rect.Top + rect.Height / 5);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Right, rect.Bottom);
                        p2 = new Point(rect.Right, rect.Bottom - rect.Height / 5);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.LipLeft)
                    {
                        // Mirror of LipRight: the right side is closed and the left side has
                        // fifth-height stubs at the top and bottom.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left, rect.Top);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Bottom);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Right, rect.Top);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Top);
                        p2 = new Point(rect.Left, rect.Top + rect.Height / 5);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Bottom);
                        p2 = new Point(rect.Left, rect.Bottom - rect.Height / 5);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.LipDouble)
                    {
                        // Draws the top, bottom and vertical midline, plus fifth-height stubs at
                        // both ends of both sides, so each side is mostly open.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left, rect.Top);
                        Point p2 = new Point(rect.Right, rect.Top);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Bottom);
                        p2 = new Point(rect.Right, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Top);
                        p2 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Bottom);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Top);
                        p2 = new Point(rect.Left, rect.Top + rect.Height / 5);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left, rect.Bottom);
                        p2 = new Point(rect.Left, rect.Bottom - rect.Height / 5);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Right, rect.Top);
                        p2 = new Point(rect.Right, rect.Top + rect.Height / 5);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Right, rect.Bottom);
                        p2 = new Point(rect.Right, rect.Bottom - rect.Height / 5);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.AngleLeftBottom)
                    {
                        // Draws an L whose corner is the rectangle's centre, with one arm Width
                        // long to the right and one Height long upward. For a centred 20x20 rect
                        // (Left -10, Top -10, Bottom 10) the corner is (0,0), the right arm ends
                        // at (20,0) and the up arm at (0,-20). 3 * rect.Width / 2 is computed as
                        // (3*Width)/2, so width 21 gives 31.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                        Point p2 = new Point(rect.Left + 3 * rect.Width / 2, rect.Bottom - rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                        p2 = new Point(rect.Left + rect.Width / 2, rect.Bottom - 3 * rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.AngleRightBottom)
                    {
                        // The corner is again at the centre. Left - Width/2 lies one Width left of
                        // the centre, so the horizontal arm goes left, and the vertical arm goes
                        // up by Height.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                        Point p2 = new Point(rect.Left - rect.Width / 2, rect.Bottom - rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                        p2 = new Point(rect.Left + rect.Width / 2, rect.Bottom - 3 * rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.AngleLeftTop)
                    {
                        // Same horizontal arm to the right as AngleLeftBottom. The vertical arm
                        // ends at Bottom + Height/2, one Height below the centre, so it points
                        // down.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                        Point p2 = new Point(rect.Left + 3 * rect.Width / 2, rect.Bottom - rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                        p2 = new Point(rect.Left + rect.Width / 2, rect.Bottom + rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.AngleRightTop)
                    {
                        // Arms go left and down from the centre, combining the left arm of
                        // AngleRightBottom with the downward arm of AngleLeftTop.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                        Point p2 = new Point(rect.Left - rect.Width / 2, rect.Bottom - rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        p1 = new Point(rect.Left + rect.Width / 2, rect.Bottom - rect.Height / 2);
                        p2 = new Point(rect.Left + rect.Width / 2, rect.Bottom + rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.TriangleUp)
                    {
                        // Triangle with its apex at the top-centre and its base along the bottom
                        // edge. It honours IsFill.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Top);
                        Point p2 = new Point(rect.Left, rect.Bottom);
                        Point p3 = new Point(rect.Right, rect.Bottom);
                        Point[] points = new Point[] { p1, p2, p3 };
                        if (m_GuidePoints[i].IsFill) g.FillPolygon(brush, points);
                        else g.DrawPolygon(pen, points);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.TriangleDown)
                    {
                        // Triangle with its apex at the bottom-centre and its base along the top
                        // edge. It honours IsFill.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Bottom);
                        Point p2 = new Point(rect.Left, rect.Top);
                        Point p3 = new Point(rect.Right, rect.Top);
                        Point[] points = new Point[] { p1, p2, p3 };
                        if (m_GuidePoints[i].IsFill) g.FillPolygon(brush, points);
                        else g.DrawPolygon(pen, points);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.TriangleLeft)
                    {
                        // Triangle with its apex at the left middle and its base on the right
                        // edge. Top - Bottom is -Height and integer division truncates toward
                        // zero. For Top -10 and Bottom 11, the apex y is therefore 11 + (-21 / 2)
                        // = 11 - 10 = 1.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Left, rect.Bottom + (rect.Top - rect.Bottom) / 2);
                        Point p2 = new Point(rect.Right, rect.Top);
                        Point p3 = new Point(rect.Right, rect.Bottom);
                        Point[] points = new Point[] { p1, p2, p3 };
                        if (m_GuidePoints[i].IsFill) g.FillPolygon(brush, points);
                        else g.DrawPolygon(pen, points);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.TriangleRight)
                    {
                        // Mirror of TriangleLeft: the apex is at the right middle and the base
                        // lies on the left edge.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(rect.Right, rect.Bottom + (rect.Top - rect.Bottom) / 2);
                        Point p2 = new Point(rect.Left, rect.Top);
                        Point p3 = new Point(rect.Left, rect.Bottom);
                        Point[] points = new Point[] { p1, p2, p3 };
                        if (m_GuidePoints[i].IsFill) g.FillPolygon(brush, points);
                        else g.DrawPolygon(pen, points);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.UpArrow)
                    {
                        // Arrows are drawn from the origin, which is the point itself, using only
                        // the rectangle's Width and Height. The Location placement above therefore
                        // does not move them. Here the tip sits at the point and the shaft runs
                        // Height downward. The barbs end half the Height down and half the Width
                        // to each side, so the head points up.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(0, 0);
                        Point p2 = new Point(0, rect.Height);
                        g.DrawLine(pen, p1, p2);
                        p2 = new Point(-rect.Width / 2, rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        p2 = new Point(rect.Width / 2, rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.DownArrow)
                    {
                        // Vertical mirror of UpArrow: the shaft and barbs extend upward from the
                        // tip, so the head points down.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(0, 0);
                        Point p2 = new Point(0, -rect.Height);
                        g.DrawLine(pen, p1, p2);
                        p2 = new Point(-rect.Width / 2, -rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        p2 = new Point(rect.Width / 2, -rect.Height / 2);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.LeftArrow)
                    {
                        // Horizontal arrows use Height as the shaft length along x and Width as
                        // the barb spread along y. Width 10 and Height 30 give a shaft from (0,0)
                        // to (30,0) and barbs ending at (15,-5) and (15,5). The tip is at the
                        // point, pointing left.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(0, 0);
                        Point p2 = new Point(rect.Height, 0);
                        g.DrawLine(pen, p1, p2);
                        p2 = new Point(rect.Height / 2, -rect.Width / 2);
                        g.DrawLine(pen, p1, p2);
                        p2 = new Point(rect.Height / 2, rect.Width / 2);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.RightArrow)
                    {
                        // Mirror of LeftArrow: the shaft runs left from the point, so the tip
                        // points right.
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(0, 0);
                        Point p2 = new Point(-rect.Height, 0);
                        g.DrawLine(pen, p1, p2);
                        p2 = new Point(-rect.Height / 2, -rect.Width / 2);
                        g.DrawLine(pen, p1, p2);
                        p2 = new Point(-rect.Height / 2, rect.Width / 2);
                        g.DrawLine(pen, p1, p2);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.PinUp)
                    {
                        rect.Location = new Point(-rect.Width / 2, rect.Height);
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        // The pin triangle has its apex on the point and its base Height below it,
                        // spanning Width centred under the point. It honours IsFill.
                        Point p1 = new Point(0, 0);
                        Point p2 = new Point(-rect.Width / 2, rect.Height);
                        Point p3 = new Point(rect.Width / 2, rect.Height);
                        Point[] points = new Point[] { p1, p2, p3 };
                        if (m_GuidePoints[i].IsFill) g.FillPolygon(brush, points);
                        else g.DrawPolygon(pen, points);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.PinDown)
                    {
                        rect.Location = new Point(-rect.Width / 2, -rect.Height);
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        // The apex is on the point and the base lies Height above it, so the pin
                        // points down onto the point.
                        Point p1 = new Point(0, 0);
                        Point p2 = new Point(-rect.Width / 2, -rect.Height);
                        Point p3 = new Point(rect.Width / 2, -rect.Height);
                        Point[] points = new Point[] { p1, p2, p3 };
                        if (m_GuidePoints[i].IsFill) g.FillPolygon(brush, points);
                        else g.DrawPolygon(pen, points);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.PinLeft)
                    {
                        rect.Location = new Point(0, -rect.Height / 2);
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        // The apex is on the point and the base lies Width to the right, spanning
                        // Height vertically.
                        Point p1 = new Point(0, 0);
                        Point p2 = new Point(rect.Width, rect.Height / 2);
                        Point p3 = new Point(rect.Width, -rect.Height / 2);
                        Point[] points = new Point[] { p1, p2, p3 };
                        if (m_GuidePoints[i].IsFill) g.FillPolygon(brush, points);
                        else g.DrawPolygon(pen, points);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.PinRight)
                    {
                        rect.Location = new Point(-rect.Width, -rect.Height / 2);
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        // The apex is on the point and the base lies Width to the left, spanning
                        // Height vertically.
                        Point p1 = new Point(0, 0);
                        Point p2 = new Point(-rect.Width, rect.Height / 2);
                        Point p3 = new Point(-rect.Width, -rect.Height / 2);
                        Point[] points = new Point[] { p1, p2, p3 };
                        if (m_GuidePoints[i].IsFill) g.FillPolygon(brush, points);
                        else g.DrawPolygon(pen, points);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.RollerUp)
                    {
                        rect.Location = new Point(-rect.Width / 2, rect.Height);
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(0, 0);
                        Point p2 = new Point(-rect.Width / 2, rect.Height);
                        Point p3 = new Point(rect.Width / 2, rect.Height);
                        Point[] points = new Point[] { p1, p2, p3 };
                        if (m_GuidePoints[i].IsFill) g.FillPolygon(brush, points);
                        else g.DrawPolygon(pen, points);
                        // A roller is the pin triangle plus a bar parallel to its base at 1.3
                        // times the Height from the point, truncated to an integer. This leaves a
                        // gap of about 0.3 Height past the base: Height 30 puts the bar roughly 39
                        // px out, about 9 px beyond the base. The bar is drawn with the pen even
                        // when the triangle is filled.
                        Point p4 = new Point(-rect.Width / 2, (int)(1.3f * rect.Height));
                        Point p5 = new Point(rect.Width / 2, (int)(1.3f * rect.Height));
                        g.DrawLine(pen, p4, p5);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.RollerDown)
                    {
                        rect.Location = new Point(-rect.Width / 2, -rect.Height);
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(0, 0);
                        Point p2 = new Point(-rect.Width / 2, -rect.Height);
                        Point p3 = new Point(rect.Width / 2, -rect.Height);
                        Point[] points = new Point[] { p1, p2, p3 };
                        if (m_GuidePoints[i].IsFill) g.FillPolygon(brush, points);
                        else g.DrawPolygon(pen, points);
                        // The bar sits above the point. The negation is applied after truncation,
                        // so the bar is the exact mirror of RollerUp's.
                        Point p4 = new Point(-rect.Width / 2, -(int)(1.3f * rect.Height));
                        Point p5 = new Point(rect.Width / 2, -(int)(1.3f * rect.Height));
                        g.DrawLine(pen, p4, p5);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.RollerLeft)
                    {
                        rect.Location = new Point(0, -rect.Height / 2);
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(0, 0);
                        Point p2 = new Point(rect.Width, rect.Height / 2);
                        Point p3 = new Point(rect.Width, -rect.Height / 2);
                        Point[] points = new Point[] { p1, p2, p3 };
                        if (m_GuidePoints[i].IsFill) g.FillPolygon(brush, points);
                        else g.DrawPolygon(pen, points);
                        // For left and right rollers the bar offset comes from Width, the
                        // triangle's depth along x. The bar spans the Height vertically.
                        Point p4 = new Point((int)(1.3f * rect.Width), -rect.Height / 2);
                        Point p5 = new Point((int)(1.3f * rect.Width), rect.Height / 2);
                        g.DrawLine(pen, p4, p5);
                        g.ResetTransform();
                    }
                    else if (m_GuidePoints[i].Shape == PointShapeEnum.RollerRight)
                    {
                        rect.Location = new Point(-rect.Width, -rect.Height / 2);
                        g.TranslateTransform(point.X, point.Y);
                        if (m_GuidePoints[i].Angle != 0) g.RotateTransform(-m_GuidePoints[i].Angle);
                        Point p1 = new Point(0, 0);
                        Point p2 = new Point(-rect.Width, rect.Height / 2);
                        Point p3 = new Point(-rect.Width, -rect.Height / 2);
                        Point[] points = new Point[] { p1, p2, p3 };
                        if (m_GuidePoints[i].IsFill) g.FillPolygon(brush, points);
                        else g.DrawPolygon(pen, points);
                        // Mirror of RollerLeft: the triangle and bar extend to the left of the
                        // point.
                        Point p4 = new Point(-(int)(1.3f * rect.Width), -rect.Height / 2);
                        Point p5 = new Point(-(int)(1.3f * rect.Width), rect.Height / 2);
                        g.DrawLine(pen, p4, p5);
                        g.ResetTransform();
                    }
                }
            }

            // The one shared pen is released after every point has been drawn with it.
            pen.Dispose();
        }
    }
}
