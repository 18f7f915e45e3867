/*
 * Models a point marker with a position, rotation angle, anchor location, shape, size, pen
 * settings, layer tags, two sets of four attached rectangles and an info table. Most data setters
 * follow one order: raise BeforeDataChange, store the value, sometimes drop the highlight, then
 * raise DataChanged. HighLight swaps the colour and width for highlight values and restores the
 * saved ones when turned off. Any change inside the info table is forwarded as this point's
 * DataChanged. Center, Rectangle and ToPolygonObject derive geometry from the position, size and
 * angle. Clone, CopyData, Rotated, Move, Rotate and Invert copy or transform state by writing
 * fields directly, so they raise no events.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SDColor = System.Drawing.Color;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace SYRALIO
{
    /// <summary>
    /// Point
    /// </summary>
    public class PointObject
    {
        /// <summary>
        /// Public field that backs ClassName; the property has no setter, but the field itself can
        /// still be written from outside.
        /// </summary>
        public string m_ClassName = "PointObject";
        /// <summary>
        /// Stays -1 until Id is set; no constructor, Clone, Rotated or CopyData assigns it, so
        /// copies keep -1.
        /// </summary>
        private int m_Id = -1;
        private PointF m_Point = new PointF(0, 0);
        private float m_Angle = 0;
        private string m_Name = string.Empty;
        /// <summary>
        /// CenterCenter has no branch in Center, so with this default the offset stays zero and
        /// Center returns the point itself.
        /// </summary>
        private PointLocationEnum m_Location = PointLocationEnum.CenterCenter;

        private PointShapeEnum m_Shape = PointShapeEnum.Circle;

        /// <summary>
        /// First set of four attached rectangles. These are references: Clone and CopyData share
        /// the same objects rather than copying them, and setting them raises no events.
        /// </summary>
        RectangleObject m_RectNorth1 = null;
        RectangleObject m_RectSouth1 = null;
        RectangleObject m_RectEast1 = null;
        RectangleObject m_RectWest1 = null;

        /// <summary>
        /// Second set of four, handled the same way as the first set and read or written as a group
        /// through Rects2.
        /// </summary>
        RectangleObject m_RectNorth2 = null;
        RectangleObject m_RectSouth2 = null;
        RectangleObject m_RectEast2 = null;
        RectangleObject m_RectWest2 = null;

        /// <summary>
        /// Width and height of the marker; Center, Rectangle and ToPolygonObject all use half of
        /// each side as their offset.
        /// </summary>
        private SizeF m_Size = new SizeF(100, 100);
        private SDColor m_Color = SDColor.Black;
        private float m_Width = 1.0f;
        private DashStyle m_Style = DashStyle.Solid;
        private bool m_IsFill = false;
        private string m_Layer = string.Empty;
        private string m_SubLayer = string.Empty;
        private string m_Tag = string.Empty;
        private bool m_Locked = false;

        /// <summary>
        /// Highlight state. Nothing in this class assigns m_HighLightColor or m_HighLightWidth
        /// after initialisation. m_OriginalColor and m_OriginalWidth hold the values the HighLight
        /// setter puts back when the highlight is turned off.
        /// </summary>
        private bool m_HighLight = false;
        private SDColor m_HighLightColor = SDColor.Yellow;
        private SDColor m_OriginalColor = SDColor.Black;
        private float m_HighLightWidth = 4.0f;
        private float m_OriginalWidth = 1.0f;
        private bool m_Visible = true;
        private bool m_Enabled = true;



        /// <summary>
        /// Each instance owns its table. Every constructor subscribes m_Info_DataChanged to it, and
        /// the Info setter moves that subscription whenever the table is replaced.
        /// </summary>
        private HashtableEx m_Info = new HashtableEx();

        /// <summary>
        /// Raised before the stored value changes and carries EventArgs.Empty. DataChanged follows
        /// after the new value and any highlight reset are in place.
        /// </summary>
        public event EventHandler BeforeDataChange;
        public event EventHandler DataChanged;

        /// <summary>
        /// Leaves every field at its declared default and only hooks the info table.
        /// </summary>
        public PointObject() { this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged); }

        /// <summary>
        /// Most complete overload, which Clone and Rotated call. Fields are assigned directly, so
        /// no events fire and the highlight is untouched. Tag, SubLayer, Locked and the rectangles
        /// keep their defaults.
        /// </summary>
        public PointObject(
            PointF point,
            float angle,
            string name,
            PointLocationEnum location,
            PointShapeEnum shape,
            SizeF size,
            SDColor color,
            float width,
            DashStyle style,
            bool isFill,
            string layer,
            bool visible,
            bool enabled)
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Angle = angle;
            this.m_Location = location;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
            this.m_IsFill = isFill;

            this.m_Layer = layer;
            this.m_Visible = visible;
            this.m_Enabled = enabled;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }

        /// <summary>
        /// Each overload below sets only the fields it receives. Anything omitted keeps its
        /// declared default, such as angle 0, location CenterCenter, IsFill false, Visible and
        /// Enabled true, and an empty layer.
        /// </summary>
        public PointObject(
            PointF point,
            float angle,
            string name,
            PointShapeEnum shape,
            SizeF size,
            SDColor color,
            float width,
            DashStyle style,
            bool isFill,
            string layer,
            bool visible,
            bool enabled)
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Angle = angle;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
            this.m_IsFill = isFill;

            this.m_Layer = layer;
            this.m_Visible = visible;
            this.m_Enabled = enabled;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }
        public PointObject(
            PointF point,
            string name,
            PointShapeEnum shape,
            SizeF size,
            SDColor color,
            float width,
            DashStyle style,
            bool isFill,
            string layer,
            bool visible,
            bool enabled)
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
            this.m_IsFill = isFill;

            this.m_Layer = layer;
            this.m_Visible = visible;
            this.m_Enabled = enabled;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }

        public PointObject(
            PointF point,
            string name,
            PointShapeEnum shape,
            SizeF size,
            SDColor color,
            float width,
            DashStyle style,
            string layer,
            bool visible,
            bool enabled)
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;

            this.m_Layer = layer;
            this.m_Visible = visible;
            this.m_Enabled = enabled;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }

        public PointObject(
            PointF point,
            float angle,
            string name,
            PointLocationEnum location,
            PointShapeEnum shape,
            SizeF size,
            SDColor color,
            float width,
            DashStyle style,
            bool isFill,
            string layer)
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Angle = angle;
            this.m_Location = location;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
            this.m_IsFill = isFill;

            this.m_Layer = layer;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }
        public PointObject(
            PointF point,
            float angle,
            string name,
            PointShapeEnum shape,
            SizeF size,
            SDColor color,
            float width,
            DashStyle style,
            bool isFill,
            string layer)
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Angle = angle;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
            this.m_IsFill = isFill;

            this.m_Layer = layer;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }
        public PointObject(
            PointF point,
            string name,
            PointShapeEnum shape,
            SizeF size,
            SDColor color,
            float width,
            DashStyle style,
            bool isFill,
            string layer)
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
            this.m_IsFill = isFill;

            this.m_Layer = layer;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }

        public PointObject(
            PointF point,
            float angle,
            string name,
            PointShapeEnum shape,
            SizeF size,
            SDColor color,
            float width,
            DashStyle style,
            string layer)
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Angle = angle;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;

            this.m_Layer = layer;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }

        public PointObject(
            PointF point,
            string name,
            PointShapeEnum shape,
            SizeF size,
            SDColor color,
            float width,
            DashStyle style,
            string layer)
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;

            this.m_Layer = layer;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }

        /// <summary>
        /// Without a layer argument, m_Layer stays the empty string.
        /// </summary>
        public PointObject(
            PointF point,
            string name,
            PointShapeEnum shape,
            SizeF size,
            SDColor color,
            float width,
            DashStyle style)
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }
        public PointObject(
            PointF point,
            string name,
            PointShapeEnum shape,
            SizeF size,
            SDColor color,
            float width
            )
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }
        public PointObject(
            PointF point,
            string name,
            PointShapeEnum shape,
            SizeF size
            )
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }

        /// <summary>
        /// Name stays empty here; the colour stays black with width 1 and a solid style.
        /// </summary>
        public PointObject(
            PointF point,
            PointShapeEnum shape,
            SizeF size)
        {
            this.m_Point = point;
            this.m_Shape = shape;
            this.m_Size = size;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }


        public PointObject(
            PointF point,
            string name)
        {
            this.m_Point = point;
            this.m_Name = name;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }

        /// <summary>
        /// Only the position is set; every other field keeps its default.
        /// </summary>
        public PointObject(
            PointF point)
        {
            this.m_Point = point;
            this.m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
        }

        

        /// <summary>
        /// Read-only view of the public m_ClassName field.
        /// </summary>
        public string ClassName { get { return this.m_ClassName; } }
        public int Id
        {
            get { return this.m_Id; }
            set { this.m_Id = value; }
        }
        public PointF Point
        {

            get { return this.m_Point; }
            set
            {
                // Handlers can still read the old value here, because the field is written only
                // after BeforeDataChange returns.
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Point = value;
                // Turning the highlight off restores the saved colour and width before DataChanged
                // fires, so handlers see the ordinary look. The same step appears in X, Y, Angle,
                // Name, Layer, SubLayer, Tag and Locked.
                if (m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public float X
        {
            get { return this.m_Point.X; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                // m_Point is a field, so assigning X changes the stored struct in place. Through a
                // property getter, the same assignment would only change a copy.
                this.m_Point.X = value;
                if (m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public float Y
        {
            get { return this.m_Point.Y; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Point.Y = value;
                if (m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public float Angle
        {
            get { return this.m_Angle; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                // Only the stored angle changes; the position is not moved. Center and
                // ToPolygonObject read the new angle the next time they are called.
                this.m_Angle = value;
                if (m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public string Name
        {
            get { return this.m_Name; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Name = value;
                if (m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Unlike Point or Name, the Location, Shape and Size setters do not reset the highlight.
        /// </summary>
        public PointLocationEnum Location
        {
            get { return this.m_Location; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Location = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public PointShapeEnum Shape
        {
            get { return m_Shape; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Shape = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public SizeF Size
        {
            get { return this.m_Size; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Size = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The rectangle properties are plain accessors with no events and no highlight handling.
        /// </summary>
        public RectangleObject RectNorth1
        {
            get { return m_RectNorth1; }
            set { m_RectNorth1 = value; }
        }
        public RectangleObject RectSouth1
        {
            get { return m_RectSouth1; }
            set { m_RectSouth1 = value; }
        }
        public RectangleObject RectEast1
        {
            get { return m_RectEast1; }
            set { m_RectEast1 = value; }
        }
        public RectangleObject RectWest1
        {
            get { return m_RectWest1; }
            set { m_RectWest1 = value; }
        }

        public RectangleObject RectNorth2
        {
            get { return m_RectNorth2; }
            set { m_RectNorth2 = value; }
        }
        public RectangleObject RectSouth2
        {
            get { return m_RectSouth2; }
            set { m_RectSouth2 = value; }
        }
        public RectangleObject RectEast2
        {
            get { return m_RectEast2; }
            set { m_RectEast2 = value; }
        }
        public RectangleObject RectWest2
        {
            get { return m_RectWest2; }
            set { m_RectWest2 = value; }
        }

        /// <summary>
        /// The array order is West, North, East, South, and the getter and setter use the same
        /// index for each side.
        /// </summary>
        public RectangleObject[] Rects1
        {
            get
            {
                // A new array is built on every call, so changing its elements does not change
                // this point; write it back through the setter instead.
                RectangleObject[] rects = new RectangleObject[4];
                rects[0] = m_RectWest1;
                rects[1] = m_RectNorth1;
                rects[2] = m_RectEast1;
                rects[3] = m_RectSouth1;
                return rects;
            }
            set
            {
                // The setter reads indexes 0 to 3, so it needs an array of at least four elements.
                // Extra elements are ignored, and null entries are stored as null.
                m_RectWest1 = value[0];
                m_RectNorth1 = value[1];
                m_RectEast1 = value[2];
                m_RectSouth1 = value[3];
            }
        }
        public RectangleObject[] Rects2
        {
            get
            {
                RectangleObject[] rects = new RectangleObject[4];
                rects[0] = m_RectWest2;
                rects[1] = m_RectNorth2;
                rects[2] = m_RectEast2;
                rects[3] = m_RectSouth2;
                return rects;
            }
            set
            {
                m_RectWest2 = value[0];
                m_RectNorth2 = value[1];
                m_RectEast2 = value[2];
                m_RectSouth2 = value[3];
            }
        }

        /// <summary>
        /// Resets the first set without raising events; the second set is left alone.
        /// </summary>
        public void ClearRect1()
        {
            m_RectWest1 = null;
            m_RectNorth1 = null;
            m_RectEast1 = null;
            m_RectSouth1 = null;
        }
        /// <summary>
        /// Resets the second set without raising events; the first set is left alone.
        /// </summary>
        public void ClearRect2()
        {
            m_RectWest2 = null;
            m_RectNorth2 = null;
            m_RectEast2 = null;
            m_RectSouth2 = null;
        }


        public SDColor Color
        {
            get { return this.m_Color; }
            // While highlighted, a colour set here is replaced by m_OriginalColor once HighLight
            // is turned off, because this setter does not touch the saved value.
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Color = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public float Width
        {
            get { return this.m_Width; }
            // The Width setter has the same rule as Color: while highlighted, a width set here is
            // replaced by m_OriginalWidth when the highlight ends.
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Width = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }

        }

        public DashStyle Style
        {
            get { return this.m_Style; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Style = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// IsFill only stores the flag and raises the events; it does not touch the highlight.
        /// </summary>
        public bool IsFill
        {
            get { return this.m_IsFill; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_IsFill = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public string Layer
        {
            get { return this.m_Layer; }
            // Layer, SubLayer, Tag and Locked drop the highlight like Point does; Locked itself is
            // only stored and is not checked anywhere in this class.
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Layer = value;
                if (m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public string SubLayer
        {
            get { return this.m_SubLayer; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_SubLayer = value;
                if (m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public string Tag
        {
            get { return this.m_Tag; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Tag = value;
                if (m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public bool Locked
        {
            get { return this.m_Locked; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Locked = value;
                if (m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Replacing the table moves this point's DataChanged subscription to the new table. Clone
        /// and CopyData assign a cloned table this way.
        /// </summary>
        public HashtableEx Info
        {
            get { return m_Info; }
            set
            {
                // Unsubscribing first keeps the old table from still forwarding changes to this
                // point.
                if (m_Info != null) m_Info.DataChanged -= new EventHandler(this.m_Info_DataChanged);
                m_Info = value;
                // Assigning null leaves the point with no table and no subscription; the Clone and
                // CopyData paths would then fail when they call Info.Clone().
                if (m_Info != null) m_Info.DataChanged += new EventHandler(this.m_Info_DataChanged);
            }
        }

        public bool HighLight
        {
            get { return m_HighLight; }
            // This setter raises neither BeforeDataChange nor DataChanged. The data setters check
            // m_HighLight before calling it with false, so restoring only happens after a
            // highlight was set.
            set
            {
                m_HighLight = value;
                if (m_HighLight) // highlight true
                {
                    // The current colour and width are saved unless both already equal the
                    // highlight values. Otherwise the values saved earlier are kept and restored
                    // when the highlight is turned off.
                    if (m_Color != m_HighLightColor || m_Width != m_HighLightWidth)
                    {
                        m_OriginalColor = m_Color;
                        m_OriginalWidth = m_Width;
                    }

                    m_Color = m_HighLightColor;
                    m_Width = m_HighLightWidth;
                }
                else
                {
                    // Puts back the values saved when the highlight was turned on. If the
                    // highlight was never turned on, the declared defaults (black, width 1) are
                    // used.
                    m_Color = m_OriginalColor;
                    m_Width = m_OriginalWidth;
                }
            }
        }

        /// <summary>
        /// Visible and Enabled are plain flags with no events.
        /// </summary>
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

        public string PointString
        {
            get
            {
                // Formatting uses the current culture, so a culture with a comma decimal separator
                // turns (1.5, 2) into "(1,5,2)".
                return "(" + this.m_Point.X.ToString() + "," + this.m_Point.Y.ToString() + ")";
            }
        }

        // 회전 중심점
        public PointF Center
        {
            get
            {
                // cX and cY are an offset from the point, either a half width, a half height or
                // zero, chosen by the anchor location and the angle band. Any location without a
                // branch, such as CenterCenter, keeps (0, 0).
                float cX = 0;
                float cY = 0;

                //↖
                if (this.m_Location == PointLocationEnum.LeftTop)
                {
                    // The bands are (45, 135], (135, 225] and (225, 315]. The final else catches
                    // every other angle, including 0 to 45, above 315, negatives and 360 or more,
                    // because the angle is not normalised.
                    if (45 < this.m_Angle && this.m_Angle <= 135)
                    {
                        cX = -this.m_Size.Width / 2;
                        cY = -this.m_Size.Height / 2;
                    }
                    else if (135 < this.m_Angle && this.m_Angle <= 225)
                    {
                        cX = -this.m_Size.Width / 2;
                        cY = this.m_Size.Height / 2;
                    }
                    else if (225 < this.m_Angle && this.m_Angle <= 315)
                    {
                        cX = this.m_Size.Width / 2;
                        cY = this.m_Size.Height / 2;
                    }
                    else
                    {
                        cX = this.m_Size.Width / 2;
                        cY = -this.m_Size.Height / 2;
                    }
                }

                //←
                else if (this.m_Location == PointLocationEnum.LeftCenter)
                {
                    if (45 < this.m_Angle && this.m_Angle <= 135)
                    {
                        cX = 0;
                        cY = -this.m_Size.Height / 2;
                    }
                    else if (135 < this.m_Angle && this.m_Angle <= 225)
                    {
                        cX = -this.m_Size.Width / 2;
                        cY = 0;
                    }
                    else if (225 < this.m_Angle && this.m_Angle <= 315)
                    {
                        cX = 0;
                        cY = this.m_Size.Height / 2;
                    }
                    else
                    {
                        cX = this.m_Size.Width / 2;
                        cY = 0;
                    }
                }

                //↙
                else if (this.m_Location == PointLocationEnum.LeftBottom)
                {
                    if (45 < this.m_Angle && this.m_Angle <= 135)
                    {
                        cX = this.m_Size.Width / 2;
                        cY = -this.m_Size.Height / 2;
                    }
                    else if (135 < this.m_Angle && this.m_Angle <= 225)
                    {
                        cX = -this.m_Size.Width / 2;
                        cY = -this.m_Size.Height / 2;
                    }
                    else if (225 < this.m_Angle && this.m_Angle <= 315)
                    {
                        cX = -this.m_Size.Width / 2;
                        cY = this.m_Size.Height / 2;
                    }
                    else
                    {
                        cX = this.m_Size.Width / 2;
                        cY = this.m_Size.Height / 2;
                    }
                }

                //↑
                else if (this.m_Location == PointLocationEnum.CenterTop)
                {
                    // The Center and Right branches follow the same pattern as the Left ones. In
                    // each 90-degree band, the offset is the unrotated offset turned back a
                    // quarter step, so at 0, 90, 180 and 270 degrees the rotated result is the
                    // same.
                    if (45 < this.m_Angle && this.m_Angle <= 135)
                    {
                        cX = -this.m_Size.Width / 2;
                        cY = 0;
                    }
                    else if (135 < this.m_Angle && this.m_Angle <= 225)
                    {
                        cX = 0;
                        cY = this.m_Size.Height / 2;
                    }
                    else if (225 < this.m_Angle && this.m_Angle <= 315)
                    {
                        cX = this.m_Size.Width / 2;
                        cY = 0;
                    }
                    else
                    {
                        cX = 0;
                        cY = -this.m_Size.Height / 2;
                    }
                }

                //↓
                else if (this.m_Location == PointLocationEnum.CenterBottom)
                {
                    if (45 < this.m_Angle && this.m_Angle <= 135)
                    {
                        cX = this.m_Size.Width / 2;
                        cY = 0;
                    }
                    else if (135 < this.m_Angle && this.m_Angle <= 225)
                    {
                        cX = 0;
                        cY = -this.m_Size.Height / 2;
                    }
                    else if (225 < this.m_Angle && this.m_Angle <= 315)
                    {
                        cX = -this.m_Size.Width / 2;
                        cY = 0;
                    }
                    else
                    {
                        cX = 0;
                        cY = this.m_Size.Height / 2;
                    }
                }


                //↗
                if (this.m_Location == PointLocationEnum.RightTop)
                {
                    if (45 < this.m_Angle && this.m_Angle <= 135)
                    {
                        cX = -this.m_Size.Width / 2;
                        cY = this.m_Size.Height / 2;
                    }
                    else if (135 < this.m_Angle && this.m_Angle <= 225)
                    {
                        cX = this.m_Size.Width / 2;
                        cY = this.m_Size.Height / 2;
                    }
                    else if (225 < this.m_Angle && this.m_Angle <= 315)
                    {
                        cX = this.m_Size.Width / 2;
                        cY = -this.m_Size.Height / 2;
                    }
                    else
                    {
                        cX = -this.m_Size.Width / 2;
                        cY = -this.m_Size.Height / 2;
                    }
                }

                //→
                else if (this.m_Location == PointLocationEnum.RightCenter)
                {
                    if (45 < this.m_Angle && this.m_Angle <= 135)
                    {
                        cX = 0;
                        cY = this.m_Size.Height / 2;
                    }
                    else if (135 < this.m_Angle && this.m_Angle <= 225)
                    {
                        cX = this.m_Size.Width / 2;
                        cY = 0;
                    }
                    else if (225 < this.m_Angle && this.m_Angle <= 315)
                    {
                        cX = 0;
                        cY = -this.m_Size.Height / 2;
                    }
                    else
                    {
                        cX = -this.m_Size.Width / 2;
                        cY = 0;
                    }
                }

                //↘
                else if (this.m_Location == PointLocationEnum.RightBottom)
                {
                    if (45 < this.m_Angle && this.m_Angle <= 135)
                    {
                        cX = this.m_Size.Width / 2;
                        cY = this.m_Size.Height / 2;
                    }
                    else if (135 < this.m_Angle && this.m_Angle <= 225)
                    {
                        cX = this.m_Size.Width / 2;
                        cY = -this.m_Size.Height / 2;
                    }
                    else if (225 < this.m_Angle && this.m_Angle <= 315)
                    {
                        cX = -this.m_Size.Width / 2;
                        cY = -this.m_Size.Height / 2;
                    }
                    else
                    {
                        cX = -this.m_Size.Width / 2;
                        cY = this.m_Size.Height / 2;
                    }
                }

                // The offset is rotated by the angle in degrees using x' = x cos - y sin and y' =
                // y cos + x sin.
                double cAngle = (Math.PI * this.m_Angle) / 180;
                float sin = (float)Math.Sin(cAngle);
                float cos = (float)Math.Cos(cAngle);
                float rotateX = (cX * cos) - (cY * sin);
                float rotateY = (cY * cos) + (cX * sin);

                // Worked example: LeftTop, size 100x100, point (10, 20). At angle 0 the else
                // branch gives (50, -50), which stays unchanged and yields (60, -30). At angle 90
                // the offset (-50, -50) rotates to about (50, -50), which again yields (60, -30).
                rotateX = rotateX + m_Point.X;
                rotateY = rotateY + m_Point.Y;
                return new PointF(rotateX, rotateY);
            }
        }

        public RectangleF Rectangle
        {
            get
            {
                // Ignores the angle. For point (10, 20) and size 100x100 the location is (-40, 70)
                // and the size is 100x100.
                PointF pt = new PointF(this.X - this.Size.Width / 2, this.Y + this.Size.Height / 2);
                RectangleF rect = new RectangleF(pt, this.Size);
                return rect;
            }
        }

        public PolygonObject ToPolygonObject()
        {
            // The corners go around the point in the order (-w/2, -h/2), (+w/2, -h/2), (+w/2,
            // +h/2), (-w/2, +h/2). For point (0, 0) and size 100x50 they are (-50,-25), (50,-25),
            // (50,25), (-50,25).
            PointF[] pts = new PointF[4];
            pts[0] = new PointF(this.m_Point.X - this.m_Size.Width / 2, this.m_Point.Y - this.m_Size.Height / 2);
            pts[1] = new PointF(this.m_Point.X + this.m_Size.Width / 2, this.m_Point.Y - this.m_Size.Height / 2);
            pts[2] = new PointF(this.m_Point.X + this.m_Size.Width / 2, this.m_Point.Y + this.m_Size.Height / 2);
            pts[3] = new PointF(this.m_Point.X - this.m_Size.Width / 2, this.m_Point.Y + this.m_Size.Height / 2);
            // The corners are turned about the point itself through DrawingPanel only when the
            // angle is non-zero, so an unrotated point skips that call.
            if (m_Angle != 0)
                pts = DrawingPanel.GetRotatedPoint(pts, this.m_Point, m_Angle);
            PolygonObject polygonObject = new PolygonObject(pts);
            return polygonObject;
        }

        public PointObject Clone()
        {
            // The copy starts from the full constructor, so it is not highlighted. If the source
            // is highlighted, its current highlight colour and width become the copy's ordinary
            // colour and width.
            PointObject point = new PointObject(
                this.m_Point,
                this.m_Angle,
                this.m_Name,
                this.m_Location,
                this.m_Shape,
                this.m_Size,
                this.m_Color,
                this.m_Width,
                this.m_Style,
                this.m_IsFill,
                this.m_Layer,
                this.m_Visible,
                this.m_Enabled);
            // These go through the property setters, but the new object has no handlers yet and is
            // not highlighted, so the calls only store the values.
            point.Tag = this.m_Tag;
            point.SubLayer = this.m_SubLayer;
            // The rectangle references are shared, not duplicated, so both points refer to the
            // same RectangleObject instances.
            point.RectNorth1 = this.m_RectNorth1;
            point.RectSouth1 = this.m_RectSouth1;
            point.RectEast1 = this.m_RectEast1;
            point.RectWest1 = this.m_RectWest1;
            point.RectNorth2 = this.m_RectNorth2;
            point.RectSouth2 = this.m_RectSouth2;
            point.RectEast2 = this.m_RectEast2;
            point.RectWest2 = this.m_RectWest2;

            point.Locked = this.m_Locked;
            // The Info setter subscribes the copy to the cloned table, so later edits to either
            // table notify only its own point. Id and the highlight state are not copied.
            point.Info = this.m_Info.Clone();
            return point;
        }

        public void Move(float x, float y)
        {
            // A (0, 0) move leaves the point untouched. Otherwise the offset is added directly to
            // the field, with no events and no highlight change.
            if (x != 0 || y != 0)
            {
                this.m_Point = new PointF(this.m_Point.X + x, this.m_Point.Y + y);
            }
        }

        /// <summary>
        /// Produces a clone shifted by (x, y); the original point does not change.
        /// </summary>
        public PointObject Copy(float x, float y)
        {
            PointObject point = this.Clone();
            point.Move(x, y);
            return point;
        }
        public void CopyData(PointObject point)
        {
            // Copies by direct field writes, so this point raises no events. Position, Visible,
            // Enabled, Id and highlight state keep their current values. A null argument throws
            // when its first property is read.
            this.m_Name = point.Name;
            this.m_Angle = point.Angle;
            this.m_Location = point.Location;
            this.m_Shape = point.Shape;
            this.m_Size = point.Size;
            this.m_Color = point.Color;
            this.m_Width = point.Width;
            this.m_Style = point.Style;
            this.m_IsFill = point.IsFill;
            this.m_Layer = point.Layer;
            this.m_SubLayer = point.SubLayer;
            this.m_Tag = point.Tag;
            this.m_RectNorth1 = point.RectNorth1;
            this.m_RectSouth1 = point.RectSouth1;
            this.m_RectEast1 = point.RectEast1;
            this.m_RectWest1 = point.RectWest1;

            this.m_RectNorth2 = point.RectNorth2;
            this.m_RectSouth2 = point.RectSouth2;
            this.m_RectEast2 = point.RectEast2;
            this.m_RectWest2 = point.RectWest2;
            this.m_Locked = point.Locked;
            // The table is assigned through Info, which moves this point's subscription from the
            // old table to the clone.
            this.Info = point.Info.Clone();
        }

        public PointObject Rotated(PointF center, float angle)
        {
            // Only the position is turned about center; the copy keeps the original m_Angle and
            // does not add the rotation angle.
            PointF rotateP = DrawingPanel.GetRotatedPoint(m_Point, center, angle);
            PointObject point = new PointObject(
                rotateP,
                this.m_Angle,
                this.m_Name,
                this.m_Location,
                this.m_Shape,
                this.m_Size,
                this.m_Color,
                this.m_Width,
                this.m_Style,
                this.m_IsFill,
                this.m_Layer,
                this.m_Visible,
                this.m_Enabled);

            // Unlike Clone, the rectangles are not copied here, so all eight references on the
            // result stay null.
            point.Tag = this.m_Tag;
            point.SubLayer = this.m_SubLayer;
            point.Locked = this.m_Locked;
            point.Info = this.m_Info.Clone();

            return point;
        }

        public void Rotate(PointF center, float angle)
        {
            // Same position change as Rotated, applied in place with no events; the stored angle
            // is unchanged.
            this.m_Point = DrawingPanel.GetRotatedPoint(this.m_Point, center, angle);
        }

        public void Invert(LineObject line)
        {
            float x = m_Point.X;
            float y = m_Point.Y;
            // A horizontal line mirrors Y about line.Start.Y. For example, a line at Y = 10 and a
            // point at y = 25 gives 25 - 10 = 15, then -15, then -5.
            if (line.IsHorizontal)
            {
                y -= line.Start.Y;
                y = -y;
                y += line.Start.Y;
            }
            else if (line.IsVertical)
            {
                x -= line.Start.X;
                x = -x;
                x += line.Start.X;
            }
            // For a line that is neither horizontal nor vertical, the point is reassigned
            // unchanged; the angle is never mirrored.
            this.m_Point = new PointF(x, y);
        }

        private void m_Info_DataChanged(object sender, EventArgs e)
        {
            // Any change inside the info table drops the highlight and is reported as this point's
            // DataChanged, with this point as the sender. BeforeDataChange is not raised on this
            // path.
            if (m_HighLight) this.HighLight = false;
            if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
        }
    }
}
