using System;
using System.Drawing;
using System.Windows.Forms;

namespace SYRALIO
{
    public partial class DrawingPanel : PictureBox
    {
        #region "イベント発行"

        //-------------- 描画 --------------
        protected virtual void OnBaseLineDrawn(int index)
        {
            // Each raiser in this file calls its event only when at least one handler is attached.
            // With none, no args object is created and nothing happens. A derived class that
            // overrides a raiser without calling the base method stops the event for every
            // subscriber.
            if (BaseLineDrawn != null) BaseLineDrawn(this, new ObjectDrawnEventArgs(index));
        }
        /// <summary>
        /// isSub goes into the args together with the index. The raisers that take no flag use the
        /// constructor with the index alone.
        /// </summary>
        protected virtual void OnPointDrawn(int index, bool isSub)
        {
            if (PointDrawn != null) PointDrawn(this, new ObjectDrawnEventArgs(index, isSub));
        }
        protected virtual void OnLineDrawn(int index, bool isSub)
        {
            if (LineDrawn != null) LineDrawn(this, new ObjectDrawnEventArgs(index, isSub));
        }
        protected virtual void OnPolylineDrawn(int index)
        {
            if (PolylineDrawn != null) PolylineDrawn(this, new ObjectDrawnEventArgs(index));
        }
        protected virtual void OnRectangleDrawn(int index, bool isSub)
        {
            if (RectangleDrawn != null) RectangleDrawn(this, new ObjectDrawnEventArgs(index, isSub));
        }
        protected virtual void OnPolygonDrawn(int index)
        {
            if (PolygonDrawn != null) PolygonDrawn(this, new ObjectDrawnEventArgs(index));
        }
        protected virtual void OnStringDrawn(int index)
        {
            if (StringDrawn != null) StringDrawn(this, new ObjectDrawnEventArgs(index));
        }
        protected virtual void OnDimensionDrawn(int index)
        {
            if (DimensionDrawn != null) DimensionDrawn(this, new ObjectDrawnEventArgs(index));
        }
        protected virtual void OnTableDrawn(int index)
        {
            if (TableDrawn != null) TableDrawn(this, new ObjectDrawnEventArgs(index));
        }

