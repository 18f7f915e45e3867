/*
 * Finishes the canvas's mouse gestures when a button is released. A drag zoom started in
 * OnMouseDown is completed first. Otherwise a left release, or any release when m_UseRightClick is
 * set, is converted to world coordinates, snapped, and handed to the tool chosen by m_Mode, while
 * a plain right release cancels pending work for some modes. Tools keep their progress between
 * releases in shared fields such as m_PointBuffer, m_LineBuffer, m_SpecifyPoint, m_DeformPolygons,
 * m_StringBuffer and m_TableTemp, which OnMouseDown and OnMouseMove also read or fill. A finished
 * tool edits the drawing's collections directly and raises events such as the Before, Drawn,
 * Moved, Copied, Selected or Finish ones.
 */
using System;
using System.Runtime;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.IO.Ports;
using System.Security.Cryptography;

namespace SYRALIO
{
    public partial class DrawingPanel : PictureBox
    {
        /// <summary>
        /// Drives every click-based tool of the canvas on mouse release. Each tool gathers its
        /// clicks in m_PointBuffer, m_LineBuffer, m_SpecifyPoint or m_StringBuffer and finishes
        /// only when enough clicks are collected, so a tool's state spans several calls. Any
        /// exception is rethrown as an ApplicationException carrying only the message, so the
        /// original exception type and stack trace do not reach the caller.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Methods called further down, such as OnLineDrawn or OnFinishTrimming, run inside
            // this try. An exception thrown from them also comes out of OnMouseUp as an
            // ApplicationException, after whatever buffer or collection changes came before it.
            try
            {
                // Calling the base first raises the control's MouseUp event before any tool runs,
                // so MouseUp subscribers see the buffers and collections as they were before this
                // release.
                base.OnMouseUp(e);
                // A drag zoom is finished on release whatever button was used; the flag is always
                // reset and the handler returns, so no tool sees this release.
                if (m_DragZoom)
                {
                    // Only acts when a press already stored the first corner; with an empty buffer
                    // the drag is cancelled without zooming.
                    if (m_AreaZoomBuffer.Count > 0)
                    {
                        // The release position, which after a drag differs from the press that
                        // OnMouseDown stored as the first corner.
                        Point p = new Point(e.X, e.Y);
                        // ConvertToWcs turns the pixel into drawing coordinates, so this corner is
                        // stored in the same units as the one OnMouseDown added.
                        PointF wp = ConvertToWcs(p);
                        // The press added index 0 to an empty buffer, so this release adds index
                        // 1.
                        m_AreaZoomBuffer.Add(wp);
                        // The corners are taken back to screen pixels so the zoom factor can be
                        // compared against the control's Width and Height, which are in pixels.
                        Point backPoint1 = ConvertToUcs(m_AreaZoomBuffer[0].Point);
                        // ConvertToUcs yields integer pixels, so a drag that stays within the same
                        // pixel gives two equal corners and a rectangle with zero width or height.
                        Point backPoint2 = ConvertToUcs(m_AreaZoomBuffer[1].Point);
                        // The pixel rectangle spanned by the two corners, against which the fit
                        // ratios below are measured.
                        Rectangle rect = GetRectangle(backPoint1, backPoint2);
                        // A zero width or height would divide by zero in the scale ratio below, so
                        // a flat rectangle is not zoomed.
                        if (rect.Width != 0 && rect.Height != 0)
                        {
                            // The band that OnMouseMove draws from the first corner is erased
                            // before the zoom changes the view under it.
                            m_RectRubberBand.Erase();
                            // Emptied only on success, so the next drag zoom starts by storing a
                            // fresh first corner.
                            m_AreaZoomBuffer.Clear();
                            // Centre of the box in pixels, with integer halving: a box at Left 100
                            // with Width 201 has its centre X at 100 + 100 = 200.
                            Point center = new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
                            // Both operands are cast, so the division is done in floating point;
                            // integer 800 / 300 would give 2 instead of about 2.67.
                            float ws = (float)Width / (float)rect.Width;
                            float hs = (float)Height / (float)rect.Height;
                            // The smaller of the two ratios is used so the whole rectangle fits.
                            // For a 800x600 control and a 200x100 box, ws is 4 and hs is 6, so s
                            // is 4.
                            float s = ws;
                            if (hs < ws) s = hs;
                            // The fit ratio is passed negated, together with the same 1.2 and
                            // 0.833 step factors that OnMouseWheel uses. How the sign and factors
                            // are read is up to Zoom, and the two-click path below makes the
                            // identical call.
                            Zoom(center, -s, 1.2f, 0.833f);
                            // The area zoom ends here as after the second of two clicks.
                            m_AreaZoom = false;
                        }
                        else
                        {
                            // Drops the degenerate second corner and keeps the first, so the next
                            // release can try again.
                            m_AreaZoomBuffer.Remove(1);
                        }
                    }
                    m_DragZoom = false;
                    return;
                }
                // Right-button releases are passed on to some Drawn events as the isSub flag.
                bool isSub = e.Button == MouseButtons.Right;
                // With m_UseRightClick set, every button runs the tool branch below and the cancel
                // branch for a plain right click is never reached.
                if (e.Button == MouseButtons.Left || m_UseRightClick)
                {
                    // The same pixel as e.Location. It feeds the world conversion, the snap search
                    // and several pick methods below.
                    Point p = new Point(e.X, e.Y);
                    PointF wp = ConvertToWcs(p);
                    // m_ClickPoint gets the raw, unsnapped world point on every release that
                    // reaches here, even when the snap fails next and no tool acts.
                    m_ClickPoint = wp;
                    // In dimension mode, once both end points are stored, this click's raw world
                    // position becomes the placement point of the dimension line; the
                    // DrawDimension case below uses it as the trigger to finish.
                    if (m_Mode == ModeEnum.DrawDimension && m_PointBuffer.Count == 2)
                    {
                        // The placement uses wp, the raw click, so it is not moved onto a snap
                        // point the way the two end points are. It is stored before the snap
                        // check, so it is written even on a click that is then ignored.
                        m_DimPoint = wp;
                    }
                    // The snap works from the pixel position. The NaN test that follows uses
                    // float.Equals, which, unlike the == operator, reports NaN as equal to NaN, so
                    // it does detect a missing snap point.
                    PointF mp = GetSnapPoint(p);
                    // A NaN snap result means no usable snap point was found, and the click is
                    // ignored for every mode.
                    if (mp.X.Equals(float.NaN) || mp.Y.Equals(float.NaN)) return;
                    // Distance in world units between where the user clicked and the snapped
                    // point; many drawing modes reject the click when it exceeds m_MaxDistance.
                    float snapDistance = (float)Math.Sqrt(Math.Pow(wp.X - mp.X, 2) + Math.Pow(wp.Y - mp.Y, 2));
                    // -1 stands for no pick, and the cases compare it with 0 before indexing. The
                    // snapDistance above is a plain Euclidean distance: a click at (3,4) whose
                    // snap point is (0,0) gives 5, which an m_MaxDistance of 4 would reject.
                    int selectedIndex = -1;
                    // Filled by GetSelectedLine in the trim and measuring cases. A null result
                    // makes those cases return at once and keeps any first pick they already
                    // buffered.
                    LineObject selectedLine = null;
                    // Area zoom by two separate clicks: the first stores a corner, the second
                    // completes the rectangle. This is checked before any drawing mode, so a
                    // pending zoom swallows the click.
                    if (m_AreaZoom)
                    {
                        // When the buffer is empty, OnMouseDown stores the first corner and flags
                        // a drag zoom, so that release goes through the branch above. This branch
                        // serves the next click: after a release on the press spot leaves one
                        // corner, the following press adds nothing and its release lands in the
                        // else path below.
                        if (m_AreaZoomBuffer.Count == 0)
                        {
                            // Stores the first corner when none is buffered, for a release that
                            // did not come through the drag-zoom branch.
                            m_AreaZoomBuffer.Add(wp);
                        }
                        else
                        {
                            // Second corner of the two-click zoom. From here the steps repeat the
                            // drag path: back to pixels, reject a flat box, find the centre and
                            // the fit ratio, then call Zoom.
                            m_AreaZoomBuffer.Add(wp);
                            Point backPoint1 = ConvertToUcs(m_AreaZoomBuffer[0].Point);
                            Point backPoint2 = ConvertToUcs(m_AreaZoomBuffer[1].Point);
                            Rectangle rect = GetRectangle(backPoint1, backPoint2);
                            if (rect.Width != 0 && rect.Height != 0)
                            {
                                m_RectRubberBand.Erase();
                                m_AreaZoomBuffer.Clear();
                                Point center = new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
                                // For a 1000 by 500 control and a 250 by 250 pixel box, ws is 4
                                // and hs is 2, so hs is the smaller and the factor passed on is 2.
                                float ws = (float)Width / (float)rect.Width;
                                float hs = (float)Height / (float)rect.Height;
                                float s = ws;
                                if (hs < ws) s = hs;
                                Zoom(center, -s, 1.2f, 0.833f);
                            }
                            else
                            {
                                // A degenerate second corner is dropped, yet m_AreaZoom is still
                                // cleared below, so the mode ends with the first corner left in
                                // the buffer.
                                m_AreaZoomBuffer.Remove(1);
                            }
                            m_AreaZoom = false;
                        }
                        // Returning here skips both the panel move and resize finish below and
                        // every tool. OnMouseDown likewise returns before starting a panel move or
                        // resize while area zoom is on.
                        return;
                    }
                    // Ends a resize of the control itself. OnSizeFixed fires only if a resize
                    // really ran and the size changed.
                    if (m_AllowResize)
                    {
                        // Repaints after a possible resize. This block and the move block below do
                        // not return, so once the panel's own drag is finished the release still
                        // goes on to the tool selected by m_Mode.
                        Invalidate();
                        // Size.Equals compares width and height by value, so a drag that ends at
                        // the starting size raises no OnSizeFixed even though OnMouseMove set
                        // m_IsResizing.
                        if (m_IsResizing && !Size.Equals(m_PrevSize)) OnSizeFixed(Size);
                        // All three flags are cleared so the next OnMouseMove with the button up
                        // does not keep resizing. OnMouseDown sets either m_IsResizable or
                        // m_IsDragable per press, so both are reset here.
                        m_IsResizing = false;
                        m_IsDragable = false;
                        m_IsResizable = false;
                        // The hover cursor is chosen again by GetCursor on the next OnMouseMove.
                        Cursor = Cursors.Default;
                    }
                    // Ends a move of the control itself. OnLocationFixed fires only if a move
                    // really ran and the location changed.
                    if (m_AllowMove)
                    {
                        Invalidate();
                        // The panel's Location is compared with m_PrevLocation, saved at the
                        // press; a move that ends where it started fires nothing.
                        if (m_IsMoving && !Location.Equals(m_PrevLocation)) OnLocationFixed(Location);
                        m_IsDragable = false;
                        m_IsMoving = false;
                        this.Cursor = Cursors.Default;
                    }
                    // Whole-side deform: every polygon in m_DeformPolygons has its matching side
                    // in m_DeformSides at the same index, and both ends of that side are shifted
                    // by the offset from the specify point to this click.
                    if (m_Mode == ModeEnum.Deform)
                    {
                        // OnMouseDown fills m_SpecifyPoint only when the press found at least one
                        // polygon, so a release after a press on empty space just repaints.
                        if (m_SpecifyPoint.Count > 0)
                        {
                            // Offset of the snapped release from the snapped press: going from
                            // (10,10) to (15,7) gives (5,-3).
                            float xOffset = mp.X - m_SpecifyPoint[0].X;
                            float yOffset = mp.Y - m_SpecifyPoint[0].Y;
                            // A zero offset leaves all buffers intact, so the deform stays pending
                            // for another click.
                            if (xOffset != 0 || yOffset != 0)
                            {
                                // Raised before any point changes so a handler can record the
                                // prior state.
                                OnPolygonBeforeDeform();
                                // Becomes true once the loop edits a polygon, so the deformed
                                // event below fires exactly when m_DeformPolygons was not empty.
                                bool add = false;
                                for (int i = 0; i < m_DeformPolygons.Count; i++)
                                {
                                    // OnMouseDown fills the two lists in step, each polygon with
                                    // its nearest side at the same index, so index i pairs them.
                                    PolygonObject po = m_DeformPolygons[i];
                                    LineObject itsDuplicated = m_DeformSides[i];
                                    // The side shifted by the offset: a side from (0,0) to (10,0)
                                    // moved by (0,5) becomes (0,5) to (10,5).
                                    PointF ns = new PointF(itsDuplicated.Sx + xOffset, itsDuplicated.Sy + yOffset);
                                    PointF ne = new PointF(itsDuplicated.Ex + xOffset, itsDuplicated.Ey + yOffset);
                                    LineObject nl = new LineObject(ns, ne);
                                    // Vertices are matched by exact float equality with the side's
                                    // end points; a vertex that differs by rounding is not moved.
                                    // A copy is edited, so the undo snapshot keeps the old points.
                                    PointF[] pts = (PointF[])po.Points.Clone();
                                    // Example: the square (0,0),(10,0),(10,10),(0,10) with its
                                    // bottom side moved by (0,5) becomes
                                    // (0,5),(10,5),(10,10),(0,10). The copy has the same length as
                                    // the original, so this mode never changes the vertex count.
                                    for (int j = 0; j < po.Points.Length; j++)
                                    {
                                        // Start is tested before End, so a vertex equal to both
                                        // takes only the shifted start.
                                        if (po.Points[j] == itsDuplicated.Start) pts[j] = nl.Start;
                                        else if (po.Points[j] == itsDuplicated.End) pts[j] = nl.End;
                                    }
                                    // Assigned back through the Points setter after editing the
                                    // array.
                                    po.Points = pts;
                                    add = true;
                                }
                                if (add)
                                {
                                    // Index array in the same order as m_DeformPolygons. It is
                                    // built after all the edits, so each entry is looked up in
                                    // m_Polygons as it stands now.
                                    int[] pgIndexes = new int[m_DeformPolygons.Count];
                                    for (int i = 0; i < m_DeformPolygons.Count; i++)
                                    {
                                        // The event receives the indexes in m_Polygons; a polygon
                                        // no longer in that collection reports -1.
                                        pgIndexes[i] = m_Polygons.IndexOf(m_DeformPolygons[i]);
                                    }
                                    // Raised once for the whole batch, after the
                                    // OnPolygonBeforeDeform call above.
                                    OnPolygonDeformed(pgIndexes);
                                }
                                // All deform state is reset together so the next deform starts
                                // from empty buffers.
                                m_DeformPolygons.Clear();
                                m_DeformSides.Clear();
                                m_SpecifyPoint.Clear();
                                // The line selection is cleared along with the deform state.
                                // DeformPartial puts its side there, and any lines selected before
                                // are dropped too.
                                m_SelectedLines.Clear();
                                // Removes the band that OnMouseMove draws from the specify point.
                                m_LineRubberBand.Erase();
                            }
                        }
                        // Runs on every Deform release, including a zero offset or no pending
                        // set-up. The return keeps the release away from the mode switch below.
                        Invalidate();
                        return;
                    }
                    else if (m_Mode == ModeEnum.DeformPartial)
                    {
                        // DeformPartial takes four clicks: side start, side end, a reference point
                        // and the target point. The buffers filled so far tell which step this
                        // click is.
                        if (m_PointBuffer.Count == 0)
                        {
                            // Snapped start of the side. OnMouseMove draws a band from it while
                            // m_PointBuffer holds just this one point.
                            m_PointBuffer.Add(mp);
                        }
                        else if (m_DeformPolygons.Count == 0)
                        {
                            // A zero-length side is refused; the second click must differ from the
                            // first.
                            if (mp.Equals(m_PointBuffer[0].Point)) return;
                            // The band from the first point is erased once the second point is
                            // accepted.
                            m_LineRubberBand.Erase();
                            m_PointBuffer.Add(mp);
                            // The side is built from the two snapped clicks and need not match a
                            // polygon edge exactly; IsDuplicate decides later which edges it lies
                            // on.
                            LineObject dLine = new LineObject(m_PointBuffer[0].Point, m_PointBuffer[1].Point);
                            // Polygons are looked up near the midpoint of the side with a
                            // tolerance of 200 world units.
                            List<PolygonObject> pgbuffer = GetSelectedPolygons(dLine.MidPoint, 200f);
                            // Every polygon the lookup returns is deformed by the same side, so
                            // one side can reshape several neighbouring polygons.
                            m_DeformPolygons.AddRange(pgbuffer);
                            // Only one side is stored; the fourth click reads it as
                            // m_DeformSides[0].
                            m_DeformSides.Add(dLine);
                            // The side is highlighted only when at least one polygon was found;
                            // otherwise it is dropped and the next click starts a new side.
                            if (m_DeformPolygons.Count > 0 && m_DeformSides.Count > 0)
                            {
                                // Putting the side into m_SelectedLines draws it highlighted until
                                // the deform finishes or a zero move ends it.
                                m_SelectedLines.Add(m_DeformSides[0]);
                                Invalidate();
                            }
                            else
                            {
                                // m_DeformPolygons is empty on this path, so clearing the points
                                // and the side is enough to start over with a new first click.
                                m_PointBuffer.Clear();
                                m_DeformSides.Clear();
                            }
                        }
                        else
                        {
                            if (m_SpecifyPoint.Count == 0)
                            {
                                // Reference point. The offset applied later is measured from it,
                                // and OnMouseMove now draws the band from it instead of from the
                                // side's start.
                                m_SpecifyPoint.Add(mp);
                            }
                            else
                            {
                                // The same offset rule as the whole-side deform: reference (2,2)
                                // and target (2,6) give (0,4).
                                float xOffset = mp.X - m_SpecifyPoint[0].X;
                                float yOffset = mp.Y - m_SpecifyPoint[0].Y;
                                if (xOffset != 0 || yOffset != 0)
                                {
                                    // Raised before any outline changes, so a handler can take a
                                    // snapshot.
                                    OnPolygonBeforeDeform();
                                    // The original, unshifted side. It is matched against the
                                    // polygon edges and supplies the two ends that are spliced in
                                    // next to the shifted copy.
                                    LineObject itsDuplicated = m_DeformSides[0];
                                    // The side shifted by the offset; its Left and Right ends are
                                    // spliced in next to the original side's ends.
                                    LineObject dLine = new LineObject(new PointF(itsDuplicated.Sx + xOffset, itsDuplicated.Sy + yOffset), new PointF(itsDuplicated.Ex + xOffset, itsDuplicated.Ey + yOffset));
                                    bool add = false;
                                    for (int i = 0; i < m_DeformPolygons.Count; i++)
                                    {
                                        PolygonObject po = m_DeformPolygons[i];
                                        // Where the side lies relative to the polygon decides the
                                        // winding: for Inner or RightSide the new side is added
                                        // left to right, otherwise right to left, so the outline
                                        // does not cross itself.
                                        PolygonLocationEnum loc = po.GetDuplicatedLocation(itsDuplicated);
                                        // A new vertex list is built, so the polygon can gain
                                        // vertices: each matching edge contributes three to five
                                        // points.
                                        List<PointF> pts = new List<PointF>();
                                        for (int j = 0; j < po.Points.Length; j++)
                                        {
                                            PointF pj = po.Points[j];
                                            // The edge from the last vertex wraps back to vertex
                                            // 0, so the closing edge is also tested.
                                            PointF pk = po.Points[0];
                                            if (j < po.Points.Length - 1) pk = po.Points[j + 1];
                                            // ljk is the edge from vertex j to the next one; it is
                                            // compared with the side just below.
                                            LineObject ljk = new LineObject(pj, pk);
                                            // An edge that IsDuplicate matches with the side adds
                                            // the points of the detour in one of the branches
                                            // below. Any other edge adds only its own start
                                            // vertex, in the else branch.
                                            if (ljk.IsDuplicate(itsDuplicated))
                                            {
                                                // The edge shares its left end with the side, so
                                                // only the right part of the side is on this edge
                                                // and the old left end is not re-added.
                                                if (ljk.Left == itsDuplicated.Left)
                                                {
                                                    // Shared Left end, Inner or RightSide: the shifted
                                                    // side replaces the old Left corner, then the
                                                    // outline returns to the side's Right end on the
                                                    // original edge.
                                                    if (loc == PolygonLocationEnum.Inner || loc == PolygonLocationEnum.RightSide)
                                                    {
                                                        pts.Add(dLine.Left);
                                                        pts.Add(dLine.Right);
                                                        pts.Add(itsDuplicated.Right);
                                                    }
                                                    else
                                                    {
                                                        // Shared Left end, other locations: the points are
                                                        // listed from the edge's Right end backwards, and
                                                        // the old Left corner is again replaced by the
                                                        // shifted side.
                                                        pts.Add(ljk.Right);
                                                        pts.Add(itsDuplicated.Right);
                                                        pts.Add(dLine.Right);
                                                        pts.Add(dLine.Left);
                                                    }
                                                }
                                                else if (ljk.Right == itsDuplicated.Right)
                                                {
                                                    if (loc == PolygonLocationEnum.Inner || loc == PolygonLocationEnum.RightSide)
                                                    {
                                                        // Shared Right end: the outline runs from the edge's
                                                        // Left end to the side's Left end, then along the
                                                        // shifted side, whose Right end replaces the old
                                                        // corner.
                                                        pts.Add(ljk.Left);
                                                        pts.Add(itsDuplicated.Left);
                                                        pts.Add(dLine.Left);
                                                        pts.Add(dLine.Right);
                                                    }
                                                    else
                                                    {
                                                        // Mirrored order for the shared Right end; the list
                                                        // ends at the side's Left end on the original edge.
                                                        pts.Add(dLine.Right);
                                                        pts.Add(dLine.Left);
                                                        pts.Add(itsDuplicated.Left);
                                                    }
                                                }
                                                else
                                                {
                                                    // Worked case for Inner or RightSide with neither
                                                    // end shared: with ljk.Left at (0,0), side Left
                                                    // (4,0), side Right (6,0) and an offset of (0,-2),
                                                    // the points added are (0,0), (4,0), (4,-2), (6,-2),
                                                    // (6,0), which cut a notch into the edge.
                                                    if (loc == PolygonLocationEnum.Inner || loc == PolygonLocationEnum.RightSide)
                                                    {
                                                        pts.Add(ljk.Left);
                                                        pts.Add(itsDuplicated.Left);
                                                        pts.Add(dLine.Left);
                                                        pts.Add(dLine.Right);
                                                        pts.Add(itsDuplicated.Right);
                                                    }
                                                    else
                                                    {
                                                        // Mirrored order for the other locations. With the
                                                        // same numbers and ljk.Right at (10,0), the points
                                                        // are (10,0), (6,0), (6,-2), (4,-2), (4,0).
                                                        pts.Add(ljk.Right);
                                                        pts.Add(itsDuplicated.Right);
                                                        pts.Add(dLine.Right);
                                                        pts.Add(dLine.Left);
                                                        pts.Add(itsDuplicated.Left);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Vertices that coincide with the side's ends are
                                                // skipped because the edge branches above already
                                                // add them.
                                                if (pj != itsDuplicated.Start && pj != itsDuplicated.End) pts.Add(pj);
                                            }
                                        }
                                        // Assigned through the setter as a new array, which holds
                                        // more points than the old one when a matching edge added
                                        // its detour.
                                        po.Points = pts.ToArray();
                                        add = true;
                                    }
                                    if (add)
                                    {
                                        // Built after every polygon is reshaped, in
                                        // m_DeformPolygons order; -1 marks a polygon not found in
                                        // m_Polygons.
                                        int[] pgIndexes = new int[m_DeformPolygons.Count];
                                        for (int i = 0; i < m_DeformPolygons.Count; i++)
                                        {
                                            pgIndexes[i] = m_Polygons.IndexOf(m_DeformPolygons[i]);
                                        }
                                        OnPolygonDeformed(pgIndexes);
                                    }
                                }
                                // Buffers are cleared even when the offset is zero, unlike the
                                // whole-side deform, so a zero move cancels the partial deform.
                                m_DeformPolygons.Clear();
                                m_DeformSides.Clear();
                                m_PointBuffer.Clear();
                                m_SpecifyPoint.Clear();
                                m_SelectedLines.Clear();
                                m_LineRubberBand.Erase();
                            }
                        }
                        // Repaints after every DeformPartial click, which also shows or removes
                        // the highlighted side.
                        Invalidate();
                        return;
                    }
                    // Modes with no case here do nothing on release apart from the RestrainChange
                    // reset at the end of the handler.
                    switch (m_Mode)
                    {
                        case ModeEnum.SelectEntities:
                        case ModeEnum.MoveEntities:
                        case ModeEnum.CopyEntities:
                        case ModeEnum.RemoveEntities:
                            {
                                // In Multi mode each click toggles one object in the selection
                                // list for its type; otherwise two clicks define a selection
                                // window.
                                if (m_SelectMode == SelectModeEnum.Multi)
                                {
                                    // ConvertToWcs(p) gives the same raw point as wp, so Multi
                                    // selection hits the object under the cursor rather than at
                                    // the snap point.
                                    object obj = GetSelectedObject(ConvertToWcs(p));
                                    if (obj != null)
                                    {
                                        bool isSelected = false;
                                        // Type tests run in a fixed order and the first match
                                        // wins. isSelected only stops later tests once an object
                                        // has been handled.
                                        PointObject point = obj as PointObject;
                                        if (point != null)
                                        {
                                            isSelected = true;
                                            // A toggle: a point already in the list is removed, so
                                            // clicking it twice deselects it.
                                            if (!m_SelectedPoints.Contains(point)) m_SelectedPoints.Add(point);
                                            else m_SelectedPoints.Remove(point);
                                        }
                                        if (!isSelected)
                                        {
                                            LineObject line = obj as LineObject;
                                            if (line != null)
                                            {
                                                isSelected = true;
                                                // Grid and base lines are line objects too, so their
                                                // own collections are checked first to keep them out
                                                // of the ordinary line selection.
                                                if (m_GridLines.Contains(line))
                                                {
                                                    // Grid lines toggle in m_SelectedGridLines, which
                                                    // the right-click summary below counts along with
                                                    // the other lists.
                                                    if (!m_SelectedGridLines.Contains(line)) m_SelectedGridLines.Add(line);
                                                    else m_SelectedGridLines.Remove(line);
                                                }
                                                else if (m_BaseLines.Contains(line))
                                                {
                                                    if (!m_SelectedBaseLines.Contains(line)) m_SelectedBaseLines.Add(line);
                                                    else m_SelectedBaseLines.Remove(line);
                                                }
                                                else
                                                {
                                                    if (!m_SelectedLines.Contains(line)) m_SelectedLines.Add(line);
                                                    else m_SelectedLines.Remove(line);
                                                }
                                            }
                                        }
                                        if (!isSelected)
                                        {
                                            PolylineObject polyline = obj as PolylineObject;
                                            if (polyline != null)
                                            {
                                                isSelected = true;
                                                if (!m_SelectedPolylines.Contains(polyline)) m_SelectedPolylines.Add(polyline);
                                                else m_SelectedPolylines.Remove(polyline);
                                            }
                                        }
                                        if (!isSelected)
                                        {
                                            CircleObject circle = obj as CircleObject;
                                            if (circle != null)
                                            {
                                                isSelected = true;
                                                if (!m_SelectedCircles.Contains(circle)) m_SelectedCircles.Add(circle);
                                                else m_SelectedCircles.Remove(circle);
                                            }
                                        }
                                        if (!isSelected)
                                        {
                                            ArcObject arc = obj as ArcObject;
                                            if (arc != null)
                                            {
                                                isSelected = true;
                                                if (!m_SelectedArcs.Contains(arc)) m_SelectedArcs.Add(arc);
                                                else m_SelectedArcs.Remove(arc);
                                            }
                                        }
                                        if (!isSelected)
                                        {
                                            RectangleObject rect = obj as RectangleObject;
                                            if (rect != null)
                                            {
                                                isSelected = true;
                                                if (!m_SelectedRectangles.Contains(rect)) m_SelectedRectangles.Add(rect);
                                                else m_SelectedRectangles.Remove(rect);
                                            }
                                        }
                                        if (!isSelected)
                                        {
                                            PolygonObject polygon = obj as PolygonObject;
                                            if (polygon != null)
                                            {
                                                isSelected = true;
                                                if (!m_SelectedPolygons.Contains(polygon)) m_SelectedPolygons.Add(polygon);
                                                else m_SelectedPolygons.Remove(polygon);
                                            }
                                        }
                                        if (!isSelected)
                                        {
                                            StringObject str = obj as StringObject;
                                            if (str != null)
                                            {
                                                isSelected = true;
                                                if (!m_SelectedStrings.Contains(str)) m_SelectedStrings.Add(str);
                                                else m_SelectedStrings.Remove(str);
                                            }
                                        }
                                        if (!isSelected)
                                        {
                                            DimensionObject dim = obj as DimensionObject;
                                            if (dim != null)
                                            {
                                                isSelected = true;
                                                if (!m_SelectedDimensions.Contains(dim)) m_SelectedDimensions.Add(dim);
                                                else m_SelectedDimensions.Remove(dim);
                                            }
                                        }
                                        // Repaints only when the click hit an object; a click on
                                        // empty space changes nothing and raises no event.
                                        Invalidate();
                                    }
                                }
                                else
                                {
                                    if (m_PointBuffer.Count == 0)
                                    {
                                        // First window corner, taken raw rather than snapped.
                                        // Outside Multi mode OnMouseMove then draws the rectangle
                                        // band from it.
                                        m_PointBuffer.Add(ConvertToWcs(p));
                                    }
                                    else
                                    {
                                        // A window whose corners share an X or a Y has no area and
                                        // is not accepted.
                                        if (wp.Equals(m_PointBuffer[0].Point) || wp.X == m_PointBuffer[0].Point.X || wp.Y == m_PointBuffer[0].Point.Y) return;
                                        m_RectRubberBand.Erase();
                                        // The second corner is stored raw as well, so the window
                                        // matches where the user clicked.
                                        m_PointBuffer.Add(ConvertToWcs(p));
                                        // Built from both buffered corners and wrapped in a
                                        // RectangleObject, which SetSelectedObject takes.
                                        RectangleF r = GetRectangle(m_PointBuffer[0].Point, m_PointBuffer[1].Point);
                                        RectangleObject rect = new RectangleObject(r.Location, r.Size);
                                        // SetSelectedObject returns how many objects fell in the
                                        // window; OnObjectSelected fires only when it is above
                                        // zero.
                                        int cnt = SetSelectedObject(rect);
                                        Invalidate();
                                        // Cleared before OnObjectSelected, so a handler finds no
                                        // half-built window.
                                        m_PointBuffer.Clear();
                                        if (cnt > 0)
                                            OnObjectSelected();
                                    }
                                }
                            }
                            break;
                        // LTrim extends or trims two lines to their crossing. The click point on
                        // each line is kept so the side the user clicked on is the part that
                        // remains.
                        case ModeEnum.LTrim:
                            {
                                // The flags are passed as GetSelectedLine defines them: LTrim uses
                                // true, false, false, false; RTrim uses all false; the line
                                // measuring modes use all true.
                                selectedLine = GetSelectedLine(ConvertToWcs(p), true, false, false, false);
                                // Missing a line leaves the first pick, if any, waiting for
                                // another click.
                                if (selectedLine == null) return;
                                // RestrainChange on the buffers is cleared again at the end of the
                                // handler for every mode.
                                m_PointBuffer.RestrainChange = true;
                                m_LineBuffer.RestrainChange = true;
                                if (m_LineBuffer.Count == 0)
                                {
                                    // The raw click and the line are stored at the same index; the
                                    // click later tells which part of the line to keep.
                                    m_PointBuffer.Add(wp);
                                    m_LineBuffer.Add(selectedLine);
                                }
                                else
                                {
                                    // Second pick: both click points and both lines are now at
                                    // indexes 0 and 1.
                                    m_PointBuffer.Add(wp);
                                    PointF p0 = m_PointBuffer[0].Point;
                                    PointF p1 = m_PointBuffer[1].Point;
                                    m_LineBuffer.Add(selectedLine);
                                    LineObject line0 = m_LineBuffer[0];
                                    LineObject line1 = m_LineBuffer[1];
                                    // The crossing of the two lines; the true argument is passed
                                    // as GetCrossPoint defines it.
                                    PointF crossPoint = line0.GetCrossPoint(line1, true);
                                    // Horizontal and vertical lines get the crossing coordinate
                                    // forced onto their own axis so rounding in the intersection
                                    // does not tilt them.
                                    if (line0.IsHorizontal) crossPoint.Y = line0.Sy;
                                    else if (line0.IsVertical) crossPoint.X = line0.Sx;
                                    if (line1.IsHorizontal) crossPoint.Y = line1.Sy;
                                    else if (line1.IsVertical) crossPoint.X = line1.Sx;
                                    // NaN in either coordinate is taken here as the signal that
                                    // the lines do not cross.
                                    if (!crossPoint.X.Equals(float.NaN) && !crossPoint.Y.Equals(float.NaN))
                                    {
                                        // If the crossing lies on line0, the half farther from the
                                        // click is cut off; d1 < d2 means the click is nearer the
                                        // start half, so End moves to the crossing.
                                        if (line0.Contains(crossPoint, false))
                                        {
                                            LineObject cLine1 = new LineObject(line0.Start, crossPoint);
                                            LineObject cLine2 = new LineObject(crossPoint, line0.End);
                                            float d1 = GetDistanceFromPointToLine(p0, cLine1);
                                            float d2 = GetDistanceFromPointToLine(p0, cLine2);
                                            // Lines are edited in place, so the objects in m_Lines
                                            // change directly and no line is added or removed.
                                            if (d1 < d2) line0.End = crossPoint;
                                            else line0.Start = crossPoint;
                                        }
                                        else
                                        {
                                            // If the crossing lies beyond line0, the end nearer to
                                            // it is extended to meet it.
                                            float d1 = GetDistanceFromPointToPoint(crossPoint, line0.Start);
                                            // Extension example: line0 from (0,0) to (10,0) and a
                                            // crossing at (14,0) give d1 = 14 and d2 = 4, so End
                                            // moves to (14,0) and the line grows to length 14.
                                            float d2 = GetDistanceFromPointToPoint(crossPoint, line0.End);
                                            if (d1 < d2) line0.Start = crossPoint;
                                            else line0.End = crossPoint;
                                        }
                                        // line1 follows the same two rules, using its own click
                                        // point p1.
                                        if (line1.Contains(crossPoint, false))
                                        {
                                            LineObject cLine1 = new LineObject(line1.Start, crossPoint);
                                            LineObject cLine2 = new LineObject(crossPoint, line1.End);
                                            float d1 = GetDistanceFromPointToLine(p1, cLine1);
                                            float d2 = GetDistanceFromPointToLine(p1, cLine2);
                                            if (d1 < d2) line1.End = crossPoint;
                                            else line1.Start = crossPoint;
                                        }
                                        else
                                        {
                                            float d1 = GetDistanceFromPointToPoint(crossPoint, line1.Start);
                                            float d2 = GetDistanceFromPointToPoint(crossPoint, line1.End);
                                            if (d1 < d2) line1.Start = crossPoint;
                                            else line1.End = crossPoint;
                                        }
                                        // The buffers are cleared even when the lines are
                                        // parallel, so two more clicks are needed to retry.
                                        OnFinishTrimming(line0, line1);
                                    }
                                    // Repaints whether or not the lines crossed.
                                    Invalidate();
                                    m_PointBuffer.Clear();
                                    m_LineBuffer.Clear();
                                }
                            }
                            break;
                        // RTrim fillets two lines with an arc of radius m_TrimR at their corner.
                        case ModeEnum.RTrim:
                            {
                                // All four flags are false here, while LTrim passes true as the
                                // first.
                                selectedLine = GetSelectedLine(ConvertToWcs(p), false, false, false, false);
                                if (selectedLine == null) return;
                                m_PointBuffer.RestrainChange = true;
                                m_LineBuffer.RestrainChange = true;
                                if (m_LineBuffer.Count == 0)
                                {
                                    // The first pick stores the raw click and the line at index 0,
                                    // as in LTrim.
                                    m_PointBuffer.Add(wp);
                                    m_LineBuffer.Add(selectedLine);
                                }
                                else
                                {
                                    m_PointBuffer.Add(wp);
                                    PointF p0 = m_PointBuffer[0].Point;
                                    PointF p1 = m_PointBuffer[1].Point;
                                    m_LineBuffer.Add(selectedLine);
                                    LineObject line0 = m_LineBuffer[0];
                                    LineObject line1 = m_LineBuffer[1];
                                    // 두 선은 가상선이 아닌 실제 선이다.
                                    PointF crossPoint = line0.GetCrossPoint(line1, true);
                                    if (!crossPoint.X.Equals(float.NaN))
                                    {
                                        // pl0 ends up as the end of line0 away from the crossing
                                        // on the clicked side; that end is kept and the other end
                                        // is moved to the tangent point.
                                        PointF pl0 = PointF.Empty;
                                        // p0에서 가까운 line0의 점을 구한다.
                                        if (crossPoint.Equals(line0.Start) || crossPoint.Equals(line0.End))
                                        {
                                            // When the crossing already lies on an end of line0,
                                            // that end is taken as pl0. The Start test further
                                            // down then moves that same end to the tangent point.
                                            pl0 = crossPoint;
                                        }
                                        else
                                        {
                                            LineObject cLine1 = new LineObject(line0.Start, crossPoint);
                                            LineObject cLine2 = new LineObject(crossPoint, line0.End);
                                            float d1 = GetDistanceFromPointToLine(p0, cLine1);
                                            float d2 = GetDistanceFromPointToLine(p0, cLine2);
                                            if (d1 < d2) pl0 = line0.End;
                                            else pl0 = line0.Start;
                                        }
                                        PointF pl1 = PointF.Empty;
                                        // p1에서 가까운 line1의 점을 구한다.
                                        if (crossPoint.Equals(line1.Start) || crossPoint.Equals(line1.End))
                                        {
                                            pl1 = crossPoint;
                                        }
                                        else
                                        {
                                            LineObject cLine1 = new LineObject(line1.Start, crossPoint);
                                            LineObject cLine2 = new LineObject(crossPoint, line1.End);
                                            float d1 = GetDistanceFromPointToLine(p1, cLine1);
                                            float d2 = GetDistanceFromPointToLine(p1, cLine2);
                                            if (d1 < d2) pl1 = line1.End;
                                            else pl1 = line1.Start;
                                        }
                                        // Half the angle between the lines. The arc centre lies on
                                        // the bisector at m_TrimR / sin(half); for a 90-degree
                                        // corner and m_TrimR 10, half is 45 and the centre is
                                        // about 14.14 from the crossing.
                                        float trimAngle = GetAngleOfLines(line0, line1, pl0, pl1) / 2;
                                        // LINE0 원점 기준의 New Line0 끝점 좌표
                                        PointF center = new PointF(m_TrimR / (float)Math.Sin(Math.PI * trimAngle / 180), 0);
                                        // LINE0, LINE1은 가상선이 아닌 실제 선이다.
                                        PointF tl0 = new PointF(center.X - m_TrimR * (float)Math.Sin(Math.PI * trimAngle / 180), center.Y - m_TrimR * (float)Math.Cos(Math.PI * trimAngle / 180));
                                        // Tangent points are worked out with the bisector on the
                                        // positive X axis; tl0 and tl1 sit at m_TrimR from the
                                        // centre, above and below that axis.
                                        PointF tl1 = new PointF(center.X - m_TrimR * (float)Math.Sin(Math.PI * trimAngle / 180), center.Y + m_TrimR * (float)Math.Cos(Math.PI * trimAngle / 180));
                                        // The arc spans from 90 + half to 360 - (90 + half) in
                                        // this frame. For half 45, sa is 135 and ea is 225.
                                        float sa = 90 + trimAngle;
                                        // The span is centred on 180 degrees, so in this frame the
                                        // arc bulges from the centre back toward the crossing at
                                        // the origin.
                                        float ea = 360 - sa;
                                        // In the unrotated frame, with half 45 and m_TrimR 10, the
                                        // centre (14.14,0) gives tl0 (7.07,-7.07) and tl1
                                        // (7.07,7.07). Each lies 10 from the centre and on a
                                        // 45-degree ray through the origin. a1 and a2 are what
                                        // GetAngle reports for each line from pl0 or pl1.
                                        float a1 = line0.GetAngle(pl0);
                                        // The two angles are compared below to choose the rotation
                                        // r.
                                        float a2 = line1.GetAngle(pl1);
                                        // The frame is rotated by r to align the bisector with the
                                        // real corner; r starts from line0's direction.
                                        float r = a1 + trimAngle;
                                        // When line1's direction lies within 180 degrees going the
                                        // other way, the bisector starts from line1 instead and
                                        // the tangent points swap sides so each stays on its own
                                        // line.
                                        if (a2 < a1)
                                        {
                                            // Examples: a1 100 and a2 30 differ by 70, so r
                                            // becomes 30 + half and starts from line1; a1 300 and
                                            // a2 30 differ by 270, so r stays 300 + half.
                                            if (a1 - a2 <= 180)
                                            {
                                                r = a2 + trimAngle;
                                                tl0 = new PointF(center.X - m_TrimR * (float)Math.Sin(Math.PI * trimAngle / 180), center.Y + m_TrimR * (float)Math.Cos(Math.PI * trimAngle / 180));
                                                tl1 = new PointF(center.X - m_TrimR * (float)Math.Sin(Math.PI * trimAngle / 180), center.Y - m_TrimR * (float)Math.Cos(Math.PI * trimAngle / 180));
                                            }
                                        }
                                        else
                                        {
                                            // Examples: a1 30 and a2 100 differ by 70, so r stays
                                            // 30 + half; a1 30 and a2 300 differ by 270, so r
                                            // becomes 300 + half. Across both branches r starts
                                            // from the same direction of the pair, whichever line
                                            // was picked first.
                                            if (a2 - a1 > 180)
                                            {
                                                r = a2 + trimAngle;
                                                tl0 = new PointF(center.X - m_TrimR * (float)Math.Sin(Math.PI * trimAngle / 180), center.Y + m_TrimR * (float)Math.Cos(Math.PI * trimAngle / 180));
                                                tl1 = new PointF(center.X - m_TrimR * (float)Math.Sin(Math.PI * trimAngle / 180), center.Y - m_TrimR * (float)Math.Cos(Math.PI * trimAngle / 180));
                                            }
                                        }
                                        // Rotate about the origin first, then translate to the
                                        // crossing; swapping the two steps would place the arc
                                        // wrong.
                                        center = GetRotatedPoint(center, new PointF(0, 0), r);
                                        // The centre and both tangent points are rotated by r
                                        // about the origin, where the crossing will later be
                                        // placed.
                                        tl0 = GetRotatedPoint(tl0, new PointF(0, 0), r);
                                        tl1 = GetRotatedPoint(tl1, new PointF(0, 0), r);
                                        sa += r;
                                        // Arc angles are kept in the range 0 to 360 after adding
                                        // the rotation.
                                        if (sa >= 360) sa = sa - 360;
                                        // Example of the folding: sa 135 with r 300 gives 435,
                                        // folded to 75; ea 225 gives 525, folded to 165.
                                        ea += r;
                                        if (ea >= 360) ea = ea - 360;
                                        // Translation to the crossing; up to this step every point
                                        // is relative to the crossing at the origin.
                                        center = new PointF(center.X + crossPoint.X, center.Y + crossPoint.Y);
                                        tl0 = new PointF(tl0.X + crossPoint.X, tl0.Y + crossPoint.Y);
                                        tl1 = new PointF(tl1.X + crossPoint.X, tl1.Y + crossPoint.Y);
                                        // Axis-aligned lines get the tangent point snapped back
                                        // onto their own coordinate to remove rounding drift.
                                        if (line0.IsHorizontal) tl0.Y = line0.Sy;
                                        else if (line0.IsVertical) tl0.X = line0.Sx;
                                        if (line1.IsHorizontal) tl1.Y = line1.Sy;
                                        else if (line1.IsVertical) tl1.X = line1.Sx;
                                        // The end that was not the clicked side is the one moved
                                        // to the tangent point.
                                        if (pl0.Equals(line0.Start)) line0.Start = tl0;
                                        else line0.End = tl0;
                                        // The end recorded in pl0 or pl1 is the one replaced. When
                                        // the click is nearer the start-side piece (d1 < d2), pl0
                                        // is End, so End moves to tl0 and Start stays where it
                                        // was.
                                        if (pl1.Equals(line1.Start)) line1.Start = tl1;
                                        else line1.End = tl1;
                                        // The arc uses the rotated and translated centre, m_TrimR
                                        // and the folded start and end angles.
                                        ArcObject arc = new ArcObject(center, m_TrimR, sa, ea);
                                        // Drawn in line0's colour, width, style and layer, so the
                                        // fillet matches the first picked line.
                                        arc.Color = line0.Color;
                                        arc.Width = line0.Width;
                                        arc.Style = line0.Style;
                                        arc.Layer = line0.Layer;
                                        // The arc's ends are set to the tangent points so they
                                        // match the trimmed line ends exactly.
                                        arc.Start = tl0;
                                        arc.End = tl1;
                                        // Added straight to m_Arcs. The only event for the fillet
                                        // is OnFinishTrimming below, which receives the arc.
                                        m_Arcs.Add(arc);
                                        // A line shrunk to zero length by the fillet is removed
                                        // from the drawing.
                                        if (line0.Start.Equals(line0.End)) m_Lines.Remove(line0);
                                        // Zero length is tested by exact equality of the two ends
                                        // after the move.
                                        if (line1.Start.Equals(line1.End)) m_Lines.Remove(line1);
                                        OnFinishTrimming(line0, line1, arc);
                                    }
                                    Invalidate();
                                    m_PointBuffer.Clear();
                                    m_LineBuffer.Clear();
                                }
                            }
                            break;
                        case ModeEnum.Stretch:
                            {
                                // Reset on every stretch click, so between the first and second
                                // click no window is stored.
                                m_StretchRect = null;
                                m_PointBuffer.RestrainChange = true;
                                if (m_PointBuffer.Count == 0)
                                {
                                    // First corner, as a raw world point.
                                    m_PointBuffer.Add(ConvertToWcs(p));
                                }
                                else
                                {
                                    // A stretch window needs non-zero width and height, same as
                                    // the selection window.
                                    if (wp.Equals(m_PointBuffer[0].Point) || wp.X == m_PointBuffer[0].Point.X || wp.Y == m_PointBuffer[0].Point.Y) return;
                                    // Points from the previous stretch window are discarded before
                                    // the new window is used.
                                    m_StretchPoints.Clear();
                                    m_RectRubberBand.Erase();
                                    m_PointBuffer.Add(ConvertToWcs(p));
                                    RectangleF r = GetRectangle(m_PointBuffer[0].Point, m_PointBuffer[1].Point);
                                    RectangleObject rect = new RectangleObject(r.Location, r.Size);
                                    // AddStretchPoints is given the window and returns a count. A
                                    // count of zero raises no event, but the window is still
                                    // stored below.
                                    int cnt = AddStretchPoints(rect);
                                    Invalidate();
                                    // The window is kept so later stretch steps know which region
                                    // was chosen; it is cleared at the start of each click.
                                    m_StretchRect = rect;
                                    m_PointBuffer.Clear();
                                    if (cnt > 0)
                                        OnObjectSelected();
                                }
                            }
                            break;
                        case ModeEnum.MeasuringPtoP:
                            {
                                // Measuring uses snapped points only; a click farther than
                                // m_MaxDistance from any snap point is ignored.
                                if (snapDistance > m_MaxDistance) return;
                                // PtoP sets RestrainChange on the point buffer only; other cases
                                // also set it on the line buffer.
                                m_PointBuffer.RestrainChange = true;
                                if (m_PointBuffer.Count == 0)
                                {
                                    // First point, snapped.
                                    m_PointBuffer.Add(mp);
                                }
                                else
                                {
                                    m_LineRubberBand.Erase();
                                    m_PointBuffer.Add(mp);
                                    PointF p0 = m_PointBuffer[0].Point;
                                    PointF p1 = m_PointBuffer[1].Point;
                                    // Straight-line distance: from (0,0) to (3,4) it is 5.
                                    float d = GetDistanceFromPointToPoint(p0, p1);
                                    // Cleared before the event, so the next click starts a new
                                    // pair.
                                    m_PointBuffer.Clear();
                                    OnFinishMeasuring(d);
                                }
                            }
                            break;
                        case ModeEnum.MeasuringLtoL:
                            selectedLine = GetSelectedLine(ConvertToWcs(p), true, true, true, true);
                            // A miss keeps the first line waiting.
                            if (selectedLine == null) return;
                            m_LineBuffer.RestrainChange = true;
                            if (m_LineBuffer.Count == 0)
                            {
                                // Only the line is kept, since a line-to-line distance needs no
                                // click points.
                                m_LineBuffer.Add(selectedLine);
                            }
                            else
                            {
                                m_LineBuffer.Add(selectedLine);
                                LineObject line0 = m_LineBuffer[0];
                                LineObject line1 = m_LineBuffer[1];
                                // The measurement buffer is cleared before the event so a handler
                                // may start a new measurement.
                                float d = GetDistanceFromLineToLine(line0, line1);
                                m_LineBuffer.Clear();
                                OnFinishMeasuring(d);
                            }
                            break;
                        case ModeEnum.MeasuringAngle:
                            selectedLine = GetSelectedLine(ConvertToWcs(p), true, true, true, true);
                            if (selectedLine == null) return;
                            m_PointBuffer.RestrainChange = true;
                            m_LineBuffer.RestrainChange = true;
                            if (m_LineBuffer.Count == 0)
                            {
                                // The click point is kept with the line, as in RTrim, to tell
                                // which side of the crossing was meant.
                                m_PointBuffer.Add(wp);
                                m_LineBuffer.Add(selectedLine);
                            }
                            else
                            {
                                m_PointBuffer.Add(wp);
                                PointF p0 = m_PointBuffer[0].Point;
                                PointF p1 = m_PointBuffer[1].Point;
                                m_LineBuffer.Add(selectedLine);
                                LineObject line0 = m_LineBuffer[0];
                                LineObject line1 = m_LineBuffer[1];
                                // Parallel lines give a NaN crossing and the reported angle stays
                                // 0.
                                PointF crossPoint = line0.GetCrossPoint(line1, true);
                                // Stays 0 when no crossing is found, and 0 is then what is
                                // reported.
                                float a = 0;
                                if (!crossPoint.X.Equals(float.NaN))
                                {
                                    PointF pn0 = PointF.Empty;
                                    // p0에서 가까운 line0의 점을 구한다.
                                    if (crossPoint.Equals(line0.Start) || crossPoint.Equals(line0.End))
                                    {
                                        pn0 = crossPoint;
                                    }
                                    else
                                    {
                                        LineObject cLine1 = new LineObject(line0.Start, crossPoint);
                                        LineObject cLine2 = new LineObject(crossPoint, line0.End);
                                        float d1 = GetDistanceFromPointToLine(p0, cLine1);
                                        float d2 = GetDistanceFromPointToLine(p0, cLine2);
                                        // Same far-end rule as RTrim: the clicked side decides
                                        // which end is used as that line's direction from the
                                        // crossing.
                                        if (d1 < d2) pn0 = line0.End;
                                        else pn0 = line0.Start;
                                    }
                                    PointF pn1 = PointF.Empty;
                                    // p1에서 가까운 line1의 점을 구한다.
                                    if (crossPoint.Equals(line1.Start) || crossPoint.Equals(line1.End))
                                    {
                                        pn1 = crossPoint;
                                    }
                                    else
                                    {
                                        LineObject cLine1 = new LineObject(line1.Start, crossPoint);
                                        LineObject cLine2 = new LineObject(crossPoint, line1.End);
                                        float d1 = GetDistanceFromPointToLine(p1, cLine1);
                                        float d2 = GetDistanceFromPointToLine(p1, cLine2);
                                        if (d1 < d2) pn1 = line1.End;
                                        else pn1 = line1.Start;
                                    }
                                    // GetAngleOfLines gets both lines and the chosen far ends;
                                    // RTrim makes the same call and halves the result for its
                                    // fillet.
                                    a = GetAngleOfLines(line0, line1, pn0, pn1);
                                }
                                m_PointBuffer.Clear();
                                m_LineBuffer.Clear();
                                // Reported after both buffers are cleared.
                                OnFinishMeasuring(a);
                            }
                            break;
                        case ModeEnum.MeasuringArea:
                            {
                                // Area vertices must be snap points within m_MaxDistance, as in
                                // the drawing modes.
                                if (snapDistance > m_MaxDistance) return;
                                m_PointBuffer.RestrainChange = true;
                                if (m_PointBuffer.Count == 0)
                                {
                                    // First vertex. OnMouseMove then draws the band from the last
                                    // buffered vertex.
                                    m_PointBuffer.Add(mp);
                                }
                                else
                                {
                                    // Squaring example: last vertex (0,0) and click (10,3) give
                                    // |10| > |3|, so the vertex becomes (10,0).
                                    if (m_RightAngle)
                                    {
                                        // With right angle on, the new vertex is squared to the
                                        // previous vertex along whichever axis differs more.
                                        if (Math.Abs(mp.X - m_PointBuffer[m_PointBuffer.Count - 1].Point.X) > Math.Abs(mp.Y - m_PointBuffer[m_PointBuffer.Count - 1].Point.Y))
                                            mp.Y = m_PointBuffer[m_PointBuffer.Count - 1].Point.Y;
                                        else
                                            mp.X = m_PointBuffer[m_PointBuffer.Count - 1].Point.X;
                                    }
                                    // A click on the last vertex is ignored; only clicking the
                                    // first vertex again ends the measurement.
                                    if (!mp.Equals(m_PointBuffer[m_PointBuffer.Count - 1].Point))
                                    {
                                        m_LineRubberBand.Erase();
                                        m_PointBuffer.Add(mp);
                                        // Clicking the first vertex again closes the outline; that
                                        // repeated vertex is removed before the area is computed.
                                        if (m_PointBuffer[m_PointBuffer.Count - 1].Point.Equals(m_PointBuffer[0].Point))
                                        {
                                            // The closing click is removed by index, leaving only
                                            // distinct vertices.
                                            m_PointBuffer.Remove(m_PointBuffer.Count - 1);
                                            // The buffered vertices become a temporary polygon
                                            // used only for its area; it is not added to
                                            // m_Polygons.
                                            PointF[] pts = m_PointBuffer.GetPointArray();
                                            PolygonObject polygon = new PolygonObject(pts);
                                            float a = polygon.GetArea();
                                            m_PointBuffer.Clear();
                                            OnFinishMeasuring(a);
                                        }
                                    }
                                }
                            }
                            break;
                        case ModeEnum.MeasuringSlope:
                            {
                                selectedLine = GetSelectedLine(ConvertToWcs(p), true, true, true, true);
                                if (selectedLine != null)
                                {
                                    // Slope is given as the line's angle measured from its Left
                                    // end, so it does not depend on which way the line was drawn.
                                    float angle = selectedLine.GetAngle(selectedLine.Left);
                                    // Reported at once; this mode buffers nothing, so each click
                                    // measures one line.
                                    OnFinishMeasuring(angle);
                                }
                            }
                            break;
                        case ModeEnum.MoveGridLine:
                        case ModeEnum.CopyGridLine:
                        case ModeEnum.RemoveGridLine:
                            {
                                // Hidden or disabled grid lines make the click do nothing.
                                if (!m_GridLines.Visible || !m_GridLines.Enabled) return;
                                // The pick uses the raw click.
                                selectedIndex = GetSelectedGridLineIndex(ConvertToWcs(p));
                                if (selectedIndex >= 0)
                                {
                                    // Clicking a selected grid line again removes it, so a click
                                    // toggles the selection.
                                    int i = m_SelectedGridLines.IndexOf(m_GridLines[selectedIndex]);
                                    if (i == -1)
                                    {
                                        m_SelectedGridLines.Add(m_GridLines[selectedIndex]);
                                    }
                                    else
                                    {
                                        // Remove takes the index found by IndexOf.
                                        m_SelectedGridLines.Remove(i);
                                    }
                                    Invalidate();
                                    // In Single mode the event fires on every hit, whether the
                                    // click selected or deselected the line; other modes only
                                    // update the list.
                                    if (m_SelectMode == SelectModeEnum.Single)
                                        OnGridLineSelected(selectedIndex);
                                }
                            }
                            break;
                        case ModeEnum.AssignBaseLine:
                            {
                                // Needs both base and grid lines shown and enabled, since a grid
                                // line is picked to become a base line.
                                if (!m_BaseLines.Visible || !m_BaseLines.Enabled || !m_GridLines.Visible || !m_GridLines.Enabled) return;
                                selectedIndex = GetSelectedGridLineIndex(ConvertToWcs(p));
                                if (selectedIndex >= 0)
                                {
                                    // Base-line assignment adds the grid line without a toggle
                                    // check, so clicking it twice adds it twice.
                                    m_SelectedBaseLines.Add(m_GridLines[selectedIndex]);
                                    Invalidate();
                                    // Reports the grid line's index, not an index in m_BaseLines.
                                    OnGridLineSelected(selectedIndex);
                                }
                            }
                            break;
                        case ModeEnum.DrawBaseLine:
                            {
                                if (!m_BaseLines.Visible || !m_BaseLines.Enabled) return;
                                // Both ends of a base line must be snap points within
                                // m_MaxDistance.
                                if (snapDistance > m_MaxDistance) return;
                                if (m_PointBuffer.Count == 0)
                                {
                                    m_PointBuffer.Add(mp);
                                }
                                else
                                {
                                    // Right-angle mode forces the base line horizontal or vertical
                                    // from the first point.
                                    if (m_RightAngle)
                                    {
                                        // Example: first point (0,0) and click (3,10): |3| is not
                                        // above |10|, so X is forced to 0 and the line runs to
                                        // (0,10).
                                        if (Math.Abs(mp.X - m_PointBuffer[0].Point.X) > Math.Abs(mp.Y - m_PointBuffer[0].Point.Y))
                                            mp.Y = m_PointBuffer[0].Point.Y;
                                        else
                                            mp.X = m_PointBuffer[0].Point.X;
                                    }
                                    // Refuses a zero-length line; the first point stays buffered.
                                    if (mp.Equals(m_PointBuffer[0].Point)) return;
                                    m_LineRubberBand.Erase();
                                    m_PointBuffer.Add(mp);
                                    PointF s = m_PointBuffer[0].Point;
                                    PointF end = m_PointBuffer[1].Point;
                                    // Cleared before the events, so a handler sees no pending
                                    // line.
                                    m_PointBuffer.Clear();
                                    // Before-add is raised ahead of the change; the drawn event
                                    // then gets the new line's index, the last in the collection.
                                    OnBaseLinesBeforeAdd();
                                    // The third argument is passed empty, as in the other Add
                                    // calls of this handler.
                                    m_BaseLines.Add(s, end, string.Empty);
                                    OnBaseLineDrawn(m_BaseLines.Count - 1);
                                }
                            }
                            break;
                        case ModeEnum.SelectBaseLine:
                        case ModeEnum.MoveBaseLine:
                        case ModeEnum.CopyBaseLine:
                        case ModeEnum.RemoveBaseLine:
                            {
                                if (!m_BaseLines.Visible || !m_BaseLines.Enabled) return;
                                // The same toggle pattern as for grid lines, applied to base
                                // lines.
                                selectedIndex = GetSelectedBaseLineIndex(ConvertToWcs(p));
                                if (selectedIndex >= 0)
                                {
                                    int i = m_SelectedBaseLines.IndexOf(m_BaseLines[selectedIndex]);
                                    if (i == -1)
                                    {
                                        m_SelectedBaseLines.Add(m_BaseLines[selectedIndex]);
                                    }
                                    else
                                    {
                                        m_SelectedBaseLines.Remove(i);
                                    }
                                    Invalidate();
                                    if (m_SelectMode == SelectModeEnum.Single)
                                        OnBaseLineSelected(selectedIndex);
                                }
                            }
                            break;
                        case ModeEnum.DrawPoint:
                            // Drawn points must land on a snap point; the free-point mode below
                            // takes the raw click and ignores the distance limit.
                            if (!m_Points.Visible || !m_Points.Enabled) return;
                            if (snapDistance > m_MaxDistance) return;
                            // Raised before the new point is added.
                            OnPointsBeforeAdd();
                            m_Points.Add(mp);
                            // The new point is the last in m_Points; isSub is true when the right
                            // button drew it.
                            OnPointDrawn(m_Points.Count - 1, isSub);
                            break;
                        case ModeEnum.DrawFreePoint:
                            if (!m_Points.Visible || !m_Points.Enabled) return;
                            OnPointsBeforeAdd();
                            m_Points.Add(wp);
                            // isSub is always false here, even for a right-button release.
                            OnPointDrawn(m_Points.Count - 1, false);
                            break;
                        case ModeEnum.PMovePoint:
                            if (!m_Points.Visible || !m_Points.Enabled) return;
                            // Two-click move: the first click picks a point and the second sets
                            // its new position.
                            if (m_SelectedPoints.Count == 0)
                            {
                                // First click: the pick uses the raw click, while the snapped mp
                                // is buffered as the base point for the band that OnMouseMove
                                // draws.
                                selectedIndex = GetSelectedPointIndex(ConvertToWcs(p));
                                if (selectedIndex >= 0)
                                {
                                    m_PointBuffer.Add(mp);
                                    // This branch runs only with an empty selection, so IndexOf
                                    // gives -1 and the point is added.
                                    int i = m_SelectedPoints.IndexOf(m_Points[selectedIndex]);
                                    if (i == -1)
                                    {
                                        m_SelectedPoints.Add(m_Points[selectedIndex]);
                                    }
                                    else
                                    {
                                        m_SelectedPoints.Remove(i);
                                    }
                                    Invalidate();
                                }
                            }
                            else
                            {
                                // The new position must be a snap point within m_MaxDistance;
                                // otherwise the point stays selected for another try.
                                if (snapDistance > m_MaxDistance) return;
                                // OnPointsBeforeAdd is raised for a move as well, before the point
                                // changes.
                                OnPointsBeforeAdd();
                                // The stored object is moved in place, so its index in m_Points
                                // does not change.
                                PointObject po = m_SelectedPoints[0];
                                po.Point = mp;
                                // Selection and base point are cleared, so the next click picks a
                                // new point.
                                m_PointBuffer.Clear();
                                m_SelectedPoints.Clear();
                                Invalidate();
                                // IndexOf finds the same object, whose index did not change.
                                OnPointMoved(m_Points.IndexOf(po));
                            }
                            break;
                        case ModeEnum.PCopyPoint:
                            if (!m_Points.Visible || !m_Points.Enabled) return;
                            if (m_SelectedPoints.Count == 0)
                            {
                                selectedIndex = GetSelectedPointIndex(ConvertToWcs(p));
                                if (selectedIndex >= 0)
                                {
                                    m_PointBuffer.Add(mp);
                                    int i = m_SelectedPoints.IndexOf(m_Points[selectedIndex]);
                                    if (i == -1)
                                    {
                                        m_SelectedPoints.Add(m_Points[selectedIndex]);
                                    }
                                    else
                                    {
                                        m_SelectedPoints.Remove(i);
                                    }
                                    Invalidate();
                                }
                            }
                            else
                            {
                                if (snapDistance > m_MaxDistance) return;
                                OnPointsBeforeAdd();
                                // Copy mode keeps the selection so the same point can be copied
                                // again with more clicks.
                                PointObject po = m_SelectedPoints[0].Clone();
                                // The clone is placed at the snapped click and appended to
                                // m_Points.
                                po.Point = mp;
                                m_Points.Add(po);
                                Invalidate();
                                // The copy's index, which is the last in m_Points after the Add.
                                OnPointCopied(m_Points.IndexOf(po));
                            }
                            break;
                        // The D modes finish a drag; the object was already moved while dragging,
                        // so the release only clears state and raises the event.
                        case ModeEnum.DMovePoint:
                            if (!m_Points.Visible || !m_Points.Enabled) return;
                            if (m_SelectedPoints.Count > 0)
                            {
                                // In DMovePoint mode OnMouseDown put the original point here, so
                                // it is normally found in m_Points.
                                int i = m_Points.IndexOf(m_SelectedPoints[0]);
                                // A selected point no longer in the collection ends the drag
                                // without clearing the selection.
                                if (i == -1) break;
                                Invalidate();
                                m_PointBuffer.Clear();
                                m_SelectedPoints.Clear();
                                // m_IsSnapFree is set back to false whenever a drag ends in one of
                                // the D modes.
                                m_IsSnapFree = false;
                                OnPointMoved(i);
                            }
                            break;
                        case ModeEnum.DCopyPoint:
                            if (!m_Points.Visible || !m_Points.Enabled) return;
                            if (m_SelectedPoints.Count > 0)
                            {
                                // The dragged object itself is added, not a clone, so the
                                // collection holds that same instance.
                                m_Points.Add(m_SelectedPoints[0]);
                                Invalidate();
                                m_PointBuffer.Clear();
                                m_SelectedPoints.Clear();
                                m_IsSnapFree = false;
                                // Reported as the last index, where the clone made in OnMouseDown
                                // was just appended.
                                OnPointCopied(m_Points.Count - 1);
                            }
                            break;
                        case ModeEnum.DMoveLine:
                            if (!m_Lines.Visible || !m_Lines.Enabled) return;
                            if (m_SelectedLines.Count > 0)
                            {
                                int i = m_Lines.IndexOf(m_SelectedLines[0]);
                                if (i == -1) break;
                                Invalidate();
                                m_PointBuffer.Clear();
                                m_SelectedLines.Clear();
                                m_IsSnapFree = false;
                                OnLineMoved(i);
                            }
                            break;
                        case ModeEnum.DCopyLine:
                            if (!m_Lines.Visible || !m_Lines.Enabled) return;
                            if (m_SelectedLines.Count > 0)
                            {
                                // The clone made at the press, already dragged to its place, joins
                                // m_Lines only now.
                                m_Lines.Add(m_SelectedLines[0]);
                                Invalidate();
                                m_PointBuffer.Clear();
                                m_SelectedLines.Clear();
                                m_IsSnapFree = false;
                                OnLineCopied(m_Lines.Count - 1);
                            }
                            break;
                        case ModeEnum.DMoveRectangle:
                            if (!m_Rectangles.Visible || !m_Rectangles.Enabled) return;
                            if (m_SelectedRectangles.Count > 0)
                            {
                                int i = m_Rectangles.IndexOf(m_SelectedRectangles[0]);
                                if (i == -1) break;
                                Invalidate();
                                m_PointBuffer.Clear();
                                m_SelectedRectangles.Clear();
                                m_IsSnapFree = false;
                                OnRectangleMoved(i);
                            }
                            break;
                        case ModeEnum.DCopyRectangle:
                            if (!m_Rectangles.Visible || !m_Rectangles.Enabled) return;
                            if (m_SelectedRectangles.Count > 0)
                            {
                                m_Rectangles.Add(m_SelectedRectangles[0]);
                                Invalidate();
                                m_PointBuffer.Clear();
                                m_SelectedRectangles.Clear();
                                m_IsSnapFree = false;
                                OnRectangleCopied(m_Rectangles.Count - 1);
                            }
                            break;
                        case ModeEnum.DMovePolygon:
                            if (!m_Polygons.Visible || !m_Polygons.Enabled) return;
                            if (m_SelectedPolygons.Count > 0)
                            {
                                int i = m_Polygons.IndexOf(m_SelectedPolygons[0]);
                                if (i == -1) break;
                                Invalidate();
                                m_PointBuffer.Clear();
                                m_SelectedPolygons.Clear();
                                m_IsSnapFree = false;
                                OnPolygonMoved(i);
                            }
                            break;
                        case ModeEnum.DCopyPolygon:
                            if (!m_Polygons.Visible || !m_Polygons.Enabled) return;
                            if (m_SelectedPolygons.Count > 0)
                            {
                                // As in the other DCopy modes, the clone from OnMouseDown is added
                                // to m_Polygons only on release.
                                m_Polygons.Add(m_SelectedPolygons[0]);
                                Invalidate();
                                m_PointBuffer.Clear();
                                m_SelectedPolygons.Clear();
                                m_IsSnapFree = false;
                                OnPolygonCopied(m_Polygons.Count - 1);
                            }
                            break;
                        case ModeEnum.SelectPoint:
                        case ModeEnum.MovePoint:
                        case ModeEnum.CopyPoint:
                        case ModeEnum.RemovePoint:
                            if (!m_Points.Visible || !m_Points.Enabled) return;
                            // Toggles point selection; in Single mode each hit raises
                            // OnPointSelected.
                            selectedIndex = GetSelectedPointIndex(ConvertToWcs(p));
                            if (selectedIndex >= 0)
                            {
                                int i = m_SelectedPoints.IndexOf(m_Points[selectedIndex]);
                                if (i == -1)
                                {
                                    m_SelectedPoints.Add(m_Points[selectedIndex]);
                                }
                                else
                                {
                                    m_SelectedPoints.Remove(i);
                                }
                                Invalidate();
                                if (m_SelectMode == SelectModeEnum.Single)
                                    OnPointSelected(selectedIndex);
                            }
                            break;
                        case ModeEnum.MirrorMovePoint:
                        case ModeEnum.MirrorCopyPoint:
                            // No action on release for mirror modes.
                            break;
                        case ModeEnum.DrawLine:
                            if (!m_Lines.Visible || !m_Lines.Enabled) return;
                            // Both ends must be snap points within m_MaxDistance.
                            if (snapDistance > m_MaxDistance) return;
                            if (m_PointBuffer.Count == 0)
                            {
                                // Snapped start point; OnMouseMove draws the band from it.
                                m_PointBuffer.Add(mp);
                            }
                            else
                            {
                                if (m_RightAngle)
                                {
                                    if (Math.Abs(mp.X - m_PointBuffer[0].Point.X) > Math.Abs(mp.Y - m_PointBuffer[0].Point.Y))
                                        mp.Y = m_PointBuffer[0].Point.Y;
                                    else
                                        mp.X = m_PointBuffer[0].Point.X;
                                }
                                if (mp.Equals(m_PointBuffer[0].Point)) return;
                                // Example: with MinLength 5, a line of length 3 is refused. The
                                // first point stays, so another second click can be tried.
                                float res = GetLineLength(m_PointBuffer[0].Point, mp);
                                // Lines outside the collection's length limits are refused and the
                                // first point stays pending.
                                if (res > m_Lines.MaxLength || res < m_Lines.MinLength)
                                {
                                    return;
                                }
                                // Erased only after all checks pass, so a refused click leaves the
                                // band on screen.
                                m_LineRubberBand.Erase();
                                m_PointBuffer.Add(mp);
                                PointF s = m_PointBuffer[0].Point;
                                PointF end = m_PointBuffer[1].Point;
                                m_PointBuffer.Clear();
                                OnLinesBeforeAdd();
                                m_Lines.Add(s, end, string.Empty);
                                // The drawn line is the last in m_Lines; isSub passes on whether
                                // the right button drew it.
                                OnLineDrawn(m_Lines.Count - 1, isSub);
                            }
                            break;
                        case ModeEnum.DrawDimension:
                            if (!m_Dimensions.Visible || !m_Dimensions.Enabled) return;
                            if (m_PointBuffer.Count == 0)
                            {
                                // First end of the dimension, snapped.
                                m_PointBuffer.Add(mp);
                            }
                            else
                            {
                                // A NaN m_DimPoint means no placement click yet: this click is the
                                // second end point. The next click sets m_DimPoint near the top of
                                // this handler and finishes here.
                                if (m_DimPoint.X.Equals(float.NaN))
                                {
                                    if (m_RightAngle)
                                    {
                                        if (Math.Abs(mp.X - m_PointBuffer[0].Point.X) > Math.Abs(mp.Y - m_PointBuffer[0].Point.Y))
                                            mp.Y = m_PointBuffer[0].Point.Y;
                                        else
                                            mp.X = m_PointBuffer[0].Point.X;
                                    }
                                    if (mp.Equals(m_PointBuffer[0].Point)) return;
                                    float res = GetLineLength(m_PointBuffer[0].Point, mp);
                                    // Dimensions reuse the line length limits.
                                    if (res > m_Lines.MaxLength || res < m_Lines.MinLength)
                                    {
                                        return;
                                    }
                                    // The band is erased once the second end is accepted.
                                    // OnMouseMove draws for DrawDimension only while one point is
                                    // buffered, so no band follows the placement click.
                                    m_LineRubberBand.Erase();
                                    m_PointBuffer.Add(mp);
                                }
                                else
                                {
                                    PointF s = m_PointBuffer[0].Point;
                                    PointF end = m_PointBuffer[1].Point;
                                    // 치수선을 측정한 그대로가 아닌 설정된 축척에 맞게 입력한다.
                                    float scale = 100;
                                    // A drawing scale of 0 falls back to 100.
                                    if (m_DrawingScale != 0) scale = m_DrawingScale;
                                    // GetDimensionObject gets both ends, the raw placement point
                                    // and the scale; with m_DrawingScale at 0, 100 is passed.
                                    DimensionObject ndim = GetDimensionObject(s, end, m_DimPoint, scale);
                                    // Font, layer and the end shapes and sizes come from the
                                    // collection's defaults.
                                    ndim.Font = m_Dimensions.Font;
                                    ndim.Layer = m_Dimensions.Layer;
                                    ndim.StartShape = m_Dimensions.StartShape;
                                    ndim.EndShape = m_Dimensions.EndShape;
                                    ndim.StartSize = m_Dimensions.StartSize;
                                    ndim.EndSize = m_Dimensions.EndSize;
                                    OnDimensionsBeforeAdd();
                                    m_Dimensions.Add(ndim);
                                    m_PointBuffer.Clear();
                                    // Reset to NaN so the next dimension starts from its first end
                                    // point.
                                    m_DimPoint = new PointF(float.NaN, float.NaN);
                                    Invalidate();
                                    // Index of the new dimension, the last in m_Dimensions.
                                    OnDimensionDrawn(m_Dimensions.Count - 1);
                                }
                            }
                            break;
                        case ModeEnum.SelectDimension:
                        case ModeEnum.RemoveDimension:
                            if (!m_Dimensions.Visible || !m_Dimensions.Enabled) return;
                            // The pick uses the raw click.
                            selectedIndex = GetSelectedDimensionIndex(ConvertToWcs(p));
                            if (selectedIndex >= 0)
                            {
                                // Hidden or disabled items are found but not selected.
                                if (m_Dimensions[selectedIndex].Visible && m_Dimensions[selectedIndex].Enabled)
                                {
                                    int i = m_SelectedDimensions.IndexOf(m_Dimensions[selectedIndex]);
                                    if (i == -1)
                                    {
                                        m_SelectedDimensions.Add(m_Dimensions[selectedIndex]);
                                    }
                                    else
                                    {
                                        m_SelectedDimensions.Remove(i);
                                    }
                                    Invalidate();
                                    if (m_SelectMode == SelectModeEnum.Single)
                                        OnDimensionSelected(selectedIndex);
                                }
                            }
                            break;
                        case ModeEnum.DrawLineWithLength:
                            if (!m_Lines.Visible || !m_Lines.Enabled) return;
                            if (snapDistance > m_MaxDistance) return;
                            // Nothing is buffered here, so m_PointBuffer stays empty and every
                            // accepted click reports a new vertex.
                            if (m_PointBuffer.Count == 0)
                            {
                                // Only reports the snapped start vertex; the length is supplied
                                // elsewhere.
                                OnVertexPointed(mp);
                            }
                            break;
                        case ModeEnum.DrawCrossLine:
                            if (!m_Lines.Visible || !m_Lines.Enabled) return;
                            if (snapDistance > m_MaxDistance) return;
                            if (m_PointBuffer.Count == 0)
                            {
                                // First corner of the box, snapped.
                                m_PointBuffer.Add(mp);
                            }
                            else
                            {
                                // Two crossing diagonals of the picked box are added. The box is
                                // shifted down by its height, and both lines come from one click
                                // pair, though only the second index is reported.
                                if (mp.Equals(m_PointBuffer[0].Point) || mp.X == m_PointBuffer[0].Point.X || mp.Y == m_PointBuffer[0].Point.Y) return;
                                m_RectRubberBand.Erase();
                                m_PointBuffer.Add(mp);
                                // Worked case: a box with Left 0, Top 0, Width 10 and Height 4
                                // gives lines from (0,-4) to (10,0) and from (0,0) to (10,-4),
                                // crossing at (5,-2).
                                RectangleF r = GetRectangle(m_PointBuffer[0].Point, mp);
                                // Both diagonals use Y values reduced by the box height, so the
                                // pair spans from r.Top - r.Height to r.Top.
                                PointF p11 = new PointF(r.Left, r.Top - r.Height);
                                PointF p12 = new PointF(r.Right, r.Bottom - r.Height);
                                PointF p21 = new PointF(r.Left, r.Bottom - r.Height);
                                PointF p22 = new PointF(r.Right, r.Top - r.Height);
                                m_PointBuffer.Clear();
                                // One before-add event covers both lines.
                                OnLinesBeforeAdd();
                                m_Lines.Add(p11, p12, string.Empty);
                                m_Lines.Add(p21, p22, string.Empty);
                                OnLineDrawn(m_Lines.Count - 1, false);
                            }
                            break;
                        case ModeEnum.DrawPolyline:
                            if (!m_Polylines.Visible || !m_Polylines.Enabled) return;
                            if (snapDistance > m_MaxDistance) return;
                            if (m_PointBuffer.Count == 0)
                            {
                                // First vertex, snapped.
                                m_PointBuffer.Add(mp);
                            }
                            else
                            {
                                // Squaring is done against the last vertex, so with m_RightAngle
                                // on each segment is horizontal or vertical.
                                if (m_RightAngle)
                                {
                                    if (Math.Abs(mp.X - m_PointBuffer[m_PointBuffer.Count - 1].Point.X) > Math.Abs(mp.Y - m_PointBuffer[m_PointBuffer.Count - 1].Point.Y))
                                        mp.Y = m_PointBuffer[m_PointBuffer.Count - 1].Point.Y;
                                    else
                                        mp.X = m_PointBuffer[m_PointBuffer.Count - 1].Point.X;
                                }
                                // Each new vertex is drawn straight onto the control at once;
                                // clicking the last vertex again finishes the polyline if it has
                                // at least two points.
                                if (!mp.Equals(m_PointBuffer[m_PointBuffer.Count - 1].Point))
                                {
                                    m_LineRubberBand.Erase();
                                    m_PointBuffer.Add(mp);
                                    // The Graphics and Pen are disposed right after use; the
                                    // segment vanishes on the next repaint until the polyline is
                                    // stored.
                                    Graphics g = CreateGraphics();
                                    Pen rbPen;
                                    rbPen = new Pen(m_Polylines.Color, m_Polylines.Width);
                                    rbPen.DashStyle = m_Polylines.Style;
                                    // The segment joins the last two buffered vertices, converted
                                    // back to pixels, in the collection's colour, width and dash
                                    // style.
                                    g.DrawLine(rbPen, ConvertToUcs(m_PointBuffer[m_PointBuffer.Count - 2].Point), ConvertToUcs(m_PointBuffer[m_PointBuffer.Count - 1].Point));
                                    g.Dispose();
                                    rbPen.Dispose();
                                }
                                else
                                {
                                    // A repeated click with only one vertex buffered does nothing,
                                    // so a polyline needs at least two points.
                                    if (m_PointBuffer.Count > 1)
                                    {
                                        m_LineRubberBand.Erase();
                                        OnPolylinesBeforeAdd();
                                        // The vertices are copied out as an array before the
                                        // buffer is cleared.
                                        PointF[] pts = m_PointBuffer.GetPointArray();
                                        m_Polylines.Add(pts);
                                        m_PointBuffer.Clear();
                                        // Index of the new polyline, the last in m_Polylines.
                                        OnPolylineDrawn(m_Polylines.Count - 1);
                                    }
                                }
                            }
                            break;
                        case ModeEnum.SelectLine:
                        case ModeEnum.MoveLine:
                        case ModeEnum.CopyLine:
                        case ModeEnum.RemoveLine:
                            if (!m_Lines.Visible || !m_Lines.Enabled) return;
                            selectedIndex = GetSelectedLineIndex(ConvertToWcs(p));
                            if (selectedIndex >= 0)
                            {
                                // A hit on a hidden or disabled line is ignored.
                                if (m_Lines[selectedIndex].Visible && m_Lines[selectedIndex].Enabled)
                                {
                                    int i = m_SelectedLines.IndexOf(m_Lines[selectedIndex]);
                                    if (i == -1)
                                    {
                                        m_SelectedLines.Add(m_Lines[selectedIndex]);
                                    }
                                    else
                                    {
                                        m_SelectedLines.Remove(i);
                                    }
                                    Invalidate();
                                    if (m_SelectMode == SelectModeEnum.Single)
                                        OnLineSelected(selectedIndex);
                                }
                            }
                            break;
                        case ModeEnum.PMoveLine:
                            if (!m_Lines.Visible || !m_Lines.Enabled) return;
                            // PMoveLine takes three clicks: pick a line, then its new start, then
                            // its new end.
                            if (m_SelectedLines.Count == 0)
                            {
                                selectedIndex = GetSelectedLineIndex(ConvertToWcs(p));
                                if (selectedIndex >= 0)
                                {
                                    if (m_Lines[selectedIndex].Visible && m_Lines[selectedIndex].Enabled)
                                    {
                                        // The line's Left end is buffered as the base point for
                                        // the move.
                                        m_PointBuffer.Add(m_Lines[selectedIndex].Left);
                                        // The selection is empty in this branch, so the line is
                                        // added.
                                        int i = m_SelectedLines.IndexOf(m_Lines[selectedIndex]);
                                        if (i == -1)
                                        {
                                            m_SelectedLines.Add(m_Lines[selectedIndex]);
                                        }
                                        else
                                        {
                                            m_SelectedLines.Remove(i);
                                        }
                                        Invalidate();
                                    }
                                }
                            }
                            else
                            {
                                // Both new ends must be snap points within m_MaxDistance.
                                if (snapDistance > m_MaxDistance) return;
                                if (m_PointBuffer.Count == 1)
                                {
                                    // Second click: the new start point.
                                    m_PointBuffer.Add(mp);
                                }
                                else if (m_PointBuffer.Count == 2)
                                {
                                    // The second click sets the new start and this one the new
                                    // end; clicking the same spot again drops the new start.
                                    if (!mp.Equals(m_PointBuffer[1].Point))
                                    {
                                        // Example: after a line is picked, clicks at (0,0) and
                                        // (5,5) set Start to (0,0) and End to (5,5), whatever the
                                        // line's old length and direction.
                                        LineObject line = m_SelectedLines[0];
                                        // The old end points are kept for the moved event.
                                        PointF[] ps = new PointF[] { line.Start, line.End };
                                        // The lines before-add event is raised before the ends
                                        // change.
                                        OnLinesBeforeAdd();
                                        line.Start = m_PointBuffer[1].Point;
                                        line.End = mp;
                                        m_PointBuffer.Clear();
                                        m_SelectedLines.Clear();
                                        Invalidate();
                                        // True when the line now runs from right to left after the
                                        // move.
                                        bool hor = line.Start != line.Left;
                                        // The moved event gets the index, the old ends in ps and
                                        // the direction flag.
                                        OnLineMoved(m_Lines.IndexOf(line), ps, hor);
                                    }
                                    else
                                    {
                                        // Removing index 1 leaves the base point, so the next
                                        // click is taken as the new start again.
                                        m_PointBuffer.Remove(1);
                                    }
                                }
                            }
                            break;
                        case ModeEnum.PCopyLine:
                            if (!m_Lines.Visible || !m_Lines.Enabled) return;
                            if (m_SelectedLines.Count == 0)
                            {
                                selectedIndex = GetSelectedLineIndex(ConvertToWcs(p));
                                if (selectedIndex >= 0)
                                {
                                    if (m_Lines[selectedIndex].Visible && m_Lines[selectedIndex].Enabled)
                                    {
                                        // The Left end is buffered as the base point, as in
                                        // PMoveLine.
                                        m_PointBuffer.Add(m_Lines[selectedIndex].Left);
                                        int i = m_SelectedLines.IndexOf(m_Lines[selectedIndex]);
                                        if (i == -1)
                                        {
                                            m_SelectedLines.Add(m_Lines[selectedIndex]);
                                        }
                                        else
                                        {
                                            m_SelectedLines.Remove(i);
                                        }
                                        Invalidate();
                                    }
                                }
                            }
                            else
                            {
                                if (snapDistance > m_MaxDistance) return;
                                if (m_PointBuffer.Count == 1)
                                {
                                    m_PointBuffer.Add(mp);
                                }
                                else if (m_PointBuffer.Count == 2)
                                {
                                    if (!mp.Equals(m_PointBuffer[1].Point))
                                    {
                                        OnLinesBeforeAdd();
                                        // The clone keeps the picked line's other properties; only
                                        // its ends are replaced.
                                        LineObject line = m_SelectedLines[0].Clone();
                                        line.Start = m_PointBuffer[1].Point;
                                        line.End = mp;
                                        m_Lines.Add(line);
                                        // Only the new start is dropped, so the next click pair
                                        // places another copy.
                                        m_PointBuffer.Remove(1);
                                        Invalidate();
                                        bool hor = line.Start != line.Left;
                                        // Reports the copy's index and whether it now runs from
                                        // right to left.
                                        OnLineCopied(m_Lines.IndexOf(line), hor);
                                    }
                                    else
                                    {
                                        m_PointBuffer.Remove(1);
                                    }
                                }
                            }
                            break;
                        case ModeEnum.SelectPolyline:
                        case ModeEnum.MovePolyline:
                        case ModeEnum.CopyPolyline:
                        case ModeEnum.RemovePolyline:
                            if (!m_Polylines.Visible || !m_Polylines.Enabled) return;
                            selectedIndex = GetSelectedPolylineIndex(ConvertToWcs(p));
                            if (selectedIndex >= 0)
                            {
                                if (m_Polylines[selectedIndex].Visible && m_Polylines[selectedIndex].Enabled)
                                {
                                    // Added without checking whether the polyline is already
                                    // selected, and the event is raised on every hit.
                                    m_SelectedPolylines.Add(m_Polylines[selectedIndex]);
                                    Invalidate();
                                    OnPolylineSelected(selectedIndex);
                                }
                            }
                            break;
                        case ModeEnum.SelectCircle:
                            if (!m_Circles.Visible || !m_Circles.Enabled) return;
                            selectedIndex = GetSelectedCircleIndex(ConvertToWcs(p));
                            if (selectedIndex >= 0)
                            {
                                // Circles and arcs are picked whenever their collection is shown
                                // and enabled; the item's own flags are not consulted, and each
                                // hit adds to the selection and raises the event.
                                m_SelectedCircles.Add(m_Circles[selectedIndex]);
                                Invalidate();
                                OnCircleSelected(selectedIndex);
                            }
                            break;
                        case ModeEnum.SelectArc:
                            if (!m_Arcs.Visible || !m_Arcs.Enabled) return;
                            selectedIndex = GetSelectedArcIndex(ConvertToWcs(p));
                            if (selectedIndex >= 0)
                            {
                                m_SelectedArcs.Add(m_Arcs[selectedIndex]);
                                Invalidate();
                                OnArcSelected(selectedIndex);
                            }
                            break;
                        case ModeEnum.DrawRectangle:
                            if (!m_Rectangles.Visible || !m_Rectangles.Enabled) return;
                            if (snapDistance > m_MaxDistance) return;
                            if (m_PointBuffer.Count == 0)
                            {
                                m_PointBuffer.Add(mp);
                            }
                            else
                            {
                                // The second corner must differ from the first in both X and Y.
                                if (mp.Equals(m_PointBuffer[0].Point) || mp.X == m_PointBuffer[0].Point.X || mp.Y == m_PointBuffer[0].Point.Y) return;
                                RectangleF r = GetRectangle(m_PointBuffer[0].Point, mp);
                                // Size limits are compared orientation-free: the longer side of
                                // the drawn box is held to the longer limit and the shorter side
                                // to the shorter one.
                                if (r.Width > r.Height)
                                {
                                    // Wide box: its width is held to the larger of the two MaxSize
                                    // values and its height to the smaller.
                                    if (m_Rectangles.MaxSize.Width > m_Rectangles.MaxSize.Height)
                                    {
                                        if (r.Width > m_Rectangles.MaxSize.Width || r.Height > m_Rectangles.MaxSize.Height) return;
                                    }
                                    else
                                    {
                                        if (r.Width > m_Rectangles.MaxSize.Height || r.Height > m_Rectangles.MaxSize.Width) return;
                                    }
                                    // MinSize is paired the same way, the longer side against the
                                    // larger minimum.
                                    if (m_Rectangles.MinSize.Width > m_Rectangles.MinSize.Height)
                                    {
                                        if (r.Width < m_Rectangles.MinSize.Width || r.Height < m_Rectangles.MinSize.Height) return;
                                    }
                                    else
                                    {
                                        if (r.Width < m_Rectangles.MinSize.Height || r.Height < m_Rectangles.MinSize.Width) return;
                                    }
                                }
                                else
                                {
                                    // Worked case: MaxSize 100 by 50 and a box 60 wide and 80 tall
                                    // land here. Since 100 > 50, the height 80 is held to 100 and
                                    // the width 60 to 50, and 60 > 50 refuses the box.
                                    if (m_Rectangles.MaxSize.Width > m_Rectangles.MaxSize.Height)
                                    {
                                        if (r.Height > m_Rectangles.MaxSize.Width || r.Width > m_Rectangles.MaxSize.Height) return;
                                    }
                                    else
                                    {
                                        if (r.Height > m_Rectangles.MaxSize.Height || r.Width > m_Rectangles.MaxSize.Width) return;
                                    }
                                    if (m_Rectangles.MinSize.Width > m_Rectangles.MinSize.Height)
                                    {
                                        if (r.Height < m_Rectangles.MinSize.Width || r.Width < m_Rectangles.MinSize.Height) return;
                                    }
                                    else
                                    {
                                        if (r.Height < m_Rectangles.MinSize.Height || r.Width < m_Rectangles.MinSize.Width) return;
                                    }
                                }
                                // Erased only after every size check passes.
                                m_RectRubberBand.Erase();
                                m_PointBuffer.Add(mp);
                                OnRectanglesBeforeAdd();
                                // The same rectangle as r, rebuilt from the buffer after the
                                // second corner was added.
                                RectangleF rect = GetRectangle(m_PointBuffer[0].Point, m_PointBuffer[1].Point);
                                m_Rectangles.Add(rect);
                                m_PointBuffer.Clear();
                                // Index of the new rectangle; isSub tells whether the right button
                                // drew it.
                                OnRectangleDrawn(m_Rectangles.Count - 1, isSub);
                            }
                            break;
                        case ModeEnum.DrawPolygon:
                            if (!m_Polygons.Visible || !m_Polygons.Enabled) return;
                            if (snapDistance > m_MaxDistance) return;
                            if (m_PointBuffer.Count == 0)
                            {
                                m_PointBuffer.Add(mp);
                            }
                            else
                            {
                                // Squared against the last vertex, as for polylines.
                                if (m_RightAngle)
                                {
                                    if (Math.Abs(mp.X - m_PointBuffer[m_PointBuffer.Count - 1].Point.X) > Math.Abs(mp.Y - m_PointBuffer[m_PointBuffer.Count - 1].Point.Y))
                                        mp.Y = m_PointBuffer[m_PointBuffer.Count - 1].Point.Y;
                                    else
                                        mp.X = m_PointBuffer[m_PointBuffer.Count - 1].Point.X;
                                }
                                // Clicking the last vertex again does nothing for a polygon; only
                                // a click on the first vertex closes it.
                                if (!mp.Equals(m_PointBuffer[m_PointBuffer.Count - 1].Point))
                                {
                                    m_LineRubberBand.Erase();
                                    m_PointBuffer.Add(mp);
                                    // The new edge is drawn at once, as for polylines.
                                    Graphics g = CreateGraphics();
                                    Pen rbPen;
                                    rbPen = new Pen(m_Polygons.Color, m_Polygons.Width);
                                    rbPen.DashStyle = m_Polygons.Style;
                                    g.DrawLine(rbPen, ConvertToUcs(m_PointBuffer[m_PointBuffer.Count - 2].Point), ConvertToUcs(m_PointBuffer[m_PointBuffer.Count - 1].Point));
                                    g.Dispose();
                                    rbPen.Dispose();
                                    // Clicking the first vertex again closes the polygon; the
                                    // duplicate closing vertex is dropped before it is stored.
                                    if (m_PointBuffer[m_PointBuffer.Count - 1].Point.Equals(m_PointBuffer[0].Point))
                                    {
                                        m_PointBuffer.Remove(m_PointBuffer.Count - 1);
                                        OnPolygonsBeforeAdd();
                                        PointF[] pts = m_PointBuffer.GetPointArray();
                                        // The vertices are copied out before the buffer is
                                        // cleared.
                                        m_Polygons.Add(pts);
                                        m_PointBuffer.Clear();
                                        OnPolygonDrawn(m_Polygons.Count - 1);
                                    }
                                }
                            }
                            break;
                        case ModeEnum.SelectRectangle:
                            if (!m_Rectangles.Visible || !m_Rectangles.Enabled) return;
                            selectedIndex = GetSelectedRectangleIndex(ConvertToWcs(p));
                            if (selectedIndex >= 0)
                            {
                                if (m_Rectangles[selectedIndex].Visible && m_Rectangles[selectedIndex].Enabled)
                                {
                                    // Added without a toggle check, as for polylines.
                                    m_SelectedRectangles.Add(m_Rectangles[selectedIndex]);
                                    Invalidate();
                                    OnRectangleSelected(selectedIndex);
                                }
                            }
                            break;
                        case ModeEnum.SelectPolygon:
                            if (!m_Polygons.Visible || !m_Polygons.Enabled) return;
                            selectedIndex = GetSelectedPolygonIndex(ConvertToWcs(p));
                            if (selectedIndex >= 0)
                            {
                                if (m_Polygons[selectedIndex].Visible && m_Polygons[selectedIndex].Enabled)
                                {
                                    m_SelectedPolygons.Add(m_Polygons[selectedIndex]);
                                    Invalidate();
                                    OnPolygonSelected(selectedIndex);
                                }
                            }
                            break;
                        case ModeEnum.SelectArea:
                        case ModeEnum.MoveArea:
                        case ModeEnum.CopyArea:
                        case ModeEnum.RemoveArea:
                            // Rectangles are tried first. When none is hit, or the rectangle
                            // collection is hidden or disabled, polygons are tried.
                            if (m_Rectangles.Visible && m_Rectangles.Enabled)
                            {
                                selectedIndex = GetSelectedRectangleIndex(ConvertToWcs(p));
                                if (selectedIndex >= 0)
                                {
                                    if (m_Rectangles[selectedIndex].Visible && m_Rectangles[selectedIndex].Enabled)
                                    {
                                        m_SelectedRectangles.Add(m_Rectangles[selectedIndex]);
                                        Invalidate();
                                        OnRectangleSelected(selectedIndex);
                                        // A hit rectangle takes priority; break leaves the switch
                                        // so polygons are not checked.
                                        break;
                                    }
                                }
                            }
                            if (m_Polygons.Visible && m_Polygons.Enabled)
                            {
                                selectedIndex = GetSelectedPolygonIndex(ConvertToWcs(p));
                                if (selectedIndex >= 0)
                                {
                                    if (m_Polygons[selectedIndex].Visible && m_Polygons[selectedIndex].Enabled)
                                    {
                                        m_SelectedPolygons.Add(m_Polygons[selectedIndex]);
                                        Invalidate();
                                        OnPolygonSelected(selectedIndex);
                                    }
                                }
                            }
                            break;
                        case ModeEnum.MoveRectangle:
                        case ModeEnum.CopyRectangle:
                        case ModeEnum.RemoveRectangle:
                            if (!m_Rectangles.Visible || !m_Rectangles.Enabled) return;
                            selectedIndex = GetSelectedRectangleIndex(ConvertToWcs(p));
                            if (selectedIndex >= 0)
                            {
                                if (m_Rectangles[selectedIndex].Visible && m_Rectangles[selectedIndex].Enabled)
                                {
                                    m_SelectedRectangles.Add(m_Rectangles[selectedIndex]);
                                    Invalidate();
                                    OnRectangleSelected(selectedIndex);
                                }
                            }
                            break;
                        case ModeEnum.MovePolygon:
                        case ModeEnum.CopyPolygon:
                        case ModeEnum.RemovePolygon:
                            if (!m_Polygons.Visible || !m_Polygons.Enabled) return;
                            selectedIndex = GetSelectedPolygonIndex(ConvertToWcs(p));
                            if (selectedIndex >= 0)
                            {
                                if (m_Polygons[selectedIndex].Visible && m_Polygons[selectedIndex].Enabled)
                                {
                                    m_SelectedPolygons.Add(m_Polygons[selectedIndex]);
                                    Invalidate();
                                    OnPolygonSelected(selectedIndex);
                                }
                            }
                            break;
                        case ModeEnum.DrawString:
                            if (!m_Strings.Visible || !m_Strings.Enabled) return;
                            // m_StringBuffer holds a string prepared before this click; with
                            // nothing buffered the click does nothing.
                            if (m_StringBuffer.Count > 0)
                            {
                                StringObject str = m_StringBuffer[0];
                                // Placed with its top-left corner at the raw click.
                                str.LeftTop = ConvertToWcs(p);
                                // A text with no layer takes the layer set on the collection.
                                if (str.Layer == string.Empty) str.Layer = m_Strings.Layer;
                                OnStringsBeforeAdd();
                                m_Strings.Add(str);
                                // The buffer is emptied, so each prepared string is placed once.
                                m_StringBuffer.Clear();
                                OnStringDrawn(m_Strings.Count - 1);
                            }
                            break;
                        case ModeEnum.MoveString:
                            if (!m_Strings.Visible || !m_Strings.Enabled) return;
                            if (m_StringBuffer.Count == 0)
                            {
                                // First click picks a string. It goes both into the selection and
                                // into m_StringBuffer, which marks the pending move.
                                selectedIndex = GetSelectedStringIndex(ConvertToWcs(p));
                                if (selectedIndex >= 0)
                                {
                                    if (m_Strings[selectedIndex].Visible && m_Strings[selectedIndex].Enabled)
                                    {
                                        m_SelectedStrings.Add(m_Strings[selectedIndex]);
                                        m_StringBuffer.Add(m_Strings[selectedIndex]);
                                        Invalidate();
                                        OnStringSelected(selectedIndex);
                                    }
                                }
                            }
                            else
                            {
                                // Second click: the buffered string is located in m_Strings and
                                // its top-left corner moved to the raw click.
                                for (int i = 0; i < m_Strings.Count; i++)
                                {
                                    // Found by Equals, so the first matching string in the list is
                                    // moved.
                                    if (m_Strings[i].Equals(m_StringBuffer[0]))
                                    {
                                        m_Strings[i].LeftTop = ConvertToWcs(p);
                                        break;
                                    }
                                }
                                // The selection is left as it is; a plain right click clears it
                                // together with the buffer.
                                m_StringBuffer.Clear();
                            }
                            break;
                        case ModeEnum.CopyString:
                            if (!m_Strings.Visible || !m_Strings.Enabled) return;
                            if (m_StringBuffer.Count == 0)
                            {
                                selectedIndex = GetSelectedStringIndex(ConvertToWcs(p));
                                if (selectedIndex >= 0)
                                {
                                    if (m_Strings[selectedIndex].Visible && m_Strings[selectedIndex].Enabled)
                                    {
                                        m_SelectedStrings.Add(m_Strings[selectedIndex]);
                                        m_StringBuffer.Add(m_Strings[selectedIndex]);
                                        Invalidate();
                                        OnStringSelected(selectedIndex);
                                    }
                                }
                            }
                            else
                            {
                                // Each further click adds another clone; right click ends the
                                // copy.
                                StringObject str = m_StringBuffer[0].Clone();
                                // Each copy is placed at the raw click.
                                str.LeftTop = ConvertToWcs(p);
                                m_Strings.Add(str);
                            }
                            break;
                        case ModeEnum.SelectString:
                        case ModeEnum.RemoveString:
                            if (!m_Strings.Visible || !m_Strings.Enabled) return;
                            selectedIndex = GetSelectedStringIndex(ConvertToWcs(p));
                            if (selectedIndex >= 0)
                            {
                                if (m_Strings[selectedIndex].Visible && m_Strings[selectedIndex].Enabled)
                                {
                                    m_SelectedStrings.Add(m_Strings[selectedIndex]);
                                    Invalidate();
                                    OnStringSelected(selectedIndex);
                                }
                            }
                            break;
                        case ModeEnum.DrawTable:
                            if (!m_Tables.Visible || !m_Tables.Enabled) return;
                            // A table must be prepared in m_TableTemp beforehand; a clone is
                            // stored, so the template can be reused.
                            if (m_TableTemp == null) return;
                            // The template is moved to the raw click before it is cloned.
                            m_TableTemp.LeftTop = wp;
                            OnTablesBeforeAdd();
                            m_Tables.Add(m_TableTemp.Clone());
                            // Cleared after placing, so another table must be prepared before a
                            // click can place one.
                            m_TableTemp = null;
                            OnTableDrawn(m_Tables.Count - 1);
                            break;
                        case ModeEnum.SelectTable:
                        case ModeEnum.RemoveTable:
                            if (!m_Tables.Visible || !m_Tables.Enabled) return;
                            selectedIndex = GetSelectedTableIndex(ConvertToWcs(p));
                            if (selectedIndex >= 0)
                            {
                                if (m_Tables[selectedIndex].Visible && m_Tables[selectedIndex].Enabled)
                                {
                                    m_SelectedTables.Add(m_Tables[selectedIndex]);
                                    Invalidate();
                                    OnTableSelected(selectedIndex);
                                }
                            }
                            break;
                        case ModeEnum.MoveTable:
                            if (!m_Tables.Visible || !m_Tables.Enabled) return;
                            // m_TableTemp is shared with DrawTable; in this mode it holds the
                            // table being moved.
                            if (m_TableTemp == null)
                            {
                                selectedIndex = GetSelectedTableIndex(ConvertToWcs(p));
                                if (selectedIndex >= 0)
                                {
                                    if (m_Tables[selectedIndex].Visible && m_Tables[selectedIndex].Enabled)
                                    {
                                        // The picked table itself is kept and moved on the next
                                        // click.
                                        m_TableTemp = m_Tables[selectedIndex];
                                    }
                                }
                            }
                            else
                            {
                                // The stored object is the one in m_Tables, so setting LeftTop
                                // moves it in place; no event is raised.
                                m_TableTemp.LeftTop = wp;
                                m_TableTemp = null;
                                Invalidate();
                            }
                            break;
                        case ModeEnum.SelectObjectLine:
                            // GetSnapLine is given the pixel point, not a world point.
                            LineObject snapLine = GetSnapLine(p);
                            if (snapLine != null)
                            {
                                m_SelectedLines.Add(snapLine);
                                Invalidate();
                                if (m_SelectMode == SelectModeEnum.Single)
                                    OnObjectSelected(snapLine);
                            }
                            break;
                    }
                }
                else if (!m_UseRightClick)
                {
                    // A plain right click cancels a pending two-click area zoom before anything
                    // else.
                    if (m_AreaZoom)
                    {
                        // The zoom buffer and band are cleared and the mode turned off; the return
                        // keeps this release from also cancelling the tool.
                        m_AreaZoomBuffer.Clear();
                        m_RectRubberBand.Erase();
                        m_AreaZoom = false;
                        Invalidate();
                        return;
                    }
                    switch (m_Mode)
                    {
                        case ModeEnum.SelectEntities:
                        case ModeEnum.MoveEntities:
                        case ModeEnum.CopyEntities:
                        case ModeEnum.RemoveEntities:
                            // Only Multi mode reacts here; the right click ends the collection of
                            // clicks.
                            if (m_SelectMode == SelectModeEnum.Multi)
                            {
                                // Ending multi-select with a right click reports the selection
                                // only if anything is selected.
                                int sum = m_SelectedGridLines.Count;
                                sum += m_SelectedBaseLines.Count;
                                sum += m_SelectedPoints.Count;
                                sum += m_SelectedLines.Count;
                                sum += m_SelectedPolylines.Count;
                                sum += m_SelectedCircles.Count;
                                sum += m_SelectedArcs.Count;
                                sum += m_SelectedRectangles.Count;
                                sum += m_SelectedPolygons.Count;
                                sum += m_SelectedStrings.Count;
                                sum += m_SelectedDimensions.Count;
                                if (sum > 0) OnObjectSelected();
                            }
                            break;
                        case ModeEnum.PMovePoint:
                        case ModeEnum.PCopyPoint:
                            // Drops the base point and the picked point, so the two-click move or
                            // copy starts over.
                            m_PointBuffer.Clear();
                            m_SelectedPoints.Clear();
                            m_LineRubberBand.Erase();
                            Invalidate();
                            break;
                        case ModeEnum.PMoveLine:
                        case ModeEnum.PCopyLine:
                            // The same reset for lines, including a new start that was already
                            // placed.
                            m_PointBuffer.Clear();
                            m_SelectedLines.Clear();
                            m_LineRubberBand.Erase();
                            Invalidate();
                            break;
                        case ModeEnum.DrawString:
                        case ModeEnum.MoveString:
                        case ModeEnum.CopyString:
                            // Clears both the pending string and the selection; for DrawString
                            // this discards the prepared text.
                            m_StringBuffer.Clear();
                            m_SelectedStrings.Clear();
                            m_RectRubberBand.Erase();
                            Invalidate();
                            break;
                        case ModeEnum.DrawTable:
                        case ModeEnum.SelectTable:
                        case ModeEnum.MoveTable:
                            // Drops a prepared template or a table picked for moving, together
                            // with the table selection.
                            m_TableTemp = null;
                            m_SelectedTables.Clear();
                            m_RectRubberBand.Erase();
                            Invalidate();
                            break;
                    }
                }
                // Always reset here, but the early returns above skip this reset.
                m_PointBuffer.RestrainChange = false;
                // The line buffer is reset the same way as the point buffer, whether or not this
                // call set its flag.
                m_LineBuffer.RestrainChange = false;
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message);
            }
        }
    }
}
