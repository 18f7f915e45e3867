/*
 * Draws the selected tables and the background floor-plan image, converts between world
 * coordinates (WCS, Y up) and control pixels (UCS, Y down), and finds snap targets near the mouse.
 * Every conversion overload calls UpdateRatio first, so m_Ratio follows the current control size,
 * zoom and scale, and the draw routines and snap searches depend on these conversions.
 * GetSnapPoint turns a mouse pixel into a WCS point. It first tries the subdivision points of the
 * grid or base-line cell around the mouse, and otherwise takes the nearest cross point, point
 * object, end point or vertex. GetDimensionObject builds a dimension aligned to a nearby existing
 * one when possible, and GetSnapLine and the GetNearest methods pick objects from the same shared
 * layer collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace SYRALIO
{
    /// <summary>
    /// <para>Windows Form Control for browsing architechtual images</para>
    /// </summary>
    public partial class DrawingPanel : PictureBox
    {

        #region Draw Routines

        /// <summary>
        /// 선택된 테이블을 그린다.
        /// </summary>
        /// <param name="g"></param>
        private void DrawSelectedTables(Graphics g)
        {
            // Returns before any pen or brush is created when nothing is selected. Both are built
            // from m_SelectedColor, so every selected table is drawn entirely in that one
            // highlight color.
            if (m_SelectedTables.Count == 0) return;
            Pen pen = new Pen(m_SelectedColor);
            SolidBrush brush = new SolidBrush(m_SelectedColor);
            // 선택된 테이블이 복수 개일 경우
            for (int t = 0; t < m_SelectedTables.Count; t++)
            {
                // A hidden table stays in the selection but is skipped. Each visible table is
                // drawn in a fixed order: outer lines, inner lines, header texts, then body texts.
                // Every coordinate is mapped from WCS to pixels point by point.
                if (m_SelectedTables[t].Visible)
                {
                    Lines table = m_SelectedTables[t].OuterLines;
                    // draw table outer lines
                    for (int o = 0; o < table.Count; o++)
                    {
                        // ConvertToUcs returns an integer Point, so the positions are already
                        // truncated to whole pixels before the cast to PointF for DrawLine.
                        PointF start = (PointF)ConvertToUcs(table[o].Start);
                        PointF end = (PointF)ConvertToUcs(table[o].End);
                        g.DrawLine(pen, start, end);
                    }
                    // Inner Lines를 그린다.
                    Lines inTable = m_SelectedTables[t].InnerLines;
                    // draw table inner lines
                    for (int i = 0; i < inTable.Count; i++)
                    {
                        // Inner lines use the same pen and conversion as the outer lines, so the
                        // grid of cells is drawn in the same highlight color.
                        PointF start = (PointF)ConvertToUcs(inTable[i].Start);
                        PointF end = (PointF)ConvertToUcs(inTable[i].End);
                        g.DrawLine(pen, start, end);
                    }
                    // draw table headers
                    Strings headers = m_SelectedTables[t].HeaderTexts;
                    // The reassignments below change only this local variable, so the table's
                    // stored font keeps its size and the next draw starts again from the stored
                    // value.
                    Font headerFont = m_SelectedTables[t].HeaderFont;
                    // font may come from ConvertToUcs, in that case m_X, m_Y, m_Ratio, Height 
                    // are changeable values, so font size have to be recalculated
                    if (headerFont.Unit != GraphicsUnit.Point)
                    {
                        // For a font not measured in points, a zoom of 0 or 1 leaves the font as
                        // stored. Any other zoom builds a new font with the two-argument
                        // constructor, whose unit is the point. For example, a 12-unit font at
                        // zoom 1.5 becomes an 18 pt font.
                        if (m_ZoomingRatio != 0 && m_ZoomingRatio != 1)
                            headerFont = new Font(headerFont.Name, m_ZoomingRatio * headerFont.Size);
                    }
                    else
                    {
                        // Point-unit fonts are scaled by both the text ratio and the zoom, and
                        // they keep their unit. With size 10, text ratio 0.5 and zoom 2, the drawn
                        // size is 10 × 0.5 × 2 = 10.
                        headerFont = new Font(headerFont.Name, m_TextRatio * m_ZoomingRatio
                            * headerFont.Size, headerFont.Unit);
                    }
                    // Each header string is drawn with its stored LeftTop mapped to pixels.
                    // DrawString anchors text at its top-left, so that corner lines up with the
                    // stored one.
                    for (int h = 0; h < headers.Count; h++)
                    {
                        StringObject headerText = headers[h];
                        PointF p = (PointF)ConvertToUcs(headerText.LeftTop);
                        g.DrawString(headerText.Text, headerFont, brush, p);
                    }
                    // draw table body text
                    Strings texts = m_SelectedTables[t].Texts;
                    // Body texts use the table's separate body font and go through the same
                    // unit-dependent rescaling as the header font.
                    Font font = m_SelectedTables[t].Font;
                    // font may come from ConvertToUcs, in that case m_X, m_Y, m_Ratio, Height 
                    // are changeable values, so font size have to be recalculated
                    if (font.Unit != GraphicsUnit.Point)
                    {
                        if (m_ZoomingRatio != 0 && m_ZoomingRatio != 1)
                            font = new Font(font.Name, m_ZoomingRatio * font.Size);
                    }
                    else
                    {
                        font = new Font(font.Name, m_TextRatio * m_ZoomingRatio
                            * font.Size, font.Unit);
                    }
                    for (int text = 0; text < texts.Count; text++)
                    {
                        StringObject body = texts[text];
                        PointF p = (PointF)ConvertToUcs(body.LeftTop);
                        g.DrawString(body.Text, font, brush, p);
                    }
                }
            }
            // The pen and brush are shared by all tables in the loop, so they are released once,
            // after the last table is drawn.
            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Draw floor plan image onto graphic target canvas
        /// </summary>
        /// <param name="g"></param>
        private void DrawImage(Graphics g)
        {
            // Drawing needs both loaded image data and a non-empty m_ImageSize. The stored size,
            // not the bitmap's own pixel dimensions, sets the on-screen extent.
            if(m_ImageData != null && m_ImageSize != Size.Empty)
            {
                if(m_ImageVisible)
                {
                    // ratio is composed of 2 factors
                    float magnify = m_ZoomingRatio / m_ImageInitialRatio;
                    // m_ImageOrigin is a WCS point, and its pixel position becomes the top-left
                    // corner of the destination rectangle.
                    Point origin = ConvertToUcs(m_ImageOrigin);
                    int width = (int)(magnify * m_ImageSize.Width);
                    int height = (int)(magnify * m_ImageSize.Height);

                    // transparency
                    ColorMatrix matrix = new ColorMatrix();
                    // The identity diagonal leaves red, green and blue unchanged, while Matrix33
                    // multiplies alpha by m_ImageDensity. A density of 1 draws the plan opaque,
                    // and 0.5 draws it at half opacity.
                    matrix.Matrix00 = (float)1.0;
                    matrix.Matrix11 = (float)1.0;
                    matrix.Matrix22 = (float)1.0;
                    matrix.Matrix33 = (float)m_ImageDensity;
                    matrix.Matrix44 = (float)1.0;
                    ImageAttributes attributes = new ImageAttributes();
                    attributes.SetColorMatrix(matrix);

                    // The whole source bitmap, measured in pixels, is stretched into the
                    // destination rectangle, so the bitmap's resolution and m_ImageSize may
                    // differ.
                    g.DrawImage(m_ImageData
                        , new Rectangle(origin.X, origin.Y, width, height)
                        , 0, 0, m_ImageData.Width, m_ImageData.Height, GraphicsUnit.Pixel
                        , attributes);
                }
            }
        }

        #endregion

        #region Return Object Point

        /// <summary>
        /// 현재 객체 중에 주어진 점에 가장 가까운 객체의 스냅핑이 가능한 점에 대한 WCS 좌표를 반환함
        /// 스냅핑 방식에 따라 스냅핑 점이 달라질 수 있음
        /// </summary>
        /// <param name="point">Mouse screen point</param>
        /// <returns></returns>
        public PointF GetSnapPoint(Point point)
        {
            try
            {
                // xList holds horizontal reference lines, compared by Sy, and yList holds vertical
                // ones, compared by Sx. list gathers every line used later for cross-point
                // snapping.
                List<LineObject> xList = new List<LineObject>();
                List<LineObject> yList = new List<LineObject>();
                List<LineObject> list = new List<LineObject>();
                // snap mouse point
                PointF mouse = ConvertToWcs(point);
                // return mouse point if snap mode is free
                if (m_IsSnapFree) return mouse;
                // initialize snap point
                float x = 0.0f;
                float y = 0.0f;
                // dist carries the best distance through every snap category below. Each category
                // replaces the result only when it is strictly nearer, so on a tie the earlier
                // category wins. If no candidate exists at all, x and y stay 0 and the WCS origin
                // is returned.
                float dist = Single.MaxValue;
                // Cell snapping runs only when m_SnapMode is not free. If the mouse cannot be
                // enclosed in both directions, control falls through to object snapping.
                if (m_SnapMode != SnapModeEnum.free)
                {
                    // Grid lines take priority: base lines are used only when the grid layer is
                    // hidden. Contains keeps a line from entering a list twice.
                    if (m_GridLines.Visible)
                    {
                        for (int i = 0; i < m_GridLines.Count; i++)
                        {
                            if (m_GridLines[i].IsHorizontal)
                            {
                                // A horizontal line is kept only when its Sy is within 5000 WCS
                                // units of the mouse. For mouse.Y 6500, a line at 2000 is kept and
                                // one at 12000 is dropped, so the cell search sees only nearby
                                // lines.
                                if (Math.Abs(m_GridLines[i].Sy - mouse.Y) < 5000.0f)
                                    if (!xList.Contains(m_GridLines[i])) xList.Add(m_GridLines[i]);
                            }
                            else if (m_GridLines[i].IsVertical)
                            {
                                if (Math.Abs(m_GridLines[i].Sx - mouse.X) < 5000.0f)
                                    if (!yList.Contains(m_GridLines[i])) yList.Add(m_GridLines[i]);
                            }
                        }
                    }
                    else if (m_BaseLines.Visible)
                    {
                        for (int i = 0; i < m_BaseLines.Count; i++)
                        {
                            // Unlike grid lines, individual base lines that are hidden or have an
                            // empty Name are skipped here.
                            if (m_BaseLines[i].Visible == false || m_BaseLines[i].Name == string.Empty) continue;
                            if (m_BaseLines[i].IsHorizontal)
                            {
                                if (Math.Abs(m_BaseLines[i].Sy - mouse.Y) < 5000.0f)
                                    if (!xList.Contains(m_BaseLines[i])) xList.Add(m_BaseLines[i]);
                            }
                            else if (m_BaseLines[i].IsVertical)
                            {
                                if (Math.Abs(m_BaseLines[i].Sx - mouse.X) < 5000.0f)
                                    if (!yList.Contains(m_BaseLines[i])) yList.Add(m_BaseLines[i]);
                            }
                        }
                    }
                    // sort base lines by starting point
                    LineSort ls = new LineSort();
                    // The enclosing-pair test below compares consecutive entries. It finds the
                    // pair around the mouse only when the sort leaves each list ascending in its
                    // coordinate, so the sort must run first.
                    xList.Sort(ls);
                    yList.Sort(ls);
                    // select cross line object
                    LineObject x1 = null;
                    LineObject x2 = null;
                    LineObject y1 = null;
                    LineObject y2 = null;
                    // Takes the first pair of consecutive horizontal lines whose Sy values enclose
                    // mouse.Y. For example, lines at 0, 3000 and 6000 with mouse.Y 4100 select
                    // 3000 and 6000.
                    for (int i = 0; i < xList.Count - 1; i++)
                    {
                        if (xList[i].Sy <= mouse.Y && mouse.Y <= xList[i + 1].Sy)
                        {
                            x1 = xList[i];
                            x2 = xList[i + 1];
                            break;
                        }
                    }
                    // When the mouse lies outside the collected range, the two outermost lines on
                    // that side form the cell, and the mouse snaps to that cell's nearest point.
                    // With fewer than two lines no pair is chosen, and cell snapping is skipped.
                    if (x1 == null && x2 == null)
                    {
                        if (xList.Count > 1)
                        {
                            if (mouse.Y < xList[0].Sy)
                            {
                                x1 = xList[0];
                                x2 = xList[1];
                            }
                            else if (mouse.Y > xList[xList.Count - 1].Sy)
                            {
                                x1 = xList[xList.Count - 2];
                                x2 = xList[xList.Count - 1];
                            }
                        }
                    }
                    // The same enclosing search in X, using the Sx of vertical lines.
                    for (int i = 0; i < yList.Count - 1; i++)
                    {
                        if (yList[i].Sx <= mouse.X && mouse.X <= yList[i + 1].Sx)
                        {
                            y1 = yList[i];
                            y2 = yList[i + 1];
                            break;
                        }
                    }
                    if (y1 == null && y2 == null)
                    {
                        if (yList.Count > 1)
                        {
                            if (mouse.X < yList[0].Sx)
                            {
                                y1 = yList[0];
                                y2 = yList[1];
                            }
                            else if (mouse.X > yList[yList.Count - 1].Sx)
                            {
                                y1 = yList[yList.Count - 2];
                                y2 = yList[yList.Count - 1];
                            }
                        }
                    }
                    // calculate grids from cross line
                    if (x1 != null && x2 != null && y1 != null && y2 != null)
                    {
                        PointF[] grids = null;
                        // div2 halves each side into a 3 by 3 lattice, div3 gives 4 by 4, and any
                        // other mode gives 5 by 5 quarters, stored row by row from x1.Sy to x2.Sy.
                        // For example, with y1.Sx 0, y2.Sx 6000, x1.Sy 0 and x2.Sy 3000 under
                        // div3, u is 6000 and v is 3000. X then takes 0, 2000, 4000 and 6000, and
                        // Y takes 0, 1000, 2000 and 3000.
                        if (m_SnapMode == SnapModeEnum.div2)
                        {
                            // when mode == SnapModeEnum.div2
                            grids = new PointF[9];
                            float u = y2.Sx - y1.Sx;
                            float v = x2.Sy - x1.Sy;
                            grids[0] = new PointF(y1.Sx, x1.Sy);
                            grids[1] = new PointF(y1.Sx + u / 2, x1.Sy);
                            grids[2] = new PointF(y2.Sx, x1.Sy);
                            grids[3] = new PointF(y1.Sx, x1.Sy + v / 2);
                            grids[4] = new PointF(y1.Sx + u / 2, x1.Sy + v / 2);
                            grids[5] = new PointF(y2.Sx, x1.Sy + v / 2);
                            grids[6] = new PointF(y1.Sx, x2.Sy);
                            grids[7] = new PointF(y1.Sx + u / 2, x2.Sy);
                            grids[8] = new PointF(y2.Sx, x2.Sy);
                        }
                        else if (m_SnapMode == SnapModeEnum.div3)
                        {
                            // when mode == SnapModeEnum.div3
                            grids = new PointF[16];
                            float u = y2.Sx - y1.Sx;
                            float v = x2.Sy - x1.Sy;
                            grids[0] = new PointF(y1.Sx, x1.Sy);
                            grids[1] = new PointF(y1.Sx + u / 3, x1.Sy);
                            grids[2] = new PointF(y1.Sx + u * 2 / 3, x1.Sy);
                            grids[3] = new PointF(y2.Sx, x1.Sy);
                            grids[4] = new PointF(y1.Sx, x1.Sy + v / 3);
                            grids[5] = new PointF(y1.Sx + u / 3, x1.Sy + v / 3);
                            grids[6] = new PointF(y1.Sx + u * 2 / 3, x1.Sy + v / 3);
                            grids[7] = new PointF(y2.Sx, x1.Sy + v / 3);
                            grids[8] = new PointF(y1.Sx, x1.Sy + v * 2 / 3);
                            grids[9] = new PointF(y1.Sx + u / 3, x1.Sy + v * 2 / 3);
                            grids[10] = new PointF(y1.Sx + u * 2 / 3, x1.Sy + v * 2 / 3);
                            grids[11] = new PointF(y2.Sx, x1.Sy + v * 2 / 3);
                            grids[12] = new PointF(y1.Sx, x2.Sy);
                            grids[13] = new PointF(y1.Sx + u / 3, x2.Sy);
                            grids[14] = new PointF(y1.Sx + u * 2 / 3, x2.Sy);
                            grids[15] = new PointF(y2.Sx, x2.Sy);
                        }
                        else
                        {
                            // otherwise divide into quarters
                            grids = new PointF[25];
                            float u = y2.Sx - y1.Sx;
                            float v = x2.Sy - x1.Sy;
                            grids[0] = new PointF(y1.Sx, x1.Sy);
                            grids[1] = new PointF(y1.Sx + u / 4, x1.Sy);
                            grids[2] = new PointF(y1.Sx + u / 2, x1.Sy);
                            grids[3] = new PointF(y1.Sx + u * 3 / 4, x1.Sy);
                            grids[4] = new PointF(y2.Sx, x1.Sy);
                            grids[5] = new PointF(y1.Sx, x1.Sy + v / 4);
                            grids[6] = new PointF(y1.Sx + u / 4, x1.Sy + v / 4);
                            grids[7] = new PointF(y1.Sx + u / 2, x1.Sy + v / 4);
                            grids[8] = new PointF(y1.Sx + u * 3 / 4, x1.Sy + v / 4);
                            grids[9] = new PointF(y2.Sx, x1.Sy + v / 4);
                            grids[10] = new PointF(y1.Sx, x1.Sy + v / 2);
                            grids[11] = new PointF(y1.Sx + u / 4, x1.Sy + v / 2);
                            grids[12] = new PointF(y1.Sx + u / 2, x1.Sy + v / 2);
                            grids[13] = new PointF(y1.Sx + u * 3 / 4, x1.Sy + v / 2);
                            grids[14] = new PointF(y2.Sx, x1.Sy + v / 2);
                            grids[15] = new PointF(y1.Sx, x1.Sy + v * 3 / 4);
                            grids[16] = new PointF(y1.Sx + u / 4, x1.Sy + v * 3 / 4);
                            grids[17] = new PointF(y1.Sx + u / 2, x1.Sy + v * 3 / 4);
                            grids[18] = new PointF(y1.Sx + u * 3 / 4, x1.Sy + v * 3 / 4);
                            grids[19] = new PointF(y2.Sx, x1.Sy + v * 3 / 4);
                            grids[20] = new PointF(y1.Sx, x2.Sy);
                            grids[21] = new PointF(y1.Sx + u / 4, x2.Sy);
                            grids[22] = new PointF(y1.Sx + u / 2, x2.Sy);
                            grids[23] = new PointF(y1.Sx + u * 3 / 4, x2.Sy);
                            grids[N_OF_GRID] = new PointF(y2.Sx, x2.Sy);
                        }
                        // snap grid point within specific distance
                        float snapDist = Single.MaxValue;
                        // Picks the lattice point closest to the mouse, with no distance limit.
                        // For a mouse at (1900, 1200) in the div3 example cell, the result is
                        // (2000, 1000).
                        for (int i = 0; i < grids.Length; i++)
                        {
                            float distGrid = GetDistanceFromPtoP(mouse, grids[i]);
                            if (distGrid < snapDist)
                            {
                                snapDist = distGrid;
                                x = grids[i].X;
                                y = grids[i].Y;
                            }
                        }
                        return new PointF(x, y);
                    }
                }
                // select point from active layer
                if (m_GridLines.Visible)
                {
                    // Reached when the mode is free or no cell enclosed the mouse. Visible grid
                    // and base lines are added whenever their layer is visible, regardless of the
                    // cross-point flags, so their intersections are always candidates.
                    for (int i = 0; i < m_GridLines.Count; i++)
                    {
                        if (m_GridLines[i].Visible)
                            if (!list.Contains(m_GridLines[i])) list.Add(m_GridLines[i]);
                    }
                }
                if (m_BaseLines.Visible)
                {
                    for (int i = 0; i < m_BaseLines.Count; i++)
                    {
                        if(m_BaseLines[i].Visible)
                            if (!list.Contains(m_BaseLines[i])) list.Add(m_BaseLines[i]);
                    }
                }
                // m_SnapCrossPoint adds the visible drawn lines, so their intersections with each
                // other and with grid or base lines become candidates.
                if (m_SnapCrossPoint)
                {
                    for (int i = 0; i < m_Lines.Count; i++)
                    {
                        if (m_Lines[i].Visible)
                            if (!list.Contains(m_Lines[i])) list.Add(m_Lines[i]);
                    }
                }
                // m_SnapPolygonSideCrossPoint adds every side of each visible rectangle and
                // polygon, so corners and side crossings can be hit.
                if (m_SnapPolygonSideCrossPoint)
                {
                    for (int i = 0; i < m_Rectangles.Count; i++)
                    {
                        if (m_Rectangles[i].Visible)
                        {
                            for (int s = 0; s < m_Rectangles[i].Side.Length; s++)
                                if (!list.Contains(m_Rectangles[i].Side[s])) list.Add(m_Rectangles[i].Side[s]);
                        }
                    }
                    for (int i = 0; i < m_Polygons.Count; i++)
                    {
                        if (m_Polygons[i].Visible)
                        {

                            for (int s = 0; s < m_Polygons[i].Side.Length; s++)
                                if (!list.Contains(m_Polygons[i].Side[s])) list.Add(m_Polygons[i].Side[s]);
                        }
                    }
                }
                // snap line cross point
                for (int i = 0; i < list.Count; i++)
                {
                    // Every unordered pair is intersected once, so the work grows with the square
                    // of the list size.
                    LineObject first = list[i];
                    for (int j = i + 1; j < list.Count; j++)
                    {
                        LineObject second = list[j];
                        PointF p = first.GetCrossPoint(second);
                        // A NaN X marks a pair with no cross point. float.Equals, unlike ==,
                        // treats NaN as equal to NaN, so this test does detect that case.
                        if (!p.X.Equals(Single.NaN))
                        {
                            float d = GetDistanceFromPointToPoint(mouse, p);
                            if (d < dist)
                            {
                                dist = d;
                                x = p.X;
                                y = p.Y;
                                // When the first line is horizontal or vertical, that coordinate
                                // is copied exactly from the line, so the result lies on it free
                                // of intersection rounding.
                                if (first.IsHorizontal)
                                    y = first.Sy;
                                else if (first.IsVertical)
                                    x = first.Sx;
                            }
                        } // if
                    } // for j
                } // for i
                // snap point object
                if (m_SnapPointObject && m_Points.Visible)
                {
                    // Each remaining category is gated by its own snap flag and its layer's
                    // visibility, and it compares against the same dist. A point object therefore
                    // replaces a cross point only when it is strictly nearer.
                    for (int i = 0; i < m_Points.Count; i++)
                    {
                        if (m_Points[i].Visible)
                        {
                            PointObject p = m_Points[i];
                            float d = GetDistanceFromPointToPoint(mouse, p.Point);
                            if (d < dist)
                            {
                                dist = d;
                                x = p.X;
                                y = p.Y;
                            }
                        }
                    }
                }
                // snap line end point
                if (m_SnapLineEnd && m_Lines.Visible)
                {
                    // Both ends of each visible line are candidates. The start is tested first, so
                    // on equal distance the start wins.
                    for (int i = 0; i < m_Lines.Count; i++)
                    {
                        if (m_Lines[i].Visible)
                        {
                            LineObject l = m_Lines[i];
                            float d = GetDistanceFromPointToPoint(mouse, l.Start);
                            if (d < dist)
                            {
                                dist = d;
                                x = l.Start.X;
                                y = l.Start.Y;
                            }
                            d = GetDistanceFromPointToPoint(mouse, l.End);
                            if (d < dist)
                            {
                                dist = d;
                                x = l.End.X;
                                y = l.End.Y;
                            }
                        }
                    }
                }
                // snap polyline end point
                if (m_SnapLineEnd && m_Polylines.Visible)
                {
                    // Polyline ends reuse m_SnapLineEnd and test both ends of every segment, so
                    // the inner joints between segments also attract the mouse.
                    for (int i = 0; i < m_Polylines.Count; i++)
                    {
                        if (m_Polylines[i].Visible)
                        {
                            for (int j = 0; j < m_Polylines[i].Lines.Length; j++)
                            {
                                LineObject l = m_Polylines[i].Lines[j];
                                float d = GetDistanceFromPointToPoint(mouse, l.Start);
                                if (d < dist)
                                {
                                    dist = d;
                                    x = l.Start.X;
                                    y = l.Start.Y;
                                }
                                d = GetDistanceFromPointToPoint(mouse, l.End);
                                if (d < dist)
                                {
                                    dist = d;
                                    x = l.End.X;
                                    y = l.End.Y;
                                }
                            }
                        }
                    }
                }
                // snap rectangle vertex point
                if (m_SnapRectangleVertex && m_Rectangles.Visible)
                {
                    // Rectangle, guide rectangle and polygon vertices each use their own flag and
                    // layer visibility, and every entry in each object's Points is tested.
                    for (int i = 0; i < m_Rectangles.Count; i++)
                    {
                        if (m_Rectangles[i].Visible)
                        {
                            for (int j = 0; j < m_Rectangles[i].Points.Length; j++)
                            {
                                PointF p = m_Rectangles[i].Points[j];
                                float d = GetDistanceFromPointToPoint(mouse, p);
                                if (d < dist)
                                {
                                    dist = d;
                                    x = p.X;
                                    y = p.Y;
                                }
                            }
                        }
                    }
                }
                // snap guide rectangle vertex point
                if (m_SnapGuideRectangleVertex && m_GuideRectangles.Visible)
                {
                    for (int i = 0; i < m_GuideRectangles.Count; i++)
                    {
                        if (m_GuideRectangles[i].Visible)
                        {
                            for (int j = 0; j < m_GuideRectangles[i].Points.Length; j++)
                            {
                                PointF p = m_GuideRectangles[i].Points[j];
                                float d = GetDistanceFromPointToPoint(mouse, p);
                                if (d < dist)
                                {
                                    dist = d;
                                    x = p.X;
                                    y = p.Y;
                                }
                            }
                        }
                    }
                }
                // snap polygon vertex point
                if (m_SnapPolygonVertex && m_Polygons.Visible)
                {
                    for (int i = 0; i < m_Polygons.Count; i++)
                    {
                        if (m_Polygons[i].Visible)
                        {
                            for (int j = 0; j < m_Polygons[i].Points.Length; j++)
                            {
                                PointF p = m_Polygons[i].Points[j];
                                float d = GetDistanceFromPointToPoint(mouse, p);
                                if (d < dist)
                                {
                                    dist = d;
                                    x = p.X;
                                    y = p.Y;
                                }
                            }
                        }
                    }
                }
                // snap dimension end point
                if (m_SnapDimensionEnd && m_Dimensions.Visible)
                {
                    // Only the two ends of each visible dimension's DimLine are tested.
                    for (int i = 0; i < m_Dimensions.Count; i++)
                    {
                        if (m_Dimensions[i].Visible)
                        {
                            LineObject l = m_Dimensions[i].DimLine;
                            float d = GetDistanceFromPointToPoint(mouse, l.Start);
                            if (d < dist)
                            {
                                dist = d;
                                x = l.Start.X;
                                y = l.Start.Y;
                            }
                            d = GetDistanceFromPointToPoint(mouse, l.End);
                            if (d < dist)
                            {
                                dist = d;
                                x = l.End.X;
                                y = l.End.Y;
                            }
                        }
                    }
                }
                return new PointF(x, y); // return snapping point
            }
            catch (Exception e)
            {
                // Any failure is rethrown as ApplicationException, carrying the caught exception's
                // message with the method tag appended.
                throw new ApplicationException(e.Message + "(DrawingPanel.GetSnapPoint)");
            }
        } // End of GetSnapPoint method

        /// <summary>
        /// Constructs horizontal dimension string for axis direction style from two diagonal points and other layout parameters 
        /// </summary>
        /// <param name="start">dimension line or dlmension extension line start point of axis direction.</param>
        /// <param name="end">dimension line or dlmension extension line end point of axis direction.</param>
        /// <param name="point">dimension line snap using a mouseclick point.</param>
        /// <param name="offset">dimension line or dlmension extension line offset from point.</param>
        /// <returns></returns>
        public DimensionObject GetDimensionObject(PointF start, PointF end,
            PointF point, float offset)
        {
            try
            {
                // get straight distance from start to end
                float dist = GetDistanceFromPtoP(start, end);
                // Coincident start and end give no dimension, so null is returned instead of a
                // zero-length object.
                if (dist == 0) return null;
                
                // get parameters
                LineObject line = new LineObject(start, end);
                // The endpoints are reordered by slope. For a slope of zero or more, start becomes
                // line.Bottom and end becomes line.Top; otherwise the order is Top then Bottom.
                // The stored direction therefore follows the line's orientation, not the click
                // order.
                if (line.Slope >= 0)
                {
                    // register dimension points from start point to end point
                    start = line.Bottom;
                    end = line.Top;
                }
                else
                {
                    // register dimension points from start point to end point
                    start = line.Top;
                    end = line.Bottom;
                }
                
                // get default layout
                LineObject dimLine = null;
                // These defaults apply unless changed below. location is never reassigned, so
                // every dimension built here places its text Above.
                DimLayoutEnum layout = DimLayoutEnum.Below;
                DimTextLocationEnum location = DimTextLocationEnum.Above;
                float dimLineDist = 0; // dimension line distance from line
                // snap value is equal to the half of a typical length of a wall
                float snapValue = 100; // assume that scale is 1:100
                // snapValue is the pick radius for attaching to an existing dimension line. It is
                // the drawing scale when that is set, otherwise 100 WCS units.
                if (m_DrawingScale != 0)
                    snapValue = m_DrawingScale;
                PointF crossPoint = new PointF(Single.NaN, Single.NaN);

                for (int i = 0; i < m_Dimensions.Count; i++)
                {
                    // The first existing dimension whose DimLine lies within snapValue of the
                    // click is adopted, and its layout is inherited. Among several in range,
                    // collection order decides, not closeness.
                    dimLineDist = GetDistanceFromPtoL(point, m_Dimensions[i].DimLine);
                    if (dimLineDist < snapValue)
                    {
                        dimLine = m_Dimensions[i].DimLine;
                        layout = m_Dimensions[i].Layout;
                        break;
                    }
                }

                if (dimLine == null)
                {
                    // With nothing to align to, the measured line is offset by the click distance
                    // both ways, and the copy nearer the click picks the side. The positive offset
                    // gives Above, or Right for a vertical line. The negative offset gives Below,
                    // or Left.
                    dimLineDist = GetDistanceFromPtoL(point, line);
                    LineObject translatedLinePlus = line.GetTranslated(dimLineDist);
                    LineObject translatedLineMinus = line.GetTranslated(-dimLineDist);
                    if (GetDistanceFromPtoL(point, translatedLinePlus) < 
                        GetDistanceFromPtoL(point, translatedLineMinus))
                    {
                        if (!line.IsVertical)
                            layout = DimLayoutEnum.Above;
                        else
                            layout = DimLayoutEnum.Right;
                    }
                    else
                    {
                        if (!line.IsVertical)
                            layout = DimLayoutEnum.Below;
                        else
                            layout = DimLayoutEnum.Left;
                    }
                }
                else
                {
                    // if possible line distance calculated from snaped dim line is
                    // that of extended lines
                    dimLine = dimLine.GetExtendedLine(-99999f, 99999f);
                    // When a dimension was adopted, the offset is measured from the measured line
                    // to the extended copy of the adopted line, so the new dimension line lines up
                    // with the existing one.
                    dimLineDist = GetDistanceFromLtoL(line, dimLine);
                }

                // construct dimension string
                string text = dist.ToString("0.0");
                // The length is rounded to one decimal and a trailing .0 is removed. For example,
                // 1250 gives "1250" and 1250.46 gives "1250.5".
                text = text.Replace(".0", "");
                // limit minimum distance of dimension line
                float dimDist = dimLineDist - offset;
                // dimDist is the gap left beyond offset, clamped at zero. A click 800 units away
                // with offset 200 gives 600, and a click 150 units away gives 0.
                if (dimDist < 0) dimDist = 0;

                // create new dimension
                DimensionObject dim = new DimensionObject(start, end, text, layout, 
                    location, offset, dimDist); 
                
                return dim;
            }
            catch (Exception e)
            {
                throw new ApplicationException(e.Message + "(DrawingPanel.GetDimension)");
            }
        } // End of GetDimension method

        /// <summary>
        /// 해당 마우스 포인트에 가장 가까운 선을 반환함.
        /// </summary>
        /// <param name="point">Screen mouse point.</param>
        /// <returns></returns>
        public LineObject GetSnapLine(Point point)
        {
            try
            {
                // The screen point is converted to WCS so that distances are compared in drawing
                // units against m_MaxDistance.
                PointF m = ConvertToWcs(point);
                // The candidates are visible lines, every segment of visible polylines, and the
                // sides of visible rectangles and polygons. Each group is gated by its layer's
                // Visible flag and each object's own flag.
                List<LineObject> list = new List<LineObject>();
                if (m_Lines.Visible)
                {
                    for (int i = 0; i < m_Lines.Count; i++)
                    {
                        if (m_Lines[i].Visible)
                        {
                            list.Add(m_Lines[i]);
                        }
                    }
                }
                if (m_Polylines.Visible)
                {
                    for (int i = 0; i < m_Polylines.Count; i++)
                    {
                        if (m_Polylines[i].Visible)
                        {
                            list.AddRange(m_Polylines[i].Lines);
                        }
                    }
                }
                if (m_Rectangles.Visible)
                {
                    for (int i = 0; i < m_Rectangles.Count; i++)
                    {
                        if (m_Rectangles[i].Visible)
                        {
                            list.AddRange(m_Rectangles[i].Side);
                        }
                    }
                }
                if (m_Polygons.Visible)
                {
                    for (int i = 0; i < m_Polygons.Count; i++)
                    {
                        if (m_Polygons[i].Visible)
                        {
                            list.AddRange(m_Polygons[i].Side);
                        }
                    }
                }
                LineObject snapLine = null;
                // Starting from m_MaxDistance makes it a strict pick radius: a line at exactly
                // that distance or farther is never returned. Null comes back when nothing is
                // nearer, and among equal distances the first gathered line wins.
                float dist = m_MaxDistance; 
                for (int i = 0; i < list.Count; i++)
                {
                    float d = GetDistanceFromPtoL(m, list[i]);
                    if (d < dist)
                    {
                        dist = d;
                        snapLine = list[i];
                    }
                }
                return snapLine;
            }
            catch (Exception e)
            {
                throw new ApplicationException(e.Message + "(DrawingPanel.GetSnapLine)");
            }
        } // End of GetSnapLine method

        #endregion

        #region Convert Coordinates

        /// <summary>
        /// convert to ucs scalar unit from wcs unit
        /// Origin of of the ucs space is the left-bottom point
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public int ConvertToUcs(float x)
        {
            // Scales a length only, with no origin shift or axis flip, and the int cast truncates
            // toward zero. At ratio 0.1, 1234 units give 123 pixels.
            UpdateRatio();
            return (int)(m_Ratio * x);
        }

        /// <summary>
        /// convert to ucs point unit from wcs unit
        /// Origin of of the ucs space is the left-bottom point
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public System.Drawing.Point ConvertToUcs(PointF point)
        {
            try
            {
                UpdateRatio();

                // These lines place the WCS origin on screen. It sits the left margin plus m_X
                // scaled from the left edge, and the bottom margin plus m_Y scaled above the
                // bottom edge. Y is subtracted because pixel rows grow downward.
                int originUcsX = m_LeftMargin + (int)(m_Ratio * m_X);
                int originUcsY = Height - m_BottomMargin - (int)(m_Ratio * m_Y);
                // Each term is truncated separately. With Height 600, left margin 10, bottom
                // margin 20, ratio 0.1 and m_X and m_Y both 0, the WCS point (1000, 2000) maps to
                // pixel (110, 380).
                int ucsX = originUcsX + (int)(m_Ratio * point.X);
                int ucsY = originUcsY - (int)(m_Ratio * point.Y);

                return new System.Drawing.Point(ucsX, ucsY);
            }
            catch (Exception e)
            {
                // Rethrows as ApplicationException carrying only the caught message.
                throw new ApplicationException(e.Message);
            }
        }

        /// <summary>
        /// convert to ucs point array from wcs point array
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public System.Drawing.Point[] ConvertToUcs(PointF[] points)
        {
            // Each point goes through the single-point overload, so UpdateRatio runs once per
            // point. The result has the same length and order as the input.
            System.Drawing.Point[] ucsPoint = new System.Drawing.Point[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                ucsPoint[i] = ConvertToUcs(points[i]);
            }
            return ucsPoint;
        }

        /// <summary>
        /// convert to ucs rectangle unit from wcs unit
        /// </summary>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        public System.Drawing.Rectangle ConvertToUcs(RectangleF rectangle)
        {
            UpdateRatio();

            int originUcsX = m_LeftMargin + (int)(m_Ratio * m_X);
            int originUcsY = Height - m_BottomMargin - (int)(m_Ratio * m_Y);
            int ucsX = originUcsX + (int)(m_Ratio * rectangle.Left);
            // rectangle.Top is taken as the rectangle's upper edge in WCS, where Y grows upward,
            // and becomes the top pixel row. GetRectangle(PointF, PointF) stores its location in
            // that form.
            int ucsY = originUcsY - (int)(m_Ratio * rectangle.Top);
            int width = (int)(m_Ratio * rectangle.Width);
            int height = (int)(m_Ratio * rectangle.Height);
            // A side that truncates to zero pixels is widened to one, so a thin or tiny rectangle
            // still covers a pixel.
            if (width == 0) width = 1;
            if (height == 0) height = 1;

            return new System.Drawing.Rectangle(ucsX, ucsY, width, height);
        }

        /// <summary>
        /// convert to ucs size unit from wcs unit
        /// </summary>
        /// <param name="sizef"></param>
        /// <returns></returns>
        public System.Drawing.Size ConvertToUcs(SizeF sizef)
        {
            UpdateRatio();

            // Sizes are scaled without any origin, and as with rectangles a side that truncates to
            // zero becomes 1.
            int width = (int)(m_Ratio * sizef.Width);
            int height = (int)(m_Ratio * sizef.Height);
            if (width == 0) width = 1;
            if (height == 0) height = 1;

            return new System.Drawing.Size(width, height);
        }

        /// <summary>
        /// Convert from ucs x value to wcs x value
        /// </summary>
        /// <param name="pixel"></param>
        /// <returns></returns>
        public float ConvertToWcs(int pixel)
        {
            UpdateRatio();
            // Inverse of the scalar overload, without truncation. For example, 123 pixels at ratio
            // 0.1 give 1230 units.
            return pixel / m_Ratio;
        }

        /// <summary>
        /// convert ucs screen point to wcs point
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public PointF ConvertToWcs(System.Drawing.Point point)
        {
            UpdateRatio();
            
            // Reverses ConvertToUcs(PointF): it removes the margins, divides by the ratio and
            // subtracts the origin shift. Pixel (110, 380) under the earlier settings gives (1000,
            // 2000). No truncation happens in this direction.
            float wcsX = (point.X - m_LeftMargin) / m_Ratio - m_X;
            float wcsY = (Height - m_BottomMargin - point.Y) / m_Ratio - m_Y;
            return new PointF(wcsX, wcsY);
        }

        /// <summary>
        /// convert ucs screen size to wcs size
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public SizeF ConvertToWcs(Size size)
        {
            UpdateRatio();

            // Both sides are divided by the ratio, with no minimum applied, unlike the pixel-size
            // conversion.
            float width = size.Width / m_Ratio;
            float height = size.Height / m_Ratio;
            return new SizeF(width, height);
        }

        /// <summary>
        /// Recomputes m_Ratio, the number of pixels per WCS unit used by every conversion. Because
        /// each conversion calls it first, the value follows resizes and zoom changes.
        /// </summary>
        public void UpdateRatio()
        {
            // Without both a drawing ratio and a drawing scale, the m_XMax by m_YMax extent is
            // fitted inside the margins. The smaller of the two axis ratios is taken so both axes
            // fit. An axis with a zero extent offers the current m_Ratio as its candidate.
            if (m_DrawingRatio == 0 || m_DrawingScale == 0)
            {
                float w = m_Ratio;
                float h = m_Ratio;
                if (m_XMax != 0)
                    w = (Width - m_LeftMargin - m_RightMargin) / m_XMax;
                if (m_YMax != 0)
                    h = (Height - m_TopMargin - m_BottomMargin) / m_YMax;
                if (h < w)
                    m_Ratio = h;
                else
                    m_Ratio = w;
            }
            else
            {
                // Otherwise the ratio is zoom divided by the product of drawing ratio and scale,
                // independent of the window size. For example, zoom 2 over a product of 100 gives
                // 0.02 pixels per unit.
                m_Ratio = m_ZoomingRatio / (m_DrawingRatio * m_DrawingScale);
            }
        }

        #endregion

        /// <summary>
        /// Get rectangle from two points
        /// </summary>
        /// <param name="start">Originated mouse point</param>
        /// <param name="end">Moving mouse point</param>
        /// <returns>Rectangle for selection</returns>
        private Rectangle GetRectangle(Point start, Point end)
        {
            // Normalizes a pixel drag to a top-left location with a positive size. For example,
            // start (50, 80) and end (20, 100) give location (20, 80) and size 30 by 20.
            Point loc = start;
            if (end.X < loc.X) loc.X = end.X;
            if (end.Y < loc.Y) loc.Y = end.Y;
            Size size = new Size(Math.Abs(end.X - start.X), Math.Abs(end.Y - start.Y));
            return new Rectangle(loc, size);
        }
        
        /// <summary>
        /// Get rectangle from two points
        /// </summary>
        /// <param name="start">Originated mouse point</param>
        /// <param name="end">Moving mouse point</param>
        /// <returns>Rectangle for selection</returns>
        private RectangleF GetRectangle(PointF start, PointF end)
        {
            // The WCS form keeps the smaller X but the larger Y, because Y grows upward there. For
            // example, start (0, 0) and end (10, 5) give location (0, 5) and size 10 by 5, the
            // layout ConvertToUcs(RectangleF) expects.
            PointF loc = start;
            if (end.X < loc.X) loc.X = end.X;
            if (end.Y > loc.Y) loc.Y = end.Y;
            SizeF size = new SizeF(Math.Abs(end.X - start.X), Math.Abs(end.Y - start.Y));
            return new RectangleF(loc, size);
        }

        #region Functions

        #region 선택된 객체 반환 메서드 정의

        /// <summary>
        /// Get nearest point object from specific layer based on mouse position
        /// </summary>
        /// <param name="layer">layer name to search near point</param>
        /// <param name="point">Mouse position</param>
        /// <returns>Nearest point object from mouse position</returns>
        public PointObject GetNearestPointObject(string[] layer, PointF point)
        {
            // Returns null at once when the points layer is hidden. Otherwise it returns the
            // visible point, in any listed layer, nearest to point and strictly within
            // m_MaxDistance. point is compared directly with object coordinates, which
            // GetSnapPoint handles in WCS.
            if (!m_Points.Visible) return null;
            float dist = Single.MaxValue;
            PointObject snapPointObject = null;
            for (int i = 0; i < m_Points.Count; i++)
            {
                PointObject p = m_Points[i];
                for (int j = 0; j < layer.Length; j++)
                {
                    // Layer names match by exact string equality. A name listed twice only repeats
                    // the same test and cannot change the result.
                    if (p.Layer == layer[j])
                    {
                        if (p.Visible)
                        {
                            float d = GetDistanceFromPointToPoint(point, p.Point);
                            if (d < m_MaxDistance && d < dist)
                            {
                                dist = d;
                                snapPointObject = p;
                            }
                        }
                    }
                }
            }
            return snapPointObject;
        }

        /// <summary>
        /// Get nearest line object from specific layer based on mouse position
        /// </summary>
        /// <param name="layer">layer name to search near line</param>
        /// <param name="point">Mouse position</param>
        /// <returns>Nearest line object from mouse position</returns>
        public LineObject GetNearestLineObject(string[] layer, PointF point)
        {
            // The same search as for point objects, using point-to-line distance over the lines
            // collection; null means nothing was within m_MaxDistance.
            if (!m_Lines.Visible) return null;
            float dist = Single.MaxValue;
            LineObject snapLineObject = null;
            for (int i = 0; i < m_Lines.Count; i++)
            {
                LineObject l = m_Lines[i];
                for (int j = 0; j < layer.Length; j++)
                {
                    if (l.Layer == layer[j])
                    {
                        if (l.Visible)
                        {
                            float d = GetDistanceFromPointToLine(point, l);
                            if (d < m_MaxDistance && d < dist)
                            {
                                dist = d;
                                snapLineObject = l;
                            }
                        }
                    }
                }
            }
            return snapLineObject;
        }

        /// <summary>
        /// Get nearest polygon object from specific layer based on mouse position
        /// </summary>
        /// <param name="layer">layer name to search near point</param>
        /// <param name="point">Mouse position</param>
        /// <returns>Nearest point object from mouse position</returns>
        public PolygonObject GetNearestPolygonObject(string[] layer, PointF point)
        {
            // This search has no distance test. It returns the first visible polygon in a listed
            // layer whose IsInside accepts point, so with overlapping polygons the collection
            // order decides.
            if (!m_Polygons.Visible) return null;
            PolygonObject snapPolygonObject = null;
            for (int i = 0; i < m_Polygons.Count; i++)
            {
                PolygonObject p = m_Polygons[i];
                for (int j = 0; j < layer.Length; j++)
                {
                    if (p.Layer == layer[j])
                    {
                        if (p.Visible)
                        {
                            if (p.IsInside(point))
                            {
                                snapPolygonObject = p;
                                // This break leaves only the layer loop; the check after the loop
                                // ends the polygon loop as well.
                                break;
                            }
                        }
                    }
                }
                if (snapPolygonObject != null) break;
            }
            return snapPolygonObject;
        }
        #endregion
        #endregion // Functions
    }
}
