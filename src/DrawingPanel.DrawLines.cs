/*
 * Renders each visible line of the panel's line collection onto a Graphics, optionally limited to
 * a list of layer names. One Pen and one SolidBrush are shared by every drawing step, recolored
 * and resized for each line, and disposed after the loop. A line with no Thickness is stroked
 * between its extended endpoints. A thick line is built as a polygon in a local frame: g is
 * translated to the line's origin and rotated by its angle, and the band lies above, below or
 * centered on the axis, with hook outlines for GK or JT shapes and openings drawn as boxes along
 * it. Shapes at the left and right ends are drawn afterwards from the start and end points that
 * the body step left behind.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Principal;
using Microsoft.VisualBasic;

namespace SYRALIO
{
    public partial class DrawingPanel : PictureBox
    {
        /// <summary>
        /// Draws into g as it stands; layer lists the layer names to include, and null means every
        /// layer. The method only reads panel fields (m_Lines, m_Ratio, the four dash patterns,
        /// m_DeformLine and m_DeformLineLayers) and writes none of them. ResetTransform is called
        /// after rotated drawing, so any transform the caller had placed on g is gone when this
        /// returns, and a caller that relies on one must set it again.
        /// </summary>
        private void DrawLines(Graphics g, string[] layer = null)
        {
            // Returning here, before the Pen and SolidBrush are created, leaves nothing to dispose
            // on this path. A hidden collection skips all of its lines whatever each line's own
            // Visible flag says.
            if (m_Lines.Count == 0 || !m_Lines.Visible) return;

            // start and end live outside the loop because the end-shape regions at the bottom of
            // each pass read whatever the body branch last stored in them for the current line.
            PointF start = PointF.Empty, end = PointF.Empty;
            // The one pen and one brush serve every body, marker, opening and end shape. Each step
            // overwrites Color, Width and DashStyle only where it needs to, so a property that is
            // not set before a draw call keeps the value from the previous step, even from the
            // previous line.
            Pen pen = new Pen(m_Lines.Color, m_Lines.Width);
            SolidBrush brush = new SolidBrush(m_Lines.Color);
            // point and rectangle are scratch values for the Circle and Square end shapes. Square
            // and SquareX set only the Size of rectangle; its Location may still hold a value from
            // an earlier Circle, but those branches replace the location after conversion anyway.
            PointF point = PointF.Empty;
            RectangleF rectangle = RectangleF.Empty;
            // dashOnly is true in a single combination: the Dot and Dash patterns are both null
            // while the DashDot and DashDotDot patterns are both set. In that case the custom
            // patterns below are skipped and every line keeps the built-in dashes of its
            // DashStyle.
            bool dashOnly = m_DotPattern == null && m_DashPattern == null && m_DashDotPattern != null && m_DashDotDotPattern != null;

            // Lines are drawn in collection order, so a later line paints over an earlier one
            // where they overlap.
            for (int i = 0; i < m_Lines.Count; i++)
            {
                // A hidden line is skipped completely, including its markers, openings and end
                // shapes.
                if (m_Lines[i].Visible)
                {
                    // Contains here is the LINQ extension on the string array, so the line's Layer
                    // must match one entry exactly, using the default equality for strings.
                    if (layer == null || layer.Contains(m_Lines[i].Layer))
                    {
                        // deform stays 1 unless the line's layer is listed in m_DeformLineLayers.
                        // It scales the band depth, and in the centered branch also the left and
                        // right extensions. Example: m_DeformLine 2 and Thickness 0.3 give a band
                        // 0.6 deep.
                        float deform = 1;
                        if (m_DeformLineLayers != null && m_DeformLineLayers.Contains(m_Lines[i].Layer)) deform = m_DeformLine;
                        // Color and DashStyle are reset from the line on every pass. This undoes
                        // whatever a marker, opening or end shape of the previous line left in the
                        // shared pen.
                        pen.Color = m_Lines[i].Color;
                        pen.DashStyle = m_Lines[i].Style;
                        // Assigning DashPattern switches a GDI+ pen to a custom dash style, so
                        // each check tests the style just set from the line. Reassigning DashStyle
                        // on the next pass is what returns the pen to a built-in style. A style
                        // with no matching pattern keeps its built-in dashes.
                        if (!dashOnly)
                        {
                            if (pen.DashStyle == DashStyle.Dot && m_DotPattern != null) pen.DashPattern = m_DotPattern;
                            else if (pen.DashStyle == DashStyle.Dash && m_DashPattern != null) pen.DashPattern = m_DashPattern;
                            else if (pen.DashStyle == DashStyle.DashDot && m_DashDotPattern != null) pen.DashPattern = m_DashDotPattern;
                            else if (pen.DashStyle == DashStyle.DashDotDot && m_DashDotDotPattern != null) pen.DashPattern = m_DashDotDotPattern;
                        }

                        // With RealWidth zero the pen takes Width as it is. Otherwise RealWidth is
                        // scaled by m_Ratio, so the stroke follows the panel's scale.
                        if (m_Lines[i].RealWidth == 0)
                        {
                            pen.Width = m_Lines[i].Width;
                        }
                        else
                        {
                            // Example: m_Ratio 0.5 and RealWidth 4 give a 2-unit pen. Only a
                            // product of exactly zero, such as when m_Ratio is 0, is replaced by
                            // 1; a tiny nonzero result such as 0.01 passes through unchanged.
                            float width = m_Ratio * m_Lines[i].RealWidth;
                            if (width == 0) width = 1f;
                            pen.Width = width;
                        }

                        // A positive Thickness draws the line as a band polygon in a rotated local
                        // frame. Zero or a negative value falls through to the single-stroke
                        // branch further down.
                        if (m_Lines[i].Thickness > 0)
                        {
                            // thickness is the deformed band depth used for the polygon corners.
                            // The acute-end offsets below still use the undeformed
                            // m_Lines[i].Thickness.
                            float thickness = deform * m_Lines[i].Thickness;
                            // Top puts the band on one side of the axis, from local y 0 to local y
                            // thickness.
                            if (m_Lines[i].Location == LineLocationEnum.Top)
                            {
                                float length;

                                // The segment is rebuilt as a horizontal run from the origin with
                                // the real length, because the rotation applied to g supplies the
                                // direction. Of this helper line only End.X minus Start.X, which
                                // equals length, and the extension lengths are used later.
                                length = m_Lines[i].GetLength();
                                start = m_Lines[i].Start;
                                end = new PointF(start.X + length, start.Y);
                                LineObject line = new LineObject(start, end);
                                // With neither a left nor a right extension, the start and end
                                // extensions apply and the origin is Start. With either one set,
                                // the origin moves to the Left point and the left and right
                                // extensions replace them.
                                if (m_Lines[i].ExtLeftLength == 0 && m_Lines[i].ExtRightLength == 0)
                                {
                                    line.ExtStartLength = m_Lines[i].ExtStartLength;
                                    line.ExtEndLength = m_Lines[i].ExtEndLength;
                                }
                                else
                                {
                                    start = m_Lines[i].Left;
                                    end = new PointF(start.X + length, start.Y);
                                    line = new LineObject(start, end);
                                    line.ExtStartLength = m_Lines[i].ExtLeftLength;
                                    line.ExtEndLength = m_Lines[i].ExtRightLength;
                                }
                                // ConvertToUcs turns the model origin into an integer device
                                // point. Translating there makes local (0,0) the origin, so every
                                // polygon below is built relative to it.
                                Point game_point = ConvertToUcs(start);
                                g.TranslateTransform(game_point.X, game_point.Y);

                                // The angle is measured from Start, or from Left when an extension
                                // is present, which matches the origin chosen above. It is passed
                                // negated to RotateTransform, which takes degrees.
                                float angle = m_Lines[i].GetAngle();
                                if (m_Lines[i].ExtLeftLength != 0 || m_Lines[i].ExtRightLength != 0) angle = m_Lines[i].GetAngle(m_Lines[i].Left);
                                if (angle != 0) g.RotateTransform(-angle);
                                // For angles above 90 and up to 270 the band is moved to the other
                                // side by negating thickness. Example: at 180 degrees the rotation
                                // maps local y 0.3 to screen -0.3, so thickness -0.3 lands on the
                                // same screen side as 0.3 does at 0 degrees.
                                if (angle > 90 && angle <= 270) thickness *= -1;
                                // The corners run origin-axis, origin-far edge, end-far edge,
                                // end-axis. x spans from minus the start extension to length plus
                                // the end extension, and y spans from 0 to thickness. Example:
                                // length 5, extensions 1 and 0.5 and thickness 0.3 give x -1 to
                                // 5.5 and y 0 to 0.3 before conversion.
                                Point[] points = new Point[]
                                {
                                    new Point(ConvertToUcs(-line.ExtStartLength), 0),
                                    new Point(ConvertToUcs(-line.ExtStartLength), ConvertToUcs(thickness)),
                                    new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtEndLength), ConvertToUcs(thickness)),
                                    new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtEndLength), 0)
                                };

                                // UpperAcute moves the start corner on the thickness edge inward
                                // by Thickness, while LowerAcute moves the start corner on the
                                // axis edge, cutting a bevel whose run equals Thickness. Example:
                                // Thickness 0.3 with no start extension shifts points[1] from x 0
                                // to x 0.3.
                                if (m_Lines[i].StartShape == LineEndShapeEnum.UpperAcute) points[1] = new Point(ConvertToUcs(m_Lines[i].Thickness - line.ExtStartLength), ConvertToUcs(thickness));
                                else if (m_Lines[i].StartShape == LineEndShapeEnum.LowerAcute) points[0] = new Point(ConvertToUcs(m_Lines[i].Thickness - line.ExtStartLength), 0);
                                // The end side mirrors this: the far corner on the chosen edge is
                                // pulled back toward the origin by Thickness.
                                if (m_Lines[i].EndShape == LineEndShapeEnum.UpperAcute) points[2] = new Point(ConvertToUcs(line.End.X - line.Start.X - m_Lines[i].Thickness + line.ExtEndLength), ConvertToUcs(thickness));
                                else if (m_Lines[i].EndShape == LineEndShapeEnum.LowerAcute) points[3] = new Point(ConvertToUcs(line.End.X - line.Start.X - m_Lines[i].Thickness + line.ExtEndLength), 0);

                                // For Top bands fill and outline are exclusive. IsFill paints
                                // FillColor with no outline; otherwise only the outline is drawn,
                                // using the line's pen.
                                brush.Color = m_Lines[i].FillColor;
                                if (m_Lines[i].IsFill)
                                    g.FillPolygon(brush, points);
                                else
                                    g.DrawPolygon(pen, points);

                                // The marker reuses the pen, so its color and width replace the
                                // line's settings. Any later draw of this line that does not set
                                // them again inherits the marker values.
                                if (m_Lines[i].ShowMarker)
                                {
                                    pen.Color = m_Lines[i].MarkerColor;
                                    pen.Width = m_Lines[i].MarkerWidth;
                                    // Which long edge gets the marker depends on whether the
                                    // line's Bottom exactly equals the frame origin and on
                                    // LeftTopMarker. points[0]-points[3] is the axis edge and
                                    // points[1]-points[2] the thickness edge, and the two cases
                                    // pick opposite edges for the same flag. The edges follow any
                                    // acute-end corner moves made above.
                                    if (m_Lines[i].Bottom.Equals(start))
                                    {
                                        if (m_Lines[i].LeftTopMarker) g.DrawLine(pen, points[0], points[3]);
                                        else g.DrawLine(pen, points[1], points[2]);
                                    }
                                    else
                                    {
                                        if (m_Lines[i].LeftTopMarker) g.DrawLine(pen, points[1], points[2]);
                                        else g.DrawLine(pen, points[0], points[3]);
                                    }
                                }
                                // points is replaced inside this loop, so anything that needs the
                                // band corners has to come before it. Each opening is a box from
                                // its Start to Start plus Length along the local axis, measured
                                // from the origin and ignoring the start extension. Example: Start
                                // 2 and Length 1.5 span x 2 to 3.5, with y from 0 to thickness.
                                for (int j = 0; j < m_Lines[i].Opens.Count; j++)
                                {
                                    OpenObject open = m_Lines[i].Opens[j];
                                    points = new Point[]
                                    {
                                        new Point(ConvertToUcs(open.Start), 0),
                                        new Point(ConvertToUcs(open.Start), ConvertToUcs(thickness)),
                                        new Point(ConvertToUcs(open.Start + open.Length), ConvertToUcs(thickness)),
                                        new Point(ConvertToUcs(open.Start + open.Length), 0)
                                    };
                                    // A filled opening paints its FillColor over the band. An
                                    // unfilled one is outlined in the opening's Color at the
                                    // line's plain Width, without the RealWidth scaling, and
                                    // ShowCrossLine adds both diagonals of the box.
                                    if (open.IsFill)
                                    {
                                        brush.Color = open.FillColor;
                                        g.FillPolygon(brush, points);
                                    }
                                    else
                                    {
                                        pen.Color = open.Color;
                                        pen.Width = m_Lines[i].Width;
                                        g.DrawPolygon(pen, points);
                                        if (open.ShowCrossLine)
                                        {
                                            g.DrawLine(pen, points[0], points[2]);
                                            g.DrawLine(pen, points[1], points[3]);
                                        }
                                    }
                                }
                                // Clearing the transform here matters because the end-shape
                                // regions below translate from the untransformed origin; without
                                // it they would be shifted and rotated twice.
                                g.ResetTransform();
                            }
                            else if (m_Lines[i].Location == LineLocationEnum.Bottom)
                            {
                                // Bottom mirrors Top, with the band from local y 0 to -thickness.
                                // The origin rule, the angle and the side swap for angles above 90
                                // and up to 270 work the same way.
                                float length;

                                length = m_Lines[i].GetLength();
                                start = m_Lines[i].Start;
                                end = new PointF(start.X + length, start.Y);
                                LineObject line = new LineObject(start, end);
                                if (m_Lines[i].ExtLeftLength == 0 && m_Lines[i].ExtRightLength == 0)
                                {
                                    line.ExtStartLength = m_Lines[i].ExtStartLength;
                                    line.ExtEndLength = m_Lines[i].ExtEndLength;
                                }
                                else
                                {
                                    start = m_Lines[i].Left;
                                    end = new PointF(start.X + length, start.Y);
                                    line = new LineObject(start, end);
                                    line.ExtStartLength = m_Lines[i].ExtLeftLength;
                                    line.ExtEndLength = m_Lines[i].ExtRightLength;
                                }
                                Point game_point = ConvertToUcs(start);
                                g.TranslateTransform(game_point.X, game_point.Y);

                                float angle = m_Lines[i].GetAngle();
                                if (m_Lines[i].ExtLeftLength != 0 || m_Lines[i].ExtRightLength != 0) angle = m_Lines[i].GetAngle(m_Lines[i].Left);
                                if (angle != 0) g.RotateTransform(-angle);
                                if (angle > 90 && angle <= 270) thickness *= -1;
                                // The corner order is the same as for Top, but the second and
                                // third corners sit at -thickness.
                                Point[] points = new Point[]
                                {
                                    new Point(ConvertToUcs(-line.ExtStartLength), 0),
                                    new Point(ConvertToUcs(-line.ExtStartLength), ConvertToUcs(-thickness)),
                                    new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtEndLength), ConvertToUcs(-thickness)),
                                    new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtEndLength), 0)
                                };

                                // With the band flipped, UpperAcute now moves the axis corner
                                // points[0] and LowerAcute moves the far corner points[1]. On the
                                // end side, points[3] or points[2] move in the same way.
                                if (m_Lines[i].StartShape == LineEndShapeEnum.UpperAcute) points[0] = new Point(ConvertToUcs(m_Lines[i].Thickness - line.ExtStartLength), 0);
                                else if (m_Lines[i].StartShape == LineEndShapeEnum.LowerAcute) points[1] = new Point(ConvertToUcs(m_Lines[i].Thickness - line.ExtStartLength), ConvertToUcs(-thickness));
                                if (m_Lines[i].EndShape == LineEndShapeEnum.UpperAcute) points[3] = new Point(ConvertToUcs(line.End.X - line.Start.X - m_Lines[i].Thickness + line.ExtEndLength), 0);
                                else if (m_Lines[i].EndShape == LineEndShapeEnum.LowerAcute) points[2] = new Point(ConvertToUcs(line.End.X - line.Start.X - m_Lines[i].Thickness + line.ExtEndLength), ConvertToUcs(-thickness));

                                brush.Color = m_Lines[i].FillColor;
                                if (m_Lines[i].IsFill)
                                    g.FillPolygon(brush, points);
                                else
                                    g.DrawPolygon(pen, points);

                                // The marker uses the same index rule as Top; with the band
                                // mirrored, points[1]-points[2] is now the edge at -thickness.
                                if (m_Lines[i].ShowMarker)
                                {
                                    pen.Color = m_Lines[i].MarkerColor;
                                    pen.Width = m_Lines[i].MarkerWidth;
                                    if (m_Lines[i].Bottom.Equals(start))
                                    {
                                        if (m_Lines[i].LeftTopMarker) g.DrawLine(pen, points[0], points[3]);
                                        else g.DrawLine(pen, points[1], points[2]);
                                    }
                                    else
                                    {
                                        if (m_Lines[i].LeftTopMarker) g.DrawLine(pen, points[1], points[2]);
                                        else g.DrawLine(pen, points[0], points[3]);
                                    }
                                }
                                // Openings span y 0 to -thickness, on the same side as the band.
                                for (int j = 0; j < m_Lines[i].Opens.Count; j++)
                                {
                                    OpenObject open = m_Lines[i].Opens[j];
                                    points = new Point[]
                                    {
                                        new Point(ConvertToUcs(open.Start), 0),
                                        new Point(ConvertToUcs(open.Start), ConvertToUcs(-thickness)),
                                        new Point(ConvertToUcs(open.Start + open.Length), ConvertToUcs(-thickness)),
                                        new Point(ConvertToUcs(open.Start + open.Length), 0)
                                    };
                                    if (open.IsFill)
                                    {
                                        brush.Color = open.FillColor;
                                        g.FillPolygon(brush, points);
                                    }
                                    else
                                    {
                                        pen.Color = open.Color;
                                        pen.Width = m_Lines[i].Width;
                                        g.DrawPolygon(pen, points);
                                        if (open.ShowCrossLine)
                                        {
                                            g.DrawLine(pen, points[0], points[2]);
                                            g.DrawLine(pen, points[1], points[3]);
                                        }
                                    }
                                }
                                g.ResetTransform();
                            }
                            else
                            {
                                // This branch runs when the enum name of StartShape or EndShape
                                // contains "GK" or "JT". Inside it, the outline is chosen from
                                // LeftShape and RightShape, so both pairs of properties together
                                // decide what is drawn.
                                if (m_Lines[i].StartShape.ToString().IndexOf("GK") != -1 || m_Lines[i].StartShape.ToString().IndexOf("JT") != -1 || m_Lines[i].EndShape.ToString().IndexOf("GK") != -1 || m_Lines[i].EndShape.ToString().IndexOf("JT") != -1)
                                {
                                    LineObject line = null;

                                    // The origin is Start when Start equals the Left point,
                                    // otherwise End, and the angle is taken from that same point.
                                    // The local x axis therefore begins at Start only when Start
                                    // is Left.
                                    float length = m_Lines[i].GetLength();
                                    float ang = 0;
                                    if (m_Lines[i].Start.Equals(m_Lines[i].Left))
                                    { start = m_Lines[i].Start; end = new PointF(start.X + length, start.Y); ang = m_Lines[i].GetAngle(m_Lines[i].Start); }
                                    else
                                    { start = m_Lines[i].End; end = new PointF(start.X + length, start.Y); ang = m_Lines[i].GetAngle(m_Lines[i].End); }
                                    line = new LineObject(start, end);
                                    // Only the left-top and right-bottom extensions are copied;
                                    // the start and end extensions play no part in this branch.
                                    line.ExtLeftTopLength = m_Lines[i].ExtLeftTopLength;
                                    line.ExtRightBottomLength = m_Lines[i].ExtRightBottomLength;

                                    // Local frame for the hook outlines. Unlike Top and Bottom,
                                    // thickness is never negated here; each outline places itself
                                    // by the sign of its y values.
                                    Point game_point = ConvertToUcs(start);
                                    g.TranslateTransform(game_point.X, game_point.Y);
                                    if (ang != 0) g.RotateTransform(-ang);

                                    // GKupper on the left draws a band from y +thickness/2 to
                                    // -thickness/2, with a leg LeftSize.Width wide at the left end
                                    // rising on the negative side to -(LeftSize.Height -
                                    // thickness/2). Example: thickness 0.2 and LeftSize height 0.5
                                    // put the leg edge at -0.4, so band and leg together span 0.5
                                    // from the band edge at +0.1.
                                    if (m_Lines[i].LeftShape == LineEndShapeEnum.GKupper)
                                    {
                                        // A matching upper shape on the right adds a second leg of
                                        // RightSize at the far end, giving eight corners. The
                                        // corners run along the +thickness/2 edge, up the right
                                        // leg, back along -thickness/2, then up the left leg.
                                        if (m_Lines[i].RightShape == LineEndShapeEnum.GKupper || m_Lines[i].RightShape == LineEndShapeEnum.JTupper)
                                        {
                                            Point[] points = new Point[]
                                            {
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(m_Lines[i].RightSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength - m_Lines[i].RightSize.Width), -ConvertToUcs(m_Lines[i].RightSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength - m_Lines[i].RightSize.Width), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), -ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), -ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2))
                                            };

                                            // IsFill again chooses between filling with FillColor
                                            // and outlining. At this point the pen still holds the
                                            // line's color, width and dash settings, because no
                                            // marker has touched it in this branch.
                                            brush.Color = m_Lines[i].FillColor;
                                            if (m_Lines[i].IsFill)
                                                g.FillPolygon(brush, points);
                                            else
                                                g.DrawPolygon(pen, points);

                                            // JTupper adds a straight segment along the
                                            // -thickness/2 edge, running from the far end inward
                                            // by 0.8 of RightSize.Width. It stops short of the
                                            // leg's inner side at RightSize.Width. Example: width
                                            // 1 gives a segment 0.8 long.
                                            if (m_Lines[i].RightShape == LineEndShapeEnum.JTupper)
                                            {
                                                float x = line.End.X - line.Start.X + line.ExtRightBottomLength;
                                                Point p1 = new Point(ConvertToUcs(x - 0.8f * m_Lines[i].RightSize.Width), -ConvertToUcs(thickness / 2));
                                                Point p2 = new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(thickness / 2));
                                                g.DrawLine(pen, p1, p2);
                                            }
                                            // The transform is cleared here before the end-shape
                                            // regions run.
                                            g.ResetTransform();
                                        }
                                        else
                                        {
                                            // Any other right shape keeps only the left leg: six
                                            // corners with a square far end.
                                            Point[] points = new Point[]
                                            {
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), -ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), -ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2))
                                            };

                                            brush.Color = m_Lines[i].FillColor;
                                            if (m_Lines[i].IsFill)
                                                g.FillPolygon(brush, points);
                                            else
                                                g.DrawPolygon(pen, points);
                                            g.ResetTransform();
                                        }
                                    }
                                    else if (m_Lines[i].LeftShape == LineEndShapeEnum.GKlower)
                                    {
                                        // GKlower is the mirror image of GKupper: the same outline
                                        // with every y sign flipped, so the legs extend on the
                                        // positive side and end at +(Height - thickness/2).
                                        if (m_Lines[i].RightShape == LineEndShapeEnum.GKlower || m_Lines[i].RightShape == LineEndShapeEnum.JTlower)
                                        {
                                            Point[] points = new Point[]
                                            {
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(m_Lines[i].RightSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength - m_Lines[i].RightSize.Width), ConvertToUcs(m_Lines[i].RightSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength - m_Lines[i].RightSize.Width), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2))
                                            };

                                            brush.Color = m_Lines[i].FillColor;
                                            if (m_Lines[i].IsFill)
                                                g.FillPolygon(brush, points);
                                            else
                                                g.DrawPolygon(pen, points);

                                            // The extra JTlower segment lies on the +thickness/2
                                            // edge, mirroring the JTupper segment.
                                            if (m_Lines[i].RightShape == LineEndShapeEnum.JTlower)
                                            {
                                                float x = line.End.X - line.Start.X + line.ExtRightBottomLength;
                                                Point p1 = new Point(ConvertToUcs(x - 0.8f * m_Lines[i].RightSize.Width), ConvertToUcs(thickness / 2));
                                                Point p2 = new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(thickness / 2));
                                                g.DrawLine(pen, p1, p2);
                                            }
                                            g.ResetTransform();
                                        }
                                        else
                                        {
                                            // Left leg only, on the positive side, for any right
                                            // shape other than GKlower or JTlower.
                                            Point[] points = new Point[]
                                            {
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2))
                                            };

                                            brush.Color = m_Lines[i].FillColor;
                                            if (m_Lines[i].IsFill)
                                                g.FillPolygon(brush, points);
                                            else
                                                g.DrawPolygon(pen, points);
                                            g.ResetTransform();
                                        }
                                    }
                                    else if (m_Lines[i].LeftShape == LineEndShapeEnum.JTupper)
                                    {
                                        // A JTupper left end draws the same outline as GKupper;
                                        // the difference is the extra segment drawn after it at
                                        // the left end.
                                        if (m_Lines[i].RightShape == LineEndShapeEnum.GKupper || m_Lines[i].RightShape == LineEndShapeEnum.JTupper)
                                        {
                                            Point[] points = new Point[]
                                            {
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(m_Lines[i].RightSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength - m_Lines[i].RightSize.Width), -ConvertToUcs(m_Lines[i].RightSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength - m_Lines[i].RightSize.Width), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), -ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), -ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2))
                                            };

                                            brush.Color = m_Lines[i].FillColor;
                                            if (m_Lines[i].IsFill)
                                                g.FillPolygon(brush, points);
                                            else
                                                g.DrawPolygon(pen, points);
                                            // This segment runs along the -thickness/2 edge from
                                            // the left end inward by 0.8 of LeftSize.Width. It is
                                            // the left-side counterpart of the right JTupper
                                            // segment.
                                            g.DrawLine(pen, new Point(ConvertToUcs(-line.ExtLeftTopLength), -ConvertToUcs(thickness / 2)), new Point(ConvertToUcs(-line.ExtLeftTopLength + 0.8f * m_Lines[i].LeftSize.Width), -ConvertToUcs(thickness / 2)));
                                            if (m_Lines[i].RightShape == LineEndShapeEnum.JTupper)
                                            {
                                                float x = line.End.X - line.Start.X + line.ExtRightBottomLength;
                                                Point p1 = new Point(ConvertToUcs(x - 0.8f * m_Lines[i].RightSize.Width), -ConvertToUcs(thickness / 2));
                                                Point p2 = new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(thickness / 2));
                                                g.DrawLine(pen, p1, p2);
                                            }
                                            g.ResetTransform();
                                        }
                                        else
                                        {
                                            // JTupper on the left with any other right shape draws
                                            // the left leg only, plus the left segment.
                                            Point[] points = new Point[]
                                            {
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), -ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), -ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2))
                                            };

                                            brush.Color = m_Lines[i].FillColor;
                                            if (m_Lines[i].IsFill)
                                                g.FillPolygon(brush, points);
                                            else
                                                g.DrawPolygon(pen, points);

                                            g.DrawLine(pen, new Point(ConvertToUcs(-line.ExtLeftTopLength), -ConvertToUcs(thickness / 2)), new Point(ConvertToUcs(-line.ExtLeftTopLength + 0.8f * m_Lines[i].LeftSize.Width), -ConvertToUcs(thickness / 2)));
                                            g.ResetTransform();
                                        }
                                    }
                                    else if (m_Lines[i].LeftShape == LineEndShapeEnum.JTlower)
                                    {
                                        // JTlower on the left mirrors the JTupper case, with legs
                                        // and segments on the positive side.
                                        if (m_Lines[i].RightShape == LineEndShapeEnum.GKlower || m_Lines[i].RightShape == LineEndShapeEnum.JTlower)
                                        {
                                            Point[] points = new Point[]
                                            {
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(m_Lines[i].RightSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength - m_Lines[i].RightSize.Width), ConvertToUcs(m_Lines[i].RightSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength - m_Lines[i].RightSize.Width), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2))
                                            };

                                            brush.Color = m_Lines[i].FillColor;
                                            if (m_Lines[i].IsFill)
                                                g.FillPolygon(brush, points);
                                            else
                                                g.DrawPolygon(pen, points);
                                            // Left segment on the +thickness/2 edge, 0.8 of
                                            // LeftSize.Width long.
                                            g.DrawLine(pen, new Point(ConvertToUcs(-line.ExtLeftTopLength), ConvertToUcs(thickness / 2)), new Point(ConvertToUcs(-line.ExtLeftTopLength + 0.8f * m_Lines[i].LeftSize.Width), ConvertToUcs(thickness / 2)));

                                            if (m_Lines[i].RightShape == LineEndShapeEnum.JTlower)
                                            {
                                                float x = line.End.X - line.Start.X + line.ExtRightBottomLength;
                                                Point p1 = new Point(ConvertToUcs(x - 0.8f * m_Lines[i].RightSize.Width), ConvertToUcs(thickness / 2));
                                                Point p2 = new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(thickness / 2));
                                                g.DrawLine(pen, p1, p2);
                                            }
                                            g.ResetTransform();
                                        }
                                        else
                                        {
                                            Point[] points = new Point[]
                                            {
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength + m_Lines[i].LeftSize.Width), ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), ConvertToUcs(m_Lines[i].LeftSize.Height - thickness / 2))
                                            };

                                            brush.Color = m_Lines[i].FillColor;
                                            if (m_Lines[i].IsFill)
                                                g.FillPolygon(brush, points);
                                            else
                                                g.DrawPolygon(pen, points);
                                            g.DrawLine(pen, new Point(ConvertToUcs(-line.ExtLeftTopLength), ConvertToUcs(thickness / 2)), new Point(ConvertToUcs(-line.ExtLeftTopLength + 0.8f * m_Lines[i].LeftSize.Width), ConvertToUcs(thickness / 2)));
                                            g.ResetTransform();
                                        }
                                    }
                                    else
                                    {
                                        // With no GK or JT shape on the left, the outline starts
                                        // with a square end and only the right leg is drawn; it
                                        // rises on the negative side for GKupper or JTupper.
                                        if (m_Lines[i].RightShape == LineEndShapeEnum.GKupper || m_Lines[i].RightShape == LineEndShapeEnum.JTupper)
                                        {
                                            Point[] points = new Point[]
                                            {
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(m_Lines[i].RightSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength - m_Lines[i].RightSize.Width), -ConvertToUcs(m_Lines[i].RightSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength - m_Lines[i].RightSize.Width), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), -ConvertToUcs(thickness / 2))
                                            };

                                            brush.Color = m_Lines[i].FillColor;
                                            if (m_Lines[i].IsFill)
                                                g.FillPolygon(brush, points);
                                            else
                                                g.DrawPolygon(pen, points);

                                            if (m_Lines[i].RightShape == LineEndShapeEnum.JTupper)
                                            {
                                                float x = line.End.X - line.Start.X + line.ExtRightBottomLength;
                                                Point p1 = new Point(ConvertToUcs(x - 0.8f * m_Lines[i].RightSize.Width), -ConvertToUcs(thickness / 2));
                                                Point p2 = new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(thickness / 2));
                                                g.DrawLine(pen, p1, p2);
                                            }
                                            g.ResetTransform();
                                        }
                                        else if (m_Lines[i].RightShape == LineEndShapeEnum.GKlower || m_Lines[i].RightShape == LineEndShapeEnum.JTlower)
                                        {
                                            // A downward right leg is drawn for GKlower or
                                            // JTlower. For any other right shape, neither outline
                                            // is drawn in this branch.
                                            Point[] points = new Point[]
                                            {
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), -ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(m_Lines[i].RightSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength - m_Lines[i].RightSize.Width), ConvertToUcs(m_Lines[i].RightSize.Height - thickness / 2)),
                                                new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength - m_Lines[i].RightSize.Width), ConvertToUcs(thickness / 2)),
                                                new Point(ConvertToUcs(-line.ExtLeftTopLength), ConvertToUcs(thickness / 2))
                                            };

                                            brush.Color = m_Lines[i].FillColor;
                                            if (m_Lines[i].IsFill)
                                                g.FillPolygon(brush, points);
                                            else
                                                g.DrawPolygon(pen, points);

                                            if (m_Lines[i].RightShape == LineEndShapeEnum.JTlower)
                                            {
                                                float x = line.End.X - line.Start.X + line.ExtRightBottomLength;
                                                Point p1 = new Point(ConvertToUcs(x - 0.8f * m_Lines[i].RightSize.Width), ConvertToUcs(thickness / 2));
                                                Point p2 = new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightBottomLength), ConvertToUcs(thickness / 2));
                                                g.DrawLine(pen, p1, p2);
                                            }
                                            g.ResetTransform();
                                        }
                                    }
                                }
                                else
                                {
                                    // This centered band is used for every other shape. The origin
                                    // and extension rule matches Top and Bottom, except that
                                    // deform also scales the left and right extensions when either
                                    // one is set.
                                    float length;

                                    length = m_Lines[i].GetLength();
                                    start = m_Lines[i].Start;
                                    end = new PointF(start.X + length, start.Y);
                                    LineObject line = new LineObject(start, end);
                                    if (m_Lines[i].ExtLeftLength == 0 && m_Lines[i].ExtRightLength == 0)
                                    {
                                        line.ExtStartLength = m_Lines[i].ExtStartLength;
                                        line.ExtEndLength = m_Lines[i].ExtEndLength;
                                    }
                                    else
                                    {
                                        start = m_Lines[i].Left;
                                        end = new PointF(start.X + length, start.Y);
                                        line = new LineObject(start, end);
                                        // Example: deform 2 and ExtLeftLength 0.5 push the start
                                        // corners back to local x -1.
                                        line.ExtStartLength = deform * m_Lines[i].ExtLeftLength;
                                        line.ExtEndLength = deform * m_Lines[i].ExtRightLength;
                                    }
                                    Point game_point = ConvertToUcs(start);
                                    g.TranslateTransform(game_point.X, game_point.Y);

                                    // No sign swap is applied here: the band is symmetric about
                                    // the axis, so a half-turn leaves it covering the same strip.
                                    float angle = m_Lines[i].GetAngle();
                                    if (m_Lines[i].ExtLeftLength != 0 || m_Lines[i].ExtRightLength != 0) angle = m_Lines[i].GetAngle(m_Lines[i].Left);
                                    if (angle != 0) g.RotateTransform(-angle);
                                    // The corners are (-ext, -t/2), (-ext, +t/2), (far, +t/2) and
                                    // (far, -t/2), where t is thickness. Example: thickness 0.4
                                    // puts the edges at -0.2 and +0.2.
                                    Point[] points = new Point[]
                                    {
                                        new Point(ConvertToUcs(-line.ExtStartLength), -ConvertToUcs(thickness / 2)),
                                        new Point(ConvertToUcs(-line.ExtStartLength), ConvertToUcs(thickness / 2)),
                                        new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtEndLength), ConvertToUcs(thickness / 2)),
                                        new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtEndLength), -ConvertToUcs(thickness / 2))
                                    };

                                    #region "Line End Shapes"
                                    // The acute ends pull one corner inward by Thickness.
                                    // UpperAcute moves the +thickness/2 corner and LowerAcute the
                                    // -thickness/2 corner, on the start and the end side alike.
                                    if (m_Lines[i].StartShape == LineEndShapeEnum.UpperAcute) points[1] = new Point(ConvertToUcs(m_Lines[i].Thickness - line.ExtStartLength), ConvertToUcs(thickness / 2));
                                    else if (m_Lines[i].StartShape == LineEndShapeEnum.LowerAcute) points[0] = new Point(ConvertToUcs(m_Lines[i].Thickness - line.ExtStartLength), -ConvertToUcs(thickness / 2));
                                    if (m_Lines[i].EndShape == LineEndShapeEnum.UpperAcute) points[2] = new Point(ConvertToUcs(line.End.X - line.Start.X - m_Lines[i].Thickness + line.ExtEndLength), ConvertToUcs(thickness / 2));
                                    else if (m_Lines[i].EndShape == LineEndShapeEnum.LowerAcute) points[3] = new Point(ConvertToUcs(line.End.X - line.Start.X - m_Lines[i].Thickness + line.ExtEndLength), -ConvertToUcs(thickness / 2));
                                    #endregion

                                    // Unlike Top and Bottom, this band is outlined after the fill
                                    // in every case. When IsFill is false, IsHatching can fill it
                                    // with a HatchBrush built from the line's hatching style and
                                    // its fore and back colors.
                                    brush.Color = m_Lines[i].FillColor;
                                    if (m_Lines[i].IsFill)
                                    {
                                        g.FillPolygon(brush, points);
                                    }
                                    else
                                    {
                                        if (m_Lines[i].IsHatching)
                                        {
                                            HatchBrush hatchBrush = new HatchBrush(m_Lines[i].HatchingStyle, m_Lines[i].HatchingForeColor, m_Lines[i].HatchingBackColor);
                                            g.FillPolygon(hatchBrush, points);
                                        }
                                    }
                                    g.DrawPolygon(pen, points);

                                    // The marker follows the same index rule; here
                                    // points[0]-points[3] is the -thickness/2 edge and
                                    // points[1]-points[2] the +thickness/2 edge.
                                    if (m_Lines[i].ShowMarker)
                                    {
                                        pen.Color = m_Lines[i].MarkerColor;
                                        pen.Width = m_Lines[i].MarkerWidth;
                                        if (m_Lines[i].Bottom.Equals(start))
                                        {
                                            if (m_Lines[i].LeftTopMarker) g.DrawLine(pen, points[0], points[3]);
                                            else g.DrawLine(pen, points[1], points[2]);
                                        }
                                        else
                                        {
                                            if (m_Lines[i].LeftTopMarker) g.DrawLine(pen, points[1], points[2]);
                                            else g.DrawLine(pen, points[0], points[3]);
                                        }
                                    }

                                    #region "Line Opens"
                                    // Openings span the full band depth from -thickness/2 to
                                    // +thickness/2. Each unfilled opening overwrites the pen color
                                    // and width the marker may have set.
                                    for (int j = 0; j < m_Lines[i].Opens.Count; j++)
                                    {
                                        OpenObject open = m_Lines[i].Opens[j];
                                        points = new Point[]
                                        {
                                            new Point(ConvertToUcs(open.Start), -ConvertToUcs(thickness / 2)),
                                            new Point(ConvertToUcs(open.Start), ConvertToUcs(thickness / 2)),
                                            new Point(ConvertToUcs(open.Start + open.Length), ConvertToUcs(thickness / 2)),
                                            new Point(ConvertToUcs(open.Start + open.Length), -ConvertToUcs(thickness / 2))
                                        };
                                        if (open.IsFill)
                                        {
                                            brush.Color = open.FillColor;
                                            g.FillPolygon(brush, points);
                                        }
                                        else
                                        {
                                            pen.Color = open.Color;
                                            pen.Width = m_Lines[i].Width;
                                            g.DrawPolygon(pen, points);
                                            if (open.ShowCrossLine)
                                            {
                                                g.DrawLine(pen, points[0], points[2]);
                                                g.DrawLine(pen, points[1], points[3]);
                                            }
                                        }

                                    }
                                    #endregion

                                    // Clear the frame before the end shapes, which translate from
                                    // the untransformed origin.
                                    g.ResetTransform();
                                }
                            }
                        }
                        else
                        {
                            // A zero or negative Thickness draws a single stroke with the prepared
                            // pen between the extended endpoints. The points are converted
                            // directly, with no transform, and the end shapes below attach to
                            // these same points.
                            start = m_Lines[i].GetExtendedPoint(m_Lines[i].Start);
                            end = m_Lines[i].GetExtendedPoint(m_Lines[i].End);
                            g.DrawLine(pen, ConvertToUcs(start), ConvertToUcs(end));
                        }

                        #region "Left Shape"
                        // start and end come from the body branch. For a thin line they are the
                        // extended endpoints. For a thick one they are the frame origin and a
                        // point length units along model X from it.
                        if (m_Lines[i].LeftShape == LineEndShapeEnum.Circle)
                        {
                            // The ellipse's box is offset from start by half of LeftSize on each
                            // axis and converted as a whole. It is drawn without rotation, which a
                            // circle does not need, and LeftFill selects fill or outline. Example:
                            // a 2 by 2 size at start (10, 5) gives the corner (9, 6).
                            point.X = start.X - m_Lines[i].LeftSize.Width / 2;
                            point.Y = start.Y + m_Lines[i].LeftSize.Height / 2;
                            rectangle.Location = point;
                            rectangle.Size = m_Lines[i].LeftSize;
                            brush.Color = m_Lines[i].LeftColor;
                            pen.Color = m_Lines[i].LeftColor;
                            pen.Width = m_Lines[i].LeftWidth;
                            pen.DashStyle = m_Lines[i].Style;
                            if (m_Lines[i].LeftFill) g.FillEllipse(brush, ConvertToUcs(rectangle));
                            else g.DrawEllipse(pen, ConvertToUcs(rectangle));
                        }
                        else if (m_Lines[i].LeftShape == LineEndShapeEnum.Arrow)
                        {
                            // Each end shape resets pen color, width and dash style from the line
                            // before drawing, because the body, marker or openings may have
                            // changed them.
                            pen.Color = m_Lines[i].LeftColor;
                            pen.Width = m_Lines[i].LeftWidth;
                            pen.DashStyle = m_Lines[i].Style;
                            double angle = 18;      // Angle of the arrow to line (18 degree)
                            float size = m_Lines[i].LeftSize.Width;
                            Point point2 = ConvertToUcs(start);
                            // The tip sits at start, and the frame is rotated by the line's
                            // GetAngle(), so the barbs lie along the line's direction.
                            g.TranslateTransform(point2.X, point2.Y);

                            //// 다각형 기울기
                            float ang = m_Lines[i].GetAngle();
                            if (ang != 0) g.RotateTransform(-ang);
                            // The two barbs are drawn at -18 and +18 degrees from the local axis,
                            // each size long from the tip. Example: size 10 gives barb ends at
                            // (9.51, -3.09) and (9.51, 3.09) before conversion.
                            double radius = -Math.PI * angle / 180;
                            float x = (float)(size * Math.Cos(radius));
                            float y = (float)(size * Math.Sin(radius));
                            g.DrawLine(pen, new Point(0, 0), new Point(ConvertToUcs(x), ConvertToUcs(y)));
                            radius = Math.PI * angle / 180;
                            x = (float)(size * Math.Cos(radius));
                            y = (float)(size * Math.Sin(radius));
                            g.DrawLine(pen, new Point(0, 0), new Point(ConvertToUcs(x), ConvertToUcs(y)));

                            g.ResetTransform();
                        }
                        else if (m_Lines[i].LeftShape == LineEndShapeEnum.WArrow)
                        {
                            pen.Color = m_Lines[i].LeftColor;
                            pen.Width = m_Lines[i].LeftWidth;
                            pen.DashStyle = m_Lines[i].Style;
                            double angle = 18;      // Angle of the arrow to line (18 degree)
                            float size = m_Lines[i].LeftSize.Width;
                            // WArrow draws the same pair of barbs twice; the second pair is
                            // shifted along the axis by delta, which equals size. Example: size 10
                            // gives tips at x 0 and x 10.
                            float delta = size;
                            Point point2 = ConvertToUcs(start);
                            g.TranslateTransform(point2.X, point2.Y);

                            //// 다각형 기울기
                            float ang = m_Lines[i].GetAngle();
                            if (ang != 0) g.RotateTransform(-ang);
                            double radius = -Math.PI * angle / 180;
                            float x = (float)(size * Math.Cos(radius));
                            float y = (float)(size * Math.Sin(radius));
                            g.DrawLine(pen, new Point(0, 0), new Point(ConvertToUcs(x), ConvertToUcs(y)));
                            x = (float)(delta + size * Math.Cos(radius));
                            g.DrawLine(pen, new Point(ConvertToUcs(delta), 0), new Point(ConvertToUcs(x), ConvertToUcs(y)));
                            radius = Math.PI * angle / 180;
                            x = (float)(size * Math.Cos(radius));
                            y = (float)(size * Math.Sin(radius));
                            g.DrawLine(pen, new Point(0, 0), new Point(ConvertToUcs(x), ConvertToUcs(y)));
                            x = (float)(delta + size * Math.Cos(radius));
                            g.DrawLine(pen, new Point(ConvertToUcs(delta), 0), new Point(ConvertToUcs(x), ConvertToUcs(y)));

                            g.ResetTransform();
                        }
                        else if (m_Lines[i].LeftShape == LineEndShapeEnum.Line)
                        {
                            // Line draws a tick across the axis at start, size long and centered
                            // on it. Example: size 2 spans local y -1 to 1.
                            pen.Color = m_Lines[i].LeftColor;
                            pen.Width = m_Lines[i].LeftWidth;
                            pen.DashStyle = m_Lines[i].Style;
                            float size = m_Lines[i].LeftSize.Width;
                            Point point2 = ConvertToUcs(start);
                            g.TranslateTransform(point2.X, point2.Y);

                            //// 다각형 기울기
                            float ang = m_Lines[i].GetAngle();
                            if (ang != 0) g.RotateTransform(-ang);
                            g.DrawLine(pen, new Point(0, ConvertToUcs(-size / 2)), new Point(0, ConvertToUcs(size / 2)));

                            g.ResetTransform();
                        }
                        else if (m_Lines[i].LeftShape == LineEndShapeEnum.Square)
                        {
                            // The square is centered on the endpoint by moving its converted
                            // rectangle to minus half its width and height, then it turns with the
                            // line. Fill is chosen by StartFill.
                            brush.Color = m_Lines[i].LeftColor;
                            pen.Color = m_Lines[i].LeftColor;
                            pen.Width = m_Lines[i].LeftWidth;
                            pen.DashStyle = m_Lines[i].Style;
                            rectangle.Size = m_Lines[i].LeftSize;
                            Rectangle rectangle2 = ConvertToUcs(rectangle);
                            rectangle2.Location = new Point(-rectangle2.Width / 2, -rectangle2.Height / 2);
                            Point point2 = ConvertToUcs(start);
                            g.TranslateTransform(point2.X, point2.Y);

                            //// 다각형 기울기
                            float ang = m_Lines[i].GetAngle();
                            if (ang != 0) g.RotateTransform(-ang);
                            if (m_Lines[i].StartFill) g.FillRectangle(brush, rectangle2);
                            else g.DrawRectangle(pen, rectangle2);

                            g.ResetTransform();
                        }
                        else if (m_Lines[i].LeftShape == LineEndShapeEnum.SquareX)
                        {
                            // SquareX is outline only, plus both diagonals through the center.
                            pen.Color = m_Lines[i].LeftColor;
                            pen.Width = m_Lines[i].LeftWidth;
                            pen.DashStyle = m_Lines[i].Style;
                            rectangle.Size = m_Lines[i].LeftSize;
                            Rectangle rectangle2 = ConvertToUcs(rectangle);
                            rectangle2.Location = new Point(-rectangle2.Width / 2, -rectangle2.Height / 2);
                            Point point2 = ConvertToUcs(start);
                            g.TranslateTransform(point2.X, point2.Y);

                            //// 다각형 기울기
                            float ang = m_Lines[i].GetAngle();
                            if (ang != 0) g.RotateTransform(-ang);
                            g.DrawRectangle(pen, rectangle2);
                            g.DrawLine(pen, new Point(-rectangle2.Width / 2, rectangle2.Height / 2), new Point(rectangle2.Width / 2, -rectangle2.Height / 2));
                            g.DrawLine(pen, new Point(-rectangle2.Width / 2, -rectangle2.Height / 2), new Point(rectangle2.Width / 2, rectangle2.Height / 2));

                            g.ResetTransform();
                        }
                        #endregion

                        #region "Right Shape"
                        // The right shapes mirror the left ones at end, reading the Right size,
                        // color, width and fill settings.
                        if (m_Lines[i].RightShape == LineEndShapeEnum.Circle)
                        {
                            // Same half-size offset as the left circle, applied from end. Example:
                            // a 2 by 2 size at end (15, 5) gives the corner (14, 6).
                            point.X = end.X - m_Lines[i].RightSize.Width / 2;
                            point.Y = end.Y + m_Lines[i].RightSize.Height / 2;
                            rectangle.Location = point;
                            rectangle.Size = m_Lines[i].RightSize;
                            brush.Color = m_Lines[i].RightColor;
                            pen.Color = m_Lines[i].RightColor;
                            pen.Width = m_Lines[i].RightWidth;
                            pen.DashStyle = m_Lines[i].Style;
                            if (m_Lines[i].RightFill) g.FillEllipse(brush, ConvertToUcs(rectangle));
                            else g.DrawEllipse(pen, ConvertToUcs(rectangle));
                        }
                        else if (m_Lines[i].RightShape == LineEndShapeEnum.Arrow)
                        {
                            // Right arrow barbs use negated x, so they open back along the axis
                            // from the tip at end. Example: size 10 gives barb ends at (-9.51,
                            // -3.09) and (-9.51, 3.09).
                            pen.Color = m_Lines[i].RightColor;
                            pen.Width = m_Lines[i].RightWidth;
                            pen.DashStyle = m_Lines[i].Style;
                            double angle = 18;      // Angle of the arrow to line (18 degree)
                            float size = m_Lines[i].RightSize.Width;
                            Point point2 = ConvertToUcs(end);
                            g.TranslateTransform(point2.X, point2.Y);

                            //// 다각형 기울기
                            float ang = m_Lines[i].GetAngle();
                            if (ang != 0) g.RotateTransform(-ang);
                            double radius = -Math.PI * angle / 180;
                            float x = -(float)(size * Math.Cos(radius));
                            float y = (float)(size * Math.Sin(radius));
                            g.DrawLine(pen, new Point(0, 0), new Point(ConvertToUcs(x), ConvertToUcs(y)));
                            radius = Math.PI * angle / 180;
                            x = -(float)(size * Math.Cos(radius));
                            y = (float)(size * Math.Sin(radius));
                            g.DrawLine(pen, new Point(0, 0), new Point(ConvertToUcs(x), ConvertToUcs(y)));

                            g.ResetTransform();
                        }
                        else if (m_Lines[i].RightShape == LineEndShapeEnum.WArrow)
                        {
                            // Right WArrow places the second pair of barbs delta further back
                            // along the axis, at local x -delta.
                            pen.Color = m_Lines[i].RightColor;
                            pen.Width = m_Lines[i].RightWidth;
                            pen.DashStyle = m_Lines[i].Style;
                            double angle = 18;      // Angle of the arrow to line (18 degree)
                            float size = m_Lines[i].RightSize.Width;
                            float delta = size;
                            Point point2 = ConvertToUcs(end);
                            g.TranslateTransform(point2.X, point2.Y);

                            //// 다각형 기울기
                            float ang = m_Lines[i].GetAngle();
                            if (ang != 0) g.RotateTransform(-ang);
                            double radius = -Math.PI * angle / 180;
                            float x = -(float)(size * Math.Cos(radius));
                            float y = (float)(size * Math.Sin(radius));
                            g.DrawLine(pen, new Point(0, 0), new Point(ConvertToUcs(x), ConvertToUcs(y)));
                            x = -delta - (float)(size * Math.Cos(radius));
                            g.DrawLine(pen, new Point(-ConvertToUcs(delta), 0), new Point(ConvertToUcs(x), ConvertToUcs(y)));
                            radius = Math.PI * angle / 180;
                            x = -(float)(size * Math.Cos(radius));
                            y = (float)(size * Math.Sin(radius));
                            g.DrawLine(pen, new Point(0, 0), new Point(ConvertToUcs(x), ConvertToUcs(y)));
                            x = -delta - (float)(size * Math.Cos(radius));
                            g.DrawLine(pen, new Point(-ConvertToUcs(delta), 0), new Point(ConvertToUcs(x), ConvertToUcs(y)));

                            g.ResetTransform();
                        }
                        else if (m_Lines[i].RightShape == LineEndShapeEnum.Line)
                        {
                            // Right Line draws a tick across the axis at end, size long and
                            // centered on it.
                            pen.Color = m_Lines[i].RightColor;
                            pen.Width = m_Lines[i].RightWidth;
                            pen.DashStyle = m_Lines[i].Style;
                            float size = m_Lines[i].RightSize.Width;
                            Point point2 = ConvertToUcs(end);
                            g.TranslateTransform(point2.X, point2.Y);

                            //// 다각형 기울기
                            float ang = m_Lines[i].GetAngle();
                            if (ang != 0) g.RotateTransform(-ang);
                            g.DrawLine(pen, new Point(0, ConvertToUcs(-size / 2)), new Point(0, ConvertToUcs(size / 2)));

                            g.ResetTransform();
                        }
                        else if (m_Lines[i].RightShape == LineEndShapeEnum.Square)
                        {
                            // Right Square centers on end like the left one and also reads
                            // StartFill to choose fill or outline.
                            brush.Color = m_Lines[i].RightColor;
                            pen.Color = m_Lines[i].RightColor;
                            pen.Width = m_Lines[i].RightWidth;
                            pen.DashStyle = m_Lines[i].Style;
                            rectangle.Size = m_Lines[i].RightSize;
                            Rectangle rectangle2 = ConvertToUcs(rectangle);
                            rectangle2.Location = new Point(-rectangle2.Width / 2, -rectangle2.Height / 2);
                            Point point2 = ConvertToUcs(end);
                            g.TranslateTransform(point2.X, point2.Y);

                            //// 다각형 기울기
                            float ang = m_Lines[i].GetAngle();
                            if (ang != 0) g.RotateTransform(-ang);
                            if (m_Lines[i].StartFill) g.FillRectangle(brush, rectangle2);
                            else g.DrawRectangle(pen, rectangle2);

                            g.ResetTransform();
                        }
                        else if (m_Lines[i].RightShape == LineEndShapeEnum.SquareX)
                        {
                            // Right SquareX draws the outline and both diagonals centered on end.
                            brush.Color = m_Lines[i].RightColor;
                            pen.Color = m_Lines[i].RightColor;
                            pen.Width = m_Lines[i].RightWidth;
                            pen.DashStyle = m_Lines[i].Style;
                            rectangle.Size = m_Lines[i].RightSize;
                            Rectangle rectangle2 = ConvertToUcs(rectangle);
                            rectangle2.Location = new Point(-rectangle2.Width / 2, -rectangle2.Height / 2);
                            Point point2 = ConvertToUcs(end);
                            g.TranslateTransform(point2.X, point2.Y);

                            //// 다각형 기울기
                            float ang = m_Lines[i].GetAngle();
                            if (ang != 0) g.RotateTransform(-ang);
                            g.DrawRectangle(pen, rectangle2);
                            g.DrawLine(pen, new Point(-rectangle2.Width / 2, rectangle2.Height / 2), new Point(rectangle2.Width / 2, -rectangle2.Height / 2));
                            g.DrawLine(pen, new Point(-rectangle2.Width / 2, -rectangle2.Height / 2), new Point(rectangle2.Width / 2, rectangle2.Height / 2));

                            g.ResetTransform();
                        }
                        #endregion
                    }
                }
            }
            // Disposing releases the GDI+ handles of the shared pen and brush once every line has
            // been drawn.
            pen.Dispose();
            brush.Dispose();
        }
    }
}
