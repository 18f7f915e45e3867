/*
 * Manages the data of a drawing panel based on PictureBox, whose world area runs from (0,0) to
 * (m_XMax, m_YMax) and whose objects sit in one collection per kind plus selected and temporary
 * buffers. The properties below expose image, deform, last-draw layer and job settings. Clearing
 * routines reset these collections in a set order, with grid lines rebuilt afterwards. Other
 * methods classify objects, convert cursor points, compute ids and extents, center the view and
 * copy or lock the collections. SaveZip writes the drawing or given files into one archive, first
 * through a temporary tmp.zip in the same folder, after an edition and validity check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;

namespace SYRALIO
{
    public partial class DrawingPanel : PictureBox
    {
        [Browsable(false)]
        public float TextRatio { get => m_TextRatio; set => m_TextRatio = value; }

        [Browsable(false)]
        public Image ImageData { get => m_ImageData; set => m_ImageData = value; }

        /// <summary>
        /// The setter also stores the current zoom ratio (m_ZoomingRatio) as the image's initial
        /// ratio, so setting the origin fixes the zoom the image was placed at; ClearImage resets
        /// that ratio to 1.
        /// </summary>
        [Browsable(false)]
        public PointF ImageOrigin { get => m_ImageOrigin; set { m_ImageOrigin = value; m_ImageInitialRatio = m_ZoomingRatio; } }

        [Browsable(false)]
        public Size ImageSize { get => m_ImageSize; set => m_ImageSize = value; }

        /// <summary>
        /// Read-only; it changes only through the ImageOrigin setter and ClearImage.
        /// </summary>
        [Browsable(false)]
        public float ImageInitialRatio { get => m_ImageInitialRatio; }

        [Browsable(false)]
        public float ImageDensity { get => m_ImageDensity; set => m_ImageDensity = value; }

        [Browsable(false)]
        public bool ImageVisible { get => m_ImageVisible; set => m_ImageVisible = value; }

        /// <summary>
        /// ClearTemporaryBuffer empties this buffer along with the point, line and zoom buffers, so
        /// text held here does not survive ClearAll or New.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Strings StringBuffer { get => m_StringBuffer; set => m_StringBuffer = value; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public UndoStack UndoStack { get => m_UndoStack; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public RedoStack RedoStack { get => m_RedoStack; }

        public float DeformPoint { get => m_DeformPoint; set => m_DeformPoint = value; }

        public float DeformLine { get => m_DeformLine; set => m_DeformLine = value; }

        public string[] DeformPointLayers { get => m_DeformPointLayers; set => m_DeformPointLayers = value; }

        public string[] DeformLineLayers { get => m_DeformLineLayers; set => m_DeformLineLayers = value; }

        public bool IsImageLast { get => m_IsImageLast; set => m_IsImageLast = value; }

        /// <summary>
        /// Each LastDraw setter raises m_ExistLastDraw when given a non-null array, but assigning
        /// null leaves the flag as it was; only a separate reset can clear it.
        /// </summary>
        [Browsable(false)]
        public string[] LastDrawBaseLineLayers { get => m_LastDrawBaseLineLayers; set { m_LastDrawBaseLineLayers = value; if (m_LastDrawBaseLineLayers != null) m_ExistLastDraw = true; } }

        [Browsable(false)]
        public string[] LastDrawPointLayers { get => m_LastDrawPointLayers; set { m_LastDrawPointLayers = value; if (m_LastDrawPointLayers != null) m_ExistLastDraw = true; } }

        [Browsable(false)]
        public string[] LastDrawLineLayers { get => m_LastDrawLineLayers; set { m_LastDrawLineLayers = value; if (m_LastDrawLineLayers != null) m_ExistLastDraw = true; } }

        [Browsable(false)]
        public string[] LastDrawPolylineLayers { get => m_LastDrawPolylineLayers; set { m_LastDrawPolylineLayers = value; if (m_LastDrawPolylineLayers != null) m_ExistLastDraw = true; } }

        [Browsable(false)]
        public string[] LastDrawCircleLayers { get => m_LastDrawCircleLayers; set { m_LastDrawCircleLayers = value; if (m_LastDrawCircleLayers != null) m_ExistLastDraw = true; } }

        [Browsable(false)]
        public string[] LastDrawArcLayers { get => m_LastDrawArcLayers; set { m_LastDrawArcLayers = value; if (m_LastDrawArcLayers != null) m_ExistLastDraw = true; } }

        [Browsable(false)]
        public string[] LastDrawRectangleLayers { get => m_LastDrawRectangleLayers; set { m_LastDrawRectangleLayers = value; if (m_LastDrawRectangleLayers != null) m_ExistLastDraw = true; } }

        [Browsable(false)]
        public string[] LastDrawPolygonLayers
        { get => m_LastDrawPolygonLayers; set { m_LastDrawPolygonLayers = value; if (m_LastDrawPolygonLayers != null) m_ExistLastDraw = true; } }

        [Browsable(false)]
        public string[] LastDrawStringLayers { get => m_LastDrawStringLayers; set { m_LastDrawStringLayers = value; if (m_LastDrawStringLayers != null) m_ExistLastDraw = true; } }

        [Browsable(false)]
        public string[] LastDrawDimensionLayers { get => m_LastDrawDimensionLayers; set { m_LastDrawDimensionLayers = value; if (m_LastDrawDimensionLayers != null) m_ExistLastDraw = true; } }

        [Browsable(false)]
        public string[] LastDrawTableLayers { get => m_LastDrawTableLayers; set { m_LastDrawTableLayers = value; if (m_LastDrawTableLayers != null) m_ExistLastDraw = true; } }

        /// <summary>
        /// Hidden from the designer; unlike the other setters here, assigning it marks the drawing
        /// as changed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HashtableEx JobInfo
        {
            get => m_JobInfo;

            set
            {
                m_JobInfo = value;
                // The flag is raised on any assignment, even of the same table; ClearAll's
                // m_JobInfo.Clear() goes through the field and does not raise it.
                m_Changed = true;
            }
        }

        /// <summary>
        /// The four corners are world coordinates with the origin at the bottom-left, so "Top"
        /// means y = m_YMax and "Bottom" means y = 0; each access builds a new point from the
        /// current extents.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        public PointF LeftTop => new PointF(0, m_YMax);

        [Browsable(false)]
        [ReadOnly(true)]
        public PointF LeftBottom => new PointF(0, 0);

        [Browsable(false)]
        [ReadOnly(true)]
        public PointF RightTop => new PointF(m_XMax, m_YMax);

        [Browsable(false)]
        [ReadOnly(true)]
        public PointF RightBottom => new PointF(m_XMax, 0);

        [Browsable(false)]
        public SizeF StretchPointSize { get => m_StretchPointSize; set => m_StretchPointSize = value; }

        [Browsable(false)]
        public RectangleObject StretchRect { get => m_StretchRect; set => m_StretchRect = value; }

        /// <summary>
        /// Reads m_PointBuffer.Count directly, so the buffer field must hold a collection when this
        /// is read.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        public bool IsPointBufferEmpty => m_PointBuffer.Count == 0;

        [Browsable(false)]
        [ReadOnly(true)]
        public bool IsStringBufferEmpty => m_StringBuffer.Count == 0;

        [Browsable(false)]
        public float TrimR { get => m_TrimR; set => m_TrimR = value; }

        [Browsable(false)]
        public Point PrevLocation => m_PrevLocation;

        [Browsable(false)]
        public Size PrevSize => m_PrevSize;

        /// <summary>
        /// Tests the object against each drawing type in a fixed order and returns the first match;
        /// a null or unknown object falls through every test and yields ObjectEnum.Nothing.
        /// </summary>
        public ObjectEnum GetType(object obj)
        {
            // Because the first successful cast wins, a type deriving from an earlier-tested class
            // would be reported as that earlier kind.
            PointObject point = obj as PointObject;
            if (point != null)
                return ObjectEnum.PointObject;

            LineObject line = obj as LineObject;
            if (line != null)
                return ObjectEnum.LineObject;

            PolylineObject polyline = obj as PolylineObject;
            if (polyline != null)
                return ObjectEnum.PolylineObject;

            CircleObject circle = obj as CircleObject;
            if (circle != null)
                return ObjectEnum.CircleObject;

            ArcObject arc = obj as ArcObject;
            if (arc != null)
                return ObjectEnum.ArcObject;

            RectangleObject rectangle = obj as RectangleObject;
            if (rectangle != null)
                return ObjectEnum.RectangleObject;

            PolygonObject polygon = obj as PolygonObject;
            if (polygon != null)
                return ObjectEnum.PolygonObject;

            StringObject str = obj as StringObject;
            if (str != null)
                return ObjectEnum.StringObject;

            DimensionObject dim = obj as DimensionObject;
            if (dim != null)
                return ObjectEnum.DimensionObject;

            TableObject table = obj as TableObject;
            if (table != null)
                return ObjectEnum.TableObject;

            return ObjectEnum.Nothing;
        }

        /// <summary>
        /// Converts a control-pixel point to world coordinates through ConvertToWcs, the same
        /// conversion GetWcsPointString uses.
        /// </summary>
        public PointF GetWcsPoint(Point current)
        {
            return ConvertToWcs(current);
        }

        public string GetWcsPointString(Point current)
        {
            PointF wcsPoint = ConvertToWcs(current);
            float x = wcsPoint.X;
            float y = wcsPoint.Y;
            // The "0.##" format keeps at most two decimals and drops trailing zeros, so a world
            // point (3.5, 2.0) reads "X = 3.5, Y = 2"; the decimal separator follows the current
            // culture.
            return "X = " + x.ToString("0.##") + ", Y = " + y.ToString("0.##");
        }

        /// <summary>
        /// True only when the line matches one of the four edges of the area with its ends in the
        /// order listed; a bottom edge stored from (m_XMax, 0) to (0, 0) does not match.
        /// </summary>
        public bool IsOutline(LineObject line)
        {
            PointF origin = new PointF(0, 0);
            PointF x = new PointF(m_XMax, 0);
            PointF xy = new PointF(m_XMax, m_YMax);
            PointF y = new PointF(0, m_YMax);
            // PointF equality compares exact float values, so an edge a tiny fraction off the
            // extents is not treated as outline.
            if (line.Start == origin && line.End == x) return true;
            if (line.Start == x && line.End == xy) return true;
            if (line.Start == y && line.End == xy) return true;
            if (line.Start == origin && line.End == y) return true;
            return false;
        }

        public bool IsOutOfArea(PointF point)
        {
            // Both bounds are inclusive, so a point exactly on the border, such as (m_XMax, 0),
            // counts as inside.
            if (0 <= point.X && point.X <= m_XMax && 0 <= point.Y && point.Y <= m_YMax) return false;
            return true;
        }

        /// <summary>
        /// Starts an empty drawing: everything is cleared with grid lines re-added, then the
        /// extents and view offsets return to their normal values.
        /// </summary>
        public void New()
        {
            ClearAll(true);
            m_XMax = m_XMaxNormal;
            m_YMax = m_YMaxNormal;
            m_X = m_OffsetX;
            m_Y = m_OffsetX;
            // Set after clearing so that a freshly created drawing starts as unchanged.
            m_Changed = false;
            Invalidate();
        }

        /// <summary>
        /// Erases rubber bands, then empties buffers, selections, stretch points, all object
        /// collections and the job table; with addGrid set, grid lines are rebuilt afterwards.
        /// </summary>
        public void ClearAll(bool addGrid)
        {
            // Either rubber band may be null when no drag has created it, hence the checks.
            if (m_LineRubberBand != null) m_LineRubberBand.Erase();
            if (m_RectRubberBand != null) m_RectRubberBand.Erase();
            ClearTemporaryBuffer();
            ClearSelectedObject();
            ClearStretchPoints();
            ClearObject();
            m_JobInfo.Clear();
            // Must follow ClearObject, because ClearObject also empties m_GridLines; adding the
            // grid earlier would have it wiped straight away.
            if (addGrid) AddGridLines();
            // Only the image data field is dropped here; the PictureBox Image and the image origin
            // and size are reset by ClearImage instead.
            m_ImageData = null;
            Invalidate();
        }

        /// <summary>
        /// Empties every object collection, including grid, base and guide collections; each is
        /// null-checked, so it may run before all collections exist.
        /// </summary>
        public void ClearObject()
        {
            if (m_GridLines != null) m_GridLines.Clear();
            if (m_BaseLines != null) m_BaseLines.Clear();
            if (m_Points != null) m_Points.Clear();
            if (m_Lines != null) m_Lines.Clear();
            if (m_Polylines != null) m_Polylines.Clear();
            if (m_Circles != null) m_Circles.Clear();
            if (m_Arcs != null) m_Arcs.Clear();
            if (m_Rectangles != null) m_Rectangles.Clear();
            if (m_Polygons != null) m_Polygons.Clear();
            if (m_Strings != null) m_Strings.Clear();
            if (m_Dimensions != null) m_Dimensions.Clear();
            if (m_Tables != null) m_Tables.Clear();
            if (m_GuidePoints != null) m_GuidePoints.Clear();
            if (m_GuideLines != null) m_GuideLines.Clear();
            if (m_GuideRectangles != null) m_GuideRectangles.Clear();
            if (m_GuidePolygons != null) m_GuidePolygons.Clear();
            Invalidate();
        }

        /// <summary>
        /// Resets the control's own Image together with the image placement fields, returning the
        /// initial ratio to 1 so the next placement starts from no zoom.
        /// </summary>
        public void ClearImage()
        {
            Image = null;
            m_ImageOrigin = Point.Empty;
            m_ImageSize = Size.Empty;
            m_ImageInitialRatio = 1;
            Invalidate();
        }

        /// <summary>
        /// Clears the per-command work buffers only; it does not repaint, so callers that need a
        /// redraw rely on a later Invalidate, as ClearAll does.
        /// </summary>
        public void ClearTemporaryBuffer()
        {
            if (m_PointBuffer != null) m_PointBuffer.Clear();
            if (m_LineBuffer != null) m_LineBuffer.Clear();
            if (m_StringBuffer != null) m_StringBuffer.Clear();
            if (m_AreaZoomBuffer != null) m_AreaZoomBuffer.Clear();
            if (m_DeformPolygons != null) m_DeformPolygons.Clear();
            if (m_DeformSides != null) m_DeformSides.Clear();
            if (m_SpecifyPoint != null) m_SpecifyPoint.Clear();
        }

        /// <summary>
        /// Empties every selection list, grid and base lines included, and repaints so the
        /// highlight disappears.
        /// </summary>
        public void ClearSelectedObject()
        {
            if (m_SelectedGridLines != null) m_SelectedGridLines.Clear();
            if (m_SelectedBaseLines != null) m_SelectedBaseLines.Clear();
            if (m_SelectedPoints != null) m_SelectedPoints.Clear();
            if (m_SelectedLines != null) m_SelectedLines.Clear();
            if (m_SelectedPolylines != null) m_SelectedPolylines.Clear();
            if (m_SelectedCircles != null) m_SelectedCircles.Clear();
            if (m_SelectedArcs != null) m_SelectedArcs.Clear();
            if (m_SelectedRectangles != null) m_SelectedRectangles.Clear();
            if (m_SelectedPolygons != null) m_SelectedPolygons.Clear();
            if (m_SelectedStrings != null) m_SelectedStrings.Clear();
            if (m_SelectedDimensions != null) m_SelectedDimensions.Clear();
            if (m_SelectedTables != null) m_SelectedTables.Clear();
            Invalidate();
        }

        /// <summary>
        /// Keeps only selected points that are Equal to the given one and removes the rest; the
        /// other ClearSelected methods below follow the same pattern for their own kinds.
        /// </summary>
        public void ClearSelectedPoints(PointObject exception)
        {
            // The loop walks from the end so that removing by index does not shift entries still
            // to be checked; a forward loop would skip the one after each removal.
            for (int i = m_SelectedPoints.Count - 1; i >= 0; i--)
            {
                if (!m_SelectedPoints[i].Equals(exception)) m_SelectedPoints.Remove(i);
            }
            Invalidate();
        }

        public void ClearSelectedLines(LineObject exception)
        {
            for (int i = m_SelectedLines.Count - 1; i >= 0; i--)
            {
                if (!m_SelectedLines[i].Equals(exception)) m_SelectedLines.Remove(i);
            }
            Invalidate();
        }

        public void ClearSelectedPolylines(PolylineObject exception)
        {
            for (int i = m_SelectedPolylines.Count - 1; i >= 0; i--)
            {
                if (!m_SelectedPolylines[i].Equals(exception)) m_SelectedPolylines.Remove(i);
            }
            Invalidate();
        }

        public void ClearSelectedCircles(CircleObject exception)
        {
            for (int i = m_SelectedCircles.Count - 1; i >= 0; i--)
            {
                if (!m_SelectedCircles[i].Equals(exception)) m_SelectedCircles.Remove(i);
            }
            Invalidate();
        }

        public void ClearSelectedArcs(ArcObject exception)
        {
            for (int i = m_SelectedArcs.Count - 1; i >= 0; i--)
            {
                if (!m_SelectedArcs[i].Equals(exception)) m_SelectedArcs.Remove(i);
            }
            Invalidate();
        }

        public void ClearSelectedRectangles(RectangleObject exception)
        {
            for (int i = m_SelectedRectangles.Count - 1; i >= 0; i--)
            {
                if (!m_SelectedRectangles[i].Equals(exception)) m_SelectedRectangles.Remove(i);
            }
            Invalidate();
        }

        public void ClearSelectedPolygons(PolygonObject exception)
        {
            for (int i = m_SelectedPolygons.Count - 1; i >= 0; i--)
            {
                if (!m_SelectedPolygons[i].Equals(exception)) m_SelectedPolygons.Remove(i);
            }
            Invalidate();
        }

        public void ClearSelectedStrings(StringObject exception)
        {
            for (int i = m_SelectedStrings.Count - 1; i >= 0; i--)
            {
                if (!m_SelectedStrings[i].Equals(exception)) m_SelectedStrings.Remove(i);
            }
            Invalidate();
        }

        public void ClearSelectedDimensions(DimensionObject exception)
        {
            for (int i = m_SelectedDimensions.Count - 1; i >= 0; i--)
            {
                if (!m_SelectedDimensions[i].Equals(exception)) m_SelectedDimensions.Remove(i);
            }
            Invalidate();
        }

        public void ClearSelectedTables(TableObject exception)
        {
            for (int i = m_SelectedTables.Count - 1; i >= 0; i--)
            {
                if (!m_SelectedTables[i].Equals(exception)) m_SelectedTables.Remove(i);
            }
            Invalidate();
        }

        /// <summary>
        /// Stretch points are the handles for resizing; clearing them does not repaint by itself.
        /// </summary>
        public void ClearStretchPoints()
        {
            if (m_StretchPoints != null) m_StretchPoints.Clear();
        }

        /// <summary>
        /// Handles resize of a locked panel: outside the designer, resizing marks the panel invalid
        /// unless the entry program file is named "Escape".
        /// </summary>
        private void DrawingPanel_Resize(object sender, EventArgs e)
        {
            if (m_Locked)
            {
                // デザイナーで起動した持にはResizeの検査をしない
                if (DesignMode) return;

                // GetEntryAssembly gives the program that started the process; only its file name,
                // without folder or extension, is compared.
                string modulePath = System.Reflection.Assembly.GetEntryAssembly().Location;
                string moduleFileName = Path.GetFileNameWithoutExtension(modulePath);
                // The name test is case-sensitive, so any other spelling sets the invalid flag.
                if (moduleFileName != "Escape")
                    m_IsInvalid = true;
            }
        }

        /// <summary>
        /// Scans grid, base and all drawing-object collections for the largest Id; guide
        /// collections are not included. With every collection empty the result is -1.
        /// </summary>
        public int GetMaxId()
        {
            // Starting at -1 means a caller adding one to the result gets 0 for an empty drawing.
            int maxId = -1;
            for (int i = 0; i < m_GridLines.Count; i++)
            {
                if (m_GridLines[i].Id > maxId) maxId = m_GridLines[i].Id;
            }
            for (int i = 0; i < m_BaseLines.Count; i++)
            {
                if (m_BaseLines[i].Id > maxId) maxId = m_BaseLines[i].Id;
            }
            for (int i = 0; i < m_Points.Count; i++)
            {
                if (m_Points[i].Id > maxId) maxId = m_Points[i].Id;
            }
            for (int i = 0; i < m_Lines.Count; i++)
            {
                if (m_Lines[i].Id > maxId) maxId = m_Lines[i].Id;
            }
            for (int i = 0; i < m_Polylines.Count; i++)
            {
                if (m_Polylines[i].Id > maxId) maxId = m_Polylines[i].Id;
            }
            for (int i = 0; i < m_Circles.Count; i++)
            {
                if (m_Circles[i].Id > maxId) maxId = m_Circles[i].Id;
            }
            for (int i = 0; i < m_Arcs.Count; i++)
            {
                if (m_Arcs[i].Id > maxId) maxId = m_Arcs[i].Id;
            }
            for (int i = 0; i < m_Rectangles.Count; i++)
            {
                if (m_Rectangles[i].Id > maxId) maxId = m_Rectangles[i].Id;
            }
            for (int i = 0; i < m_Polygons.Count; i++)
            {
                if (m_Polygons[i].Id > maxId) maxId = m_Polygons[i].Id;
            }
            for (int i = 0; i < m_Strings.Count; i++)
            {
                if (m_Strings[i].Id > maxId) maxId = m_Strings[i].Id;
            }
            for (int i = 0; i < m_Dimensions.Count; i++)
            {
                if (m_Dimensions[i].Id > maxId) maxId = m_Dimensions[i].Id;
            }
            for (int i = 0; i < m_Tables.Count; i++)
            {
                if (m_Tables[i].Id > maxId) maxId = m_Tables[i].Id;
            }

            return maxId;
        }

        /// <summary>
        /// Shifts the view so that the middle of the drawn objects lands at the middle of the
        /// control, then recomputes the pixel origin from the new offsets.
        /// </summary>
        public void SetCenter()
        {
            PointF objectCenter = GetObjectCenter(); // 描画中心の点
            // Converts the control size to world units and halves it; for example, a width of 200
            // world units and an object center at x = 30 give m_X = 100 - 30 = 70.
            float wcsX = ConvertToWcs(Width) / 2.0f;
            float wcsY = ConvertToWcs(Height) / 2.0f;
            // The offsets are the world distance from the area origin to the visible origin, so
            // subtracting the object center aligns both centers.
            m_X = wcsX - objectCenter.X;
            m_Y = wcsY - objectCenter.Y;
            // The origin follows the offsets as in Shift, so a later Zoom scales about the cursor.
            m_Origin = new Point(m_LeftMargin + ConvertToUcs(m_X), this.Height - m_BottomMargin - ConvertToUcs(m_Y));
        }

        /// <summary>
        /// Averages the extremes from GetObjectMinMax. When nothing is counted the extremes stay at
        /// float.MaxValue and float.MinValue, whose sum is 0, so the center comes out as (0, 0).
        /// </summary>
        public PointF GetObjectCenter()
        {
            float[] minmax = GetObjectMinMax();
            // 描画中心の点
            float xCenter = (minmax[0] + minmax[1]) / 2;
            float yCenter = (minmax[2] + minmax[3]) / 2;
            return new PointF(xCenter, yCenter);
        }

        /// <summary>
        /// Returns [xMin, xMax, yMin, yMax] over base lines, points, lines, polylines, circles,
        /// arcs, rectangles and polygons; strings, dimensions and tables are not counted.
        /// </summary>
        public float[] GetObjectMinMax()
        {
            // Starting from the opposite extremes lets the first value seen replace both bounds.
            float xMin = float.MaxValue;
            float xMax = float.MinValue;
            float yMin = float.MaxValue;
            float yMax = float.MinValue;

            // m_BaseLines
            for (int i = 0; i < m_BaseLines.Count; i++)
            {
                LineObject line = m_BaseLines[i];
                // A vertical base line adds only its x value and a horizontal one only its y
                // value, so base lines widen the box along one axis each; sloped base lines add
                // nothing.
                if (line.IsVertical)
                {
                    if (line.Sx < xMin) xMin = line.Sx;
                    if (line.Sx > xMax) xMax = line.Sx;
                }
                else if (line.IsHorizontal)
                {
                    if (line.Sy < yMin) yMin = line.Sy;
                    if (line.Sy > yMax) yMax = line.Sy;
                }
            }

            // m_Points
            for (int i = 0; i < m_Points.Count; i++)
            {
                PointObject point = m_Points[i];
                if (point.X < xMin) xMin = point.X;
                if (point.X > xMax) xMax = point.X;
                if (point.Y < yMin) yMin = point.Y;
                if (point.Y > yMax) yMax = point.Y;
            }

            // m_Lines
            for (int i = 0; i < m_Lines.Count; i++)
            {
                LineObject line = m_Lines[i];
                if (line.Sx < xMin) xMin = line.Sx;
                if (line.Ex < xMin) xMin = line.Ex;
                if (line.Sx > xMax) xMax = line.Sx;
                if (line.Ex > xMax) xMax = line.Ex;

                if (line.Sy < yMin) yMin = line.Sy;
                if (line.Ey < yMin) yMin = line.Ey;
                if (line.Sy > yMax) yMax = line.Sy;
                if (line.Ey > yMax) yMax = line.Ey;
            }

            // m_Polylines
            for (int i = 0; i < m_Polylines.Count; i++)
            {
                PolylineObject polyline = m_Polylines[i];
                for (int j = 0; j < polyline.Points.Length; j++)
                {
                    PointF point = polyline.Points[j];
                    if (point.X < xMin) xMin = point.X;
                    if (point.X > xMax) xMax = point.X;
                    if (point.Y < yMin) yMin = point.Y;
                    if (point.Y > yMax) yMax = point.Y;
                }
            }

            // m_Circles
            for (int i = 0; i < m_Circles.Count; i++)
            {
                // Circles and arcs contribute only their center, not the radius, so a circle at
                // (10, 10) with radius 5 widens the box only to x = 10, y = 10.
                CircleObject circle = m_Circles[i];
                if (circle.Cx < xMin) xMin = circle.Cx;
                if (circle.Cx > xMax) xMax = circle.Cx;
                if (circle.Cy < yMin) yMin = circle.Cy;
                if (circle.Cy > yMax) yMax = circle.Cy;
            }

            // m_Arcs
            for (int i = 0; i < m_Arcs.Count; i++)
            {
                ArcObject circle = m_Arcs[i];
                if (circle.Cx < xMin) xMin = circle.Cx;
                if (circle.Cx > xMax) xMax = circle.Cx;
                if (circle.Cy < yMin) yMin = circle.Cy;
                if (circle.Cy > yMax) yMax = circle.Cy;
            }

            // m_Rectangles
            for (int i = 0; i < m_Rectangles.Count; i++)
            {
                RectangleObject rectangle = m_Rectangles[i];
                for (int j = 0; j < rectangle.Points.Length; j++)
                {
                    PointF point = rectangle.Points[j];
                    if (point.X < xMin) xMin = point.X;
                    if (point.X > xMax) xMax = point.X;
                    if (point.Y < yMin) yMin = point.Y;
                    if (point.Y > yMax) yMax = point.Y;
                }
            }

            // m_Polygons
            for (int i = 0; i < m_Polygons.Count; i++)
            {
                PolygonObject polygon = m_Polygons[i];
                for (int j = 0; j < polygon.Points.Length; j++)
                {
                    PointF point = polygon.Points[j];
                    if (point.X < xMin) xMin = point.X;
                    if (point.X > xMax) xMax = point.X;
                    if (point.Y < yMin) yMin = point.Y;
                    if (point.Y > yMax) yMax = point.Y;
                }
            }

            // The array order, x before y and min before max, is what GetObjectCenter reads by
            // index.
            float[] xyMinMax = new float[4];
            xyMinMax[0] = xMin;
            xyMinMax[1] = xMax;
            xyMinMax[2] = yMin;
            xyMinMax[3] = yMax;
            return xyMinMax;
        }

        /// <summary>
        /// Builds a new panel holding clones of the job table and every object collection; with
        /// isDeep it also copies name, placement, margins, grid, offsets, scale, colors and fonts.
        /// </summary>
        public DrawingPanel Clone(bool isDeep = false)
        {
            // The new panel is not added to any form; callers that show it must place it
            // themselves.
            DrawingPanel dp = new();
            dp.JobInfo = m_JobInfo.Clone();
            dp.GridLines = m_GridLines.Clone();
            dp.BaseLines = m_BaseLines.Clone();
            dp.Points = m_Points.Clone();
            dp.Lines = m_Lines.Clone();
            dp.Polylines = m_Polylines.Clone();
            dp.Circles = m_Circles.Clone();
            dp.Arcs = m_Arcs.Clone();
            dp.Rectangles = m_Rectangles.Clone();
            dp.Polygons = m_Polygons.Clone();
            dp.Strings = m_Strings.Clone();
            dp.Dimensions = m_Dimensions.Clone();
            dp.Tables = m_Tables.Clone();
            // Without isDeep the copy keeps default layout and scale, so only its data matches
            // this panel.
            if (isDeep)
            {
                dp.Name = this.Name;
                dp.Tag = this.Tag;
                dp.Location = this.Location;
                dp.Size = this.Size;
                dp.GridLineVisible = this.GridLineVisible;
                dp.BottomMargin = this.BottomMargin;
                dp.TopMargin = this.TopMargin;
                dp.LeftMargin = this.LeftMargin;
                dp.RightMargin = this.RightMargin;
                dp.XPitch = this.XPitch;
                dp.YPitch = this.YPitch;
                dp.XGrid = this.XGrid;
                dp.YGrid = this.YGrid;
                dp.X = this.X;
                dp.Y = this.Y;
                dp.BackColor = this.BackColor;
                dp.BorderStyle = this.BorderStyle;
                dp.AllowMove = this.AllowMove;
                dp.AllowResize = this.AllowResize;
                dp.DrawingScale = this.DrawingScale;
                dp.DrawingRatio = this.DrawingRatio;
                dp.TextRatio = this.TextRatio;
                // The fonts are set on the copied collections after they have been assigned, so
                // they apply to the clones rather than being overwritten by them.
                dp.BaseLines.Font = this.BaseLines.Font;
                dp.Strings.Font = this.Strings.Font;
                dp.Dimensions.Font = this.Dimensions.Font;
                dp.ContextMenuStrip = this.ContextMenuStrip;
            }

            return dp;
        }

        /// <summary>
        /// Copies the Tag, job table and object collections of the given panel into a new panel;
        /// this instance is not read at all.
        /// </summary>
        public DrawingPanel Clone(DrawingPanel dp)
        {
            DrawingPanel odp = new();
            odp.Tag = dp.Tag;
            odp.JobInfo = dp.JobInfo.Clone();
            odp.GridLines = dp.GridLines.Clone();
            odp.BaseLines = dp.BaseLines.Clone();
            odp.Points = dp.Points.Clone();
            odp.Lines = dp.Lines.Clone();
            odp.Polylines = dp.Polylines.Clone();
            odp.Circles = dp.Circles.Clone();
            odp.Arcs = dp.Arcs.Clone();
            odp.Rectangles = dp.Rectangles.Clone();
            odp.Polygons = dp.Polygons.Clone();
            odp.Strings = dp.Strings.Clone();
            odp.Dimensions = dp.Dimensions.Clone();
            odp.Tables = dp.Tables.Clone();

            return odp;
        }

        /// <summary>
        /// Locks base lines and every drawing-object collection; grid lines are not locked. UnLock
        /// below releases the same set.
        /// </summary>
        public void Lock()
        {
            m_BaseLines.Lock();
            m_Points.Lock();
            m_Lines.Lock();
            m_Polylines.Lock();
            m_Circles.Lock();
            m_Arcs.Lock();
            m_Rectangles.Lock();
            m_Polygons.Lock();
            m_Strings.Lock();
            m_Dimensions.Lock();
            m_Tables.Lock();
        }

        /// <summary>
        /// Same as Lock() but passes the layer name to each collection, so only that layer's
        /// objects are affected.
        /// </summary>
        public void Lock(string layer)
        {
            m_BaseLines.Lock(layer);
            m_Points.Lock(layer);
            m_Lines.Lock(layer);
            m_Polylines.Lock(layer);
            m_Circles.Lock(layer);
            m_Arcs.Lock(layer);
            m_Rectangles.Lock(layer);
            m_Polygons.Lock(layer);
            m_Strings.Lock(layer);
            m_Dimensions.Lock(layer);
            m_Tables.Lock(layer);
        }

        public void UnLock()
        {
            m_BaseLines.UnLock();
            m_Points.UnLock();
            m_Lines.UnLock();
            m_Polylines.UnLock();
            m_Circles.UnLock();
            m_Arcs.UnLock();
            m_Rectangles.UnLock();
            m_Polygons.UnLock();
            m_Strings.UnLock();
            m_Dimensions.UnLock();
            m_Tables.UnLock();
        }

        public void UnLock(string layer)
        {
            m_BaseLines.UnLock(layer);
            m_Points.UnLock(layer);
            m_Lines.UnLock(layer);
            m_Polylines.UnLock(layer);
            m_Circles.UnLock(layer);
            m_Arcs.UnLock(layer);
            m_Rectangles.UnLock(layer);
            m_Polygons.UnLock(layer);
            m_Strings.UnLock(layer);
            m_Dimensions.UnLock(layer);
            m_Tables.UnLock(layer);
        }

        /// <summary>
        /// Saves the drawing as tmp.xml beside the target file, packs it into tmp.zip, moves that
        /// over fileName and deletes tmp.xml. A failing check shows a warning and returns without
        /// writing.
        /// </summary>
        public void SaveZip(string fileName)
        {
            try
            {
                // Any edition other than "TRIAL" (case-insensitive) needs IsInvalid to be false,
                // while the trial edition is limited by object count.
                if (Edition.ToUpper() != "TRIAL")
                {
                    if (IsInvalid)
                    {
                        string strMsg = "ﾗｲｾﾝｽｷｰが不正です。";
                        MessageBox.Show(strMsg, "DrawingPnael", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    // The check is strict, so a trial drawing holding exactly MaxObject objects
                    // still saves.
                    if (NofObject > MaxObject)
                    {
                        string strMsg = "ﾄﾗｲｱﾙ版の上限ﾃﾞｰﾀ数を超えています。";
                        MessageBox.Show(strMsg, "DrawingPnael", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                // 一時フォルダ
                string folder = Path.GetDirectoryName(fileName);
                // 編集保存ﾌｧｲﾙ名
                string name = "tmp.xml";
                // ﾌﾙﾊﾟｽ
                string homeFile = folder + "\\" + name;
                // 編集保存
                Save(homeFile);

                // 一時zipﾌｧｲﾙ保存
                string tmpZip = folder + "\\tmp.zip";
                // Any tmp.zip left in the target folder by an earlier run is deleted first, so the
                // new archive holds only tmp.xml.
                if (File.Exists(tmpZip)) File.Delete(tmpZip);
                // Update mode on a missing file creates it; this archive ends up with the single
                // entry tmp.xml.
                using (ZipArchive archive = ZipFile.Open(tmpZip, ZipArchiveMode.Update))
                {
                    archive.CreateEntryFromFile(homeFile, name);
                }
                // The existing target is deleted first because File.Move fails when the
                // destination already exists.
                if (File.Exists(tmpZip))
                {
                    // 保存ﾌｧｲﾙ名の重複はここで
                    if (File.Exists(fileName)) File.Delete(fileName);
                    File.Move(tmpZip, fileName);
                }
                // 編集保存ﾌｧｲﾙ削除
                if (File.Exists(homeFile)) File.Delete(homeFile);
            }
            catch (Exception ex)
            {
                // Any failure, including in Save, is rethrown as ApplicationException with only
                // the message; the inner exception is not attached, and temporary files written
                // before the failure are left in place.
                throw new ApplicationException(ex.Message);
            }
        }

        /// <summary>
        /// Packs the given files into one archive at fileName, deleting each source once it is
        /// stored; the temporary tmp.zip is built in the folder of the first file.
        /// </summary>
        public void SaveZip(string fileName, string[] files)
        {
            try
            {
                // Same edition and validity checks as the single-file SaveZip; a failing check
                // writes nothing and deletes no sources.
                if (Edition.ToUpper() != "TRIAL")
                {
                    if (IsInvalid)
                    {
                        string strMsg = "ﾗｲｾﾝｽｷｰが不正です。";
                        MessageBox.Show(strMsg, "DrawingPnael", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    if (NofObject > MaxObject)
                    {
                        string strMsg = "ﾄﾗｲｱﾙ版の上限ﾃﾞｰﾀ数を超えています。";
                        MessageBox.Show(strMsg, "DrawingPnael", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                // 一時ﾌｧﾙﾌｫﾙﾀﾞ
                string folder = Path.GetDirectoryName(files[0]);
                // 一時Zipﾌｧｲﾙ
                string tmpZip = folder + "\\tmp.zip";
                // Each source file is deleted right after it has been archived. If a later file
                // fails, the earlier sources are already gone and tmp.zip remains in the folder.
                // Such a leftover tmp.zip is deleted first, so the new archive holds only files.
                if (File.Exists(tmpZip)) File.Delete(tmpZip);
                // Entries keep only the file name, so two sources with the same name in different
                // folders would both be stored under one name.
                for (int i = 0; i < files.Length; i++)
                {
                    // ﾃﾞﾌｫﾙﾄﾌｩｲﾙ名
                    string name = Path.GetFileName(files[i]);

                    // The archive is reopened in Update mode for each file, so entries accumulate;
                    // entry names are encoded as Shift_JIS.
                    using (ZipArchive archive = ZipFile.Open(tmpZip, ZipArchiveMode.Update, Encoding.GetEncoding("shift_jis")))
                    {
                        // zip保存
                        archive.CreateEntryFromFile(files[i], name);
                    }
                    // 一時ﾌｧｲﾙ削除
                    if (File.Exists(files[i])) File.Delete(files[i]);
                }

                // tmp.zip exists only when at least one file was archived.
                if (File.Exists(tmpZip))
                {
                    // 保存ﾌｧｲﾙ名の重複はここで
                    if (File.Exists(fileName)) File.Delete(fileName);
                    File.Move(tmpZip, fileName);
                }
            }
            catch (Exception ex)
            {
                // An empty files array fails on files[0] and is reported here as
                // ApplicationException, like any other error, with only the message kept.
                throw new ApplicationException(ex.Message);
            }
        }
    }
}
