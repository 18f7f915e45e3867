using System;
using System.Drawing;
using System.Windows.Forms;

namespace SYRALIO
{
    public partial class DrawingPanel : PictureBox
    {
        #region "MOUSE"

        /// <summary>
        /// Starts what OnMouseUp finishes: the drag zoom, a move or resize of the panel itself,
        /// the pick of the DMove/DCopy tools and the Deform set-up. The panel takes the focus so
        /// that it receives wheel events.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            // OnMouseUp runs the tools only for these buttons; a plain right press is left alone
            // so that its release still cancels.
            if (e.Button != MouseButtons.Left && !m_UseRightClick) return;
            PointF wp = ConvertToWcs(e.Location);
            // With area zoom on and no corner stored, the press is the first corner of a drag
            // zoom. A release at the same spot keeps the corner, so the two-click zoom goes on.
            if (m_AreaZoom)
            {
                if (m_AreaZoomBuffer.Count == 0)
                {
                    m_AreaZoomBuffer.Add(wp);
                    m_DragZoom = true;
                }
                return;
            }
            // A left press on an edge starts a resize, elsewhere a move. m_Point is kept in the
            // parent's coordinates because the panel itself moves under the cursor.
            if (e.Button == MouseButtons.Left && (m_AllowMove || m_AllowResize))
            {
                Cursor = GetCursor(e.X, e.Y);
                m_Point = new Point(Left + e.X, Top + e.Y);
                m_PrevLocation = Location;
                m_PrevSize = Size;
                if (m_AllowResize && m_MousePos != string.Empty)
                {
                    m_Cursor = Cursor;
                    m_IsResizable = true;
                    return;
                }
                if (m_AllowMove)
                {
                    m_IsDragable = true;
                    return;
                }
            }
            PointF mp = GetSnapPoint(e.Location);
            if (float.IsNaN(mp.X) || float.IsNaN(mp.Y)) return;
            int i;
            switch (m_Mode)
            {
                // Each polygon near the press gives its nearest side, at the same index, and the
                // snapped press point is the reference for the offset taken on release. A pending
                // deform (zero offset on release) keeps its set-up for the next click.
                case ModeEnum.Deform:
                    if (m_SpecifyPoint.Count > 0) return;
                    foreach (PolygonObject po in GetSelectedPolygons(wp))
                    {
                        LineObject[] sides = po.Side;
                        LineObject side = sides[0];
                        foreach (LineObject s in sides)
                            if (GetDistanceFromPtoL(wp, s) < GetDistanceFromPtoL(wp, side)) side = s;
                        m_DeformPolygons.Add(po);
                        m_DeformSides.Add(side);
                    }
                    if (m_DeformPolygons.Count > 0) m_SpecifyPoint.Add(mp);
                    return;
                // The drag tools put the picked object (DMove) or a clone of it (DCopy) first in
                // the selection; the release adds the clone to its collection.
                case ModeEnum.DMovePoint:
                case ModeEnum.DCopyPoint:
                    i = GetSelectedPointIndex(wp);
                    if (i < 0) return;
                    m_SelectedPoints.Clear();
                    m_SelectedPoints.Add(m_Mode == ModeEnum.DMovePoint ? m_Points[i] : m_Points[i].Clone());
                    break;
                case ModeEnum.DMoveLine:
                case ModeEnum.DCopyLine:
                    i = GetSelectedLineIndex(wp);
                    if (i < 0) return;
                    m_SelectedLines.Clear();
                    m_SelectedLines.Add(m_Mode == ModeEnum.DMoveLine ? m_Lines[i] : m_Lines[i].Clone());
                    break;
                case ModeEnum.DMoveRectangle:
                case ModeEnum.DCopyRectangle:
                    i = GetSelectedRectangleIndex(wp);
                    if (i < 0) return;
                    m_SelectedRectangles.Clear();
                    m_SelectedRectangles.Add(m_Mode == ModeEnum.DMoveRectangle ? m_Rectangles[i] : m_Rectangles[i].Clone());
                    break;
                case ModeEnum.DMovePolygon:
                case ModeEnum.DCopyPolygon:
                    i = GetSelectedPolygonIndex(wp);
                    if (i < 0) return;
                    m_SelectedPolygons.Clear();
                    m_SelectedPolygons.Add(m_Mode == ModeEnum.DMovePolygon ? m_Polygons[i] : m_Polygons[i].Clone());
                    break;
                default:
                    return;
            }
            // The snapped grab point; the drag moves the object by its snapped offset.
            m_PointBuffer.Clear();
            m_PointBuffer.Add(mp);
            Invalidate();
        }

