/*
 * Renders the panel's shape collections onto a GDI+ Graphics: deformable guide lines, polylines
 * and the in-progress point buffer, circles, arcs, filled or hatched rectangles, and guide
 * rectangles. Every routine follows the same pattern: return early when its collection is empty or
 * hidden, build one pen (and a brush where needed), restyle it for each visible item, map model
 * coordinates to panel pixels through ConvertToUcs, draw, then dispose. The four layer-aware
 * routines draw every layer when the layer array is null, otherwise only items whose Layer is in
 * it. All routines share the optional dot and dash patterns, the m_Ratio width scale and the
 * ConvertToUcs mapping.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SYRALIO
{
    public partial class DrawingPanel : PictureBox
    {
        #region 2. 自行運作
        /// <summary>
        /// Draws each visible guide line either as a thick band drawn in its own rotated frame
        /// (Thickness &gt; 0) or as a plain segment between its extended end points. One pen and
        /// one brush are reused for every line; their width, colour and dash style are reassigned
        /// at the top of each iteration.
        /// </summary>
        private void DrawDeformedGuideLines(Graphics g)
        {
            // Returns before any pen is created when the collection is empty or hidden, so a
            // hidden collection hides every line whatever each line's own Visible flag says.
            if (this.m_GuideLines.Count == 0 || !this.m_GuideLines.Visible) return;

            PointF startPT, endPT;
            LineObject line;
            Pen pen = new Pen(this.m_GuideLines.Color, this.m_GuideLines.Width); //宣告筆刷，並指定顏色及粗細
            SolidBrush sbrush = new SolidBrush(this.m_GuideLines.Color);

            for (int j = 0; j < this.m_GuideLines.Count; j++)
            {
                if (this.m_GuideLines[j].Visible)
                {
                    // A factor of 1 leaves a line's thickness and extensions unchanged; only lines
                    // on one of the deform layers take m_DeformLine instead.
                    float deformLine = 1f;
                    pen.Width = this.m_GuideLines[j].Width;
                    pen.Color = this.m_GuideLines[j].Color;
                    pen.DashStyle = this.m_GuideLines[j].Style;

                    if (this.m_GuideLines[j].Thickness > 0f) //畫多邊形
                    {
                        // A null m_DeformLineLayers means no line is deformed.
                        if (m_DeformLineLayers != null && m_DeformLineLayers.Contains(this.m_GuideLines[j].Layer))
                            deformLine = m_DeformLine;

                        float lenX = this.m_GuideLines[j].GetLength();
                        startPT = this.m_GuideLines[j].Start;
                        endPT = new PointF(startPT.X + lenX, startPT.Y);
                        line = new LineObject(startPT, endPT);

                        #region 延伸線

                        // When either extension is non-zero the local frame is anchored at the
                        // line's Left point and the scaled extensions are kept on the rebuilt
                        // line, so the band reaches past both ends; otherwise both extension
                        // lengths on the local line stay at their default.
                        if (this.m_GuideLines[j].ExtLeftLength != 0f || this.m_GuideLines[j].ExtRightLength != 0f)
                        {
                            startPT = this.m_GuideLines[j].Left;
                            endPT = new PointF(startPT.X + lenX, startPT.Y);
                            line = new LineObject(startPT, endPT);
                            line.ExtStartLength = deformLine * this.m_GuideLines[j].ExtLeftLength;
                            line.ExtEndLength = deformLine * this.m_GuideLines[j].ExtRightLength;

                        }

                        #endregion

                        #region 設定繪圖參數

                        Point beginUpper1, beginLower1, endUpper1, endLower1;
                        Point linePoint = ConvertToUcs(startPT);
                        // Moving the origin to the anchor point lets every corner below be written
                        // as an offset along and across the line.
                        g.TranslateTransform(linePoint.X, linePoint.Y); //移動原點
                        float angle = this.m_GuideLines[j].GetAngle();

                        // With extensions the angle is measured from Left, matching the origin
                        // chosen above.
                        if (this.m_GuideLines[j].ExtLeftLength != 0f || this.m_GuideLines[j].ExtRightLength != 0f)
                            angle = this.m_GuideLines[j].GetAngle(this.m_GuideLines[j].Left);

                        // GDI+ rotates clockwise for positive angles, so the angle is negated; a
                        // zero angle skips the call.
                        if (angle != 0f)   g.RotateTransform(-angle); //坐標軸反時針旋轉

                        // d is the deformed thickness; the band spans d/2 on each side of the
                        // axis. Thickness 4 with factor 1.5 gives d = 6, so corners sit at −3 and
                        // +3.
                        float d = deformLine * this.m_GuideLines[j].Thickness;
                        // The four corners are listed so that they walk around the band without
                        // crossing: (−extStart, −d/2), (−extStart, +d/2), (length+extEnd, +d/2),
                        // (length+extEnd, −d/2).
                        beginUpper1 = new Point(ConvertToUcs(-line.ExtStartLength), -ConvertToUcs(d / 2f));
                        beginLower1 = new Point(ConvertToUcs(-line.ExtStartLength), ConvertToUcs(d / 2f));
                        endUpper1 = new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtEndLength), ConvertToUcs(d / 2f));
                        endLower1 = new Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtEndLength), -ConvertToUcs(d / 2f));

                        // An acute start moves one start corner inward along the axis by the
                        // line's Thickness, slanting that end; UpperAcute moves the +d/2 corner
                        // and LowerAcute the −d/2 corner.
                        if (this.m_GuideLines[j].StartShape == LineEndShapeEnum.UpperAcute)
                            beginLower1 = new Point(ConvertToUcs(this.m_GuideLines[j].Thickness - line.ExtStartLength), ConvertToUcs(d / 2f));

                        else if (this.m_GuideLines[j].StartShape == LineEndShapeEnum.LowerAcute)
                            beginUpper1 = new Point(ConvertToUcs(this.m_GuideLines[j].Thickness - line.ExtStartLength), -ConvertToUcs(d / 2f));

                        // The same slant at the far end pulls one end corner back by Thickness;
                        // UpperAcute moves the +d/2 corner and LowerAcute the −d/2 corner.
                        if (this.m_GuideLines[j].EndShape == LineEndShapeEnum.UpperAcute)
                            endUpper1 = new Point(ConvertToUcs(line.End.X - line.Start.X - this.m_GuideLines[j].Thickness + line.ExtEndLength), ConvertToUcs(d / 2f));

                        else if (this.m_GuideLines[j].EndShape == LineEndShapeEnum.LowerAcute)
                            endLower1 = new Point(ConvertToUcs(line.End.X - line.Start.X - this.m_GuideLines[j].Thickness + line.ExtEndLength), -ConvertToUcs(d / 2f));

                        Point[] pts1 = { beginUpper1, beginLower1, endUpper1, endLower1 };
                        sbrush.Color = this.m_GuideLines[j].FillColor; //設定填充顏色

                        #endregion
                        // The band is only outlined here; the fill colour assigned just above is
                        // not used by this call.
                        g.DrawPolygon(pen, pts1);

                        #region 繪出開口

                        // Each opening is a sub-rectangle of the band from open.Start to
                        // open.Start + open.Length, measured along the axis from the same
                        // translated origin, so the origin shifts with Left when extensions are
                        // present. Opening Start 1, Length 2 spans x = 1 to 3 in the local frame.
                        for (int k = 0; k < this.m_GuideLines[j].Opens.Count; k++)
                        {
                            OpenObject open = this.m_GuideLines[j].Opens[k];
                            beginUpper1 = new Point(ConvertToUcs(open.Start), -ConvertToUcs(d / 2f));
                            beginLower1 = new Point(ConvertToUcs(open.Start), ConvertToUcs(d / 2f));
                            endUpper1 = new Point(ConvertToUcs(open.Start + open.Length), ConvertToUcs(d / 2f));
                            endLower1 = new Point(ConvertToUcs(open.Start + open.Length), -ConvertToUcs(d / 2f));
                            pts1 = new Point[] { beginUpper1, beginLower1, endUpper1, endLower1 };

                            // Filled openings use only the brush; outlined openings take their own
                            // colour but the parent line's width.
                            if (open.IsFill)
                            {
                                sbrush.Color = open.FillColor;
                                g.FillPolygon(sbrush, pts1);
                            }
                            else
                            {
                                pen.Color = open.Color;
                                pen.Width = this.m_GuideLines[j].Width; //方法2寫法
                                g.DrawPolygon(pen, pts1);

                                // The two extra lines run corner to corner, (Start, −d/2) to
                                // (Start+Length, +d/2) and (Start, +d/2) to (Start+Length, −d/2),
                                // drawing an X across the opening.
                                if (open.ShowCrossLine)
                                {
                                    g.DrawLine(pen, beginUpper1, endUpper1);
                                    g.DrawLine(pen, beginLower1, endLower1);
                                }
                            }
                        }
                        #endregion
                        // The transform must be cleared before the next line, or the next
                        // translation and rotation would stack on this one; ResetTransform returns
                        // to identity, so any transform g carried on entry is gone after the first
                        // thick line.
                        g.ResetTransform(); //回復原點

                    }
                    else //畫多邊線
                    {
                        // Thin lines are drawn straight in panel coordinates with no transform and
                        // no deform factor; GetExtendedPoint supplies the end points.
                        startPT = this.m_GuideLines[j].GetExtendedPoint(this.m_GuideLines[j].Start);
                        endPT = this.m_GuideLines[j].GetExtendedPoint(this.m_GuideLines[j].End);
                        g.DrawLine(pen, ConvertToUcs(startPT), ConvertToUcs(endPT));
                    }
                }
            }

            #region 刪除暫存及快取
            // Pen and brush are created per call, so they are released here on every normal exit
            // after the early return.
            pen.Dispose();
            sbrush.Dispose();
            #endregion
        }

        /// <summary>
        /// Draws visible polylines as either a joined band of constant thickness or a plain
        /// connected line, then draws the rubber-band segments between buffered points. Pen width
        /// comes from the item's Width, or from RealWidth scaled by m_Ratio when RealWidth is
        /// non-zero.
        /// </summary>
        private void DrawPolylines(Graphics g, string[] layer = null)
        {
            // The call proceeds if there is at least one polyline or at least two buffered points;
            // a single buffered point has no segment to draw.
            if (this.m_Polylines.Count == 0 && this.m_PointBuffer.Count < 2) return;
            // A hidden collection also suppresses the point-buffer segments, since they are drawn
            // later in the same call.
            if (!this.m_Polylines.Visible) return; //若不顯示則離開

            Pen pen = new Pen(this.m_Polylines.Color, this.m_Polylines.Width); //宣告筆刷
            SolidBrush sbrush = new SolidBrush(this.m_Polylines.Color); //宣告筆刷
            //檢視是否為虛線或實線
            bool refresh = (m_DotPattern == null && m_DashPattern == null);

            //依序訂定折線參數及折線座標並繪出
            for (int j = 0; j < this.m_Polylines.Count; j++)
            {
                if (this.m_Polylines[j].Visible)
                {
                    // With a null layer array every visible polyline is drawn; otherwise Layer
                    // must match one of the entries.
                    if (layer == null || layer.Contains(this.m_Polylines[j].Layer))
                    {
                        pen.Color = this.m_Polylines[j].Color;
                        pen.DashStyle = this.m_Polylines[j].Style;

                        //如果為虛線檢查筆刷是否有變化，且為虛線或實線
                        if (!refresh)
                        {
                            // Custom patterns are applied only when at least one of them is set,
                            // and only to Dot or Dash styles whose matching pattern exists; other
                            // styles keep their built-in dashes.
                            if (pen.DashStyle == DashStyle.Dot && m_DotPattern != null) //點線
                                pen.DashPattern = m_DotPattern;

                            else if (pen.DashStyle == DashStyle.Dash && m_DashPattern != null) //虛線
                                pen.DashPattern = m_DashPattern;
                        }

                        // A zero RealWidth means the width is already in pixels.
                        if (this.m_Polylines[j].RealWidth == 0) //【實現參數】
                        {
                            pen.Width = this.m_Polylines[j].Width;
                        }
                        else
                        {
                            // RealWidth is scaled to pixels; m_Ratio 0.5 and RealWidth 4 give a
                            // 2-pixel pen. A product of exactly zero falls back to 1 pixel.
                            float width = m_Ratio * this.m_Polylines[j].RealWidth;
                            if (width == 0) width = 1;
                            pen.Width = width;

                        }

                        // The band outline is built from two point lists, one per side of the
                        // path, each holding a start corner, one mitred point per joint and an end
                        // corner.
                        if (this.m_Polylines[j].Thickness > 0) //畫多邊形
                        {
                            LineObject[] lines = this.m_Polylines[j].Lines;
                            // For n segments each side needs n + 1 points, so the outline has 2 +
                            // 2n. Three segments give count 8 with four points per side.
                            int count = 2 + (2 * lines.Length);
                            PointF[] ptsR = new PointF[count / 2];
                            PointF[] ptsL = new PointF[count / 2];
                            int rIndex = 0;
                            int lIndex = 0;

                            // A single segment has no joint, so its band is just the four offset corners.
                            if (lines.Length == 1)
                            {
                                // Corners are placed on a horizontal copy of the segment and
                                // rotated about its start by the segment's angle, which keeps the
                                // band perpendicular to the segment.
                                LineObject only = lines[0];
                                float half = this.m_Polylines[j].Thickness / 2f;
                                float onlyAngle = only.GetAngle(only.Start);
                                float onlyLength = only.GetLength();
                                ptsR[0] = GetRotatedPoint(new PointF(only.Sx, only.Sy + half), only.Start, onlyAngle);
                                ptsR[1] = GetRotatedPoint(new PointF(only.Sx + onlyLength, only.Sy + half), only.Start, onlyAngle);
                                ptsL[0] = GetRotatedPoint(new PointF(only.Sx, only.Sy - half), only.Start, onlyAngle);
                                ptsL[1] = GetRotatedPoint(new PointF(only.Sx + onlyLength, only.Sy - half), only.Start, onlyAngle);
                            }

                            // One pass per joint between consecutive segments; a single segment
                            // has no joint, so this loop does not run for it.
                            for (int a = 0; a < lines.Length - 1; a++)
                            {
                                // Unlike guide lines, the polyline band uses Thickness directly in
                                // model units with no deform factor.
                                float d = this.m_Polylines[j].Thickness;
                                LineObject line1 = lines[a];
                                LineObject line2 = lines[a + 1];
                                float angle1 = line1.GetAngle(line1.Start);
                                float angle2 = line2.GetAngle(line2.Start);
                                float lineLength1 = line1.GetLength();
                                float lineLength2 = line2.GetLength();
                                // This is the sign of a 2D cross product: it tells which way the
                                // path turns at its first joint. The result decides which offset
                                // side counts as "right", so that the join points land on matching
                                // sides of every segment.
                                bool rs = (lines[0].Ex - lines[0].Sx) * (lines[1].Ey - lines[0].Sy) < (lines[1].Ex - lines[0].Sx) * (lines[0].Ey - lines[0].Sy);
                                // Both segments are laid flat along +X from their own start so
                                // offsets can be written as ±d/2 in Y before rotation; r1–r4 are
                                // the first segment's edges, r5–r8 the second segment's edges
                                // listed end first.
                                LineObject l1 = new LineObject(line1.Start, new PointF(line1.Sx + lineLength1, line1.Sy));
                                LineObject l2 = new LineObject(line2.Start, new PointF(line2.Sx + lineLength2, line2.Sy));
                                PointF r1 = new PointF(l1.Sx, l1.Sy + d / 2f);
                                PointF r2 = new PointF(l1.Ex, l1.Sy + d / 2f);
                                PointF r3 = new PointF(l1.Sx, l1.Sy - d / 2f);
                                PointF r4 = new PointF(l1.Ex, l1.Sy - d / 2f);
                                PointF r5 = new PointF(l2.Ex, l2.Sy + d / 2f);
                                PointF r6 = new PointF(l2.Sx, l2.Sy + d / 2f);
                                PointF r7 = new PointF(l2.Ex, l2.Sy - d / 2f);
                                PointF r8 = new PointF(l2.Sx, l2.Sy - d / 2f);

                                // When rs is false the two sides swap, so the r side is taken from
                                // the opposite offset in both segments and the join points stay on
                                // matching sides.
                                if (rs == false)
                                {
                                    r1 = new PointF(l1.Sx, l1.Sy - d / 2f);
                                    r2 = new PointF(l1.Ex, l1.Sy - d / 2f);
                                    r3 = new PointF(l1.Sx, l1.Sy + d / 2f);
                                    r4 = new PointF(l1.Ex, l1.Sy + d / 2f);
                                    r5 = new PointF(l2.Ex, l2.Sy - d / 2f);
                                    r6 = new PointF(l2.Sx, l2.Sy - d / 2f);
                                    r7 = new PointF(l2.Ex, l2.Sy + d / 2f);
                                    r8 = new PointF(l2.Sx, l2.Sy + d / 2f);
                                }

                                // Each segment's offsets are rotated about its own start; a zero
                                // angle leaves them in place.
                                if (angle1 != 0f)
                                {
                                    r1 = GetRotatedPoint(r1, line1.Start, angle1);
                                    r2 = GetRotatedPoint(r2, line1.Start, angle1);
                                    r3 = GetRotatedPoint(r3, line1.Start, angle1);
                                    r4 = GetRotatedPoint(r4, line1.Start, angle1);
                                }

                                if (angle2 != 0f)
                                {
                                    r5 = GetRotatedPoint(r5, line2.Start, angle2);
                                    r6 = GetRotatedPoint(r6, line2.Start, angle2);
                                    r7 = GetRotatedPoint(r7, line2.Start, angle2);
                                    r8 = GetRotatedPoint(r8, line2.Start, angle2);
                                }

                                // l3 and l5 are the r-side edges of the two segments and l4 and l6
                                // the other side; their crossings give the mitred joint on each
                                // side.
                                LineObject l3 = new LineObject(r1, r2);
                                LineObject l4 = new LineObject(r3, r4);
                                LineObject l5 = new LineObject(r5, r6);
                                LineObject l6 = new LineObject(r7, r8);
                                PointF crossPt1 = l3.GetCrossPoint(l5, true);
                                PointF crossPt2 = l4.GetCrossPoint(l6, true);

                                // Only the first joint contributes the start corners of the path.
                                if (a == 0)
                                {
                                    ptsR[rIndex] = r1;
                                    ptsL[lIndex] = r3;
                                    rIndex++;
                                    lIndex++;
                                }

                                ptsR[rIndex] = crossPt1;
                                ptsL[lIndex] = crossPt2;
                                rIndex++;
                                lIndex++;

                                // Only the last joint contributes the end corners, taken from the
                                // second segment's far end (r5 and r7).
                                if (a == (lines.Length - 2))
                                {
                                    ptsR[rIndex] = r5;
                                    ptsL[lIndex] = r7;
                                    rIndex++;
                                    lIndex++;
                                }
                            }

                            // The outline is the r side in path order followed by the other side
                            // reversed, so the points walk out along one edge and back along the
                            // other without crossing.
                            List<PointF> list = new List<PointF>();

                            for (int a = 0; a < ptsR.Length; a++)
                            {
                                list.Add(ptsR[a]);
                            }

                            for (int a = ptsL.Length - 1; a >= 0; a--)
                            {
                                list.Add(ptsL[a]);
                            }

                            // pts2 is sized count, which equals both side arrays combined, so
                            // every slot is filled from the list.
                            Point[] pts2 = new Point[count];

                            for (int a = 0; a < list.Count; a++)
                            {
                                pts2[a] = ConvertToUcs(list[a]);
                            }

                            #region 設定填充顏色

                            sbrush.Color = this.m_Polylines[j].FillColor;

                            #endregion

                            #region 繪出點線檔

                            // A polyline is either filled or outlined, never both.
                            if (this.m_Polylines[j].IsFill) //填充
                                g.FillPolygon(sbrush, pts2);

                            else //畫多邊線
                                g.DrawPolygon(pen, pts2);

                            #endregion
                        }
                        else //畫多邊線
                        {
                            // Without thickness the stored points are converted and joined
                            // directly.
                            Point[] pts2 = ConvertToUcs(this.m_Polylines[j].Points);
                            g.DrawLines(pen, pts2);
                        }
                    }
                }
            }

            //繪製暫存點連線
            for (int i = 0; i < m_PointBuffer.Count - 1; i++)
            {
                // Buffered points are joined in order with the pen as left by the last polyline
                // styled in the loop above, or the collection's pen if none was drawn.
                Point p1 = this.ConvertToUcs(m_PointBuffer[i].Point);
                Point p2 = this.ConvertToUcs(m_PointBuffer[i + 1].Point);
                g.DrawLine(pen, p1, p2);
            }

            #region 刪除暫存及快取

            // Only the pen is released at this point.
            pen.Dispose();

            #endregion
        }

        /// <summary>
        /// Draws each visible circle on a permitted layer as an ellipse in its bounding rectangle,
        /// using the same width and dash-pattern rules as polylines.
        /// </summary>
        private void DrawCircles(Graphics g, string[] layer = null)
        {
            if (this.m_Circles.Count == 0 || !this.m_Circles.Visible) return;

            Pen pen = new Pen(this.m_Circles.Color, this.m_Circles.Width); //宣告筆刷並指定顏色及粗細

            //檢視是否為虛線或實線
            bool refresh = (m_DotPattern == null && m_DashPattern == null);

            //依序訂定圓形參數及並繪出
            for (int j = 0; j < this.m_Circles.Count; j++)
            {
                // Circles with zero or negative radius are skipped before any styling.
                if (this.m_Circles[j].Visible && this.m_Circles[j].Radius > 0)
                {
                    if (layer == null || layer.Contains(this.m_Circles[j].Layer))
                    {
                        pen.Color = this.m_Circles[j].Color;
                        pen.DashStyle = this.m_Circles[j].Style;

                        //如果為虛線檢查筆刷是否有變化，且為虛線或實線
                        if (!refresh)
                        {
                            if (pen.DashStyle == DashStyle.Dot && m_DotPattern != null) //點線
                                pen.DashPattern = m_DotPattern;

                            else if (pen.DashStyle == DashStyle.Dash && m_DashPattern != null) //虛線
                                pen.DashPattern = m_DashPattern;
                        }

                        RectangleF rect;

                        if (this.m_Circles[j].RealWidth == 0) //【實現參數】
                        {
                            pen.Width = this.m_Circles[j].Width;
                        }
                        else
                        {
                            float width = m_Ratio * this.m_Circles[j].RealWidth;
                            if (width == 0) width = 1;
                            pen.Width = width;                            
                        }

                        // The model bounding rectangle is converted as a whole, so the drawn
                        // ellipse follows whatever mapping ConvertToUcs applies to rectangles.
                        rect = m_Circles[j].Rectangle;
                        g.DrawEllipse(pen, ConvertToUcs(rect));
                    }
                }
            }

            #region 刪除暫存及快取
            pen.Dispose();
            #endregion
        }

        /// <summary>
        /// Draws each visible arc on a permitted layer, converting its stored start and end angles
        /// into the start and sweep pair that GDI+ DrawArc takes.
        /// </summary>
        private void DrawArcs(Graphics g, string[] layer = null)
        {
            if (this.m_Arcs.Count == 0 || !this.m_Arcs.Visible) return;

            Pen pen = new Pen(this.m_Arcs.Color, this.m_Arcs.Width); //宣告筆刷並指定顏色及粗細

            //檢視是否為虛線或實線
            bool refresh = (m_DotPattern == null && m_DashPattern == null);

            //依序訂定圓弧參數及繪出
            for (int j = 0; j < this.m_Arcs.Count; j++)
            {
                if (this.m_Arcs[j].Visible && this.m_Arcs[j].Radius > 0)
                {
                    if (layer == null || layer.Contains(this.m_Arcs[j].Layer))
                    {
                        pen.Color = this.m_Arcs[j].Color;
                        pen.DashStyle = this.m_Arcs[j].Style;

                        //如果為虛線檢查筆刷是否有變化，且為虛線或實線
                        if (!refresh)
                        {
                            if (pen.DashStyle == DashStyle.Dot && m_DotPattern != null) //點線
                                pen.DashPattern = m_DotPattern;

                            else if (pen.DashStyle == DashStyle.Dash && m_DashPattern != null) //虛線
                                pen.DashPattern = m_DashPattern;
                        }

                        RectangleF rect;

                        if (this.m_Arcs[j].RealWidth == 0) //【實現參數】
                        {
                            pen.Width = this.m_Arcs[j].Width;
                        }
                        else
                        {
                            float width = m_Ratio * this.m_Arcs[j].RealWidth;
                            if (width == 0) width = 1;
                            pen.Width = width;
                        }

                        rect = m_Arcs[j].Rectangle;

                        #region 修正角度

                        // GDI+ measures angles clockwise; the arc begins at the mirrored end
                        // angle, 360 − EndAngle, with 360 folded back to 0. Start 30, End 120
                        // gives a GDI+ start of 240.
                        float startAngle = 360f - this.m_Arcs[j].EndAngle;
                        if (startAngle == 360f) startAngle = 0f;
                        // The sweep is the span from StartAngle to EndAngle, wrapped into 0–360
                        // when the arc crosses zero: Start 350, End 20 gives −330, then 30. Equal
                        // angles give a sweep of 0.
                        float sweepAngle = this.m_Arcs[j].EndAngle - this.m_Arcs[j].StartAngle;
                        if (sweepAngle < 0) sweepAngle += 360f;

                        #endregion

                        // Drawing from 360 − End forward by the sweep covers the mirrored image of
                        // the Start→End span: 240 plus 90 ends at 330, which is 360 − 30.
                        g.DrawArc(pen, ConvertToUcs(rect), startAngle, sweepAngle);
                    }
                }
            }

            #region 刪除暫存及快取布
            pen.Dispose();
            #endregion
        }

        /// <summary>
        /// Draws visible rectangles on permitted layers in three passes each: an optional solid or
        /// hatched fill, then at most one kind of inner marking (diagonals or a T-shaped figure),
        /// then the border last so it sits on top.
        /// </summary>
        private void DrawRectangles(Graphics g, string[] layer = null)
        {
            if (this.m_Rectangles.Count == 0 || !this.m_Rectangles.Visible) return;

            Pen pen = new Pen(this.m_Rectangles.Color, this.m_Rectangles.Width); //宣告筆刷，並指定顏色及粗細
            SolidBrush sbrush = new SolidBrush(this.m_Rectangles.FillColor); //宣告刷
            Rectangle rect = new Rectangle();
            PointF startPT = new PointF();
            PointF endPT = new PointF();
            // Separate pens for the diagonals and the T figure are created from the collection
            // defaults and restyled per rectangle.
            Pen penCross = new Pen(this.m_Rectangles.CrossColor, this.m_Rectangles.CrossWidth);
            penCross.DashStyle = this.m_Rectangles.CrossStyle;
            Pen penTestudinal = new Pen(this.m_Rectangles.TestudinalColor, this.m_Rectangles.TestudinalWidth);
            penTestudinal.DashStyle = this.m_Rectangles.TestudinalStyle;
            bool refresh = (m_DotPattern == null && m_DashPattern == null);

            //依序訂定矩形參數及繪出
            for (int j = 0; j < this.m_Rectangles.Count; j++)
            {
                // Rectangles whose size equals SizeF.Empty are skipped entirely, including the
                // border.
                if (this.m_Rectangles[j].Visible && this.m_Rectangles[j].Size != SizeF.Empty)
                {
                    if (layer == null || layer.Contains(this.m_Rectangles[j].Layer))
                    {
                        #region 繪出矩形

                        // Solid fill wins over hatching when both flags are set.
                        if (this.m_Rectangles[j].IsFill) //填充
                        {
                            sbrush.Color = this.m_Rectangles[j].FillColor;
                            rect = ConvertToUcs(this.m_Rectangles[j].Rectangle);
                            g.FillRectangle(sbrush, rect);
                        }
                        else if (this.m_Rectangles[j].IsHatching) //填陰影
                        {
                            HatchBrush hb = new HatchBrush(this.m_Rectangles[j].HatchingStyle, this.m_Rectangles[j].HatchingForeColor, this.m_Rectangles[j].HatchingBackColor);
                            rect = ConvertToUcs(this.m_Rectangles[j].Rectangle);
                            g.FillRectangle(hb, rect);
                        }

                        #endregion

                        #region 繪出十字線

                        // The diagonal pen is styled once when any of the three diagonal options
                        // is on, with the same dot and dash pattern rule as the border pen.
                        if (this.m_Rectangles[j].ShowCrossLine || this.m_Rectangles[j].ShowUpwardLine || this.m_Rectangles[j].ShowDownwardLine)
                        {
                            penCross.Color = this.m_Rectangles[j].CrossColor;
                            penCross.Width = this.m_Rectangles[j].CrossWidth;
                            penCross.DashStyle = this.m_Rectangles[j].CrossStyle;
                            //如果為虛線檢查筆刷是否有變化，且為虛線或實線
                            if (!refresh)
                            {
                                if (penCross.DashStyle == DashStyle.Dot && m_DotPattern != null) //點線
                                    penCross.DashPattern = m_DotPattern;
                                else if (penCross.DashStyle == DashStyle.Dash && m_DashPattern != null) //虛線
                                    penCross.DashPattern = m_DashPattern;
                            }
                        }

                        // The flags are checked in order cross, upward, downward, then T figure;
                        // the first one set is the only marking drawn.
                        if (this.m_Rectangles[j].ShowCrossLine)
                        {
                            startPT = new PointF(this.m_Rectangles[j].Left, this.m_Rectangles[j].Top);
                            endPT = new PointF(this.m_Rectangles[j].Right, this.m_Rectangles[j].Bottom);
                            g.DrawLine(penCross, ConvertToUcs(startPT), ConvertToUcs(endPT));

                            startPT = new PointF(this.m_Rectangles[j].Left, this.m_Rectangles[j].Bottom);
                            endPT = new PointF(this.m_Rectangles[j].Right, this.m_Rectangles[j].Top);
                            g.DrawLine(penCross, ConvertToUcs(startPT), ConvertToUcs(endPT));
                        }
                        else if (this.m_Rectangles[j].ShowUpwardLine)
                        {
                            // The upward line runs from the left-bottom corner to the right-top
                            // corner.
                            startPT = new PointF(this.m_Rectangles[j].Left, this.m_Rectangles[j].Bottom);
                            endPT = new PointF(this.m_Rectangles[j].Right, this.m_Rectangles[j].Top);
                            g.DrawLine(penCross, ConvertToUcs(startPT), ConvertToUcs(endPT));
                        }
                        else if (this.m_Rectangles[j].ShowDownwardLine)
                        {
                            // The downward line runs from the left-top corner to the right-bottom
                            // corner.
                            startPT = new PointF(this.m_Rectangles[j].Left, this.m_Rectangles[j].Top);
                            endPT = new PointF(this.m_Rectangles[j].Right, this.m_Rectangles[j].Bottom);
                            g.DrawLine(penCross, ConvertToUcs(startPT), ConvertToUcs(endPT));
                        }

                        #endregion

                        #region 繪出T字線

                        else if (this.m_Rectangles[j].ShowTestudinal)
                        {
                            // The T pen is restyled here only, so it is touched only for
                            // rectangles that reach this branch.
                            penTestudinal.Color = this.m_Rectangles[j].TestudinalColor;
                            penTestudinal.Width = this.m_Rectangles[j].TestudinalWidth;
                            penTestudinal.DashStyle = this.m_Rectangles[j].TestudinalStyle;

                            //如果為虛線檢查筆刷是否有變化，且為虛線或實線
                            if (!refresh)
                            {
                                if (penTestudinal.DashStyle == DashStyle.Dot && m_DotPattern != null) //點線
                                    penTestudinal.DashPattern = m_DotPattern;

                                else if (penTestudinal.DashStyle == DashStyle.Dash && m_DashPattern != null) //虛線
                                    penTestudinal.DashPattern = m_DashPattern;
                            }

                            if (this.m_Rectangles[j].IsLandscape)
                            {
                                // In landscape each end point sits on the centre line, inset from
                                // its short side by half that side's length. A 10 × 4 rectangle
                                // puts the points 2 in from each end, joined by a 6-long bar, with
                                // the corners drawn to them.
                                PointF centerLeft = new PointF(m_Rectangles[j].Left + m_Rectangles[j].LeftSide.GetLength() / 2, m_Rectangles[j].Cy);
                                PointF centerRight = new PointF(m_Rectangles[j].Right - m_Rectangles[j].RightSide.GetLength() / 2, m_Rectangles[j].Cy);

                                startPT = m_Rectangles[j].LeftTop;
                                endPT = centerLeft;
                                g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));

                                startPT = m_Rectangles[j].LeftBottom;
                                endPT = centerLeft;
                                g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));

                                startPT = m_Rectangles[j].RightTop;
                                endPT = centerRight;
                                g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));

                                startPT = m_Rectangles[j].RightBottom;
                                endPT = centerRight;
                                g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));

                                startPT = centerLeft;
                                endPT = centerRight;
                                g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));
                            }
                            else
                            {
                                // In portrait the two points sit on the vertical centre line,
                                // offset by half the bottom and top side lengths: Bottom 0, Top
                                // 10, width 4 give y = 2 and y = 8, with the corners on each end
                                // drawn to the nearer point.
                                PointF centerBottom = new PointF(m_Rectangles[j].Cx, m_Rectangles[j].Bottom + m_Rectangles[j].BottomSide.GetLength() / 2);
                                PointF centerTop = new PointF(m_Rectangles[j].Cx, m_Rectangles[j].Top - m_Rectangles[j].TopSide.GetLength() / 2);

                                startPT = m_Rectangles[j].LeftBottom;
                                endPT = centerBottom;
                                g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));

                                startPT = m_Rectangles[j].RightBottom;
                                endPT = centerBottom;
                                g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));

                                startPT = m_Rectangles[j].LeftTop;
                                endPT = centerTop;
                                g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));

                                startPT = m_Rectangles[j].RightTop;
                                endPT = centerTop;
                                g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));

                                startPT = centerBottom;
                                endPT = centerTop;
                                g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));
                            }
                        }

                        #endregion

                        // The border pen is restyled last for each rectangle so its dash pattern
                        // is applied after any fill or marking.
                        pen.Color = this.m_Rectangles[j].Color;
                        pen.Width = this.m_Rectangles[j].Width;
                        pen.DashStyle = this.m_Rectangles[j].Style;

                        //如果為虛線檢查筆刷是否有變化，且為虛線或實線
                        if (!refresh)
                        {
                            if (pen.DashStyle == DashStyle.Dot && m_DotPattern != null) //點線
                                pen.DashPattern = m_DotPattern;

                            else if (pen.DashStyle == DashStyle.Dash && m_DashPattern != null) //虛線
                                pen.DashPattern = m_DashPattern;
                        }

                        rect = ConvertToUcs(this.m_Rectangles[j].Rectangle);
                        g.DrawRectangle(pen, rect);
                    }
                }
            }

            #region 刪除暫存及快取 
            // Only the three pens are released; the brushes are not disposed here.
            pen.Dispose();
            penCross.Dispose();
            penTestudinal.Dispose();
            #endregion
        }

        /// <summary>
        /// Draws every visible guide rectangle as a border plus at most one marking, with no layer
        /// filter, no fill and no custom dash patterns.
        /// </summary>
        private void DrawGuideRectangles(Graphics g)
        {
            if (this.m_GuideRectangles.Count == 0 || !this.m_GuideRectangles.Visible) return;

            // The border pen keeps the collection colour set here; only its width and dash style
            // change per rectangle.
            Pen pen = new Pen(this.m_GuideRectangles.Color, this.m_GuideRectangles.Width); //宣告筆刷，並指定顏色及粗細
            Rectangle rect = new Rectangle();
            PointF startPT = new PointF();
            PointF endPT = new PointF();
            Pen penCross = new Pen(this.m_GuideRectangles.CrossColor, this.m_GuideRectangles.CrossWidth);
            penCross.DashStyle = this.m_GuideRectangles.CrossStyle;
            Pen penTestudinal = new Pen(this.m_GuideRectangles.TestudinalColor, this.m_GuideRectangles.TestudinalWidth);
            penTestudinal.DashStyle = this.m_GuideRectangles.TestudinalStyle;

            //依序訂定矩形參數及繪出
            for (int j = 0; j < this.m_GuideRectangles.Count; j++)
            {
                if (this.m_GuideRectangles[j].Visible && this.m_GuideRectangles[j].Size != SizeF.Empty)
                {
                    pen.Width = this.m_GuideRectangles[j].Width;
                    pen.DashStyle = this.m_GuideRectangles[j].Style;

                    #region 繪出矩形

                    // Unlike DrawRectangles, the border is drawn before the marking, so diagonals
                    // and T lines sit on top of it.
                    rect = ConvertToUcs(this.m_GuideRectangles[j].Rectangle);
                    g.DrawRectangle(pen, rect);
                    #endregion

                    #region 繪出十字線

                    // Diagonals and T lines take the collection's Color rather than each
                    // rectangle's own cross or T colour; width and dash style come from the
                    // rectangle.
                    if (this.m_GuideRectangles[j].ShowCrossLine)
                    {
                        penCross.Color = this.m_GuideRectangles.Color;
                        penCross.Width = this.m_GuideRectangles[j].CrossWidth;
                        penCross.DashStyle = this.m_GuideRectangles[j].CrossStyle;

                        startPT = new PointF(this.m_GuideRectangles[j].Left, this.m_GuideRectangles[j].Top);
                        endPT = new PointF(this.m_GuideRectangles[j].Right, this.m_GuideRectangles[j].Bottom);
                        g.DrawLine(penCross, ConvertToUcs(startPT), ConvertToUcs(endPT));

                        startPT = new PointF(this.m_GuideRectangles[j].Left, this.m_GuideRectangles[j].Bottom);
                        endPT = new PointF(this.m_GuideRectangles[j].Right, this.m_GuideRectangles[j].Top);
                        g.DrawLine(penCross, ConvertToUcs(startPT), ConvertToUcs(endPT));
                    }
                    else if (this.m_GuideRectangles[j].ShowUpwardLine)
                    {
                        penCross.Color = this.m_GuideRectangles.Color;
                        penCross.Width = this.m_GuideRectangles[j].CrossWidth;
                        penCross.DashStyle = this.m_GuideRectangles[j].CrossStyle;

                        startPT = new PointF(this.m_GuideRectangles[j].Left, this.m_GuideRectangles[j].Bottom);
                        endPT = new PointF(this.m_GuideRectangles[j].Right, this.m_GuideRectangles[j].Top);
                        g.DrawLine(penCross, ConvertToUcs(startPT), ConvertToUcs(endPT));
                    }
                    else if (this.m_GuideRectangles[j].ShowDownwardLine)
                    {
                        penCross.Color = this.m_GuideRectangles.Color;
                        penCross.Width = this.m_GuideRectangles[j].CrossWidth;
                        penCross.DashStyle = this.m_GuideRectangles[j].CrossStyle;

                        startPT = new PointF(this.m_GuideRectangles[j].Left, this.m_GuideRectangles[j].Top);
                        endPT = new PointF(this.m_GuideRectangles[j].Right, this.m_GuideRectangles[j].Bottom);
                        g.DrawLine(penCross, ConvertToUcs(startPT), ConvertToUcs(endPT));

                    }
                    #endregion

                    #region 繪出T字線

                    else if (this.m_GuideRectangles[j].ShowTestudinal)
                    {
                        penTestudinal.Color = this.m_GuideRectangles.Color;
                        penTestudinal.Width = this.m_GuideRectangles[j].TestudinalWidth;
                        penTestudinal.DashStyle = this.m_GuideRectangles[j].TestudinalStyle;

                        // The landscape and portrait T figures use the same end-point placement as
                        // in DrawRectangles.
                        if (this.m_GuideRectangles[j].IsLandscape)
                        {
                            PointF centerLeft = new PointF(m_GuideRectangles[j].Left + m_GuideRectangles[j].LeftSide.GetLength() / 2, m_GuideRectangles[j].Cy);
                            PointF centerRight = new PointF(m_GuideRectangles[j].Right - m_GuideRectangles[j].RightSide.GetLength() / 2, m_GuideRectangles[j].Cy);

                            startPT = m_GuideRectangles[j].LeftTop;
                            endPT = centerLeft;
                            g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));
                            startPT = m_GuideRectangles[j].LeftBottom;
                            endPT = centerLeft;
                            g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));
                            startPT = m_GuideRectangles[j].RightTop;
                            endPT = centerRight;
                            g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));
                            startPT = m_GuideRectangles[j].RightBottom;
                            endPT = centerRight;
                            g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));
                            startPT = centerLeft;
                            endPT = centerRight;
                            g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));
                        }
                        else
                        {
                            PointF centerBottom = new PointF(m_GuideRectangles[j].Cx, m_GuideRectangles[j].Bottom + m_GuideRectangles[j].BottomSide.GetLength() / 2);
                            PointF centerTop = new PointF(m_GuideRectangles[j].Cx, m_GuideRectangles[j].Top - m_GuideRectangles[j].TopSide.GetLength() / 2);

                            startPT = m_GuideRectangles[j].LeftBottom;
                            endPT = centerBottom;
                            g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));
                            startPT = m_GuideRectangles[j].RightBottom;
                            endPT = centerBottom;
                            g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));
                            startPT = m_GuideRectangles[j].LeftTop;
                            endPT = centerTop;
                            g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));
                            startPT = m_GuideRectangles[j].RightTop;
                            endPT = centerTop;
                            g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));
                            startPT = centerBottom;
                            endPT = centerTop;
                            g.DrawLine(penTestudinal, ConvertToUcs(startPT), ConvertToUcs(endPT));
                        }
                    }

                    #endregion
                }
            }

            #region 刪除暫存及快取

            // Only the pens are created in this method, so these three disposals release
            // everything it allocated.
            pen.Dispose();
            penCross.Dispose();
            penTestudinal.Dispose();

            #endregion
        }
        #endregion
    }
}