        //-------------- 追加前 --------------
        protected virtual void OnBaseLinesBeforeAdd()
        {
            // The before-add events carry EventArgs.Empty. A handler learns only that an add of
            // that kind is coming, not which object or at what index.
            if (BaseLinesBeforeAdd != null) BaseLinesBeforeAdd(this, EventArgs.Empty);
        }
        protected virtual void OnPointsBeforeAdd()
        {
            if (PointsBeforeAdd != null) PointsBeforeAdd(this, EventArgs.Empty);
        }
        protected virtual void OnLinesBeforeAdd()
        {
            if (LinesBeforeAdd != null) LinesBeforeAdd(this, EventArgs.Empty);
        }
        protected virtual void OnPolylinesBeforeAdd()
        {
            if (PolylinesBeforeAdd != null) PolylinesBeforeAdd(this, EventArgs.Empty);
        }
        protected virtual void OnRectanglesBeforeAdd()
        {
            if (RectanglesBeforeAdd != null) RectanglesBeforeAdd(this, EventArgs.Empty);
        }
        protected virtual void OnPolygonsBeforeAdd()
        {
            if (PolygonsBeforeAdd != null) PolygonsBeforeAdd(this, EventArgs.Empty);
        }
        protected virtual void OnStringsBeforeAdd()
        {
            if (StringsBeforeAdd != null) StringsBeforeAdd(this, EventArgs.Empty);
        }
        protected virtual void OnDimensionsBeforeAdd()
        {
            if (DimensionsBeforeAdd != null) DimensionsBeforeAdd(this, EventArgs.Empty);
        }
        protected virtual void OnTablesBeforeAdd()
        {
            if (TablesBeforeAdd != null) TablesBeforeAdd(this, EventArgs.Empty);
        }
        /// <summary>
        /// Raised before Deform or DeformPartial moves polygon vertices.
        /// </summary>
        protected virtual void OnPolygonBeforeDeform()
        {
            if (PolygonsBeforeDeform != null) PolygonsBeforeDeform(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises LineStartPointed with the start point chosen in DrawLineWithLength mode.
        /// </summary>
        protected virtual void OnVertexPointed(PointF point)
        {
            if (LineStartPointed != null) LineStartPointed(this, new VertexPointedEventArgs(point));
        }

        //-------------- 移動・複写 --------------
        protected virtual void OnPointMoved(int index)
        {
            if (PointMoved != null) PointMoved(this, new ObjectMovedEventArgs(index));
        }
        /// <summary>
        /// Two overloads raise the same LineMoved event. This one carries only the index, so a
        /// LineMoved handler cannot count on receiving the old points or the reversed flag.
        /// </summary>
        protected virtual void OnLineMoved(int index)
        {
            if (LineMoved != null) LineMoved(this, new ObjectMovedEventArgs(index));
        }
        /// <summary>
        /// Raises LineMoved with the line's Start and End before the move, and whether the line
        /// now runs from right to left.
        /// </summary>
        protected virtual void OnLineMoved(int index, PointF[] points, bool isReversed)
        {
            if (LineMoved != null) LineMoved(this, new ObjectMovedEventArgs(index, points, isReversed));
        }
        protected virtual void OnRectangleMoved(int index)
        {
            if (RectangleMoved != null) RectangleMoved(this, new ObjectMovedEventArgs(index));
        }
        protected virtual void OnPolygonMoved(int index)
        {
            if (PolygonMoved != null) PolygonMoved(this, new ObjectMovedEventArgs(index));
        }
        protected virtual void OnPointCopied(int index)
        {
            if (PointCopied != null) PointCopied(this, new ObjectCopiedEventArgs(index));
        }
        protected virtual void OnLineCopied(int index)
        {
            if (LineCopied != null) LineCopied(this, new ObjectCopiedEventArgs(index));
        }
        /// <summary>
        /// LineCopied is raised by this overload and by the one above. Only this one passes the
        /// reversed flag.
        /// </summary>
        protected virtual void OnLineCopied(int index, bool isReversed)
        {
            if (LineCopied != null) LineCopied(this, new ObjectCopiedEventArgs(index, isReversed));
        }
        protected virtual void OnRectangleCopied(int index)
        {
            if (RectangleCopied != null) RectangleCopied(this, new ObjectCopiedEventArgs(index));
        }
        protected virtual void OnPolygonCopied(int index)
        {
            if (PolygonCopied != null) PolygonCopied(this, new ObjectCopiedEventArgs(index));
        }
        /// <summary>
        /// Raises PolygonDeformed with the indexes in m_Polygons of the deformed polygons.
        /// </summary>
        protected virtual void OnPolygonDeformed(int[] indexes)
        {
            if (PolygonDeformed != null) PolygonDeformed(this, new ObjectDeformedEventArgs(indexes));
        }

        //-------------- 選択 --------------
        /// <summary>
        /// Raises ObjectSelected after an area or entities selection; it carries no index.
        /// </summary>
        protected virtual void OnObjectSelected()
        {
            if (ObjectSelected != null) ObjectSelected(this, new ObjectSelectedEventArgs());
        }
        /// <summary>
        /// Raises ObjectLineSelected with the line picked in SelectObjectLine mode.
        /// </summary>
        protected virtual void OnObjectSelected(LineObject line)
        {
            // The index is fixed at -1 because the line is passed as an object, not by its
            // position. A handler of ObjectLineSelected should read the line from the args and not
            // use the index.
            if (ObjectLineSelected != null) ObjectLineSelected(this, new ObjectSelectedEventArgs(-1, line));
        }
        protected virtual void OnGridLineSelected(int index)
        {
            if (GridLineSelected != null) GridLineSelected(this, new ObjectSelectedEventArgs(index));
        }
        protected virtual void OnBaseLineSelected(int index)
        {
            if (BaseLineSelected != null) BaseLineSelected(this, new ObjectSelectedEventArgs(index));
        }
        protected virtual void OnPointSelected(int index)
        {
            if (PointSelected != null) PointSelected(this, new ObjectSelectedEventArgs(index));
        }
        protected virtual void OnLineSelected(int index)
        {
            if (LineSelected != null) LineSelected(this, new ObjectSelectedEventArgs(index));
        }
        protected virtual void OnPolylineSelected(int index)
        {
            if (PolylineSelected != null) PolylineSelected(this, new ObjectSelectedEventArgs(index));
        }
        protected virtual void OnCircleSelected(int index)
        {
            if (CircleSelected != null) CircleSelected(this, new ObjectSelectedEventArgs(index));
        }
        protected virtual void OnArcSelected(int index)
        {
            if (ArcSelected != null) ArcSelected(this, new ObjectSelectedEventArgs(index));
        }
        protected virtual void OnRectangleSelected(int index)
        {
            if (RectangleSelected != null) RectangleSelected(this, new ObjectSelectedEventArgs(index));
        }
        protected virtual void OnPolygonSelected(int index)
        {
            if (PolygonSelected != null) PolygonSelected(this, new ObjectSelectedEventArgs(index));
        }
        protected virtual void OnStringSelected(int index)
        {
            if (StringSelected != null) StringSelected(this, new ObjectSelectedEventArgs(index));
        }
        protected virtual void OnDimensionSelected(int index)
        {
            if (DimensionSelected != null) DimensionSelected(this, new ObjectSelectedEventArgs(index));
        }
        protected virtual void OnTableSelected(int index)
        {
            if (TableSelected != null) TableSelected(this, new ObjectSelectedEventArgs(index));
        }

        //-------------- 計測・トリム・ズーム --------------
        protected virtual void OnFinishMeasuring(float value)
        {
            if (FinishMeasuring != null) FinishMeasuring(this, new FinishMeasuringEventArgs(value));
        }
        protected virtual void OnFinishTrimming(LineObject line0, LineObject line1)
        {
            // This overload passes no arc. The overload below raises the same FinishTrimming event
            // with a fillet arc, so a handler of FinishTrimming sees both forms.
            if (FinishTrimming != null) FinishTrimming(this, new FinishTrimmingEventArgs(line0, line1));
        }
        /// <summary>
        /// Raises FinishTrimming for RTrim, with the fillet arc joining the two lines.
        /// </summary>
        protected virtual void OnFinishTrimming(LineObject line0, LineObject line1, ArcObject arc)
        {
            if (FinishTrimming != null) FinishTrimming(this, new FinishTrimmingEventArgs(line0, line1, arc));
        }
        protected virtual void OnZoomed()
        {
            // Zoomed also carries EventArgs.Empty, so a handler gets no zoom factor from the args.
            if (Zoomed != null) Zoomed(this, EventArgs.Empty);
        }

        //-------------- パネル・Undo/Redo --------------
        /// <summary>
        /// Raises LocationFixed after the panel itself was moved; the args also carry the current Size.
        /// </summary>
        protected virtual void OnLocationFixed(Point location)
        {
            // The location comes from the caller. Size is read from the panel at the moment the
            // event is raised.
            if (LocationFixed != null) LocationFixed(this, new PanelFixedEventArgs(location, Size));
        }
        /// <summary>
        /// Raises SizeFixed after the panel itself was resized; the args also carry the current Location.
        /// </summary>
        protected virtual void OnSizeFixed(Size size)
        {
            // Here the size comes from the caller. Location is read from the panel at the moment
            // the event is raised.
            if (SizeFixed != null) SizeFixed(this, new PanelFixedEventArgs(Location, size));
        }
        /// <summary>
        /// The undo and redo stack events carry EventArgs.Empty. A handler learns that a stack
        /// changed, but not what was added or removed.
        /// </summary>
        protected virtual void OnUndoStackChanged()
        {
            if (UndoStackChanged != null) UndoStackChanged(this, EventArgs.Empty);
        }
        protected virtual void OnRedoStackChanged()
        {
            if (RedoStackChanged != null) RedoStackChanged(this, EventArgs.Empty);
        }

        #endregion
    }
}
