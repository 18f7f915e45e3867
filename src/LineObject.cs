/*
 * Models a drawable line segment: two endpoints, styling for the line, its two end shapes,
 * markers, fill and extensions, plus geometry over segments. Most setters raise BeforeDataChange,
 * store the value, drop any highlight, then raise DataChanged; edits inside the Info table reach
 * DataChanged through m_Info_DataChanged. Orientation-relative properties such as LeftTopShape
 * pick the Start or End field by testing which endpoint equals Left, Right, Top or Bottom.
 * Crossing, containment, overlap, merge, subtraction, division and extension rest on GetCrossPoint
 * and GetDistanceFromPoint and mostly return new plain LineObject or Lines results, while Move,
 * Rotate, Invert and Normalize change this instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace SYRALIO
{
    /// <summary>
    /// Endpoint tests throughout use exact PointF equality, so a point matches Start or End only
    /// when its coordinates are exactly the same float values; a recomputed point that differs by
    /// rounding falls through to the other branch of such a test.
    /// </summary>
    public class LineObject
    {
        /// <summary>
        /// Raised by most setters before the field changes, so a subscriber can still read the old
        /// state. The plain setters (Id, Info, IsHatching and the hatching style and colors,
        /// StartStyle, EndStyle, ExtLeftLength, ExtRightLength, ShowName, Visible, Enabled,
        /// HighLight, Left, Right, Top, Bottom) and the methods Move, Rotate, Invert and CopyData
        /// change fields without raising it.
        /// </summary>
        public event EventHandler BeforeDataChange;
        /// <summary>
        /// Raised after a change, once any highlight has been cleared; m_Info_DataChanged also
        /// raises it for edits to the Info table, in that case without a preceding
        /// BeforeDataChange.
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// A public field, so ClassName is read-only only through the property; other code can
        /// still overwrite the field directly.
        /// </summary>
        public string m_ClassName = "LineObject";
        /// <summary>
        /// Stays -1 until the Id setter assigns a value; Clone and Rotated do not carry it, so
        /// their copies start at -1, and CopyData leaves the target's Id unchanged.
        /// </summary>
        private int m_Id = -1;

        /// <summary>
        /// The order of Start and End matters: GetAngle, CenterLine, the Start/End-relative
        /// extensions and the end shape, size, color, fill and width fields are tied to it, while
        /// Left, Right, Top and Bottom are derived from the coordinates on every read.
        /// </summary>
        private PointF m_Start = new PointF();
        private PointF m_End = new PointF();
        private string m_Name = string.Empty;
        private Color m_Color = Color.Blue;
        private float m_Width = 2f;
        /// <summary>
        /// Only stored, announced through the events and copied here; no geometry in this class
        /// reads it.
        /// </summary>
        private float m_RealWidth = 0f;
        private System.Drawing.Drawing2D.DashStyle m_Style = System.Drawing.Drawing2D.DashStyle.Solid;
        private string m_Layer = string.Empty;
        private string m_SubLayer = string.Empty;
        private string m_Tag = string.Empty;
        private bool m_Locked = false;

        /// <summary>
        /// Created by the field initializer but not subscribed there, so each constructor adds
        /// m_Info_DataChanged itself; the Info setter moves the subscription when the table is
        /// replaced.
        /// </summary>
        private HashtableEx m_Info = new HashtableEx();
        /// <summary>
        /// Location chooses the side CenterLine offsets toward; Center, the default, and any value
        /// other than Top or Bottom make CenterLine return this line itself.
        /// </summary>
        private LineLocationEnum m_Location = LineLocationEnum.Center;
        /// <summary>
        /// Thickness also serves as the fallback for ToPolygonObject; at 0 CenterLine returns this
        /// and ToPolygonObject returns null.
        /// </summary>
        private float m_Thickness = 0f;

        private bool m_IsFill = false;
        private Color m_FillColor = Color.Black;

        /// <summary>
        /// The hatching properties have setters that raise no events; CopyData copies them, but
        /// Clone and Rotated leave them at these defaults on the copy.
        /// </summary>
        private bool m_IsHatching = false;
        private System.Drawing.Drawing2D.HatchStyle m_HatchingStyle = System.Drawing.Drawing2D.HatchStyle.Cross;
        private Color m_HatchingForeColor = Color.Black;
        private Color m_HatchingBackColor = Color.White;

        /// <summary>
        /// Start-side and End-side end decorations, defaulting to no shape and a 150 by 150 size;
        /// the LeftTop, RightBottom, Left and Right variants read and write these same fields
        /// according to orientation, with no separate storage per side.
        /// </summary>
        private LineEndShapeEnum m_StartShape = LineEndShapeEnum.Nothing;
        private LineEndShapeEnum m_EndShape = LineEndShapeEnum.Nothing;
        private SizeF m_StartSize = new SizeF(150f, 150f);
        private SizeF m_EndSize = new SizeF(150f, 150f);
        private Color m_StartColor = Color.Blue;
        private Color m_EndColor = Color.Blue;
        private float m_StartWidth = 1f;
        private float m_EndWidth = 1f;
        private System.Drawing.Drawing2D.DashStyle m_StartStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        private System.Drawing.Drawing2D.DashStyle m_EndStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        private bool m_StartFill = true;
        private bool m_EndFill = true;

        /// <summary>
        /// Two independent pairs of extension lengths. ExtLeftTopLength and ExtRightBottomLength
        /// raise change events and back ExtStartLength and ExtEndLength; ExtLeftLength and
        /// ExtRightLength raise nothing. GetExtendedPoint(PointF) uses the Left/Right pair whenever
        /// either member is nonzero, and ToPolygonObject uses only that pair.
        /// </summary>
        private float m_ExtLeftTopLength = 0f;
        private float m_ExtRightBottomLength = 0f;
        private float m_ExtLeftLength = 0f;
        private float m_ExtRightLength = 0f;

        /// <summary>
        /// Marker settings are stored, announced and copied; no method in this class draws them or
        /// reads them otherwise.
        /// </summary>
        private bool m_ShowMarker = false;
        private bool m_LeftTopMarker = true;
        private Color m_MarkerColor = Color.Black;
        private float m_MarkerWidth = 1f;

        /// <summary>
        /// m_HighLight is only the flag; while it is on, m_Color and m_Width themselves hold the
        /// highlight look, and m_OriginalColor and m_OriginalWidth keep the values to restore.
        /// </summary>
        private bool m_HighLight = false;
        private Color m_HighLightColor = Color.Yellow;
        /// <summary>
        /// Defaults Black and 1, which the HighLight setter writes back if the highlight is
        /// switched off before it was ever switched on.
        /// </summary>
        private Color m_OriginalColor = Color.Black;
        private float m_HighLightWidth = 4f;
        private float m_OriginalWidth = 1f;

        /// <summary>
        /// Clone, CopyData and Rotated fill a fresh list with the same OpenObject references, so
        /// the element objects are shared between a line and its copies.
        /// </summary>
        private List<OpenObject> m_Opens = new List<OpenObject>();

        /// <summary>
        /// Visible and Enabled have plain setters without events; Clone and Rotated pass both to
        /// the constructor, while CopyData leaves them unchanged on the target. Nothing in this
        /// class blocks edits based on Enabled.
        /// </summary>
        private bool m_Visible = true;
        private bool m_Enabled = true; //수정할 수 없는지 여부
        private bool m_ShowName = true;

        /// <summary>
        /// Every overload assigns fields directly, so constructing raises no events; each must hook
        /// m_Info_DataChanged because the field initializer only creates the table.
        /// </summary>
        public LineObject()
        {
            this.m_Info.DataChanged += m_Info_DataChanged;
        }
        /// <summary>
        /// Full overload used by Clone and Rotated; attributes outside its parameter list are set
        /// afterwards through the setters of the new instance.
        /// </summary>
        public LineObject(PointF start, PointF end, string name, Color color, float width, System.Drawing.Drawing2D.DashStyle style, string layer, bool visible, bool enabled)
        {
            this.m_Start = start;
            this.m_End = end;
            this.m_Name = name;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
            this.m_Layer = layer;
            this.m_Visible = visible;
            this.m_Enabled = enabled;

            this.m_Info.DataChanged += m_Info_DataChanged;
        }
        public LineObject(PointF start, PointF end, string name, Color color, float width, System.Drawing.Drawing2D.DashStyle style, string layer)
        {
            this.m_Start = start;
            this.m_End = end;
            this.m_Name = name;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
            this.m_Layer = layer;

            this.m_Info.DataChanged += m_Info_DataChanged;
        }
        public LineObject(PointF start, PointF end, string name, Color color, float width, System.Drawing.Drawing2D.DashStyle style)
        {
            this.m_Start = start;
            this.m_End = end;
            this.m_Name = name;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;

            this.m_Info.DataChanged += m_Info_DataChanged;
        }
        public LineObject(PointF start, PointF end, string name, string layer)
        {
            this.m_Start = start;
            this.m_End = end;
            this.m_Name = name;
            this.m_Layer = layer;

            this.m_Info.DataChanged += m_Info_DataChanged;
        }
        public LineObject(PointF start, PointF end, string name)
        {
            this.m_Start = start;
            this.m_End = end;
            this.m_Name = name;

            this.m_Info.DataChanged += m_Info_DataChanged;
        }
        /// <summary>
        /// Minimal overload used by the geometry methods: their results carry only coordinates,
        /// with color Blue, width 2, solid style and empty name and layer.
        /// </summary>
        public LineObject(PointF start, PointF end)
        {
            this.m_Start = start;
            this.m_End = end;

            this.m_Info.DataChanged += m_Info_DataChanged;
        }

        public string ClassName
        {
            get { return m_ClassName; }
        }
        public int Id 
        { 
            get { return m_Id; }
            set { m_Id = value; }
        }
        /// <summary>
        /// The setter pattern shared by most properties: BeforeDataChange sees the old value, the
        /// field is written, a highlighted line is switched back to its original color and width,
        /// and only then DataChanged fires, so its listeners see the line without the earlier
        /// highlight.
        /// </summary>
        public PointF Start
        {
            get { return m_Start; }
            set 
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Start = value;
                if (m_HighLight) HighLight = false; 
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public PointF End
        {
            get { return m_End; }
            set 
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_End = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public string Name
        {
            get { return m_Name; }
            set 
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Name = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Unlike Start, this setter leaves the highlight on; while highlighted, a value written
        /// here sits in m_Color and is replaced by m_OriginalColor when HighLight is later set to
        /// false.
        /// </summary>
        public Color Color 
        {
            get { return m_Color; }
            set 
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Color = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Same as Color: no highlight reset, so a width set while highlighted gives way to
        /// m_OriginalWidth when the highlight is turned off.
        /// </summary>
        public float Width
        {
            get { return m_Width; }
            set 
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Width = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 0일 경우 중심으로 그변의 Width의 1/2을 출력한다
        /// </summary>
        public float RealWidth
        {
            // Raises both events but does not clear the highlight.
            get { return m_RealWidth; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_RealWidth = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public System.Drawing.Drawing2D.DashStyle Style
        {
            get { return m_Style; }
            set 
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Style = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public string Layer
        {
            get { return m_Layer; }
            set 
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Layer = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public string SubLayer
        {
            get { return m_SubLayer; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_SubLayer = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public string Tag
        {
            get { return m_Tag; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Tag = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Locked is only stored and announced; none of the setters or geometry methods in this
        /// class consult it.
        /// </summary>
        public bool Locked
        {
            get { return m_Locked; }
            set{
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Locked = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public HashtableEx Info
        {
            get { return m_Info; }
            set
            {
                // Replacing the table moves the forwarding subscription, so edits to the old table
                // no longer raise this line's DataChanged. The setter raises no events itself and
                // accepts null, but SetStartEndInfo, GetStartEndInfo and Clone call members of
                // m_Info directly and need it set.
                if (m_Info != null) m_Info.DataChanged -= m_Info_DataChanged;
                m_Info = value;
                if (m_Info != null) m_Info.DataChanged += m_Info_DataChanged;
            }
        }
        public LineLocationEnum Location
        {
            get { return m_Location; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Location = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// LineLocationEnum이 Top or Bottom 일때만 유효
        /// </summary>
        public float Thickness
        {
            get { return m_Thickness; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Thickness = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public bool IsFill
        {
            get { return m_IsFill; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_IsFill = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public Color FillColor
        {
            get { return m_FillColor; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_FillColor = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public bool IsHatching
        {
            get { return m_IsHatching; }
            set{
                m_IsHatching = value;
            }
        }
        public System.Drawing.Drawing2D.HatchStyle HatchingStyle
        {
            get { return m_HatchingStyle; }
            set{
                m_HatchingStyle = value;
            }
        }
        public Color HatchingForeColor
        {
            get { return m_HatchingForeColor; }
            set { 
                m_HatchingForeColor = value;
            }
        }
        public Color HatchingBackColor
        {
            get { return m_HatchingBackColor; }
            set { 
                m_HatchingBackColor = value;
            }
        }
        /// <summary>
        /// StartShape and EndShape follow the full setter pattern; the orientation-relative shape
        /// setters below raise the events but do not clear the highlight.
        /// </summary>
        public LineEndShapeEnum StartShape
        {
            get { return m_StartShape; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_StartShape = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public LineEndShapeEnum EndShape
        {
            get { return m_EndShape; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_EndShape = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public LineEndShapeEnum LeftTopShape
        {
            get 
            {
                // For vertical lines the left-top end is Top, the larger Y; for horizontal and
                // inclined lines it is Left, the smaller X. Example: Start (10,0), End (0,0) is
                // horizontal and Left is End, so this returns m_EndShape. On a zero-length line
                // Top comes out as m_Start, so the result is m_StartShape.
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) return m_StartShape;
                    else return m_EndShape;
                }
                else
                {
                    if (Left.Equals(m_Start)) return m_StartShape;
                    else return m_EndShape;
                }
            }
            set 
            {
                // The setter resolves the side with the same test as the getter, so while the
                // endpoints stay unchanged the getter reads back what was written here.
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if(IsVertical)
                {
                    if (Top.Equals(m_Start)) m_StartShape = value;
                    else m_EndShape = value;
                }
                else
                {
                    if (Left.Equals(m_Start)) m_StartShape = value;
                    else m_EndShape = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public LineEndShapeEnum RightBottomShape
        {
            get 
            {
                // Mirror of LeftTopShape: Bottom, the smaller Y, on vertical lines and Right, the
                // larger X, otherwise. On a zero-length line Bottom is m_End, which equals m_Start
                // by value, so this also resolves to m_StartShape.
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) return m_StartShape;
                    else return m_EndShape;
                }
                else
                {
                    if (Right.Equals(m_Start)) return m_StartShape;
                    else return m_EndShape;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) m_StartShape = value;
                    else m_EndShape = value;
                }
                else
                {
                    if (Right.Equals(m_Start)) m_StartShape = value;
                    else m_EndShape = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public LineEndShapeEnum LeftShape
        {
            get
            {
                // Left here means Bottom on a vertical line, so LeftShape is the same field as
                // RightBottomShape on vertical lines and the same as LeftTopShape on any other
                // line.
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) return m_StartShape;
                    else return m_EndShape;
                }
                else
                {
                    if (Left.Equals(m_Start)) return m_StartShape;
                    else return m_EndShape;
                }
            }
            set
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) m_StartShape = value;
                    else m_EndShape = value;
                }
                else
                {
                    if (Left.Equals(m_Start)) m_StartShape = value;
                    else m_EndShape = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public LineEndShapeEnum RightShape
        {
            get 
            {
                // Right here means Top on a vertical line, so RightShape equals LeftTopShape on
                // vertical lines and RightBottomShape otherwise. Example: Start (0,0), End (0,5)
                // is vertical with Top at End, so this returns m_EndShape.
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) return m_StartShape;
                    else return m_EndShape;
                }
                else
                {
                    if (Right.Equals(m_Start)) return m_StartShape;
                    else return m_EndShape;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) m_StartShape = value;
                    else m_EndShape = value;
                }
                else
                {
                    if (Right.Equals(m_Start)) m_StartShape = value;
                    else m_EndShape = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public SizeF StartSize
        {
            get { return m_StartSize; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_StartSize = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public SizeF EndSize
        {
            get { return m_EndSize; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_EndSize = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public SizeF LeftTopSize
        {
            get
            {
                // Same side mapping as LeftTopShape, applied to m_StartSize and m_EndSize;
                // RightBottomSize, LeftSize and RightSize below mirror the matching shape
                // properties, and all four setters raise the events without clearing the
                // highlight.
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) return m_StartSize;
                    else return m_EndSize;
                }
                else
                {
                    if (Left.Equals(m_Start)) return m_StartSize;
                    else return m_EndSize;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) m_StartSize = value;
                    else m_EndSize = value;
                }
                else
                {
                    if (Left.Equals(m_Start)) m_StartSize = value;
                    else m_EndSize = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public SizeF RightBottomSize
        {
            get 
            {
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) return m_StartSize;
                    else return m_EndSize;
                }
                else
                {
                    if (Right.Equals(m_Start)) return m_StartSize;
                    else return m_EndSize;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) m_StartSize = value;
                    else m_EndSize = value;
                }
                else
                {
                    if (Right.Equals(m_Start)) m_StartSize = value;
                    else m_EndSize = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public SizeF LeftSize
        {
            get
            {
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) return m_StartSize;
                    else return m_EndSize;
                }
                else
                {
                    if (Left.Equals(m_Start)) return m_StartSize;
                    else return m_EndSize;
                }
            }
            set
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) m_StartSize = value;
                    else m_EndSize = value;
                }
                else
                {
                    if (Left.Equals(m_Start)) m_StartSize = value;
                    else m_EndSize = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public SizeF RightSize
        {
            get 
            {
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) return m_StartSize;
                    else return m_EndSize;
                }
                else
                {
                    if (Right.Equals(m_Start)) return m_StartSize;
                    else return m_EndSize;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) m_StartSize = value;
                    else m_EndSize = value;
                }
                else
                {
                    if (Right.Equals(m_Start)) m_StartSize = value;
                    else m_EndSize = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// The Start and End end colors follow the full setter pattern including the highlight
        /// reset, unlike the line's own Color.
        /// </summary>
        public Color StartColor
        {
            get { return m_StartColor; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_StartColor = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public Color EndColor
        {
            get { return m_EndColor; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_EndColor = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public Color LeftTopColor
        {
            get 
            {
                // Side mapping as in LeftTopShape, applied to the end colors; RightBottomColor,
                // LeftColor and RightColor below use the mappings of the matching shape
                // properties.
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) return m_StartColor;
                    else return m_EndColor;
                }
                else
                {
                    if (Left.Equals(m_Start)) return m_StartColor;
                    else return m_EndColor;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) m_StartColor = value;
                    else m_EndColor = value;
                }
                else
                {
                    if (Left.Equals(m_Start)) m_StartColor = value;
                    else m_EndColor = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public Color RightBottomColor
        {
            get 
            {
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) return m_StartColor;
                    else return m_EndColor;
                }
                else
                {
                    if (Right.Equals(m_Start)) return m_StartColor;
                    else return m_EndColor;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) m_StartColor = value;
                    else m_EndColor = value;
                }
                else
                {
                    if (Right.Equals(m_Start)) m_StartColor = value;
                    else m_EndColor = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public Color LeftColor
        {
            get 
            {
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) return m_StartColor;
                    else return m_EndColor;
                }
                else
                {
                    if (Left.Equals(m_Start)) return m_StartColor;
                    else return m_EndColor;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) m_StartColor = value;
                    else m_EndColor = value;
                }
                else
                {
                    if (Left.Equals(m_Start)) m_StartColor = value;
                    else m_EndColor = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public Color RightColor
        {
            get 
            {
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) return m_StartColor;
                    else return m_EndColor;
                }
                else
                {
                    if (Right.Equals(m_Start)) return m_StartColor;
                    else return m_EndColor;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) m_StartColor = value;
                    else m_EndColor = value;
                }
                else
                {
                    if (Right.Equals(m_Start)) m_StartColor = value;
                    else m_EndColor = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public bool StartFill
        {
            get { return m_StartFill; }
            set 
            {
                // StartFill and EndFill raise the events but, like Color, keep any highlight.
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_StartFill = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public bool EndFill
        {
            get { return m_EndFill; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_EndFill = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public bool LeftTopFill
        {
            get
            {
                // Side mapping as in LeftTopShape, applied to the end fill flags; the three fill
                // variants below follow their matching shape properties.
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) return m_StartFill;
                    else return m_EndFill;
                }
                else
                {
                    if (Left.Equals(m_Start)) return m_StartFill;
                    else return m_EndFill;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) m_StartFill = value;
                    else m_EndFill = value;
                }
                else
                {
                    if (Left.Equals(m_Start)) m_StartFill = value;
                    else m_EndFill = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public bool RightBottomFill
        {
            get
            {
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) return m_StartFill;
                    else return m_EndFill;
                }
                else
                {
                    if (Right.Equals(m_Start)) return m_StartFill;
                    else return m_EndFill;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) m_StartFill = value;
                    else m_EndFill = value;
                }
                else
                {
                    if (Right.Equals(m_Start)) m_StartFill = value;
                    else m_EndFill = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public bool LeftFill
        {
            get
            {
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) return m_StartFill;
                    else return m_EndFill;
                }
                else
                {
                    if (Left.Equals(m_Start)) return m_StartFill;
                    else return m_EndFill;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) m_StartFill = value;
                    else m_EndFill = value;
                }
                else
                {
                    if (Left.Equals(m_Start)) m_StartFill = value;
                    else m_EndFill = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public bool RightFill
        {
            get
            {
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) return m_StartFill;
                    else return m_EndFill;
                }
                else
                {
                    if (Right.Equals(m_Start)) return m_StartFill;
                    else return m_EndFill;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) m_StartFill = value;
                    else m_EndFill = value;
                }
                else
                {
                    if (Right.Equals(m_Start)) m_StartFill = value;
                    else m_EndFill = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public float StartWidth
        {
            get { return m_StartWidth; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_StartWidth = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public float EndWidth
        {
            get { return m_EndWidth; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_EndWidth = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public System.Drawing.Drawing2D.DashStyle StartStyle
        {
            get { return m_StartStyle; }
            // StartStyle and EndStyle are plain: no events and no highlight reset.
            set { m_StartStyle = value; }
        }
        public System.Drawing.Drawing2D.DashStyle EndStyle
        {
            get { return m_EndStyle; }
            set { m_EndStyle = value; }
        }
        public float LeftTopWidth
        {
            get
            {
                // Side mapping as in LeftTopShape, applied to the end widths; the width variants
                // below follow their matching shape properties.
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) return m_StartWidth;
                    else return m_EndWidth;
                }
                else
                {
                    if (Left.Equals(m_Start)) return m_StartWidth;
                    else return m_EndWidth;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) m_StartWidth = value;
                    else m_EndWidth = value;
                }
                else
                {
                    if (Left.Equals(m_Start)) m_StartWidth = value;
                    else m_EndWidth = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public float RightBottomWidth
        {
            get
            {
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) return m_StartWidth;
                    else return m_EndWidth;
                }
                else
                {
                    if (Right.Equals(m_Start)) return m_StartWidth;
                    else return m_EndWidth;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) m_StartWidth = value;
                    else m_EndWidth = value;
                }
                else
                {
                    if (Right.Equals(m_Start)) m_StartWidth = value;
                    else m_EndWidth = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public float LeftWidth
        {
            get
            {
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) return m_StartWidth;
                    else return m_EndWidth;
                }
                else
                {
                    if (Left.Equals(m_Start)) return m_StartWidth;
                    else return m_EndWidth;
                }
            }
            set
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Bottom.Equals(m_Start)) m_StartWidth = value;
                    else m_EndWidth = value;
                }
                else
                {
                    if (Left.Equals(m_Start)) m_StartWidth = value;
                    else m_EndWidth = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public float RightWidth
        {
            get
            {
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) return m_StartWidth;
                    else return m_EndWidth;
                }
                else
                {
                    if (Right.Equals(m_Start)) return m_StartWidth;
                    else return m_EndWidth;
                }
            }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                if (IsVertical)
                {
                    if (Top.Equals(m_Start)) m_StartWidth = value;
                    else m_EndWidth = value;
                }
                else
                {
                    if (Right.Equals(m_Start)) m_StartWidth = value;
                    else m_EndWidth = value;
                }
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 현재 선의 좌상에 추가되는 선길이
        /// </summary>
        public float ExtLeftTopLength
        {
            get { return m_ExtLeftTopLength; }
            set { 
                // Follows the full setter pattern; ExtStartLength and ExtEndLength write through
                // this property, so their changes raise the events too.
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_ExtLeftTopLength = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        /// <summary>
        /// 현재 선의 우하에 추가되는 선길이
        /// </summary>
        public float ExtRightBottomLength
        {
            get { return m_ExtRightBottomLength; }
            set { 
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_ExtRightBottomLength = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        /// <summary>
        /// 스타트지점에 연장된 길이값
        /// </summary>
        public float ExtStartLength
        {
            get
            {
                // Returns the extension stored for the side Start sits on: on horizontal or
                // inclined lines Start is compared with Left, on vertical ones with Top. Example:
                // Start (0,5), End (0,0) is vertical with Top at Start, so this returns
                // m_ExtLeftTopLength.
                if (!IsVertical)
                {
                    if (Start.Equals(Left)) return m_ExtLeftTopLength;
                    else return m_ExtRightBottomLength;
                }
                else
                {
                    if (Start.Equals(Top)) return m_ExtLeftTopLength;
                    else return m_ExtRightBottomLength;
                }
            }
            set
            {
                // Writes through the public ExtLeftTopLength or ExtRightBottomLength setter, so
                // the change raises both events and clears the highlight once.
                if (!IsVertical)
                {
                    if (Start.Equals(Left)) ExtLeftTopLength = value;
                    else ExtRightBottomLength = value;
                }
                else
                {
                    if (Start.Equals(Top)) ExtLeftTopLength = value;
                    else ExtRightBottomLength = value;
                }
            }
        }
        /// <summary>
        /// 엔드지점에 연장된 길이값
        /// </summary>
        public float ExtEndLength
        {
            get
            {
                // Counterpart for End: the left-top length when End is Left on non-vertical lines
                // or Top on vertical ones, else the right-bottom length. On a zero-length line End
                // equals Top by value, so ExtStartLength and ExtEndLength both map to the left-top
                // length.
                if (!IsVertical)
                {
                    if (End.Equals(Left)) return m_ExtLeftTopLength;
                    else return m_ExtRightBottomLength;
                }
                else
                {
                    if (End.Equals(Top)) return m_ExtLeftTopLength;
                    else return m_ExtRightBottomLength;
                }
            }
            set
            {
                if (!IsVertical)
                {
                    if (End.Equals(Left)) ExtLeftTopLength = value;
                    else ExtRightBottomLength = value;
                }
                else
                {
                    if (End.Equals(Top)) ExtLeftTopLength = value;
                    else ExtRightBottomLength = value;
                }
            }
        }

        public float ExtLeftLength
        {
            // ExtLeftLength and ExtRightLength raise no events; they take effect in
            // GetExtendedPoint(PointF) and ToPolygonObject.
            get { return m_ExtLeftLength; }
            set { m_ExtLeftLength = value; }
        }
        public float ExtRightLength
        {
            get { return m_ExtRightLength; }
            set { m_ExtRightLength = value; }
        }

        

        public bool ShowMarker
        {
            get { return m_ShowMarker; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_ShowMarker = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public bool LeftTopMarker
        {
            get { return m_LeftTopMarker; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_LeftTopMarker = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public Color MarkerColor
        {
            get { return m_MarkerColor; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_MarkerColor = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public float MarkerWidth
        {
            get { return m_MarkerWidth; }
            set 
            {
                if (this.BeforeDataChange != null) { this.BeforeDataChange(this, EventArgs.Empty); }
                m_MarkerWidth = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); 
            }
        }
        public string StartEndString
        {
            get
            {
                // Coordinates use the current culture's number format; Start (1,2), End (3.5,4)
                // gives "(1,2)-(3.5,4)" under a culture with a dot decimal separator.
                return "(" + Sx.ToString() + "," + Sy.ToString() + ")-(" + Ex.ToString() + "," + Ey.ToString() + ")";
            }
        }
        /// <summary>
        /// 중심선을 나타낸다.
        /// </summary>
        public LineObject CenterLine
        {
            get
            {
                // Returns this same instance, not a copy, when Thickness is 0; otherwise the
                // result is a new plain line parallel to this one and shifted by half the
                // thickness.
                if (m_Thickness == 0) return this;
                else
                {
                    // Works in a local frame where this line runs from (0,0) to (length,0): both
                    // local endpoints get the same Y offset of plus or minus Thickness/2, then the
                    // frame is rotated by GetAngle and moved onto Start.
                    float x1 = GetLength();
                    float x2 = 0;
                    float y2 = 0;
                    float x3 = x1;
                    float y3 = 0;

                    float angle = this.GetAngle();
                    // Top offsets by -Thickness/2 for angles in [0,90] and (270,360) and by
                    // +Thickness/2 in (90,270]; Bottom does the reverse. Example: Start (0,0), End
                    // (10,0), Thickness 4, Top: angle 0, offset -2, result (0,-2)-(10,-2).
                    // Reversed, Start (10,0), End (0,0): angle 180, offset +2, and the 180 degree
                    // rotation maps it to (10,-2)-(0,-2), the same side.
                    if (m_Location == LineLocationEnum.Top)
                    {
                        if (90 < angle && angle <= 270)
                        {
                            y2 = m_Thickness / 2;
                            y3 = m_Thickness / 2;
                        }
                        else
                        {
                            y2 = -m_Thickness / 2;
                            y3 = -m_Thickness / 2;
                        }
                    }
                    else if (m_Location == LineLocationEnum.Bottom)
                    {
                        if (90 < angle && angle <= 270)
                        {
                            y2 = -m_Thickness / 2;
                            y3 = -m_Thickness / 2;
                        }
                        else
                        {
                            y2 = m_Thickness / 2;
                            y3 = m_Thickness / 2;
                        }
                    }
                    else
                    {
                        return this;
                    }

                    double theta = Math.PI * angle / 180d;
                    float sin = (float)Math.Sin(theta);
                    float cos = (float)Math.Cos(theta);

                    float nx2 = x2 * cos - y2 * sin;
                    float ny2 = y2 * cos + x2 * sin;
                    float nx3 = x3 * cos - y3 * sin;
                    float ny3 = y3 * cos + x3 * sin;

                    // Adding Start moves the rotated frame so that local (0,0) lands on this
                    // line's Start.
                    nx2 += m_Start.X;
                    ny2 += m_Start.Y;
                    nx3 += m_Start.X;
                    ny3 += m_Start.Y;

                    return new LineObject(new PointF(nx2, ny2), new PointF(nx3, ny3));
                }
            }
        }

        public bool HighLight
        {
            get { return m_HighLight; }
            set
            {
                // Stores the flag first, then swaps the look; no events are raised, so a highlight
                // change does not reach DataChanged listeners.
                m_HighLight = value;

                if (m_HighLight)
                {
                    //현재 상태가 하이라이트색상과 다를 경우에만 원색상값을 대입
                    if (m_Color != m_HighLightColor || m_Width != m_HighLightWidth)
                    {
                        // Because of that check, setting true twice in a row keeps the first saved
                        // original instead of saving the highlight values over it.
                        m_OriginalColor = m_Color;
                        m_OriginalWidth = m_Width;
                    }
                    m_Color = m_HighLightColor;
                    m_Width = m_HighLightWidth;
                }
                else
                {
                    // Restores unconditionally: switching off a line that was never highlighted
                    // writes Black and width 1, the defaults of the saved fields, over its color
                    // and width; the other setters assign false only when m_HighLight is true.
                    m_Color = m_OriginalColor;
                    m_Width = m_OriginalWidth;
                }
            }
        }

        public bool ShowName
        {
            get { return m_ShowName; }
            set { m_ShowName = value; }
        }
        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; }
        }
        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool IsHorizontal
        {
            get
            {
                // Exact float comparison; a zero-length line counts as both horizontal and
                // vertical and not as inclined, and since many branches test IsVertical first,
                // such a line takes the vertical path.
                return m_Start.Y.Equals(m_End.Y);
            }
        }
        public float Slope
        {
            get
            {
                // Slope from Left to Right; vertical lines, including zero-length ones, return
                // float.MaxValue instead of dividing by zero. Example: Left (0,0), Right (2,4)
                // gives 2.
                if (Left.X != Right.X) return (Right.Y - Left.Y) / (Right.X - Left.X);
                else return float.MaxValue;
            }
        }
        public bool IsVertical
        {
            get
            {
                return m_Start.X.Equals(m_End.X);
            }
        }
        public bool IsInclined
        {
            get
            {
                return !m_Start.X.Equals(m_End.X) && !m_Start.Y.Equals(m_End.Y);
            }
        }
        public bool IsUpward
        {
            get
            {
                // On an inclined line Left has the smaller X, so the denominator is positive and
                // the sign follows Right.Y - Left.Y; horizontal and vertical lines are neither
                // upward nor downward.
                if (IsInclined) return (Right.Y - Left.Y) / (Right.X - Left.X) > 0f;
                else return false;
            }
        }
        public bool IsDownward
        {
            get
            {
                if (IsInclined) return (Right.Y - Left.Y) / (Right.X - Left.X) < 0f;
                else return false;
            }
        }
        public float Sx
        {
            get { return m_Start.X; }
        }
        public float Sy
        {
            get { return m_Start.Y; }
        }
        public float Ex
        {
            get { return m_End.X; }
        }
        public float Ey
        {
            get { return m_End.Y; }
        }


        public PointF Left
        {
            get
            {
                // On vertical lines Left is the endpoint with the smaller Y, otherwise the one
                // with the smaller X; ties go to End, so on a zero-length line Left is m_End.
                if (IsVertical)
                {
                    if (m_Start.Y < m_End.Y) return m_Start;
                    else return m_End;
                }
                else
                {
                    if (m_Start.X < m_End.X) return m_Start;
                    else return m_End;
                }
            }
            set
            {
                // The setter picks the field with the same test and writes it directly, with no
                // events and no highlight reset; after the write the moved point may no longer be
                // the Left one.
                if (IsVertical)
                {
                    if (m_Start.Y < m_End.Y) m_Start = value;
                    else m_End = value;
                }
                else
                {
                    if (m_Start.X < m_End.X) m_Start = value;
                    else m_End = value;
                }
            }
        }
        public PointF Right
        {
            get
            {
                // Mirror of Left: the larger Y on vertical lines, the larger X otherwise, with
                // ties going to Start.
                if (IsVertical)
                {
                    if (m_Start.Y < m_End.Y) return m_End;
                    else return m_Start;
                }
                else
                {
                    if (m_Start.X < m_End.X) return m_End;
                    else return m_Start;
                }
            }
            set
            {
                if (IsVertical)
                {
                    if (m_Start.Y < m_End.Y) m_End = value;
                    else m_Start = value;
                }
                else
                {
                    if (m_Start.X < m_End.X) m_End = value;
                    else m_Start = value;
                }
            }
        }
        public PointF Top
        {
            get
            {
                // On horizontal lines Top is the endpoint with the larger X, the same point as
                // Right; otherwise it is the larger Y, which on vertical lines is again the same
                // point as Right. Ties go to Start.
                if (IsHorizontal)
                {
                    if (m_Start.X < m_End.X) return m_End;
                    else return m_Start;
                }
                else
                {
                    if (m_Start.Y < m_End.Y) return m_End;
                    else return m_Start;
                }
            }
            set
            {
                if (IsHorizontal)
                {
                    if (m_Start.X < m_End.X) m_End = value;
                    else m_Start = value;
                }
                else
                {
                    if (m_Start.Y < m_End.Y) m_End = value;
                    else m_Start = value;
                }
            }
        }
        public PointF Bottom
        {
            get
            {
                // Mirror of Top: the smaller X on horizontal lines, the same point as Left there,
                // and the smaller Y otherwise; ties go to End.
                if (IsHorizontal)
                {
                    if (m_Start.X < m_End.X) return m_Start;
                    else return m_End;
                }
                else
                {
                    if (m_Start.Y < m_End.Y) return m_Start;
                    else return m_End;
                }
            }
            set
            {
                if (IsHorizontal)
                {
                    if (m_Start.X < m_End.X) m_Start = value;
                    else m_End = value;
                }
                else
                {
                    if (m_Start.Y < m_End.Y) m_Start = value;
                    else m_End = value;
                }
            }
        }
        public PointF MidPoint
        {
            get { return new PointF((m_Start.X + m_End.X) / 2, (m_Start.Y + m_End.Y) / 2); }
        }
        public PointF ThirdPoint
        {
            // Point one third of the way from Start toward End; Start (0,0), End (9,3) gives
            // (3,1), and QuarterPoint below gives (2.25,0.75) for the same line.
            get { return new PointF(m_Start.X + (m_End.X - m_Start.X) / 3, m_Start.Y + (m_End.Y - m_Start.Y) / 3); }
        }
        public PointF QuarterPoint
        {
            get { return new PointF(m_Start.X + (m_End.X - m_Start.X) / 4, m_Start.Y + (m_End.Y - m_Start.Y) / 4); }
        }

        public float Xmin
        {
            get
            {
                if (m_Start.X < m_End.X) return m_Start.X;
                else return m_End.X;
            }
        }
        public float Ymin
        {
            get
            {
                if (m_Start.Y < m_End.Y) return m_Start.Y;
                else return m_End.Y;
            }
        }
        public float Xmax
        {
            get
            {
                if (m_Start.X > m_End.X) return m_Start.X;
                else return m_End.X;
            }
        }
        public float Ymax
        {
            get
            {
                if (m_Start.Y > m_End.Y) return m_Start.Y;
                else return m_End.Y;
            }
        }

        public List<OpenObject> Opens
        {
            get{ return m_Opens; }
            set {
                // Replacing the list raises both events but keeps any highlight; adding to or
                // removing from the returned list raises nothing.
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Opens = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public LineObject[] GetHalf()
        {
            // Splits at MidPoint into Left-to-mid and mid-to-Right plain lines, so the halves
            // follow Left/Right order rather than Start/End and carry no styling. Example:
            // (4,0)-(0,0) gives (0,0)-(2,0) and (2,0)-(4,0).
            PointF mid = this.MidPoint;
            LineObject line1 = new LineObject(Left, mid);
            LineObject line2 = new LineObject(mid, Right);
            return new LineObject[]{line1, line2};
        }
        public LineObject GetConnectLine(List<LineObject> lst, bool isStart)
        {
            // Returns the first line in list order, other than this instance, with an endpoint
            // exactly equal to this line's Start when isStart is true or its End otherwise; null
            // when none matches or the list is empty.
            for (int i = 0; i < lst.Count; i++)
            {
                // LineObject does not override Equals, so this skips only the same instance; a
                // separate line with identical coordinates still counts as connected.
                if (!lst[i].Equals(this))
                {
                    if (isStart)
                    {
                        if (lst[i].Start.Equals(m_Start) || lst[i].End.Equals(m_Start))
                            return lst[i];
                    }
                    else
                    {
                        if (lst[i].Start.Equals(m_End) || lst[i].End.Equals(m_End))
                            return lst[i];
                    }
                }
            }
            return null;
        }
        public LineObject[] GetConnectLines(List<LineObject> lst)
        {
            LineObject[] lines = new LineObject[2];
            // Slot 0 holds the neighbour at Start and slot 1 the one at End; either may be null,
            // and both hold the same line when it touches both ends.
            lines[0] = GetConnectLine(lst, true);
            lines[1] = GetConnectLine(lst, false);
            return lines;
        }
        public void SetStartEndInfo()
        {
            // Stores "sx,sy|ex,ey" under the key StartEnd using the current culture's number
            // format; Start (1,2), End (3,4) gives "1,2|3,4", which GetStartEndInfo reads back.
            string value = Sx.ToString() + "," + Sy.ToString() + "|" + Ex.ToString() + "," + Ey.ToString();
            m_Info.Set("StartEnd", value);
        }
        public PointF[] GetStartEndInfo()
        {
            // Defaults to the current endpoints and replaces them only when stored text is found;
            // the StartEnd key takes precedence over the separate SX, SY, EX and EY keys.
            PointF[] startEnd = new PointF[2];
            startEnd[0] = m_Start;
            startEnd[1] = m_End;

            if (m_Info.ContainsKey("StartEnd"))
            {
                // The text must split into exactly two parts on '|' and each part into exactly two
                // on ','; otherwise the current endpoints are returned, which also happens when a
                // number's own text contains a comma.
                string[] lines = m_Info["StartEnd"].ToString().Split('|');
                if (lines.Length == 2)
                {
                    string[] starts = lines[0].Split(',');
                    string[] ends = lines[1].Split(',');
                    if (starts.Length == 2 && ends.Length == 2)
                    {
                        // float.Parse uses the current culture and throws FormatException on text
                        // it cannot read, and that exception reaches the caller.
                        float sx = float.Parse(starts[0]);
                        float sy = float.Parse(starts[1]);
                        float ex = float.Parse(ends[0]);
                        float ey = float.Parse(ends[1]);
                        startEnd[0] = new PointF(sx, sy);
                        startEnd[1] = new PointF(ex, ey);
                    }
                }
            }
            else if (m_Info.ContainsKey("SX"))
            {
                // Reached only when StartEnd is absent and SX exists; the other three keys are
                // then read without a check, so all four must be present.
                float sx = float.Parse(m_Info["SX"].ToString());
                float sy = float.Parse(m_Info["SY"].ToString());
                float ex = float.Parse(m_Info["EX"].ToString());
                float ey = float.Parse(m_Info["EY"].ToString());
                startEnd[0] = new PointF(sx, sy);
                startEnd[1] = new PointF(ex, ey);
            }

            return startEnd;
        }
        public LineObject Clone()
        {
            // The copy gets the current m_Color and m_Width, so cloning a highlighted line makes
            // the highlight look the copy's own color and width, while the copy's highlight flag
            // is false.
            LineObject line = new LineObject(m_Start, m_End, m_Name, m_Color, m_Width, m_Style, m_Layer, m_Visible, m_Enabled);

            // These assignments go through public setters on the new line, which has no
            // subscribers yet, so the events reach no one. Id, ShowName, the hatching properties
            // and the highlight state stay at their defaults on the copy.
            line.RealWidth = m_RealWidth;

            line.Location = m_Location;
            line.Thickness = m_Thickness;
            line.IsFill = m_IsFill;
            line.FillColor = m_FillColor;
            line.ExtLeftTopLength = m_ExtLeftTopLength;
            line.ExtRightBottomLength = m_ExtRightBottomLength;
            line.ExtLeftLength = m_ExtLeftLength;
            line.ExtRightLength = m_ExtRightLength; 

            line.StartShape = m_StartShape;
            line.EndShape = m_EndShape;
            line.StartSize = m_StartSize;
            line.EndSize = m_EndSize;
            line.StartColor = m_StartColor;
            line.EndColor = m_EndColor;
            line.StartWidth = m_StartWidth;
            line.EndWidth = m_EndWidth;
            line.StartStyle = m_StartStyle;
            line.EndStyle = m_EndStyle;

            line.ShowMarker = m_ShowMarker;
            line.LeftTopMarker = m_LeftTopMarker;
            line.MarkerColor = m_MarkerColor;
            line.MarkerWidth = m_MarkerWidth;

            // The copy's list is new, but its elements are the same OpenObject references as this
            // line's.
            line.Opens.Clear();
            for (int i = 0; i < m_Opens.Count; i++)
            {
                line.Opens.Add(m_Opens[i]);
            }

            line.Tag = m_Tag;
            line.SubLayer = m_SubLayer;
            line.Locked = m_Locked;
            // HashtableEx.Clone supplies the copy's table, and the Info setter moves the
            // forwarding handler onto it.
            line.Info = m_Info.Clone();

            return line;
        }
        public void Move(float x, float y)
        {            
            // Skips the write when both offsets are 0; otherwise shifts both fields directly,
            // raising no events and keeping any highlight. Example: (0,0)-(2,1) moved by (3,-1)
            // becomes (3,-1)-(5,0).
            if (x != 0 || y != 0)
            {
                m_Start = new PointF(m_Start.X + x, m_Start.Y + y);
                m_End = new PointF(m_End.X + x, m_End.Y + y);
            }
        }
        public LineObject Copy(float x, float y)
        {
            // Clone then Move, so the copy carries the styling Clone copies but not Id, ShowName,
            // hatching or highlight.
            LineObject line = this.Clone();
            line.Move(x, y);
            return line;
        }
        public void CopyData(LineObject line)
        {
            // Copies the attributes of line onto this instance but keeps this line's Start, End,
            // Id, Visible, Enabled, ShowName and highlight state. Fields are written directly, so
            // no events fire and a current highlight is not cleared.
            m_Name = line.Name;
            m_Color = line.Color;
            m_Width = line.Width;
            m_RealWidth = line.RealWidth;
            m_Style = line.Style;
            m_Layer = line.Layer;

            m_Location = line.Location;
            m_Thickness = line.Thickness;
            m_IsFill = line.IsFill;
            m_FillColor = line.FillColor;
            
            m_IsHatching = line.IsHatching;
            m_HatchingStyle = line.HatchingStyle;
            m_HatchingForeColor = line.HatchingForeColor;
            m_HatchingBackColor = line.HatchingBackColor;

            m_ExtLeftTopLength = line.ExtLeftTopLength;
            m_ExtRightBottomLength = line.ExtRightBottomLength;
            m_ExtLeftLength = line.ExtLeftLength;
            m_ExtRightLength = line.ExtRightLength;

            m_StartShape = line.StartShape;
            m_EndShape = line.EndShape;
            m_StartSize = line.StartSize;
            m_EndSize = line.EndSize;
            m_StartColor = line.StartColor;
            m_EndColor = line.EndColor;
            m_StartWidth = line.StartWidth;
            m_EndWidth = line.EndWidth;
            m_StartStyle = line.StartStyle;
            m_EndStyle = line.EndStyle;

            m_ShowMarker = line.ShowMarker;
            m_LeftTopMarker = line.LeftTopMarker;
            m_MarkerColor = line.MarkerColor;
            m_MarkerWidth = line.MarkerWidth;

            // Same sharing as in Clone: new list contents, same OpenObject references.
            m_Opens.Clear();
            for (int i = 0; i < line.Opens.Count; i++)
            {
                m_Opens.Add(line.Opens[i]);
            }

            m_Tag = line.Tag;
            m_SubLayer = line.SubLayer;
            m_Locked = line.Locked;
            // Assigned through the Info property so the forwarding handler moves to the cloned
            // table; line.Info must be non-null here.
            Info = line.Info.Clone();
        }
        public float GetExtendedLength(bool isLeft, PointF point)
        {
            // Signed distance, from DrawingPanel.GetDistanceFromPtoP, between point and Bottom
            // when isLeft is true or Top otherwise: 0 when point is that end, negative when point
            // lies on this segment, positive when it does not. On horizontal lines Bottom and Top
            // are the left and right ends.
            if (isLeft)
            {
                if (point.Equals(Bottom)) return 0;
                else
                {
                    float len = DrawingPanel.GetDistanceFromPtoP(Bottom, point);
                    bool contains = Contains(point, true);
                    if(contains) return -len;
                    else return len;
                }
            }
            else
            {
                if (point.Equals(Top)) return 0;
                else
                {
                    float len = DrawingPanel.GetDistanceFromPtoP(Top, point);
                    bool contains = Contains(point, true);
                    if(contains) return -len;
                    else return len;
                }
            }
        }
        public LineObject GetExtendedLine(float leftLength, float rightLength, bool isStartEnd = false)
        {
            //선 연장
            if (!isStartEnd)
            {
                // Without isStartEnd the extension is applied per side: leftLength beyond Left and
                // rightLength beyond Right, with negative lengths shortening. The result is a
                // plain line from the new left point to the new right point.
                PointF left = this.Left;
                PointF right = this.Right;

                if (IsHorizontal)
                {
                    left = new PointF(Left.X - leftLength, Left.Y);
                    right = new PointF(Right.X + rightLength, Right.Y);
                }
                else if (IsVertical)
                {
                    left = new PointF(Left.X, Left.Y - leftLength);
                    right = new PointF(Right.X, Right.Y + rightLength);
                }
                else
                {
                    //주어진 길이만큼 수직한선 길이를 추가해서 원래의 선과 만나는 지점의 X축 길이를 찾아낸뒤 교차되는 지점을 찾아내서 해당 지점의 Y값을 찾아낸다
                    float lengthLeft = leftLength * (this.Right.X - this.Left.X) / this.GetLength();
                    // An inclined line turns the length along the line into an X offset by the
                    // ratio dx/length, and GetY with includeExt finds the Y on the infinite line.
                    // Example: Left (0,0), Right (3,4), length 5, leftLength 5: X offset 3, x =
                    // -3, GetY gives -4, so the new left point is (-3,-4).
                    float xLeft = this.Left.X - lengthLeft;
                    float yLeft = GetY(xLeft, true);
                    left = new PointF (xLeft, yLeft);

                    float lengthRight = rightLength * (this.Right.X - this.Left.X) / this.GetLength();
                    float xRight = this.Right.X + lengthRight;
                    float yRight = GetY(xRight, true);
                    right = new PointF(xRight, yRight);
                }

                return new LineObject(left, right);
            }
            //선 시작하는 지점과 끝나는 지점에서 연장
            else
            {
                // With isStartEnd, leftLength extends beyond Start and rightLength beyond End
                // wherever they lie, and the result keeps Start-to-End order.
                PointF left = this.Start;
                PointF right = this.End;

                if (IsHorizontal)
                {
                    // When Start is the right end the signs flip so both points still move
                    // outward. Example: Start (10,0), End (0,0) with lengths 1 and 2 gives
                    // (11,0)-(-2,0).
                    if (Start.Equals(Left))
                    {
                        left = new PointF(Start.X - leftLength, Start.Y);
                        right = new PointF(End.X + rightLength, End.Y);
                    }
                    else
                    {
                        left = new PointF(Start.X + leftLength, Start.Y);
                        right = new PointF(End.X - rightLength, End.Y);
                    }
                }
                else if (IsVertical)
                {
                    if (Start.Equals(Bottom))
                    {
                        left = new PointF(Start.X, Start.Y - leftLength);
                        right = new PointF(End.X, End.Y + rightLength);
                    }
                    else
                    {
                        left = new PointF(Start.X, Start.Y + leftLength);
                        right = new PointF(End.X, End.Y - rightLength);
                    }
                }
                else
                {
                    //주어진 길이만큼 수직한선 길이를 추가해서 원래의 선과 만나는 지점의 X축 길이를 찾아낸뒤 교차되는 지점을 찾아내서 해당 지점의 Y값을 찾아낸다
                    float lengthLeft = leftLength * (this.End.X - this.Start.X) / this.GetLength();
                    // Here dx is End.X - Start.X, so its sign carries the direction and Start
                    // moves away from End whichever way the line runs.
                    float xLeft = this.Start.X - lengthLeft;
                    float yLeft = GetY(xLeft, true);
                    left = new PointF(xLeft, yLeft);

                    float lengthRight = rightLength * (this.End.X - this.Start.X) / this.GetLength();
                    float xRight = this.End.X + lengthRight;
                    float yRight = GetY(xRight, true);
                    right = new PointF(xRight, yRight);
                }

                return new LineObject(left, right);
            }
        }
        public PointF GetExtendedPoint(bool isLeft, float length, bool isStartEnd = false)
        {
            if (isLeft)
            {
                //선 연장
                if (!isStartEnd)
                {
                    // Returns one extended end point with the same arithmetic as GetExtendedLine:
                    // isLeft picks Left, or Start with isStartEnd, otherwise Right or End. A
                    // length of 0 returns that endpoint as it is, without the GetY round trip.
                    if (length == 0) return Left;
                    else
                    {
                        if (IsHorizontal) return new PointF(Left.X - length, Left.Y);
                        else if (IsVertical) return new PointF(Left.X, Left.Y - length);
                        else
                        {
                            //주어진 길이만큼 수직한선 길이를 추가해서 원래의 선과 만나는 지점의 X축 길이를 찾아낸뒤 교차되는 지점을 찾아내서 해당 지점의 Y값을 찾아낸다
                            float lengthLeft = length * (this.Right.X - this.Left.X) / this.GetLength();
                            float xLeft = this.Left.X - lengthLeft;
                            float yLeft = GetY(xLeft, true);
                            return new PointF(xLeft, yLeft);
                        }
                    }

                }
                //선 시작하는 지점과 끝나는 지점에서 연장
                else
                {
                    if (length == 0) return Start;
                    else
                    {
                        if (IsHorizontal)
                        {
                            if (Start.Equals(Left)) return new PointF(Start.X - length, Start.Y);
                            else return new PointF(Start.X + length, Start.Y);
                        }
                        else if (IsVertical)
                        {
                            if (Start.Equals(Bottom)) return new PointF(Start.X, Start.Y - length);
                            else return new PointF(Start.X, Start.Y + length);
                        }
                        else
                        {
                            //주어진 길이만큼 수직한선 길이를 추가해서 원래의 선과 만나는 지점의 X축 길이를 찾아낸뒤 교차되는 지점을 찾아내서 해당 지점의 Y값을 찾아낸다
                            float lengthLeft = length * (this.End.X - this.Start.X) / this.GetLength();
                            float xLeft = this.Start.X - lengthLeft;
                            float yLeft = GetY(xLeft, true);
                            return new PointF(xLeft, yLeft);
                        }
                    }
                }
            }
            else
            {
                //선 연장
                if (!isStartEnd)
                {
                    if (length == 0) return Right;
                    else
                    {
                        if (IsHorizontal) return new PointF(Right.X + length, Right.Y);
                        else if (IsVertical) return new PointF(Right.X, Right.Y + length);
                        else
                        {
                            //주어진 길이만큼 수직한선 길이를 추가해서 원래의 선과 만나는 지점의 X축 길이를 찾아낸뒤 교차되는 지점을 찾아내서 해당 지점의 Y값을 찾아낸다
                            float lengthRight = length * (this.Right.X - this.Left.X) / this.GetLength();
                            float xRight = this.Right.X + lengthRight;
                            float yRight = GetY(xRight, true);
                            return new PointF(xRight, yRight);
                        }
                    }

                }
                //선 시작하는 지점과 끝나는 지점에서 연장
                else
                {
                    if (length == 0) return End;
                    else
                    {
                        // End moves outward: toward larger X when it is the Right end, else toward
                        // smaller X; on vertical lines up when it is Top, else down.
                        if (IsHorizontal)
                        {
                            if (End.Equals(Right)) return new PointF(End.X + length, End.Y);
                            else return new PointF(End.X - length, End.Y);
                        }
                        else if (IsVertical)
                        {
                            if (End.Equals(Top)) return new PointF(End.X, End.Y + length);
                            else return new PointF(End.X, End.Y - length);
                        }
                        else
                        {
                            //주어진 길이만큼 수직한선 길이를 추가해서 원래의 선과 만나는 지점의 X축 길이를 찾아낸뒤 교차되는 지점을 찾아내서 해당 지점의 Y값을 찾아낸다
                            float lengthRight = length * (this.End.X - this.Start.X) / this.GetLength();
                            float xRight = this.End.X + lengthRight;
                            float yRight = GetY(xRight, true);
                            return new PointF(xRight, yRight);
                        }
                    }
                }
            }
        }
        public PointF GetExtendedPoint(PointF point)
        {
            // Extends point by the stored extensions; point is expected to be an endpoint, and any
            // point not equal to Left, or to Top on vertical lines, is treated as the other end.
            // With all four lengths 0 the point comes back unchanged.
            if (m_ExtLeftTopLength == 0 && m_ExtRightBottomLength == 0 && m_ExtLeftLength == 0 && m_ExtRightLength == 0) return point;
            else if (m_ExtLeftLength != 0 || m_ExtRightLength != 0)
            {
                // If either ExtLeftLength or ExtRightLength is nonzero this pair is used and the
                // LeftTop/RightBottom pair is ignored even where it is nonzero.
                if (IsHorizontal)
                {
                    if (point.Equals(this.Left)) return new PointF(point.X - m_ExtLeftLength, point.Y);
                    else return new PointF(point.X + m_ExtRightLength, point.Y);
                }
                else if (IsVertical)
                {
                    // On vertical lines Top pairs with ExtRightLength and the lower end with
                    // ExtLeftLength, matching Right being Top and Left being the lower end.
                    if (point.Equals(this.Top)) return new PointF(point.X, point.Y + m_ExtRightLength);
                    else return new PointF(point.X, point.Y - m_ExtLeftLength);
                }
                else
                {
                    //주어진 길이만큼 수직한선 길이를 추가해서 원래의 선과 만나는 지점의 X축 길이를 찾아낸뒤 교차되는 지점을 찾아내서 해당 지점의 Y값을 찾아낸다
                    float length = this.GetLength();
                    if (point.Equals(this.Left))
                    {
                        // The inclined case scales the Left-to-Right vector by extension/length
                        // and steps back from Left, or forward from Right, along it. Example: Left
                        // (0,0), Right (3,4), ExtLeftLength 5 gives (-3,-4).
                        float currXlength = m_ExtLeftLength / length * (this.Right.X - this.Left.X);
                        float currYlength = m_ExtLeftLength / length * (this.Right.Y - this.Left.Y);
                        return new PointF(this.Left.X - currXlength, this.Left.Y - currYlength);
                    }
                    else
                    {
                        float currXlength = m_ExtRightLength / length * (this.Right.X - this.Left.X);
                        float currYlength = m_ExtRightLength / length * (this.Right.Y - this.Left.Y);
                        return new PointF(this.Right.X + currXlength, this.Right.Y + currYlength);
                    }
                }
            }
            else
            {
                if (IsHorizontal)
                {
                    if (point.Equals(this.Left)) return new PointF(point.X - m_ExtLeftTopLength, point.Y);
                    else return new PointF(point.X + m_ExtRightBottomLength, point.Y);
                }
                else if (IsVertical)
                {
                    // In this pair Top takes ExtLeftTopLength and the lower end
                    // ExtRightBottomLength, the same pairing ExtStartLength uses.
                    if (point.Equals(this.Top)) return new PointF(point.X, point.Y + m_ExtLeftTopLength);
                    else return new PointF(point.X, point.Y - m_ExtRightBottomLength);
                }
                else
                {
                    //주어진 길이만큼 수직한선 길이를 추가해서 원래의 선과 만나는 지점의 X축 길이를 찾아낸뒤 교차되는 지점을 찾아내서 해당 지점의 Y값을 찾아낸다
                    float length = this.GetLength();
                    if (point.Equals(this.Left))
                    {
                        float currXlength = m_ExtLeftTopLength / length * (this.Right.X - this.Left.X);
                        float currYlength = m_ExtLeftTopLength / length * (this.Right.Y - this.Left.Y);
                        return new PointF(this.Left.X - currXlength, this.Left.Y - currYlength);
                    }
                    else
                    {
                        float currXlength = m_ExtRightBottomLength / length * (this.Right.X - this.Left.X);
                        float currYlength = m_ExtRightBottomLength / length * (this.Right.Y - this.Left.Y);
                        return new PointF(this.Right.X + currXlength, this.Right.Y + currYlength);
                    }
                }
            }
        }

        public bool Contains(List<PointF> points, bool includeEnd)
        {
            // True as soon as one point lies on the segment; an empty list gives false.
            for (int i = 0; i < points.Count; i++)
            {
                PointF point = points[i];
                if (Contains(point, includeEnd))
                    return true;
            }
            return false;
        }
        public bool Contains(PointF point, bool includeEnd)
        {
            // With includeEnd false, points exactly equal to Start or End are rejected, while a
            // point merely close to an end still passes.
            if (!includeEnd)
            {
                if (point.Equals(m_Start) || point.Equals(m_End)) return false;
            }

            float dist = GetDistanceFromPoint(point);
            // GetDistanceFromPoint rounds distances under 0.1 down to 0, so the effective
            // tolerance is 0.1 rather than 0.001. Example on (0,0)-(10,0): (5,0.05) is contained,
            // (5,0.2) is not, and (12,0) is not because its distance is measured to End, giving 2.
            if (dist < 0.001f) return true;
            else return false;
        }
        public bool Contains(LineObject line, bool includeEnd)
        {
            // Both endpoints of line must lie on this segment, which for straight segments puts
            // all of line inside; with includeEnd false a shared endpoint makes this false.
            PointF start = line.Start;
            PointF end = line.End;
            if (Contains(start, includeEnd) && Contains(end, includeEnd))
                return true;
            else
                return false;
        }


        public bool IsContinue(LineObject line)
        {
            //평행하고
            //점에 포함되지 않는 지점을 계산하고
            //끝점이 맞닿아있어야 한다
            if (line.IsParallel(this) && !IsDuplicate(line))
            {
                // Requires slopes within 0.01, no overlap by IsDuplicate, and an exact end-to-end
                // touch. Example: (0,0)-(5,0) and (5,0)-(9,0) continue each other, while
                // (0,0)-(5,0) and (4,0)-(9,0) overlap and do not.
                if (line.Left.Equals(this.Right) || line.Right.Equals(this.Left)) return true;
            }
            return false;
        }
        /// <summary>
        /// 라인이 연결되어있는지 여부
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public bool IsConnect(LineObject line)
        {
            //평행하지 않으면서
            //점에 포함되지 않는 지점을 계산후
            //하나 또이상의 스타트터짐이 일치해야 한다
            if (!line.IsParallel(this) && !IsDuplicate(line))
            {
                // Non-parallel lines that share at least one exact endpoint; crossings elsewhere
                // along the lines do not count.
                if (line.Start.Equals(m_Start) ||
                    line.End.Equals(m_Start) ||
                    line.Start.Equals(m_End) ||
                    line.End.Equals(m_End))
                    return true; 
            }
            return false;
        }
        public bool IsDuplicate(PolygonObject polygon)
        {
            // True if this line overlaps a side of the polygon, checked in side order.
            for (int i = 0; i < polygon.Side.Length; i++)
            {
                LineObject line = polygon.Side[i];
                if (this.IsDuplicate(line)) return true;
            }
            return false;
        }
        /// <summary>
        /// 중복 설치인지 여부
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public bool IsDuplicate(LineObject line)
        {
            // A null line is not a duplicate; otherwise the test first requires the same
            // direction, then an actual overlap.
            if (line == null) return false;

            float a1 = End.X - Start.X;
            float b1 = End.Y - Start.Y;
            float a2 = line.End.X - line.Start.X;
            float b2 = line.End.Y - line.Start.Y;

            // Both non-vertical: slopes must be equal as computed in float; both vertical: same X;
            // one vertical and one not: never duplicates. Intercepts are not compared here, and
            // the Contains checks that follow reject parallel lines lying apart.
            if (a1 != 0 && a2 != 0)
            {
                if ((double)(b1 / a1) != (double)(b2 / a2)) return false;
            }
            else if (a1 == 0 && a2 == 0)
            {
                if (Start.X != line.Start.X) return false;
            }
            else return false;

            //1.라인의 시작위치와 끝위치가 동일할 경우
            if (Start.Equals(line.Start) && End.Equals(line.End) ||
                Start.Equals(line.End) && End.Equals(line.Start)) return true;
            //2.라인의 시작위치나 끝위치가 라인에 포함되는 경우
            if (Contains(line.Start, false) || Contains(line.End, false) ||
                line.Contains(Start, false) || line.Contains(End, false)) return true;
            // Reaching here means the same direction but no shared stretch. Example: (0,0)-(5,0)
            // and (3,0)-(8,0) return true above because (3,0) lies strictly inside the first,
            // while (0,0)-(5,0) and (5,0)-(8,0), touching only at an end, reach this line.
            return false;
        }
        /// <summary>
        /// 중복 설치된 영역의 선을 반환한다
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public LineObject GetDuplicated(LineObject line)
        {
            // Returns the overlapping stretch or null; full identity or containment returns a
            // Clone, with styling, of the shorter line, while partial overlaps return a new plain
            // line.
            if (!IsDuplicate(line)) return null;
            if (IsMatch(line)) return line.Clone();
            if (Contains(line, true)) return line.Clone();
            if (line.Contains(this, true)) return this.Clone();
            
            // Partial overlap runs from the endpoint of line lying inside this one to the endpoint
            // of this one lying inside line. Example: this (0,0)-(5,0), line (3,0)-(8,0) gives
            // (5,0)-(3,0).
            if (Contains(line.Start, false))
            {
                if (line.Contains(Start, false)) return new LineObject(Start, line.Start);
                else return new LineObject(End, line.Start);
            }
            else
            {
                if (line.Contains(Start, false)) return new LineObject(Start, line.End);
                else return new LineObject(End, line.End);
            }
        }
        public LineObject GetMerged(LineObject line, bool includeSeparated = false)
        {
            // By default merging needs an overlap or an end-to-end continuation; includeSeparated
            // only needs both lines on the same infinite line, so a gap between them is bridged.
            if (!includeSeparated)
            {
                if (!IsDuplicate(line) && !IsContinue(line)) return null;
            }
            else
            {
                if (!this.IsOnSameLine(line)) return null;
            }

            PointF left = PointF.Empty;
            PointF right = PointF.Empty;
            // The branch depends on this line's orientation alone: non-vertical lines keep the
            // smallest Left.X and the largest Right.X, vertical ones the lowest Bottom and the
            // highest Top. Example: (0,0)-(5,0) and (3,0)-(8,0) merge to (0,0)-(8,0).
            if (!this.IsVertical)
            {
                if (this.Left.X < line.Left.X) left = this.Left;
                else left = line.Left;

                if (this.Right.X > line.Right.X) right = this.Right;
                else right = line.Right;
            }
            else
            {
                if (this.Bottom.Y < line.Bottom.Y) left = this.Bottom;
                else left = line.Bottom;

                if (this.Top.Y > line.Top.Y) right = Top;
                else right = line.Top;
            }

            // Null when both extremes coincide, as with two identical zero-length lines; the
            // merged line carries no styling.
            if (!left.Equals(right)) return new LineObject(left, right);
            else return null;
        }
        /// <summary>
        /// 라인에서 빼고 남은 선분을 반환
        /// </summary>
        /// <param name="lstLines"></param>
        /// <returns></returns>
        public Lines GetSubtracted(List<LineObject> lstLines)
        {
            // Starts from one clone of this line and, for each subtracting line, replaces the
            // first piece it changes with that piece's GetSubtracted result, then moves on, so
            // each subtracting line cuts at most one piece.
            Lines lines = new Lines();
            lines.Add(this.Clone());
            for (int i = 0; i < lstLines.Count; i++)
            {
                for (int j = 0; j < lines.Count; j++)
                {
                    LineObject currLine = lines[j];
                    // An untouched piece comes back as a single matching line and is skipped; an
                    // empty result drops the piece, anything else swaps it for the remainders.
                    // Example: (0,0)-(10,0) minus (2,0)-(4,0) and (6,0)-(8,0) ends with pieces
                    // (0,0)-(2,0), (4,0)-(6,0) and (10,0)-(8,0).
                    Lines sub = currLine.GetSubtracted(lstLines[i]);
                    //완전히 겹칠경우 아무것도 그리지 않고
                    if (sub.Count == 0) { lines.Remove(currLine); break; }
                    //일부만 겹칠경우 겹치는 부분만 제외하고 새로 그림
                    if (sub.Count == 1 && sub[0].IsMatch(currLine)) { }
                    else { lines.Remove(currLine); lines.AddLines(sub); break; }
                }
            }
            return lines;
        }
        public Lines GetSubtracted(Lines lines)
        {
            // Same procedure as the List overload, taking the subtracting lines from a Lines
            // collection.
            Lines lst = new Lines();
            lst.Add(this.Clone());
            for (int i = 0; i < lines.Count; i++)
            {
                for (int j = 0; j < lst.Count; j++)
                {
                    LineObject currLine = lst[j];
                    Lines sub = currLine.GetSubtracted(lines[i]);
                    //완전히 겹칠경우 아무것도 그리지 않고
                    if (sub.Count == 0) { lst.Remove(currLine); break; }
                    //일부만 겹칠경우 겹치는 부분만 제외하고 새로 그림
                    if (sub.Count == 1 && sub[0].IsMatch(currLine)) { }
                    else { lst.Remove(currLine); lst.AddLines(sub); break; }
                }
            }
            return lst;
        }
        public Lines GetSubtracted(LineObject line)
        {
            // Remainder of this line after removing line, as zero, one or two plain pieces; with
            // no overlap a styled Clone comes back. When line lies inside and shares an end, one
            // piece remains from this line's other end to line's far end: (0,0)-(10,0) minus
            // (0,0)-(4,0) leaves (10,0)-(4,0).
            Lines lines = new Lines();

            //중복설치가 아니면 취소
            if (!IsDuplicate(line))
            {
                lines.Add(this.Clone());
            }
            //시작과 끝이 완전히 일치할 경우
            else if (IsMatch(line))
            {
                //empty
            }
            //비교선이 작을 경우
            else if (line.Contains(this, true))
            {
                //empty
            }
            else if (this.Contains(line, true))
            {
                //시작이나 끝이 같을 경우
                if (Start == line.Start) { lines.Add(End, line.End); }
                else if (Start == line.End) { lines.Add(End, line.Start); }
                else if (End == line.Start) { lines.Add(Start, line.End); }
                else if (End == line.End) { lines.Add(Start, line.Start); }
                else
                {
                    // line lies strictly inside with no shared end: dist1 and dist2 tell which end
                    // of line is nearer this Start, and that end pairs with Start so the two
                    // pieces do not overlap. Example: this (0,0)-(10,0), line (6,0)-(2,0): dist2 =
                    // 2 is smaller, giving (0,0)-(2,0) and (10,0)-(6,0).
                    float dist1 = (float)Math.Sqrt(Math.Pow((this.Sx - line.Sx), 2) + Math.Pow((this.Sy - line.Sy), 2));
                    float dist2 = (float)Math.Sqrt(Math.Pow((this.Sx - line.Ex), 2) + Math.Pow((this.Sy - line.Ey), 2));

                    //객체 데이타 경우
                    if (dist1 < dist2)
                    {
                        lines.Add(Start, line.Start);
                        lines.Add(End, line.End);
                    }
                    else
                    {
                        lines.Add(Start, line.End);
                        lines.Add(End, line.Start);
                    }
                }
            }
            else
            {
                // Partial overlap keeps the part of this line outside line: if line.Start lies
                // inside this, the piece runs from this line's uncovered end to line.Start,
                // otherwise to line.End. Example: this (0,0)-(5,0), line (3,0)-(8,0) leaves
                // (0,0)-(3,0).
                if (this.Contains(line.Start, false))
                {
                    if (line.Contains(End, false))
                    {
                        lines.Add(Start, line.Start);
                    }
                    else
                    {
                        lines.Add(End, line.Start);
                    }
                }
                else
                {
                    if (line.Contains(End, false))
                    {
                        lines.Add(Start, line.End);
                    }
                    else
                    {
                        lines.Add(End, line.End);
                    }
                }
            }

            return lines;
        }
        /// <summary>
        /// 라인에서 주어진선을 뺀나머지를 반복적으로 선처리 해서 반환한다
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public Lines GetSubtractedEach(LineObject line)
        {
            // Returns the parts of either segment the other does not cover, up to two plain
            // pieces. Unlike GetSubtracted, containment in either direction takes the same branch,
            // so when this lies inside line the pieces are the parts of line outside this.
            Lines lines = new Lines();

            //중복설치가 아니면 취소
            if (!IsDuplicate(line))
            {
                lines.Add(this.Clone());
            }
            //시작과 끝이 완전히 일치할 경우
            else if (IsMatch(line))
            {
                //empty
            }
            //둘다 스타트와 엔드지점이 완전히 일치하지 않을 경우
            else if (line.Contains(this, true) || Contains(line, true))
            {
                //시작이나 끝이 같을 경우
                if (Start == line.Start) { lines.Add(End, line.End); }
                else if (Start == line.End) { lines.Add(End, line.Start); }
                else if (End == line.Start) { lines.Add(Start, line.End); }
                else if (End == line.End) { lines.Add(Start, line.Start); }
                else
                {
                    // Same nearest-end pairing as in GetSubtracted. Example: this (2,0)-(4,0)
                    // inside line (0,0)-(10,0): dist1 = 2 is below dist2 = 8, giving (2,0)-(0,0)
                    // and (4,0)-(10,0).
                    float dist1 = (float)Math.Sqrt(Math.Pow((this.Sx - line.Sx), 2) + Math.Pow((this.Sy - line.Sy), 2));
                    float dist2 = (float)Math.Sqrt(Math.Pow((this.Sx - line.Ex), 2) + Math.Pow((this.Sy - line.Ey), 2));

                    //객체 데이타 경우
                    if (dist1 < dist2)
                    {
                        lines.Add(Start, line.Start);
                        lines.Add(End, line.End);
                    }
                    else
                    {
                        lines.Add(Start, line.End);
                        lines.Add(End, line.Start);
                    }
                }
            }
            //일부분만 일치하게 될 경우
            else
            {
                // Partial overlap yields one piece from each line. Example: this (0,0)-(5,0), line
                // (3,0)-(8,0) gives (0,0)-(3,0) and (5,0)-(8,0).
                if (this.Contains(line.Start, false))
                {
                    if (line.Contains(End, false))
                    {
                        lines.Add(Start, line.Start);
                        lines.Add(End, line.End);
                    }
                    else
                    {
                        lines.Add(End, line.Start);
                        lines.Add(Start, line.End);
                    }
                }
                else
                {
                    if (line.Contains(End, false))
                    {
                        lines.Add(Start, line.End);
                        lines.Add(End, line.Start);
                    }
                    else
                    {
                        lines.Add(End, line.End);
                        lines.Add(Start, line.Start);
                    }
                }
            }

            return lines;
        }
        /// <summary>
        /// 지정된 지점에서 라인을 분할한다
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public Lines GetDivided(List<PointF> points)
        {
            // Splits at each point in turn: the first piece that strictly contains the point is
            // replaced by its two halves, while points off the line, on an existing end, or
            // repeated leave the pieces as they are. Example: (0,0)-(10,0) at (3,0) then (7,0)
            // ends as (0,0)-(3,0), (3,0)-(7,0) and (7,0)-(10,0).
            Lines lines = new Lines();
            lines.Add(this.Clone());
            for (int i = 0; i < points.Count; i++)
            {
                for (int j = 0; j < lines.Count; j++)
                {
                    // Only a split into two pieces changes the collection, and the break stops the
                    // scan after the replacement, so each point splits at most one piece.
                    Lines divided = lines[j].GetDivided(points[i]);
                    if (divided.Count > 1)
                    {
                        lines.AddLines(divided);
                        lines.Remove(lines[j]);
                        break;
                    }
                }
            }
            return lines;
        }
        public Lines GetDivided(Points points)
        {
            // Same procedure as the List<PointF> overload, reading each element's Point.
            Lines lines = new Lines();
            lines.Add(this.Clone());
            for (int i = 0; i < points.Count; i++)
            {
                for (int j = 0; j < lines.Count; j++)
                {
                    Lines divided = lines[j].GetDivided(points[i].Point);
                    if (divided.Count > 1)
                    {
                        lines.AddLines(divided);
                        lines.Remove(lines[j]);
                        break;
                    }
                }
            }
            return lines;
        }
        /// <summary>
        /// 지정된 지점에서 라인을 분할한다
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public Lines GetDivided(PointF[] points)
        {
            // Array form of the same procedure; RemoveMid calls it with two points.
            Lines lines = new Lines();
            lines.Add(this.Clone());
            for (int i = 0; i < points.Length; i++)
            {
                for (int j = 0; j < lines.Count; j++)
                {
                    Lines divided = lines[j].GetDivided(points[i]);
                    if (divided.Count > 1)
                    {
                        lines.AddLines(divided);
                        lines.Remove(lines[j]);
                        break;
                    }
                }
            }
            return lines;
        }
        public Lines GetDivided(List<PointObject> lst)
        {
            // Copies each element's Point into an array and divides by that array.
            PointF[] points = new PointF[lst.Count];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = lst[i].Point;
            }
            return this.GetDivided(points);
        }
        /// <summary>
        /// 지정된 지점에서 라인을 분할한다
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public Lines GetDivided(PointF point)
        {
            Lines lines = new Lines();

            // With the point strictly inside, the halves run from Left to point and point to
            // Right, so they follow Left/Right order and lose styling; otherwise the result is a
            // single styled Clone.
            if (this.Contains(point, false))
            {
                lines.Add(this.Left, point);
                lines.Add(point, this.Right);
            }
            else
            {
                lines.Add(this.Clone());
            }

            return lines;
        }
        /// <summary>
        /// 지정된 선과 오버라이트가 있을경우 그곳에서 라인을 분할한다
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public Lines GetDivided(List<LineObject> lst)
        {
            // Crossings are taken within both segments, and GetDivided then ignores those that
            // fall on this line's own ends.
            List<PointF> points = GetCrossPoints(lst, false);
            return GetDivided(points);
        }
        /// <summary>
        /// 지정된 점 사이의 라인을 제거한다
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        public LineObject[] RemoveMid(PointF point1, PointF point2)
        {
            // Returns the piece at Left and the piece at Right after cutting out the stretch
            // between the two points; both slots stay null unless the points differ, both lie
            // strictly inside, and division yields three pieces.
            LineObject[] lines = new LineObject[2];
            if (point1 != point2 && Contains(point1, false) && Contains(point2, false))
            {
                PointF[] points = new PointF[] { point1, point2 };
                Lines divides = this.GetDivided(points);
                if (divides.Count == 3)
                {
                    // Pieces are matched by exact endpoint equality, not by position in the
                    // collection. Example: (0,0)-(10,0) with (7,0) and (3,0) gives (0,0)-(3,0) and
                    // (7,0)-(10,0).
                    if (divides[0].Left == Left) lines[0] = divides[0];
                    else if (divides[1].Left == Left) lines[0] = divides[1];
                    else if (divides[2].Left == Left) lines[0] = divides[2];

                    if (divides[0].Right == Right) lines[1] = divides[0];
                    else if (divides[1].Right == Right) lines[1] = divides[1];
                    else if (divides[2].Right == Right) lines[1] = divides[2];
                }
            }
            return lines;
        }
        /// <summary>
        /// 라인위치를 평행이동한다
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public LineObject GetTranslated(float d)
        {
            //라인이 가로면상
            if (IsHorizontal) return new LineObject(new PointF(Sx, Sy + d), new PointF(Ex, Ey + d));
            //라인이 세로면상
            else if (IsVertical) return new LineObject(new PointF(Sx + d, Sy), new PointF(Ex + d, Ey));
            else
            {
                //pi를 구한다.
                double theta = Math.Atan((Ey - Sy) / (Ex - Sx));
                if (Ex - Sx == 0) theta = Math.PI / 2;

                //각조건에 따른 x, y의 값을 구한다.
                double sin = Math.Sin(theta);
                double cos = Math.Cos(theta);
                // The offset (-d sin theta, d cos theta) is perpendicular to the line, and Atan
                // keeps theta within (-90, 90) degrees, so swapping Start and End gives the same
                // shift. Example: (0,0)-(4,4) with d = 1.414 (the square root of 2): theta 45
                // degrees, offset (-1,1), result (-1,1)-(3,5). Horizontal lines shift by d in Y
                // and vertical ones by d in X; results are plain lines.
                double movex = -d * sin;
                double movey = d * cos;

                //라인의 시작점과 끝점의 위치를 구한다.
                PointF sTmp = new PointF(Sx + (float)movex, Sy + (float)movey);
                PointF eTmp = new PointF(Ex + (float)movex, Ey + (float)movey);

                return new LineObject(sTmp, eTmp);
            }
        }
        public LineObject GetRotated(PointF center, float angle)
        {
            // Delegates wholly to DrawingPanel.GetRotatedLine, while Rotated and Rotate below use
            // DrawingPanel.GetRotatedPoint per endpoint.
            return DrawingPanel.GetRotatedLine(this, center, angle);
        }
        /// <summary>
        /// 완전히 겹칠경우에만 리턴된다
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public bool IsMatch(LineObject line)
        {
            // Exact endpoint equality in either direction, with no tolerance.
            return line.Start.Equals(m_Start) && line.End.Equals(m_End) || line.Start.Equals(m_End) && line.End.Equals(m_Start);
        }
        /// <summary>
        /// 지정된 y지점의 x지점의 길이를 찾아낸다
        /// </summary>
        /// <param name="y"></param>
        /// <param name="includeExt"></param>
        /// <returns></returns>
        public float GetX(float y, bool includeExt)
        {
            // Intersects this line with a horizontal probe at y reaching 10 units beyond both ends
            // in X. includeExt true returns the X on this line's infinite extension; false needs
            // the crossing within this segment and within the probe. Horizontal lines are parallel
            // to the probe and give NaN.
            PointF start = new PointF(Left.X - 10, y);
            PointF end = new PointF(Right.X + 10, y);
            LineObject line = new LineObject(start, end);
            PointF cross = this.GetCrossPoint(line, includeExt);
            // float.Equals, unlike ==, treats NaN as equal to NaN, which is what lets this test
            // recognise the no-crossing result.
            if (!cross.X.Equals(float.NaN)) return cross.X;
            else return float.NaN;
        }
        /// <summary>
        /// Same outcome as GetX(y, false): the one-argument GetCrossPoint also requires the
        /// crossing within both segments.
        /// </summary>
        public float GetX(float y)
        {
            PointF start = new PointF(Left.X - 10, y);
            PointF end = new PointF(Right.X + 10, y);
            LineObject line = new LineObject(start, end);
            PointF cross = this.GetCrossPoint(line);
            if (!cross.X.Equals(float.NaN)) return cross.X;
            else return float.NaN;
        }
        /// <summary>
        /// 지정된 x지점의 y지점의 길이를 찾아낸다
        /// </summary>
        /// <param name="x"></param>
        /// <param name="includeExt"></param>
        /// <returns></returns>
        public float GetY(float x, bool includeExt)
        {
            // Vertical probe at x from Bottom.Y - 10 to Top.Y + 10; the extension methods call
            // this with includeExt true to find Y beyond the segment, and vertical lines give NaN.
            PointF start = new PointF(x, Bottom.Y - 10);
            PointF end = new PointF(x, Top.Y + 10);
            LineObject line = new LineObject(start, end);
            PointF cross = this.GetCrossPoint(line, includeExt);
            if (!cross.Y.Equals(float.NaN)) return cross.Y;
            else return float.NaN;
        }
        public float GetY(float x)
        {
            PointF start = new PointF(x, Bottom.Y - 10);
            PointF end = new PointF(x, Top.Y + 10);
            LineObject line = new LineObject(start, end);
            PointF cross = this.GetCrossPoint(line);
            if (!cross.Y.Equals(float.NaN)) return cross.Y;
            else return float.NaN;
        }

        public PointF GetCrossPoint(LineObject line, bool includeExt)
        {
            // Solves Start + k1 (End - Start) = line.Start + k2 (line.End - line.Start) by
            // Cramer's rule in double precision.
            double x1 = m_Start.X; //이 선의x좌표
            double y1 = m_Start.Y; //이 선의y좌표
            double x1f = m_End.X - m_Start.X;
            double y1f = m_End.Y - m_Start.Y;

            double x2 = line.Start.X; //충돌판정할 선의 x좌표
            double y2 = line.Start.Y; //충돌판정할 선의 y좌표
            double x2f = line.End.X - line.Start.X;
            double y2f = line.End.Y - line.Start.Y;
            // D is the 2D cross product of the two direction vectors; 0 means parallel, collinear
            // or zero-length lines, and the method then returns NaN.
            double D = x2f * y1f - x1f * y2f; //교차 판정값

            if (D != 0)
            {
                double x3 = x2 - x1;
                double y3 = y2 - y1;
                // k1 is the position along this line and k2 along the other, with 0 at Start and 1
                // at End.
                double k1 = (x2f * y3 - y2f * x3) / D;
                double k2 = (x1f * y3 - y1f * x3) / D;

                //교차하는 경우
                double cx = x1 + x1f * k1;
                double cy = y1 + y1f * k1;
                // Axis-aligned lines take exact coordinates from the endpoints instead of the k1
                // product, so no rounding enters. Example: this (0,0)-(10,0), line (5,-5)-(5,5): D
                // = -100, k1 = k2 = 0.5, crossing (5,0).
                if (IsHorizontal)
                {
                    cy = m_Start.Y;
                    if (line.IsVertical) cx = line.Sx;
                }
                else if (IsVertical)
                {
                    cx = m_Start.X;
                    if (line.IsHorizontal) cy = line.Sy;
                }

                //포함여부에 상관없이 교차지점 반환
                if (includeExt)
                {
                    // includeExt skips the range check, treating both lines as infinite.
                    return new PointF((float)cx, (float)cy);
                }
                else
                {
                    //두선 모두 존재 범위인 경우에만 교차지점을 반환함
                    if ((0 <= k1 && k1 <= 1) && (0 <= k2 && k2 <= 1))
                    {
                        // The range is inclusive, so a crossing exactly at an endpoint counts.
                        return new PointF((float)cx, (float)cy);
                    }
                }
            }
            // NaN in both coordinates is the no-crossing result that callers test with
            // float.Equals.
            return new PointF(float.NaN, float.NaN);
        }
        public PointF GetCrossPoint(LineObject line)
        {
            // Bounded variant with the same outcome as GetCrossPoint(line, false), computing the
            // crossing only after the range check passes.
            double x1 = m_Start.X; //이 선의x좌표
            double y1 = m_Start.Y; //이 선의y좌표
            double x1f = m_End.X - m_Start.X;
            double y1f = m_End.Y - m_Start.Y;

            double x2 = line.Start.X; //충돌판정할 선의 x좌표
            double y2 = line.Start.Y; //충돌판정할 선의 y좌표
            double x2f = line.End.X - line.Start.X;
            double y2f = line.End.Y - line.Start.Y;
            double D = x2f * y1f - x1f * y2f; //교차 판정값

            if (D != 0)
            {
                double x3 = x2 - x1;
                double y3 = y2 - y1;
                double k1 = (x2f * y3 - y2f * x3) / D;
                double k2 = (x1f * y3 - y1f * x3) / D;

                //두선 모두 존재 범위인 경우에만 교차지점을 반환함
                if ((0 <= k1 && k1 <= 1) && (0 <= k2 && k2 <= 1))
                {
                    double cx = x1 + x1f * k1;
                    double cy = y1 + y1f * k1;
                    if (IsHorizontal)
                    {
                        cy = m_Start.Y;
                        if (line.IsVertical) cx = line.Sx;
                    }
                    else if (IsVertical)
                    {
                        cx = m_Start.X;
                        if (line.IsHorizontal) cy = line.Sy;
                    }
                    return new PointF((float)cx, (float)cy);
                }
            }

            return new PointF(float.NaN, float.NaN);
        }
        public List<PointF> GetCrossPoints(Lines lines, bool includeExt)
        {
            // Collects the distinct crossings with each line; List.Contains compares PointF
            // exactly, so two crossings differing only by rounding are both kept.
            List<PointF> lst = new List<PointF>();
            for (int i = 0; i < lines.Count; i++)
            {
                PointF cp = GetCrossPoint(lines[i], includeExt);
                if (!cp.X.Equals(float.NaN))
                {
                    if (!lst.Contains(cp)) lst.Add(cp);
                }
            }
            return lst;
        }
        public List<PointF> GetCrossPoints(List<LineObject> lines, bool includeExt)
        {
            // Same collection for a List<LineObject>; GetDivided(List<LineObject>) calls this with
            // includeExt false.
            List<PointF> lst = new List<PointF>();
            for (int i = 0; i < lines.Count; i++)
            {
                PointF cp = GetCrossPoint(lines[i], includeExt);
                if (!cp.X.Equals(float.NaN))
                {
                    if (!lst.Contains(cp)) lst.Add(cp);
                }
            }
            return lst;
        }
        public bool HasCrossPoint(LineObject line, bool includeExt, bool exceptEnd = false)
        {
            // With exceptEnd, a crossing exactly at this line's Start or End is ignored, while one
            // at the other line's end still counts.
            PointF cp = GetCrossPoint(line, includeExt);
            if (!exceptEnd)
            {
                return !cp.X.Equals(float.NaN);
            }
            else
            {
                if (!cp.X.Equals(float.NaN))
                {
                    if (cp != m_Start && cp != m_End)
                        return true;
                }
            }
            return false;
        }
        public bool HasCrossPoint(LineObject line)
        {
            // Float sign test independent of GetCrossPoint, treating both segments as closed; all
            // vectors are taken relative to this line's Start.
            float x1 = this.Start.X;
            float y1 = this.Start.Y;
            float x1f = this.End.X - x1;
            float y1f = this.End.Y - y1;

            float x2 = line.Start.X - x1;
            float y2 = line.Start.Y - y1;
            float x2f = line.End.X - x1;
            float y2f = line.End.Y - y1;

            // a1 and a2 are cross products that place the other line's ends relative to this
            // line's infinite extension; a product of 0 or less means they lie on opposite sides
            // or on it.
            float a1 = x2 * y1f - y2 * x1f;
            float a2 = x2f * y1f - y2f * x1f;
            if (a1 * a2 <= 0.0f)
            {
                float x3 = x2f - x2;
                float y3 = y2f - y2;

                // b1/b2 is the crossing's position along this segment, checked to lie within [0,1]
                // without dividing, with the comparison direction set by the sign of b2. Example:
                // this (0,0)-(10,0), line (5,-5)-(5,5): a1 = 50, a2 = -50, b1 = -50, b2 = -100,
                // ratio 0.5, so true.
                float b1 = y2 * x3 - x2 * y3;
                float b2 = y1f * x3 - x1f * y3;
                if (b2 > 0.0f)
                {
                    if (b1 <= b2 && b1 >= 0.0f)
                        return true;
                }
                else
                {
                    if (b1 >= b2 && b1 <= 0.0f)
                        return true;
                }
            }
            return false;
        }
        public bool IsIntersect(LineObject line)
        {
            // Proper crossing only: a crossing exactly at one of the four endpoints, as at a T or
            // an L joint, returns false.
            PointF cp = this.GetCrossPoint(line, false);
            if (!cp.X.Equals(float.NaN))
            {
                if (cp != this.Start && cp != this.End && cp != line.Start && cp != line.End)
                    return true;
            }
            return false;
        }
        public float GetLength()
        {
            // Euclidean length; (0,0)-(3,4) gives 5.
            double x = Math.Pow(m_End.X - m_Start.X, 2);
            double y = Math.Pow(m_End.Y - m_Start.Y, 2);
            return (float)(Math.Sqrt(x + y));
        }
        /// <summary>
        /// 라인의 시작점이 센터에 있고 회전한 각도
        /// </summary>
        /// <returns></returns>
        public float GetAngle()
        {
            // Direction from Start to End in degrees within [0,360), counted from +X toward +Y; a
            // zero-length line gives 0.
            float angle = 0;
            float tangent_x = m_End.X - m_Start.X;
            float tangent_y = m_End.Y - m_Start.Y;

            if (tangent_x == 0 && tangent_y == 0) return 0;
            else if (tangent_x == 0)
            {
                if (tangent_y >= 0) return 90;
                else return 270;
            }
            else
            {
                // Atan covers only (-90, 90) degrees, so the quadrant is restored from the signs:
                // negative dx adds 180, negative dy with positive dx adds 360. Example:
                // (0,0)-(-1,-1) gives 45 + 180 = 225; (0,0)-(1,-1) gives -45 + 360 = 315.
                angle = 180 * (float)(Math.Atan(tangent_y / tangent_x) / Math.PI);
                //1사분면 or 2사분면
                if (tangent_y >= 0)
                {
                    if (tangent_x < 0) angle += 180;
                }
                //3사분면 or 4사분면
                else
                {
                    if (tangent_x < 0) angle += 180;
                    else angle += 360;
                }
            }

            return angle;
        }
        public float GetAngle(PointF point)
        {
            // Direction from the given endpoint toward the other one; a point that is neither
            // endpoint gives 0. Example: on (0,0)-(3,0), passing (3,0) gives 180. Unlike
            // GetAngle(), a zero-length line gives 90 here.
            if (!point.Equals(m_Start) && !point.Equals(m_End)) return 0;

            float angle = 0;
            float x = Math.Abs(m_End.X - m_Start.X);
            float y = Math.Abs(m_End.Y - m_Start.Y);

            PointF start = m_Start;
            PointF end = m_End;
            if (point.Equals(m_End))
            {
                start = m_End;
                end = m_Start;
            }

            // The quadrant comes from the signs, and the angle is built from the absolute dx and
            // dy so Atan stays within [0, 90] degrees.
            if (end.X >= start.X)
            {
                if (end.Y >= start.Y)
                {
                    if (x != 0) angle = 180 * (float)(Math.Atan(y / x) / Math.PI);
                    else angle = 90;
                }
                else
                {
                    if (x != 0) angle = 360 - 180 * (float)(Math.Atan(y / x) / Math.PI);
                    else angle = 270;
                }
            }
            else
            {
                if (end.Y >= start.Y)
                {
                    if (x != 0) angle = 180 - 180 * (float)(Math.Atan(y / x) / Math.PI);
                    else angle = 90;
                }
                else
                {
                    if (x != 0) angle = 180 + 180 * (float)(Math.Atan(y / x) / Math.PI);
                    else angle = 270;
                }
            }

            return angle;
        }
        public bool IsParallel(LineObject line)
        {
            // Compares Slope values within 0.01; two vertical lines both have float.MaxValue and
            // count as parallel. Example: slopes 1 and 1.005 are parallel.
            return Math.Abs(this.Slope - line.Slope) < 0.01;
        }
        public bool IsOnSameLine(LineObject line)
        {
            // Both non-vertical: slopes within 0.01 and intercepts within 0.01, both intercepts
            // computed with this line's slope through each line's Start. Both vertical: exactly
            // the same X. One of each: false.
            if (m_End.X - m_Start.X != 0 && line.End.X - line.Start.X != 0)
            {
                float slope1 = (m_End.Y - m_Start.Y) / (m_End.X - m_Start.X);
                float intercept1 = m_Start.Y - (slope1 * m_Start.X);
                float slope2 = (line.End.Y - line.Start.Y) / (line.End.X - line.Start.X);
                float intercept2 = line.Start.Y - (slope1 * line.Start.X);
                return Math.Abs(slope1 - slope2) < 0.01 && Math.Abs(intercept1 - intercept2) < 0.01;
            }
            else if (m_End.X - m_Start.X == 0 && line.End.X - line.Start.X == 0)
            {
                return m_Start.X == line.Start.X;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 수평선은 왼쪽에서 오른쪽, 수직선은 아래에서 위 방향이 되도록 시작점과 끝점을 정렬한다
        /// </summary>
        /// <returns></returns>
        public LineObject Normalize()
        {
            // Reorders Start and End in place so horizontal lines run left to right and vertical
            // ones bottom to top; inclined lines stay as they are. Returns this for chaining.
            if (IsHorizontal)
            {
                if (End.X < Start.X)
                {
                    PointF temp_Start = this.Start;
                    PointF temp_End = this.End;
                    // The swap goes through the Start and End setters, so each raises
                    // BeforeDataChange and DataChanged, two pairs in all, and clears any
                    // highlight; after the first assignment both ends briefly hold the same point.
                    Start = temp_End;
                    End = temp_Start;
                }
            }
            else if (IsVertical)
            {
                if (End.Y < Start.Y)
                {
                    PointF temp_Start = this.Start;
                    PointF temp_End = this.End;
                    Start = temp_End;
                    End = temp_Start;
                }
            }
            return this;
        }

        private float GetDistanceFromPoint(PointF point)
        {
            //이 선의 벡터 구하기
            float x = this.End.X - this.Start.X;
            // Distance from point to the closed segment: perpendicular distance when the
            // projection falls between Start and End, otherwise the distance to the nearer end.
            float y = this.End.Y - this.Start.Y;
            float sqDistance = x * x + y * y;

            //측정할 점과 이 선의 시작, 끝 벡터 구하기
            float xLen1 = point.X - this.Start.X;
            float yLen1 = point.Y - this.Start.Y;
            float otherDist = xLen1 * x + yLen1 * y;
            // otherDist is the dot product of (point - Start) with the direction; above the
            // squared length means past End, so the vector is rebuilt from End, whose dot product
            // is then negative and routes to the end-distance branch.
            if (sqDistance < otherDist)
            {
                xLen1 = this.End.X - point.X;
                yLen1 = this.End.Y - point.Y;
                otherDist = xLen1 * x + yLen1 * y;
            }

            //선분 끝의 좌표를 계산
            if (otherDist < 0)
            {
                // Distances under 0.1 snap to 0 here and below, which sets the effective tolerance
                // of Contains. Example on (0,0)-(10,0): point (12,3) lies past End, giving the
                // square root of 13, about 3.606.
                float LastLen = (float)Math.Sqrt(xLen1 * xLen1 + yLen1 * yLen1);
                if (LastLen < 0.1f) LastLen = 0;
                return LastLen;
            }

            // Perpendicular distance is the absolute cross product divided by the length. Example
            // on (0,0)-(10,0): point (5,3) gives |5*0 - 3*10| / 10 = 3.
            float distance = (float)(Math.Abs(xLen1 * y - yLen1 * x) / Math.Sqrt(sqDistance));
            if (distance < 0.1f) distance = 0;
            return distance;
        }
        public LineObject Rotated(PointF center, float angle)
        {
            // Builds a rotated copy carrying the same attributes Clone copies, leaving this
            // instance unchanged; each endpoint goes through DrawingPanel.GetRotatedPoint.
            PointF start = DrawingPanel.GetRotatedPoint(m_Start, center, angle);
            PointF end = DrawingPanel.GetRotatedPoint(m_End, center, angle);
            LineObject line = new LineObject(start, end, m_Name, m_Color, m_Width, m_Style, m_Layer, m_Visible, m_Enabled);
            line.RealWidth = m_RealWidth;
            line.Location = m_Location;
            line.Thickness = m_Thickness;
            line.IsFill = m_IsFill;
            line.FillColor = m_FillColor;

            line.ExtLeftTopLength = m_ExtLeftTopLength;
            line.ExtRightBottomLength = m_ExtRightBottomLength;
            line.ExtLeftLength = m_ExtLeftLength;
            line.ExtRightLength = m_ExtRightLength; 

            line.StartShape = m_StartShape;
            line.EndShape = m_EndShape;
            line.StartSize = m_StartSize;
            line.EndSize = m_EndSize;
            line.StartColor = m_StartColor;
            line.EndColor = m_EndColor;
            line.StartWidth = m_StartWidth;
            line.EndWidth = m_EndWidth;
            line.StartStyle = m_StartStyle;
            line.EndStyle = m_EndStyle;

            line.ShowMarker = m_ShowMarker;
            line.LeftTopMarker = m_LeftTopMarker;
            line.MarkerColor = m_MarkerColor;
            line.MarkerWidth = m_MarkerWidth;
            // The copy's list comes from its constructor, so it is new, but its elements are the
            // same OpenObject references.
            for (int i = 0; i < m_Opens.Count; i++)
            {
                line.Opens.Add(m_Opens[i]);
            }

            line.Tag = m_Tag;
            line.SubLayer = m_SubLayer;
            line.Locked = m_Locked;
            line.Info = m_Info.Clone();

            return line;
        }
        public void Rotate(PointF center, float angle)
        {
            // In-place variant: both fields are overwritten directly, with no events and no
            // highlight reset.
            this.m_Start = DrawingPanel.GetRotatedPoint(m_Start, center, angle);
            this.m_End = DrawingPanel.GetRotatedPoint(m_End, center, angle);
        }

        /// <summary>
        /// 지정된 라인을 기준으로 반전한다
        /// </summary>
        /// <param name="line"></param>
        public void Invert(LineObject line)
        {
            // Mirrors this line in place across a horizontal or vertical mirror line, reflecting
            // about line.Start.Y or line.Start.X; an inclined mirror line leaves the endpoints as
            // they were. No events are raised.
            float sx = m_Start.X;
            float sy = m_Start.Y;
            float ex = m_End.X;
            float ey = m_End.Y;

            if (line.IsHorizontal)
            {
                // Reflection about y = c written as subtract, negate, add, which is y' = 2c - y.
                // Example across y = 2: (1,5) becomes (1,-1).
                sy -= line.Start.Y;
                ey -= line.End.Y;
                sy = -sy;
                ey = -ey;
                sy += line.Start.Y;
                ey += line.End.Y;
            }
            else if (line.IsVertical)
            {
                sx -= line.Start.X;
                ex -= line.End.X;
                sx = -sx;
                ex = -ex;
                sx += line.Start.X;
                ex += line.End.X;
            }

            m_Start = new PointF(sx, sy);
            m_End = new PointF(ex, ey);
        }
        public RectangleObject GetRect()
        {
            // Only inclined lines yield a rectangle; horizontal and vertical ones give null. pos
            // is the corner with the smallest X and largest Y, and size is positive on both axes.
            // Example: Left (0,0), Right (4,3) gives pos (0,3), size (4,3), and so does Left
            // (0,3), Right (4,0).
            if (IsUpward)
            {
                PointF pos = new PointF(this.Left.X, this.Right.Y);
                SizeF size = new SizeF(this.Right.X - this.Left.X, this.Right.Y - this.Left.Y);
                return new RectangleObject(pos, size);
            }
            else if (IsDownward)
            {
                PointF pos = new PointF(this.Left.X, this.Left.Y);
                SizeF size = new SizeF(this.Right.X - this.Left.X, this.Left.Y - this.Right.Y);
                return new RectangleObject(pos, size);
            }
            else return null;
        }
        public PolygonObject ToPolygonObject(float thickness = 0f)
        {
            // A thickness of 0 falls back to the line's Thickness, and if that is also 0 no
            // polygon is returned.
            if(thickness == 0) thickness = m_Thickness;
            if (thickness == 0) return null;
            float len = this.GetLength();
            PointF left = this.Left;
            // Builds the band along +X from Left with the line's length, stretched by
            // ExtLeftLength and ExtRightLength and half the thickness on either side, then turns
            // it about Left to the line's direction. Example: Left (0,0), Right (10,0), thickness
            // 2, no extensions: corners (0,-1), (10,-1), (10,1), (0,1), with no rotation.
            PointF right = new PointF(left.X + len, left.Y);
            PointF[] pps = new PointF[4];
            pps[0] = new PointF(left.X - m_ExtLeftLength, left.Y - thickness / 2);
            pps[1] = new PointF(right.X + m_ExtRightLength, right.Y - thickness / 2);
            pps[2] = new PointF(right.X + m_ExtRightLength, right.Y + thickness / 2);
            pps[3] = new PointF(left.X - m_ExtLeftLength, left.Y + thickness / 2);

            // GetAngle(Left) is the direction from Left toward Right; the rotation is done by
            // DrawingPanel.GetRotatedPoint and skipped when the angle is 0.
            float angle = this.GetAngle(this.Left);
            if (angle != 0) pps = DrawingPanel.GetRotatedPoint(pps, left, angle);

            return new PolygonObject(pps);
        }

        private void m_Info_DataChanged(object sender, EventArgs e)
        {
            // Forwards edits in the Info table as this line's DataChanged after clearing a
            // highlight; no BeforeDataChange is raised since the table has already changed by
            // then.
            if (m_HighLight) HighLight = false;
            if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
        }
    }
}
