/*
 * Draws the currently selected drawing objects onto a `Graphics`, one method per kind: lines,
 * polylines, circles, arcs, rectangles, polygons, strings and dimensions. Each method walks its
 * own selection collection, skips invisible items, and maps model coordinates and lengths to
 * device pixels with the `ConvertToUcs` overloads. Lines use each item's own colours. The other
 * kinds mostly draw with the shared `m_SelectedColor`. Thick lines and dimensions are built in a
 * local frame: `g` is translated to the item's start and rotated along it, and `ResetTransform`
 * afterwards clears that frame before the next item. Strings reset the transform before each item
 * rather than after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace SYRALIO
{
    public partial class DrawingPanel : System.Windows.Forms.PictureBox
    {
        #region ===== DRAWING =====

        /// <summary>
        /// 선택된 선을 그린다.
        /// </summary>
        /// <param name="g">윈도 그래픽스</param>
        private void DrawDeformedSelectedLines(Graphics g)
        {
            // Nothing is drawn when the selection is empty or the whole selected-line group is
            // hidden; per-line `Visible` is checked again inside the loop.
            if (m_SelectedLines.Count == 0 || !m_SelectedLines.Visible) { return; }

            PointF start = new PointF();
            PointF end = new PointF();

            // One pen and one brush are reused for every line. Width, colour and dash style are
            // reassigned at the top of each visible line, so marker and opening settings made for
            // one line do not carry into the next.
            Pen pen = new Pen(m_SelectedLines.Color, m_SelectedLines.Width);
            SolidBrush br = new SolidBrush(m_SelectedLines.Color);
            bool useDefaultPattern = m_DotPattern == null && m_DashPattern == null && m_DashDotPattern != null && m_DashDotDotPattern != null;

            for (int i = 0; i < m_SelectedLines.Count; i++)
            {
                if (m_SelectedLines[i].Visible)
                {
                    // Scale factor for thickness and end extensions. It stays 1 unless the line's
                    // layer is listed in `m_DeformLineLayers`, in which case it becomes
                    // `m_DeformLine`.
                    float w = 1;
                    pen.Width = m_SelectedLines[i].Width;
                    pen.Color = m_SelectedLines[i].Color;
                    pen.DashStyle = m_SelectedLines[i].Style;
                    // A custom dash array replaces the built-in pattern only for the matching
                    // style, and only when that array is non-null. Solid lines and styles without
                    // a stored array keep the pen's built-in pattern.
                    if (!useDefaultPattern)
                    {
                        if (pen.DashStyle == DashStyle.Dot && m_DotPattern != null) pen.DashPattern = m_DotPattern;
                        else if (pen.DashStyle == DashStyle.Dash && m_DashPattern != null) pen.DashPattern = m_DashPattern;
                        else if (pen.DashStyle == DashStyle.DashDot && m_DashDotPattern != null) pen.DashPattern = m_DashDotPattern;
                        else if (pen.DashStyle == DashStyle.DashDotDot && m_DashDotDotPattern != null) pen.DashPattern = m_DashDotDotPattern;
                    }
                    // Lines with a positive `Thickness` are drawn as a band around the line. Other
                    // lines fall to the `else` branch and are drawn as a single stroke.
                    if (m_SelectedLines[i].Thickness > 0)
                    {
                        if (m_DeformLineLayers != null && m_DeformLineLayers.Contains(m_SelectedLines[i].Layer)) w = m_DeformLine;

                        // A horizontal copy of the line, with the same length, is built from its
                        // start point. The band is later laid out along the local x axis, and the
                        // real direction comes from the rotation applied to `g`.
                        float len = m_SelectedLines[i].GetLength();
                        start = m_SelectedLines[i].Start;
                        end = new PointF(start.X + len, start.Y);
                        var extLine = new LineObject(start, end);
                        // When either end is extended, the band is anchored at `Left` instead of
                        // `Start`, and the extension lengths are scaled by the deform factor. For
                        // example, with `w` = 2 and `ExtLeftLength` = 5, the band reaches 10 units
                        // before its anchor.
                        if (m_SelectedLines[i].ExtLeftLength != 0 || m_SelectedLines[i].ExtRightLength != 0)
                        {
                            start = m_SelectedLines[i].Left;
                            end = new PointF(start.X + len, start.Y);
                            extLine = new LineObject(start, end);
                            extLine.ExtStartLength = w * m_SelectedLines[i].ExtLeftLength;
                            extLine.ExtEndLength = w * m_SelectedLines[i].ExtRightLength;
                        }

                        // `g` is moved to the anchor point in device space, so every corner below
                        // is relative to (0,0).
                        Point npos = ConvertToUcs(start);
                        g.TranslateTransform(npos.X, npos.Y);
                        // With extensions, the angle is taken relative to `Left` so that it
                        // matches the anchor used above.
                        float angle = m_SelectedLines[i].GetAngle();
                        if (m_SelectedLines[i].ExtLeftLength != 0 || m_SelectedLines[i].ExtRightLength != 0) angle = m_SelectedLines[i].GetAngle(m_SelectedLines[i].Left);
                        // The negated angle turns `g` so the local positive x axis runs along the
                        // line, which is where the band's length is laid out.
                        if (angle != 0) g.RotateTransform(-angle);

                        // Full band height. Each corner sits at plus or minus half of it. For
                        // example, `Thickness` 10 with `w` 1 puts the edges at ±5 model units.
                        float ph = w * m_SelectedLines[i].Thickness;

                        // Four corners of the band in local coordinates. The x values span from
                        // minus the start extension to the line length plus the end extension, and
                        // `ConvertToUcs` turns each model length into pixels.
                        Point ld = new Point(ConvertToUcs(-extLine.ExtStartLength), -ConvertToUcs(ph / 2));
                        Point lu = new Point(ConvertToUcs(-extLine.ExtStartLength), ConvertToUcs(ph / 2));
                        Point ru = new Point(ConvertToUcs(extLine.End.X - extLine.Start.X + extLine.ExtEndLength), ConvertToUcs(ph / 2));
                        Point rd = new Point(ConvertToUcs(extLine.End.X - extLine.Start.X + extLine.ExtEndLength), -ConvertToUcs(ph / 2));

                        // An acute start shape moves only the upper or only the lower start corner
                        // inward by the line's `Thickness`. This makes one slanted end while the
                        // opposite corner stays square.
                        if (m_SelectedLines[i].StartShape == LineEndShapeEnum.UpperAcute) lu = new Point(ConvertToUcs(m_SelectedLines[i].Thickness - extLine.ExtStartLength), ConvertToUcs(ph / 2));
                        else if (m_SelectedLines[i].StartShape == LineEndShapeEnum.LowerAcute) ld = new Point(ConvertToUcs(m_SelectedLines[i].Thickness - extLine.ExtStartLength), -ConvertToUcs(ph / 2));
                        // The end shapes mirror the start shapes: the chosen end corner moves back
                        // toward the start by `Thickness`.
                        if (m_SelectedLines[i].EndShape == LineEndShapeEnum.UpperAcute) ru = new Point(ConvertToUcs(extLine.End.X - extLine.Start.X - m_SelectedLines[i].Thickness + extLine.ExtEndLength), ConvertToUcs(ph / 2));
                        else if (m_SelectedLines[i].EndShape == LineEndShapeEnum.LowerAcute) rd = new Point(ConvertToUcs(extLine.End.X - extLine.Start.X - m_SelectedLines[i].Thickness + extLine.ExtEndLength), -ConvertToUcs(ph / 2));

                        // Corner order ld, lu, ru, rd walks the band's outline, so fill and
                        // outline both treat it as a convex quadrilateral.
                        Point[] pts = new Point[] { ld, lu, ru, rd };
                        br.Color = m_SelectedLines[i].FillColor;
                        // Solid fill takes priority over hatching. The outline is drawn in either
                        // case, after any fill, so it stays visible on top.
                        if (m_SelectedLines[i].IsFill)
                        {
                            g.FillPolygon(br, pts);
                        }
                        else if (m_SelectedLines[i].IsHatching)
                        {
                            HatchBrush hs = new HatchBrush(m_SelectedLines[i].HatchingStyle, m_SelectedLines[i].HatchingForeColor, m_SelectedLines[i].HatchingBackColor);
                            g.FillPolygon(hs, pts);
                        }
                        g.DrawPolygon(pen, pts);
                        // The marker highlights one long edge of the band using the marker colour
                        // and width.
                        if (m_SelectedLines[i].ShowMarker)
                        {
                            pen.Color = m_SelectedLines[i].MarkerColor;
                            pen.Width = m_SelectedLines[i].MarkerWidth;

                            // When `Bottom` equals the anchor point, the line's own orientation is
                            // used as is, and `LeftTopMarker` picks between the two long edges.
                            // Otherwise the choice is inverted, so the same flag refers to the
                            // same visual side either way.
                            if (m_SelectedLines[i].Bottom.Equals(start))
                            {
                                if (m_SelectedLines[i].LeftTopMarker) g.DrawLine(pen, ld, rd); //1번
                                else g.DrawLine(pen, lu, ru);
                            }
                            else
                            {
                                if (m_SelectedLines[i].LeftTopMarker) g.DrawLine(pen, lu, ru);
                                else g.DrawLine(pen, ld, rd);//2번
                            }
                        }
                        // Openings are drawn as rectangles across the full band height. They span
                        // `op.Start` to `op.Start + op.Length` along the local x axis, measured
                        // from the anchor. For example, `Start` 20 and `Length` 15 cover 20 to 35.
                        for (int j = 0; j < m_SelectedLines[i].Opens.Count; j++)
                        {
                            OpenObject op = m_SelectedLines[i].Opens[j];
                            // The corner variables are reused here, and any acute end adjustments
                            // do not apply to openings.
                            ld = new Point(ConvertToUcs(op.Start), -ConvertToUcs(ph / 2));
                            lu = new Point(ConvertToUcs(op.Start), ConvertToUcs(ph / 2));
                            ru = new Point(ConvertToUcs(op.Start + op.Length), ConvertToUcs(ph / 2));
                            rd = new Point(ConvertToUcs(op.Start + op.Length), -ConvertToUcs(ph / 2));
                            pts = new Point[] { ld, lu, ru, rd };
                            if (op.IsFill)
                            {
                                br.Color = op.FillColor;
                                g.FillPolygon(br, pts);
                            }
                            else
                            {
                                // Unfilled openings are outlined with the line's width, not the
                                // marker width that may still be on the pen. `ShowCrossLine` adds
                                // both diagonals.
                                pen.Color = op.Color;
                                pen.Width = m_SelectedLines[i].Width;
                                g.DrawPolygon(pen, pts);
                                if (op.ShowCrossLine)
                                {
                                    g.DrawLine(pen, ld, ru);
                                    g.DrawLine(pen, lu, rd);
                                }
                            }
                        }
                        // Clears the translate and rotate for this line, so the next line starts
                        // from the identity transform. Any transform on `g` from before this
                        // method is cleared too.
                        g.ResetTransform();
                    }
                    else
                    {
                        // Thin lines use the endpoints after `GetExtendedPoint`, so their
                        // extensions show, and they are drawn directly in device space with no
                        // transform.
                        start = m_SelectedLines[i].GetExtendedPoint(m_SelectedLines[i].Start);
                        end = m_SelectedLines[i].GetExtendedPoint(m_SelectedLines[i].End);
                        g.DrawLine(pen, ConvertToUcs(start), ConvertToUcs(end));
                    }
                }
            }
        }

        /// <summary>
        /// 선택된 폴리라인을 그린다.
        /// </summary>
        /// <param name="g">윈도 그래픽스</param>
        private void DrawSelectedPolylines(Graphics g)
        {
            // Unlike the line method, there is no group-visibility check here; only the per-item
            // `Visible` flag is tested.
            if (m_SelectedPolylines.Count == 0) { return; }

            Pen pen = new Pen(m_SelectedColor);
            pen.DashStyle = m_PolylineStyle;
            SolidBrush br = new SolidBrush(m_SelectedColor);
            for (int i = 0; i < m_SelectedPolylines.Count; i++)
            {
                if (m_SelectedPolylines[i].Visible)
                {
                    // Pen width rule shared by polylines, circles and arcs. When `RealWidth` is 0,
                    // the pixel `Width` plus 1 is used (so `Width` 1 draws 2 pixels wide).
                    // Otherwise the width is `RealWidth` times `m_Ratio`, with a product of 0
                    // forced to 1.
                    if (m_SelectedPolylines[i].RealWidth == 0)
                    {
                        pen.Width = m_SelectedPolylines[i].Width + 1;
                    }
                    else
                    {
                        float realWidth = m_Ratio * m_SelectedPolylines[i].RealWidth;
                        if (realWidth == 0) realWidth = 1;
                        pen.Width = realWidth;
                    }

                    // Thick polylines are drawn as one outline offset by half the thickness on
                    // each side. Thin polylines are drawn as a plain connected stroke.
                    if (m_SelectedPolylines[i].Thickness > 0)
                    {
                        LineObject[] lx = m_SelectedPolylines[i].Lines;
                        // For N segments, each side needs N+1 points: the offset start, one mitred
                        // corner per joint, and the offset end. For example, 3 segments give
                        // `count` 8, with 4 points per side.
                        int count = 2 + 2 * lx.Length;
                        PointF[] p1 = new PointF[count / 2];
                        PointF[] p2 = new PointF[count / 2];
                        int m = 0;
                        int n = 0;
                        // Each pass handles the joint between segment `j` and segment `j+1`, so
                        // the loop runs only when there are at least two segments.
                        for (int j = 0; j < lx.Length - 1; j++)
                        {
                            float w = m_SelectedPolylines[i].Thickness;
                            LineObject lo = lx[j];
                            LineObject ln = lx[j + 1];
                            float ag = lo.GetAngle(lo.Start);
                            float an = ln.GetAngle(ln.Start);
                            float len_lo = lo.GetLength();
                            float len_ln = ln.GetLength();
                            // This cross-product sign test tells which way the path turns at its first joint. The
                            // branch below swaps the +w/2 and -w/2 offsets, so that p1 and p2 each
                            // stay on one consistent side of the path.
                            bool dAngle = (lx[0].Ex - lx[0].Sx) * (lx[1].Ey - lx[0].Sy) < (lx[1].Ex - lx[0].Sx) * (lx[0].Ey - lx[0].Sy);
                            // Both segments are laid horizontally from their own starts, offset up
                            // and down by `w/2`, and then rotated back about their starts by their
                            // own angles. This gives offset edges parallel to the real segments.
                            LineObject o = new LineObject(lo.Start, new PointF(lo.Sx + len_lo, lo.Sy));
                            LineObject n1 = new LineObject(ln.Start, new PointF(ln.Sx + len_ln, ln.Sy));
                            PointF ou = new PointF(o.Sx, o.Sy + w / 2);
                            PointF ru = new PointF(o.Ex, o.Sy + w / 2);
                            PointF ol = new PointF(o.Sx, o.Sy - w / 2);
                            PointF rl = new PointF(o.Ex, o.Sy - w / 2);
                            PointF n1r = new PointF(n1.Ex, n1.Sy + w / 2);
                            PointF n1l = new PointF(n1.Sx, n1.Sy + w / 2);
                            PointF n2r = new PointF(n1.Ex, n1.Sy - w / 2);
                            PointF n2l = new PointF(n1.Sx, n1.Sy - w / 2);

                            if (dAngle == false)
                            {
                                ou = new PointF(o.Sx, o.Sy - w / 2);
                                ru = new PointF(o.Ex, o.Sy - w / 2);
                                ol = new PointF(o.Sx, o.Sy + w / 2);
                                rl = new PointF(o.Ex, o.Sy + w / 2);
                                n1r = new PointF(n1.Ex, n1.Sy - w / 2);
                                n1l = new PointF(n1.Sx, n1.Sy - w / 2);
                                n2r = new PointF(n1.Ex, n1.Sy + w / 2);
                                n2l = new PointF(n1.Sx, n1.Sy + w / 2);
                            }

                            if (ag != 0)
                            {
                                ou = GetRotatedPoint(ou, lo.Start, ag);
                                ru = GetRotatedPoint(ru, lo.Start, ag);
                                ol = GetRotatedPoint(ol, lo.Start, ag);
                                rl = GetRotatedPoint(rl, lo.Start, ag);
                            }
                            if (an != 0)
                            {
                                n1r = GetRotatedPoint(n1r, ln.Start, an);
                                n1l = GetRotatedPoint(n1l, ln.Start, an);
                                n2r = GetRotatedPoint(n2r, ln.Start, an);
                                n2l = GetRotatedPoint(n2l, ln.Start, an);
                            }

                            // These are the matching offset edges of the current and next segment
                            // on each side.
                            LineObject ui = new LineObject(ou, ru);
                            LineObject li = new LineObject(ol, rl);
                            LineObject un = new LineObject(n1r, n1l);
                            LineObject ln2 = new LineObject(n2r, n2l);

                            // The offset edges on each side are intersected to give the mitred
                            // corner at the joint. This keeps both outline edges continuous around
                            // the turn.
                            PointF u = ui.GetCrossPoint(un, true);
                            PointF l = li.GetCrossPoint(ln2, true);

                            // Only the first joint adds the offset start point of the first
                            // segment, before its corner.
                            if (j == 0)
                            {
                                p1[m] = ou;
                                p2[n] = ol;
                                m++;
                                n++;
                            }
                            p1[m] = u;
                            p2[n] = l;

                            m++;
                            n++;
                            // Only the last joint adds the offset far ends of the final segment,
                            // which completes both sides.
                            if (j == lx.Length - 2)
                            {
                                p1[m] = n1r;
                                p2[n] = n2r;
                                m++;
                                n++;
                            }
                        }

                        // A single segment has no joints, so its two offset edges are built directly.
                        if (lx.Length == 1)
                        {
                            // A lone segment becomes a plain rectangle: its two offset edges are
                            // rotated by the segment angle about its start, with no mitre.
                            float w = m_SelectedPolylines[i].Thickness;
                            LineObject lo = lx[0];
                            float ag = lo.GetAngle(lo.Start);
                            float len_lo = lo.GetLength();
                            p1[0] = new PointF(lo.Sx, lo.Sy + w / 2);
                            p1[1] = new PointF(lo.Sx + len_lo, lo.Sy + w / 2);
                            p2[0] = new PointF(lo.Sx, lo.Sy - w / 2);
                            p2[1] = new PointF(lo.Sx + len_lo, lo.Sy - w / 2);
                            if (ag != 0)
                            {
                                for (int j = 0; j < 2; j++)
                                {
                                    p1[j] = GetRotatedPoint(p1[j], lo.Start, ag);
                                    p2[j] = GetRotatedPoint(p2[j], lo.Start, ag);
                                }
                            }
                        }

                        // The outline runs forward along `p1`, then backward along `p2`, so the
                        // two sides join into one closed, non-crossing polygon of `count` points.
                        List<PointF> ls = new List<PointF>();
                        for (int j = 0; j < p1.Length; j++)
                        {
                            ls.Add(p1[j]);
                        }
                        for (int j = p2.Length - 1; j >= 0; j--)
                        {
                            ls.Add(p2[j]);
                        }
                        Point[] pts = new Point[count];
                        for (int j = 0; j < ls.Count; j++)
                        {
                            pts[j] = ConvertToUcs(ls[j]);
                        }
                        br.Color = m_SelectedPolylines[i].FillColor;
                        if (m_SelectedPolylines[i].IsFill) g.FillPolygon(br, pts);
                        else g.DrawPolygon(pen, pts);
                    }
                    else
                    {
                        // Thin polylines are drawn open, and no closing segment is added.
                        Point[] pts = ConvertToUcs(m_SelectedPolylines[i].Points);
                        g.DrawLines(pen, pts);
                    }
                }
            }
            pen.Dispose();
        }

        /// <summary>
        /// 선택된 원을 그린다.
        /// </summary>
        /// <param name="g">윈도 그래픽스</param>
        private void DrawSelectedCircles(Graphics g)
        {
            if (m_SelectedCircles.Count == 0) { return; }

            Pen pen = new Pen(m_SelectedColor);
            for (int i = 0; i < m_SelectedCircles.Count; i++)
            {
                if (m_SelectedCircles[i].Visible)
                {
                    pen.DashStyle = m_SelectedCircles[i].Style;
                    RectangleF rect;
                    // Each circle gets its own dash style, while the colour is always the shared
                    // selection colour.
                    if (m_SelectedCircles[i].RealWidth == 0)
                    {
                        pen.Width = m_SelectedCircles[i].Width + 1;
                    }
                    else
                    {
                        float realWidth = m_Ratio * m_SelectedCircles[i].RealWidth;
                        if (realWidth == 0) realWidth = 1;
                        pen.Width = realWidth;
                    }

                    // `Rectangle` is the circle's bounding box in model space, and it is converted
                    // as a whole for `DrawEllipse`.
                    rect = m_SelectedCircles[i].Rectangle;
                    g.DrawEllipse(pen, ConvertToUcs(rect));
                }
            }
            pen.Dispose();
        }

        /// <summary>
        /// 선택된 원호를 그린다.
        /// </summary>
        /// <param name="g">윈도 그래픽스</param>
        private void DrawSelectedArcs(Graphics g)
        {
            if (m_SelectedArcs.Count == 0) { return; }

            Pen pen = new Pen(m_SelectedColor);
            for (int i = 0; i < m_SelectedArcs.Count; i++)
            {
                if (m_SelectedArcs[i].Visible)
                {
                    RectangleF rect;
                    float startAngle, sweepAngle;

                    if (m_SelectedArcs[i].RealWidth == 0)
                    {
                        pen.Width = m_SelectedArcs[i].Width + 1;
                    }
                    else
                    {
                        float realWidth = m_Ratio * m_SelectedArcs[i].RealWidth;
                        if (realWidth == 0) realWidth = 1;
                        pen.Width = realWidth;
                    }
                    pen.DashStyle = m_SelectedArcs[i].Style;
                    rect = m_SelectedArcs[i].Rectangle;
                    // `DrawArc` sweeps clockwise from its start angle, so the stored start and end
                    // angles are mapped as if they run counterclockwise. The drawing starts at
                    // `360 - EndAngle` and sweeps the arc's extent. For example, `StartAngle` 30
                    // and `EndAngle` 90 give a start of 270 and a sweep of 60.
                    startAngle = 360 - m_SelectedArcs[i].EndAngle;
                    if (startAngle == 360) startAngle = 0;
                    // A negative difference means the arc crosses 0 degrees, so 360 is added. For
                    // example, `StartAngle` 300 and `EndAngle` 30 give -270, which becomes 90,
                    // with a start of 330.
                    sweepAngle = m_SelectedArcs[i].EndAngle - m_SelectedArcs[i].StartAngle;
                    if (sweepAngle < 0) sweepAngle += 360;

                    g.DrawArc(pen, ConvertToUcs(rect), startAngle, sweepAngle);
                }
            }
            pen.Dispose();
        }
        /// <summary>
        /// 선택된 사각형을 그린다.
        /// </summary>
        /// <param name="g">윈도 그래픽스</param>
        private void DrawSelectedRectangles(Graphics g)
        {
            if (m_SelectedRectangles.Count == 0) { return; }

            Rectangle rect;
            PointF p1;
            PointF p2;
            Pen pen = new Pen(m_SelectedColor);
            pen.DashStyle = m_RectStyle;
            SolidBrush br = new SolidBrush(m_SelectedColor);
            for (int i = 0; i < m_SelectedRectangles.Count; i++)
            {
                if (m_SelectedRectangles[i].Visible)
                {
                    // Solid fill is drawn first, or hatching in the selection colour if not
                    // filled. Decorations and the border are stroked over it.
                    if (m_SelectedRectangles[i].IsFill)
                    {
                        rect = ConvertToUcs(m_SelectedRectangles[i].Rectangle);
                        g.FillRectangle(br, rect);
                    }
                    else if (m_SelectedRectangles[i].IsHatching)
                    {
                        HatchBrush hs = new HatchBrush(m_SelectedRectangles[i].HatchingStyle, m_SelectedColor, m_SelectedRectangles[i].HatchingBackColor);
                        rect = ConvertToUcs(m_SelectedRectangles[i].Rectangle);
                        g.FillRectangle(hs, rect);
                    }
                    // `ShowCrossLine` draws both diagonals and excludes the other decorations.
                    // Otherwise at most one of upward diagonal, downward diagonal or the split
                    // shape is drawn, in that priority.
                    if (m_SelectedRectangles[i].ShowCrossLine)
                    {
                        p1 = new PointF(m_SelectedRectangles[i].Left, m_SelectedRectangles[i].Top);
                        p2 = new PointF(m_SelectedRectangles[i].Right, m_SelectedRectangles[i].Bottom);
                        g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));

                        p1 = new PointF(m_SelectedRectangles[i].Left, m_SelectedRectangles[i].Bottom);
                        p2 = new PointF(m_SelectedRectangles[i].Right, m_SelectedRectangles[i].Top);
                        g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));
                    }
                    else
                    {
                        if (m_SelectedRectangles[i].ShowUpwardLine)
                        {
                            p1 = new PointF(m_SelectedRectangles[i].Left, m_SelectedRectangles[i].Bottom);
                            p2 = new PointF(m_SelectedRectangles[i].Right, m_SelectedRectangles[i].Top);
                            g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));
                        }
                        else if (m_SelectedRectangles[i].ShowDownwardLine)
                        {
                            p1 = new PointF(m_SelectedRectangles[i].Left, m_SelectedRectangles[i].Top);
                            p2 = new PointF(m_SelectedRectangles[i].Right, m_SelectedRectangles[i].Bottom);
                            g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));
                        }
                        else if (m_SelectedRectangles[i].ShowTestudinal)
                        {
                            // For a landscape rectangle, two points on the horizontal centre line
                            // are placed inward from the left and right edges by half of each
                            // side's length. Each pair of corners joins its point, and the two
                            // points are joined. For example, a left side of length 40 puts `cp1`
                            // 20 units in from `Left`.
                            if (m_SelectedRectangles[i].IsLandscape)
                            {
                                PointF cp1 = new PointF(m_SelectedRectangles[i].Left + m_SelectedRectangles[i].LeftSide.GetLength() / 2, m_SelectedRectangles[i].Cy);
                                PointF cp2 = new PointF(m_SelectedRectangles[i].Right - m_SelectedRectangles[i].RightSide.GetLength() / 2, m_SelectedRectangles[i].Cy);
                                p1 = m_SelectedRectangles[i].LeftTop;
                                p2 = cp1;
                                g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));
                                p1 = m_SelectedRectangles[i].LeftBottom;
                                p2 = cp1;
                                g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));

                                p1 = m_SelectedRectangles[i].RightTop;
                                p2 = cp2;
                                g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));
                                p1 = m_SelectedRectangles[i].RightBottom;
                                p2 = cp2;
                                g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));

                                p1 = cp1;
                                p2 = cp2;
                                g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));
                            }
                            else
                            {
                                // The portrait case uses the same construction on the vertical
                                // centre line. It moves up from `Bottom` and down from `Top` by
                                // half the bottom and top side lengths, which is inward when `Top`
                                // is greater than `Bottom`.
                                PointF cp1 = new PointF(m_SelectedRectangles[i].Cx, m_SelectedRectangles[i].Bottom + m_SelectedRectangles[i].BottomSide.GetLength() / 2);
                                PointF cp2 = new PointF(m_SelectedRectangles[i].Cx, m_SelectedRectangles[i].Top - m_SelectedRectangles[i].TopSide.GetLength() / 2);

                                p1 = m_SelectedRectangles[i].LeftBottom;
                                p2 = cp1;
                                g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));
                                p1 = m_SelectedRectangles[i].RightBottom;
                                p2 = cp1;
                                g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));

                                p1 = m_SelectedRectangles[i].LeftTop;
                                p2 = cp2;
                                g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));
                                p1 = m_SelectedRectangles[i].RightTop;
                                p2 = cp2;
                                g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));

                                p1 = cp1;
                                p2 = cp2;
                                g.DrawLine(pen, ConvertToUcs(p1), ConvertToUcs(p2));
                            }
                        }
                    }

                    // The border is stroked last, at the rectangle's `Width` plus 1, so it sits on
                    // top of fill and decorations.
                    pen.Width = m_SelectedRectangles[i].Width + 1;
                    rect = ConvertToUcs(m_SelectedRectangles[i].Rectangle);
                    g.DrawRectangle(pen, rect);
                }
            }
            pen.Dispose();
        }
        /// <summary>
        /// 선택된 폴리곤을 그린다.
        /// </summary>
        /// <param name="g">윈도 그래픽스</param>
        private void DrawSelectedPolygons(Graphics g)
        {
            if (m_SelectedPolygons.Count == 0) { return; }

            Pen pen = new Pen(m_SelectedColor);
            pen.DashStyle = m_PolygonStyle;
            SolidBrush br = new SolidBrush(m_SelectedColor);
            for (int i = 0; i < m_SelectedPolygons.Count; i++)
            {
                if (m_SelectedPolygons[i].Visible)
                {
                    // The points are converted once and reused for fill, hatching and the border.
                    Point[] pts = ConvertToUcs(m_SelectedPolygons[i].Points);
                    if (m_SelectedPolygons[i].IsFill)
                    {
                        g.FillPolygon(br, pts);
                    }
                    else if (m_SelectedPolygons[i].IsHatching)
                    {
                        HatchBrush hs = new HatchBrush(m_SelectedPolygons[i].HatchingStyle, m_SelectedColor, m_SelectedPolygons[i].HatchingBackColor);
                        g.FillPolygon(hs, pts);
                    }

                    if (m_SelectedPolygons[i].ShowCrossLine)
                    {
                        // The first diagonal uses `LeftBottom` and `RightTop` only when they
                        // differ in both X and Y. Otherwise it falls back to `BottomLeft` and
                        // `TopRight`. The second diagonal applies the same test to `LeftTop` and
                        // `RightBottom`.
                        if (m_SelectedPolygons[i].LeftBottom.X != m_SelectedPolygons[i].RightTop.X && m_SelectedPolygons[i].LeftBottom.Y != m_SelectedPolygons[i].RightTop.Y)

                            g.DrawLine(pen, ConvertToUcs(m_SelectedPolygons[i].LeftBottom), ConvertToUcs(m_SelectedPolygons[i].RightTop));
                        else
                            g.DrawLine(pen, ConvertToUcs(m_SelectedPolygons[i].BottomLeft), ConvertToUcs(m_SelectedPolygons[i].TopRight));

                        if (m_SelectedPolygons[i].LeftTop.X != m_SelectedPolygons[i].RightBottom.X && m_SelectedPolygons[i].LeftTop.Y != m_SelectedPolygons[i].RightBottom.Y)
                            g.DrawLine(pen, ConvertToUcs(m_SelectedPolygons[i].LeftTop), ConvertToUcs(m_SelectedPolygons[i].RightBottom));
                        else
                            g.DrawLine(pen, ConvertToUcs(m_SelectedPolygons[i].TopLeft), ConvertToUcs(m_SelectedPolygons[i].BottomRight));
                    }
                    // As with rectangles, the outline is drawn last at `Width` plus 1.
                    pen.Width = m_SelectedPolygons[i].Width + 1;
                    g.DrawPolygon(pen, pts);
                }
            }
            pen.Dispose();
        }
        /// <summary>
        /// 선택된 문자열을 그린다.
        /// </summary>
        /// <param name="g">윈도 그래픽스</param>
        private void DrawSelectedStrings(Graphics g)
        {
            if (m_SelectedStrings.Count == 0) { return; }

            SolidBrush br = new SolidBrush(m_SelectedColor);
            for (int i = 0; i < m_SelectedStrings.Count; i++)
            {
                if (m_SelectedStrings[i].Visible)
                {
                    string s = m_SelectedStrings[i].Text;
                    Font f = m_SelectedStrings[i].Font;
                    // Fonts whose unit is not `World` are rebuilt at the zoomed size only when the
                    // zoom ratio is neither 0 nor 1, so a 10-unit font at zoom 2 becomes 20.
                    // `World`-unit fonts are always rebuilt, scaled by both `m_TextRatio` and the
                    // zoom ratio, and keep their unit.
                    if (f.Unit != GraphicsUnit.World)
                    {
                        if (m_ZoomingRatio != 0 && m_ZoomingRatio != 1) f = new Font(f.Name, m_ZoomingRatio * f.Size);
                    }
                    else f = new Font(f.Name, m_TextRatio * m_ZoomingRatio * f.Size, f.Unit);
                    // The text's top-left corner is found in device space before the transform
                    // changes.
                    Point p = ConvertToUcs(m_SelectedStrings[i].LeftTop);
                    // Resetting first makes each string's translate and rotation absolute rather
                    // than stacked on the previous string's. `g` is left rotated for the last
                    // string when the method returns.
                    g.ResetTransform();
                    g.TranslateTransform(p.X, p.Y);
                    g.RotateTransform(m_SelectedStrings[i].Angle);

                    // Drawing at (0,0) places the text at the translated top-left corner, turned
                    // by the string's `Angle`.
                    g.DrawString(s, f, br, 0, 0);
                }
            }
            br.Dispose();
        }

        private void DrawSelectedDimensions(Graphics g)
        {
            // Draws each selected dimension in a frame aligned with its measured segment: two
            // extension lines, a dimension line, centred text and optional end marks.
            if (m_SelectedDimensions.Count == 0) { return; }

            Pen pen = new Pen(m_SelectedColor);
            SolidBrush br = new SolidBrush(m_SelectedColor);
            for (int i = 0; i < m_SelectedDimensions.Count; i++)
            {
                if (m_SelectedDimensions[i].Visible)
                {
                    var start = m_SelectedDimensions[i].Start;
                    var end = m_SelectedDimensions[i].End;
                    string text = m_SelectedDimensions[i].Text;
                    var layout = m_SelectedDimensions[i].Layout;
                    var textlocation = m_SelectedDimensions[i].TextLocation;
                    var offset = m_SelectedDimensions[i].Offset;
                    var extLength = m_SelectedDimensions[i].ExtLength;
                    var startSize = ConvertToUcs(m_SelectedDimensions[i].StartSize);
                    var endSize = ConvertToUcs(m_SelectedDimensions[i].EndSize);
                    var fnt = m_SelectedDimensions[i].Font;
                    // The font is scaled by the zoom ratio whenever that ratio is not 1, and the
                    // scaled font is then measured so the text can be centred on the dimension
                    // line.
                    if (m_ZoomingRatio != 1) fnt = new Font(fnt.Name, m_ZoomingRatio * fnt.Size);
                    var sizef = g.MeasureString(text, fnt);
                    var textsize = new Size((int)sizef.Width, (int)sizef.Height);
                    LineObject dt = new LineObject(start, end);
                    float length = dt.GetLength();
                    // As with thick lines, `g` is moved to the dimension start and rotated by the
                    // negated angle, so the measured segment lies along local x from 0 to
                    // `length`.
                    var npos = ConvertToUcs(start);
                    g.TranslateTransform(npos.X, npos.Y);
                    float angle = dt.GetAngle();
                    if (angle != 0) g.RotateTransform(-angle);
                    // `p1`–`p2` is the dimension line at `offset` plus `extLength` from the
                    // measured segment. `p3`/`p4` sit at `offset`, and `p1`–`p3` and `p2`–`p4`
                    // form the extension lines.
                    Point p1 = new Point(0, ConvertToUcs(offset + extLength));
                    Point p2 = new Point(ConvertToUcs(length), ConvertToUcs(offset + extLength));
                    Point p3 = new Point(0, ConvertToUcs(offset));
                    Point p4 = new Point(ConvertToUcs(length), ConvertToUcs(offset));

                    // For the `None` and `Left` layouts the y values are negated, putting the
                    // dimension on the opposite side of the measured segment in the local frame.
                    if (layout == DimLayoutEnum.None || layout == DimLayoutEnum.Left)
                    {
                        p1 = new Point(0, -ConvertToUcs(offset + extLength));
                        p2 = new Point(ConvertToUcs(length), -ConvertToUcs(offset + extLength));
                        p3 = new Point(0, -ConvertToUcs(offset));
                        p4 = new Point(ConvertToUcs(length), -ConvertToUcs(offset));
                    }
                    // `m` is the midpoint of the dimension line. By default the text's top-left is
                    // placed so the text sits centred directly above it, ending at the line.
                    Point m = new Point(p2.X / 2, p1.Y);
                    Point t = new Point(m.X - textsize.Width / 2, m.Y - textsize.Height);
                    // `Below` moves the text's top-left one full text height below the line,
                    // rather than touching it.
                    if (textlocation == DimTextLocationEnum.Below) t = new Point(m.X - textsize.Width / 2, m.Y + textsize.Height);

                    g.DrawLine(pen, p1, p2); //수평치수선
                    g.DrawLine(pen, p1, p3);//좌측 치수보조선
                    g.DrawLine(pen, p2, p4);//우측 치수보조선
                    g.DrawString(text, fnt, br, t);

                    //시작화살표 그리기
                    if (m_SelectedDimensions[i].StartShape == LineEndShapeEnum.Circle)
                    {
                        Rectangle rt = new Rectangle(p1.X - startSize.Width / 2, p1.Y - startSize.Height / 2, startSize.Width, startSize.Height);
                        g.DrawEllipse(pen, rt);
                    }
                    else if (m_SelectedDimensions[i].StartShape == LineEndShapeEnum.Arrow)
                    {
                        // The open arrow at the start is two strokes of length `StartSize.Width`,
                        // at -18 and +18 degrees from the local x axis, pointing along the
                        // dimension line. For example, `R` 10 gives endpoints about (+9.51, ∓3.09)
                        // from `p1`.
                        double angled = 18;
                        double rad = (-Math.PI * angled) / (double)180.0;
                        double R = startSize.Width;
                        PointF lp = new PointF(p1.X + (float)(R * Math.Cos(rad)), p1.Y + (float)(R * Math.Sin(rad)));
                        g.DrawLine(pen, p1, lp);
                        rad = (Math.PI * angled) / (double)180.0;
                        lp = new PointF(p1.X + (float)(R * Math.Cos(rad)), p1.Y + (float)(R * Math.Sin(rad)));
                        g.DrawLine(pen, p1, lp);
                    }
                    //끝화살표 그리기
                    if (m_SelectedDimensions[i].EndShape == LineEndShapeEnum.Circle)
                    {
                        // A circle end mark is centred on `p2` and sized by the converted
                        // `EndSize`.
                        Rectangle rt = new Rectangle(p2.X - endSize.Width / 2, p2.Y - endSize.Height / 2, endSize.Width, endSize.Height);
                        g.DrawEllipse(pen, rt);
                    }
                    else if (m_SelectedDimensions[i].EndShape == LineEndShapeEnum.Arrow)
                    {
                        double angled = 18;
                        double rad = (-Math.PI * angled) / (double)180.0;
                        double R = endSize.Width;
                        // At the end point the offsets are subtracted, so the two 18-degree
                        // strokes point back toward the start, mirroring the start arrow.
                        PointF lp = new PointF(p2.X - (float)(R * Math.Cos(rad)), p2.Y - (float)(R * Math.Sin(rad)));
                        g.DrawLine(pen, p2, lp);
                        rad = (Math.PI * angled) / (double)180.0;
                        lp = new PointF(p2.X - (float)(R * Math.Cos(rad)), p2.Y - (float)(R * Math.Sin(rad)));
                        g.DrawLine(pen, p2, lp);
                    }

                    // Clears this dimension's translate and rotate before the next item is laid
                    // out in its own frame.
                    g.ResetTransform();
                }
            }
            pen.Dispose();
            br.Dispose();
        }

        #endregion
    }
}
