/*
 * Models an axis-aligned rectangle in a Y-up drawing space, stored as a top-left corner and a
 * size, with line, fill, hatching, diagonal and cross-line styling plus name, layer, tag and an
 * info table. Corners, edges, center and the trapezoid pieces are computed on demand from those
 * two fields, while four LineObject sides are cached and rebuilt by SetSide after geometry
 * changes. Many setters raise BeforeDataChange, write the field and raise DataChanged, and several
 * also end a highlight in between; edits inside the info table reach DataChanged through a
 * subscribed handler. Geometry queries cover containment, crossing, intersection, grid division,
 * rotation and mirroring, and the shape converts to polygon or line objects.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;


namespace SYRALIO
{
    //==================================================================================================
    /// <summary>
    /// 矩形物件
    /// </summary>
    public class RectangleObject
    {
        /// <summary>
        /// Raised by setters before a field is written, so a listener can record the prior state.
        /// HighLight, Visible, Enabled, Id, the four hatching setters, Move, Invert, CopyData and
        /// the Info setter never raise it, and edits inside the info table raise only DataChanged.
        /// </summary>
        public event EventHandler BeforeDataChange;     // 資料改變之前  
        /// <summary>
        /// Raised after the new value is stored and after any highlight has been cleared, so
        /// listeners see the final state. Rotate raises it twice, once for LeftTop and once for
        /// Size, and m_Info_DataChanged raises it for edits inside the info table.
        /// </summary>
        public event EventHandler DataChanged;          // 資料已改變 

        /// <summary>
        /// ClassName returns this public field; because the field is writable, assigning it changes
        /// what ClassName reports for this one instance.
        /// </summary>
        public string m_ClassName = "RectangleObject";
        /// <summary>
        /// Stays -1 until a caller sets Id; no constructor, Clone or CopyData writes it, so a clone
        /// starts at -1 as well.
        /// </summary>
        private int m_Id = -1;
        /// <summary>
        /// Y grows upward in this class: this point is the top edge, and the bottom edge is
        /// m_LeftTop.Y minus m_Size.Height. Example: LeftTop (0,4) with size 4x2 covers X from 0 to
        /// 4 and Y from 2 to 4.
        /// </summary>
        private System.Drawing.PointF m_LeftTop = new PointF();
        /// <summary>
        /// Width extends toward +X and Height toward -Y from m_LeftTop; every corner, edge value,
        /// center and measure is derived from these two fields, and only m_Side caches anything
        /// derived from them.
        /// </summary>
        private System.Drawing.SizeF m_Size = new SizeF();
        private string m_Name = string.Empty;
        /// <summary>
        /// While the highlight is on, this and m_Width hold the highlight color and width; the
        /// values to restore sit in m_OriginalColor and m_OriginalWidth.
        /// </summary>
        private System.Drawing.Color m_Color = Color.Black;
        private float m_Width = 1.0f;
        private System.Drawing.Drawing2D.DashStyle m_Style = DashStyle.Solid;
        private string m_Layer = string.Empty;
        private string m_Tag = string.Empty;    // 標籤
        private bool m_Locked = false;  // 資料是否被鎖住不能修改
        private bool m_HighLight = false;
        /// <summary>
        /// Applied to m_Color and m_Width by HighLight = true; no member of this class changes
        /// these two.
        /// </summary>
        private Color m_HighLightColor = Color.Yellow;
        /// <summary>
        /// Written only when the highlight turns on and read when it turns off; before any
        /// highlight they hold Black and 1.0, which is what turning the highlight off writes back
        /// in that case.
        /// </summary>
        private Color m_OriginalColor = Color.Black;
        private float m_HighLightWidth = 4.0f;
        private float m_OriginalWidth = 1.0f;
        private bool m_IsFill = false;
        private Color m_FillColor = Color.Black;
        private bool m_IsHatching = false;
        private HatchStyle m_HatchingStyle = HatchStyle.Cross;   // 陰影方式
        private Color m_HatchingForeColor = Color.Black;  // 陰影線顏色
        private Color m_HatchingBackColor = Color.White;  // 陰影背景顏色
        private bool m_ShowCrossLine = false;
        private bool m_ShowUpwardLine = false;
        private bool m_ShowDownwardLine = false;
        /// <summary>
        /// The Color setter also writes this field, so CrossColor has to be set after Color for the
        /// diagonals to keep a different color.
        /// </summary>
        private Color m_CrossColor = Color.Black;       // 對角線顏色
        private float m_CrossWidth = 0.5f;              // 對角線寬度
        private DashStyle m_CrossStyle = DashStyle.Solid;     // 對角線風格 
        private bool m_ShowTestudinal = false;
        private Color m_TestudinalColor = Color.Black;    // 橫豎線顏色
        private float m_TestudinalWidth = 1.0f;           // 橫豎線寬度
        private System.Drawing.Drawing2D.DashStyle m_TestudinalStyle = DashStyle.Solid;  // 橫豎線風格 
        private bool m_Visible = true;
        private bool m_Enabled = true;
        /// <summary>
        /// Every constructor subscribes m_Info_DataChanged to this table, so an edit inside it
        /// surfaces as this object's DataChanged; the Info setter moves that subscription when the
        /// table is replaced.
        /// </summary>
        private HashtableEx m_Info = new HashtableEx();
        /// <summary>
        /// Cached edges, indexed 0 bottom, 1 right, 2 top, 3 left, which TopSide, BottomSide,
        /// LeftSide and RightSide rely on. The constructors, SetSide and every member that moves or
        /// resizes the rectangle rebuild them.
        /// </summary>
        private LineObject[] m_Side = null;    // 4 side

        //-------------------------------------------------------------
        /// <summary>
        /// 建構矩形物件
        /// </summary>
        public RectangleObject()
        {
            // This constructor leaves m_Side null and the geometry at the origin with zero size.
            // TopSide, IsSquare, the trapezoids, Contains, HasCrossPoint and the other side
            // readers need SetSide to have run first, through Rectangle, Points, LeftTop, Size,
            // Move with a non-zero offset, Invert or a direct SetSide call; Move(0,0) skips
            // SetSide.
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        //-------------------------------------------------------------
        /// <summary>
        /// 建構矩形物件
        /// </summary>
        /// <param name="leftTop">左上角點座標</param>
        /// <param name="size">長與寬</param>
        /// <param name="name">物件名稱</param>
        /// <param name="color">物件顏色</param>
        /// <param name="width">線寬</param>
        /// <param name="style">顯示風格</param>
        /// <param name="isFill">是否填滿</param>
        /// <param name="fillColor">填滿顏色</param>
        /// <param name="layer">所屬的 Layer 名稱</param>
        /// <param name="visible">是否可看到</param>
        /// <param name="enabled">是否啟用</param>
        public RectangleObject(System.Drawing.PointF leftTop, System.Drawing.SizeF size,
            string name, System.Drawing.Color color, float width, System.Drawing.Drawing2D.DashStyle style,
            bool isFill, System.Drawing.Color fillColor, string layer, bool visible, bool enabled)
        {
            // This constructor and the next three write the fields and build the sides inline
            // rather than calling SetSide. Their side 2 runs from the left-top corner to the
            // right-top corner, while SetSide runs the top side from right-top to left-top, so the
            // Start and End of TopSide depend on which constructor was used. IsSide accepts either
            // direction.
            m_LeftTop = leftTop;
            m_Size = size;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_IsFill = isFill;
            m_FillColor = fillColor;
            m_Layer = layer;
            m_Visible = visible;
            m_Enabled = enabled;

            // Bottom corners subtract the height because Y grows upward. Example: leftTop (1,5)
            // and size 3x2 give corners (1,5), (1,3), (4,3) and (4,5).
            PointF leftTopPoint = new PointF(m_LeftTop.X, m_LeftTop.Y);
            PointF leftBottomPoint = new PointF(m_LeftTop.X, m_LeftTop.Y - m_Size.Height);
            PointF rightBottomPoint = new PointF(m_LeftTop.X + m_Size.Width, m_LeftTop.Y - m_Size.Height);
            PointF rightTopPoint = new PointF(m_LeftTop.X + m_Size.Width, m_LeftTop.Y);

            m_Side = new LineObject[4];
            // The index order bottom, right, top, left is the order that BottomSide, RightSide,
            // TopSide and LeftSide read.
            m_Side[0] = new LineObject(leftBottomPoint, rightBottomPoint);
            m_Side[1] = new LineObject(rightBottomPoint, rightTopPoint);
            m_Side[2] = new LineObject(leftTopPoint, rightTopPoint);
            m_Side[3] = new LineObject(leftBottomPoint, leftTopPoint);
            // The table subscription comes last, after the fields and sides are set, so a handler
            // run never sees a half-built rectangle.
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        //-------------------------------------------------------------
        /// <summary>
        /// 建構矩形物件
        /// </summary>
        /// <param name="leftTop">左上角點座標</param>
        /// <param name="size">長與寬</param>
        /// <param name="name">物件名稱</param>
        /// <param name="color">物件顏色</param>
        /// <param name="width">線寬</param>
        /// <param name="style">顯示風格</param>
        /// <param name="layer">所屬的 Layer 名稱</param>
        /// <param name="visible">是否可看到</param>
        /// <param name="enabled">是否啟用</param>
        public RectangleObject(System.Drawing.PointF leftTop, System.Drawing.SizeF size,
            string name, System.Drawing.Color color, float width, System.Drawing.Drawing2D.DashStyle style,
            string layer, bool visible, bool enabled)
        {
            // Same inline build without the fill arguments: IsFill stays false and FillColor stays
            // Black.
            m_LeftTop = leftTop;
            m_Size = size;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_Layer = layer;
            m_Visible = visible;
            m_Enabled = enabled;

            PointF leftTopPoint = new PointF(m_LeftTop.X, m_LeftTop.Y);
            PointF leftBottomPoint = new PointF(m_LeftTop.X, m_LeftTop.Y - m_Size.Height);
            PointF rightBottomPoint = new PointF(m_LeftTop.X + m_Size.Width, m_LeftTop.Y - m_Size.Height);
            PointF rightTopPoint = new PointF(m_LeftTop.X + m_Size.Width, m_LeftTop.Y);

            m_Side = new LineObject[4];
            m_Side[0] = new LineObject(leftBottomPoint, rightBottomPoint);
            m_Side[1] = new LineObject(rightBottomPoint, rightTopPoint);
            m_Side[2] = new LineObject(leftTopPoint, rightTopPoint);
            m_Side[3] = new LineObject(leftBottomPoint, leftTopPoint);
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        //-------------------------------------------------------------
        /// <summary>
        /// 建構矩形物件
        /// </summary>
        /// <param name="leftTop">左上角點座標</param>
        /// <param name="size">長與寬</param>
        /// <param name="name">物件名稱</param>
        /// <param name="color">物件顏色</param>
        /// <param name="width">線寬</param>
        /// <param name="style">顯示風格</param>
        /// <param name="isFill">是否填滿</param>
        /// <param name="fillColor">填滿顏色</param>
        /// <param name="layer">所屬的 Layer 名稱</param>
        public RectangleObject(System.Drawing.PointF leftTop, System.Drawing.SizeF size,
            string name, System.Drawing.Color color, float width, System.Drawing.Drawing2D.DashStyle style,
            bool isFill, System.Drawing.Color fillColor, string layer)
        {
            // Visible and Enabled keep their default of true in this overload.
            m_LeftTop = leftTop;
            m_Size = size;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_IsFill = isFill;
            m_FillColor = fillColor;
            m_Layer = layer;

            PointF leftTopPoint = new PointF(m_LeftTop.X, m_LeftTop.Y);
            PointF leftBottomPoint = new PointF(m_LeftTop.X, m_LeftTop.Y - m_Size.Height);
            PointF rightBottomPoint = new PointF(m_LeftTop.X + m_Size.Width, m_LeftTop.Y - m_Size.Height);
            PointF rightTopPoint = new PointF(m_LeftTop.X + m_Size.Width, m_LeftTop.Y);

            m_Side = new LineObject[4];
            m_Side[0] = new LineObject(leftBottomPoint, rightBottomPoint);
            m_Side[1] = new LineObject(rightBottomPoint, rightTopPoint);
            m_Side[2] = new LineObject(leftTopPoint, rightTopPoint);
            m_Side[3] = new LineObject(leftBottomPoint, leftTopPoint);
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        //-------------------------------------------------------------
        /// <summary>
        /// 建構矩形物件
        /// </summary>
        /// <param name="leftTop">左上角點座標</param>
        /// <param name="size">長與寬</param>
        /// <param name="name">物件名稱</param>
        /// <param name="color">物件顏色</param>
        /// <param name="width">線寬</param>
        /// <param name="style">顯示風格</param>
        /// <param name="layer">所屬的 Layer 名稱</param>
        public RectangleObject(System.Drawing.PointF leftTop, System.Drawing.SizeF size,
            string name, System.Drawing.Color color, float width, System.Drawing.Drawing2D.DashStyle style,
            string layer)
        {
            // No fill or visibility arguments: those keep their defaults. Intersect builds its
            // result with this overload, passing an empty name.
            m_LeftTop = leftTop;
            m_Size = size;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_Layer = layer;

            PointF leftTopPoint = new PointF(m_LeftTop.X, m_LeftTop.Y);
            PointF leftBottomPoint = new PointF(m_LeftTop.X, m_LeftTop.Y - m_Size.Height);
            PointF rightBottomPoint = new PointF(m_LeftTop.X + m_Size.Width, m_LeftTop.Y - m_Size.Height);
            PointF rightTopPoint = new PointF(m_LeftTop.X + m_Size.Width, m_LeftTop.Y);

            m_Side = new LineObject[4];
            m_Side[0] = new LineObject(leftBottomPoint, rightBottomPoint);
            m_Side[1] = new LineObject(rightBottomPoint, rightTopPoint);
            m_Side[2] = new LineObject(leftTopPoint, rightTopPoint);
            m_Side[3] = new LineObject(leftBottomPoint, leftTopPoint);
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        //-------------------------------------------------------------
        /// <summary>
        /// 建構矩形物件
        /// </summary>
        /// <param name="leftTop">左上角點座標</param>
        /// <param name="size">長與寬</param>
        /// <param name="name">物件名稱</param>
        /// <param name="color">物件顏色</param>
        /// <param name="width">線寬</param>
        public RectangleObject(System.Drawing.PointF leftTop, System.Drawing.SizeF size,
            string name, System.Drawing.Color color, float width, System.Drawing.Drawing2D.DashStyle style)
        {
            // From here on the constructors call SetSide, so TopSide runs from the right-top
            // corner to the left-top corner, and the layer stays empty.
            m_LeftTop = leftTop;
            m_Size = size;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            SetSide();
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        //-------------------------------------------------------------
        /// <summary>
        /// 建構矩形物件
        /// </summary>
        /// <param name="leftTop">左上角點座標</param>
        /// <param name="size">長與寬</param>
        public RectangleObject(System.Drawing.PointF leftTop, System.Drawing.SizeF size, string name)
        {
            // Color, width and style keep their defaults of Black, 1.0 and Solid.
            m_LeftTop = leftTop;
            m_Size = size;
            m_Name = name;
            SetSide();
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        //-------------------------------------------------------------
        /// <summary>
        /// 建構矩形物件
        /// </summary>
        /// <param name="leftTop">左上角點座標</param>
        /// <param name="size">長與寬</param>
        public RectangleObject(System.Drawing.PointF leftTop, System.Drawing.SizeF size)
        {
            // The name stays empty. GetDivided and the circle and arc IsInside overloads use this
            // overload for the rectangles they build.
            m_LeftTop = leftTop;
            m_Size = size;
            SetSide();
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        //-------------------------------------------------------------
        /// <summary>
        /// 建構矩形物件
        /// </summary>
        /// <param name="rect">Rectangle 矩形物件</param>
        public RectangleObject(System.Drawing.RectangleF rect)
        {
            // rect.Location becomes the top-left corner in this class's Y-up sense, so rect.Y
            // becomes Top and the shape reaches down to rect.Y - rect.Height, not to rect.Bottom.
            // Example: RectangleF(0, 4, 4, 2) gives a shape spanning Y from 2 to 4.
            m_LeftTop = rect.Location;
            m_Size = rect.Size;
            SetSide();
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 物件類別名稱
        /// </summary>
        public string ClassName
        {
            get
            {
                return m_ClassName;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 物件 ID
        /// </summary>
        public int Id
        {
            get
            {
                return m_Id;
            }
            set
            {
                m_Id = value;
            }
        }


        //--------------------------------------------------------------
        /// <summary>
        /// 矩形物件
        /// </summary>
        public RectangleF Rectangle
        {
            get
            {
                // The returned RectangleF uses the top-left point as its Y. Its own Top therefore
                // equals this object's Top, but its Bottom (Y + Height) lies above the shape
                // instead of at this object's Bottom. IsInside reads Left, Top, Width and Height
                // from it and subtracts the height itself.
                return new RectangleF(m_LeftTop, m_Size);
            }
            set
            {
                // This setter writes the fields directly and then rebuilds the sides.
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                // Location and Size are taken as they are, in the same Y-up reading as the
                // RectangleF constructor.
                m_LeftTop = value.Location;
                m_Size = value.Size;
                // SetSide has to follow the field writes so the cached sides already match when
                // DataChanged listeners read them.
                SetSide();

                // Assigning HighLight false writes the saved color and width back, so a geometry
                // change ends any highlight before DataChanged fires.
                if (m_HighLight)
                    HighLight = false;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 四個點(左上角，左下角，右下角，右上角)
        /// </summary>
        public System.Drawing.PointF[] Points
        {
            get
            {
                // Corners go left-top, left-bottom, right-bottom, right-top, which is
                // counterclockwise with Y upward. SetSide, the crossing count in IsInsideOrOnline,
                // ToPolygonObject, GetExternalCorner and PointString all rely on this order. A new
                // array is built on each read, so writing into it changes nothing here.
                System.Drawing.PointF[] points = new System.Drawing.PointF[4];
                points[0] = new System.Drawing.PointF(m_LeftTop.X, m_LeftTop.Y);
                points[1] = new System.Drawing.PointF(m_LeftTop.X,
                    m_LeftTop.Y - m_Size.Height);
                points[2] = new System.Drawing.PointF(m_LeftTop.X + m_Size.Width,
                 m_LeftTop.Y - m_Size.Height);
                points[3] = new System.Drawing.PointF(m_LeftTop.X + m_Size.Width, m_LeftTop.Y);

                return points;
            }
            set
            {
                // An array of any other length is ignored: no field changes and no event is
                // raised.
                if (value.Length == 4)
                {
                    // Only the bounding box of the four points is kept, so a tilted quadrilateral
                    // becomes the axis-aligned box around it. Example: (0,0), (4,0), (4,3), (0,3)
                    // in any order yields LeftTop (0,3) and size 4x3.
                    float minX = float.MaxValue;
                    float maxX = float.MinValue;
                    float minY = float.MaxValue;
                    float maxY = float.MinValue;
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (value[i].X < minX)
                            minX = value[i].X;
                        if (value[i].X > maxX)
                            maxX = value[i].X;
                        if (value[i].Y < minY)
                            minY = value[i].Y;
                        if (value[i].Y > maxY)
                            maxY = value[i].Y;
                    }
                    // A sentinel survives only when every comparison failed, as happens when all X
                    // values or all Y values are NaN; in that case nothing is written and no event
                    // is raised.
                    if (!minX.Equals(float.MaxValue) && !maxX.Equals(float.MinValue) &&
                        !minY.Equals(float.MaxValue) && !maxY.Equals(float.MinValue))
                    {
                        if (BeforeDataChange != null)
                            BeforeDataChange(this, EventArgs.Empty);

                        // maxY becomes the top because Y grows upward here.
                        m_LeftTop = new System.Drawing.PointF(minX, maxY);
                        m_Size = new System.Drawing.SizeF(maxX - minX, maxY - minY);
                        SetSide();

                        if (m_HighLight)
                            HighLight = false;

                        if (DataChanged != null)
                            DataChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 左上角點座標
        /// </summary>
        public System.Drawing.PointF LeftTop
        {
            get
            {
                return m_LeftTop;
            }
            set
            {
                // The size is kept, so the whole rectangle moves to the new corner and SetSide
                // rebuilds the sides there.
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_LeftTop = value;
                SetSide();

                if (m_HighLight)
                    HighLight = false;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// 左上角點 X 座標
        /// </summary>
        public float X
        {
            get
            {
                return m_LeftTop.X;
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// 左上角點 Y 座標
        /// </summary>
        public float Y
        {
            get
            {
                return m_LeftTop.Y;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 右上角點座標
        /// </summary>
        public System.Drawing.PointF RightTop
        {
            get
            {
                return new System.Drawing.PointF(m_LeftTop.X + m_Size.Width, m_LeftTop.Y);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        ///  左下角點座標
        /// </summary>
        public System.Drawing.PointF LeftBottom
        {
            get
            {
                return new System.Drawing.PointF(m_LeftTop.X,
                    m_LeftTop.Y - m_Size.Height);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        ///  右下角點座標
        /// </summary>
        public System.Drawing.PointF RightBottom
        {
            get
            {
                return new System.Drawing.PointF(m_LeftTop.X + m_Size.Width,
                  m_LeftTop.Y - m_Size.Height);
            }
        }



        //--------------------------------------------------------------
        /// <summary>
        /// 上
        /// </summary>
        public float Top
        {
            get
            {
                // With LeftTop (0,4) and size 4x2, Top is 4, Bottom 2, Left 0 and Right 4; Top is
                // the larger Y whenever Height is positive.
                return m_LeftTop.Y;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 下
        /// </summary>
        public float Bottom
        {
            get
            {
                return m_LeftTop.Y - m_Size.Height;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 左
        /// </summary>
        public float Left
        {
            get
            {
                return m_LeftTop.X;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 右
        /// </summary>
        public float Right
        {
            get
            {
                return m_LeftTop.X + m_Size.Width;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 中心點座標
        /// </summary>
        public System.Drawing.PointF Center
        {
            get
            {
                // Example: LeftTop (0,4) and size 4x2 give center (2,3).
                return new System.Drawing.PointF(m_LeftTop.X + m_Size.Width / 2.0f,
                    m_LeftTop.Y - m_Size.Height / 2.0f);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 中心點 X 座標值
        /// </summary>
        public float Cx
        {
            get
            {
                // Cx and Cy each compute the full Center point and keep one coordinate.
                return Center.X;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 中心點 Y 座標值
        /// </summary>
        public float Cy
        {
            get
            {
                return Center.Y;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 矩形的四個邊
        /// </summary>
        public LineObject[] Side
        {
            get
            {
                // Returns the cached array itself, not a copy. Writing into it or into its
                // LineObjects changes what Contains, HasCrossPoint, IsSide and the other side
                // queries see, until the next SetSide replaces the array. It is null on a
                // default-constructed object before SetSide has run.
                return m_Side;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 矩形的四個邊 
        /// </summary>
        public List<LineObject> SideList
        {
            get
            {
                // The list is new on each read, but it holds the same LineObject instances as the
                // cached array.
                return Side.ToList();
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 上邊
        /// </summary>
        public LineObject TopSide
        {
            get
            {
                // Index 2 is the top edge whenever Height is non-zero. With zero Height, SetSide
                // starts its walk at the left-top corner, so index 2 holds the zero-length segment
                // at the right end instead.
                return m_Side[2];
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 下邊
        /// </summary>
        public LineObject BottomSide
        {
            get
            {
                return m_Side[0];
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 左邊
        /// </summary>
        public LineObject LeftSide
        {
            get
            {
                return m_Side[3];
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 右邊
        /// </summary>
        public LineObject RightSide
        {
            get
            {
                return m_Side[1];
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 朝上的對角線
        /// </summary>
        public LineObject DiagonalUpward
        {
            get
            {
                // A new LineObject is built on each read from left-bottom to right-top; it is not
                // part of m_Side, so the side queries never consider it.
                return new LineObject(LeftBottom, RightTop);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 朝下的對角線
        /// </summary>
        public LineObject DiagonalDownward
        {
            get
            {
                return new LineObject(LeftTop, RightBottom);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 上三角形
        /// </summary>
        public PolygonObject TopTrapezoid
        {
            get
            {
                // The four Trapezoid properties split the rectangle along 45-degree lines from
                // each corner, the way a hip roof divides a plan, and each returns one piece. For
                // a square the four lines meet at Center, so every piece is a triangle with Center
                // as its apex.
                if (IsSquare)
                {
                    PointF[] points = new PointF[3];
                    points[0] = LeftTop;
                    points[1] = RightTop;
                    points[2] = Center;
                    return new PolygonObject(points);
                }
                else
                {
                    // When wider than tall, the corner lines meet at two points on the horizontal
                    // center line, half the height in from each end, so the top and bottom pieces
                    // are trapezoids and the side pieces triangles. Taking GetLength as a side's
                    // length, a 10x4 rectangle at LeftTop (0,4) gives (0,4), (10,4), (8,2), (2,2).
                    if (IsLandscape)
                    {
                        PointF[] points = new PointF[4];
                        points[0] = LeftTop;
                        points[1] = RightTop;
                        points[2] = new PointF(Right - RightSide.GetLength() / 2.0f, Cy);
                        points[3] = new PointF(Left + LeftSide.GetLength() / 2.0f, Cy);
                        return new PolygonObject(points);
                    }
                    else
                    {
                        // When taller than wide, the top piece is a triangle whose apex sits on
                        // the vertical center line, half the width below Top. Example: a 4x10
                        // rectangle at LeftTop (0,10) gives (0,10), (4,10), (2,8).
                        PointF[] points = new PointF[3];
                        points[0] = LeftTop;
                        points[1] = RightTop;
                        points[2] = new PointF(Cx, Top - TopSide.GetLength() / 2.0f);
                        return new PolygonObject(points);
                    }
                }
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 下三角形
        /// </summary>
        public PolygonObject BottomTrapezoid
        {
            get
            {
                if (IsSquare)
                {
                    // The bottom piece mirrors the top one and starts at RightBottom. For a square
                    // at LeftTop (0,4) with size 4x4 the points are (4,0), (0,0), (2,2).
                    PointF[] points = new PointF[3];
                    points[0] = RightBottom;
                    points[1] = LeftBottom;
                    points[2] = Center;
                    return new PolygonObject(points);
                }
                else
                {
                    if (IsLandscape)
                    {
                        // Landscape case: for the 10x4 rectangle at LeftTop (0,4) the piece is
                        // (10,0), (0,0), (2,2), (8,2), sharing its inner edge with the top piece.
                        PointF[] points = new PointF[4];
                        points[0] = RightBottom;
                        points[1] = LeftBottom;
                        points[2] = new PointF(Left + LeftSide.GetLength() / 2.0f, Cy);
                        points[3] = new PointF(Right - RightSide.GetLength() / 2.0f, Cy);
                        return new PolygonObject(points);
                    }
                    else
                    {
                        PointF[] points = new PointF[3];
                        points[0] = RightBottom;
                        points[1] = LeftBottom;
                        // Portrait case: the apex is half the width above Bottom. For the 4x10
                        // rectangle at LeftTop (0,10) the piece is (4,0), (0,0), (2,2).
                        points[2] = new PointF(Cx, Bottom + BottomSide.GetLength() / 2.0f);
                        return new PolygonObject(points);
                    }
                }
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 左三角形
        /// </summary>
        public PolygonObject LeftTrapezoid
        {
            get
            {
                if (IsSquare)
                {
                    // The left piece runs from LeftBottom up to LeftTop, then to the inner point
                    // or points.
                    PointF[] points = new PointF[3];
                    points[0] = LeftBottom;
                    points[1] = LeftTop;
                    points[2] = Center;
                    return new PolygonObject(points);
                }
                else
                {
                    if (IsLandscape)
                    {
                        // Landscape case: the left piece is a triangle. For the 10x4 rectangle at
                        // LeftTop (0,4) it is (0,0), (0,4), (2,2), the same apex that the top and
                        // bottom pieces use on the left.
                        PointF[] points = new PointF[3];
                        points[0] = LeftBottom;
                        points[1] = LeftTop;
                        points[2] = new PointF(Left + LeftSide.GetLength() / 2.0f, Cy);
                        return new PolygonObject(points);
                    }
                    else
                    {
                        // Portrait case: the left piece is a trapezoid reaching the two apexes on
                        // the vertical center line. For the 4x10 rectangle at LeftTop (0,10) it is
                        // (0,0), (0,10), (2,8), (2,2).
                        PointF[] points = new PointF[4];
                        points[0] = LeftBottom;
                        points[1] = LeftTop;
                        points[2] = new PointF(Cx, Top - TopSide.GetLength() / 2.0f);
                        points[3] = new PointF(Cx, Bottom + BottomSide.GetLength() / 2.0f);
                        return new PolygonObject(points);
                    }
                }
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 右三角形
        /// </summary>
        public PolygonObject RightTrapezoid
        {
            get
            {
                if (IsSquare)
                {
                    PointF[] points = new PointF[3];
                    points[0] = RightTop;
                    points[1] = RightBottom;
                    points[2] = Center;
                    return new PolygonObject(points);
                }
                else
                {
                    if (IsLandscape)
                    {
                        // Landscape case: for the 10x4 rectangle at LeftTop (0,4) the right piece
                        // is (10,4), (10,0), (8,2).
                        PointF[] points = new PointF[3];
                        points[0] = RightTop;
                        points[1] = RightBottom;
                        points[2] = new PointF(Right - RightSide.GetLength() / 2.0f, Cy);
                        return new PolygonObject(points);
                    }
                    else
                    {
                        // Portrait case: for the 4x10 rectangle at LeftTop (0,10) the right piece
                        // is (4,10), (4,0), (2,2), (2,8), which fills the space between the left
                        // piece and the right edge.
                        PointF[] points = new PointF[4];
                        points[0] = RightTop;
                        points[1] = RightBottom;
                        points[2] = new PointF(Cx, Bottom + BottomSide.GetLength() / 2.0f);
                        points[3] = new PointF(Cx, Top - TopSide.GetLength() / 2.0f);
                        return new PolygonObject(points);
                    }
                }
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 是否為正方形，否則為長方形
        /// </summary>
        public bool IsSquare
        {
            get
            {
                // Side lengths are compared for exact float equality and read from m_Side, so the
                // sides must be built. IsSquare, IsLandscape and IsVertical are mutually exclusive
                // for ordinary numbers, and the trapezoids branch on them. For a zero-height
                // rectangle built by SetSide, TopSide and LeftSide swap roles (see SetSide), so a
                // flat rectangle reports IsVertical.
                return TopSide.GetLength() == LeftSide.GetLength();
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 是否為橫長方形
        /// </summary>
        public bool IsLandscape
        {
            get
            {
                return TopSide.GetLength() > LeftSide.GetLength();
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 是否為直長方形
        /// </summary>
        public bool IsVertical
        {
            get
            {
                return TopSide.GetLength() < LeftSide.GetLength();
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 長方形長邊的長度
        /// </summary>
        public float LongLength
        {
            get
            {
                // Ties go to Width, so a 3x3 rectangle gives 3 for both LongLength and
                // ShortLength. The comparison uses the signed field values.
                if (m_Size.Width >= m_Size.Height)
                    return m_Size.Width;
                else
                    return m_Size.Height;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 長方形短邊的長度
        /// </summary>
        public float ShortLength
        {
            get
            {
                if (m_Size.Width >= m_Size.Height)
                    return m_Size.Height;
                else
                    return m_Size.Width;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 尺寸
        /// </summary>
        public System.Drawing.SizeF Size
        {
            get
            {
                return m_Size;
            }
            set
            {
                // LeftTop is kept, so the rectangle grows or shrinks to the right and downward.
                // Example: LeftTop (0,4) with its size set to 6x3 then spans X from 0 to 6 and Y
                // from 1 to 4.
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_Size = value;
                SetSide();

                if (m_HighLight)
                    HighLight = false;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 物件名稱
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_Name = value;

                // Name, Layer, Tag, Locked and the three diagonal flags end a highlight. The
                // styling setters (Color, Width, Style, the fill, cross and cross-line settings)
                // do not.
                if (m_HighLight)
                    HighLight = false;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 顏色
        /// </summary>
        public System.Drawing.Color Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                // Color also overwrites the diagonal color. While the highlight is on, a color
                // written here is replaced when the highlight turns off, because that step writes
                // back m_OriginalColor.
                m_Color = value;
                m_CrossColor = value;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 線寬
        /// </summary>
        public float Width
        {
            get
            {
                return m_Width;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                // As with Color, a width written while the highlight is on is replaced by
                // m_OriginalWidth when the highlight turns off.
                m_Width = value;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 顯示風格
        /// </summary>
        public System.Drawing.Drawing2D.DashStyle Style
        {
            get
            {
                return m_Style;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_Style = value;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 所屬 Layer名稱
        /// </summary>
        public string Layer
        {
            get
            {
                return m_Layer;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_Layer = value;

                if (m_HighLight)
                    HighLight = false;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// 標籤，同一個物件可以貼多個標籤
        /// 在 Tag 字串中填寫多個標籤，各個標籤之間用「,」隔開
        /// </summary>
        public string Tag
        {
            get
            {
                return m_Tag;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                // The string is stored as given; nothing in this class splits it into separate
                // tags.
                m_Tag = value;

                if (m_HighLight)
                    HighLight = false;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 資料是否被鎖住不能修改
        /// </summary>
        public bool Locked
        {
            get
            {
                return m_Locked;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                // The flag is stored, reported, and copied by Clone and CopyData. No setter in
                // this class reads it before writing.
                m_Locked = value;

                if (m_HighLight)
                    HighLight = false;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// 是否填滿
        /// </summary>
        public bool IsFill
        {
            get
            {
                return m_IsFill;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_IsFill = value;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// 填滿顏色
        /// </summary>
        public Color FillColor
        {
            get
            {
                return m_FillColor;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_FillColor = value;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 是否要畫斜線使畫面檢視時有陰影效果
        /// </summary>
        public bool IsHatching
        {
            get
            {
                return m_IsHatching;
            }
            set
            {
                // IsHatching and the three hatching setters after it write the field without
                // raising BeforeDataChange or DataChanged and leave any highlight on.
                m_IsHatching = value;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 陰影方式
        /// </summary>
        public HatchStyle HatchingStyle
        {
            get
            {
                return m_HatchingStyle;
            }
            set
            {
                m_HatchingStyle = value;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 直條線、陰影線顏色
        /// </summary>
        public System.Drawing.Color HatchingForeColor
        {
            get
            {
                return m_HatchingForeColor;
            }
            set
            {
                m_HatchingForeColor = value;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 陰影背景顏色
        /// </summary>
        public System.Drawing.Color HatchingBackColor
        {
            get
            {
                return m_HatchingBackColor;
            }
            set
            {
                m_HatchingBackColor = value;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 是否顯示對角線
        /// </summary>
        public bool ShowCrossLine
        {
            get
            {
                return m_ShowCrossLine;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_ShowCrossLine = value;

                if (m_HighLight)
                    HighLight = false;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 是否顯示朝上的對角線
        /// </summary>
        public bool ShowUpwardLine
        {
            get
            {
                return m_ShowUpwardLine;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_ShowUpwardLine = value;

                if (m_HighLight)
                    HighLight = false;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 是否顯示朝下的對角線
        /// </summary>
        public bool ShowDownwardLine
        {
            get
            {
                return m_ShowDownwardLine;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_ShowDownwardLine = value;

                if (m_HighLight)
                    HighLight = false;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 對角線顏色
        /// </summary>
        public System.Drawing.Color CrossColor
        {
            get
            {
                return m_CrossColor;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                // Set this after Color, because the Color setter overwrites it.
                m_CrossColor = value;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //-------------------------------------------------------------
        /// <summary>
        /// 對角線寬度
        /// </summary>
        public float CrossWidth
        {
            get
            {
                return m_CrossWidth;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_CrossWidth = value;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //-------------------------------------------------------------
        /// <summary>
        /// 對角線風格
        /// </summary>
        public System.Drawing.Drawing2D.DashStyle CrossStyle
        {
            get
            {
                return m_CrossStyle;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_CrossStyle = value;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// 是否顯示橫豎線
        /// </summary>
        public bool ShowTestudinal
        {
            get
            {
                return m_ShowTestudinal;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                // This flag and the three cross-line style settings raise both events but leave
                // any highlight on.
                m_ShowTestudinal = value;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //-------------------------------------------------------------
        /// <summary>
        /// 橫豎線顏色
        /// </summary>
        public System.Drawing.Color TestudinalColor
        {
            get
            {
                return m_TestudinalColor;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_TestudinalColor = value;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 橫豎線寬度
        /// </summary>
        public float TestudinalWidth
        {
            get
            {
                return m_TestudinalWidth;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_TestudinalWidth = value;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 橫豎線風格
        /// </summary>
        public System.Drawing.Drawing2D.DashStyle TestudinalStyle
        {
            get
            {
                return m_TestudinalStyle;
            }
            set
            {
                if (BeforeDataChange != null)
                    BeforeDataChange(this, EventArgs.Empty);

                m_TestudinalStyle = value;

                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// HashTable
        /// </summary>
        public HashtableEx Info
        {
            get
            {
                return m_Info;
            }
            set
            {
                // Removing the handler from the old table before switching stops a replaced table
                // from still raising this object's DataChanged. Assigning the same table again
                // leaves exactly one subscription, and null is accepted and leaves none. The
                // assignment itself raises no event.
                if (m_Info != null)
                    m_Info.DataChanged -= new EventHandler(m_Info_DataChanged);
                m_Info = value;
                if (m_Info != null)
                    m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 是否以反白模式顯示  
        /// </summary>
        public bool HighLight
        {
            get
            {
                return m_HighLight;
            }
            set
            {
                // The flag is stored before the branch. No events are raised, so BeforeDataChange
                // listeners never see highlight changes.
                m_HighLight = value;

                if (m_HighLight)
                {
                    // The original color and width are captured unless both already equal the
                    // highlight values, so setting true a second time does not overwrite them with
                    // the highlight look. Turning highlight off restores the captured pair, which
                    // is Black and 1.0 if nothing was captured. This setter raises no events.
                    if (m_Color != m_HighLightColor ||
                        m_Width != m_HighLightWidth)
                    {
                        m_OriginalColor = m_Color;
                        m_OriginalWidth = m_Width;
                    }
                    m_Color = m_HighLightColor;
                    m_Width = m_HighLightWidth;
                }
                else
                {
                    // This also runs when the highlight was already off, so setting HighLight
                    // false on an object that is not highlighted replaces the current color and
                    // width with the saved pair. The setters in this class call it only while
                    // m_HighLight is true.
                    m_Color = m_OriginalColor;
                    m_Width = m_OriginalWidth;
                }
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// 是否可看到
        /// </summary>
        public bool Visible
        {
            get
            {
                return m_Visible;
            }
            set
            {
                // Visible and Enabled are plain stores with no events; they change no geometry and
                // leave any highlight on.
                m_Visible = value;
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// 是否啟用
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 中心點座標字串
        /// </summary>
        public string CenterString
        {
            get
            {
                // Numbers are formatted with the current culture. Example: center (2,3) gives
                // "(2,3)".
                return "(" + Cx.ToString() + "," + Cy.ToString() + ")";
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 各點的座標字串
        /// </summary>
        public string PointString
        {
            get
            {
                // Corners follow the Points order and are joined by "-". Example: LeftTop (0,4)
                // with size 4x2 gives "(0,4)-(0,2)-(4,2)-(4,4)".
                StringBuilder builder = new StringBuilder();
                PointF[] points = Points;
                for (int i = 0; i < points.Length; i++)
                {
                    builder.Append("(");
                    builder.Append(points[i].X.ToString());
                    builder.Append(",");
                    builder.Append(points[i].Y.ToString());
                    builder.Append(")");
                    if (i < points.Length - 1)
                        builder.Append("-");
                }
                return builder.ToString();
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 設定矩形的四個邊
        /// 利用起始點來找出起始邊及起始方向，再根據方向來求出其它的邊長
        /// 起始方向為逆時針方向
        /// 起始點位於(0,0) ,(1,1), (2, 1)
        /// </summary>
        public void SetSide()
        {
            // A new array of new LineObjects replaces the old one on every call, so any side
            // obtained earlier from Side, TopSide or GetDuplicatedSide keeps its old coordinates
            // and is no longer the one this object uses.
            m_Side = new LineObject[4];
            for (int i = 0; i < m_Side.Length; i++)
            {
                m_Side[i] = new LineObject();
            }

            // The walk starts at the lowest corner, with ties going to the smaller X. For positive
            // sizes that is the left-bottom corner at index 1 of Points.
            PointF[] points = Points;
            int minIndex = -1;

            float minY = float.MaxValue;
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].Y <= minY)
                {
                    minY = points[i].Y;
                    if (minIndex == -1)
                        minIndex = i;
                    else
                    {
                        // On an equal Y the corner with the smaller X wins; on a strictly lower Y
                        // the new corner wins outright. Example with LeftTop (0,4) and size 4x2:
                        // index 0 at Y 4 is taken first, index 1 at Y 2 replaces it, index 2 at Y
                        // 2 has a larger X and loses, and index 3 is higher.
                        if (minY == points[minIndex].Y)
                        {
                            if (points[i].X < points[minIndex].X)
                                minIndex = i;
                        }
                        else
                            minIndex = i;
                    }
                }
            }

            // From the start index the sides follow Points cyclically. For minIndex 1 they are LB
            // to RB, RB to RT, RT to LT and LT to LB, giving bottom, right, top, left at indexes 0
            // to 3. With zero Height all Y tie, minIndex stays 0, and the sides become LT to LB
            // (zero length), LB to RB, RB to RT (zero length), RT to LT.
            int j = minIndex;
            for (int i = 0; i < m_Side.Length; i++)
            {
                m_Side[i].Start = points[j];
                if (j < points.Length - 1)
                    m_Side[i].End = points[j + 1];
                else
                    m_Side[i].End = points[0];
                // The index wraps from 3 back to 0 so all four sides close the loop.
                j++;
                if (!(j < points.Length))
                    j = 0;

            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 外圍長度
        /// </summary>
        /// <returns></returns>
        public float GetOuterLength()
        {
            float width = m_Size.Width;
            float height = m_Size.Height;

            // Example: a 4x2 rectangle gives 2 * (4 + 2) = 12.
            return 2.0f * (width + height);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 面積
        /// </summary>
        /// <returns></returns>
        public float GetArea()
        {
            // Example: a 4x2 rectangle gives 8.
            return m_Size.Width * m_Size.Height;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 傳回該點是位於物件的哪一個外角
        /// </summary>
        public CornerPositionEnum GetExternalCorner(PointF point)
        {
            // The result comes entirely from PolygonObject.GetExternalCorner applied to the
            // corners in Points order.
            PolygonObject polygon = new PolygonObject(Points);
            return polygon.GetExternalCorner(point);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 該物件是否包含此線段
        /// </summary>
        /// <param name="line">線段</param>
        /// <returns>是否包含此線段</returns>
        public bool Contains(LineObject line)
        {
            // The first cached side whose Contains(line, true) holds decides; the rectangle's
            // interior plays no part.
            for (int i = 0; i < m_Side.Length; i++)
            {
                if (m_Side[i].Contains(line, true))
                    return true;
            }

            return false;
        }
        //--------------------------------------------------------------
        /// <summary>
        /// 該物件的線段是否與指定的線段相交
        /// </summary>
        /// <param name="line">線段</param>
        /// <param name="includeExt"></param>
        /// <returns>是否相交</returns>
        public bool HasCrossPoint(LineObject line, bool includeExt)
        {
            for (int i = 0; i < m_Side.Length; i++)
            {
                // includeExt is passed through unchanged and the third argument is fixed to false;
                // the first side that reports a crossing ends the search.
                if (m_Side[i].HasCrossPoint(line, includeExt, false))
                    return true;
            }

            return false;
        }


        //--------------------------------------------------------------
        /// <summary>
        /// 該物件的線段是否與指定的線段相交
        /// </summary>
        /// <param name="polyline">PolylineObject</param>
        /// <param name="includeExt"></param>
        /// <returns></returns>
        public bool HasCrossPoint(PolylineObject polyline, bool includeExt)
        {
            // Each segment of the polyline is tested against all four sides, stopping at the first
            // crossing.
            for (int i = 0; i < polyline.Lines.Length; i++)
            {
                if (HasCrossPoint(polyline.Lines[i], includeExt))
                    return true;
            }

            return false;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 該物件的線段是否與指定的線段相交
        /// </summary>
        /// <param name="rect">RectangleObject</param>
        /// <param name="includeExt"></param>
        /// <returns></returns>
        public bool HasCrossPoint(RectangleObject rect, bool includeExt)
        {
            // Each side of the other rectangle is tested against each side of this one, up to 16
            // checks, stopping at the first crossing.
            for (int i = 0; i < rect.Side.Length; i++)
            {
                if (HasCrossPoint(rect.Side[i], includeExt))
                    return true;
            }

            return false;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 該物件的線段是否與指定的線段相交
        /// </summary>
        /// <param name="polygon">PolygonObject</param>
        /// <param name="includeExt"></param>
        /// <returns></returns>
        public bool HasCrossPoint(PolygonObject polygon, bool includeExt)
        {
            // Each side of the polygon is tested against all four sides here, stopping at the
            // first crossing.
            for (int i = 0; i < polygon.Side.Length; i++)
            {
                if (HasCrossPoint(polygon.Side[i], includeExt))
                    return true;
            }

            return false;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 是否與指定線段為重疊
        /// </summary>
        /// <param name="line">線段</param>
        /// <returns>是否為重疊</returns>
        public bool IsDuplicate(LineObject line)
        {
            for (int i = 0; i < m_Side.Length; i++)
            {
                // The test is LineObject.IsDuplicate on each cached side; the first match ends the
                // search.
                if (m_Side[i].IsDuplicate(line))
                    return true;
            }

            return false;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 與指定線段重疊的邊線
        /// </summary>
        /// <param name="line">指定的線段</param>
        /// <returns>回傳重疊的邊线</returns>
        public LineObject GetDuplicatedSide(LineObject line)
        {
            for (int i = 0; i < m_Side.Length; i++)
            {
                // Returns the cached side instance itself, not a copy, or null when no side
                // matches.
                if (m_Side[i].IsDuplicate(line))
                    return m_Side[i];
            }

            return null;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 傳回指定邊線的相對邊線
        /// </summary>
        /// <param name="side">指定的邊線</param>
        /// <returns> 指定邊線的相對邊線</returns>
        public LineObject GetOppositeSide(LineObject side)
        {
            // Sides are compared with IsMatch against the cached sides. Any line that matches none
            // of bottom, top or left, which includes the right side and a line that is no side at
            // all, returns LeftSide.
            if (side.IsMatch(BottomSide))
                return TopSide;
            else if (side.IsMatch(TopSide))
                return BottomSide;
            else if (side.IsMatch(LeftSide))
                return RightSide;
            else
                return LeftSide;
        }
        //--------------------------------------------------------------
        /// <summary>
        /// 與指定矩形是否相同
        /// </summary>
        /// <param name="rect">矩形物件</param>
        /// <returns>是否相同</returns>
        public bool IsMatch(RectangleObject rect)
        {
            // Only position and size are compared, with exact equality; name, styling and Id are
            // ignored.
            return LeftTop.Equals(rect.LeftTop) && Size.Equals(rect.Size);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 是否為指定點的頂點
        /// </summary>
        /// <param name="point">指定點</param>
        /// <returns>回傳是否為指定點之頂點</returns>
        public bool IsVertex(PointF point)
        {
            // Corners must match exactly. Points builds a new array on each read, twice per loop
            // pass here.
            for (int i = 0; i < Points.Length; i++)
            {
                if (Points[i].Equals(point))
                    return true;
            }
            return false;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 是否為指定線段的邊
        /// </summary>
        /// <param name="line">指定線段</param>
        /// <returns>是否</returns>
        public bool IsSide(LineObject line)
        {
            for (int i = 0; i < Side.Length; i++)
            {
                // A side matches in either direction, with exact coordinate equality, unlike
                // Contains and IsDuplicate, which use LineObject's own tests.
                if ((m_Side[i].Start.Equals(line.Start) && m_Side[i].End.Equals(line.End)) ||
                    (m_Side[i].Start.Equals(line.End) && m_Side[i].End.Equals(line.Start)))
                    return true;
            }
            return false;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 用 X、Y 兩方向指定的座標來劃分矩形
        /// </summary>
        public List<RectangleObject> GetDivided(List<float> lstX, List<float> lstY)
        {
            List<RectangleObject> rects = new List<RectangleObject>();
            List<float> lstNewX = new List<float>();
            List<float> lstNewY = new List<float>();

            for (int i = 0; i < lstX.Count; i++)
            {
                // Only cuts strictly inside the rectangle are kept; values on an edge or outside
                // it are dropped.
                if (Left < lstX[i] && lstX[i] < Right)
                {
                    lstNewX.Add(lstX[i]);
                }
            }

            for (int i = 0; i < lstY.Count; i++)
            {
                if (Bottom < lstY[i] && lstY[i] < Top)
                {
                    lstNewY.Add(lstY[i]);
                }
            }

            // With no interior cut in either direction the result is an empty list, not a list
            // holding this rectangle.
            if (lstNewX.Count == 0 && lstNewY.Count == 0)
                return rects;
            else
            {
                // The borders are added before sorting so the sorted lists give every piece a left
                // and right bound and a top and bottom bound. Duplicate cut values are not removed
                // and produce zero-width or zero-height pieces.
                lstNewX.Add(Left);
                lstNewX.Add(Right);
                lstNewY.Add(Bottom);
                lstNewY.Add(Top);

                lstNewX.Sort();
                lstNewY.Sort();
                // Y is sorted descending so that lstNewY[j] is the top of each piece and
                // lstNewY[j] - lstNewY[j + 1] is a positive height.
                lstNewY.Reverse();

                // Pieces are produced column by column, left to right, each column from top to
                // bottom. Example: LeftTop (0,10), size 10x10, lstX [5], lstY [] give X [0,5,10]
                // and Y [10,0], producing (0,10) 5x10 and then (5,10) 5x10.
                for (int i = 0; i < lstNewX.Count - 1; i++)
                {
                    for (int j = 0; j < lstNewY.Count - 1; j++)
                    {
                        PointF rectLeftTop = new PointF(lstNewX[i], lstNewY[j]);
                        SizeF rectSize = new SizeF(lstNewX[i + 1] - lstNewX[i], lstNewY[j] - lstNewY[j + 1]);
                        // Pieces use the two-argument constructor, so they carry default styling
                        // and an empty name and layer.
                        RectangleObject rect = new RectangleObject(rectLeftTop, rectSize);
                        rects.Add(rect);
                    }
                }
                return rects;
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 判斷物件是否在框內
        /// </summary>
        public bool IsInside(PointF point)
        {
            // The corners come from Rectangle in the order left-top, right-top, right-bottom,
            // left-bottom, which is the reverse direction of Points. Whether a point on the edge
            // counts as inside is decided by PolygonObject.IsInside.
            PointF[] pts = new PointF[4];
            pts[0].X = Rectangle.Left;
            pts[0].Y = Rectangle.Top;
            pts[1].X = Rectangle.Left + Rectangle.Width;
            pts[1].Y = Rectangle.Top;
            pts[2].X = Rectangle.Left + Rectangle.Width;
            pts[2].Y = Rectangle.Top - Rectangle.Height;
            pts[3].X = Rectangle.Left;
            pts[3].Y = Rectangle.Top - Rectangle.Height;
            PolygonObject polygon = new PolygonObject(pts);
            return polygon.IsInside(point);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 判斷物件是否在框內
        /// </summary>
        public bool IsInside(PointObject point)
        {
            // Same test as the PointF overload, applied to point.Point.
            PointF[] pts = new PointF[4];
            pts[0].X = Rectangle.Left;
            pts[0].Y = Rectangle.Top;
            pts[1].X = Rectangle.Left + Rectangle.Width;
            pts[1].Y = Rectangle.Top;
            pts[2].X = Rectangle.Left + Rectangle.Width;
            pts[2].Y = Rectangle.Top - Rectangle.Height;
            pts[3].X = Rectangle.Left;
            pts[3].Y = Rectangle.Top - Rectangle.Height;
            PolygonObject polygon = new PolygonObject(pts);
            return polygon.IsInside(point.Point);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 判斷物件是否在框內
        /// </summary>
        public bool IsInside(LineObject line)
        {
            PointF[] pts = new PointF[4];
            pts[0].X = Rectangle.Left;
            pts[0].Y = Rectangle.Top;
            pts[1].X = Rectangle.Left + Rectangle.Width;
            pts[1].Y = Rectangle.Top;
            pts[2].X = Rectangle.Left + Rectangle.Width;
            pts[2].Y = Rectangle.Top - Rectangle.Height;
            pts[3].X = Rectangle.Left;
            pts[3].Y = Rectangle.Top - Rectangle.Height;
            PolygonObject polygon = new PolygonObject(pts);
            // Both endpoints must be inside. A rectangle is convex, so the segment between two
            // inside points stays inside as well.
            return polygon.IsInside(line.Start) && polygon.IsInside(line.End);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 判斷物件是否在框內
        /// </summary>
        public bool IsInside(PolylineObject polyline)
        {
            // Every segment must pass; a polyline with no segments returns true.
            for (int i = 0; i < polyline.Lines.Length; i++)
            {
                LineObject line = polyline.Lines[i];
                if (!IsInside(line))
                    return false;
            }
            return true;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 判斷物件是否在框內
        /// </summary>
        public bool IsInside(CircleObject circle)
        {
            // The circle is tested through its bounding square, top-left corner (cx - r, cy + r).
            // Example: center (5,5) and radius 2 give LeftTop (3,7) and size 4x4, whose four sides
            // must each be inside.
            PointF pt = new PointF(circle.Center.X - circle.Radius,
                circle.Center.Y + circle.Radius);
            SizeF size = new SizeF(2.0f * circle.Radius, 2.0f * circle.Radius);
            RectangleObject rect = new RectangleObject(pt, size);
            return IsInside(rect);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 判斷物件是否在框內
        /// </summary>
        public bool IsInside(ArcObject arc)
        {
            // Only the center and radius are used, so the test is made against the bounding square
            // of the whole circle, whatever part of it the arc covers.
            PointF pt = new PointF(arc.Center.X - arc.Radius,
              arc.Center.Y + arc.Radius);
            SizeF size = new SizeF(2.0f * arc.Radius, 2.0f * arc.Radius);
            RectangleObject rect = new RectangleObject(pt, size);
            return IsInside(rect);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 判斷物件是否在框內
        /// </summary>
        public bool IsInside(RectangleObject rect)
        {
            // Each side of the other rectangle goes through IsInside(LineObject), so in effect all
            // four of its corners are tested.
            for (int i = 0; i < rect.Side.Length; i++)
            {
                LineObject line = rect.Side[i];
                if (!IsInside(line))
                    return false;
            }
            return true;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 判斷物件是否在框內
        /// </summary>
        public bool IsInside(PolygonObject polygon)
        {
            for (int i = 0; i < polygon.Side.Length; i++)
            {
                // Every side of the polygon must have both endpoints inside.
                LineObject line = polygon.Side[i];
                if (!IsInside(line))
                    return false;
            }
            return true;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 判斷物件是否在框內
        /// </summary>
        public bool IsInside(StringObject s)
        {
            // Only the string's LeftTop anchor is tested; the extent of the text is not
            // considered.
            return IsInside(s.LeftTop);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 判斷點是否在物件框內或框線上
        /// </summary>
        /// <param name="point">指定點</param>
        /// <returns>是否在框內或框線上</returns>
        public bool IsInsideOrOnline(System.Drawing.PointF point)
        {
            // Points on an edge return true at once, so the crossing count below only has to
            // settle points strictly inside or outside.
            for (int i = 0; i < m_Side.Length; i++)
            {
                if (m_Side[i].Contains(point, true))
                    return true;
            }

            // The loop adds up signed crossings of the vertical line through the point, and a
            // non-zero total means inside. Example with corners (0,4), (0,0), (4,0), (4,4): for
            // point (2,1) the bottom and top edges both add 1, total 2, inside. For (2,5) the
            // bottom edge adds 1 and the top edge subtracts 1, total 0, outside. For (5,1) no edge
            // qualifies, total 0.
            int cn = 0;
            System.Drawing.PointF[] points = Points;
            for (int i = 0; i < points.Length; i++)
            {
                float a1 = point.X - points[i].X;
                float b1 = 0;
                if (i < points.Length - 1)
                    b1 = point.X - points[i + 1].X;
                else
                    b1 = point.X - points[0].X;

                // An edge counts only when its endpoints lie on opposite sides of the vertical
                // line x = point.X, with one side including equality, so a corner on that line is
                // counted by just one of its two edges. Vertical edges never qualify, because a1
                // equals b1.
                if (a1 < 0 && b1 >= 0 || a1 >= 0 && b1 < 0)
                {
                    float a2 = point.Y - points[i].Y;
                    float a3 = 0;
                    float b3 = 0;
                    if (i < points.Length - 1)
                    {
                        a3 = points[i + 1].X - points[i].X;
                        b3 = points[i + 1].Y - points[i].Y;
                    }
                    else
                    {
                        a3 = points[0].X - points[i].X;
                        b3 = points[0].Y - points[i].Y;
                    }

                    // Comparing a1 * b3 with a2 * a3 tells on which side of the edge's supporting
                    // line the point lies, and that side, together with the edge direction, sets
                    // the sign. For the bottom edge (0,0)-(4,0) and point (2,1): 2 * 0 < 1 * 4, so
                    // cn goes up.
                    if (a1 * b3 < a2 * a3)
                        cn++;
                    else
                        cn--;
                }
            }

            return !(cn == 0);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 判斷線段是否在物件框內或框線上
        /// </summary>
        /// <param name="line">指定線段</param>
        /// <returns>是否在框內或框線上</returns>
        public bool IsInsideOrOnline(LineObject line)
        {
            // Both endpoints must be inside or on an edge; for a rectangle the segment between
            // them then stays inside or on an edge too.
            return IsInsideOrOnline(line.Start) &&
                IsInsideOrOnline(line.End);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 判斷矩形是否在物件框內或框線上
        /// </summary>
        /// <param name="rect">指定矩形</param>
        /// <returns>是否在框內或框線上</returns>
        public bool IsInsideOrOnline(RectangleObject rect)
        {
            // All four corners of the other rectangle must pass.
            PointF[] pts = rect.Points;
            for (int i = 0; i < pts.Length; i++)
            {
                if (!IsInsideOrOnline(pts[i]))
                    return false;
            }
            return true;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 矩形是否在物件框內或框線上
        /// </summary>
        /// <param name="rect">Rectangle物件</param>
        /// <returns>是否在框內或框線上</returns>
        public bool IsInsideOrOnline(System.Drawing.RectangleF rect)
        {
            System.Drawing.PointF[] pts = new PointF[4];
            // Here rect is read through RectangleF's own Bottom, which is Y + Height, so the
            // corners span Y from rect.Y up to rect.Y + rect.Height. The RectangleF constructor of
            // this class reads the same value as spanning Y - Height to Y. Example: RectangleF(0,
            // 0, 4, 2) tests (0,2), (4,2), (4,0) and (0,0).
            pts[0] = new PointF(rect.Left, rect.Bottom);
            pts[1] = new PointF(rect.Right, rect.Bottom);
            pts[2] = new PointF(rect.Right, rect.Top);
            pts[3] = new PointF(rect.Left, rect.Top);
            for (int i = 0; i < pts.Length; i++)
            {
                if (!IsInsideOrOnline(pts[i]))
                    return false;
            }
            return true;
        }



        //--------------------------------------------------------------
        /// <summary>
        /// 判斷矩形是否與指定矩形相交
        /// </summary>
        /// <param name="rect">指定矩形物件</param>
        /// <returns>是否相交</returns>
        public bool IntersectsWith(RectangleObject rect)
        {
            // Y is negated so this Y-up rectangle maps to a System.Drawing rectangle whose Y is
            // the smallest value. RectangleF.IntersectsWith then applies, and it uses strict
            // comparisons, so rectangles that only touch along an edge do not count. Example:
            // LeftTop (0,4) and size 4x4 become RectangleF(0, -4, 4, 4), covering -4 to 0.
            RectangleF rect1 = new RectangleF(m_LeftTop.X, -m_LeftTop.Y,
                m_Size.Width, m_Size.Height);
            RectangleF rect2 = new RectangleF(rect.LeftTop.X, -rect.LeftTop.Y,
                rect.Size.Width, rect.Size.Height);
            return rect1.IntersectsWith(rect2);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 傳回指定矩形與此矩形相交的矩形
        /// </summary>
        /// <param name="rect">指定矩形物件</param>
        /// <returns>相交的矩形</returns>
        public RectangleObject Intersect(RectangleObject rect)
        {
            RectangleF rect1 = new RectangleF(m_LeftTop.X, -m_LeftTop.Y,
                m_Size.Width, m_Size.Height);
            RectangleF rect2 = new RectangleF(rect.LeftTop.X, -rect.LeftTop.Y,
                rect.Size.Width, rect.Size.Height);
            // Example: this LeftTop (0,4) 4x4 and rect LeftTop (2,6) 4x4 map to Y ranges -4 to 0
            // and -6 to -2. The overlap is Location (2,-4) with size 2x2, which maps back to
            // LeftTop (2,4), covering Y 2 to 4 in both rectangles.
            RectangleF rect3 = RectangleF.Intersect(rect1, rect2);
            PointF lt = new PointF(rect3.Location.X, -rect3.Location.Y);
            SizeF size = rect3.Size;

            // A zero width or height, from no overlap or from contact along an edge only, gives
            // null. The result copies this object's color, width, style and layer, and has an
            // empty name.
            if (!(size.Width == 0.0f || size.Height == 0.0f))
                return new RectangleObject(lt, size, string.Empty,
                    m_Color, m_Width, m_Style, m_Layer);
            else
                return null;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// 複製物件
        /// </summary>
        /// <returns></returns>
        public RectangleObject Clone()
        {
            // Id and the highlight flag are not carried over. If this object is highlighted, its
            // current highlight color and width become the clone's own color and width. The
            // setters used below do raise events on the new object, which has no subscribers yet.
            RectangleObject rect = new RectangleObject(m_LeftTop, m_Size,
                m_Name, m_Color, m_Width, m_Style, m_Layer, m_Visible, m_Enabled);
            rect.IsFill = m_IsFill;
            rect.FillColor = m_FillColor;
            rect.IsHatching = m_IsHatching;
            rect.HatchingStyle = m_HatchingStyle;
            rect.HatchingForeColor = m_HatchingForeColor;
            rect.HatchingBackColor = m_HatchingBackColor;
            rect.ShowCrossLine = m_ShowCrossLine;
            rect.ShowUpwardLine = m_ShowUpwardLine;
            rect.m_ShowDownwardLine = m_ShowDownwardLine;
            rect.CrossColor = m_CrossColor;
            rect.CrossWidth = m_CrossWidth;
            rect.CrossStyle = m_CrossStyle;
            rect.ShowTestudinal = m_ShowTestudinal;
            rect.TestudinalColor = m_TestudinalColor;
            rect.TestudinalWidth = m_TestudinalWidth;
            rect.TestudinalStyle = m_TestudinalStyle;
            rect.Tag = m_Tag;
            rect.Locked = m_Locked;

            // The Info setter subscribes the clone to its own copy of the table; how deep that
            // copy goes is up to HashtableEx.Clone.
            rect.Info = m_Info.Clone();
            return rect;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// 複製資料
        /// </summary>
        public void CopyData(RectangleObject rect)
        {
            // Styling and data are copied, but not position, size, Id, Visible, Enabled or the
            // highlight state. Fields are written directly, so no event is raised and SetSide is
            // not needed, because the geometry does not change. If this object is highlighted,
            // m_Color and m_Width are overwritten while m_HighLight stays true.
            m_Name = rect.Name;
            m_Color = rect.Color;
            m_Width = rect.Width;
            m_Style = rect.Style;
            m_Layer = rect.Layer;

            m_IsFill = rect.IsFill;
            m_FillColor = rect.FillColor;
            m_IsHatching = rect.IsHatching;
            m_HatchingStyle = rect.HatchingStyle;
            m_HatchingForeColor = rect.HatchingForeColor;
            m_HatchingBackColor = rect.HatchingBackColor;
            m_ShowCrossLine = rect.ShowCrossLine;
            m_ShowUpwardLine = rect.ShowUpwardLine;
            m_ShowDownwardLine = rect.ShowDownwardLine;
            m_CrossColor = rect.CrossColor;
            m_CrossWidth = rect.CrossWidth;
            m_CrossStyle = rect.CrossStyle;
            m_ShowTestudinal = rect.ShowTestudinal;
            m_TestudinalColor = rect.TestudinalColor;
            m_TestudinalWidth = rect.TestudinalWidth;
            m_TestudinalStyle = rect.TestudinalStyle;
            m_Tag = rect.Tag;
            m_Locked = rect.Locked;
            // Assigned through the Info setter so the change handler moves from the old table to
            // the new copy.
            Info = rect.Info.Clone();
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 移動矩形
        /// </summary>
        /// <param name="x">X座標位移量</param>
        /// <param name="y">Y座標位移量</param>
        public void Move(float x, float y)
        {
            // A zero offset returns without SetSide. No events are raised and any highlight is
            // kept. Example: Move(2, -1) on LeftTop (0,4) gives LeftTop (2,3).
            if (x != 0 || y != 0)
            {
                m_LeftTop = new PointF(m_LeftTop.X + x, m_LeftTop.Y + y);
                SetSide();
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 複製到另一個位置
        /// </summary>
        public RectangleObject Copy(float x, float y)
        {
            // The clone is moved, not this object. Example: Copy(3, 0) on LeftTop (0,4) returns an
            // equal rectangle at LeftTop (3,4).
            RectangleObject rect = Clone();
            rect.Move(x, y);
            return rect;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 依指定方式旋轉物件
        /// </summary>
        /// <param name="center">Rotate 之中心點</param>
        /// <param name="angle">角度 (+:順時針方向)</param>
        public void Rotate(PointF center, float angle)
        {
            // Each corner is turned about center by DrawingPanel.GetRotatedPoint, and the result
            // is replaced by the axis-aligned bounding box of the turned corners, so the shape
            // stays axis-aligned and the angle itself is not kept.
            PointF[] pts = Points;
            float minX = float.MaxValue;
            float maxX = float.MinValue;
            float minY = float.MaxValue;
            float maxY = float.MinValue;
            for (int i = 0; i < pts.Length; i++)
            {
                pts[i] = DrawingPanel.GetRotatedPoint(pts[i], center, angle);
                if (pts[i].X < minX)
                    minX = pts[i].X;
                if (pts[i].X > maxX)
                    maxX = pts[i].X;
                if (pts[i].Y < minY)
                    minY = pts[i].Y;
                if (pts[i].Y > maxY)
                    maxY = pts[i].Y;
            }
            if (!minX.Equals(float.MaxValue) && !maxX.Equals(float.MinValue) &&
                !minY.Equals(float.MaxValue) && !maxY.Equals(float.MinValue))
            {
                // LeftTop and Size are assigned one after the other. Each raises BeforeDataChange
                // and DataChanged and runs SetSide, so listeners of the first DataChanged see the
                // new corner with the old size.
                LeftTop = new PointF(minX, maxY);
                Size = new SizeF(maxX - minX, maxY - minY);
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 反轉的動作
        /// </summary>
        public void Invert(LineObject line)
        {
            // Mirrors the rectangle across a horizontal or vertical line and keeps its size. Only
            // LeftTop moves, through the field, so no event is raised.
            float x = LeftTop.X;
            float y = LeftTop.Y;

            if (line.IsHorizontal)
            {
                // The new top is 2 * line.Y - Bottom. Example: LeftTop (0,4), size 4x2 (Bottom 2)
                // and line y = 0 give a new top of -2, so the shape spans Y -4 to -2, the mirror
                // of 2 to 4.
                y = LeftBottom.Y;
                y = y - line.Start.Y;
                y = -y;
                y = y + line.Start.Y;
            }
            else if (line.IsVertical)
            {
                // The new left is 2 * line.X - Right. Example: LeftTop (1,4), size 3x2 (Right 4)
                // and line x = 0 give a new left of -4, so the shape spans X -4 to -1, the mirror
                // of 1 to 4.
                x = RightTop.X;
                x = x - line.Start.X;
                x = -x;
                x = x + line.Start.X;
            }
            // For a line that is neither horizontal nor vertical, LeftTop is rewritten unchanged
            // and SetSide still runs.
            m_LeftTop = new PointF(x, y);
            SetSide();
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 轉換成 PolygonObject
        /// </summary>
        /// <returns>PolygonObject</returns>
        public PolygonObject ToPolygonObject()
        {
            // The polygon receives the corners in Points order and part of the styling. The upward
            // and downward diagonal flags, the cross-line settings, Locked, Id, Visible and
            // Enabled are not transferred.
            PolygonObject polygon = new PolygonObject(Points, m_Name,
                m_Color, m_Width, m_Style, m_Layer);
            polygon.Tag = m_Tag;
            polygon.ShowCrossLine = m_ShowCrossLine;
            polygon.CrossColor = m_CrossColor;
            polygon.CrossStyle = m_CrossStyle;
            polygon.CrossWidth = m_CrossWidth;
            polygon.IsFill = m_IsFill;
            polygon.FillColor = m_FillColor;
            polygon.IsHatching = m_IsHatching;
            polygon.HatchingStyle = m_HatchingStyle;
            polygon.HatchingForeColor = m_HatchingForeColor;
            polygon.HatchingBackColor = m_HatchingBackColor;
            polygon.Info = m_Info.Clone();
            return polygon;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 將 Rectangle 轉換成 Lines 物件
        /// </summary>
        /// <returns></returns>
        public Lines ToLines()
        {
            Lines lines = new Lines();

            for (int i = 0; i < m_Side.Length; i++)
            {
                // The styling is written into the cached side objects themselves, so later reads
                // of Side, TopSide and the other side properties see these names and colors. Each
                // side gets its own clone of the info table. The next SetSide replaces these sides
                // with fresh ones.
                LineObject line = m_Side[i];
                line.Name = m_Name;
                line.Color = m_Color;
                line.Width = m_Width;
                line.Style = m_Style;
                line.Layer = m_Layer;
                line.Tag = m_Tag;
                line.Info = m_Info.Clone();
                lines.Add(m_Side[i]);
            }

            return lines;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// m_Info 資料改變事件
        /// </summary>
        private void m_Info_DataChanged(object sender, EventArgs e)
        {
            // An edit inside the info table ends any highlight and then raises DataChanged; no
            // BeforeDataChange is raised for table edits.
            if (m_HighLight)
                HighLight = false;

            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

    }
}
