/*
 * Exposes the drawing panel's settings and state as designer-visible or hidden properties, mostly
 * thin wrappers over backing fields held elsewhere in the partial class. Grid pitch and minus-area
 * setters recompute derived extents, rebuild grid lines when m_AddGridLine is set, and invalidate
 * the control so the next paint uses the new values. The Mode setter checks the edition and
 * licence state, then discards selection, temporary input and rubber bands before switching, and
 * forces single selection for the selection modes. HasObject, NofObject and RestrainChange each
 * fan out over the same eleven object collections, leaving the guide and selected collections out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using WF = System.Windows.Forms;

namespace SYRALIO
{
    public partial class DrawingPanel : System.Windows.Forms.PictureBox
    {
        #region ﾌﾟﾛｼﾞｪｸﾄ機能のﾌﾟﾛﾊﾟﾃｨ
        /// <summary>
        /// The extent is the grid count times the pitch, e.g. m_XGrid 20 and a pitch of 5 mm give
        /// m_XMax 100. m_XMaxNormal is reset to the same value, so both agree after every pitch
        /// change. Both are assigned before AddGridLines runs, so a rebuild that reads them sees
        /// the new extent; Invalidate then repaints in every case, even when no rebuild happens.
        /// </summary>
        [Category("ｸﾞﾘｯﾄﾞ"), Description("X方向のｸﾞﾘｯﾄﾞﾋﾟｯﾁをmm単位で設定します。"), RefreshProperties(RefreshProperties.All), Browsable(true)]
        public float XPitch
        {
            get { return m_XPitch; }
            set
            {
                m_XPitch = value;
                m_XMax = m_XGrid * m_XPitch;
                m_XMaxNormal = m_XMax;
                if (m_AddGridLine == true) AddGridLines();
                Invalidate();
            }
        }
        /// <summary>
        /// Same steps as XPitch on the Y axis: m_YMax becomes m_YGrid times the pitch and
        /// m_YMaxNormal copies it, e.g. 15 grids at 10 mm give 150. Keep the extent update ahead of
        /// AddGridLines so a rebuild sees it.
        /// </summary>
        [Category("ｸﾞﾘｯﾄﾞ"), Description("Y方向のｸﾞﾘｯﾄﾞﾋﾟｯﾁをmm単位で設定します。"), RefreshProperties(RefreshProperties.All), Browsable(true)]
        public float YPitch
        {
            get { return m_YPitch; }
            set
            {
                m_YPitch = value;
                m_YMax = m_YGrid * m_YPitch;
                m_YMaxNormal = m_YMax;
                if (m_AddGridLine == true) AddGridLines();
                Invalidate();
            }
        }
        /// <summary>
        /// Only the count of grids in the minus area changes here. m_XMax depends on m_XGrid and
        /// the pitch alone, so it is left as is. The grid is rebuilt only when m_AddGridLine is
        /// true, and the control is repainted either way.
        /// </summary>
        [Category("ｸﾞﾘｯﾄﾞ"), Description("X方向のﾏｲﾅｽｴﾘｱのｸﾞﾘｯﾄﾞ数を設定します。"), RefreshProperties(RefreshProperties.All), Browsable(true)]
        public int MinusXGrid
        {
            get { return m_MinusXGrid; }
            set
            {
                m_MinusXGrid = value;
                if (m_AddGridLine == true) AddGridLines();
                Invalidate();
            }
        }
        /// <summary>
        /// Y counterpart of MinusXGrid: stores the count, optionally rebuilds the grid lines, then
        /// invalidates. m_YMax is not touched.
        /// </summary>
        [Category("ｸﾞﾘｯﾄﾞ"), Description("Y方向のﾏｲﾅｽｴﾘｱのｸﾞﾘｯﾄﾞ数を設定します。"), RefreshProperties(RefreshProperties.All), Browsable(true)]
        public int MinusYGrid
        {
            get { return m_MinusYGrid; }
            set
            {
                m_MinusYGrid = value;
                if (m_AddGridLine == true) AddGridLines();
                Invalidate();
            }
        }
        /// <summary>
        /// The setter only stores the colour. It neither invalidates nor rebuilds the grid, so the
        /// new colour shows only when a later repaint or AddGridLines call reads the field.
        /// </summary>
        [Category("ｸﾞﾘｯﾄﾞ"), Description("ｸﾞﾘｯﾄﾞの線色を設定します。"), RefreshProperties(RefreshProperties.All), Browsable(true)]
        public Color GridLineColor
        {
            get { return m_GridLineColor; }
            set
            {
                m_GridLineColor = value;
            }

        }
        /// <summary>
        /// Stored only, like GridLineColor; nothing is redrawn until some later repaint reads the
        /// field.
        /// </summary>
        [Category("ｸﾞﾘｯﾄﾞ"), Description("ｸﾞﾘｯﾄﾞの影色を設定します。"), RefreshProperties(RefreshProperties.All), Browsable(true)]
        public Color GridShadowColor
        {
            get { return m_GridShadowColor; }
            set
            {
                m_GridShadowColor = value;
            }
        }
        /// <summary>
        /// Stored without a repaint or rebuild, so the width applies from the next time the grid is
        /// drawn.
        /// </summary>
        [Category("ｸﾞﾘｯﾄﾞ"), Description("ｸﾞﾘｯﾄﾞの線幅を設定します。"), RefreshProperties(RefreshProperties.All), Browsable(true)]
        public float GridLineWidth
        {
            get { return m_GridLineWidth; }
            set
            {
                m_GridLineWidth = value;
            }
        }
        /// <summary>
        /// Stored without a repaint or rebuild; the dash style takes effect on the next grid draw.
        /// </summary>
        [Category("ｸﾞﾘｯﾄﾞ"), Description("ｸﾞﾘｯﾄﾞの線種を設定します。"), RefreshProperties(RefreshProperties.All), Browsable(true)]
        public System.Drawing.Drawing2D.DashStyle GridLineStyle
        {
            get { return m_GridLineStyle; }
            set
            {
                m_GridLineStyle = value;
            }
        }
        /// <summary>
        /// Visibility is held by the m_GridLines object itself rather than a field of the panel, so
        /// m_GridLines must be non-null before either accessor runs. No Invalidate follows the
        /// change.
        /// </summary>
        [Category("ｸﾞﾘｯﾄﾞ"), Description("ｸﾞﾘｯﾄﾞの表示･非表示を設定します。"), RefreshProperties(RefreshProperties.All), Browsable(true)]
        public bool GridLineVisible
        {
            get { return m_GridLines.Visible; }
            set
            {
                this.m_GridLines.Visible = value;
            }
        }
        [Category("動作"), Description("任意点をｽﾅｯﾌﾟできるか否かを取得・設定します。"), Browsable(true)]
        public bool IsSnapFree
        {
            get { return m_IsSnapFree; }
            set { m_IsSnapFree = value; }
        }
        /// <summary>
        /// Hidden from the property grid; the flag is only stored.
        /// </summary>
        [Browsable(false)]
        public bool HighSpeedSnap
        {
            get { return m_HighSpeedSnap; }
            set { m_HighSpeedSnap = value; }
        }
        /// <summary>
        /// Switching mode always drops the current selection, pending input and rubber-band
        /// outlines, even when the same mode is assigned again.
        /// </summary>
        [Category("動作"), Description("描画ﾓｰﾄﾞを取得・設定します。"), Browsable(true)]
        public ModeEnum Mode
        {
            get { return m_Mode; }
            set
            {
                // The comparison uses ToUpper, so any casing of "TRIAL" skips the licence check.
                // Editions other than trial are stopped here while IsInvalid is true.
                if (Edition.ToUpper() != "TRIAL")
                {
                    if (IsInvalid == true)
                    {
                        // On an invalid key the warning is shown and the setter returns early.
                        // m_Mode, the selection and the buffers are all left exactly as they were.
                        string message = "ﾗｲｾﾝｽｷｰが不正です。";
                        WF.MessageBox.Show(message, "DrawingPnael", WF.MessageBoxButtons.OK, WF.MessageBoxIcon.Warning);
                        return;
                    }
                }
                // Clearing happens before m_Mode changes, so nothing selected or half-entered
                // under the old mode carries into the new one.
                ClearSelectedObject();      // 選択ｵﾌﾞｼﾞｪｸﾄの消去
                ClearTemporaryBuffer();     // 一時ﾊﾞｯﾌｧの消去
                m_LineRubberBand.Erase();   // ﾗﾊﾞｰﾊﾞﾝﾄﾞ直線の消去
                m_RectRubberBand.Erase();   // ﾗﾊﾞｰﾊﾞﾝﾄﾞ長方形の消去
                Invalidate();               // 画面の再表示
                // Any pending area-zoom request is cancelled by a mode change.
                m_AreaZoom = false;

                // Assigning SelectMode below goes through its setter, which clears the selection
                // and invalidates a second time. Any other mode keeps the current SelectMode.
                m_Mode = value;

                // ﾓｰﾄﾞがｵﾌﾞｼﾞｪｸﾄ選択での場合
                if (m_Mode == ModeEnum.SelectBaseLine ||
                    m_Mode == ModeEnum.SelectPoint ||
                    m_Mode == ModeEnum.SelectLine ||
                    m_Mode == ModeEnum.SelectPolyline ||
                    m_Mode == ModeEnum.SelectCircle ||
                    m_Mode == ModeEnum.SelectArc ||
                    m_Mode == ModeEnum.SelectRectangle ||
                    m_Mode == ModeEnum.SelectPolygon ||
                    m_Mode == ModeEnum.SelectString ||
                    m_Mode == ModeEnum.SelectArea)
                    SelectMode = SelectModeEnum.Single;
            }
        }
        /// <summary>
        /// The setter clears the selection and repaints on every assignment, including one that
        /// repeats the current value.
        /// </summary>
        [Category("動作"), Description("ｵﾌﾞｼﾞｪｸﾄの選択方法を取得・設定します。"), Browsable(true)]
        public SelectModeEnum SelectMode
        {
            get { return m_SelectMode; }
            set { m_SelectMode = value; ClearSelectedObject(); Invalidate(); }
        }
        /// <summary>
        /// The snap flags from here down are plain stored switches; changing one triggers no
        /// repaint and no re-evaluation of a current snap.
        /// </summary>
        [Category("動作"), Description("LineObject端点をｽﾅｯﾌﾟできるか否かを取得・設定します。"), Browsable(true)]
        public bool SnapLineEnd
        {
            get { return m_SnapLineEnd; }
            set { m_SnapLineEnd = value; }
        }
        [Category("動作"), Description("LineObject交点をｽﾅｯﾌﾟできるか否かを取得・設定します。"), Browsable(true)]
        public bool SnapCrossPoint
        {
            get { return m_SnapCrossPoint; }
            set { m_SnapCrossPoint = value; }
        }
        [Category("動作"), Description("PointObjectをｽﾅｯﾌﾟできるか否かを取得・設定します。"), Browsable(true)]
        public bool SnapPointObject
        {
            get { return m_SnapPointObject; }
            set { m_SnapPointObject = value; }
        }
        [Category("動作"), Description("RectangleObjectの頂点をｽﾅｯﾌﾟできるか否かを取得・設定します。"), Browsable(true)]
        public bool SnapRectangleVertex
        {
            get { return m_SnapRectangleVertex; }
            set { m_SnapRectangleVertex = value; }
        }
        [Category("動作"), Description("PolygonObjectの頂点をｽﾅｯﾌﾟできるか否かを取得・設定します。"), Browsable(true)]
        public bool SnapPolygonVertex
        {
            get { return m_SnapPolygonVertex; }
            set { m_SnapPolygonVertex = value; }
        }
        [Category("動作"), Description("PolygonObjectの辺をｽﾅｯﾌﾟできるか否かを取得・設定します。"), Browsable(true)]
        public bool SnapPolygonSideCrossPoint
        {
            get { return m_SnapPolygonSideCrossPoint; }
            set { m_SnapPolygonSideCrossPoint = value; }
        }
        [Category("動作"), Description("DimensionObjectの端点をｽﾅｯﾌﾟできるか否かを取得・設定します。"), Browsable(true)]
        public bool SnapDimensionEnd
        {
            get { return m_SnapDimensionEnd; }
            set { m_SnapDimensionEnd = value; }
        }
        /// <summary>
        /// Hidden from the property grid, unlike the other snap switches.
        /// </summary>
        [Browsable(false)]
        public bool SnapGuideRectangleVertex
        {
            get { return m_SnapGuideRectangleVertex; }
            set { m_SnapGuideRectangleVertex = value; }
        }
        /// <summary>
        /// Set to false by the Mode setter, so a mode change cancels an area zoom that was
        /// requested.
        /// </summary>
        [Browsable(false)]
        public bool AreaZoom
        {
            get { return m_AreaZoom; }
            set { m_AreaZoom = value; }
        }
        /// <summary>
        /// Hidden file-name holders for undo and redo; they are only stored here.
        /// </summary>
        [Browsable(false)]
        public string UndoFileName
        {
            get { return m_UndoFileName; }
            set { m_UndoFileName = value; }
        }
        [Browsable(false)]
        public string RedoFileName
        {
            get { return m_RedoFileName; }
            set { m_RedoFileName = value; }
        }
        /// <summary>
        /// Plain storage. OffsetX and OffsetY overwrite these when they are assigned.
        /// </summary>
        [Browsable(false)]
        public float X
        {
            get { return m_X; }
            set { m_X = value; }
        }
        [Browsable(false)]
        public float Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }
        /// <summary>
        /// Setting the offset also resets m_X to it, so assign OffsetX before X when X must differ
        /// from the offset; in the reverse order X is lost.
        /// </summary>
        [Browsable(false)]
        public float OffsetX
        {
            get { return m_OffsetX; }
            set { m_OffsetX = value; m_X = m_OffsetX; }
        }
        /// <summary>
        /// Setting OffsetY also overwrites m_Y with the same value; set Y afterwards if it should
        /// differ.
        /// </summary>
        [Browsable(false)]
        public float OffsetY
        {
            get { return m_OffsetY; }
            set { m_OffsetY = value; m_Y = m_OffsetY; }
        }
        /// <summary>
        /// No Browsable(false) here, so the default applies and the property appears in the
        /// designer's property grid.
        /// </summary>
        public Point Origin
        {
            get { return m_Origin; }
            set { m_Origin = value; }
        }
        /// <summary>
        /// Computed on each read from the control's current pixel size, e.g. 400 by 300 gives
        /// 120000. Nothing is stored.
        /// </summary>
        [Browsable(false)]
        public int Area
        {
            get { return Width * Height; }
        }
        /// <summary>
        /// Overwritten by the XPitch setter with m_XGrid times the pitch, so a value set here lasts
        /// only until the next pitch change.
        /// </summary>
        [Browsable(false)]
        public float XMax
        {
            get { return m_XMax; }
            set { m_XMax = value; }
        }
        /// <summary>
        /// Overwritten by the YPitch setter with m_YGrid times the pitch.
        /// </summary>
        [Browsable(false)]
        public float YMax
        {
            get { return m_YMax; }
            set { m_YMax = value; }
        }
        [Browsable(false)]
        public float Ratio
        {
            get { return m_Ratio; }
            set { m_Ratio = value; }
        }
        /// <summary>
        /// Hidden serialization keeps the value out of designer-generated code, so it starts from
        /// its field default at run time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool AvoidUndo
        {
            get { return m_AvoidUndo; }
            set { m_AvoidUndo = value; }
        }
        /// <summary>
        /// Write-only: each non-null object collection receives the same flag. The null checks let
        /// this run before the collections exist. Guide and selected collections are not included.
        /// </summary>
        [Browsable(false)]
        public bool RestrainChange
        {
            set
            {
                if (m_BaseLines != null) m_BaseLines.RestrainChange = value;
                if (m_Points != null) m_Points.RestrainChange = value;
                if (m_Lines != null) m_Lines.RestrainChange = value;
                if (m_Polylines != null) m_Polylines.RestrainChange = value;
                if (m_Circles != null) m_Circles.RestrainChange = value;
                if (m_Arcs != null) m_Arcs.RestrainChange = value;
                if (m_Rectangles != null) m_Rectangles.RestrainChange = value;
                if (m_Polygons != null) m_Polygons.RestrainChange = value;
                if (m_Strings != null) m_Strings.RestrainChange = value;
                if (m_Dimensions != null) m_Dimensions.RestrainChange = value;
                if (m_Tables != null) m_Tables.RestrainChange = value;
            }
        }
        /// <summary>
        /// Stored only; nothing is repainted or rebuilt.
        /// </summary>
        [Category("描画"), Description("Polygon描画時の最大頂点数を設定します。"), RefreshProperties(RefreshProperties.All), Browsable(true)]
        public int MaxVertex
        {
            get { return m_MaxVertex; }
            set { m_MaxVertex = value; }
        }
        /// <summary>
        /// The limit is also pushed into m_UndoStack, which must already exist when this is
        /// assigned.
        /// </summary>
        [Browsable(false)]
        public int MaxUndo
        {
            get { return m_MaxUndo; }
            set { m_MaxUndo = value; m_UndoStack.MaxUndo = value; }
        }
        /// <summary>
        /// Read-only here; the value is set by code outside these properties.
        /// </summary>
        [Browsable(false)]
        public PointF ClickPoint
        {
            get { return m_ClickPoint; }
        }
        /// <summary>
        /// Undo counts as available when points are pending in m_PointBuffer, even if the undo
        /// stack itself is empty.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool CanUndo
        {
            get { return (m_UndoStack.Count > 0 || m_PointBuffer.Count > 0); }
        }
        /// <summary>
        /// Declared without Browsable(false), so it shows in the property grid with the default
        /// category.
        /// </summary>
        public bool CheckApplicationName
        {
            get { return m_CheckApplicationName; }
            set { m_CheckApplicationName = value; }
        }
        /// <summary>
        /// Redo is available only while m_RedoStack holds entries; the point buffer plays no part
        /// here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool CanRedo
        {
            get { return (m_RedoStack.Count > 0); }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool Changed
        {
            get { return m_Changed; }
            set { m_Changed = value; }
        }
        /// <summary>
        /// Unlike RestrainChange there are no null checks: all eleven collections must be non-null.
        /// The || chain stops at the first non-empty collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool HasObject
        {
            get
            {
                if (m_BaseLines.Count > 0 || m_Points.Count > 0 || m_Lines.Count > 0 || m_Polylines.Count > 0
                    || m_Circles.Count > 0 || m_Arcs.Count > 0 || m_Rectangles.Count > 0 || m_Polygons.Count > 0
                    || m_Strings.Count > 0 || m_Dimensions.Count > 0 || m_Tables.Count > 0) return true;
                else return false;
            }
        }
        /// <summary>
        /// Same test as HasObject with base lines left out. For example, a drawing that holds only
        /// base lines gives HasObject true and this false.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool HasObjectWithoutBaseLine
        {
            get
            {
                if (m_Points.Count > 0 || m_Lines.Count > 0 || m_Polylines.Count > 0
                    || m_Circles.Count > 0 || m_Arcs.Count > 0 || m_Rectangles.Count > 0 || m_Polygons.Count > 0
                    || m_Strings.Count > 0 || m_Dimensions.Count > 0 || m_Tables.Count > 0) return true;
                else return false;
            }
        }
        /// <summary>
        /// Hidden from the designer and kept out of generated code; the flag is only stored.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool IgnoreChangeEvent
        {
            get { return m_IgnoreChangeEvent; }
            set { m_IgnoreChangeEvent = value; }
        }
        /// <summary>
        /// Exposes m_RightAngle under a different public name; only storage is done here.
        /// </summary>
        [Browsable(false)]
        public bool RightAngleOnly
        {
            get { return m_RightAngle; }
            set { m_RightAngle = value; }
        }
        /// <summary>
        /// Scale and ratio values are stored without a repaint.
        /// </summary>
        [Browsable(false)]
        public float DrawingScale
        {
            get { return m_DrawingScale; }
            set { m_DrawingScale = value; }
        }
        [Browsable(false)]
        public float DrawingRatio
        {
            get { return m_DrawingRatio; }
            set { m_DrawingRatio = value; }
        }
        // 点線間のｽﾍﾟｰｽ
        public float[] DotPattern
        {
            get { return m_DotPattern; }
            set { m_DotPattern = value; }
        }
        // 破線
        public float[] DashPattern
        {
            get { return m_DashPattern; }
            set { m_DashPattern = value; }
        }
        // 一点鎖線
        public float[] DashDotPattern
        {
            get { return m_DashDotPattern; }
            set { m_DashDotPattern = value; }
        }
        // 二点鎖線
        public float[] DashDotDotPattern
        {
            get { return m_DashDotDotPattern; }
            set { m_DashDotDotPattern = value; }
        }

        /// <summary>
        /// The show flags for the three markers repaint at once.
        /// </summary>
        [Browsable(false)]
        public bool ShowCenterMarker
        {
            get { return m_ShowCenterMarker; }
            set { m_ShowCenterMarker = value; Invalidate(); }
        }
        /// <summary>
        /// The public name is spelled ShowConerMarker while the backing field is
        /// m_ShowCornerMarker; code outside must use the property name as written.
        /// </summary>
        [Browsable(false)]
        public bool ShowConerMarker
        {
            get { return m_ShowCornerMarker; }
            set { m_ShowCornerMarker = value; Invalidate(); }
        }
        [Browsable(false)]
        public bool ShowMidMarker
        {
            get { return m_ShowMidMarker; }
            set { m_ShowMidMarker = value; Invalidate(); }
        }
        /// <summary>
        /// The marker appearance settings from here down are stored without Invalidate, so they
        /// apply at the next repaint.
        /// </summary>
        [Browsable(false)]
        public bool MarkerFill
        {
            get { return m_MarkerFill; }
            set { m_MarkerFill = value; }
        }
        [Browsable(false)]
        public PointShapeEnum MarkerShape
        {
            get { return m_MarkerShape; }
            set { m_MarkerShape = value; }
        }
        [Browsable(false)]
        public Size MarkerSize
        {
            get { return m_MarkerSize; }
            set { m_MarkerSize = value; }
        }
        [Browsable(false)]
        public Color MarkerColor
        {
            get { return m_MarkerColor; }
            set { m_MarkerColor = value; }
        }
        [Browsable(false)]
        public float MarkerWidth
        {
            get { return m_MarkerWidth; }
            set { m_MarkerWidth = value; }
        }
        [Browsable(false)]
        public System.Drawing.Drawing2D.DashStyle MarkerStyle
        {
            get { return m_MarkerStyle; }
            set { m_MarkerStyle = value; }
        }
        /// <summary>
        /// The array is handed out by reference, so element edits by a caller change the panel's
        /// marker rectangles.
        /// </summary>
        [Browsable(false)]
        public Rectangle[] MarkerRect
        {
            get { return m_MarkerRect; }
            set { m_MarkerRect = value; }
        }
        /// <summary>
        /// Permission and state flags for moving and resizing, stored without any side effect.
        /// </summary>
        [Browsable(false)]
        public bool AllowMove
        {
            get { return m_AllowMove; }
            set { m_AllowMove = value; }
        }
        [Browsable(false)]
        public bool AllowResize
        {
            get { return m_AllowResize; }
            set { m_AllowResize = value; }
        }
        [Browsable(false)]
        public bool AllowObjectMove
        {
            get { return m_AllowObjectMove; }
            set { m_AllowObjectMove = value; }
        }
        /// <summary>
        /// Stored only; nothing here reads it.
        /// </summary>
        [Browsable(false)]
        public bool Redraw
        {
            get { return m_Redraw; }
            set { m_Redraw = value; }
        }
        [Browsable(false)]
        public bool IsMoving
        {
            get { return m_IsMoving; }
            set { m_IsMoving = value; }
        }
        [Browsable(false)]
        public bool IsResizing
        {
            get { return m_IsResizing; }
            set { m_IsResizing = value; }
        }
        /// <summary>
        /// Hidden from serialization. The Mode setter calls Erase on both rubber bands, so any
        /// replacement assigned here must be non-null before the mode changes.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public LinerRubberBand LineRubberBand
        {
            get { return m_LineRubberBand; }
            set { m_LineRubberBand = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public RectangularRubberBand RectRubberBand
        {
            get { return m_RectRubberBand; }
            set { m_RectRubberBand = value; }
        }
        /// <summary>
        /// Adds up the counts of the same eleven collections HasObject checks, e.g. 3 lines plus 2
        /// circles give 5. Guide, selected and temporary objects are not counted. Every collection
        /// must be non-null.
        /// </summary>
        [Browsable(false)]
        public int NofObject
        {
            get
            {
                int nof = 0;
                nof += m_BaseLines.Count;
                nof += m_Points.Count;
                nof += m_Lines.Count;
                nof += m_Polylines.Count;
                nof += m_Circles.Count;
                nof += m_Arcs.Count;
                nof += m_Rectangles.Count;
                nof += m_Polygons.Count;
                nof += m_Strings.Count;
                nof += m_Dimensions.Count;
                nof += m_Tables.Count;
                return nof;
            }
        }
        /// <summary>
        /// Replacing m_GridLines changes the object that GridLineVisible reads and writes. The
        /// setter does not repaint.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public GridLines GridLines
        {
            get { return m_GridLines; }
            set { m_GridLines = value; }
        }
        /// <summary>
        /// The collection setters from here down swap the reference without a repaint. HasObject,
        /// NofObject and RestrainChange act on whatever instances are assigned at the time they
        /// run.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public BaseLines BaseLines
        {
            get { return m_BaseLines; }
            set { m_BaseLines = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Points Points
        {
            get { return m_Points; }
            set { m_Points = value; }
        }
        /// <summary>
        /// The guide collections share types with the main ones but are left out of HasObject,
        /// NofObject and RestrainChange.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Points GuidePoints
        {
            get { return m_GuidePoints; }
            set { m_GuidePoints = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Lines Lines
        {
            get { return m_Lines; }
            set { m_Lines = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Lines GuideLines
        {
            get { return m_GuideLines; }
            set { m_GuideLines = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Polylines Polylines
        {
            get { return m_Polylines; }
            set { m_Polylines = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Circles Circles
        {
            get { return m_Circles; }
            set { m_Circles = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Arcs Arcs
        {
            get { return m_Arcs; }
            set { m_Arcs = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Rectangles Rectangles
        {
            get { return m_Rectangles; }
            set { m_Rectangles = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Rectangles GuideRectangles
        {
            get { return m_GuideRectangles; }
            set { m_GuideRectangles = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Polygons Polygons
        {
            get { return m_Polygons; }
            set { m_Polygons = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Polygons GuidePolygons
        {
            get { return m_GuidePolygons; }
            set { m_GuidePolygons = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Strings Strings
        {
            get { return m_Strings; }
            set { m_Strings = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Strings GuideStrings
        {
            get { return m_GuideStrings; }
            set { m_GuideStrings = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Dimensions Dimensions
        {
            get { return m_Dimensions; }
            set { m_Dimensions = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Tables Tables
        {
            get { return m_Tables; }
            set { m_Tables = value; }
        }
        /// <summary>
        /// The selected-object collections are exposed for reading and replacement; the SelectMode
        /// and Mode setters clear the selection through ClearSelectedObject.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Points SelectedPoints
        {
            get { return m_SelectedPoints; }
            set { m_SelectedPoints = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Lines SelectedGridLines
        {
            get { return m_SelectedGridLines; }
            set { m_SelectedGridLines = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Lines SelectedBaseLines
        {
            get { return m_SelectedBaseLines; }
            set { m_SelectedBaseLines = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Lines SelectedLines
        {
            get { return m_SelectedLines; }
            set { m_SelectedLines = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Polylines SelectedPolylines
        {
            get { return m_SelectedPolylines; }
            set { m_SelectedPolylines = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Circles SelectedCircles
        {
            get { return m_SelectedCircles; }
            set { m_SelectedCircles = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Arcs SelectedArcs
        {
            get { return m_SelectedArcs; }
            set { m_SelectedArcs = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Rectangles SelectedRectangles
        {
            get { return m_SelectedRectangles; }
            set { m_SelectedRectangles = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Polygons SelectedPolygons
        {
            get { return m_SelectedPolygons; }
            set { m_SelectedPolygons = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Strings SelectedStrings
        {
            get { return m_SelectedStrings; }
            set { m_SelectedStrings = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Dimensions SelectedDimensions
        {
            get { return m_SelectedDimensions; }
            set { m_SelectedDimensions = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Tables SelectedTables
        {
            get { return m_SelectedTables; }
            set { m_SelectedTables = value; }
        }
        /// <summary>
        /// Holds a single table object instead of a collection; stored only.
        /// </summary>
        [Browsable(false)]
        public TableObject TableTemp
        {
            get { return m_TableTemp; }
            set { m_TableTemp = value; }
        }
        // 拡大率
        [Browsable(false)]
        public float ZoomingRatio
        {
            get { return m_ZoomingRatio; }
            set { m_ZoomingRatio = value; }
        }
        #endregion
    }
}