        /// <summary>
        /// Moves or resizes the panel while it is dragged, shows the hover cursor, draws the
        /// rubber band of the tool waiting for its next click and drags the DMove/DCopy object.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_AllowMove || m_AllowResize)
            {
                if (e.Button == MouseButtons.Left && (m_IsResizable || m_IsDragable))
                {
                    // Offset of the cursor from the press, in the parent's coordinates.
                    int dx = Left + e.X - m_Point.X;
                    int dy = Top + e.Y - m_Point.Y;
                    if (m_IsResizable)
                    {
                        Rectangle r = new Rectangle(m_PrevLocation, m_PrevSize);
                        if (m_MousePos.StartsWith("Left")) { r.X += dx; r.Width -= dx; }
                        if (m_MousePos.StartsWith("Right")) r.Width += dx;
                        if (m_MousePos.EndsWith("Top")) { r.Y += dy; r.Height -= dy; }
                        if (m_MousePos.EndsWith("Bottom")) r.Height += dy;
                        Bounds = r;
                        m_IsResizing = true;
                    }
                    else
                    {
                        Location = new Point(m_PrevLocation.X + dx, m_PrevLocation.Y + dy);
                        m_IsMoving = true;
                    }
                    Cursor = GetCursor(e.X, e.Y);
                    return;
                }
                Cursor = GetCursor(e.X, e.Y);
            }
            // Area zoom (two clicks or drag) waits for its second corner.
            if (m_AreaZoom && m_AreaZoomBuffer.Count > 0)
            {
                m_RectRubberBand.Draw(ConvertToUcs(m_AreaZoomBuffer[0].Point), e.Location);
                return;
            }
            int n = m_PointBuffer.Count;
            switch (m_Mode)
            {
                // Line band from the first point.
                case ModeEnum.DrawLine:
                case ModeEnum.DrawBaseLine:
                case ModeEnum.DrawDimension:
                case ModeEnum.MeasuringPtoP:
                    if (n == 1) m_LineRubberBand.Draw(ConvertToUcs(m_PointBuffer[0].Point), e.Location);
                    break;
                // Line band from the last vertex or the buffered base point.
                case ModeEnum.DrawPolyline:
                case ModeEnum.DrawPolygon:
                case ModeEnum.MeasuringArea:
                case ModeEnum.PMovePoint:
                case ModeEnum.PCopyPoint:
                case ModeEnum.PMoveLine:
                case ModeEnum.PCopyLine:
                    if (n > 0) m_LineRubberBand.Draw(ConvertToUcs(m_PointBuffer[n - 1].Point), e.Location);
                    break;
                // Line band from the specify point, or from the side's first point.
                case ModeEnum.Deform:
                case ModeEnum.DeformPartial:
                    if (m_SpecifyPoint.Count > 0) m_LineRubberBand.Draw(ConvertToUcs(m_SpecifyPoint[0]), e.Location);
                    else if (m_Mode == ModeEnum.DeformPartial && n == 1) m_LineRubberBand.Draw(ConvertToUcs(m_PointBuffer[0].Point), e.Location);
                    break;
                // Rectangle band from the first corner.
                case ModeEnum.SelectEntities:
                case ModeEnum.MoveEntities:
                case ModeEnum.CopyEntities:
                case ModeEnum.RemoveEntities:
                    if (m_SelectMode != SelectModeEnum.Multi && n > 0) m_RectRubberBand.Draw(ConvertToUcs(m_PointBuffer[0].Point), e.Location);
                    break;
                case ModeEnum.Stretch:
                case ModeEnum.DrawCrossLine:
                case ModeEnum.DrawRectangle:
                    if (n > 0) m_RectRubberBand.Draw(ConvertToUcs(m_PointBuffer[0].Point), e.Location);
                    break;
                // The drag tools move the picked object with the cursor.
                case ModeEnum.DMovePoint:
                case ModeEnum.DCopyPoint:
                    if (m_SelectedPoints.Count > 0) DragBy(e, m_SelectedPoints[0].Move);
                    break;
                case ModeEnum.DMoveLine:
                case ModeEnum.DCopyLine:
                    if (m_SelectedLines.Count > 0) DragBy(e, m_SelectedLines[0].Move);
                    break;
                case ModeEnum.DMoveRectangle:
                case ModeEnum.DCopyRectangle:
                    if (m_SelectedRectangles.Count > 0) DragBy(e, m_SelectedRectangles[0].Move);
                    break;
                case ModeEnum.DMovePolygon:
                case ModeEnum.DCopyPolygon:
                    if (m_SelectedPolygons.Count > 0) DragBy(e, m_SelectedPolygons[0].Move);
                    break;
            }
        }

        /// <summary>
        /// Moves the dragged object and the grab point in m_PointBuffer[0] by the offset from the
        /// grab point to the snapped cursor, while a button is held.
        /// </summary>
        private void DragBy(MouseEventArgs e, Action<float, float> move)
        {
            if (e.Button == MouseButtons.None || m_PointBuffer.Count == 0) return;
            PointF mp = GetSnapPoint(e.Location);
            if (float.IsNaN(mp.X) || float.IsNaN(mp.Y)) return;
            PointObject grab = m_PointBuffer[0];
            float dx = mp.X - grab.X;
            float dy = mp.Y - grab.Y;
            grab.Move(dx, dy);
            move(dx, dy);
            Invalidate();
        }

        /// <summary>
        /// Zooms about the cursor, one Zoom step (1.2 in, 0.833 out) per wheel notch.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Zoom(e.Location, m_ZoomingRatio * (e.Delta > 0 ? 1.2f : 0.833f));
        }

        /// <summary>
        /// A PictureBox gets wheel events only while it has the focus.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Focus();
        }

        #endregion
    }
}
