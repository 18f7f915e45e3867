/*
 * Implements a drawing canvas control built on PictureBox that owns collections of drawable
 * objects: grid lines, base lines, points, lines, polylines, circles, arcs, rectangles, polygons,
 * strings, dimensions and tables. Each kind also has parallel collections for guides, the current
 * selection and editing buffers, plus undo and redo stacks. The constructor builds every
 * collection from the style fields declared above it, adds the grid, clears the undo stack and
 * only then subscribes the per-collection change handlers. Margin properties place the grid origin
 * in client pixels, and the grid-count properties recompute the drawing extent and regenerate grid
 * lines. Dispose drops these references and disposes any loaded image.
 */
using System;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Compression;

using System.Xml.Serialization;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace SYRALIO
{
    [ToolboxItem(true)]
    public partial class DrawingPanel : System.Windows.Forms.PictureBox
    {
        /// <summary>
        /// Returned unchanged by the ClassName property.
        /// </summary>
        private const string m_ClassName = "DrawingPanel";
        /// <summary>
        /// Returned by the read-only Version property shown in the designer.
        /// </summary>
        private const string m_Version = "4.0";

        /// <summary>
        /// Default grid count and pitch. Together they set the initial extent: 24 * 455 = 10920 in
        /// each direction, held in m_XMax, m_YMax and their Normal copies.
        /// </summary>
        private const int N_OF_GRID = 24;
        private const float GRID_PITCH = 455f;

        //===== License Management
        private static bool m_IsInvalid = false;

        #region "変数"

        private bool m_Locked = true;

        private bool m_ChkK = true;
        private string m_K = string.Empty;
        private string m_SerialCode = string.Empty;
        private string m_OfflineCode = string.Empty;
        private string m_OsVersion = string.Empty;
        private string m_FrameworkVersion = string.Empty;
        private string m_Resolution = string.Empty;

        /// <summary>
        /// Grid margins in pixels, per the designer descriptions. Only the left and bottom margins
        /// feed m_Origin; the right and top setters just invalidate.
        /// </summary>
        private int m_LeftMargin = 0;
        private int m_RightMargin = 0;
        private int m_TopMargin = 0;
        private int m_BottomMargin = 0;
        
        private float m_Ratio = 1.0f;
        private float m_OffsetX = 0.0f;
        private float m_OffsetY = 0.0f;
        private float m_X = 0.0f;
        private float m_Y = 0.0f;
        /// <summary>
        /// Set by the LeftMargin and BottomMargin setters to (LeftMargin, Height - BottomMargin),
        /// using the control height current when the setter runs. Example: height 500, left margin
        /// 30 and bottom margin 20 give (30, 480).
        /// </summary>
        private Point m_Origin = Point.Empty;

        private bool m_AreaZoom = false;
        private bool m_DragZoom = false;

        private float m_ZoomingRatio = 1.0f;

        private float m_TextRatio = 0.75f;

        private ModeEnum m_Mode = ModeEnum.Neutral;
        private SelectModeEnum m_SelectMode = SelectModeEnum.Single;
        private DrawingModeEnum m_DrawingMode = DrawingModeEnum.HighQuality;
        private SnapModeEnum m_SnapMode = SnapModeEnum.Default;
        private string m_Object = string.Empty;
        private bool m_UseRightClick = false;

        private bool m_IsSnapFree = false;

        /// <summary>
        /// Both rubber bands are handed this control and the rubber-band colour when the
        /// constructor runs.
        /// </summary>
        private LinerRubberBand m_LineRubberBand;
        private RectangularRubberBand m_RectRubberBand;
        /// <summary>
        /// Main object collections. Each is built in the constructor from the matching colour,
        /// width and dash-style fields below, so those fields hold their values at construction
        /// time.
        /// </summary>
        private GridLines m_GridLines;
        private BaseLines m_BaseLines;
        private Points m_Points;
        /// <summary>
        /// Guide collections share m_GuideColor, m_GuideWidth and m_GuideStyle. None of them gets
        /// BeforeChange, Changed or LayerStatusChanged handlers in the constructor.
        /// </summary>
        private Points m_GuidePoints;
        private Lines m_Lines;
        private Lines m_GuideLines;
        private Polylines m_Polylines;
        private Circles m_Circles;
        private Arcs m_Arcs;
        private Rectangles m_Rectangles;
        private Rectangles m_GuideRectangles;
        private Polygons m_Polygons;
        private Polygons m_GuidePolygons;
        private Strings m_Strings;
        private Strings m_GuideStrings;
        private Dimensions m_Dimensions;
        private Tables m_Tables;

        /// <summary>
        /// Selection collections draw in m_SelectedColor and m_SelectedWidth but keep the dash
        /// style of their source kind. The string, dimension and table selections are built with no
        /// style arguments.
        /// </summary>
        private Points m_SelectedPoints;
        private Lines m_SelectedGridLines;
        private Lines m_SelectedBaseLines;
        private Lines m_SelectedLines;
        private Polylines m_SelectedPolylines;
        private Circles m_SelectedCircles;
        private Arcs m_SelectedArcs;
        private Rectangles m_SelectedRectangles;
        private Polygons m_SelectedPolygons;
        private Strings m_SelectedStrings;
        private Dimensions m_SelectedDimensions;
        private Tables m_SelectedTables;

        /// <summary>
        /// Editing buffers created in the constructor. m_TableTemp is not created there and stays
        /// null until assigned.
        /// </summary>
        private List<PointF> m_StretchPoints;

        private Points m_PointBuffer;
        private Lines m_LineBuffer;
        private Strings m_StringBuffer;
        private Points m_AreaZoomBuffer;
        private TableObject m_TableTemp;

        private HashtableEx m_JobInfo;
        private string m_UndoFileName = string.Empty;
        private string m_RedoFileName = string.Empty;
        /// <summary>
        /// m_MaxUndo is passed to the UndoStack constructor.
        /// </summary>
        private int m_MaxVertex = 100;
        private int m_MaxUndo = 100;
        private UndoStack m_UndoStack;
        private RedoStack m_RedoStack;

        /// <summary>
        /// Shared colour and width given to every styled selection collection at construction.
        /// </summary>
        private Color m_SelectedColor = Color.Yellow;
        private float m_SelectedWidth = 2.0f;
        private PointF m_ClickPoint = PointF.Empty;
        private PointF[] m_PrevPoints = null;
        private bool m_AvoidUndo = false;
        private bool m_RightAngle = false;

        private bool m_Changed = false;
        private bool m_IgnoreChangeEvent = false;

        private bool m_HighSpeedSnap = true;
        private bool m_SnapPointObject = false;
        private bool m_SnapLineEnd = false;
        private bool m_SnapCrossPoint = false;
        private bool m_SnapRectangleVertex = false;
        private bool m_SnapPolygonVertex = false;
        private bool m_SnapPolygonSideCrossPoint = false;
        private bool m_SnapDimensionEnd = false;
        private bool m_SnapGuideRectangleVertex = false;

        private bool m_CheckApplicationName = false;

        private float m_DrawingScale = 0.0f;
        private float m_DrawingRatio = 0.0f;

        private bool m_ShowCenterMarker = false;
        private bool m_ShowCornerMarker = false;
        private bool m_ShowMidMarker = false;

        private bool m_MarkerFill = true;
        private PointShapeEnum m_MarkerShape = PointShapeEnum.Square;
        /// <summary>
        /// Marker appearance fields. m_MarkerRect is filled with nine empty rectangles by the
        /// constructor.
        /// </summary>
        private Size m_MarkerSize = new Size(10, 10);
        private Color m_MarkerColor = Color.Black;
        private float m_MarkerWidth = 1.0f;
        private DashStyle m_MarkerStyle = DashStyle.Solid;
        private Rectangle[] m_MarkerRect = null;
        
        private bool m_AllowMove = false;
        private bool m_AllowResize = false;
        private bool m_AllowObjectMove = false;

        private Point m_Point = Point.Empty;
        private string m_MousePos = string.Empty;

        private Cursor m_Cursor = Cursors.Default;

        private bool m_Redraw = true;

        private bool m_IsMoving = false;
        private bool m_IsResizing = false;
        private bool m_IsDragable = false;
        private bool m_IsResizable = false;

        private Point m_PrevLocation = Point.Empty;
        private Size m_PrevSize = Size.Empty;

        /// <summary>
        /// Initialized at declaration, unlike the collections the constructor creates.
        /// </summary>
        private List<PolygonObject> m_DeformPolygons = new List<PolygonObject>();
        private List<LineObject> m_DeformSides = new List<LineObject>();
        private List<PointF> m_SpecifyPoint = new List<PointF>();

        /// <summary>
        /// Captured by the rubber bands when they are constructed.
        /// </summary>
        private Color m_RubberBandColor = SystemColors.ControlDark;
        private FrameStyle m_RubberBandStyle = FrameStyle.Dashed;

        /// <summary>
        /// Gates AddGridLines in the constructor and in the XGrid and YGrid setters. No property
        /// can be set before the constructor body runs, so construction always adds grid lines.
        /// Clearing this flag later only stops the grid setters from regenerating them.
        /// </summary>
        private bool m_AddGridLine = true;

        /// <summary>
        /// The extent fields start at count * pitch. XGrid and YGrid keep each Max and its Normal
        /// copy equal when they recompute them.
        /// </summary>
        private int m_XGrid = N_OF_GRID;
        private int m_YGrid = N_OF_GRID;
        private float m_XPitch = GRID_PITCH;
        private float m_YPitch = GRID_PITCH;
        private float m_XMax = N_OF_GRID * GRID_PITCH;
        private float m_YMax = N_OF_GRID * GRID_PITCH;
        private float m_XMaxNormal = N_OF_GRID * GRID_PITCH;
        private float m_YMaxNormal = N_OF_GRID * GRID_PITCH;

        private Color m_GridLineColor = Color.White;
        private Color m_GridShadowColor = Color.DarkGray;
        private float m_GridLineWidth = 1.0f;
        private DashStyle m_GridLineStyle = DashStyle.Solid;

        /// <summary>
        /// Starts at the grid pitch, 455.
        /// </summary>
        private float m_MaxDistance = Convert.ToSingle(GRID_PITCH);
        private int m_MinusXGrid = 0;
        private int m_MinusYGrid = 0;

        private Color m_BaseLineColor = Color.Black;
        private float m_BaseLineWidth = 1.0f;
        private DashStyle m_BaseLineStyle = DashStyle.DashDot;

        /// <summary>
        /// Created at field initialization for base-line labels.
        /// </summary>
        private Font m_BaseLineFont = new Font("ＭＳ ゴシック", 9.0f);
        private Color m_BaseLineFontColor = Color.Black;

        private PointShapeEnum m_PointShape = PointShapeEnum.Circle;
        /// <summary>
        /// Default point size and style. They are used for both m_Points and m_GuidePoints; the
        /// guide set overrides only colour, width and dash style.
        /// </summary>
        private SizeF m_PointSize = new SizeF(100, 100);
        private Color m_PointColor = Color.Blue;
        private float m_PointWidth = 1.0f;
        private DashStyle m_PointStyle = DashStyle.Solid;

        private Color m_LineColor = Color.Blue;
        private float m_LineWidth = 2.0f;
        private DashStyle m_LineStyle = DashStyle.Solid;

        private Color m_PolylineColor = Color.Blue;
        private float m_PolylineWidth = 2.0f;
        private DashStyle m_PolylineStyle = DashStyle.Solid;

        private Color m_CircleColor = Color.Blue;
        private float m_CircleWidth = 2.0f;
        private DashStyle m_CircleStyle = DashStyle.Solid;

        private Color m_ArcColor = Color.Blue;
        private float m_ArcWidth = 2.0f;
        private DashStyle m_ArcStyle = DashStyle.Solid;

        private Color m_RectColor = Color.Orange;
        private float m_RectWidth = 2.0f;
        private DashStyle m_RectStyle = DashStyle.Solid;

        private Color m_PolygonColor = Color.Orange;
        private float m_PolygonWidth = 2.0f;
        private DashStyle m_PolygonStyle = DashStyle.Solid;

        private Color m_GuideColor = Color.Gray;
        private float m_GuideWidth = 2.0f;
        private DashStyle m_GuideStyle = DashStyle.Solid;

        /// <summary>
        /// All four dash patterns start null.
        /// </summary>
        private float[] m_DotPattern = null;
        private float[] m_DashPattern = null;
        private float[] m_DashDotPattern = null;
        private float[] m_DashDotDotPattern = null;

        /// <summary>
        /// Disposed by Dispose when non-null.
        /// </summary>
        private Image m_ImageData = null;
        private PointF m_ImageOrigin = PointF.Empty;
        private Size m_ImageSize = Size.Empty;
        private float m_ImageInitialRatio = 1.0f;
        private float m_ImageDensity = 1.0f;
        private bool m_ImageVisible = true;

        private SizeF m_StretchPointSize = new SizeF(50, 50);
        private RectangleObject m_StretchRect = null;

        /// <summary>
        /// Starts with NaN in both coordinates. Every ordinary comparison with NaN is false, so
        /// checking it needs float.IsNaN.
        /// </summary>
        private PointF m_DimPoint = new PointF(float.NaN, float.NaN);

        private float m_TrimR = 500.0f;

        private float m_DeformPoint = 0.0f;
        private float m_DeformLine = 0.0f;

        private bool m_IsImageLast = false;
        private bool m_ExistLastDraw = false;

        /// <summary>
        /// Layer-name arrays that start null.
        /// </summary>
        private string[] m_DeformLineLayers = null;
        private string[] m_DeformPointLayers = null;

        private string[] m_LastDrawBaseLineLayers = null;
        private string[] m_LastDrawPointLayers = null;
        private string[] m_LastDrawLineLayers = null;
        private string[] m_LastDrawPolylineLayers = null;
        private string[] m_LastDrawCircleLayers = null;
        private string[] m_LastDrawArcLayers = null;
        private string[] m_LastDrawRectangleLayers = null;
        private string[] m_LastDrawPolygonLayers = null;
        private string[] m_LastDrawStringLayers = null;
        private string[] m_LastDrawDimensionLayers = null;
        private string[] m_LastDrawTableLayers = null;

        #endregion

        #region "EVENT"

        /// <summary>
        /// Per-kind notification events exposed to the hosting form. Every delegate type is
        /// declared outside this class.
        /// </summary>
        public event ObjectDrawnEventHandler BaseLineDrawn;
        public event ObjectDrawnEventHandler PointDrawn;
        public event ObjectDrawnEventHandler LineDrawn;
        public event ObjectDrawnEventHandler PolylineDrawn;
        public event ObjectDrawnEventHandler CircleDrawn;
        public event ObjectDrawnEventHandler ArcDrawn;
        public event ObjectDrawnEventHandler RectangleDrawn;
        public event ObjectDrawnEventHandler PolygonDrawn;
        public event ObjectDrawnEventHandler StringDrawn;
        public event ObjectDrawnEventHandler DimensionDrawn;
        public event ObjectDrawnEventHandler TableDrawn;

        public event ObjectBeforeAddEventHandler BaseLinesBeforeAdd;
        public event ObjectBeforeAddEventHandler PointsBeforeAdd;
        public event ObjectBeforeAddEventHandler LinesBeforeAdd;
        public event ObjectBeforeAddEventHandler PolylinesBeforeAdd;
        public event ObjectBeforeAddEventHandler CirclesBeforeAdd;
        public event ObjectBeforeAddEventHandler ArcsBeforeAdd;
        public event ObjectBeforeAddEventHandler RectanglesBeforeAdd;
        public event ObjectBeforeAddEventHandler PolygonsBeforeAdd;
        public event ObjectBeforeAddEventHandler StringsBeforeAdd;
        public event ObjectBeforeAddEventHandler DimensionsBeforeAdd;
        public event ObjectBeforeAddEventHandler TablesBeforeAdd;
        public event ObjectBeforeAddEventHandler PolygonsBeforeDeform;

        public event VertexPointedEventHandler LineStartPointed;

        public event ObjectMovedEventHandler PointMoved;
        public event ObjectMovedEventHandler LineMoved;
        public event ObjectMovedEventHandler RectangleMoved;
        public event ObjectMovedEventHandler PolygonMoved;

        public event ObjectCopiedEventHandler PointCopied;
        public event ObjectCopiedEventHandler LineCopied;
        public event ObjectCopiedEventHandler RectangleCopied;
        public event ObjectCopiedEventHandler PolygonCopied;

        public event ObjectSelectedEventHandler ObjectSelected;
        public event ObjectSelectedEventHandler ObjectLineSelected;
        public event ObjectSelectedEventHandler GridLineSelected;
        public event ObjectSelectedEventHandler BaseLineSelected;
        public event ObjectSelectedEventHandler PointSelected;
        public event ObjectSelectedEventHandler LineSelected;
        public event ObjectSelectedEventHandler PolylineSelected;
        public event ObjectSelectedEventHandler CircleSelected;
        public event ObjectSelectedEventHandler ArcSelected;
        public event ObjectSelectedEventHandler RectangleSelected;
        public event ObjectSelectedEventHandler PolygonSelected;
        public event ObjectSelectedEventHandler StringSelected;
        public event ObjectSelectedEventHandler DimensionSelected;
        public event ObjectSelectedEventHandler TableSelected;

        public event ObjectDeformedEventHandler PolygonDeformed;
        public event ZoomedEventHandler Zoomed;
        public event FinishTrimmingEventHandler FinishTrimming;
        public event FinishMeasuringEventHandler FinishMeasuring;
        public event PanelFixedEventHandler LocationFixed;
        public event PanelFixedEventHandler SizeFixed;

        /// <summary>
        /// The undo and redo stacks' own Changed events are wired to m_Undo_Changed and
        /// m_Redo_Changed in the constructor.
        /// </summary>
        public event EventHandler UndoStackChanged;
        public event EventHandler RedoStackChanged;

        #endregion

        #region "Constructor"

        /// <summary>
        /// Builds every collection, grid lines and stacks, then wires event handlers, in an order
        /// that matters for what those handlers observe.
        /// </summary>
        public DrawingPanel()
        {
            // Makes code-page encodings beyond the built-in ones available through
            // Encoding.GetEncoding. On .NET Core and later only a few encodings exist without a
            // registered provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            m_LineRubberBand = new LinerRubberBand(this, m_RubberBandColor);
            m_RectRubberBand = new RectangularRubberBand(this, m_RubberBandColor, m_RubberBandStyle);

            // Styles are read from the fields at this moment; the collections receive values, not
            // links to the fields.
            m_GridLines = new GridLines(m_GridLineColor, m_GridShadowColor, m_GridLineWidth, m_GridLineStyle);
            m_BaseLines = new BaseLines(m_BaseLineColor, m_BaseLineWidth, m_BaseLineStyle);
            m_Points = new Points(m_PointShape, m_PointSize, m_PointColor, m_PointWidth, m_PointStyle);
            m_GuidePoints = new Points(m_PointShape, m_PointSize, m_GuideColor, m_GuideWidth, m_GuideStyle);
            m_Lines = new Lines(m_LineColor, m_LineWidth, m_LineStyle);
            m_Polylines = new Polylines(m_PolylineColor, m_PolylineWidth, m_PolylineStyle);
            m_GuideLines = new Lines(m_GuideColor, m_GuideWidth, m_GuideStyle);
            m_Circles = new Circles(m_CircleColor, m_CircleWidth, m_CircleStyle);
            m_Arcs = new Arcs(m_ArcColor, m_ArcWidth, m_ArcStyle);
            m_Rectangles = new Rectangles(m_RectColor, m_RectWidth, m_RectStyle);
            m_GuideRectangles = new Rectangles(m_GuideColor, m_GuideWidth, m_GuideStyle);
            m_Polygons = new Polygons(m_PolygonColor, m_PolygonWidth, m_PolygonStyle);
            m_GuidePolygons = new Polygons(m_GuideColor, m_GuideWidth, m_GuideStyle);
            m_Strings = new Strings();
            m_GuideStrings = new Strings();
            m_Dimensions = new Dimensions();
            m_Tables = new Tables();

            // Built with the parameterless constructor, then given the selection colour and width
            // through properties instead of constructor arguments.
            m_SelectedPoints = new Points();
            m_SelectedPoints.Color = m_SelectedColor;
            m_SelectedPoints.Width = m_SelectedWidth;
            m_SelectedGridLines = new Lines(m_SelectedColor, m_SelectedWidth, m_GridLineStyle);
            m_SelectedBaseLines = new Lines(m_SelectedColor, m_SelectedWidth, m_BaseLineStyle);
            m_SelectedLines = new Lines(m_SelectedColor, m_SelectedWidth, m_LineStyle);
            m_SelectedPolylines = new Polylines(m_SelectedColor, m_SelectedWidth, m_PolylineStyle);
            m_SelectedCircles = new Circles(m_SelectedColor, m_SelectedWidth, m_CircleStyle);
            m_SelectedArcs = new Arcs(m_SelectedColor, m_SelectedWidth, m_ArcStyle);
            m_SelectedRectangles = new Rectangles(m_SelectedColor, m_SelectedWidth, m_RectStyle);
            m_SelectedPolygons = new Polygons(m_SelectedColor, m_SelectedWidth, m_PolygonStyle);
            m_SelectedStrings = new Strings();
            m_SelectedDimensions = new Dimensions();
            m_SelectedTables = new Tables();

            m_StretchPoints = new List<PointF>();

            m_PointBuffer = new Points();
            m_LineBuffer = new Lines();
            m_StringBuffer = new Strings();
            m_AreaZoomBuffer = new Points();

            // Undo capacity comes from m_MaxUndo, 100 by default.
            m_UndoStack = new UndoStack(m_MaxUndo);
            m_RedoStack = new RedoStack();
            m_JobInfo = new HashtableEx();

            // Runs before any BeforeChange or Changed handler is subscribed below, so the grid
            // collection's handlers do not see the initial grid.
            if (m_AddGridLine)
                AddGridLines();

            // Leaves the undo stack empty once construction finishes, whatever AddGridLines did to
            // it. The stack's Changed handler is attached later, so it is not reached here.
            m_UndoStack.Clear();

            // Nine marker rectangles, each starting as Rectangle.Empty.
            m_MarkerRect = new Rectangle[9];
            for (int i = 0; i < m_MarkerRect.Length; i++)
                m_MarkerRect[i] = Rectangle.Empty;

            this.Resize += DrawingPanel_Resize;

            // BeforeChange is hooked for the twelve main collections only. Guide and selection
            // collections and the buffers are left unhooked.
            m_GridLines.BeforeChange += m_GridLines_BeforeChange;
            m_BaseLines.BeforeChange += m_BaseLines_BeforeChange;
            m_Points.BeforeChange += m_Points_BeforeChange;
            m_Lines.BeforeChange += m_Lines_BeforeChange;
            m_Polylines.BeforeChange += m_Polylines_BeforeChange;
            m_Circles.BeforeChange += m_Circles_BeforeChange;
            m_Arcs.BeforeChange += m_Arcs_BeforeChange;
            m_Rectangles.BeforeChange += m_Rectangles_BeforeChange;
            m_Polygons.BeforeChange += m_Polygons_BeforeChange;
            m_Strings.BeforeChange += m_Strings_BeforeChange;
            m_Dimensions.BeforeChange += m_Dimensions_BeforeChange;
            m_Tables.BeforeChange += m_Tables_BeforeChange;

            m_GridLines.Changed += m_GridLines_Changed;
            m_BaseLines.Changed += m_BaseLines_Changed;
            m_Points.Changed += m_Points_Changed;
            m_Lines.Changed += m_Lines_Changed;
            m_Polylines.Changed += m_Polylines_Changed;
            m_Circles.Changed += m_Circles_Changed;
            m_Arcs.Changed += m_Arcs_Changed;
            m_Rectangles.Changed += m_Rectangles_Changed;
            m_Polygons.Changed += m_Polygons_Changed;
            m_Strings.Changed += m_Strings_Changed;
            m_Dimensions.Changed += m_Dimensions_Changed;
            m_Tables.Changed += m_Tables_Changed;
            // m_PointBuffer is the only buffer whose Changed event is handled.
            m_PointBuffer.Changed += m_PointBuffer_Changed;

            m_UndoStack.Changed += m_Undo_Changed;
            m_RedoStack.Changed += m_Redo_Changed;

            // All twelve main collections report layer-status changes to one shared handler.
            m_GridLines.LayerStatusChanged += LayerStatusChanged;
            m_BaseLines.LayerStatusChanged += LayerStatusChanged;
            m_Points.LayerStatusChanged += LayerStatusChanged;
            m_Lines.LayerStatusChanged += LayerStatusChanged;
            m_Polylines.LayerStatusChanged += LayerStatusChanged;
            m_Circles.LayerStatusChanged += LayerStatusChanged;
            m_Arcs.LayerStatusChanged += LayerStatusChanged;
            m_Rectangles.LayerStatusChanged += LayerStatusChanged;
            m_Polygons.LayerStatusChanged += LayerStatusChanged;
            m_Strings.LayerStatusChanged += LayerStatusChanged;
            m_Dimensions.LayerStatusChanged += LayerStatusChanged;
            m_Tables.LayerStatusChanged += LayerStatusChanged;

            // Paints through an off-screen buffer to reduce flicker during redraws.
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Calls the base Dispose first, then releases collection references and disposes the image
        /// whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            m_LineRubberBand = null;
            m_RectRubberBand = null;

            m_GridLines = null;
            m_BaseLines = null;
            m_Points = null;
            m_Lines = null;
            m_Polylines = null;
            m_Circles = null;
            m_Arcs = null;
            m_Rectangles = null;
            m_Polygons = null;
            m_Strings = null;
            m_Dimensions = null;
            m_Tables = null;

            m_GuidePoints = null;
            m_GuideLines = null;
            m_GuideRectangles = null;
            m_GuidePolygons = null;
            m_GuideStrings = null;

            m_SelectedGridLines = null;
            m_SelectedBaseLines = null;
            m_SelectedPoints = null;
            m_SelectedLines = null;
            m_SelectedPolylines = null;
            m_SelectedCircles = null;
            m_SelectedArcs = null;
            m_SelectedRectangles = null;
            m_SelectedPolygons = null;
            m_SelectedStrings = null;
            m_SelectedDimensions = null;
            m_SelectedTables = null;

            m_StretchPoints = null;
            m_PointBuffer = null;
            m_LineBuffer = null;
            m_StringBuffer = null;
            m_AreaZoomBuffer = null;
            m_TableTemp = null;

            m_UndoStack = null;
            m_RedoStack = null;

            // The image is the only field here that is explicitly disposed.
            if (m_ImageData != null)
                m_ImageData.Dispose();
        }

        #endregion

        #region "Property"

        public string ClassName
        {
            get { return m_ClassName; }
        }

        /// <summary>
        /// Static and fixed, so every instance reports the same edition.
        /// </summary>
        [Browsable(false)]
        public static string Edition
        {
            get { return "Standard"; }
        }

        [Browsable(false)]
        public string ProductsCode
        {
            get { return "DRPSTD"; }
        }

        [Browsable(false)]
        public string SerialCode
        {
            get { return m_SerialCode; }
            set { m_SerialCode = value; }
        }

        [Browsable(false)]
        public string OfflineCode
        {
            get { return m_OfflineCode; }
            set { m_OfflineCode = value; }
        }

        /// <summary>
        /// Returns the fixed value 13.
        /// </summary>
        [Browsable(false)]
        public int Sft
        {
            get { return 13; }
        }

        /// <summary>
        /// Static constant 100, shared by all instances.
        /// </summary>
        [Browsable(false)]
        public static int MaxObject
        {
            get { return 100; }
        }

        /// <summary>
        /// Stored in m_K. Localizable lets the designer serialize the value into per-culture
        /// resources.
        /// </summary>
        [Category("Design")]
        [Description("ﾗｲｾﾝｽｷｰを取得・設定します。")]
        [Localizable(true)]
        [Browsable(true)]
        public string LicenseKey
        {
            get { return m_K; }
            set { m_K = value; }
        }

        [Category("Design")]
        [Description("ﾊﾞｰｼﾞｮﾝ番号を取得します。")]
        [ReadOnly(true)]
        [Browsable(true)]
        public string Version
        {
            get { return m_Version; }
        }

        /// <summary>
        /// Read-only views of fields that start empty; no setter is defined on them.
        /// </summary>
        [Browsable(false)]
        public string OsVersion
        {
            get { return m_OsVersion; }
        }

        [Browsable(false)]
        public string FrameworkVersion
        {
            get { return m_FrameworkVersion; }
        }

        [Browsable(false)]
        public string Resolution
        {
            get { return m_Resolution; }
        }

        /// <summary>
        /// Static, so one value is shared by all instances of the control.
        /// </summary>
        [Browsable(false)]
        public static bool IsInvalid
        {
            get { return m_IsInvalid; }
        }

        [Browsable(false)]
        public DrawingModeEnum DrawingMode
        {
            get { return m_DrawingMode; }
            set { m_DrawingMode = value; }
        }

        [Browsable(false)]
        public SnapModeEnum SnapMode
        {
            get { return m_SnapMode; }
            set { m_SnapMode = value; }
        }

        [Browsable(false)]
        public string Object
        {
            get { return m_Object; }
            set { m_Object = value; }
        }

        [Browsable(false)]
        public bool UseRightClick
        {
            get { return m_UseRightClick; }
            set { m_UseRightClick = value; }
        }

        [Category("ｸﾞﾘｯﾄﾞ")]
        [Description("ｸﾞﾘｯﾄﾞの左ﾏｰｼﾞﾝをﾋﾟｸｾﾙ単位で設定します。")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        public int LeftMargin
        {
            get { return m_LeftMargin; }
            // Recomputes the origin from the new left margin and the current bottom margin and
            // height, then requests a repaint.
            set
            {
                m_LeftMargin = value;
                m_Origin = new Point(m_LeftMargin, this.Height - m_BottomMargin);
                this.Invalidate();
            }
        }

        [Category("ｸﾞﾘｯﾄﾞ")]
        [Description("ｸﾞﾘｯﾄﾞの右ﾏｰｼﾞﾝをﾋﾟｸｾﾙ単位で設定します。")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        public int RightMargin
        {
            get { return m_RightMargin; }
            // Only triggers a repaint; m_Origin does not depend on this margin.
            set
            {
                m_RightMargin = value;
                this.Invalidate();
            }
        }

        [Category("ｸﾞﾘｯﾄﾞ")]
        [Description("ｸﾞﾘｯﾄﾞの上ﾏｰｼﾞﾝをﾋﾟｸｾﾙ単位で設定します。")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        public int TopMargin
        {
            get { return m_TopMargin; }
            // Only triggers a repaint; m_Origin depends on the left and bottom margins alone.
            set
            {
                m_TopMargin = value;
                this.Invalidate();
            }
        }

        [Category("ｸﾞﾘｯﾄﾞ")]
        [Description("ｸﾞﾘｯﾄﾞの下ﾏｰｼﾞﾝをﾋﾟｸｾﾙ単位で設定します。")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        public int BottomMargin
        {
            get { return m_BottomMargin; }
            // Recomputes the origin because its Y coordinate is measured up from the bottom edge:
            // Height - BottomMargin.
            set
            {
                m_BottomMargin = value;
                m_Origin = new Point(m_LeftMargin, this.Height - m_BottomMargin);
                this.Invalidate();
            }
        }

        [Browsable(false)]
        public string MarginString
        {
            // Orders the margins left, top, right, bottom, which differs from the order the
            // properties are declared in. Margins 10, 5, 10 and 20 give "10,5,10,20".
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(m_LeftMargin.ToString());
                sb.Append(",");
                sb.Append(m_TopMargin.ToString());
                sb.Append(",");
                sb.Append(m_RightMargin.ToString());
                sb.Append(",");
                sb.Append(m_BottomMargin.ToString());
                return sb.ToString();
            }
        }

        [Browsable(false)]
        public bool AddGridLine
        {
            get { return m_AddGridLine; }
            set { m_AddGridLine = value; }
        }

        [Category("ｸﾞﾘｯﾄﾞ")]
        [Description("X方向のｸﾞﾘｯﾄﾞ数を設定します。")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        public int XGrid
        {
            get { return m_XGrid; }
            // Recomputes the X extent from the new count and the current pitch, resets the normal
            // copy, and rebuilds the grid if enabled. Example: 10 grids at pitch 455 give 4550.
            // The value is not checked, so zero or a negative count yields that extent. Unlike in
            // the constructor, the grid collection's change handlers are already subscribed here.
            set
            {
                m_XGrid = value;
                m_XMax = m_XGrid * m_XPitch;
                m_XMaxNormal = m_XMax;
                if (m_AddGridLine)
                    AddGridLines();
                this.Invalidate();
            }
        }

        [Category("ｸﾞﾘｯﾄﾞ")]
        [Description("Y方向のｸﾞﾘｯﾄﾞ数を設定します。")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        public int YGrid
        {
            get { return m_YGrid; }
            // Mirrors XGrid for the Y direction: extent = YGrid * YPitch, normal copy reset, grid
            // rebuilt if enabled, then a repaint is requested.
            set
            {
                m_YGrid = value;
                m_YMax = m_YGrid * m_YPitch;
                m_YMaxNormal = m_YMax;
                if (m_AddGridLine)
                    AddGridLines();
                this.Invalidate();
            }
        }

        #endregion
    }
}
