/*
 * Models a circular arc by centre, radius, and start and end angles in degrees, along with drawing
 * attributes, a highlight state and an attached HashtableEx of extra data. A point at angle a lies
 * at centre + radius·(cos a, sin a), measured from the positive X axis, as both GetEnd and
 * MidPoint compute it. Property setters wrap each change between BeforeDataChange and DataChanged,
 * and the geometry and naming setters also clear highlight. Move, Rotate, Invert and CopyData
 * write fields directly without raising events. Changes inside the Info table are forwarded as
 * DataChanged through the handler each constructor attaches.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SYRALIO
{
    public class ArcObject
    {
        /// <summary>
        /// The setters of Center, Radius, StartAngle, EndAngle, Name, Color, Width, RealWidth,
        /// Style, Layer, Tag and Locked raise BeforeDataChange before the field is written and
        /// DataChanged after it. DataChanged is also raised when the Info table reports a change.
        /// The setters of Start, End, Id, Visible, Enabled, HighLight and Info raise neither event.
        /// </summary>
        public event EventHandler BeforeDataChange;
        public event EventHandler DataChanged;

        public string m_ClassName = "ArcObject";
        /// <summary>
        /// Stays -1 until assigned; neither Clone nor CopyData carries it over.
        /// </summary>
        private int m_Id = -1;
        private string m_Name = string.Empty;
        private PointF m_Center = new PointF(0, 0);
        /// <summary>
        /// m_X and m_Y mirror m_Center and are updated everywhere m_Center is written: the
        /// constructors, Center, Move, Rotate and Invert. Rectangle reads them.
        /// </summary>
        private float m_X = 0;
        private float m_Y = 0;
        private float m_Radius = 1; // 半径
        /// <summary>
        /// Angles are in degrees and are not normalised on entry, so Rotate can leave them above
        /// 360.
        /// </summary>
        private float m_StartAngle = 0; // 起点角度
        private float m_EndAngle = 0; // 终点角度
        /// <summary>
        /// Set from GetEnd in the constructors and otherwise only through the Start and End
        /// setters.
        /// </summary>
        private PointF m_Start = PointF.Empty;
        private PointF m_End = PointF.Empty;
        private Color m_Color = Color.Black;
        private float m_Width = 1;
        private float m_RealWidth = 0;
        private DashStyle m_Style = DashStyle.Solid;
        private string m_Layer = string.Empty;
        private string m_Tag = string.Empty;
        private bool m_Locked = false;
        private bool m_HighLight = false;
        private Color m_HighLightColor = Color.Yellow;
        /// <summary>
        /// Holds the colour and width saved when highlight turns on; these are restored when it
        /// turns off.
        /// </summary>
        private Color m_OriginalColor = Color.Black;
        private float m_HighLightWidth = 4;
        private float m_OriginalWidth = 1;
        private bool m_Visible = true; // 显示状态
        private bool m_Enabled = true;//可否选择
        /// <summary>
        /// Every constructor subscribes m_Info_DataChanged to this table, and the Info setter moves
        /// that subscription when the table is replaced.
        /// </summary>
        private HashtableEx m_Info = new HashtableEx();

        /// <summary>
        /// Leaves centre (0,0), radius 1 and both angles 0, with Start and End kept at PointF.Empty
        /// rather than computed by GetEnd.
        /// </summary>
        public ArcObject()
        {
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// Sets every attribute; Clone uses this overload. Start and End come from GetEnd. For
        /// example, centre (0,0), radius 2 and angles 0 and 90 give about (2,0) and (0,2).
        /// </summary>
        public ArcObject(PointF center, float radius, float startAngle, float endAngle, string name, Color color, float width, DashStyle style, string layer, bool visible, bool enabled)
        {
            m_Center = center;
            m_X = m_Center.X;
            m_Y = m_Center.Y;
            m_Radius = radius;
            m_StartAngle = startAngle;
            m_EndAngle = endAngle;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_Layer = layer;
            m_Visible = visible;
            m_Enabled = enabled;
            PointF[] endPoints = ArcObject.GetEnd(m_Center, m_Radius, m_StartAngle, m_EndAngle);
            m_Start = endPoints[0];
            m_End = endPoints[1];
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// Same as the full overload, except that Visible and Enabled keep their default of true.
        /// </summary>
        public ArcObject(PointF center, float radius, float startAngle, float endAngle, string name, Color color, float width, DashStyle style, string layer)
        {
            m_Center = center;
            m_X = m_Center.X;
            m_Y = m_Center.Y;
            m_Radius = radius;
            m_StartAngle = startAngle;
            m_EndAngle = endAngle;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_Layer = layer;
            PointF[] endPoints = ArcObject.GetEnd(m_Center, m_Radius, m_StartAngle, m_EndAngle);
            m_Start = endPoints[0];
            m_End = endPoints[1];
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// Layer stays empty, and Visible and Enabled stay true.
        /// </summary>
        public ArcObject(PointF center, float radius, float startAngle, float endAngle, string name, Color color, float width, DashStyle style)
        {
            m_Center = center;
            m_X = m_Center.X;
            m_Y = m_Center.Y;
            m_Radius = radius;
            m_StartAngle = startAngle;
            m_EndAngle = endAngle;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            PointF[] endPoints = ArcObject.GetEnd(m_Center, m_Radius, m_StartAngle, m_EndAngle);
            m_Start = endPoints[0];
            m_End = endPoints[1];
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// Colour, width and style keep their defaults of Black, 1 and Solid.
        /// </summary>
        public ArcObject(PointF center, float radius, float startAngle, float endAngle, string name)
        {
            m_Center = center;
            m_X = m_Center.X;
            m_Y = m_Center.Y;
            m_Radius = radius;
            m_StartAngle = startAngle;
            m_EndAngle = endAngle;
            m_Name = name;
            PointF[] endPoints = ArcObject.GetEnd(m_Center, m_Radius, m_StartAngle, m_EndAngle);
            m_Start = endPoints[0];
            m_End = endPoints[1];
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// Name and layer stay empty, and all drawing attributes keep their field defaults.
        /// </summary>
        public ArcObject(PointF center, float radius, float startAngle, float endAngle)
        {
            m_Center = center;
            m_X = m_Center.X;
            m_Y = m_Center.Y;
            m_Radius = radius;
            m_StartAngle = startAngle;
            m_EndAngle = endAngle;
            PointF[] endPoints = ArcObject.GetEnd(m_Center, m_Radius, m_StartAngle, m_EndAngle);
            m_Start = endPoints[0];
            m_End = endPoints[1];
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        //类名
        public string ClassName
        {
            get { return m_ClassName; }
        }

        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public PointF Center
        {
            set
            {
                // The event fires before the new value is stored, so a listener can still read the
                // old centre.
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Center = value;
                m_X = m_Center.X;
                m_Y = m_Center.Y;

                // Highlight is cleared before DataChanged is raised, so listeners already see the
                // restored colour and width.
                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
            get { return m_Center; }
        }

        public float Radius
        {
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Radius = value;

                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
            get { return m_Radius; }
        }

        public float StartAngle
        {
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_StartAngle = value;

                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
            get { return m_StartAngle; }
        }

        public float EndAngle
        {
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_EndAngle = value;

                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
            get { return m_EndAngle; }
        }

        /// <summary>
        /// No event is raised and nothing else is derived from the value assigned here.
        /// </summary>
        public PointF Start
        {
            set { m_Start = value; }
            get { return m_Start; }
        }

        public PointF End
        {
            set { m_End = value; }
            get { return m_End; }
        }

        public PointF MidPoint
        {
            get
            {
                // The angle halfway along the counter-clockwise span from start to end is used,
                // so an end below the start counts a turn further. For start 0 and end 90 with r =
                // 1, the result is about (0.707, 0.707) from the centre.
                float avgAngle = (m_StartAngle + m_EndAngle + (m_EndAngle < m_StartAngle ? 360 : 0)) / 2;
                // When the end is below the start, the wrap applies. For start 270 and end 90,
                // avgAngle is (270 + 90 + 360) / 2 = 360, which gives the point (cx + r, cy).
                double avgArc = Math.PI * avgAngle / 180;
                double sin = Math.Sin(avgArc);
                double cos = Math.Cos(avgArc);
                double dx = m_Radius * cos;
                double dy = m_Radius * sin;
                return new PointF(m_Center.X + (float)dx, m_Center.Y + (float)dy);
            }
        }

        public float Cx
        {
            get { return m_Center.X; }
        }

        public float Cy
        {
            get { return m_Center.Y; }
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

        public string Name
        {
            get { return m_Name; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Name = value;

                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public Color Color
        {
            get { return m_Color; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                // This setter leaves highlight on. While highlighted, the value written here is
                // replaced by the saved original colour once highlight turns off.
                m_Color = value;

                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public float Width
        {
            get { return m_Width; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                // Like Color, this setter leaves highlight on, so a width set while highlighted is
                // replaced by the saved width on un-highlight.
                m_Width = value;

                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public float RealWidth
        {
            get { return m_RealWidth; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_RealWidth = value;

                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public DashStyle Style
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

                if (m_HighLight == true) HighLight = false;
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

                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public bool Locked
        {
            get { return m_Locked; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Locked = value;

                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public RectangleF Rectangle
        {
            get
            {
                // The box always spans the full circle, whatever the angles are. For centre (10,5)
                // and radius 2, location is (8,7) and size is 4 by 4.
                PointF location = new PointF(m_X - m_Radius, m_Y + m_Radius);
                SizeF size = new SizeF(2 * m_Radius, 2 * m_Radius);
                RectangleF rect = new RectangleF(location, size);
                return rect;
            }
        }

        /// <summary>
        /// 附加信息
        /// </summary>
        public HashtableEx Info
        {
            // A table assigned here takes over the subscription, so its changes are forwarded as
            // DataChanged.
            set
            {
                // A new delegate for the same method and target compares equal to the one added
                // earlier, so this removes the old table's forwarding. Assigning null is accepted
                // and leaves no subscription.
                if (m_Info != null) m_Info.DataChanged -= new EventHandler(m_Info_DataChanged);
                m_Info = value;
                if (m_Info != null) m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
            }
            get { return m_Info; }
        }

        /// <summary>
        /// 是否高亮
        /// </summary>
        public bool HighLight
        {
            get { return m_HighLight; }
            set
            {
                // The previous state is captured before it is overwritten, because the decision to
                // save the originals depends on it.
                bool wasHighLight = m_HighLight;
                m_HighLight = value;

                if (m_HighLight == true)
                {
                    // Colour and width are saved only when highlight was off before, so setting
                    // HighLight to true twice does not overwrite the saved originals with the
                    // highlight colour and width.
                    if (!wasHighLight)
                    {
                        m_OriginalColor = m_Color;
                        m_OriginalWidth = m_Width;
                    }

                    // For example, a Red arc of width 2 becomes Yellow with width 4, and turning
                    // highlight off returns it to Red with width 2.
                    m_Color = m_HighLightColor;
                    m_Width = m_HighLightWidth;
                }
                else
                {
                    // Restores whatever was saved last. Setters in this class call this only while
                    // highlight is on, so for those calls a save has already happened.
                    m_Color = m_OriginalColor;
                    m_Width = m_OriginalWidth;
                }
            }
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

        //已知圆心坐标、半径、起始角度、终止角度，求弧段起止点坐标
        public static PointF[] GetEnd(PointF center, float radius, float startAngle, float endAngle)
        {
            // Degrees become radians, and each end is centre + radius·(cos, sin). With centre
            // (1,1), radius 2, start 180 and end 270, this gives about (-1,1) and (1,-1).
            double sAngle = Math.PI * startAngle / 180;
            double eAngle = Math.PI * endAngle / 180;
            double sSin = Math.Sin(sAngle);
            double sCos = Math.Cos(sAngle);
            double eSin = Math.Sin(eAngle);
            double eCos = Math.Cos(eAngle);
            double sx = radius * sCos;
            double sy = radius * sSin;
            double ex = radius * eCos;
            double ey = radius * eSin;
            PointF start = new PointF(center.X + (float)sx, center.Y + (float)sy);
            PointF end = new PointF(center.X + (float)ex, center.Y + (float)ey);
            return new PointF[] { start, end };
        }

        public float GetLength()
        {
            // Uses the absolute difference of the two angles in degrees, scaled by 2πr/360. Start
            // 30, end 90 and r = 2 give 60°, about 2.094. Start 300 and end 30 give 270°, about
            // 9.42.
            float offAngle = m_EndAngle - m_StartAngle;
            if (m_StartAngle > m_EndAngle) offAngle = m_StartAngle - m_EndAngle;
            return (float)(2 * Math.PI * m_Radius * offAngle / 360);
        }

        //克隆
        public ArcObject Clone()
        {
            // Going through the full constructor recomputes Start and End from the angles; Id is
            // not copied. The setters below run on an object with no handlers attached yet, so
            // they raise no events.
            ArcObject arc = new ArcObject(m_Center, m_Radius, m_StartAngle, m_EndAngle, m_Name, m_Color, m_Width, m_Style, m_Layer, m_Visible, m_Enabled);
            arc.RealWidth = m_RealWidth;
            arc.Tag = m_Tag;
            arc.Locked = m_Locked;
            arc.Info = m_Info.Clone();
            return arc;
        }

        public void CopyData(ArcObject arc)
        {
            // Copies attributes only, not centre, radius, angles, Id, Visible, Enabled or
            // highlight state. Fields are written directly, so no setter events or highlight
            // clearing occur. Info goes through its property so the subscription follows the new
            // table.
            m_Name = arc.Name;
            m_Color = arc.Color;
            m_Width = arc.Width;
            m_RealWidth = arc.RealWidth;
            m_Style = arc.Style;
            m_Layer = arc.Layer;
            m_Tag = arc.Tag;
            m_Locked = arc.Locked;
            Info = arc.Info.Clone();
        }

        //移动
        public void Move(float x, float y)
        {
            // A zero offset on both axes leaves everything untouched. Otherwise, centre (1,2)
            // moved by (3,-1) becomes (4,1). No events are raised.
            if (x != 0 || y != 0)
            {
                m_Center = new PointF(m_Center.X + x, m_Center.Y + y);
                m_X = m_Center.X;
                m_Y = m_Center.Y;
            }
        }

        public ArcObject Copy(float x, float y)
        {
            // Returns a clone offset by (x, y) and leaves this arc unchanged.
            ArcObject newArc1 = Clone();
            newArc1.Move(x, y);
            return newArc1;
        }

        //旋转
        public void Rotate(PointF center, float angle)
        {
            // The centre is turned about the given point by DrawingPanel.GetRotatedPoint, and both
            // angles shift by the same amount without wrapping, so 350 plus 30 gives 380. No
            // events are raised.
            m_Center = DrawingPanel.GetRotatedPoint(m_Center, center, angle);
            m_X = m_Center.X;
            m_Y = m_Center.Y;
            m_StartAngle += angle;
            m_EndAngle += angle;
        }

        /// <summary>
        /// 根据镜像线段移动及反转圆弧段
        /// </summary>
        /// <param name="line">镜像线段</param>
        public void Invert(LineObject line)
        {
            // Works on copies of the centre and the two end points and writes the centre back at
            // the end. If the line is neither horizontal nor vertical, no branch runs, so the
            // centre and angles keep their values.
            float x = m_Center.X;
            float y = m_Center.Y;

            //求镜像前的起始点
            PointF startPt = new PointF(m_Center.X + m_Radius, m_Center.Y);
            // The ends are found by turning the angle-0 point (cx + r, cy) about the centre
            // through the start and end angles.
            PointF startPt1 = DrawingPanel.GetRotatedPoint(startPt, m_Center, m_StartAngle);
            PointF endPt1 = DrawingPanel.GetRotatedPoint(startPt, m_Center, m_EndAngle);

            float x1 = startPt1.X;
            float y1 = startPt1.Y;
            float x2 = endPt1.X;
            float y2 = endPt1.Y;

            //水平
            if (line.IsHorizontal)
            {
                //镜像前起始点进行坐标偏移（向原点移动）
                y -= line.Start.Y;
                // Shifting, negating and shifting back gives y' = 2·Ly − y. For a line at y = 5
                // and a centre y of 2, the steps are 2 − 5 = −3, then 3, then 8.
                y1 -= line.Start.Y;
                y2 -= line.Start.Y;

                //沿X轴镜像
                y = -y;
                y1 = -y1;
                y2 = -y2;

                //偏移回镜像前位置
                y += line.Start.Y;
                y1 += line.Start.Y;
                y2 += line.Start.Y;

                //中心
                PointF center = new PointF(x, y);

                //新起始点相对于新圆心的角度
                LineObject xx = new LineObject(center, new PointF(x1, y1));
                LineObject xy = new LineObject(center, new PointF(x2, y2));
                // The new angles are read by LineObject.GetAngle for the mirrored end points about
                // the mirrored centre.
                float angle_mir_1 = xx.GetAngle(center);
                float angle_mir_2 = xy.GetAngle(center);

                // When the original angle is exactly 0, the mirrored value is taken as 360 instead
                // of the value GetAngle returned; the vertical branch has no such step.
                if (m_StartAngle == 0f) angle_mir_1 = 360f;
                if (m_EndAngle == 0f) angle_mir_2 = 360f;

                // Whichever mirrored angle is smaller becomes the start, and the larger becomes
                // the end.
                if (angle_mir_1 < angle_mir_2)
                {
                    m_StartAngle = angle_mir_1;
                    m_EndAngle = angle_mir_2;
                }
                else
                {
                    m_StartAngle = angle_mir_2;
                    m_EndAngle = angle_mir_1;
                }

                // At most one 360 is subtracted, and a value of exactly 360 is kept.
                if (m_StartAngle > 360) m_StartAngle -= 360;
                if (m_EndAngle > 360) m_EndAngle -= 360;
            }
            //垂直
            else if (line.IsVertical)
            {
                // The same shift, negate and shift-back gives x' = 2·Lx − x. For a line at x = 4
                // and a centre x of 1, the result is 7.
                x -= line.Start.X;
                x1 -= line.Start.X;
                x2 -= line.Start.X;

                //沿Y轴镜像
                x = -x;
                x1 = -x1;
                x2 = -x2;

                x += line.Start.X;
                x1 += line.Start.X;
                x2 += line.Start.X;

                //中心
                PointF center = new PointF(x, y);

                //新起始点相对于新圆心的角度
                LineObject xx = new LineObject(center, new PointF(x1, y1));
                LineObject xy = new LineObject(center, new PointF(x2, y2));
                float angle_mir_1 = xx.GetAngle(center);
                float angle_mir_2 = xy.GetAngle(center);

                // Applies the same smaller-first ordering as the horizontal branch.
                if (angle_mir_1 < angle_mir_2)
                {
                    m_StartAngle = angle_mir_1;
                    m_EndAngle = angle_mir_2;
                }
                else
                {
                    m_StartAngle = angle_mir_2;
                    m_EndAngle = angle_mir_1;
                }
                if (m_StartAngle > 360) m_StartAngle -= 360;
                if (m_EndAngle > 360) m_EndAngle -= 360;
            }

            // m_Center, m_X and m_Y receive the mirrored centre. The stored Start and End
            // points are not written here.
            m_Center = new PointF(x, y);
            m_X = x;
            m_Y = y;
        }

        /// <summary>
        /// Forwards a change inside the Info table as DataChanged, first clearing highlight as the
        /// geometry setters do. No BeforeDataChange is raised, because the table has already
        /// changed by the time this runs.
        /// </summary>
        private void m_Info_DataChanged(object sender, EventArgs e)
        {
            if (m_HighLight == true) HighLight = false;
            if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
        }
    }
}
