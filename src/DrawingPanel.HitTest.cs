/*
 * Finds which drawing objects lie under a model-space point or inside a selection rectangle, and
 * supplies the geometry for those tests. Single-point picking runs through per-collection index
 * finders such as GetSelectedPointIndex. Each finder returns the nearest visible, enabled item
 * within m_MaxDistance, and a second pass lets a highlighted item win a tie. GetSelectedObject
 * then tries the finders in a fixed priority order. Rectangle selection appends hits to the
 * m_Selected* lists and counts them, while AddStretchPoints gathers vertices inside the rectangle
 * into m_StretchPoints and adds circle markers for them to m_SelectedPoints. The static and
 * instance helpers measure point, segment and line distances and angles, and build lines, arcs,
 * polygons and rotated lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SYRALIO
{
    public partial class DrawingPanel : System.Windows.Forms.PictureBox

    {
        /// <summary>
        /// method for selecting object by model object
        /// </summary>
        /// <param name="point">pointf object</param>
        /// <returns>object</returns>
        private object GetSelectedObject(PointF point)
        {
            // Stays -1 until a finder reports a hit; each finder uses -1 for "nothing within
            // reach".
            int index = -1;
            // The extra tolerance is a third of the smaller grid pitch. For example, m_XPitch 30
            // and m_YPitch 12 give r = 12, so points, lines, dimensions, base lines and grid lines
            // must also lie closer than 4 units, on top of the m_MaxDistance limit inside each
            // finder.
            float r = m_XPitch;
            if (m_YPitch < m_XPitch) r = m_YPitch;
            // string
            index = GetSelectedStringIndex(point);
            if (index != -1)
            {
                return m_Strings[index];
            }
            // point
            index = GetSelectedPointIndex(point);
            if (index != -1)
            {
                PointObject p = m_Points[index];
                float d = GetDistanceFromPointToPoint(point, p.Point);
                // If the nearest point fails the r/3 test, the method does not return null. It
                // falls through and tries lines next.
                if (d < r / 3) return p;
            }
            // line
            index = GetSelectedLineIndex(point);
            if (index != -1)
            {
                LineObject li = m_Lines[index];
                float d = GetDistanceFromPointToLine(point, li);
                if (d < r / 3) return li;
            }
            // polyline
            index = GetSelectedPolylineIndex(point);
            if (index != -1)
            {
                PolylineObject pl = m_Polylines[index];
                // Polylines, rectangles and polygons are returned without the r/3 check, so only
                // their finder's own distance rule applies.
                return pl;
            }
            // rectangle
            index = GetSelectedRectangleIndex(point);
            if (index != -1)
            {
                RectangleObject re = m_Rectangles[index];
                return re;
            }
            // polygon
            index = GetSelectedPolygonIndex(point);
            if (index != -1)
            {
                PolygonObject pl = m_Polygons[index];
                return pl;
            }
            // dimension
            index = GetSelectedDimensionIndex(point);
            if (index != -1)
            {
                DimensionObject di = m_Dimensions[index];
                // Only the dimension line itself is measured here; its two legs do not count
                // toward picking the dimension.
                float d = GetDistanceFromPointToLine(point, di.DimLine);
                if (d < r / 3) return di;
            }
            // base line
            index = GetSelectedBaseLineIndex(point);
            if (index != -1)
            {
                LineObject li = m_BaseLines[index];
                float d = GetDistanceFromPointToLine(point, li);
                if (d < r / 3) return li;
            }
            // grid line
            index = GetSelectedGridLineIndex(point);
            if (index != -1)
            {
                LineObject li = m_GridLines[index];
                float d = GetDistanceFromPointToLine(point, li);
                if (d < r / 3) return li;
            }
            // nothing find
            return null;
        }

        /// <summary>
        /// method for selecting objects
        /// </summary>
        /// <param name="rect">rectangle object</param>
        /// <returns>number of selection</returns>
        private int SetSelectedObject(RectangleObject rect)
        {
            // Counts every item added to any m_Selected* list during this call. Nothing here
            // clears those lists or checks whether an item is already in them, so hits are
            // appended to whatever the lists already hold.
            int num = 0;
            // grid lines
            if (m_GridLines.Visible && m_GridLines.Enabled)
            {
                for (int i = 0; i < m_GridLines.Count; i++)
                {
                    LineObject li = m_GridLines[i];
                    if (li.Visible && li.Enabled)
                    {
                        // An item wholly inside the rectangle always counts. In AreaTouch mode, an
                        // item that only crosses the rectangle's border also counts, and the
                        // else-if keeps it from being added twice. In any other mode, full
                        // containment is required.
                        if (rect.IsInside(li))
                        {
                            m_SelectedGridLines.Add(li); num += 1;
                        }
                        else if (m_SelectMode == SelectModeEnum.AreaTouch)
                        {
                            if (rect.HasCrossPoint(li, false))
                            {
                                m_SelectedGridLines.Add(li); num += 1;
                            }
                        }
                    }
                }
            }
            // base lines
            if (m_BaseLines.Visible && m_BaseLines.Enabled)
            {
                for (int i = 0; i < m_BaseLines.Count; i++)
                {
                    LineObject li = m_BaseLines[i];
                    if (li.Visible && li.Enabled)
                    {
                        // Base lines follow the same inside-or-touching rule as grid lines,
                        // including the AreaTouch fallback.
                        if (rect.IsInside(li))
                        {
                            m_SelectedBaseLines.Add(li); num += 1;
                        }
                        else if (m_SelectMode == SelectModeEnum.AreaTouch)
                        {
                            if (rect.HasCrossPoint(li, false))
                            {
                                m_SelectedBaseLines.Add(li); num += 1;
                            }
                        }
                    }
                }
            }
            // points
            if (m_Points.Visible && m_Points.Enabled)
            {
                for (int i = 0; i < m_Points.Count; i++)
                {
                    PointObject p = m_Points[i];
                    if (p.Visible && p.Enabled)
                    {
                        // Points, circles, arcs, strings and dimensions are tested by containment
                        // alone, even in AreaTouch mode.
                        if (rect.IsInside(p))
                        {
                            m_SelectedPoints.Add(p); num += 1;
                        }
                    }
                }
            }
            // lines
            if (m_Lines.Visible && m_Lines.Enabled)
            {
                for (int i = 0; i < m_Lines.Count; i++)
                {
                    LineObject li = m_Lines[i];
                    if (li.Visible && li.Enabled)
                    {
                        // Ordinary lines use the same two-step test as grid and base lines.
                        if (rect.IsInside(li))
                        {
                            m_SelectedLines.Add(li); num += 1;
                        }
                        else if (m_SelectMode == SelectModeEnum.AreaTouch)
                        {
                            if (rect.HasCrossPoint(li, false))
                            {
                                m_SelectedLines.Add(li); num += 1;
                            }
                        }
                    }
                }
            }
            // polylines
            if (m_Polylines.Visible && m_Polylines.Enabled)
            {
                for (int i = 0; i < m_Polylines.Count; i++)
                {
                    PolylineObject pl = m_Polylines[i];
                    if (pl.Visible && pl.Enabled)
                    {
                        // Polylines use the same two-step test, which lets a partly enclosed
                        // polyline be picked in AreaTouch mode.
                        if (rect.IsInside(pl))
                        {
                            m_SelectedPolylines.Add(pl); num += 1;
                        }
                        else if (m_SelectMode == SelectModeEnum.AreaTouch)
                        {
                            if (rect.HasCrossPoint(pl, false))
                            {
                                m_SelectedPolylines.Add(pl); num += 1;
                            }
                        }
                    }
                }
            }
            // circles
            if (m_Circles.Visible && m_Circles.Enabled)
            {
                for (int i = 0; i < m_Circles.Count; i++)
                {
                    CircleObject ci = m_Circles[i];
                    if (ci.Visible && ci.Enabled)
                    {
                        // A circle is selected only when IsInside accepts the whole circle.
                        if (rect.IsInside(ci))
                        {
                            m_SelectedCircles.Add(ci); num += 1;
                        }
                    }
                }
            }
            // arcs
            if (m_Arcs.Visible && m_Arcs.Enabled)
            {
                for (int i = 0; i < m_Arcs.Count; i++)
                {
                    ArcObject ar = m_Arcs[i];
                    if (ar.Visible && ar.Enabled)
                    {
                        // Arcs are likewise tested by containment only.
                        if (rect.IsInside(ar))
                        {
                            m_SelectedArcs.Add(ar); num += 1;
                        }
                    }
                }
            }
            // rectangles
            if (m_Rectangles.Visible && m_Rectangles.Enabled)
            {
                for (int i = 0; i < m_Rectangles.Count; i++)
                {
                    RectangleObject re = m_Rectangles[i];
                    if (re.Visible && re.Enabled)
                    {
                        // Rectangle objects follow the inside-or-touching rule.
                        if (rect.IsInside(re))
                        {
                            m_SelectedRectangles.Add(re); num += 1;
                        }
                        else if (m_SelectMode == SelectModeEnum.AreaTouch)
                        {
                            if (rect.HasCrossPoint(re, false))
                            {
                                m_SelectedRectangles.Add(re); num += 1;
                            }
                        }
                    }
                }
            }
            // polygons
            if (m_Polygons.Visible && m_Polygons.Enabled)
            {
                for (int i = 0; i < m_Polygons.Count; i++)
                {
                    PolygonObject pg = m_Polygons[i];
                    if (pg.Visible && pg.Enabled)
                    {
                        // Polygons follow the inside-or-touching rule.
                        if (rect.IsInside(pg))
                        {
                            m_SelectedPolygons.Add(pg); num += 1;
                        }
                        else if (m_SelectMode == SelectModeEnum.AreaTouch)
                        {
                            if (rect.HasCrossPoint(pg, false))
                            {
                                m_SelectedPolygons.Add(pg); num += 1;
                            }
                        }
                    }
                }
            }
            // strings
            if (m_Strings.Visible && m_Strings.Enabled)
            {
                for (int i = 0; i < m_Strings.Count; i++)
                {
                    StringObject st = m_Strings[i];
                    if (st.Visible && st.Enabled)
                    {
                        // The text box is measured in pixels with a new Graphics from the panel
                        // and converted to world units by ConvertToWcs. It is then anchored at
                        // LeftTop, and this box, not the text's anchor point, must fit inside the
                        // selection.
                        Size s = st.GetSize(CreateGraphics());
                        SizeF size = ConvertToWcs(s);
                        RectangleObject sr = new RectangleObject(st.LeftTop, size);
                        if (rect.IsInside(sr))
                        {
                            m_SelectedStrings.Add(st); num += 1;
                        }
                    }
                }
            }
            // dimensions
            if (m_Dimensions.Visible && m_Dimensions.Enabled)
            {
                for (int i = 0; i < m_Dimensions.Count; i++)
                {
                    DimensionObject di = m_Dimensions[i];
                    if (di.Visible && di.Enabled)
                    {
                        // All three parts of the dimension must lie inside; a dimension that only
                        // partly overlaps is never selected, whatever the mode.
                        if (rect.IsInside(di.DimLine) && rect.IsInside(di.DimLeg1) && rect.IsInside(di.DimLeg2))
                        {
                            m_SelectedDimensions.Add(di); num += 1;
                        }
                    }
                }
            }
            // return number of selections
            return num;
        }

        /// <summary>
        /// Collects the grip points inside rect that a stretch moves, and returns how many new ones
        /// were added. The Contains check keeps any coordinate from being recorded twice. For
        /// example, if two lines share the corner (5,5) and both are inside, the corner is added
        /// once, counted once and marked once. Each new grip also gets a circle PointObject of size
        /// m_StretchPointSize in m_SelectedPoints, so it is drawn as selected.
        /// </summary>
        public int AddStretchPoints(RectangleObject rect)
        {
            int num = 0;
            // grid line
            if (m_GridLines.Visible && m_GridLines.Enabled)
            {
                for (int i = 0; i < m_GridLines.Count; i++)
                {
                    LineObject li = m_GridLines[i];
                    if (li.Visible && li.Enabled)
                    {
                        // The Contains test runs before the containment test, and each endpoint is
                        // judged on its own. A line with one end in the rectangle contributes just
                        // that end.
                        if (!m_StretchPoints.Contains(li.Start) && rect.IsInside(li.Start))
                        {
                            m_StretchPoints.Add(li.Start);
                            m_SelectedPoints.Add(new PointObject(li.Start, PointShapeEnum.Circle, m_StretchPointSize));
                            num += 1;
                        }
                        if (!m_StretchPoints.Contains(li.End) && rect.IsInside(li.End))
                        {
                            m_StretchPoints.Add(li.End);
                            m_SelectedPoints.Add(new PointObject(li.End, PointShapeEnum.Circle, m_StretchPointSize));
                            num += 1;
                        }
                    }
                }
            }
            // base line
            if (m_BaseLines.Visible && m_BaseLines.Enabled)
            {
                for (int i = 0; i < m_BaseLines.Count; i++)
                {
                    LineObject li = m_BaseLines[i];
                    if (li.Visible && li.Enabled)
                    {
                        // Base-line endpoints are gathered the same way as grid-line endpoints.
                        if (!m_StretchPoints.Contains(li.Start) && rect.IsInside(li.Start))
                        {
                            m_StretchPoints.Add(li.Start);
                            m_SelectedPoints.Add(new PointObject(li.Start, PointShapeEnum.Circle, m_StretchPointSize));
                            num += 1;
                        }
                        if (!m_StretchPoints.Contains(li.End) && rect.IsInside(li.End))
                        {
                            m_StretchPoints.Add(li.End);
                            m_SelectedPoints.Add(new PointObject(li.End, PointShapeEnum.Circle, m_StretchPointSize));
                            num += 1;
                        }
                    }
                }
            }
            // points
            if (m_Points.Visible && m_Points.Enabled)
            {
                for (int i = 0; i < m_Points.Count; i++)
                {
                    PointObject p = m_Points[i];
                    if (p.Visible && p.Enabled)
                    {
                        // A point object contributes its single coordinate.
                        if (!m_StretchPoints.Contains(p.Point) && rect.IsInside(p.Point))
                        {
                            m_StretchPoints.Add(p.Point);
                            m_SelectedPoints.Add(new PointObject(p.Point, PointShapeEnum.Circle, m_StretchPointSize));
                            num += 1;
                        }
                    }
                }
            }
            // lines
            if (m_Lines.Visible && m_Lines.Enabled)
            {
                for (int i = 0; i < m_Lines.Count; i++)
                {
                    LineObject li = m_Lines[i];
                    if (li.Visible && li.Enabled)
                    {
                        // Line endpoints are checked independently, exactly as for grid and base
                        // lines.
                        if (!m_StretchPoints.Contains(li.Start) && rect.IsInside(li.Start))
                        {
                            m_StretchPoints.Add(li.Start);
                            m_SelectedPoints.Add(new PointObject(li.Start, PointShapeEnum.Circle, m_StretchPointSize));
                            num += 1;
                        }
                        if (!m_StretchPoints.Contains(li.End) && rect.IsInside(li.End))
                        {
                            m_StretchPoints.Add(li.End);
                            m_SelectedPoints.Add(new PointObject(li.End, PointShapeEnum.Circle, m_StretchPointSize));
                            num += 1;
                        }
                    }
                }
            }
            // polylines
            if (m_Polylines.Visible && m_Polylines.Enabled)
            {
                for (int i = 0; i < m_Polylines.Count; i++)
                {
                    PolylineObject pl = m_Polylines[i];
                    if (pl.Visible && pl.Enabled)
                    {
                        // Every vertex of a polyline is a candidate grip, so a rectangle covering
                        // part of a polyline picks only the vertices it encloses.
                        for (int j = 0; j < pl.Points.Length; j++)
                        {
                            if (!m_StretchPoints.Contains(pl.Points[j]) && rect.IsInside(pl.Points[j]))
                            {
                                m_StretchPoints.Add(pl.Points[j]);
                                m_SelectedPoints.Add(new PointObject(pl.Points[j], PointShapeEnum.Circle, m_StretchPointSize));
                                num += 1;
                            }
                        }
                    }
                }
            }
            // circles
            if (m_Circles.Visible && m_Circles.Enabled)
            {
                for (int i = 0; i < m_Circles.Count; i++)
                {
                    CircleObject ci = m_Circles[i];
                    if (ci.Visible && ci.Enabled)
                    {
                        // A circle contributes only its centre as a grip. It does so only when the
                        // whole circle is inside the rectangle; a centre that lies inside is not
                        // enough on its own.
                        if (!m_StretchPoints.Contains(ci.Center) && rect.IsInside(ci))
                        {
                            m_StretchPoints.Add(ci.Center);
                            m_SelectedPoints.Add(new PointObject(ci.Center, PointShapeEnum.Circle, m_StretchPointSize));
                            num += 1;
                        }
                    }
                }
            }
            // arcs
            if (m_Arcs.Visible && m_Arcs.Enabled)
            {
                for (int i = 0; i < m_Arcs.Count; i++)
                {
                    ArcObject ar = m_Arcs[i];
                    if (ar.Visible && ar.Enabled)
                    {
                        // Arcs behave like circles: the centre becomes the grip, and only when
                        // IsInside accepts the whole arc.
                        if (!m_StretchPoints.Contains(ar.Center) && rect.IsInside(ar))
                        {
                            m_StretchPoints.Add(ar.Center);
                            m_SelectedPoints.Add(new PointObject(ar.Center, PointShapeEnum.Circle, m_StretchPointSize));
                            num += 1;
                        }
                    }
                }
            }
            // rectangles
            if (m_Rectangles.Visible && m_Rectangles.Enabled)
            {
                for (int i = 0; i < m_Rectangles.Count; i++)
                {
                    RectangleObject re = m_Rectangles[i];
                    if (re.Visible && re.Enabled)
                    {
                        // Each corner listed in Points is a separate candidate grip.
                        for (int j = 0; j < re.Points.Length; j++)
                        {
                            if (!m_StretchPoints.Contains(re.Points[j]) && rect.IsInside(re.Points[j]))
                            {
                                m_StretchPoints.Add(re.Points[j]);
                                m_SelectedPoints.Add(new PointObject(re.Points[j], PointShapeEnum.Circle, m_StretchPointSize));
                                num += 1;
                            }
                        }
                    }
                }
            }
            // polygons
            if (m_Polygons.Visible && m_Polygons.Enabled)
            {
                for (int i = 0; i < m_Polygons.Count; i++)
                {
                    PolygonObject pl = m_Polygons[i];
                    if (pl.Visible && pl.Enabled)
                    {
                        // Polygon vertices are handled like polyline vertices.
                        for (int j = 0; j < pl.Points.Length; j++)
                        {
                            if (!m_StretchPoints.Contains(pl.Points[j]) && rect.IsInside(pl.Points[j]))
                            {
                                m_StretchPoints.Add(pl.Points[j]);
                                m_SelectedPoints.Add(new PointObject(pl.Points[j], PointShapeEnum.Circle, m_StretchPointSize));
                                num += 1;
                            }
                        }
                    }
                }
            }
            // strings
            if (m_Strings.Visible && m_Strings.Enabled)
            {
                for (int i = 0; i < m_Strings.Count; i++)
                {
                    StringObject st = m_Strings[i];
                    if (st.Visible && st.Enabled)
                    {
                        // The text box is built the same way as in SetSelectedObject. The grip is
                        // the LeftTop anchor, but the condition is that the whole box fits in the
                        // rectangle.
                        Size s = st.GetSize(CreateGraphics());
                        SizeF size = ConvertToWcs(s);
                        RectangleObject sr = new RectangleObject(st.LeftTop, size);
                        if (!m_StretchPoints.Contains(st.LeftTop) && rect.IsInside(sr))
                        {
                            m_StretchPoints.Add(st.LeftTop);
                            m_SelectedPoints.Add(new PointObject(st.LeftTop, PointShapeEnum.Circle, m_StretchPointSize));
                            num += 1;
                        }
                    }
                }
            }
            // dimensions
            if (m_Dimensions.Visible && m_Dimensions.Enabled)
            {
                for (int i = 0; i < m_Dimensions.Count; i++)
                {
                    DimensionObject di = m_Dimensions[i];
                    if (di.Visible && di.Enabled)
                    {
                        // A dimension offers its Start and End points as grips, each tested on its
                        // own.
                        if (!m_StretchPoints.Contains(di.Start) && rect.IsInside(di.Start))
                        {
                            m_StretchPoints.Add(di.Start);
                            m_SelectedPoints.Add(new PointObject(di.Start, PointShapeEnum.Circle, m_StretchPointSize));
                            num += 1;
                        }
                        if (!m_StretchPoints.Contains(di.End) && rect.IsInside(di.End))
                        {
                            m_StretchPoints.Add(di.End);
                            m_SelectedPoints.Add(new PointObject(di.End, PointShapeEnum.Circle, m_StretchPointSize));
                            num += 1;
                        }
                    }
                }
            }
            // Coordinates that were already in m_StretchPoints before this call are not counted.
            return num;
        }

        /// <summary>
        /// method for finding a selected Point by point object
        /// </summary>
        /// <param name="point">pointf object</param>
        /// <returns>index</returns>
        private int GetSelectedPointIndex(PointF point)
        {
            // Uses two passes. The first keeps the nearest visible, enabled point closer than
            // m_MaxDistance, and its strict less-than keeps the earliest one on a tie. The second
            // pass runs only if some point is highlighted, and moves the answer to a highlighted
            // point whose distance equals that minimum. For example, if A (plain) and B
            // (highlighted) are both 2 units away, the first pass picks whichever comes first and
            // the second pass settles on B.
            int index = -1;
            if (m_Points.Visible && m_Points.Enabled)
            {
                bool flagHighLight = false;
                // Starting at float.MaxValue lets the first in-range distance replace it.
                float mindis = float.MaxValue;
                for (int i = 0; i < m_Points.Count; i++)
                {
                    PointObject p = m_Points[i];
                    if (p.Visible && p.Enabled)
                    {
                        // The flag is set by any highlighted point, however far away. The second
                        // pass still only matches one at the minimum distance.
                        if (p.HighLight) flagHighLight = true;
                        float dis = GetDistanceFromPointToPoint(point, p.Point);
                        if (dis < m_MaxDistance && dis < mindis)
                        {
                            mindis = dis;
                            index = i;
                        }
                    }
                }
                if (flagHighLight)
                {
                    for (int i = 0; i < m_Points.Count; i++)
                    {
                        PointObject p = m_Points[i];
                        if (p.Visible && p.Enabled)
                        {
                            if (p.HighLight)
                            {
                                float dis = GetDistanceFromPointToPoint(point, p.Point);
                                // The exact comparison works because the same call on the same
                                // inputs gives the same float as in the first pass. If several
                                // highlighted points tie, the last one in the list wins.
                                if (dis == mindis) index = i;
                            }
                        }
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// method for finding a selected gridline by point object
        /// </summary>
        /// <param name="point">pointf object</param>
        /// <returns>index</returns>
        private int GetSelectedGridLineIndex(PointF point)
        {
            // Same two-pass nearest-then-highlight rule as GetSelectedPointIndex, but distance is
            // measured to each grid-line segment with GetDistanceFromPointToLine.
            int index = -1;
            if (m_GridLines.Visible && m_GridLines.Enabled)
            {
                bool flagHighLight = false;
                float minDis = float.MaxValue;
                for (int i = 0; i < m_GridLines.Count; i++)
                {
                    LineObject li = m_GridLines[i];
                    if (li.Visible && li.Enabled)
                    {
                        if (li.HighLight) flagHighLight = true;
                        // The distance is to the finite segment, clamped at its ends, not to the
                        // infinite line.
                        float d = GetDistanceFromPointToLine(point, li);
                        if (d < m_MaxDistance && d < minDis)
                        {
                            minDis = d;
                            index = i;
                        }
                    }
                }
                if (flagHighLight)
                {
                    for (int i = 0; i < m_GridLines.Count; i++)
                    {
                        LineObject li = m_GridLines[i];
                        if (li.Visible && li.Enabled)
                        {
                            if (li.HighLight)
                            {
                                float d = GetDistanceFromPointToLine(point, li);
                                // Among grid lines tied at the minimum distance, a highlighted one
                                // replaces the first-pass pick.
                                if (d == minDis) index = i;
                            }
                        }
                    }
                }
            }
            return index;
        }
        /// <summary>
        /// method for finding a selected baseline by point object
        /// </summary>
        /// <param name="point">pointf object</param>
        /// <returns>index</returns>
        private int GetSelectedBaseLineIndex(PointF point)
        {
            // Same two-pass rule applied to m_BaseLines.
            int index = -1;
            if (m_BaseLines.Visible && m_BaseLines.Enabled)
            {
                bool flagHighLight = false;
                float minDis = float.MaxValue;
                for (int i = 0; i < m_BaseLines.Count; i++)
                {
                    LineObject li = m_BaseLines[i];
                    if (li.Visible && li.Enabled)
                    {
                        if (li.HighLight) flagHighLight = true;
                        float d = GetDistanceFromPointToLine(point, li);
                        if (d < m_MaxDistance && d < minDis)
                        {
                            minDis = d;
                            index = i;
                        }
                    }
                }
                if (flagHighLight)
                {
                    for (int i = 0; i < m_BaseLines.Count; i++)
                    {
                        LineObject li = m_BaseLines[i];
                        if (li.Visible && li.Enabled)
                        {
                            if (li.HighLight)
                            {
                                float d = GetDistanceFromPointToLine(point, li);
                                // A highlighted base line tied at the minimum distance takes
                                // precedence over an earlier plain one.
                                if (d == minDis) index = i;
                            }
                        }
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// method for get selected line
        /// </summary>
        /// <param name="point">pointf object</param>
        /// <param name="includeBaseLine">search base lines too</param>
        /// <param name="includeGridLine">search grid lines too</param>
        /// <param name="includeOtherLine">search sides of polylines, polygons, rectangles and dimension legs too</param>
        /// <param name="ignoreEnabled">accept disabled lines</param>
        /// <returns>lineobject</returns>
        private LineObject GetSelectedLine(PointF point, bool includeBaseLine, bool includeGridLine, bool includeOtherLine, bool ignoreEnabled = false)
        {
            // Returns the nearest line object itself rather than an index. A single running min_d
            // is shared across every collection searched, so the overall closest segment wins. On
            // an exact tie, the collection searched earlier keeps it: lines, then base lines, grid
            // lines, polyline segments, polygon sides, rectangle sides and dimension legs. There
            // is no highlight preference, and null means nothing lay within m_MaxDistance.
            float min_d = float.MaxValue;
            LineObject ret = null;
            if (m_Lines.Visible && m_Lines.Enabled)
            {
                for (int i = 0; i < m_Lines.Count; i++)
                {
                    LineObject li = m_Lines[i];
                    // ignoreEnabled relaxes only the per-item Enabled test. The collection itself
                    // must still be Visible and Enabled.
                    if (li.Visible && (ignoreEnabled || li.Enabled))
                    {
                        float d = GetDistanceFromPointToLine(point, li);
                        if (d < m_MaxDistance && d < min_d)
                        {
                            min_d = d;
                            ret = li;
                        }
                    }
                }
            }
            // Base lines are searched only when the caller asks for them.
            if (includeBaseLine && m_BaseLines.Visible && m_BaseLines.Enabled)
            {
                for (int i = 0; i < m_BaseLines.Count; i++)
                {
                    LineObject li = m_BaseLines[i];
                    if (li.Visible && (ignoreEnabled || li.Enabled))
                    {
                        float d = GetDistanceFromPointToLine(point, li);
                        if (d < m_MaxDistance && d < min_d)
                        {
                            min_d = d;
                            ret = li;
                        }
                    }
                }
            }
            // Grid lines are searched only when the caller asks for them.
            if (includeGridLine && m_GridLines.Visible && m_GridLines.Enabled)
            {
                for (int i = 0; i < m_GridLines.Count; i++)
                {
                    LineObject li = m_GridLines[i];
                    if (li.Visible && (ignoreEnabled || li.Enabled))
                    {
                        float d = GetDistanceFromPointToLine(point, li);
                        if (d < m_MaxDistance && d < min_d)
                        {
                            min_d = d;
                            ret = li;
                        }
                    }
                }
            }
            if (includeOtherLine)
            {
                if (m_Polylines.Visible && m_Polylines.Enabled)
                {
                    for (int i = 0; i < m_Polylines.Count; i++)
                    {
                        for (int j = 0; j < m_Polylines[i].Lines.Length; j++)
                        {
                            LineObject li = m_Polylines[i].Lines[j];
                            // For polylines, polygons and rectangles, the segment's own Visible
                            // flag is tested, and the owning shape's Enabled flag stands in for
                            // the segment's. The result is the segment object, not the owning
                            // shape.
                            if (li.Visible && (ignoreEnabled || m_Polylines[i].Enabled))
                            {
                                float d = GetDistanceFromPointToLine(point, li);
                                if (d < m_MaxDistance && d < min_d)
                                {
                                    min_d = d;
                                    ret = li;
                                }
                            }
                        }
                    }
                }
                if (m_Polygons.Visible && m_Polygons.Enabled)
                {
                    for (int i = 0; i < m_Polygons.Count; i++)
                    {
                        for (int j = 0; j < m_Polygons[i].Side.Length; j++)
                        {
                            LineObject li = m_Polygons[i].Side[j];
                            if (li.Visible && (ignoreEnabled || m_Polygons[i].Enabled))
                            {
                                float d = GetDistanceFromPointToLine(point, li);
                                if (d < m_MaxDistance && d < min_d)
                                {
                                    min_d = d;
                                    ret = li;
                                }
                            }
                        }
                    }
                }
                if (m_Rectangles.Visible && m_Rectangles.Enabled)
                {
                    for (int i = 0; i < m_Rectangles.Count; i++)
                    {
                        for (int j = 0; j < m_Rectangles[i].Side.Length; j++)
                        {
                            LineObject li = m_Rectangles[i].Side[j];
                            if (li.Visible && (ignoreEnabled || m_Rectangles[i].Enabled))
                            {
                                float d = GetDistanceFromPointToLine(point, li);
                                if (d < m_MaxDistance && d < min_d)
                                {
                                    min_d = d;
                                    ret = li;
                                }
                            }
                        }
                    }
                }
                // Dimension legs take part, but not the dimension line.
                if (m_Dimensions.Visible && m_Dimensions.Enabled)
                {
                    for (int i = 0; i < m_Dimensions.Count; i++)
                    {
                        // The dimension's own Visible and Enabled are both required here, so
                        // ignoreEnabled has no effect on legs.
                        if (m_Dimensions[i].Visible && m_Dimensions[i].Enabled)
                        {
                            LineObject li = m_Dimensions[i].DimLeg1;
                            float d = GetDistanceFromPointToLine(point, li);
                            if (d < m_MaxDistance && d < min_d)
                            {
                                min_d = d;
                                ret = li;
                            }
                            li = m_Dimensions[i].DimLeg2;
                            d = GetDistanceFromPointToLine(point, li);
                            if (d < m_MaxDistance && d < min_d)
                            {
                                min_d = d;
                                ret = li;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// method for finding selected line by point object
        /// </summary>
        /// <param name="point">pointf object</param>
        /// <returns>int</returns>
        private int GetSelectedLineIndex(PointF point)
        {
            // Nearest-then-highlight search over m_Lines, returning an index into that collection,
            // with the same rule as the point and grid-line finders.
            int index = -1;
            if (m_Lines.Visible && m_Lines.Enabled)
            {
                bool flagHighLight = false;
                float minDis = float.MaxValue;
                for (int i = 0; i < m_Lines.Count; i++)
                {
                    LineObject li = m_Lines[i];
                    if (li.Visible && li.Enabled)
                    {
                        if (li.HighLight) flagHighLight = true;
                        float d = GetDistanceFromPointToLine(point, li);
                        if (d < m_MaxDistance && d < minDis)
                        {
                            minDis = d;
                            index = i;
                        }
                    }
                }
                if (flagHighLight)
                {
                    for (int i = 0; i < m_Lines.Count; i++)
                    {
                        LineObject li = m_Lines[i];
                        if (li.Visible && li.Enabled)
                        {
                            if (li.HighLight)
                            {
                                float d = GetDistanceFromPointToLine(point, li);
                                // A highlighted line tied at the minimum distance overrides the
                                // first-pass choice.
                                if (d == minDis) index = i;
                            }
                        }
                    }
                }
            }
            return index;
        }
        /// <summary>
        /// method for finding a selected polyline by point object
        /// </summary>
        /// <param name="point">pointf object</param>
        /// <returns>index</returns>
        private int GetSelectedPolylineIndex(PointF point)
        {
            // A polyline's distance is the smallest distance to any of its segments, but the index
            // stored is the polyline's, so any segment picks the whole polyline.
            int index = -1;
            if (m_Polylines.Visible && m_Polylines.Enabled)
            {
                bool flagHighLight = false;
                float minDis = float.MaxValue;
                for (int i = 0; i < m_Polylines.Count; i++)
                {
                    PolylineObject pl = m_Polylines[i];
                    if (pl.Visible && pl.Enabled)
                    {
                        // The highlight flag comes from the polyline as a whole, not from its
                        // segments.
                        if (pl.HighLight) flagHighLight = true;
                        for (int j = 0; j < pl.Lines.Length; j++)
                        {
                            LineObject li = pl.Lines[j];
                            float d = GetDistanceFromPointToLine(point, li);
                            if (d < m_MaxDistance && d < minDis)
                            {
                                minDis = d;
                                index = i;
                            }
                        }
                    }
                }
                if (flagHighLight)
                {
                    for (int i = 0; i < m_Polylines.Count; i++)
                    {
                        PolylineObject pl = m_Polylines[i];
                        if (pl.Visible && pl.Enabled)
                        {
                            if (pl.HighLight)
                            {
                                // A highlighted polyline takes the index if any one of its
                                // segments ties the minimum found in the first pass.
                                for (int j = 0; j < pl.Lines.Length; j++)
                                {
                                    LineObject li = pl.Lines[j];
                                    float d = GetDistanceFromPointToLine(point, li);
                                    if (d == minDis) index = i;
                                }
                            }
                        }
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// method for finding a selected circle by point object
        /// </summary>
        /// <param name="point">pointf object</param>
        /// <returns>index</returns>
        private int GetSelectedCircleIndex(PointF point)
        {
            // A circle's distance is that of its outline: |distance to the centre - radius|.
            int index = -1;
            // Unlike the point and line finders, there is no highlight pass. For example, with
            // centre (0,0) and radius 10, a click at (13,0) scores 3 and a click at the centre
            // scores 10, so the interior is not a hit unless the radius is below m_MaxDistance.
            if (m_Circles.Visible && m_Circles.Enabled)
            {
                float minDis = float.MaxValue;
                for (int i = 0; i < m_Circles.Count; i++)
                {
                    CircleObject ci = m_Circles[i];
                    if (ci.Visible && ci.Enabled)
                    {
                        float d = Math.Abs(GetDistanceFromPointToPoint(point, ci.Center) - ci.Radius);
                        if (d < m_MaxDistance && d < minDis)
                        {
                            minDis = d;
                            index = i;
                        }
                    }
                }
            }
            return index;
        }
        /// <summary>
        /// method for finding a selected arc by point object
        /// </summary>
        /// <param name="point">pointf object</param>
        /// <returns>index</returns>
        private int GetSelectedArcIndex(PointF point)
        {
            // As for a circle, but only the span that DrawArcs draws counts: counter-clockwise from
            // StartAngle to EndAngle.
            int index = -1;
            if (m_Arcs.Visible && m_Arcs.Enabled)
            {
                float minDis = float.MaxValue;
                for (int i = 0; i < m_Arcs.Count; i++)
                {
                    ArcObject ar = m_Arcs[i];
                    if (ar.Visible && ar.Enabled)
                    {
                        // Angles are in degrees. offset is how far the click's direction, seen
                        // from the centre, lies past StartAngle, and adding 360 once moves a
                        // negative difference back into range.
                        float offset = new LineObject(ar.Center, point).GetAngle() - ar.StartAngle;
                        if (offset < 0) offset += 360f;
                        // For example, with StartAngle 350 and EndAngle 20 the sweep is -330 + 360
                        // = 30. A click at 5 degrees gives offset 15 and is within the span; a
                        // click at 40 degrees gives offset 50 and the arc is skipped.
                        float sweep = ar.EndAngle - ar.StartAngle;
                        if (sweep < 0) sweep += 360f;
                        if (offset > sweep) continue;
                        // Only clicks inside the span get here, and they are scored by distance to
                        // the arc's circle, as for circles.
                        float d = Math.Abs(GetDistanceFromPointToPoint(point, ar.Center) - ar.Radius);
                        if (d < m_MaxDistance && d < minDis)
                        {
                            minDis = d;
                            index = i;
                        }
                    }
                }
            }
            return index;
        }

        // method for creating a line by slope
        public static LineObject GetLine(float slope, PointF p)
        {
            // Builds a segment starting at p whose run along x is 100 units. For example, slope
            // 0.5 from (10,10) gives the end point (110,60).
            float x2, y2;
            float X = 100f;
            // With slope float.MaxValue the product overflows to infinity, which is why p2 is
            // replaced below.
            float Y = (float)(slope * X);
            x2 = (float)(p.X + X);
            y2 = (float)(p.Y + Y);
            PointF p2 = new PointF(x2, y2);
            // float.MaxValue is treated as vertical: the end point is placed 100 units along y
            // instead.
            if (slope == float.MaxValue)
            {
                p2 = new PointF(p.X, p.Y + X);
            }
            return new LineObject(p, p2);
        }
        // method for creating a arc
        public static ArcObject GetArc(PointF center, PointF start, PointF end)
        {
            // The radius comes from the centre-to-start distance only. The end point supplies just
            // its angle, so it need not lie on the circle.
            LineObject line1 = new LineObject(center, start);
            LineObject line2 = new LineObject(center, end);
            float r = line1.GetLength();
            // Both angles are measured at the centre, giving the start and end directions that
            // ArcObject receives.
            float a1 = line1.GetAngle(center);
            float a2 = line2.GetAngle(center);
            ArcObject arc = new ArcObject(center, r, a1, a2);
            return arc;
        }
        // method for creating a polygon by connecting line objects
        public static PolygonObject GetPolygon(List<LineObject> lines)
        {
            // Chains loose lines into a closed outline. lines must hold at least one element,
            // since lines[0] is read unguarded. The caller's list is sorted in place by LineSort
            // with CompareY set, and consumed lines are removed from it.
            LineSort sort = new LineSort();
            sort.CompareY = true;
            lines.Sort(sort);
            List<PointF> pList = new List<PointF>();
            LineObject current = lines[0];
            // The walk starts at the first sorted line, and its Left end becomes the first vertex.
            pList.Add(lines[0].Left);
            lines.Remove(current);
            // Caps the walk at 999 steps. If the cap is reached, flagOk stays true, so the
            // vertices gathered up to then are still used.
            int cycle = 999;
            int counter = 0;
            bool flagOk = true;
            while (lines.Count > 0)
            {
                counter++;
                if (counter > cycle) { break; }
                // A line for which IsContinue holds replaces current without adding a vertex, so
                // several lines can make up one side.
                LineObject next = lines.Find(l => l.IsContinue(current));
                if (next != null)
                {
                    current = next;
                    lines.Remove(current);
                }
                else
                {
                    // Otherwise a line for which IsConnect holds becomes the next side, and the
                    // corner between them is added as a vertex.
                    next = lines.Find(l => l.IsConnect(current));
                    if (next != null)
                    {
                        PointF p = current.GetCrossPoint(next);
                        // If the crossing point is already a vertex, the next line's Start is used
                        // instead, or failing that its End. This keeps the vertex list from
                        // repeating the same coordinate.
                        if (!pList.Contains(p)) pList.Add(p);
                        else if (!pList.Contains(next.Start)) pList.Add(next.Start);
                        else pList.Add(next.End);
                        current = next;
                        lines.Remove(current);
                    }
                    else
                    {
                        // A line that neither continues nor connects to current ends the walk with
                        // no polygon; the remaining lines stay in the caller's list.
                        flagOk = false;
                        break;
                    }
                }
            }
            // A chain that yields fewer than three vertices also returns null.
            if (flagOk && pList.Count >= 3)
            {
                PointF[] pp = pList.ToArray();
                PolygonObject pg = new PolygonObject(pp);
                return pg;
            }
            else return null;
        }

        // method for getting distance from a point to a point
        public static float GetDistanceFromPtoP(PointF p1, PointF p2)
        {
            // Plain Euclidean distance; for example (0,0) to (3,4) is 5.
            float dx = p2.X - p1.X;
            float dy = p2.Y - p1.Y;
            return (float)System.Math.Sqrt(dx * dx + dy * dy);
        }
        // method for getting distance from a point to a line
        public static float GetDistanceFromPtoL(PointF point, LineObject line)
        {
            // Projects the point onto the segment and clamps the parameter to [0,1], so beyond
            // either end the distance is to the nearer endpoint. For example, with segment
            // (0,0)-(10,0): the point (4,3) gives tt = 0.4, foot (4,0) and distance 3, while
            // (15,3) gives tt = 1.5, clamped to 1, foot (10,0) and distance about 5.83.
            float d1 = line.Ex - line.Sx;
            float d2 = line.Ey - line.Sy;
            float l2 = d1 * d1 + d2 * d2;
            float t = d1 * (line.Sx - point.X) + d2 * (line.Sy - point.Y);
            float tt = -t / l2;
            if (tt < 0f) tt = 0f;
            else if (tt > 1f) tt = 1f;
            float x = tt * d1 + line.Sx;
            float y = tt * d2 + line.Sy;
            return (float)System.Math.Sqrt((x - point.X) * (x - point.X) + (y - point.Y) * (y - point.Y));
        }
        // method for getting distance from a line to a line
        public static float GetDistanceFromLtoL(LineObject line1, LineObject line2)
        {
            // Only near-parallel lines, whose slopes differ by less than 0.01, are measured; any
            // other pair returns the sentinel -1.
            if (System.Math.Abs(line1.Slope - line2.Slope) >= 0.01f) return -1f;
            PointF point = line1.Start;
            float d1 = line2.Ex - line2.Sx;
            float d2 = line2.Ey - line2.Sy;
            float l2 = d1 * d1 + d2 * d2;
            float t = d1 * (line2.Sx - point.X) + d2 * (line2.Sy - point.Y);
            // tt is not clamped here, so this is the perpendicular distance from line1.Start to
            // the infinite line through line2. For example, line2 (0,0)-(10,0) and line1 starting
            // at (20,5) give tt = 2, foot (20,0) and distance 5.
            float tt = -t / l2;
            float x = tt * d1 + line2.Sx;
            float y = tt * d2 + line2.Sy;
            return (float)System.Math.Sqrt((x - point.X) * (x - point.X) + (y - point.Y) * (y - point.Y));
        }
        /// <summary>
        /// method for getting distance from a pointf objrct to a pointf oject
        /// </summary>
        /// <returns>float</returns>
        public float GetDistanceFromPointToPoint(PointF p1, PointF p2)
        {
            // Instance counterpart of GetDistanceFromPtoP, with the same formula.
            float dx = p2.X - p1.X;
            float dy = p2.Y - p1.Y;
            return (float)System.Math.Sqrt(dx * dx + dy * dy);
        }
        /// <summary>
        /// method for getting distance from a point object to a line object
        /// </summary>
        /// <returns>float</returns>
        public float GetDistanceFromPointToLine(PointF point, LineObject line)
        {
            // Instance counterpart of GetDistanceFromPtoL with the same clamped projection; the
            // pickers in this file call this one.
            float d1 = line.Ex - line.Sx;
            float d2 = line.Ey - line.Sy;
            float l2 = d1 * d1 + d2 * d2;
            float t = d1 * (line.Sx - point.X) + d2 * (line.Sy - point.Y);
            float tt = -t / l2;
            if (tt < 0f) tt = 0f;
            else if (tt > 1f) tt = 1f;
            float x = tt * d1 + line.Sx;
            float y = tt * d2 + line.Sy;
            return (float)System.Math.Sqrt((x - point.X) * (x - point.X) + (y - point.Y) * (y - point.Y));
        }

        /// <summary>
        /// method for getting distance from a line object to a line object
        /// </summary>
        /// <returns>float</returns>
        public float GetDistanceFromLineToLine(LineObject line1, LineObject line2)
        {
            // Instance counterpart of GetDistanceFromLtoL: it returns -1 for non-parallel lines,
            // and otherwise measures to the infinite line without clamping.
            if (System.Math.Abs(line1.Slope - line2.Slope) >= 0.01f) return -1f;
            PointF point = line1.Start;
            float d1 = line2.Ex - line2.Sx;
            float d2 = line2.Ey - line2.Sy;
            float l2 = d1 * d1 + d2 * d2;
            float t = d1 * (line2.Sx - point.X) + d2 * (line2.Sy - point.Y);
            float tt = -t / l2;
            float x = tt * d1 + line2.Sx;
            float y = tt * d2 + line2.Sy;
            return (float)System.Math.Sqrt((x - point.X) * (x - point.X) + (y - point.Y) * (y - point.Y));
        }

        /// <summary>
        /// method for getting angle of 2 lines by lines and cross-points
        /// </summary>
        public static float GetAngleOfLines(LineObject line1, LineObject line2, PointF p1, PointF p2)
        {
            // Each line's angle is measured at its own given point, and the difference is folded
            // into 0 to 180. For example, angles 30 and 300 differ by 270, which folds to 90.
            float a1 = line1.GetAngle(p1);
            float a2 = line2.GetAngle(p2);
            float a = System.Math.Abs(a1 - a2);
            if (a > 180f) a = 360f - a;
            return a;
        }
        /// <summary>
        /// method for getting angle of 2 lines by lines
        /// </summary>
        public static float GetAngleOfLines(LineObject line1, LineObject line2)
        {
            // The crossing point decides which halves of the lines are compared. float.Equals
            // treats NaN as equal to NaN, so this test catches the no-crossing case, which returns
            // 0.
            PointF p = line1.GetCrossPoint(line2, true);
            if (p.X.Equals(float.NaN)) return 0;
            LineObject pick1 = line1.Clone(); LineObject pick2 = line2.Clone();
            // If the crossing lies away from both ends of line1, that line is cut to run from its
            // farther endpoint to the crossing. The angle then follows the longer half rather than
            // whichever end happens to be Start.
            if (!pick1.Start.Equals(p) && !pick1.End.Equals(p))
            {
                if (GetDistanceFromPtoP(p, line1.Start) < GetDistanceFromPtoP(p, line1.End))
                    pick1 = new LineObject(line1.End, p);
                else pick1 = new LineObject(line1.Start, p);
            }
            // line2 gets the same trimming, so both directions are taken from the crossing point
            // outward.
            if (!pick2.Start.Equals(p) && !pick2.End.Equals(p))
            {
                if (GetDistanceFromPtoP(p, line2.Start) < GetDistanceFromPtoP(p, line2.End))
                    pick2 = new LineObject(line2.End, p);
                else pick2 = new LineObject(line2.Start, p);
            }
            // Both angles are read at the crossing, and the difference is folded into 0 to 180 as
            // in the other overload.
            float a1 = pick1.GetAngle(p); float a2 = pick2.GetAngle(p);
            float a = System.Math.Abs(a1 - a2);
            if (a > 180f) a = 360f - a;
            return a;
        }

        /// <summary>
        /// method for clacutaing rotated lins
        /// </summary>
        public static LineObject GetRotatedLine(LineObject line, PointF center, float angle)
        {
            // A zero angle returns the same LineObject instance, not a copy. Any other angle
            // builds a new line from both endpoints rotated about center by GetRotatedPoint.
            if (angle == 0) return line;
            PointF p1 = GetRotatedPoint(line.Start, center, angle);
            PointF p2 = GetRotatedPoint(line.End, center, angle);
            return new LineObject(p1, p2);
        }
    }
}
