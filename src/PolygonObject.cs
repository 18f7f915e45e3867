/*
 * Holds a polygon as an array of vertices plus drawing attributes, and derives from those vertices
 * an array of LineObject sides, m_Side, through SetSide. SetSide starts at the vertex with the
 * smallest Y (ties go to the smallest X) and walks the vertex list forward, or backward when
 * IsClockwise reports a negative turn sum. Bounds, centres, centroid and strings are recomputed
 * from m_Points on every read. The corner, side-location, containment, crossing, union, difference
 * and division methods read m_Side as last built, so any change to the points must be followed by
 * SetSide. Most attribute setters raise BeforeDataChange before the write and DataChanged after
 * it, and several of them first turn the highlight off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;

namespace SYRALIO
{
    /// <summary>
    /// ポリゴンオブジェクトクラスであります。
    /// </summary>
    public class PolygonObject
    {
        #region イベントの定義

        /// <summary>
        /// 要素の値を変更する前に発生します。
        /// </summary>
        public event EventHandler BeforeDataChange;

        /// <summary>
        /// 要素の値が変更されたときに発生します。
        /// </summary>
        public event EventHandler DataChanged;

        #endregion

        #region フィールド

        /// <summary>
        /// クラス名
        /// </summary>
        public string m_ClassName = "PolygonObject";

        /// <summary>
        /// ポリゴンオブジェクトID
        /// </summary>
        private int m_Id = -1;

        /// <summary>
        /// 名前
        /// </summary>
        private string m_Name = string.Empty;

        /// <summary>
        /// 色
        /// </summary>
        private Color m_Color = Color.Black;

        /// <summary>
        /// 線幅
        /// </summary>
        private float m_Width = 1f;

        /// <summary>
        /// スタイル
        /// </summary>
        private DashStyle m_Style = DashStyle.Solid;

        /// <summary>
        /// レイヤー
        /// </summary>
        private string m_Layer = string.Empty;

        /// <summary>
        /// 線の集合
        /// </summary>
        private PointF[] m_Points;

        /// <summary>
        /// 集合
        /// </summary>
        private string m_Tag = string.Empty;

        /// <summary>
        /// ロック
        /// </summary>
        private bool m_Locked = false;

        /// <summary>
        /// ハイライト状態
        /// </summary>
        private bool m_HighLight = false;

        /// <summary>
        /// ハイライトカラー
        /// </summary>
        private Color m_HighLightColor = Color.Yellow;

        /// <summary>
        /// ハイライト解除の際に元に戻す色
        /// </summary>
        private Color m_OriginalColor = Color.Black;

        /// <summary>
        /// ハイライトの線幅
        /// </summary>
        private float m_HighLightWidth = 4f;

        /// <summary>
        /// ハイライト解除の際に元に戻す線幅
        /// </summary>
        private float m_OriginalWidth = 1f;

        /// <summary>
        /// ポリゴンを中塗りするかどうか
        /// </summary>
        private bool m_IsFill = false;

        /// <summary>
        /// ポリゴンの中塗り色
        /// </summary>
        private Color m_FillColor = Color.Black;

        /// <summary>
        /// ハッチングを付けるかどうか
        /// </summary>
        private bool m_IsHatching = false;

        /// <summary>
        /// ハッチングのスタイル
        /// </summary>
        private HatchStyle m_HatchingStyle = HatchStyle.Cross;

        /// <summary>
        /// ハッチングの前面色
        /// </summary>
        private Color m_HatchingForeColor = Color.Black;

        /// <summary>
        /// ハッチングの背面色
        /// </summary>
        private Color m_HatchingBackColor = Color.White;

        /// <summary>
        /// 十字線を表示するかどうか
        /// </summary>
        private bool m_ShowCrossLine = false;

        /// <summary>
        /// 十字線の色
        /// </summary>
        private Color m_CrossColor = Color.Black;

        /// <summary>
        /// 十字線の太さ
        /// </summary>
        private float m_CrossWidth = 0.5f;

        /// <summary>
        /// 十字線のスタイル
        /// </summary>
        private DashStyle m_CrossStyle = DashStyle.Solid;

        /// <summary>
        /// 表示・非表示を設定
        /// </summary>
        private bool m_Visible = true;

        /// <summary>
        /// データが有効かどうかを示す
        /// </summary>
        private bool m_Enabled = true;

        /// <summary>
        /// データ付帯情報
        /// </summary>
        private HashtableEx m_Info = new HashtableEx();

        /// <summary>
        /// ポリゴンのLineオブジェクトの配列
        /// </summary>
        private LineObject[] m_Side = null;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ポリゴンオブジェクトクラスの新しいインスタンスを初期化します。
        /// </summary>
        public PolygonObject()
        {
            //付帯情報が変更されたときのイベントを定義
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// ポリゴンオブジェクトクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="points">点の配列</param>
        /// <param name="name">名称</param>
        /// <param name="color">色</param>
        /// <param name="width">線幅</param>
        /// <param name="style">線のスタイル</param>
        /// <param name="isFill">ポリゴンを中塗りするかどうか</param>
        /// <param name="fillColor">中塗りのポリゴンの中塗り色</param>
        /// <param name="layer">レイヤー</param>
        /// <param name="visible">表示するかどうか</param>
        /// <param name="enabled">データが有効かどうか</param>
        public PolygonObject(PointF[] points, string name, Color color, float width, DashStyle style, bool isFill, Color fillColor, string layer, bool visible, bool enabled)
        {
            // The caller's array is kept by reference, not copied. A null array throws inside
            // SetSide. A one-point array also throws there, because IsClockwise then reads
            // m_Points[1]; an empty array gives an empty side array.
            m_Points = points;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_IsFill = isFill;
            m_FillColor = fillColor;
            m_Layer = layer;
            m_Visible = visible;
            m_Enabled = enabled;
            // Sides are built here so that side-based queries work at once. The parameterless
            // constructor skips this step and leaves m_Points and m_Side null, so its instances
            // need Points assigned before any geometry call.
            SetSide();

            //付帯情報が変更されたときのイベントを定義
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// ポリゴンオブジェクトクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="points">点の配列</param>
        /// <param name="name">名称</param>
        /// <param name="color">色</param>
        /// <param name="width">線幅</param>
        /// <param name="style">線のスタイル</param>
        /// <param name="layer">レイヤー</param>
        /// <param name="visible">表示するかどうか</param>
        /// <param name="enabled">データが有効かどうか</param>
        public PolygonObject(PointF[] points, string name, Color color, float width, DashStyle style, string layer, bool visible, bool enabled)
        {
            // Same as the overload above, except that fill is not a parameter. IsFill therefore
            // stays false and FillColor stays black from the field initialisers.
            m_Points = points;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_Layer = layer;
            m_Visible = visible;
            m_Enabled = enabled;
            SetSide();

            //付帯情報が変更されたときのイベントを定義
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// ポリゴンオブジェクトクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="points">点の配列</param>
        /// <param name="name">名称</param>
        /// <param name="color">色</param>
        /// <param name="width">線幅</param>
        /// <param name="style">線のスタイル</param>
        /// <param name="isFill">ポリゴンを中塗りするかどうか</param>
        /// <param name="fillColor">中塗りのポリゴンの中塗り色</param>
        /// <param name="layer">レイヤー</param>
        public PolygonObject(PointF[] points, string name, Color color, float width, DashStyle style, bool isFill, Color fillColor, string layer)
        {
            // Visible and Enabled are not parameters here and keep their initial value of true.
            m_Points = points;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_IsFill = isFill;
            m_FillColor = fillColor;
            m_Layer = layer;
            SetSide();

            //付帯情報が変更されたときのイベントを定義
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// ポリゴンオブジェクトクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="points">点の配列</param>
        /// <param name="name">名称</param>
        /// <param name="color">色</param>
        /// <param name="width">線幅</param>
        /// <param name="style">線のスタイル</param>
        /// <param name="layer">レイヤー</param>
        public PolygonObject(PointF[] points, string name, Color color, float width, DashStyle style, string layer)
        {
            // Fill stays off and Visible and Enabled stay true. Only the geometry, name, line
            // colour, width, style and layer are taken.
            m_Points = points;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_Layer = layer;
            SetSide();

            //付帯情報が変更されたときのイベントを定義
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// ポリゴンクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="points">点の配列</param>
        /// <param name="name">名称</param>
        /// <param name="color">色</param>
        /// <param name="width">線幅</param>
        /// <param name="style">線スタイル</param>
        public PolygonObject(PointF[] points, string name, Color color, float width, DashStyle style)
        {
            // Layer stays the empty string from its initialiser.
            m_Points = points;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            SetSide();

            //付帯情報が変更されたときのイベントを定義
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// ポリゴンクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="points">点の配列</param>
        /// <param name="name">名称</param>
        public PolygonObject(PointF[] points, string name)
        {
            // Colour black, width 1 and solid style come from the field initialisers.
            m_Points = points;
            m_Name = name;
            SetSide();

            //付帯情報が変更されたときのイベントを定義
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// ポリゴンクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="points">点の配列</param>
        public PolygonObject(PointF[] points)
        {
            // Only the geometry is set. GetRotated, GetOuterPolygon, GetInterSection, GetUnion,
            // GetDifference and GetDivided build their results with this overload, so those
            // results carry default attributes rather than this polygon's.
            m_Points = points;
            SetSide();

            //付帯情報が変更されたときのイベントを定義
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        #endregion

        #region プロパティ

        //string ClassNameプロパティ
        /// <summary>
        /// ポリゴンオブジェクトクラス名を取得します。
        /// </summary>
        public string ClassName
        {
            // m_ClassName is a public field, so this returns whatever was last written to it. It
            // starts as "PolygonObject".
            get { return m_ClassName; }
        }

        //int Idプロパティ
        /// <summary>
        /// ポリゴンのIdを取得または設定します。
        /// </summary>
        public int Id
        {
            // Starts at -1. Setting it raises no events, and neither Clone nor CopyData copies it.
            get { return m_Id; }
            set { m_Id = value; }
        }

        //PointF[] Pointsプロパティ
        /// <summary>
        /// ポリゴンの点の集合を取得または設定します。
        /// </summary>
        public PointF[] Points
        {
            // Returns the stored array itself, so element writes made through it skip
            // BeforeDataChange, DataChanged and the side rebuild.
            get { return m_Points; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                // The array is stored by reference and m_Side is rebuilt from it here. Later
                // in-place edits to the array are not seen until SetSide or the Side property runs.
                m_Points = value;
                // Assigning null skips SetSide, so m_Side keeps the sides of the previous points
                // while m_Points is null. The events still fire.
                if (m_Points != null) SetSide();

                //ハイライト2重掛け防止
                if (m_HighLight) HighLight = false;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //LineObject[] Sideプロパティ
        /// <summary>
        /// ポリゴンのLineオブジェクトの配列を取得します。
        /// </summary>
        public LineObject[] Side
        {
            get
            {
                // Rebuilds m_Side from the current points on every read, so each read creates
                // fresh LineObject instances. Sides fetched by an earlier read are no longer the
                // elements of m_Side. A loop whose condition reads Side rebuilds the sides on
                // every pass.
                SetSide();
                return m_Side;
            }
        }

        //List<PointF> PointListプロパティ
        /// <summary>
        /// ポリゴンの点の集合を取得します。
        /// </summary>
        public List<PointF> PointList
        {
            // ToList copies the array into a new list, so changes to the returned list do not
            // reach the polygon.
            get { return this.Points.ToList(); }
        }

        //List<LineObject> SideListプロパティ
        /// <summary>
        /// ポリゴンのLineオブジェクトの配列を取得します。
        /// </summary>
        public List<LineObject> SideList
        {
            // Goes through Side, so it also rebuilds m_Side before copying it into the list.
            get { return Side.ToList(); }
        }

        //string Nameプロパティ
        /// <summary>
        /// ポリゴンの名前を取得または設定します。
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                // Listeners of BeforeDataChange still see the old name because the event fires
                // before this write. DataChanged is raised only after any highlight has been
                // turned off, so its listeners see the restored colour and width.
                m_Name = value;

                //ハイライト2重掛け防止
                if (m_HighLight) HighLight = false;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //Color Colorプロパティ
        /// <summary>
        /// ポリゴンの色を取得または設定します。
        /// </summary>
        public Color Color
        {
            get { return m_Color; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                // Unlike Name, this setter leaves the highlight on. While the polygon is
                // highlighted, the value written here is replaced when HighLight is later set
                // false, because that restores the colour saved when the highlight began.
                m_Color = value;
                // The cross-line colour follows the line colour. To give the two different values,
                // set CrossColor after Color.
                m_CrossColor = value;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //float Widthプロパティ
        /// <summary>
        /// 線幅を取得または設定します。
        /// </summary>
        public float Width
        {
            get { return m_Width; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                // As with Color, the highlight is not cleared here. While the polygon is
                // highlighted, a later HighLight = false replaces this width with the one saved
                // when the highlight began.
                m_Width = value;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //DashStyle Styleプロパティ
        /// <summary>
        /// ポリゴンのスタイルを取得または設定します。
        /// </summary>
        public DashStyle Style
        {
            get { return m_Style; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                // Style changes raise both events but do not touch the highlight.
                m_Style = value;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //string Layerプロパティ
        /// <summary>
        /// ポリゴンのレイヤーを取得または設定します。
        /// </summary>
        public string Layer
        {
            get { return m_Layer; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                // Layer, Tag, Locked, IsFill and ShowCrossLine all turn the highlight off between
                // the two events, the same way Name does.
                m_Layer = value;

                //ハイライト2重掛け防止
                if (m_HighLight) HighLight = false;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //string Tagプロパティ
        /// <summary>
        /// ポリゴンのTAGを取得または設定します。
        /// </summary>
        public string Tag
        {
            get { return m_Tag; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                m_Tag = value;

                //ハイライト2重掛け防止
                if (m_HighLight) HighLight = false;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //bool Lockedプロパティ
        /// <summary>
        /// ポリゴンのロック状態を取得または設定します。
        /// </summary>
        public bool Locked
        {
            get { return m_Locked; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                // Locked is only stored and copied. No method in this class checks it before
                // moving, rotating or reshaping the polygon.
                m_Locked = value;

                //ハイライト2重掛け防止
                if (m_HighLight) HighLight = false;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //bool IsFillプロパティ
        /// <summary>
        /// ポリゴンを中塗りするかどうかを示す値を取得または設定します。
        /// </summary>
        public bool IsFill
        {
            get { return m_IsFill; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                m_IsFill = value;

                //ハイライト2重掛け防止
                if (m_HighLight) HighLight = false;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //Color FillColorプロパティ
        /// <summary>
        /// ポリゴンの中塗りの色を取得または設定します。
        /// </summary>
        public Color FillColor
        {
            get { return m_FillColor; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                // FillColor, like Color and Width, does not clear the highlight.
                m_FillColor = value;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //bool IsHatchingプロパティ
        /// <summary>
        /// ポリゴンにハッチングを付けるかどうかを示す値を取得または設定します。
        /// </summary>
        public bool IsHatching
        {
            get { return m_IsHatching; }
            // The four hatching properties write their fields directly and raise neither
            // BeforeDataChange nor DataChanged, so listeners are not told about hatching changes.
            set { m_IsHatching = value; }
        }

        //HatchStyle HatchingStyleプロパティ
        /// <summary>
        /// ハッチングのスタイルを取得または設定します。
        /// </summary>
        public HatchStyle HatchingStyle
        {
            get { return m_HatchingStyle; }
            set { m_HatchingStyle = value; }
        }

        //Color HatchingForeColorプロパティ
        /// <summary>
        /// ハッチングの前面色を取得または設定します。
        /// </summary>
        public Color HatchingForeColor
        {
            get { return m_HatchingForeColor; }
            set { m_HatchingForeColor = value; }
        }

        //Color HatchingBackColorプロパティ
        /// <summary>
        /// ハッチングの背面色を取得または設定します。
        /// </summary>
        public Color HatchingBackColor
        {
            get { return m_HatchingBackColor; }
            set { m_HatchingBackColor = value; }
        }

        //bool ShowCrossLineプロパティ
        /// <summary>
        /// ポリゴンに十字線を付けるかどうかを示す値を取得または設定します。
        /// </summary>
        public bool ShowCrossLine
        {
            get { return m_ShowCrossLine; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                m_ShowCrossLine = value;

                //ハイライト2重掛け防止
                if (m_HighLight) HighLight = false;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //Color CrossColorプロパティ
        /// <summary>
        /// 十字線の色を取得または設定します。
        /// </summary>
        public Color CrossColor
        {
            get { return m_CrossColor; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                // A later write to Color overwrites this value, because the Color setter copies
                // its value into m_CrossColor.
                m_CrossColor = value;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //float CrossWidthプロパティ
        /// <summary>
        /// 十字線の太さを取得または設定します。
        /// </summary>
        public float CrossWidth
        {
            get { return m_CrossWidth; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                // CrossWidth starts at 0.5 and is separate from the width that the highlight
                // swaps.
                m_CrossWidth = value;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //DashStyle CrossStyleプロパティ
        /// <summary>
        /// 十字線のスタイルを取得または設定します。
        /// </summary>
        public DashStyle CrossStyle
        {
            get { return m_CrossStyle; }
            set
            {
                //イベントが定義されていれば発生させる
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);

                m_CrossStyle = value;

                //イベントが定義されていれば発生させる
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        //Hashtable Infoプロパティ
        /// <summary>
        /// ポリゴンのデータ付帯情報を取得または設定します。
        /// </summary>
        public HashtableEx Info
        {
            get { return m_Info; }
            set
            {
                // The handler is unhooked from the outgoing table first, so that table no longer
                // forwards its changes to this polygon. Delegate removal matches by target and
                // method, so the new EventHandler instance removes the one added earlier.
                if (m_Info != null) m_Info.DataChanged -= new EventHandler(m_Info_DataChanged);
                // A null value is accepted and leaves no handler attached. Replacing the table
                // raises no events and does not clear the highlight.
                m_Info = value;
                if (m_Info != null) m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
            }
        }

        //bool HighLightプロパティ
        /// <summary>
        /// ポリゴンのハイライト状態を取得または設定します。
        /// </summary>
        public bool HighLight
        {
            get { return m_HighLight; }
            set
            {
                // The old state is captured before the write, so the branch below can tell a fresh
                // highlight from a repeated one.
                bool wasHighLight = m_HighLight;
                m_HighLight = value;

                if (m_HighLight)
                {
                    // The original colour and width are saved only when the highlight was off.
                    // Setting true twice therefore does not overwrite the saved originals with
                    // the highlight values.
                    if (!wasHighLight)
                    {
                        //ハイライト解除時用に色、太さを記憶しておく
                        m_OriginalColor = m_Color;
                        m_OriginalWidth = m_Width;
                    }

                    // Example: with colour red, width 2 and highlight off, setting true saves red
                    // and 2 and then draws yellow at width 4; setting false restores red and 2.
                    // This setter raises no events.
                    m_Color = m_HighLightColor;
                    m_Width = m_HighLightWidth;
                }
                else
                {
                    // This branch also runs when the highlight was already off, writing the saved
                    // values back over m_Color and m_Width. They start as black and 1 and change
                    // only when a highlight begins. So a polygon built red at width 2 becomes
                    // black at width 1 if this is set false before it was ever set true.
                    m_Color = m_OriginalColor;
                    m_Width = m_OriginalWidth;
                }
            }
        }

        //bool Visibleプロパティ
        /// <summary>
        /// 表示状態を取得または設定します。
        /// </summary>
        public bool Visible
        {
            // Visible and Enabled are plain flags that raise no events. Clone is the only method
            // here that copies them.
            get { return m_Visible; }
            set { m_Visible = value; }
        }

        //bool Enabledプロパティ
        /// <summary>
        /// 有効状態を取得または設定します。
        /// </summary>
        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        //座標プロパティの定義
        /// <summary>
        /// ポリゴンの左下を取得します。
        /// </summary>
        public PointF LeftBottom
        {
            get
            {
                // Among the vertices on the lowest Y, returns the one with the smallest X; with no
                // points it returns PointF.Empty. Example: for (0,2),(3,0),(5,4) the lowest Y is
                // 0, so the result is (3,0). BottomLeft, which first restricts to the smallest X,
                // returns (0,2) for the same points.
                PointF p = PointF.Empty;
                float min = float.MaxValue;

                for (int i = 0; i < m_Points.Length; i++)
                {
                    // Exact equality works because Ymin returns one of the stored Y values. Ymin
                    // is recomputed on every pass, so the scan is quadratic in the point count.
                    if (m_Points[i].Y == Ymin)
                    {
                        if (m_Points[i].X < min)
                        {
                            min = m_Points[i].X;
                            p = m_Points[i];
                        }
                    }
                }

                return p;
            }
        }

        /// <summary>
        /// ポリゴンの左上を取得します。
        /// </summary>
        public PointF LeftTop
        {
            get
            {
                // Same scan on the highest Y, keeping the smallest X. Larger Y counts as up
                // throughout this class, since Ymax is what Top returns.
                PointF p = PointF.Empty;
                float min = float.MaxValue;

                for (int i = 0; i < m_Points.Length; i++)
                {
                    if (m_Points[i].Y == Ymax)
                    {
                        if (m_Points[i].X < min)
                        {
                            min = m_Points[i].X;
                            p = m_Points[i];
                        }
                    }
                }

                return p;
            }
        }

        /// <summary>
        /// ポリゴンの右下を取得します。
        /// </summary>
        public PointF RightBottom
        {
            get
            {
                // Lowest Y again, keeping the largest X. Among points with equal X the first one
                // found stays, because the test is strict.
                PointF p = PointF.Empty;
                float max = float.MinValue;

                for (int i = 0; i < m_Points.Length; i++)
                {
                    if (m_Points[i].Y == Ymin)
                    {
                        if (max < m_Points[i].X)
                        {
                            max = m_Points[i].X;
                            p = m_Points[i];
                        }
                    }
                }

                return p;
            }
        }

        /// <summary>
        /// ポリゴンの右上を取得します。
        /// </summary>
        public PointF RightTop
        {
            get
            {
                // Highest Y with the largest X. For (0,0),(4,0),(4,3),(0,3) this is (4,3).
                PointF p = PointF.Empty;
                float max = float.MinValue;

                for (int i = 0; i < m_Points.Length; i++)
                {
                    if (m_Points[i].Y == Ymax)
                    {
                        if (max < m_Points[i].X)
                        {
                            max = m_Points[i].X;
                            p = m_Points[i];
                        }
                    }
                }

                return p;
            }
        }

        /// <summary>
        /// ポリゴンの下左を取得します。
        /// </summary>
        public PointF BottomLeft
        {
            get
            {
                // The next four properties swap the axes. They restrict to the vertices on Xmin or
                // Xmax and then pick one of them by Y.
                PointF p = PointF.Empty;
                float min = float.MaxValue;

                for (int i = 0; i < m_Points.Length; i++)
                {
                    if (m_Points[i].X == Xmin)
                    {
                        if (m_Points[i].Y < min)
                        {
                            min = m_Points[i].Y;
                            p = m_Points[i];
                        }
                    }
                }

                return p;
            }
        }

        /// <summary>
        /// ポリゴンの上左を取得します。
        /// </summary>
        public PointF TopLeft
        {
            get
            {
                // Smallest X, then the largest Y among those vertices. Starting from
                // float.MinValue lets any real Y replace the starting value.
                PointF p = PointF.Empty;
                float max = float.MinValue;

                for (int i = 0; i < m_Points.Length; i++)
                {
                    if (m_Points[i].X == Xmin)
                    {
                        if (m_Points[i].Y > max)
                        {
                            max = m_Points[i].Y;
                            p = m_Points[i];
                        }
                    }
                }

                return p;
            }
        }

        /// <summary>
        /// ポリゴンの下右を取得します。
        /// </summary>
        public PointF BottomRight
        {
            get
            {
                PointF p = PointF.Empty;
                float min = float.MaxValue;

                for (int i = 0; i < m_Points.Length; i++)
                {
                    if (m_Points[i].X == Xmax)
                    {
                        if (m_Points[i].Y < min)
                        {
                            min = m_Points[i].Y;
                            p = m_Points[i];
                        }
                    }
                }

                return p;
            }
        }

        /// <summary>
        /// ポリゴンの上右を取得します。
        /// </summary>
        public PointF TopRight
        {
            get
            {
                // Largest X, then the largest Y. On an axis-aligned rectangle this equals
                // RightTop; the two properties differ only on shapes whose extreme rows and
                // columns hold different vertices.
                PointF p = PointF.Empty;
                float max = float.MinValue;

                for (int i = 0; i < m_Points.Length; i++)
                {
                    if (m_Points[i].X == Xmax)
                    {
                        if (m_Points[i].Y > max)
                        {
                            max = m_Points[i].Y;
                            p = m_Points[i];
                        }
                    }
                }

                return p;
            }
        }

        /// <summary>
        /// 左辺の値を取得します。
        /// </summary>
        public float Xmin
        {
            get
            {
                // With no points the loop never runs, so float.MaxValue comes back. Xmax likewise
                // returns float.MinValue in that case, which makes MaxSize and Center meaningless
                // for an empty polygon.
                float min = float.MaxValue;

                for (int i = 0; i < m_Points.Length; i++)
                {
                    if (m_Points[i].X < min) min = m_Points[i].X;
                }

                return min;
            }
        }

        /// <summary>
        /// 下辺の値を取得します。
        /// </summary>
        public float Ymin
        {
            get
            {
                float min = float.MaxValue;

                for (int i = 0; i < m_Points.Length; i++)
                {
                    if (m_Points[i].Y < min) min = m_Points[i].Y;
                }

                return min;
            }
        }

        /// <summary>
        /// 右辺の値を取得します。
        /// </summary>
        public float Xmax
        {
            get
            {
                // float.MinValue is the most negative float, not the smallest positive one, so
                // negative coordinates still replace it.
                float max = float.MinValue;

                for (int i = 0; i < m_Points.Length; i++)
                {
                    if (max < m_Points[i].X) max = m_Points[i].X;
                }

                return max;
            }
        }

        /// <summary>
        /// 上辺の値を取得します。
        /// </summary>
        public float Ymax
        {
            get
            {
                float max = float.MinValue;

                for (int i = 0; i < m_Points.Length; i++)
                {
                    if (max < m_Points[i].Y) max = m_Points[i].Y;
                }

                return max;
            }
        }

        /// <summary>
        /// ポリゴンの上の辺の値を取得します。
        /// </summary>
        public float Top { get { return Ymax; } }

        /// <summary>
        /// ポリゴンの下の辺の値を取得します。
        /// </summary>
        public float Bottom { get { return Ymin; } }

        /// <summary>
        /// ポリゴンの左の辺の値を取得します。
        /// </summary>
        public float Left { get { return Xmin; } }

        /// <summary>
        /// ポリゴンの右の辺の値を取得します。
        /// </summary>
        public float Right { get { return Xmax; } }

        /// <summary>
        /// ポリゴンの下の辺のLineオブジェクトを取得します。
        /// 下の辺にあたるLineオブジェクトがない場合は近いものを戻します。
        /// </summary>
        public LineObject BottomSide
        {
            get
            {
                LineObject line = null;
                // Sides are rebuilt first because the scans below read m_Side directly.
                SetSide();
                // Only horizontal sides strictly below Ymax qualify, which keeps the top edge out;
                // the lowest start Y among them wins. For (0,0),(4,0),(4,3),(0,3) the horizontal
                // sides lie at Y 0 and Y 3, so the side at Y 0 is returned.
                float y = Ymax;                 //ポリゴンの上辺の値(辺以上にしておけば必ず見つかる)
                float min = float.MaxValue;     //標準

                //普通は水平線で判定可能
                for (int i = 0; i < m_Side.Length; i++)
                {
                    if (m_Side[i].IsHorizontal)
                    {
                        if (m_Side[i].Sy < y && m_Side[i].Sy < min)
                        {
                            min = m_Side[i].Sy;
                            line = m_Side[i];
                        }
                    }
                }

                //水平線で決まった場合はそれを戻す
                if (line != null) return line;

                //水平線で決まらない場合はラインの中点＋αの処理で求める
                min = float.MaxValue;         //標準
                // Fallback for shapes without a qualifying horizontal side: among non-vertical
                // sides whose midpoint is below Ymax, the lowest midpoint wins. For the triangle
                // (0,0),(4,1),(1,4) the side from (0,0) to (4,1), with midpoint Y 0.5, is chosen.
                // Null comes back when no side qualifies.
                for (int i = 0; i < m_Side.Length; i++)
                {
                    //垂直線を除外する
                    if (!m_Side[i].IsVertical)
                    {
                        if (m_Side[i].MidPoint.Y < y && m_Side[i].MidPoint.Y < min)
                        {
                            min = m_Side[i].MidPoint.Y;
                            line = m_Side[i];
                        }
                    }
                }

                return line;
            }
        }

        /// <summary>
        /// ポリゴンの上の辺のLineオブジェクトを取得します。
        /// 上の辺にあたるLineオブジェクトがない場合は近いものを戻します。
        /// </summary>
        public LineObject TopSide
        {
            get
            {
                LineObject line = null;
                SetSide();
                // Mirror of BottomSide. Horizontal sides strictly above Ymin compete first and the
                // highest start Y wins; otherwise the non-vertical side with the highest midpoint
                // wins.
                float max = float.MinValue;     //標準
                float y = Ymin;                 //ポリゴンの下辺の値(辺以上にしておけば必ず見つかる)

                //普通は水平線で判定可能
                for (int i = 0; i < m_Side.Length; i++)
                {
                    if (m_Side[i].IsHorizontal)
                    {
                        if (m_Side[i].Sy > y && m_Side[i].Sy > max)
                        {
                            max = m_Side[i].Sy;
                            line = m_Side[i];
                        }
                    }
                }

                //水平線で決まった場合はそれを戻す
                if (line != null) return line;

                //水平線で決まらない場合はラインの中点＋αの処理で求める
                max = float.MinValue;            //標準
                for (int i = 0; i < m_Side.Length; i++)
                {
                    //垂直線を除外する
                    if (!m_Side[i].IsVertical)
                    {
                        if (m_Side[i].MidPoint.Y > y && m_Side[i].MidPoint.Y > max)
                        {
                            max = m_Side[i].MidPoint.Y;
                            line = m_Side[i];
                        }
                    }
                }

                return line;
            }
        }

        /// <summary>
        /// ポリゴンの左の辺のLineオブジェクトを取得します。
        /// 左の辺にあたるLineオブジェクトがない場合は近いものを戻します。
        /// </summary>
        public LineObject LeftSide
        {
            get
            {
                LineObject line = null;
                SetSide();
                // Vertical sides left of Xmax compete on start X. Without any, non-horizontal
                // sides compete on midpoint X, mirroring BottomSide on the other axis.
                float x = Xmax;               //ポリゴンの右辺の値(辺以上にしておけば必ず見つかる)
                float min = float.MaxValue;   //標準

                for (int i = 0; i < m_Side.Length; i++)
                {
                    if (m_Side[i].IsVertical)
                    {
                        if (m_Side[i].Sx < x && m_Side[i].Sx < min)
                        {
                            min = m_Side[i].Sx;
                            line = m_Side[i];
                        }
                    }
                }

                //垂直線で決まった場合はそれを戻す
                if (line != null) return line;

                //垂直線で決まらない場合はラインの中点＋αの処理で求める
                min = float.MaxValue;     //標準
                for (int i = 0; i < m_Side.Length; i++)
                {
                    //水平線を除外する
                    if (!m_Side[i].IsHorizontal)
                    {
                        if (m_Side[i].MidPoint.X < x && m_Side[i].MidPoint.X < min)
                        {
                            min = m_Side[i].MidPoint.X;
                            line = m_Side[i];
                        }
                    }
                }

                return line;
            }
        }

        /// <summary>
        /// ポリゴンの右の辺のLineオブジェクトを取得します。
        /// 右の辺にあたるLineオブジェクトがない場合は近いものを戻します。
        /// </summary>
        public LineObject RightSide
        {
            get
            {
                LineObject line = null;
                SetSide();
                float max = float.MinValue;   //標準
                // Vertical sides right of Xmin compete for the largest start X. Without any, the
                // non-horizontal side with the largest midpoint X wins.
                float x = Xmin;               //ポリゴンの左辺の値(辺以上にしておけば必ず見つかる)

                //普通は垂直線で判定可能
                for (int i = 0; i < m_Side.Length; i++)
                {
                    if (m_Side[i].IsVertical)
                    {
                        if (m_Side[i].Sx > x && m_Side[i].Sx > max)
                        {
                            max = m_Side[i].Sx;
                            line = m_Side[i];
                        }
                    }
                }

                //垂直線で決まった場合はそれを戻す
                if (line != null) return line;

                //垂直線で決まらない場合はラインの中点＋αの処理で求める
                max = float.MinValue;         //標準
                for (int i = 0; i < m_Side.Length; i++)
                {
                    //水平線を除外する
                    if (!m_Side[i].IsHorizontal)
                    {
                        if (m_Side[i].MidPoint.X > x && m_Side[i].MidPoint.X > max)
                        {
                            max = m_Side[i].MidPoint.X;
                            line = m_Side[i];
                        }
                    }
                }
                
                return line;
            }
        }

        //GravityCenterプロパティ
        /// <summary>
        /// ポリゴンの重心座標を取得します。
        /// </summary>
        public PointF GravityCenter
        {
            get
            {
                // Fan-triangulates from m_Points[0] and averages the triangle centroids, weighted
                // by signed area. In a concave shape, triangles that reach outside the outline
                // carry the opposite sign and subtract. The winding direction cancels in the final
                // division.
                float sum = 0;
                float tmpx = 0;
                float tmpy = 0;

                for (int i = 2; i < m_Points.Length; i++)
                {
                    float area = GetTriangleArea(m_Points[0], m_Points[i - 1], m_Points[i]);
                    PointF tg = GetTriangleGravityCenter(m_Points[0], m_Points[i - 1], m_Points[i]);

                    // Example: the square (0,0),(2,0),(2,2),(0,2) gives two triangles of area 2,
                    // with centroids (4/3,2/3) and (2/3,4/3). The weighted sums are 4 and 4 over a
                    // total area of 4, so the result is (1,1).
                    tmpx += area * tg.X;
                    tmpy += area * tg.Y;
                    sum += area;
                }

                // With fewer than three points, or with all points collinear, sum is 0 and the
                // result is NaN or infinite.
                return new PointF(tmpx / sum, tmpy / sum);
            }
        }

        /// <summary>
        /// ポリゴンの重心座標のX座標を取得します。
        /// </summary>
        public float Gx
        {
            // Gx and Gy each recompute the whole centroid.
            get { return GravityCenter.X; }
        }

        /// <summary>
        /// ポリゴンの重心座標のY座標を取得します。
        /// </summary>
        public float Gy
        {
            get { return GravityCenter.Y; }
        }


        /// <summary>
        /// ポリゴンの中心を取得します。
        /// </summary>
        public PointF Center
        {
            // Centre of the bounding box, not the centroid. For the triangle (0,0),(6,0),(0,6)
            // this gives (3,3), while GravityCenter gives (2,2). MaxSize is evaluated twice here,
            // and each evaluation scans the points four times.
            get { return new PointF(Xmin + MaxSize.Width / 2f, Ymin + MaxSize.Height / 2f); }
        }

        /// <summary>
        /// ポリゴンの中心のX座標を取得します。
        /// </summary>
        public float Cx
        {
            get { return Center.X; }
        }

        /// <summary>
        /// ポリゴンの中心のY座標を取得します。
        /// </summary>
        public float Cy
        {
            get { return Center.Y; }
        }

        /// <summary>
        /// ポリゴンのサイズを取得します。
        /// </summary>
        public SizeF MaxSize
        {
            get
            {
                // Width and height of the axis-aligned bounding box. For an empty polygon each
                // becomes float.MinValue minus float.MaxValue, which overflows to negative
                // infinity.
                return new SizeF(Xmax - Xmin, Ymax - Ymin);
            }
        }

        /// <summary>
        /// ポリゴンの長辺の長さを取得します。
        /// </summary>
        public float LongLength
        {
            get
            {
                SizeF sz = MaxSize;

                // Ties go to the width. A square therefore reports its width as LongLength and its
                // height as ShortLength.
                if (sz.Width >= sz.Height)
                {
                    return sz.Width;
                }
                else
                {
                    return sz.Height;
                }
            }
        }

        /// <summary>
        /// ポリゴンの短辺の長さを取得します。
        /// </summary>
        public float ShortLength
        {
            get
            {
                SizeF sz = MaxSize;

                if (sz.Width >= sz.Height)
                {
                    return sz.Height;
                }
                else
                {
                    return sz.Width;
                }
            }
        }

        /// <summary>
        /// ポリゴンの向きを判定します。
        /// trueの場合は横長、falseの場合は縦長です。
        /// </summary>
        public bool IsLandscape
        {
            get
            {
                SizeF sz = MaxSize;
                // Ties count as landscape, matching LongLength. IsLandscape and IsVertical are
                // exact opposites for every size, a square included.
                if (sz.Width >= sz.Height)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// ポリゴンの向きを判定します。
        /// trueの場合は縦長、falseの場合は横長です。
        /// </summary>
        public bool IsVertical
        {
            get
            {
                SizeF sz = MaxSize;
                if (sz.Width >= sz.Height)
                    return false;
                else
                    return true;
            }
        }

        //IsRectangleプロパティ
        /// <summary>
        /// ポリゴンが四角形かどうかを示す値を取得します。
        /// </summary>
        public bool IsRectangle
        {
            get
            {
                //4辺の場合のみ
                if (m_Side.Length == 4)
                {
                    // Reads m_Side as last built, without calling SetSide. SetSide starts at the
                    // lowest, then leftmost vertex and turns the positive way. On an axis-aligned
                    // rectangle side 0 is therefore the bottom edge and side 1 the right edge,
                    // which is why lengths 0 and 2 are compared with the width and lengths 1 and 3
                    // with the height.
                    float w1 = m_Side[0].GetLength();
                    float w2 = m_Side[1].GetLength();
                    float w3 = m_Side[2].GetLength();
                    float w4 = m_Side[3].GetLength();
                    // Example: (0,0),(4,0),(4,3),(0,3) gives side lengths 4, 3, 4, 3 against a 4
                    // by 3 box, so the result is true. A rotated square fails, because each of its
                    // sides is shorter than its box. The comparison is exact float equality.
                    float x = Xmax - Xmin;
                    float y = Ymax - Ymin;

                    //各辺の長さを比較
                    if (w1 == x && w2 == y && w3 == x && w4 == y)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// ポリゴンが三角形かどうかを示す値を取得します。
        /// </summary>
        public bool IsTriangle
        {
            get
            {
                // Counts the sides last built by SetSide, which equals the number of stored
                // points. Collinear or repeated vertices still count, so a square listed with a
                // midpoint on one edge is a pentagon here.
                if (m_Side.Length == 3)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// ポリゴンの辺に斜辺が含まれているかどうかを示す値を取得します。
        /// </summary>
        public bool HasDiagonalSide
        {
            get
            {
                // True as soon as any side reports IsInclined. An empty side array gives false.
                for (int i = 0; i < m_Side.Length; i++)
                {
                    if (m_Side[i].IsInclined) return true;
                }

                return false;
            }
        }

        //string PointStringプロパティ
        /// <summary>
        /// ポリゴンの各頂点の文字列表現を取得します。
        /// </summary>
        public string PointString
        {
            get
            {
                // Builds "(x1,y1)-(x2,y2)-…" with a dash only between vertices. ToString without
                // arguments uses the current culture, so where the decimal separator is a comma
                // the numbers contain extra commas.
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < m_Points.Length; i++)
                {
                    sb.Append("(");
                    sb.Append(m_Points[i].X.ToString());
                    sb.Append(",");
                    sb.Append(m_Points[i].Y.ToString());
                    sb.Append(")");
                    if (i < m_Points.Length - 1)
                        sb.Append("-");
                }

                return sb.ToString();
            }
        }

        //string VertexStringプロパティ
        /// <summary>
        /// ポリゴンの各頂点の文字列表現を取得します。
        /// </summary>
        public string VertexString
        {
            get
            {
                // Builds "x1,y1|x2,y2|…"; for (0,0),(4,0),(4,3) this is "0,0|4,0|4,3". The same
                // current-culture formatting applies.
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < m_Points.Length; i++)
                {
                    sb.Append(m_Points[i].X.ToString());
                    sb.Append(",");
                    sb.Append(m_Points[i].Y.ToString());
                    if (i < m_Points.Length - 1)
                        sb.Append("|");
                }

                return sb.ToString();
            }
        }

        //string CenterStringプロパティ
        /// <summary>
        /// ポリゴンの中心の文字列表現を取得します。
        /// </summary>
        public string CenterString
        {
            // Cx and Cy each rebuild Center, which scans the points several times.
            get { return "(" + Cx.ToString() + "," + Cy.ToString() + ")"; }
        }

        //string GravityCenterStringプロパティ
        /// <summary>
        /// ポリゴンの重心の文字列表現を取得します。
        /// </summary>
        public string GravityCenterString
        {
            // Gx and Gy each recompute the full centroid, so this runs the fan triangulation
            // twice.
            get { return "(" + Gx.ToString() + "," + Gy.ToString() + ")"; }
        }

        //string LeftBottomStringプロパティ
        /// <summary>
        /// ポリゴンの左下の文字列表現を取得します。
        /// </summary>
        public string LeftBottomString
        {
            get
            {
                PointF p = LeftBottom;
                // Unlike PointString, these corner strings have no parentheses. An empty polygon
                // gives "0,0" from PointF.Empty.
                return p.X.ToString() + "," + p.Y.ToString();
            }
        }

        //string LeftTopStringプロパティ
        /// <summary>
        /// ポリゴンの左上の文字列表現を取得します。
        /// </summary>
        public string LeftTopString
        {
            get
            {
                PointF p = LeftTop;
                return p.X.ToString() + "," + p.Y.ToString();
            }
        }

        //string RightBottomStringプロパティ
        /// <summary>
        /// ポリゴンの右下の文字列表現を取得します。
        /// </summary>
        public string RightBottomString
        {
            get
            {
                PointF p = RightBottom;
                return p.X.ToString() + "," + p.Y.ToString();
            }
        }

        //string RightTopStringプロパティ
        /// <summary>
        /// ポリゴンの右上の文字列表現を取得します。
        /// </summary>
        public string RightTopString
        {
            get
            {
                PointF p = RightTop;
                return p.X.ToString() + "," + p.Y.ToString();
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 3点からなる三角形の面積を取得します。
        /// </summary>
        /// <param name="p1">点1の座標</param>
        /// <param name="p2">点2の座標</param>
        /// <param name="p3">点3の座標</param>
        /// <returns>三角形の面積</returns>
        private float GetTriangleArea(PointF p1, PointF p2, PointF p3)
        {
            // Half the cross product of p1→p2 and p1→p3, so the sign tells which way the three
            // points turn. Example: (0,0),(4,0),(0,3) gives (4·3 − 0·0)/2 = 6, and swapping the
            // last two points gives −6. GravityCenter relies on this sign to cancel triangles that
            // reach outside the outline.
            return ((p2.X - p1.X) * (p3.Y - p1.Y) - (p2.Y - p1.Y) * (p3.X - p1.X)) / 2f;
        }

        /// <summary>
        /// 3点からなる三角形の重心を取得します。
        /// </summary>
        /// <param name="p1">点1の座標</param>
        /// <param name="p2">点2の座標</param>
        /// <param name="p3">点3の座標</param>
        /// <returns>三角形の重心座標</returns>
        private PointF GetTriangleGravityCenter(PointF p1, PointF p2, PointF p3)
        {
            // Arithmetic mean of the three corners; for (0,0),(4,0),(0,3) this is (4/3,1).
            return new PointF((p1.X + p2.X + p3.X) / 3f, (p1.Y + p2.Y + p3.Y) / 3f);
        }

        /// <summary>
        /// ポリゴンの辺の設定をします。
        /// </summary>
        public void SetSide()
        {
            //多角形の辺を先に作成
            m_Side = new LineObject[m_Points.Length];
            // One empty LineObject per vertex replaces the old array. References to earlier sides
            // are left pointing at objects no longer in m_Side.
            for (int i = 0; i < m_Side.Length; i++)
            {
                m_Side[i] = new LineObject();
            }

            //辺の方向を決定するために左上にある頂点を求める
            //複数の頂点がある場合はさらに右にある頂点を返す
            int wkp = -1;
            // Finds the vertex with the smallest Y, breaking ties by the smallest X and, when X
            // also ties, keeping the earliest. The <= lets an equal Y reach the tie test. Example:
            // for (4,0),(0,0),(2,5) index 1 is chosen.
            float max = float.MaxValue;
            for (int i = 0; i < m_Points.Length; i++)
            {
                if (m_Points[i].Y <= max)
                {
                    max = m_Points[i].Y;
                    if (wkp == -1)
                        wkp = i;
                    else
                    {
                        // max has just been set to this point's Y, so equality with the current
                        // best's Y means a tie. Otherwise the new point is strictly lower and
                        // takes over.
                        if (max == m_Points[wkp].Y)
                        {
                            if (m_Points[i].X < m_Points[wkp].X)
                                wkp = i;
                        }
                        else
                            wkp = i;
                    }
                }
            }

            int wkp1 = wkp;
            // The direction is normalised: when IsClockwise reports a negative turn sum the list
            // is walked backward. Polygons given in either winding therefore produce the same side
            // order, which IsMatch and IsRectangle depend on.
            if (!IsClockwise())
            {
                for (int i = 0; i < m_Points.Length; i++)
                {
                    m_Side[i].Start = m_Points[wkp1];

                    // Side i joins the current vertex to the next one, wrapping from the last
                    // vertex to the first. Example: (0,0),(4,0),(4,3) has a positive turn sum and
                    // starts at index 0, giving sides (0,0)→(4,0), (4,0)→(4,3) and (4,3)→(0,0).
                    if (wkp1 < m_Points.Length - 1)
                        m_Side[i].End = m_Points[wkp1 + 1];
                    else
                        m_Side[i].End = m_Points[0];

                    wkp1++;
                    if (wkp1 >= m_Points.Length) wkp1 = 0;
                }
            }
            else
            {
                for (int i = 0; i < m_Points.Length; i++)
                {
                    m_Side[i].Start = m_Points[wkp1];

                    // Backward walk: side i joins the current vertex to the previous one, wrapping
                    // from index 0 to the last. Example: (0,0),(4,3),(4,0) has a negative sum and
                    // starts at index 0. It yields (0,0)→(4,0), (4,0)→(4,3) and (4,3)→(0,0), the
                    // same sides as the forward example.
                    if (wkp1 > 0)
                        m_Side[i].End = m_Points[wkp1 - 1];
                    else
                        m_Side[i].End = m_Points[m_Points.Length - 1];

                    wkp1--;
                    if (wkp1 < 0) wkp1 = m_Points.Length - 1;
                }
            }
        }

        /// <summary>
        /// 左上にある頂点から時計回りに並んだ頂点の集合を取得します。
        /// </summary>
        public PointF[] GetOrderedPoints()
        {
            // Returns the vertices in the order SetSide walks them, found with the same start
            // vertex and direction rules. After SetSide, ptwk[i] equals m_Side[i].Start.
            PointF[] ptwk = new PointF[m_Points.Length];

            //辺の方向を決定するために左上にある頂点を求める
            //複数の頂点がある場合はさらに右にある頂点を返す
            int wkp = -1;
            float max = float.MaxValue;
            for (int i = 0; i < m_Points.Length; i++)
            {
                if (m_Points[i].Y <= max)
                {
                    max = m_Points[i].Y;
                    if (wkp == -1)
                        wkp = i;
                    else
                    {
                        if (max == m_Points[wkp].Y)
                        {
                            if (m_Points[i].X < m_Points[wkp].X)
                                wkp = i;
                        }
                        else
                            wkp = i;
                    }
                }
            }

            int wkpoints = wkp;
            if (!IsClockwise())
            {
                for (int i = 0; i < m_Points.Length; i++)
                {
                    ptwk[i] = m_Points[wkpoints];

                    wkpoints++;
                    if (wkpoints >= m_Points.Length) wkpoints = 0;
                }
            }
            else
            {
                for (int i = 0; i < m_Points.Length; i++)
                {
                    // Walking backward reverses the stored order. For (0,0),(4,3),(4,0) the result
                    // is (0,0),(4,0),(4,3).
                    ptwk[i] = m_Points[wkpoints];

                    wkpoints--;
                    if (wkpoints < 0) wkpoints = m_Points.Length - 1;
                }
            }

            return ptwk;
        }

        /// <summary>
        /// ポリゴンの並びが時計回りかどうかを判定を行います。
        /// </summary>
        public bool IsClockwise()
        {
            // For every vertex, adds the cross product of the unit vectors of the edge into it and
            // the edge out of it. The indices wrap: at the second-to-last vertex the outgoing edge
            // ends at index 0, and at the last vertex the two later indices become 0 and 1.
            float sum = 0;

            for (int i = 0; i < m_Points.Length; i++)
            {
                int i1 = i;
                int i2 = i + 1;
                int i3 = i + 2;

                if (i1 == (m_Points.Length - 2))
                {
                    i3 = 0;
                }
                else if (i1 == (m_Points.Length - 1))
                {
                    i2 = 0;
                    i3 = 1;
                }

                PointF v1 = m_Points[i1];
                PointF v2 = m_Points[i2];
                PointF v3 = m_Points[i2];
                PointF v4 = m_Points[i3];

                LineObject l1 = new LineObject(v1, v2);
                LineObject l2 = new LineObject(v3, v4);

                float dx1 = l1.Ex - l1.Sx;
                float dy1 = l1.Ey - l1.Sy;
                float dx2 = l2.Ex - l2.Sx;
                float dy2 = l2.Ey - l2.Sy;

                // Normalising makes each term the sine of the turn angle, so long and short edges
                // weigh the same. Two consecutive equal points give a zero-length edge and 0/0,
                // which is NaN. A NaN sum fails the test below, so the result is then false.
                float unitDx1 = dx1 / (float)Math.Sqrt((Math.Pow(dx1, 2) + Math.Pow(dy1, 2)));
                float unitDy1 = dy1 / (float)Math.Sqrt((Math.Pow(dx1, 2) + Math.Pow(dy1, 2)));
                float unitDx2 = dx2 / (float)Math.Sqrt((Math.Pow(dx2, 2) + Math.Pow(dy2, 2)));
                float unitDy2 = dy2 / (float)Math.Sqrt((Math.Pow(dx2, 2) + Math.Pow(dy2, 2)));

                sum += unitDx1 * unitDy2 - unitDx2 * unitDy1;
            }

            // Example: (0,0),(4,0),(4,3),(0,3) turns +1 at each corner, so the sum is 4 and the
            // result is false. Listing the same corners in reverse gives −4 and true.
            if (sum < 0) return true;
            else return false;
        }

        /// <summary>
        /// ポリゴンの外辺の長さの合計を取得します。
        /// </summary>
        public float GetOuterLength()
        {
            // Sum of the lengths of m_Side as last built; for a 4 by 3 rectangle this is 14. The
            // sides are not rebuilt here.
            float length = 0;

            for (int i = 0; i < m_Side.Length; i++)
            {
                length += m_Side[i].GetLength();
            }

            return length;
        }

        /// <summary>
        /// ポリゴンの面積を取得します。
        /// </summary>
        public float GetArea()
        {
            // Shoelace formula in trapezoid form: each edge adds (xi − xi+1)(yi + yi+1)/2. Taking
            // the absolute total makes either winding give a positive area.
            float w = 0;
            float h = 0;
            float area = 0;

            for (int i = 0; i < m_Points.Length; i++)
            {
                if (i < m_Points.Length - 1)
                {
                    w = m_Points[i].X - m_Points[i + 1].X;
                    h = m_Points[i].Y + m_Points[i + 1].Y;
                }
                else
                {
                    w = m_Points[i].X - m_Points[0].X;
                    h = m_Points[i].Y + m_Points[0].Y;
                }

                // Example: (0,0),(4,0),(4,3),(0,3) adds 0, 0, 4·6/2 = 12 and 0, so the area is 12.
                // For a self-crossing outline, loops of opposite winding subtract before the
                // absolute value is taken.
                area += w * h / 2;
            }

            return (float)Math.Abs(area);
        }

        /// <summary>
        /// 指定した座標で指定した角度回転したポリゴンを取得します。
        /// </summary>
        /// <param name="center">指定する座標</param>
        /// <param name="angle">角度（0～360、配列基準）</param>
        public PolygonObject GetRotated(PointF center, float angle)
        {
            // A new array is built, so this polygon is unchanged, unlike with Rotate. The result
            // carries only the rotated geometry, with default name, colour and other attributes.
            // The angle follows DrawingPanel.GetRotatedPoint.
            PointF[] pts = new PointF[m_Points.Length];
            for (int i = 0; i < m_Points.Length; i++)
            {
                pts[i] = DrawingPanel.GetRotatedPoint(m_Points[i], center, angle);
            }

            return new PolygonObject(pts);
        }

        /// <summary>
        /// 渡されたポリゴンが同じ座標が同じ順番できているかどうかを判定します。
        /// </summary>
        /// <param name="polygon">ポリゴン</param>
        public bool IsMatch(PolygonObject polygon)
        {
            // SetSide fixes the start vertex and the direction, so two polygons listing the same
            // corners from a different start, or in reverse order, still match side by side.
            // polygon.Side is read here and again in the loop, rebuilding the other polygon's
            // sides each time. This polygon's m_Side is used as last built.
            if (!m_Side.Length.Equals(polygon.Side.Length)) return false;

            for (int i = 0; i < m_Side.Length; i++)
            {
                if (!m_Side[i].IsMatch(polygon.Side[i])) return false;
            }

            return true;
        }

        /// <summary>
        /// ポリゴンの頂点に座標が存在するかどうかを調べます。
        /// </summary>
        /// <param name="point">頂点ではないかどうか調べる座標</param>
        public bool IsVertex(PointF point)
        {
            for (int i = 0; i < m_Points.Length; i++)
            {
                // PointF.Equals compares both coordinates exactly, so a point off by rounding is
                // not treated as a vertex.
                if (m_Points[i].Equals(point)) return true;
            }

            return false;
        }

        /// <summary>
        /// ポリゴンの辺に指定のLineオブジェクトが存在するかどうかを調べます。
        /// </summary>
        /// <param name="line">調べるLineオブジェクト</param>
        public bool IsSide(LineObject line)
        {
            // The loop condition reads Side, which rebuilds m_Side on every pass before the body
            // indexes it. A side matches in either direction, start to end or end to start.
            for (int i = 0; i < Side.Length; i++)
            {
                if (m_Side[i].Start.Equals(line.Start) && m_Side[i].End.Equals(line.End)
                    || m_Side[i].Start.Equals(line.End) && m_Side[i].End.Equals(line.Start))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ポリゴンの辺に指定のラインが存在するかどうかを調べます。
        /// </summary>
        /// <param name="line">調べるLineオブジェクト</param>
        public bool Contains(LineObject line)
        {
            for (int i = 0; i < m_Side.Length; i++)
            {
                // Delegates to each side's Contains with true, the same flag that IsOnLine passes
                // as includeVertex. The first side that accepts the line ends the search.
                if (m_Side[i].Contains(line, true)) return true;
            }

            return false;
        }

        /// <summary>
        /// ポリゴンの辺に指定のラインと重複するものがあるかどうかを調べます。
        /// </summary>
        /// <param name="line">調べるLineオブジェクト</param>
        public bool IsDuplicate(LineObject line)
        {
            for (int i = 0; i < m_Side.Length; i++)
            {
                if (m_Side[i].IsDuplicate(line)) return true;
            }

            return false;
        }

        /// <summary>
        /// ポリゴンの辺に渡されたポリゴンの辺と重複するものがあるかどうかを調べます。
        /// </summary>
        /// <param name="polygon">ポリゴン</param>
        public bool IsDuplicate(PolygonObject polygon)
        {
            for (int i = 0; i < m_Side.Length; i++)
            {
                // polygon.Side is read twice on each inner pass, rebuilding the other polygon's
                // sides each time. The first overlapping pair ends the search.
                for (int j = 0; j < polygon.Side.Length; j++)
                {
                    LineObject line = polygon.Side[j];

                    if (m_Side[i].IsDuplicate(line)) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ポリゴンの辺に指定の座標が存在するかどうかを調べます。
        /// </summary>
        /// <param name="point">辺にあるか調べる座標</param>
        /// <param name="includeVertex">頂点を含めるかどうか</param>
        public bool IsOnLine(PointF point, bool includeVertex)
        {
            for (int i = 0; i < m_Side.Length; i++)
            {
                // includeVertex is handed unchanged to each side's Contains. The first side that
                // accepts the point ends the search.
                if (m_Side[i].Contains(point, includeVertex)) return true;
            }

            return false;
        }

        /// <summary>
        /// 引数で渡された線にポリゴンの辺が交差しているかどうかを調べます。
        /// </summary>
        /// <param name="line">調べるLineオブジェクト</param>
        public bool HasCrossPoint(LineObject line, bool includeExt)
        {
            for (int i = 0; i < m_Side.Length; i++)
            {
                // Parallel sides are skipped before a crossing is requested, and includeExt is
                // passed through to GetCrossPoint.
                if (!line.IsParallel(m_Side[i]))
                {
                    PointF crosspoint = line.GetCrossPoint(m_Side[i], includeExt);
                    // float.Equals, unlike ==, returns true when both values are NaN, so this test
                    // does detect a NaN coordinate and treats it as no crossing.
                    if (!crosspoint.X.Equals(float.NaN) && !crosspoint.Y.Equals(float.NaN))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 引数で渡された線と交差している座標を取得します。
        /// </summary>
        /// <param name="line">調べるLineオブジェクト</param>
        public PointF[] GetCrossPoints(LineObject line, bool includeExt)
        {
            List<PointF> lstPoint = new List<PointF>();

            for (int i = 0; i < m_Side.Length; i++)
            {
                if (!line.IsParallel(m_Side[i]))
                {
                    PointF crosspoint = line.GetCrossPoint(m_Side[i], includeExt);
                    if (!crosspoint.X.Equals(float.NaN) && !crosspoint.Y.Equals(float.NaN))
                    {
                        // Exact duplicates are dropped, so a line through a vertex, which meets
                        // both adjacent sides at the same point, yields that point once. The
                        // results follow side order, starting from the side at the lowest vertex.
                        if (!lstPoint.Contains(crosspoint)) lstPoint.Add(crosspoint);
                    }
                }
            }

            return lstPoint.ToArray();
        }

        /// <summary>
        /// 引数で渡されたポリゴンと交差している座標を取得します。
        /// </summary>
        /// <param name="p">調べるポリゴン</param>
        public PointF[] GetCrossPoints(PolygonObject p, bool includeExt)
        {
            List<PointF> lstPoint = new List<PointF>();

            for (int i = 0; i < m_Side.Length; i++)
            {
                LineObject l1 = m_Side[i];

                for (int j = 0; j < p.Side.Length; j++)
                {
                    LineObject l2 = p.Side[j];
                    // Every pair of sides is tried, parallel pairs included, and p.Side is rebuilt
                    // on each read.
                    PointF crosspoint = l1.GetCrossPoint(l2, includeExt);

                    if (!crosspoint.X.Equals(float.NaN) || !crosspoint.Y.Equals(float.NaN))
                    {
                        // Points are deduplicated by exact equality, as in the line overload.
                        if (!lstPoint.Contains(crosspoint)) lstPoint.Add(crosspoint);
                    }
                }
            }

            return lstPoint.ToArray();
        }

        /// <summary>
        /// 指定した点が外角かどうかの判定を行います。
        /// </summary>
        /// <param name="point">外角かどうか判定を行う座標</param>
        public bool IsExternalCorner(PointF point)
        {
            // A point that is not a vertex is rejected before any side is examined.
            bool contain = false;
            for (int i = 0; i < m_Points.Length; i++)
            {
                if (point.Equals(m_Points[i]))
                {
                    contain = true;
                    break;
                }
            }

            if (!contain) return false;

            float z = 0;

            for (int i = 0; i < m_Side.Length; i++)
            {
                int previ = i - 1;
                if (previ < 0) previ = m_Side.Length - 1;

                // Finds the vertex where the previous side ends and side i starts; in SetSide's
                // order these are the edge into the point and the edge out of it. The loop does
                // not stop at a match, so if the point occurs twice in the outline the last
                // occurrence decides.
                if (m_Side[i].Start.Equals(point) && m_Side[previ].End.Equals(point))
                {
                    LineObject l1 = m_Side[previ];
                    LineObject l2 = m_Side[i];

                    float dx1 = l1.Ex - l1.Sx;
                    float dy1 = l1.Ey - l1.Sy;
                    float dx2 = l2.Ex - l2.Sx;
                    float dy2 = l2.Ey - l2.Sy;

                    float unitDx1 = dx1 / (float)Math.Sqrt((Math.Pow(dx1, 2) + Math.Pow(dy1, 2)));
                    float unitDy1 = dy1 / (float)Math.Sqrt((Math.Pow(dx1, 2) + Math.Pow(dy1, 2)));
                    float unitDx2 = dx2 / (float)Math.Sqrt((Math.Pow(dx2, 2) + Math.Pow(dy2, 2)));
                    float unitDy2 = dy2 / (float)Math.Sqrt((Math.Pow(dx2, 2) + Math.Pow(dy2, 2)));

                    // Cross product of the two unit edge directions. SetSide orders the sides so
                    // that a simple outline turns the positive way overall, so a positive value
                    // marks a convex corner. On an L-shape every outer corner gives +1 and the
                    // notch corner −1. A vertex where the outline runs straight on gives 0 and is
                    // neither external nor internal.
                    z = unitDx1 * unitDy2 - unitDx2 * unitDy1;
                }
            }

            if (z > 0) return true;
            else return false;
        }

        /// <summary>
        /// 指定した点が内角かどうかの判定を行います。
        /// </summary>
        /// <param name="point">内角かどうか判定を行う座標</param>
        public bool IsInternalCorner(PointF point)
        {
            bool contain = false;
            for (int i = 0; i < m_Points.Length; i++)
            {
                if (point.Equals(m_Points[i]))
                {
                    contain = true;
                    break;
                }
            }

            if (!contain) return false;

            float z = 0;

            for (int i = 0; i < m_Side.Length; i++)
            {
                int previ = i - 1;
                if (previ < 0) previ = m_Side.Length - 1;

                if (m_Side[i].Start.Equals(point) && m_Side[previ].End.Equals(point))
                {
                    LineObject l1 = m_Side[previ];
                    LineObject l2 = m_Side[i];

                    float dx1 = l1.Ex - l1.Sx;
                    float dy1 = l1.Ey - l1.Sy;
                    float dx2 = l2.Ex - l2.Sx;
                    float dy2 = l2.Ey - l2.Sy;

                    float unitDx1 = dx1 / (float)Math.Sqrt((Math.Pow(dx1, 2) + Math.Pow(dy1, 2)));
                    float unitDy1 = dy1 / (float)Math.Sqrt((Math.Pow(dx1, 2) + Math.Pow(dy1, 2)));
                    float unitDx2 = dx2 / (float)Math.Sqrt((Math.Pow(dx2, 2) + Math.Pow(dy2, 2)));
                    float unitDy2 = dy2 / (float)Math.Sqrt((Math.Pow(dx2, 2) + Math.Pow(dy2, 2)));

                    z = unitDx1 * unitDy2 - unitDx2 * unitDy1;
                }
            }

            // Mirror of IsExternalCorner: a negative cross product marks a reflex corner, such as
            // the notch of an L-shape.
            if (z < 0) return true;
            else return false;
        }

        /// <summary>
        /// 指定した頂点の四隅の外角の位置を取得します。
        /// </summary>
        /// <param name="point">座標</param>
        public CornerPositionEnum GetExternalCorner(PointF point)
        {
            // Looks for two sides that touch the point and combines their locations into a corner.
            // Example: at the bottom-left of (0,0),(40,0),(40,30),(0,30), side 0 is classified
            // BottomSide and side 3 LeftSide, giving LeftBottom. A pair such as two bottom sides
            // matches no branch, and the search goes on.
            if (!IsExternalCorner(point)) return CornerPositionEnum.NotCorner;

            for (int i = 0; i < m_Side.Length; i++)
            {
                if (m_Side[i].Start.Equals(point) || m_Side[i].End.Equals(point))
                {
                    PolygonLocationEnum int1 = GetLocation(m_Side[i]);

                    for (int j = i + 1; j < m_Side.Length; j++)
                    {
                        if (m_Side[j].Start.Equals(point) || m_Side[j].End.Equals(point))
                        {
                            PolygonLocationEnum int2 = GetLocation(m_Side[j]);

                            // Each pair is accepted in either order, so Bottom with Left and Left
                            // with Bottom give the same corner whichever side comes first in
                            // m_Side.
                            if (int1 == PolygonLocationEnum.BottomSide)
                            {
                                if (int2 == PolygonLocationEnum.LeftSide)
                                    return CornerPositionEnum.LeftBottom;
                                else if (int2 == PolygonLocationEnum.RightSide)
                                    return CornerPositionEnum.RightBottom;
                            }
                            else if (int1 == PolygonLocationEnum.TopSide)
                            {
                                if (int2 == PolygonLocationEnum.LeftSide)
                                    return CornerPositionEnum.LeftTop;
                                else if (int2 == PolygonLocationEnum.RightSide)
                                    return CornerPositionEnum.RightTop;
                            }
                            else if (int1 == PolygonLocationEnum.LeftSide)
                            {
                                if (int2 == PolygonLocationEnum.BottomSide)
                                    return CornerPositionEnum.LeftBottom;
                                else if (int2 == PolygonLocationEnum.TopSide)
                                    return CornerPositionEnum.LeftTop;
                            }
                            else if (int1 == PolygonLocationEnum.RightSide)
                            {
                                if (int2 == PolygonLocationEnum.BottomSide)
                                    return CornerPositionEnum.RightBottom;
                                else if (int2 == PolygonLocationEnum.TopSide)
                                    return CornerPositionEnum.RightTop;
                            }
                        }
                    }
                }
            }

            // Reached when no pair of touching sides forms one of the eight accepted combinations.
            return CornerPositionEnum.NotCorner;
        }

        /// <summary>
        /// 指定した頂点の四隅の内角の位置を取得します。
        /// </summary>
        /// <param name="point">座標</param>
        public CornerPositionEnum GetInternalCorner(PointF point)
        {
            // Same pairing as GetExternalCorner, applied to reflex corners. In the L-shape
            // (0,0),(40,0),(40,20),(20,20),(20,40),(0,40), the vertex (20,20) touches a top side
            // and a right side, so it is RightTop.
            if (!IsInternalCorner(point)) return CornerPositionEnum.NotCorner;

            for (int i = 0; i < m_Side.Length; i++)
            {
                if (m_Side[i].Start.Equals(point) || m_Side[i].End.Equals(point))
                {
                    PolygonLocationEnum int1 = GetLocation(m_Side[i]);

                    for (int j = i + 1; j < m_Side.Length; j++)
                    {
                        if (m_Side[j].Start.Equals(point) || m_Side[j].End.Equals(point))
                        {
                            PolygonLocationEnum int2 = GetLocation(m_Side[j]);

                            if (int1 == PolygonLocationEnum.BottomSide)
                            {
                                if (int2 == PolygonLocationEnum.LeftSide)
                                    return CornerPositionEnum.LeftBottom;
                                else if (int2 == PolygonLocationEnum.RightSide)
                                    return CornerPositionEnum.RightBottom;
                            }
                            else if (int1 == PolygonLocationEnum.TopSide)
                            {
                                if (int2 == PolygonLocationEnum.LeftSide)
                                    return CornerPositionEnum.LeftTop;
                                else if (int2 == PolygonLocationEnum.RightSide)
                                    return CornerPositionEnum.RightTop;
                            }
                            else if (int1 == PolygonLocationEnum.LeftSide)
                            {
                                if (int2 == PolygonLocationEnum.BottomSide)
                                    return CornerPositionEnum.LeftBottom;
                                else if (int2 == PolygonLocationEnum.TopSide)
                                    return CornerPositionEnum.LeftTop;
                            }
                            else if (int1 == PolygonLocationEnum.RightSide)
                            {
                                if (int2 == PolygonLocationEnum.BottomSide)
                                    return CornerPositionEnum.RightBottom;
                                else if (int2 == PolygonLocationEnum.TopSide)
                                    return CornerPositionEnum.RightTop;
                            }
                        }
                    }
                }
            }

            return CornerPositionEnum.NotCorner;
        }

        /// <summary>
        /// 外角の座標をのリストを取得します。
        /// </summary>
        public List<PointF> GetExternalPoints()
        {
            // Each vertex is tested on its own, so the cost is quadratic in the vertex count.
            // Points appear in stored order, not in side order.
            List<PointF> lstTmp = new List<PointF>();
            for (int i = 0; i < m_Points.Length; i++)
            {
                if (IsExternalCorner(m_Points[i]))
                    lstTmp.Add(m_Points[i]);
            }

            return lstTmp;
        }

        /// <summary>
        /// 内角の座標をのリストを取得します。
        /// </summary>
        public List<PointF> GetInternalPoints()
        {
            List<PointF> lstTmp = new List<PointF>();
            for (int i = 0; i < m_Points.Length; i++)
            {
                if (IsInternalCorner(m_Points[i]))
                    lstTmp.Add(m_Points[i]);
            }

            return lstTmp;
        }

        /// <summary>
        /// 内角を含むかどうかを調べます。
        /// </summary>
        /// <param name="intCorner">調べる内角の位置</param>
        public bool HasInternalCorner(PolygonLocationEnum intCorner = PolygonLocationEnum.Default)
        {
            // With the Default argument, any vertex whose location's enum name contains "Int"
            // counts. This relies on the internal-corner members of PolygonLocationEnum carrying
            // that prefix in their names.
            for (int i = 0; i < m_Points.Length; i++)
            {
                PolygonLocationEnum iType = GetLocation(m_Points[i]);
                if (intCorner == PolygonLocationEnum.Default)
                {
                    if (iType.ToString().IndexOf("Int") != -1)
                        return true;
                }
                else
                {
                    if (iType == intCorner)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 外角かつ左下にある座標のリストを取得します。
        /// </summary>
        public List<PointF> GetExtLeftBottom()
        {
            // Each of these eight filters classifies every vertex with GetLocation and keeps those
            // with one label. The lists follow stored vertex order.
            List<PointF> lstPoint = new List<PointF>();

            for (int i = 0; i < m_Points.Length; i++)
            {
                PolygonLocationEnum iType = GetLocation(m_Points[i]);
                if (iType == PolygonLocationEnum.ExtLeftBottom)
                    lstPoint.Add(m_Points[i]);
            }

            return lstPoint;
        }

        /// <summary>
        /// 外角かつ右下にある座標のリストを取得します。
        /// </summary>
        public List<PointF> GetExtRightBottom()
        {
            List<PointF> lstPoint = new List<PointF>();

            for (int i = 0; i < m_Points.Length; i++)
            {
                PolygonLocationEnum iType = GetLocation(m_Points[i]);
                if (iType == PolygonLocationEnum.ExtRightBottom)
                    lstPoint.Add(m_Points[i]);
            }

            return lstPoint;
        }

        /// <summary>
        /// 外角かつ左上にある座標のリストを取得します。
        /// </summary>
        public List<PointF> GetExtLeftTop()
        {
            List<PointF> lstPoint = new List<PointF>();

            for (int i = 0; i < m_Points.Length; i++)
            {
                PolygonLocationEnum iType = GetLocation(m_Points[i]);
                if (iType == PolygonLocationEnum.ExtLeftTop)
                    lstPoint.Add(m_Points[i]);
            }

            return lstPoint;
        }

        /// <summary>
        /// 外角かつ右上にある座標のリストを取得します。
        /// </summary>
        public List<PointF> GetExtRightTop()
        {
            List<PointF> lstPoint = new List<PointF>();

            for (int i = 0; i < m_Points.Length; i++)
            {
                PolygonLocationEnum iType = GetLocation(m_Points[i]);
                if (iType == PolygonLocationEnum.ExtRightTop)
                    lstPoint.Add(m_Points[i]);
            }

            return lstPoint;
        }

        /// <summary>
        /// 内角かつ左下にある座標のリストを取得します。
        /// </summary>
        public List<PointF> GetIntLeftBottom()
        {
            List<PointF> lstPoint = new List<PointF>();

            for (int i = 0; i < m_Points.Length; i++)
            {
                PolygonLocationEnum iType = GetLocation(m_Points[i]);
                if (iType == PolygonLocationEnum.IntLeftBottom)
                    lstPoint.Add(m_Points[i]);
            }

            return lstPoint;
        }

        /// <summary>
        /// 内角かつ右下にある座標のリストを取得します。
        /// </summary>
        public List<PointF> GetIntRightBottom()
        {
            List<PointF> lstPoint = new List<PointF>();

            for (int i = 0; i < m_Points.Length; i++)
            {
                PolygonLocationEnum iType = GetLocation(m_Points[i]);
                if (iType == PolygonLocationEnum.IntRightBottom)
                    lstPoint.Add(m_Points[i]);
            }

            return lstPoint;
        }

        /// <summary>
        /// 内角かつ左上にある座標のリストを取得します。
        /// </summary>
        public List<PointF> GetIntLeftTop()
        {
            List<PointF> lstPoint = new List<PointF>();

            for (int i = 0; i < m_Points.Length; i++)
            {
                PolygonLocationEnum iType = GetLocation(m_Points[i]);
                if (iType == PolygonLocationEnum.IntLeftTop)
                    lstPoint.Add(m_Points[i]);
            }

            return lstPoint;
        }

        /// <summary>
        /// 内角かつ右上にある座標のリストを取得します。
        /// </summary>
        public List<PointF> GetIntRightTop()
        {
            List<PointF> lstPoint = new List<PointF>();

            for (int i = 0; i < m_Points.Length; i++)
            {
                PolygonLocationEnum iType = GetLocation(m_Points[i]);
                if (iType == PolygonLocationEnum.IntRightTop)
                    lstPoint.Add(m_Points[i]);
            }

            return lstPoint;
        }

        /// <summary>
        /// 指定した位置にある辺のリストを取得します。
        /// </summary>
        /// <param name="type">辺の位置("Bottom","Top","Left","Right"のいずれか)</param>
        public List<LineObject> GetSides(string type)
        {
            // ToUpper makes the match case-insensitive. Any string that is not one of the six
            // bottom, top or left spellings returns the right sides, "RIGHT" included. A null type
            // throws here.
            type = type.ToUpper();
            if (type == "BOTTOM" || type == "BOTTOMSIDE")
                return GetBottomSides();
            else if (type == "TOP" || type == "TOPSIDE")
                return GetTopSides();
            else if (type == "LEFT" || type == "LEFTSIDE")
                return GetLeftSides();
            else
                return GetRightSides();
        }

        /// <summary>
        /// 指定した位置にある辺の集合を取得します。
        /// </summary>
        /// <param name="location">下辺・上辺・左辺・右辺のいずれか</param>
        public Lines GetSide(PolygonLocationEnum location)
        {
            // Unlike GetBottomSides and its siblings, this also keeps inclined sides, since
            // GetLocation classifies any side into one of the four locations.
            Lines lines = new Lines();
            for (int i = 0; i < m_Side.Length; i++)
            {
                if (GetLocation(m_Side[i]) == location) lines.Add(m_Side[i]);
            }

            return lines;
        }

        /// <summary>
        /// 指定した位置にある辺のうち、指定した座標を含むLineオブジェクトを取得します。
        /// </summary>
        /// <param name="location">下辺・上辺・左辺・右辺のいずれか</param>
        /// <param name="point">含むかどうか調べたい座標</param>
        public LineObject GetSide(PolygonLocationEnum location, PointF point)
        {
            for (int i = 0; i < m_Side.Length; i++)
            {
                if (GetLocation(m_Side[i]) == location)
                {
                    // Returns the first side at that location whose Contains accepts the point
                    // with true, or null when none does.
                    if (m_Side[i].Contains(point, true))
                        return m_Side[i];
                }
            }

            return null;
        }

        /// <summary>
        /// 指定した座標を含むLineオブジェクトを取得します。
        /// </summary>
        /// <param name="point">含むかどうか調べたい座標</param>
        public LineObject GetSide(PointF point)
        {
            for (int i = 0; i < m_Side.Length; i++)
            {
                // Passes false where the overload above passes true; IsOnLine calls the same flag
                // includeVertex.
                if (m_Side[i].Contains(point, false))
                    return m_Side[i];
            }

            return null;
        }

        /// <summary>
        /// 指定したLineオブジェクトと重複するところがある辺を取得します。
        /// </summary>
        /// <param name="line">重複するかどうか調べたいLineオブジェクト</param>
        public LineObject GetDuplicatedSide(LineObject line)
        {
            for (int i = 0; i < m_Side.Length; i++)
            {
                if (m_Side[i].IsDuplicate(line)) return m_Side[i];
            }

            return null;
        }

        /// <summary>
        /// 指定した座標から最も近い辺を取得します。
        /// </summary>
        /// <param name="point">比較したい座標</param>
        /// <param name="max">最大距離</param>
        public LineObject GetNearSide(PointF point, float max = 200f)
        {
            LineObject nearLine = null;
            float min = max;

            for (int i = 0; i < m_Side.Length; i++)
            {
                // The distance comes from DrawingPanel.GetDistanceFromPtoL. With the default max
                // of 200, a side 200 or more away is never returned, and null comes back when
                // every side is that far away.
                float m = DrawingPanel.GetDistanceFromPtoL(point, m_Side[i]);
                // This returns the nearest side among those closer than max.
                if (m < min)
                {
                    min = m;
                    nearLine = m_Side[i];
                }
            }

            return nearLine;
        }

        /// <summary>
        /// 渡したLineオブジェクトから最も近い辺を取得します。
        /// </summary>
        /// <param name="line">比較したい線</param>
        /// <param name="exceptLine">比較するラインが重複する場合は除外するかどうか。</param>
        public LineObject GetNearSide(LineObject line, bool exceptLine = false)
        {
            LineObject nearLine = null;
            float min = float.MaxValue;

            for (int i = 0; i < m_Side.Length; i++)
            {
                // With exceptLine set, a side that IsMatch pairs with the given line is skipped,
                // so the line's own side is not returned as its nearest.
                if (!exceptLine || !m_Side[i].IsMatch(line))
                {
                    // Only sides parallel to the line are measured. Ties keep the earliest side,
                    // because the test is strict.
                    if (m_Side[i].IsParallel(line))
                    {
                        float m = DrawingPanel.GetDistanceFromLtoL(m_Side[i], line);
                        if (m < min)
                        {
                            nearLine = m_Side[i];
                            min = m;
                        }
                    }
                }
            }

            return nearLine;
        }

        /// <summary>
        /// 渡したLineオブジェクトと重複する辺の向かい側にある辺を取得します。
        /// </summary>
        /// <param name="line">比較したい線</param>
        public LineObject GetOppositeSide(LineObject line)
        {
            LineObject oppLine = null;
            float min = float.MaxValue;
            // The side of this polygon that overlaps the line decides which opposite list is
            // searched. If no side overlaps, loc is NotOnLine, no branch runs and null comes back.
            PolygonLocationEnum loc = GetDuplicatedLocation(line);

            if (loc == PolygonLocationEnum.BottomSide)
            {
                // GetTopSides returns only horizontal sides, so an inclined top is never a
                // candidate.
                List<LineObject> lines = GetTopSides();
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].IsParallel(line))
                    {
                        float dis = DrawingPanel.GetDistanceFromLtoL(line, lines[i]);
                        // A parallel candidate counts only when translating it by the gap, one way
                        // or the other, makes it overlap the line, which drops parallel sides that
                        // do not face the line. The nearest such side wins. Example: in
                        // (0,0),(40,0),(40,30),(0,30) the bottom edge's opposite is the top edge,
                        // 30 away.
                        if (lines[i].GetTranslated(dis).IsDuplicate(line) || lines[i].GetTranslated(-dis).IsDuplicate(line))
                        {
                            if (dis < min)
                            {
                                min = dis;
                                oppLine = lines[i];
                            }
                        }
                    }
                }
            }
            else if (loc == PolygonLocationEnum.TopSide)
            {
                List<LineObject> lines = GetBottomSides();
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].IsParallel(line))
                    {
                        float dis = DrawingPanel.GetDistanceFromLtoL(line, lines[i]);
                        if (lines[i].GetTranslated(dis).IsDuplicate(line) || lines[i].GetTranslated(-dis).IsDuplicate(line))
                        {
                            if (dis < min)
                            {
                                min = dis;
                                oppLine = lines[i];
                            }
                        }
                    }
                }
            }

            else if (loc == PolygonLocationEnum.LeftSide)
            {
                // Left and right sides are handled the same way, using the vertical side lists.
                List<LineObject> lines = GetRightSides();
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].IsParallel(line))
                    {
                        float dis = DrawingPanel.GetDistanceFromLtoL(line, lines[i]);
                        if (lines[i].GetTranslated(dis).IsDuplicate(line) || lines[i].GetTranslated(-dis).IsDuplicate(line))
                        {
                            if (dis < min)
                            {
                                min = dis;
                                oppLine = lines[i];
                            }
                        }
                    }
                }
            }
            else if (loc == PolygonLocationEnum.RightSide)
            {
                List<LineObject> lines = GetLeftSides();
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].IsParallel(line))
                    {
                        float dis = DrawingPanel.GetDistanceFromLtoL(line, lines[i]);
                        if (lines[i].GetTranslated(dis).IsDuplicate(line) || lines[i].GetTranslated(-dis).IsDuplicate(line))
                        {
                            if (dis < min)
                            {
                                min = dis;
                                oppLine = lines[i];
                            }
                        }
                    }
                }
            }

            return oppLine;
        }

        /// <summary>
        /// ポリゴンと重なっている辺を取得します。
        /// </summary>
        /// <param name="p">ポリゴン</param>
        public List<LineObject> GetDuplicatedSides(PolygonObject p)
        {
            List<LineObject> lstLine = new List<LineObject>();

            for (int i = 0; i < m_Side.Length; i++)
            {
                for (int j = 0; j < p.Side.Length; j++)
                {
                    // A side of this polygon is added once for each side of p it overlaps, so it
                    // can appear more than once.
                    if (p.Side[j].IsDuplicate(m_Side[i]))
                        lstLine.Add(m_Side[i]);
                }
            }

            return lstLine;
        }

        /// <summary>
        /// ポリゴンの下辺のLineオブジェクトのリストを取得します。
        /// </summary>
        public List<LineObject> GetBottomSides()
        {
            List<LineObject> lstLine = new List<LineObject>();

            for (int i = 0; i < m_Side.Length; i++)
            {
                // Needs a side that is horizontal and also classified BottomSide, so an inclined
                // lower side is left out. In the L-shape
                // (0,0),(40,0),(40,20),(20,20),(20,40),(0,40) only the edge at Y 0 qualifies; the
                // edges at Y 20 and Y 40 are top sides.
                if (m_Side[i].IsHorizontal && GetLocation(m_Side[i]) == PolygonLocationEnum.BottomSide)
                    lstLine.Add(m_Side[i]);
            }

            return lstLine;
        }

        /// <summary>
        /// ポリゴンの上辺のLineオブジェクトのリストを取得します。
        /// </summary>
        public List<LineObject> GetTopSides()
        {
            List<LineObject> lstLine = new List<LineObject>();

            for (int i = 0; i < m_Side.Length; i++)
            {
                if (m_Side[i].IsHorizontal && GetLocation(m_Side[i]) == PolygonLocationEnum.TopSide)
                    lstLine.Add(m_Side[i]);
            }

            return lstLine;
        }

        /// <summary>
        /// ポリゴンの左辺のLineオブジェクトのリストを取得します。
        /// </summary>
        public List<LineObject> GetLeftSides()
        {
            List<LineObject> lstLine = new List<LineObject>();

            for (int i = 0; i < m_Side.Length; i++)
            {
                if (m_Side[i].IsVertical && GetLocation(m_Side[i]) == PolygonLocationEnum.LeftSide)
                    lstLine.Add(m_Side[i]);
            }

            return lstLine;
        }

        /// <summary>
        /// ポリゴンの右辺のLineオブジェクトのリストを取得します。
        /// </summary>
        public List<LineObject> GetRightSides()
        {
            List<LineObject> lstLine = new List<LineObject>();

            for (int i = 0; i < m_Side.Length; i++)
            {
                if (m_Side[i].IsVertical && GetLocation(m_Side[i]) == PolygonLocationEnum.RightSide)
                    lstLine.Add(m_Side[i]);
            }

            return lstLine;
        }

        /// <summary>
        /// ポリゴンの線上にある指定したX座標の下側Y座標を取得します。
        /// </summary>
        /// <param name="x">含むかどうか調べたい座標</param>
        public PointF GetBottomPoint(float x)
        {
            // NaN marks no answer: the point stays (NaN,NaN) unless some bottom side gives a Y for
            // x.
            PointF p = new PointF(float.NaN, float.NaN);
            float min = float.MaxValue;    
            List<LineObject> lines = GetBottomSides();

            for (int i = 0; i < lines.Count; i++)
            {
                // Each bottom side is asked for its Y at x with false. A NaN answer is skipped,
                // and the lowest Y among the rest wins. For the rectangle
                // (0,0),(40,0),(40,30),(0,30) and x = 10 the result is (10,0).
                float y = lines[i].GetY(x, false);
                if (!y.Equals(float.NaN))
                {
                    if (y < min)
                    {
                        p = new PointF(x, y);
                        min = y;
                    }
                }
            }

            return p;
        }

        /// <summary>
        /// ポリゴンの線上にある指定したX座標の上側Y座標を取得します。
        /// </summary>
        /// <param name="x">含むかどうか調べたい座標</param>
        public PointF GetTopPoint(float x)
        {
            PointF p = new PointF(float.NaN, float.NaN);
            float max = float.MinValue;
            List<LineObject> lines = GetTopSides();

            for (int i = 0; i < lines.Count; i++)
            {
                // Same as GetBottomPoint over the top sides, keeping the highest Y.
                float y = lines[i].GetY(x, false);
                if (!y.Equals(float.NaN))
                {
                    if (y > max)
                    {
                        p = new PointF(x, y);
                        max = y;
                    }
                }
            }

            return p;
        }

        /// <summary>
        /// ポリゴンの線上にある指定したY座標の左側X座標を取得します。
        /// </summary>
        /// <param name="y">含むかどうか調べたい座標</param>
        public PointF GetLeftPoint(float y)
        {
            PointF p = new PointF(float.NaN, float.NaN);
            float min = float.MaxValue;
            List<LineObject> lines = GetLeftSides();

            for (int i = 0; i < lines.Count; i++)
            {
                // The left sides are asked for their X at the given Y, and the smallest X wins.
                float x = lines[i].GetX(y, false);
                if (!x.Equals(float.NaN))
                {
                    if (x < min)
                    {
                        p = new PointF(x, y);
                        min = x;
                    }
                }
            }

            return p;
        }

        /// <summary>
        /// ポリゴンの線上にある指定したY座標の右側X座標を取得します。
        /// </summary>
        /// <param name="y">含むかどうか調べたい座標</param>
        public PointF GetRightPoint(float y)
        {
            PointF p = new PointF(float.NaN, float.NaN);
            float max = float.MinValue;
            List<LineObject> lines = GetRightSides();

            for (int i = 0; i < lines.Count; i++)
            {
                float x = lines[i].GetX(y, false);
                if (!y.Equals(float.NaN))
                {
                    if (x > max)
                    {
                        p = new PointF(x, y);
                        max = x;
                    }
                }
            }

            return p;
        }

        /// <summary>
        /// ポリゴンの線の場所を取得します。
        /// </summary>
        /// <param name="line">Lineオブジェクト</param>
        public PolygonLocationEnum GetLocation(LineObject line)
        {
            bool contains = false;
            // Only a line that IsMatch pairs with one of the current sides is classified. Any
            // other line gives NotOnLine.
            for (int i = 0; i < m_Side.Length; i++)
            {
                if (m_Side[i].IsMatch(line))
                {
                    contains = true;
                    break;
                }
            }
            if (!contains) return PolygonLocationEnum.NotOnLine;

            //点線を計測するとずたずたになるので中点で評価する
            PointF midp = line.MidPoint;

            // ラインの角度から線が下線・上線か左線・右線かを判定する
            float angle = line.GetAngle(line.Left);
            // The horizontal branch takes angles from 0 to 45 and from 315 to 360, both ends
            // included. Every other angle goes to the left/right branch.
            bool b = (0f <= angle && angle <= 45f || 315f <= angle && angle <= 360f);   //下・上線ならTRUE
            if (b)
            {
                // Probes 10 units above the midpoint: if that point is inside, the polygon lies
                // above the side, so the side is a bottom. In (0,0),(40,0),(40,30),(0,30) the
                // bottom midpoint (20,0) probes (20,10), which is inside; the top midpoint (20,30)
                // probes (20,40), which is outside. The fixed offset assumes the polygon reaches
                // at least 10 units past the side, and a probe landing on a side counts as
                // outside.
                PointF cp1 = new PointF(midp.X, midp.Y + 10f);
                if (IsInside(cp1))
                    return PolygonLocationEnum.BottomSide;          //上の判定でポリゴン内部にあるなら、下線
                else
                    return PolygonLocationEnum.TopSide;             //上の判定でポリゴン外部にあるなら、上線
            }
            else
            {
                // Probes 10 units to the right: inside means the polygon lies to the right, so the
                // side is a left side. For the same rectangle the left midpoint (0,15) probes
                // (10,15), which is inside.
                PointF cp1 = new PointF(midp.X + 10f, midp.Y);
                if (IsInside(cp1))
                    return PolygonLocationEnum.LeftSide;            //右の判定でポリゴン内部にあるなら、左線
                else
                    return PolygonLocationEnum.RightSide;           //右の判定でポリゴン外部にあるなら、右線
            }
        }

        /// <summary>
        /// ポリゴンの頂点や線の場所を取得します。
        /// </summary>
        /// <param name="vertex">示したい座標</param>
        public PolygonLocationEnum GetLocation(PointF vertex)
        {
            // Vertices are classified as corners. Other points are classified by the side that
            // contains them.
            bool contain = false;
            for (int i = 0; i < m_Points.Length; i++)
            {
                if (m_Points[i].Equals(vertex))
                {
                    contain = true;
                    break;
                }
            }

            // 頂点であるならば、外角か内角かを判定してから四隅の位置を求める
            if (contain)
            {
                // IsExternalCorner picks the family. A vertex that is not external goes to the
                // internal family even when IsInternalCorner would also be false.
                if (IsExternalCorner(vertex))
                {
                    // Any result other than LeftTop, RightTop and LeftBottom, NotCorner included,
                    // falls to the last else: ExtRightBottom here and IntRightBottom in the
                    // internal branch.
                    CornerPositionEnum pos = GetExternalCorner(vertex);
                    if (pos == CornerPositionEnum.LeftTop)
                        return PolygonLocationEnum.ExtLeftTop;
                    else if (pos == CornerPositionEnum.RightTop)
                        return PolygonLocationEnum.ExtRightTop;
                    else if (pos == CornerPositionEnum.LeftBottom)
                        return PolygonLocationEnum.ExtLeftBottom;
                    else
                        return PolygonLocationEnum.ExtRightBottom;
                }
                else
                {
                    CornerPositionEnum pos = GetInternalCorner(vertex);
                    if (pos == CornerPositionEnum.LeftTop)
                        return PolygonLocationEnum.IntLeftTop;
                    else if (pos == CornerPositionEnum.RightTop)
                        return PolygonLocationEnum.IntRightTop;
                    else if (pos == CornerPositionEnum.LeftBottom)
                        return PolygonLocationEnum.IntLeftBottom;
                    else
                        return PolygonLocationEnum.IntRightBottom;
                }
            }
            else
            {
                // 線上にあるならば、その辺の場所を返す
                for (int i = 0; i < m_Side.Length; i++)
                {
                    // Contains is called with false here. Interior points and points off the
                    // outline give NotOnLine.
                    if (m_Side[i].Contains(vertex, false))
                        return GetLocation(m_Side[i]);
                }

                return PolygonLocationEnum.NotOnLine;
            }
        }

        /// <summary>
        /// ポリゴンの重複している線の場所を取得します。
        /// どの線とも一致しない場合は、PolygonLocationEnum.NotOnLineを返します。
        /// </summary>
        /// <param name="line">Lineオブジェクト</param>
        public PolygonLocationEnum GetDuplicatedLocation(LineObject line)
        {
            for (int i = 0; i < m_Side.Length; i++)
            {
                // The first side that overlaps the line supplies the location.
                if (m_Side[i].IsDuplicate(line)) return GetLocation(m_Side[i]);
            }

            return PolygonLocationEnum.NotOnLine;
        }

        /// <summary>
        /// ポリゴン内に線が含まれているかを判定します。
        /// </summary>
        /// <param name="line">Lineオブジェクト</param>
        public bool IsInclude(LineObject line, bool includeOnline, bool includePartial)
        {
            // Fast path: both endpoints strictly inside. IsInside reports points on a side as
            // outside, so lines that touch the outline go through the checks below.
            if (IsInside(line.Start) && IsInside(line.End))
                return true;

            bool incs = false;
            bool ince = false;
            int icount = 0;
            for (int i = 0; i < m_Side.Length; i++)
            {
                if (includeOnline)
                {
                    //たまたまピッタリの場合は内包している
                    if (m_Side[i].IsDuplicate(line)) return true;
                }

                // Because of the else, the end is tested against side i only when the start is not
                // on it. incs and ince collect their results over all sides.
                if (m_Side[i].Contains(line.Start, includeOnline))
                    incs = true;
                else if (m_Side[i].Contains(line.End, includeOnline))
                    ince = true;

                //内包されているポリゴン辺と交点がある場合
                if (m_Side[i].HasCrossPoint(line)) icount++;
            }

            //開始終了とも内包レベル（ポリゴン外にあるが内包レベル）にあるなら内包している
            //内包レベルの場合は内包しているとみなす
            if (GetLocation(line.Start).ToString().IndexOf("Int") != -1) incs = true;
            // An endpoint whose location name contains "Int", that is an internal corner, counts
            // as included.
            if (GetLocation(line.End).ToString().IndexOf("Int") != -1) ince = true;

            //始点終点とも内包している場合
            if (incs & ince) return true;
            // With one end on the outline, IsInside on the other end decides.
            if (incs)
            {
                //終点だけが内包していない場合
                //終点はポリゴンオブジェクト内にあるかどうかで判定するしかない
                if (IsInside(line.End)) return true;
            }
            else if (ince)
            {
                //始点だけが内包していない場合
                //開始点はポリゴンオブジェクト内にあるかどうかで判定するしかない
                if (IsInside(line.Start)) return true;
            }

            // includePartial also accepts a line with either end strictly inside, or one that
            // crosses more than one side, such as a line passing straight through.
            if (includePartial)
            {
                if (IsInside(line.Start) || IsInside(line.End))
                    return true;    //始点か終点が内包している場合
                if (icount > 1)
                {
                    //2以上の交点がある場合、始点または終点がポリゴンオブジェクト内までの線を含むと判定する
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// ポリゴン内に含まれている線の部分を取得します。
        /// </summary>
        /// <param name="line">Lineオブジェクト</param>
        /// <param name="includeOnline">線上にある部分を含めるかどうか</param>
        /// <param name="includePartial">ポリゴン内にある部分も含めるかどうか</param>
        public LineObject IncludedLine(LineObject line, bool includeOnline, bool includePartial)
        {
            // When the whole line counts as inside, a new LineObject is built from its endpoints
            // rather than returning the argument.
            if (IsInside(line.Start) && IsInside(line.End))
                return new LineObject(line.Start, line.End);

            bool incs = false;
            bool ince = false;
            int icount = 0;
            for (int i = 0; i < m_Side.Length; i++)
            {
                if (includeOnline)
                {
                    //たまたまピッタリの場合
                    if (m_Side[i].IsDuplicate(line))
                    {
                        // A line lying wholly within a side is returned whole. One that starts on
                        // the side is returned whole if its end is inside or on the outline;
                        // otherwise only the overlap from GetDuplicated is returned. The end is
                        // handled the same way.
                        if (m_Side[i].Contains(line, true)) return new LineObject(line.Start, line.End);    //ピッタリ一緒で全部含まれている場合
                        if (m_Side[i].Contains(line.Start, true))
                        {
                            //始点で一致し始まっている場合
                            if (IsInsideOrOnline(line.End))
                                return new LineObject(line.Start, line.End);            //終点がポリゴンオブジェクト内まで線を伸ばしている場合
                            return m_Side[i].GetDuplicated(line);
                        }
                        if (m_Side[i].Contains(line.End, true))
                        {
                            //終点で一致し終わっている場合
                            if (IsInsideOrOnline(line.Start))
                                return new LineObject(line.Start, line.End);            //始点がポリゴンオブジェクト内まで線を伸ばしている場合
                            return m_Side[i].GetDuplicated(line);
                        }
                    }
                }

                // Contains is called with false here, whereas IsInclude passes includeOnline.
                if (m_Side[i].Contains(line.Start, false))
                    incs = true;
                else if (m_Side[i].Contains(line.End, false))
                    ince = true;

                //内包されているポリゴン辺と交点がある場合
                if (m_Side[i].HasCrossPoint(line)) icount++;
            }

            //開始終了とも内包レベル（ポリゴン外にあるが内包レベル）にあるなら内包している
            //内包レベルの場合は内包しているとみなす
            if (GetLocation(line.Start).ToString().IndexOf("Int") != -1) incs = true;
            if (GetLocation(line.End).ToString().IndexOf("Int") != -1) ince = true;

            //始点終点とも内包している場合
            if (incs & ince) return new LineObject(line.Start, line.End);       //どちらもポリゴン内にある
            if (incs)
            {
                //終点だけが内包していない場合
                //終点はポリゴンオブジェクト内にあるかどうかで判定するしかない
                if (IsInside(line.End)) return new LineObject(line.Start, line.End);
            }
            else if (ince)
            {
                //始点だけが内包していない場合
                //開始点はポリゴンオブジェクト内にあるかどうかで判定するしかない
                if (IsInside(line.Start)) return new LineObject(line.Start, line.End);
            }

            if (includePartial)
            {
                //交点を取得
                PointF[] cps = GetCrossPoints(line, false);
                // With one endpoint strictly inside, returns the piece from that endpoint to the
                // first crossing that differs from it. Crossings come in side order, so with
                // several crossings the first one found is used, not necessarily the nearest.
                for (int i = 0; i < cps.Length; i++)
                {
                    if (IsInside(line.Start))
                    {
                        if (cps[i] != line.Start) return new LineObject(line.Start, cps[i]);
                    }
                    else if (IsInside(line.End))
                    {
                        if (cps[i] != line.End) return new LineObject(cps[i], line.End);
                    }
                }
                // With neither end inside, the first two crossings in side order form the returned
                // piece.
                if (cps.Length > 1)
                {
                    return new LineObject(cps[0], cps[1]);
                }
            }
            
            return null;
        }

        /// <summary>
        /// ポリゴンに指定した座標が含まれるかどうかを調べます。
        /// </summary>
        /// <param name="point">ポリゴンに含まれているか調べたい座標</param>
        public bool IsInside(PointF point)
        {
            //線集合に含まれていれば偽を返す
            for (int i = 0; i < m_Side.Length; i++)
            {
                // Points on the outline are reported as outside; IsInsideOrOnline is the variant
                // that reports them as inside.
                if (m_Side[i].Contains(point, true)) return false;
            }

            // Counts, along the vertical line through the point, the edges that straddle it. It
            // adds 1 when the point lies left of the edge's direction and subtracts 1 otherwise. A
            // nonzero total means inside, whichever way the vertices run.
            int angle = 0;
            for (int i = 0; i < m_Points.Length; i++)
            {
                float x1 = point.X - m_Points[i].X;
                float x2 = 0;
                if (i < m_Points.Length - 1)
                    x2 = point.X - m_Points[i + 1].X;
                else
                    x2 = point.X - m_Points[0].X;

                //YにまたがるX軸が含まれていた場合
                if ((x1 < 0 && x2 >= 0) || (x1 >= 0 && x2 < 0))
                {
                    // The straddle test is half-open, with one end strictly on one side and the
                    // other at or past the point. A vertical line through a vertex therefore
                    // counts the two edges meeting there consistently, and vertical edges never
                    // count.
                    float y = point.Y - m_Points[i].Y;
                    float x3 = 0;
                    float y2 = 0;

                    if (i < m_Points.Length - 1)
                    {
                        x3 = m_Points[i + 1].X - m_Points[i].X;
                        y2 = m_Points[i + 1].Y - m_Points[i].Y;
                    }
                    else
                    {
                        x3 = m_Points[0].X - m_Points[i].X;
                        y2 = m_Points[0].Y - m_Points[i].Y;
                    }

                    if (x1 * y2 < y * x3) //外積の公式
                        angle++;
                    else
                        angle--;
                }
            }

            // Example with (0,0),(4,0),(4,3),(0,3): for (2,1) the bottom and top edges both add 1,
            // total 2, so the point is inside. For (2,5) the bottom adds 1 and the top subtracts
            // 1, total 0, so it is outside.
            if (angle != 0)
                return true;

            return false;
        }

        /// <summary>
        /// ポリゴンに指定した座標が含まれるかどうかを調べます。
        /// </summary>
        /// <param name="point">ポリゴンに含まれているか調べたい座標</param>
        public bool IsInside(PointObject point)
        {
            // Tests only the PointObject's Point.
            return IsInside(point.Point);
        }

        /// <summary>
        /// ポリゴンに指定した線が含まれるかどうかを調べます。
        /// </summary>
        /// <param name="line">ポリゴンに含まれているか調べたい線</param>
        public bool IsInside(LineObject line)
        {
            // Only the two endpoints are tested, and both must be strictly inside.
            return (IsInside(line.Start) && IsInside(line.End));
        }

        /// <summary>
        /// ポリゴンに指定した四角が含まれるかどうかを調べます。
        /// </summary>
        /// <param name="rect">ポリゴンに含まれているか調べたい四角</param>
        public bool IsInside(RectangleObject rect)
        {
            // Each rectangle side is tested by its endpoints, so this requires every rectangle
            // corner to be strictly inside. rect.Side is read on every pass.
            for (int i = 0; i < rect.Side.Length; i++)
            {
                LineObject line = rect.Side[i];
                if (!IsInside(line)) return false;
            }

            return true;
        }

        /// <summary>
        /// ポリゴンに指定したポリゴンが含まれるかどうかを調べます。
        /// </summary>
        /// <param name="p">ポリゴンに含まれているか調べたいポリゴン</param>
        public bool IsInside(PolygonObject p)
        {
            // Every vertex of p must be strictly inside; p's edges are not checked against these
            // sides.
            for (int i = 0; i < p.Points.Length; i++)
            {
                if (!IsInside(p.Points[i])) return false;
            }

            return true;
        }

        /// <summary>
        /// ポリゴンに指定した文字が含まれるかどうかを調べます。
        /// </summary>
        /// <param name="s">ポリゴンに含まれているか調べたい文字</param>
        public bool IsInside(StringObject s)
        {
            // Only the string's LeftTop point is tested.
            return IsInside(s.LeftTop);
        }

        /// <summary>
        /// ポリゴンに指定した座標が含まれるかどうか、または線上にあるかどうかを調べます。
        /// </summary>
        /// <param name="point">ポリゴンに含まれているか調べたい座標</param>
        public bool IsInsideOrOnline(PointF point)
        {
            //線集合に含まれていればTをもどす
            for (int i = 0; i < m_Side.Length; i++)
            {
                // Same crossing count as IsInside, except that a point on any side counts as
                // inside.
                if (m_Side[i].Contains(point, true)) return true;
            }

            int angle = 0;
            for (int i = 0; i < m_Points.Length; i++)
            {
                float x1 = point.X - m_Points[i].X;
                float x2 = 0;
                if (i < m_Points.Length - 1)
                    x2 = point.X - m_Points[i + 1].X;
                else
                    x2 = point.X - m_Points[0].X;

                //YにまたがるX軸が含まれていた場合
                if ((x1 < 0 && x2 >= 0) || (x1 >= 0 && x2 < 0))
                {
                    float y = point.Y - m_Points[i].Y;
                    float x3 = 0;
                    float y2 = 0;

                    if (i < m_Points.Length - 1)
                    {
                        x3 = m_Points[i + 1].X - m_Points[i].X;
                        y2 = m_Points[i + 1].Y - m_Points[i].Y;
                    }
                    else
                    {
                        x3 = m_Points[0].X - m_Points[i].X;
                        y2 = m_Points[0].Y - m_Points[i].Y;
                    }

                    if (x1 * y2 < y * x3) //外積の公式
                        angle++;
                    else
                        angle--;
                }
            }

            if (angle != 0)
                return true;

            return false;
        }

        /// <summary>
        /// ポリゴンに指定したラインが含まれるかどうかを調べます。
        /// </summary>
        /// <param name="line">ポリゴンに含まれるか調べたいLineオブジェクト</param>
        public bool IsInsideOrOnline(LineObject line)
        {
            //始点終点が内包しているか線上にある場合
            if (IsInsideOrOnline(line.Start) && IsInsideOrOnline(line.End))
            {
                //2点結ぶ線オブジェクトがポリゴンオブジェクトと交点を持っているかどうかをチェックする
                for (int i = 0; i < m_Side.Length; i++)
                {
                    // Once both ends have passed, a crossing with any side at a point other than
                    // the two endpoints marks the line as leaving the polygon. Only the X
                    // coordinate is checked for NaN.
                    PointF cp = m_Side[i].GetCrossPoint(line);
                    if (!cp.X.Equals(float.NaN))
                    {
                        if (cp != line.Start && cp != line.End)
                            return false;   //交点を持っていれば包含外として処理しFに戻す
                    }
                }

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// ポリゴンに指定した四角が含まれるかどうかを調べます。
        /// </summary>
        /// <param name="rect">ポリゴンに含まれるか調べたい四角</param>
        public bool IsInsideOrOnline(RectangleObject rect)
        {
            // Only the rectangle's corners are tested.
            PointF[] points = rect.Points;
            for (int i = 0; i < points.Length; i++)
            {
                if (!IsInsideOrOnline(points[i])) return false;
            }

            return true;
        }

        /// <summary>
        /// ポリゴンに指定したポリゴンが含まれるかどうかを調べます。
        /// </summary>
        /// <param name="polygon">ポリゴンに含まれるか調べたいポリゴン</param>
        public bool IsInsideOrOnline(PolygonObject polygon)
        {
            PointF[] points = polygon.Points;
            for (int i = 0; i < points.Length; i++)
            {
                if (!IsInsideOrOnline(points[i])) return false;
            }

            // Besides the vertices, p's centroid must be inside or on the outline. This rejects
            // shapes whose vertices all lie on this outline but whose body lies outside. Against
            // the L-shape (0,0),(40,0),(40,20),(20,20),(20,40),(0,40), the triangle
            // (40,20),(20,20),(20,40) has every vertex on the outline, but its centroid
            // (26.7,26.7) is outside.
            if (!IsInsideOrOnline(polygon.GravityCenter)) return false;

            return true;
        }


        /// <summary>
        /// ポリゴンに指定した座標が含まれないかどうかを調べます。
        /// </summary>
        /// <param name="points">調べたい座標の配列</param>
        public bool IsOutside(PointF[] points)
        {
            // True only when no point is inside or on the outline. An empty array gives true.
            for (int i = 0; i < points.Length; i++)
            {
                if (IsInsideOrOnline(points[i])) return false;
            }

            return true;
        }

        /// <summary>
        /// ポリゴンに指定したLineオブジェクトが含まれないかどうかを調べます。
        /// </summary>
        /// <param name="line">調べたいLineオブジェクト</param>
        public bool IsOutside(LineObject line, bool includeOnline)
        {
            //まず今までの機能で判定
            bool s = IsInsideOrOnline(line.Start);
            // s and e say whether each end is inside or on the outline; h says whether any side is
            // crossed, without extension.
            bool e = IsInsideOrOnline(line.End);
            bool h = HasCrossPoint(line, false);

            // Without includeOnline, any contact at all means not outside. With includeOnline, a
            // line that only lies along or touches the outline can still count as outside.
            if (s | e | h)
            {
                //何らかの包含関係がある
                if (includeOnline)
                {
                    //線上を含める場合
                    if (!s)     //始点が包含されていない
                    {
                        //終点が四角の線集合の直線上にあるかどうか
                        if (IsOnLine(line.End, true)) return true;
                    }
                    else if (!e)        //終点が包含されていない
                    {
                        // When exactly one end is outside, the line counts as outside if the other
                        // end lies on the outline, that is, if it only touches the polygon.
                        if (IsOnLine(line.Start, true)) return true;
                    }
                    else
                    {
                        //始点も終点も直線ラインの上にある場合
                        if (IsOnLine(line.Start, true) && IsOnLine(line.End, true))
                        {
                            //中点も含めてポリゴン内に含まれていない場合（直線ラインの上にあるフリをしているが外にあるだけの場合があるので）
                            if (!IsInsideOrOnline(line.MidPoint)) return true;
                        }
                    }

                    // Reached when the non-outside end is strictly inside rather than on the
                    // outline, or when a line with both ends on the outline has its midpoint
                    // inside or on it. A chord across the notch of a concave shape, whose midpoint
                    // is outside, has already returned true above.
                    return false;
                }
                else
                {
                    return false;       //線上を含めない場合でここに来るルートは、ポリゴン内
                }
            }
            else
                return true;    //何も包含関係がないのでポリゴン外にある
        }

        /// <summary>
        /// ポリゴン内の辺に存在する座標を移動させます。
        /// </summary>
        /// <param name="sideLocation">辺の位置</param>
        /// <param name="distance">移動させる距離</param>
        /// <param name="except">移動させない線のコレクション</param>
        public void MoveVertex(PolygonLocationEnum sideLocation, float distance, List<LineObject> except = null)
        {
            try
            {
                // 線集合にあるラインか確認する
                for (int i = 0; i < m_Side.Length; i++)
                {
                    // Sides that overlap any line in except are left unmoved.
                    if (except == null || except.Find(l => l.IsDuplicate(m_Side[i])) == null)
                    {
                        // ラインの角度から線が下線・上線か左線・右線かを判定する
                        PolygonLocationEnum loc = GetLocation(m_Side[i]);
                        // GetLocation runs as the loop goes, after earlier passes may already have
                        // moved vertices in m_Points, while m_Side still holds the old
                        // coordinates.
                        if (loc == sideLocation)
                        {
                            if (loc == PolygonLocationEnum.LeftSide || loc == PolygonLocationEnum.RightSide)
                            {
                                for (int j = 0; j < m_Points.Length; j++)
                                {
                                    // Every vertex equal to either end of the side moves:
                                    // horizontally for left and right sides, vertically for bottom
                                    // and top sides. Example: moving RightSide by 5 on
                                    // (0,0),(40,0),(40,30),(0,30) shifts (40,0) and (40,30) to
                                    // (45,0) and (45,30).
                                    if (m_Points[j].Equals(m_Side[i].Start) || m_Points[j].Equals(m_Side[i].End))
                                        m_Points[j] = new PointF(m_Points[j].X + distance, m_Points[j].Y);
                                }
                            }
                            else if (loc == PolygonLocationEnum.BottomSide || loc == PolygonLocationEnum.TopSide)
                            {
                                for (int j = 0; j < m_Points.Length; j++)
                                {
                                    if (m_Points[j].Equals(m_Side[i].Start) || m_Points[j].Equals(m_Side[i].End))
                                        m_Points[j] = new PointF(m_Points[j].X, m_Points[j].Y + distance);
                                }
                            }
                        }
                    }
                }

                // The sides are rebuilt once, at the end. No events are raised and the highlight
                // is left as it is.
                SetSide();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as an ApplicationException carrying only the message
                // plus this method's name. The original exception is not attached as
                // InnerException.
                throw new ApplicationException(ex.Message + "(PolygonObject.MoveVertex)");
            }
        }

        /// <summary>
        /// ポリゴンの外側に線幅分広いポリゴンを取得します。
        /// 自身は更新しません。
        /// </summary>
        /// <param name="d">伸ばしたい線の長さ</param>
        public PolygonObject GetOuterPolygon(float d)
        {
            List<PointF> lstPoints = new List<PointF>();

            for (int i = 0; i < m_Points.Length; i++)
            {
                // Each vertex moves diagonally by d in the direction given by its corner label. An
                // internal corner moves the same way as the external corner with the same position
                // label.
                PolygonLocationEnum loc = GetLocation(m_Points[i]);

                // 角の位置に応じて頂点を移動する
                if (loc == PolygonLocationEnum.ExtLeftBottom)
                    lstPoints.Add(new PointF(m_Points[i].X - d, m_Points[i].Y - d));
                else if (loc == PolygonLocationEnum.ExtRightBottom)
                    lstPoints.Add(new PointF(m_Points[i].X + d, m_Points[i].Y - d));
                else if (loc == PolygonLocationEnum.ExtLeftTop)
                    lstPoints.Add(new PointF(m_Points[i].X - d, m_Points[i].Y + d));
                else if (loc == PolygonLocationEnum.ExtRightTop)
                    lstPoints.Add(new PointF(m_Points[i].X + d, m_Points[i].Y + d));
                else if (loc == PolygonLocationEnum.IntLeftBottom)
                    lstPoints.Add(new PointF(m_Points[i].X - d, m_Points[i].Y - d));
                else if (loc == PolygonLocationEnum.IntRightBottom)
                    lstPoints.Add(new PointF(m_Points[i].X + d, m_Points[i].Y - d));
                else if (loc == PolygonLocationEnum.IntLeftTop)
                    lstPoints.Add(new PointF(m_Points[i].X - d, m_Points[i].Y + d));
                else if (loc == PolygonLocationEnum.IntRightTop)
                    lstPoints.Add(new PointF(m_Points[i].X + d, m_Points[i].Y + d));
                else
                    lstPoints.Add(m_Points[i]);
            }

            // Example: (0,0),(40,0),(40,30),(0,30) with d = 2 becomes
            // (-2,-2),(42,-2),(42,32),(-2,32). This polygon is unchanged, and the result has
            // default attributes.
            PointF[] points = lstPoints.ToArray();

            return new PolygonObject(points);
        }

        /// <summary>
        /// ポリゴンの外側に線幅分広いポリゴンを取得します。（X、Y指定）
        /// 自身は更新しません。
        /// </summary>
        /// <param name="dx">X値に伸ばしたい線の長さ</param>
        /// <param name="dy">Y値に伸ばしたい線の長さ</param>
        public PolygonObject GetOuterPolygon(float dx, float dy)
        {
            List<PointF> lstPoints = new List<PointF>();

            for (int i = 0; i < m_Points.Length; i++)
            {
                PolygonLocationEnum loc = GetLocation(m_Points[i]);

                // 角の位置に応じて頂点を移動する
                if (loc == PolygonLocationEnum.ExtLeftBottom)
                    lstPoints.Add(new PointF(m_Points[i].X - dx, m_Points[i].Y - dy));
                else if (loc == PolygonLocationEnum.ExtRightBottom)
                    lstPoints.Add(new PointF(m_Points[i].X + dx, m_Points[i].Y - dy));
                else if (loc == PolygonLocationEnum.ExtLeftTop)
                    lstPoints.Add(new PointF(m_Points[i].X - dx, m_Points[i].Y + dy));
                else if (loc == PolygonLocationEnum.ExtRightTop)
                    lstPoints.Add(new PointF(m_Points[i].X + dx, m_Points[i].Y + dy));
                else if (loc == PolygonLocationEnum.IntLeftBottom)
                    lstPoints.Add(new PointF(m_Points[i].X - dx, m_Points[i].Y - dy));
                else if (loc == PolygonLocationEnum.IntRightBottom)
                    lstPoints.Add(new PointF(m_Points[i].X + dx, m_Points[i].Y - dy));
                else if (loc == PolygonLocationEnum.IntLeftTop)
                    lstPoints.Add(new PointF(m_Points[i].X - dx, m_Points[i].Y + dy));
                else if (loc == PolygonLocationEnum.IntRightTop)
                    lstPoints.Add(new PointF(m_Points[i].X + dx, m_Points[i].Y + dy));
                else
                    lstPoints.Add(m_Points[i]);
            }

            PointF[] points = lstPoints.ToArray();

            return new PolygonObject(points);
        }

        /// <summary>
        /// ポリゴンの外側に線幅分狭いポリゴンを取得します。
        /// 自身は更新しません。
        /// </summary>
        /// <param name="d">縮めたい線の長さ</param>
        public PolygonObject GetInnerPolygon(float d)
        {
            // A negative offset moves every corner the other way: d = 2 turns the rectangle above
            // into (2,2),(38,2),(38,28),(2,28).
            return GetOuterPolygon(-d);
        }

        #region 包含範囲関連

        /// <summary>
        /// ポリゴンと指定したポリゴンが重複しているかどうかを調べます。
        /// </summary>
        /// <param name="p">ポリゴン</param>
        public bool IntersectsWith(PolygonObject p)
        {
            //包含関係をチェック

            //ポリゴンの座標がこちらのポリゴンに含まれているかどうかをチェック
            for (int i = 0; i < p.Points.Length; i++)
            {
                // The tests run in order and the first hit returns true: vertices strictly inside
                // either polygon, then side midpoints, then crossings away from vertices, then
                // containment.
                if (IsInside(p.Points[i])) return true;
            }

            //こちらのポリゴンの座標がポリゴンに含まれているかどうかをチェック
            for (int i = 0; i < m_Points.Length; i++)
            {
                if (p.IsInside(m_Points[i])) return true;
            }

            //ポリゴンのラインの中点が、こちらのポリゴンに含まれているかどうかをチェック
            for (int i = 0; i < p.Side.Length; i++)
            {
                // Midpoints catch some overlaps in which no vertex of either polygon is strictly
                // inside the other.
                if (this.IsInside(p.Side[i].MidPoint)) return true;
            }

            //こちらのポリゴンのラインの中点がポリゴンに含まれているかどうかをチェック
            for (int i = 0; i < m_Side.Length; i++)
            {
                if (p.IsInside(m_Side[i].MidPoint)) return true;
            }

            //　ポリゴンそれぞれのラインの交点があるかどうか
            PointF[] ps = GetCrossPoints(p, false);

            //頂点を除く交点があるならポリゴンはつながっているとする
            for (int i = 0; i < ps.Length; i++)
            {
                // Crossings at a vertex of either polygon are ignored, so polygons that touch only
                // corner to corner are not counted as overlapping by this test.
                if (!IsVertex(ps[i]) && !p.IsVertex(ps[i])) return true;
            }

            //上でも検出できない場合はポリゴンで包含関係かどうかチェックする
            if (this.IsInsideOrOnline(p) || p.IsInsideOrOnline(this)) return true;

            //以上でもチェックできない場合は重複していない
            return false;
        }

        /// <summary>
        /// ポリゴンと指定したポリゴンが重複している形状を配列として返します。
        /// </summary>
        /// <param name="p">ポリゴン</param>
        public PolygonObject[] GetInterSection(PolygonObject p)
        {
            List<LineObject> lstIntersect = new List<LineObject>();

            try
            {
                // The returned array normally holds one polygon; only the containment case returns
                // two.
                PolygonObject[] retPolygons = new PolygonObject[1];

                //包含されているかを検証してから交点を検証する
                if (IsInsideOrOnline(p))
                {
                    //相手を含んでいるので重複の部分を全ての線の要素とすればいい
                    retPolygons = new PolygonObject[2];
                    // When this polygon contains p, the result holds this and p themselves, not
                    // copies.
                    retPolygons[0] = this;
                    retPolygons[1] = p;
                    return retPolygons;
                }

                //全ての線要素から指定した四角内に含まれる線要素を取得する
                for (int i = 0; i < p.Side.Length; i++)
                {
                    LineObject wkLine = p.Side[i];
                    // Collects the pieces of p's sides that lie inside this polygon, then the
                    // pieces of this polygon's sides inside p. Both are clipped by IncludedLine
                    // with partial pieces allowed.
                    LineObject l = this.IncludedLine(wkLine, false, true);
                    if (l != null) lstIntersect.Add(l);
                }
                for (int i = 0; i < m_Side.Length; i++)
                {
                    LineObject wkLine = m_Side[i];
                    LineObject l = p.IncludedLine(wkLine, false, true);
                    if (l != null) lstIntersect.Add(l);
                }

                //領域の要素数は3以上でないと平面構造にならない
                if (lstIntersect.Count >= 3)
                {
                    //連続線となるようソートする
                    PointF[] ptTmp = new PointF[lstIntersect.Count];

                    //開始点と終了点を配列に格納(適当）開始点と終了点は取得点になる場合も多い
                    LineObject line1 = lstIntersect[0];
                    // The chain starts with the first piece's Left and Right. ptTmp has one slot
                    // per piece, so a closed chain of n pieces fills exactly n vertices.
                    ptTmp[0] = line1.Left;
                    ptTmp[1] = line1.Right;
                    lstIntersect.Remove(line1);

                    //2スタート　最後がpintCountでなく、pintCount-1と比較すればいい
                    int intwk = 2;
                    int j1 = 0;

                    //抽出したコレクションの各要素から次々に連続線の頂点を配列に蓄積させる
                    for (int i = 0; i < lstIntersect.Count; i++)
                    {
                        j1++;
                        LineObject tmpLine = lstIntersect[i];

                        // A piece whose start or end meets the last vertex adds its other end and
                        // is removed. Setting i to -1 then restarts the scan from the first
                        // remaining piece.
                        if (tmpLine.Start.Equals(ptTmp[intwk - 1]))
                        {
                            //追加要素の開始側が前要素の終端側と一致した
                            ptTmp[intwk] = tmpLine.End;                         //送りになるのは終端点
                            intwk++;
                            lstIntersect.Remove(tmpLine);                       //一致したものは削除
                            if (intwk > ptTmp.Length - 1)
                            {
                                break;                                          //配列の終端に達したら終わり
                            }
                            line1 = tmpLine;
                            i = -1;                                             //ループのカウンタは初期化
                        }
                        else if (tmpLine.End.Equals(ptTmp[intwk - 1]))
                        {
                            //追加要素の終端側が前要素の終端側と一致した
                            ptTmp[intwk] = tmpLine.Start;                       //送りになるのは開始点
                            intwk++;
                            lstIntersect.Remove(tmpLine);                       //一致したものは削除
                            if (intwk > ptTmp.Length - 1)
                            {
                                break;                                          //配列の終端に達したら終わり
                            }
                            line1 = tmpLine;
                            i = -1;                                             //ループのカウンタは初期化
                        }

                        // j1 counts every piece examined across restarts and stops the search with
                        // an exception after 1000 examinations.
                        if (j1 > 999) throw new ApplicationException("ﾙｰﾌﾟｶｳﾝﾀが最大値を超えました。");              //ルーチン暴走防止
                    }

                    //領域から多角形をつくる
                    PolygonObject polygon = new PolygonObject(ptTmp);
                    // The chained points become a new polygon with default attributes.
                    retPolygons[0] = polygon;
                }
                else
                {
                    // Fewer than three pieces cannot close an area, so this polygon itself is
                    // returned.
                    retPolygons[0] = this;
                }

                return retPolygons;
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message + "(PolygonObject.GetIntersection)");
            }
            finally
            {
                lstIntersect = null;
            }
        }

        /// <summary>
        /// ポリゴンと指定した四角の和をポリゴンとして返します。
        /// </summary>
        /// <param name="rect">四角</param>
        public PolygonObject GetUnion(RectangleObject rect)
        {
            try
            {
                //自身が四角に含まれている場合
                if (this.IsInsideOrOnline(rect)) return null;

                //上記に該当しない場合は少なくとも1つは重なっている
                List<LineObject> lstLines = new List<LineObject>();
                // Reached only when the rectangle is not within or on this polygon; that case
                // returned null above.
                LineObject line;

                // Overlapping case: each side is cut at the first side of the other shape it
                // crosses, and one part is kept; sides that cross nothing are kept whole.
                if (this.IntersectsWith(rect.ToPolygonObject()))
                {
                    for (int i = 0; i < m_Side.Length; i++)
                    {
                        line = rect.SideList.Find(l => l.HasCrossPoint(m_Side[i], false, false));
                        if (line == null)
                        {
                            lstLines.Add(m_Side[i]);
                        }
                        else
                        {
                            PointF p = m_Side[i].GetCrossPoint(line, false);

                            // If the rectangle holds the side's start, the part from the crossing
                            // to the end is kept; otherwise the part from the crossing to the
                            // start.
                            if (rect.IsInside(m_Side[i].Start))
                            {
                                LineObject l = new LineObject(p, m_Side[i].End);
                                lstLines.Add(l);
                            }
                            else
                            {
                                LineObject l = new LineObject(p, m_Side[i].Start);
                                lstLines.Add(l);
                            }
                        }
                    }

                    for (int i = 0; i < rect.Side.Length; i++)
                    {
                        line = this.SideList.Find(l => l.HasCrossPoint(rect.Side[i], false, false));
                        if (line == null)
                        {
                            lstLines.Add(rect.Side[i]);
                        }
                        else
                        {
                            PointF p = rect.Side[i].GetCrossPoint(line, false);

                            if (this.IsInside(rect.Side[i].Start))
                            {
                                LineObject l = new LineObject(p, rect.Side[i].End);
                                lstLines.Add(l);
                            }
                            else
                            {
                                LineObject l = new LineObject(p, rect.Side[i].Start);
                                lstLines.Add(l);
                            }
                        }
                    }
                }
                else
                {
                    //重なっていない場合
                    //ラインが重なっている場合はくっつけてしまう
                    LineObject line1 = null;
                    LineObject line2 = null;

                    // Disjoint case: sides shared by both shapes are set aside and all others
                    // kept. line1 and line2 end up as the last shared side of each shape, so the
                    // union is built along one shared edge.
                    for (int i = 0; i < m_Side.Length; i++)
                    {
                        line = rect.SideList.Find(l => l.IsDuplicate(m_Side[i]));
                        if (line != null)
                        {
                            line1 = m_Side[i];
                        }
                        else
                        {
                            lstLines.Add(m_Side[i]);
                        }
                    }
                    for (int i = 0; i < rect.Side.Length; i++)
                    {
                        line = this.SideList.Find(l => l.IsDuplicate(rect.Side[i]));
                        if (line != null)
                        {
                            line2 = rect.Side[i];
                        }
                        else
                        {
                            lstLines.Add(rect.Side[i]);
                        }
                    }


                    //ラインが重なっていない場合は和を作れない
                    if (line1 == null) return null;

                    // When the two shared sides differ, the parts of each outside their common
                    // overlap are added back. Example: a 40-long edge shared with a 20-long
                    // rectangle edge leaves 20 of the longer edge, in the pieces GetSubtracted
                    // returns.
                    if (!line1.IsMatch(line2))
                    {
                        LineObject dup = line1.GetDuplicated(line2);
                        List<LineObject> subLines1 = line1.GetSubtracted(dup).ToList();
                        lstLines.AddRange(subLines1);

                        List<LineObject> subLines2 = line2.GetSubtracted(dup).ToList();
                        lstLines.AddRange(subLines2);
                    }


                    //もしかするとひとつながりにならない場合もあるので修正
                    for (int i = lstLines.Count - 1; i >= 0; i--)
                    {
                        // Walking backward, each line that IsContinue links with another is
                        // replaced by their merge, so collinear pieces meeting end to end become
                        // one side.
                        LineObject wl = lstLines[i];

                        LineObject differentLine = lstLines.Find(l => wl.IsContinue(l));
                        if (differentLine != null)
                        {
                            LineObject mergedLine = wl.GetMerged(differentLine, false);
                            lstLines.Add(mergedLine);
                            lstLines.Remove(wl);
                            lstLines.Remove(differentLine);
                        }
                    }
                }

                // At least four lines are needed, so a union outline made of three lines yields
                // null.
                if (lstLines.Count > 3)
                {
                    //連続線となるようソートする
                    List<PointF> pt = new List<PointF>();
                    int cnt = 0;

                    //開始点と終了点を配列に格納(適当）開始点と終了点は取得点になる場合も多い
                    LineObject line1 = lstLines[0];
                    pt.Add(line1.Start);
                    lstLines.Remove(line1);

                    while (lstLines.Count > 0)
                    {
                        cnt++;
                        PointF point;

                        // From the current line, the end not yet recorded becomes the next point,
                        // and any remaining line touching it continues the chain. Example: sides
                        // (0,0)-(4,0), (4,0)-(4,3), (4,3)-(0,3) and (0,3)-(0,0) record (0,0),
                        // (4,0), (4,3) and (0,3), then the list is empty.
                        if (pt.Contains(line1.Start)) point = line1.End;
                        else point = line1.Start;

                        LineObject tmpLine = lstLines.Find(l => l.Start.Equals(point) || l.End.Equals(point));
                        if (tmpLine != null)
                        {
                            pt.Add(point);
                            lstLines.Remove(tmpLine);
                            line1 = tmpLine;
                        }
                        else
                        {
                            break;
                        }

                        // Stops after 100 steps, or earlier when the chain breaks.
                        if (cnt > 99)
                        {
                            break;              //ルーチン暴走防止
                        }
                    }

                    // More than three points are needed, and the result has default attributes.
                    if (pt.Count > 3)
                    {
                        //領域から多角形をつくる
                        PointF[] ptwk = pt.ToArray();
                        return new PolygonObject(ptwk);
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message + "(PolygonObject.GetUnion)");
            }
        }

        /// <summary>
        /// ポリゴンと指定したポリゴンが重複していない形状を配列として返します。
        /// </summary>
        /// <param name="polygon">ポリゴン</param>
        public Polygons GetDifferences(PolygonObject polygon)
        {
            try
            {
                // Returns an empty collection, not null, when nothing remains.
                Polygons polygons = new Polygons();

                //指定したポリゴンに自身が含まれる場合はどこにも存在しないことになる
                if (polygon.IsInsideOrOnline(this)) return polygons;

                //指定したポリゴンが自身に含まれる場合も同じ
                if (IsInside(polygon)) return polygons;

                // Reached when this polygon is not within the other one and the other one is not
                // strictly inside this one.
                List<PolylineObject> lstOuterPolyline = new List<PolylineObject>();

                //指定したポリゴンに含まれていないポリゴンの線要素
                List<LineObject> lstOuterLines = this.GetOuterSide(polygon);
                // Sides of this polygon outside the other one are grouped into polylines by
                // DrawingPanel.GetPolyline. Each pass removes the lines the new polyline contains,
                // and a null polyline ends the grouping.
                while (lstOuterLines.Count > 0)
                {
                    //指定ポリゴンの内側にある線要素をポリラインにする
                    PolylineObject pl = DrawingPanel.GetPolyline(lstOuterLines, polygon.Points);
                    if (pl != null)
                    {
                        lstOuterPolyline.Add(pl);

                        //ポリラインが含む線要素をリストから削除する
                        lstOuterLines.RemoveAll(l => pl.Contains(l));
                    }
                    else
                    {
                        break;      //ポリラインにすることができない場合は終了
                    }
                }

                //ポリラインにする
                List<PolylineObject> lstIncludedPolyline = new List<PolylineObject>();

                //指定したポリゴンに含まれているポリゴンの線要素
                List<LineObject> lstIncludedLines = this.GetIncludeSide(polygon);
                // GetIncludeSide(polygon) returns the parts of the other polygon's sides that lie
                // within this one. They are grouped the same way, with this polygon's points
                // passed to GetPolyline.
                while (lstIncludedLines.Count > 0)
                {
                    //指定ポリゴンの内側にある線要素をポリラインにする
                    PolylineObject pl = DrawingPanel.GetPolyline(lstIncludedLines, Points);
                    if (pl != null)
                    {
                        lstIncludedPolyline.Add(pl);

                        //ポリラインが含む線要素をリストから削除する
                        lstIncludedLines.RemoveAll(l => pl.Contains(l));
                    }
                    else
                    {
                        break;      //ポリラインにすることができない場合は終了
                    }
                }

                // With more than one outer and more than one inner polyline, all their lines are
                // combined into a single polygon.
                if (lstOuterPolyline.Count > 1 && lstIncludedPolyline.Count > 1)
                {
                    //複数の差分の場合（配管を考えている場合）
                    List<LineObject> wkls = new List<LineObject>();
                    for (int i = 0; i < lstOuterPolyline.Count; i++)
                    {
                        wkls.AddRange(lstOuterPolyline[i].LineList);
                    }
                    for (int i = 0; i < lstIncludedPolyline.Count; i++)
                    {
                        wkls.AddRange(lstIncludedPolyline[i].LineList);
                    }

                    //一塗りの多角形を作成する
                    PolygonObject polygon2 = DrawingPanel.GetPolygon(wkls);
                    if (polygon2 != null)
                    {
                        polygons.Add(polygon2);
                    }
                }
               
                // Otherwise each outer polyline is paired with the first inner polyline whose
                // Start equals the outer's Start or End, and each pair becomes one polygon.
                if(polygons.Count == 0)
                {
                    //差分で一塗りの多角形を作成する場合
                    //差分のラインが接していない場合
                    for (int i = 0; i < lstOuterPolyline.Count; i++)
                    {
                        PolylineObject plOuter = lstOuterPolyline[i];

                        //差分のラインが含まれているポリゴンの状態から差分で残っているほうのラインを抜き出す
                        PolylineObject plIncluded = lstIncludedPolyline.Find(pl => pl.Start == plOuter.Start || pl.Start == plOuter.End);
                        if (plIncluded != null)
                        {
                            //差分のラインを結合して、一塗りの多角形を作成からポリゴンに代入
                            List<LineObject> wkls = new List<LineObject>(plOuter.LineList);
                            wkls.AddRange(plIncluded.LineList);

                            PolygonObject polygon2 = DrawingPanel.GetPolygon(wkls);
                            if (polygon2 != null)
                            {
                                polygons.Add(polygon2);
                            }
                        }
                    }
                }

                return polygons;
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message + "(PolygonObject.GetDifferences)");
            }
        }

        /// <summary>
        /// ポリゴンと指定した四角の差をポリゴンにして返します。
        /// </summary>
        /// <param name="rect">四角</param>
        public PolygonObject GetDifference(RectangleObject rect)
        {
            try
            {
                //指定した四角が自身に含まれる場合はnullを返す
                if (this.IsInside(rect)) return null;

                //四角の頂点がすべて自身の外にある場合も同じ
                if (this.IsOutside(rect.Points)) return null;

                // Reached when the rectangle is not strictly inside and at least one of its
                // corners is inside or on this polygon. The rectangle is then converted and
                // handled like any other polygon.
                PolygonObject polygon = rect.ToPolygonObject();
                return GetDifference(polygon);
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message + "(PolygonObject.GetDifference)");
            }
        }

        /// <summary>
        /// ポリゴンと指定したポリゴンの差分をポリゴンとして返します。
        /// </summary>
        /// <param name="polygon">ポリゴン</param>
        public PolygonObject GetDifference(PolygonObject polygon)
        {
            try
            {
                //指定したポリゴンが自身に含まれる場合はnullを返す
                if (this.IsInside(polygon)) return null;

                //指定したポリゴンの頂点がすべて自身の外にある場合も同じ
                if (this.IsOutside(polygon.Points)) return null;

                // Builds lstDifference, the outline of this polygon minus the other, side by side.
                // It then merges collinear pieces and chains them into a polygon, as GetUnion
                // does.
                List<LineObject> lstDifference = new List<LineObject>();

                //外角・内角の座標集合
                List<PointF> externalPoints = this.GetExternalPoints();
                // The external and internal vertices are computed once, here, before the loop.
                List<PointF> exInternalPoints = GetInternalPoints();

                #region Loop　自身のポリゴンに含まれている指定したポリゴンを抽出
                for (int i = 0; i < m_Side.Length; i++)
                {
                    // The crossings of this side with the other polygon, excluding this polygon's
                    // convex corners, decide how the side is cut.
                    List<PointF> lstCp = polygon.GetCrossPoints(m_Side[i], false).ToList();

                    //外角は除外する
                    List<PointF> vertexes = GetExternalPoints();
                    lstCp = lstCp.FindAll(cp => !vertexes.Contains(cp));

                    // A side lying along one of the other polygon's sides has no crossings. If one
                    // of its ends is an internal corner, the other end is taken as the crossing.
                    if (lstCp.Count == 0 && polygon.SideList.Find(l => l.Contains(m_Side[i], true)) != null)
                    {
                        //辺が指定したポリゴンの辺に含まれている場合は、内角となっている端点の反対側を交点とする
                        List<PointF> lstV = exInternalPoints.FindAll(v => v == m_Side[i].Start || v == m_Side[i].End);
                        if (lstV.Count > 0)
                        {
                            if (m_Side[i].Start == lstV[0])
                                lstCp.Add(m_Side[i].End);
                            else
                                lstCp.Add(m_Side[i].Start);
                        }
                    }

                    if (lstCp.Count == 0)
                    {
                        // No crossing and not wholly inside the other polygon: the side is kept
                        // whole.
                        if (!polygon.IsInsideOrOnline(m_Side[i].Start) || !polygon.IsInsideOrOnline(m_Side[i].End))
                        {
                            lstDifference.Add(m_Side[i]);
                        }
                        else
                        {
                            // For a side wholly inside the other polygon, finds a side of the
                            // other polygon that crosses this one and contains none of this
                            // polygon's points. If it crosses this polygon exactly twice, the
                            // chord between those two crossings is added.
                            LineObject l = polygon.SideList.Find(s => this.HasCrossPoint(s, false) && !s.Contains(this.PointList, false));
                            if (l != null)
                            {
                                lstCp = GetCrossPoints(l, false).ToList();
                                if (lstCp.Count == 2)
                                {
                                    LineObject l2 = new LineObject(lstCp[0], lstCp[1]);
                                    lstDifference.Add(l2);
                                }
                            }
                        }
                    }
                    else if (lstCp.Count == 1)
                    {
                        //交点が1つの場合ポリゴンが接していて交点ならそこまでの線を、
                        //接していない場合はポリゴンにあるほうの線だけを記録する
                        //これで傾いていない長方形同士から頂点が一致している場合などは処理可能
                        if (polygon.IsInsideOrOnline(m_Side[i].Start))
                        {
                            // One crossing, with the start inside or on the other polygon: the
                            // part from the crossing to the end is kept when the end lies outside.
                            if (!polygon.IsInsideOrOnline(m_Side[i].End))
                            {
                                //始点だけが含まれている場合
                                LineObject wkLine2 = new LineObject(lstCp[0], m_Side[i].End);
                                lstDifference.Add(wkLine2);
                            }

                            // The crossing is joined to a vertex of the other polygon lying
                            // strictly inside this one. Failing that, it is joined to one that is
                            // inside or on it and is neither the crossing nor a convex corner.
                            // With two candidates, the join to the first is used unless it is
                            // inclined.
                            List<PointF> pts = polygon.PointList.FindAll(v => this.IsInside(v));
                            if (pts.Count == 0) pts = polygon.PointList.FindAll(v => v != lstCp[0] && this.IsInsideOrOnline(v) && !externalPoints.Contains(v));

                            if (pts.Count == 1)
                            {
                                LineObject wkLine = new LineObject(lstCp[0], pts[0]);
                                lstDifference.Add(wkLine);
                            }
                            else if (pts.Count == 2)
                            {
                                //辺が2つほどポリゴンオブジェクトに含まれている場合は、斜めに接している
                                LineObject wkLine = new LineObject(lstCp[0], pts[0]);
                                LineObject wkLine2 = new LineObject(lstCp[0], pts[1]);

                                //線を斜めに接している場合は、取得しない
                                if (!wkLine.IsInclined)
                                    lstDifference.Add(wkLine);
                                else
                                    lstDifference.Add(wkLine2);
                            }
                        }
                        else
                        {
                            // Mirror case, with the start outside the other polygon.
                            if (!polygon.IsInsideOrOnline(m_Side[i].Start))
                            {
                                //終点だけがポリゴンに含まれている場合
                                LineObject wkLine2 = new LineObject(lstCp[0], m_Side[i].Start);
                                lstDifference.Add(wkLine2);
                            }

                            List<PointF> pts = polygon.PointList.FindAll(v => this.IsInside(v));
                            if (pts.Count == 0) pts = polygon.PointList.FindAll(v => v != lstCp[0] && this.IsInsideOrOnline(v) && !externalPoints.Contains(v));

                            if (pts.Count == 1)
                            {
                                LineObject wkLine = new LineObject(lstCp[0], pts[0]);
                                // This branch alone skips adding a join that is already present.
                                if (lstDifference.Find(l => l.IsMatch(wkLine)) == null)
                                    lstDifference.Add(wkLine);
                            }
                            else if (pts.Count == 2)
                            {
                                //辺の座標が2つほどポリゴンオブジェクトに含まれている場合は、斜めに接している
                                LineObject wkLine = new LineObject(lstCp[0], pts[0]);
                                LineObject wkLine2 = new LineObject(lstCp[0], pts[1]);

                                //線を斜めに接している場合は、取得しない
                                if (!wkLine.IsInclined)
                                    lstDifference.Add(wkLine);
                                else
                                    lstDifference.Add(wkLine2);
                            }
                        }
                    }
                    else
                    {
                        //交点が2つの場合開始点なら始点まで終点なら終点までを取得
                        float d1 = DrawingPanel.GetDistanceFromPtoP(lstCp[0], m_Side[i].Start);
                        // Two or more crossings: the crossing nearer the start is joined to the
                        // start, and the second crossing to the end, keeping the parts outside the
                        // other polygon. Only the first two crossings are used.
                        float d2 = DrawingPanel.GetDistanceFromPtoP(lstCp[0], m_Side[i].End);

                        if (d1 < d2)
                        {
                            LineObject wkLine1 = new LineObject(lstCp[0], m_Side[i].Start);
                            lstDifference.Add(wkLine1);

                            LineObject wkLine2 = new LineObject(lstCp[1], m_Side[i].End);
                            lstDifference.Add(wkLine2);
                        }
                        else
                        {
                            LineObject wkLine1 = new LineObject(lstCp[0], m_Side[i].End);
                            lstDifference.Add(wkLine1);

                            LineObject wkLine2 = new LineObject(lstCp[1], m_Side[i].Start);
                            lstDifference.Add(wkLine2);
                        }

                        //交点で分割したうちの包含されている部分が含まれている場合の対応
                        LineObject incLine = polygon.SideList.Find(l => l.Contains(lstCp[0], true) && !l.Contains(lstCp[1], true));

                        PointF p1;
                        // From each crossing, the line follows the other polygon's side through it
                        // to whichever end lies strictly inside this polygon; p1 and p2 are those
                        // ends.
                        if (this.IsInside(incLine.Start))
                        {
                            LineObject wkLine3 = new LineObject(lstCp[0], incLine.Start);
                            lstDifference.Add(wkLine3);
                            p1 = incLine.Start;
                        }
                        else
                        {
                            LineObject wkLine3 = new LineObject(lstCp[0], incLine.End);
                            lstDifference.Add(wkLine3);
                            p1 = incLine.End;
                        }

                        PointF p2;
                        LineObject incLine2 = polygon.SideList.Find(l => l.Contains(lstCp[1], true) && !l.Contains(lstCp[0], true));
                        if (this.IsInside(incLine2.Start))
                        {
                            LineObject wkLine3 = new LineObject(lstCp[1], incLine2.Start);
                            lstDifference.Add(wkLine3);
                            p2 = incLine2.Start;
                        }
                        else
                        {
                            LineObject wkLine3 = new LineObject(lstCp[1], incLine2.End);
                            lstDifference.Add(wkLine3);
                            p2 = incLine2.End;
                        }

                        // When the two ends differ, they are joined to close the notch.
                        if(!p1.Equals(p2))
                        {
                            LineObject wkLine4 = new LineObject(p1, p2);
                            lstDifference.Add(wkLine4);
                        }
                    }
                }
                #endregion Loop

                //ラインが無駄に重複している場合の補正（枠が重複しているポリゴン同士の場合に重複がある状態になる）
                for (int i = lstDifference.Count - 1; i >= 0; i--)
                {
                    LineObject line = lstDifference[i];

                    // Same merging of collinear, continuing lines as in GetUnion.
                    LineObject differentLine = lstDifference.Find(l => line.IsContinue(l));
                    if (differentLine != null)
                    {
                        LineObject mergedLine = line.GetMerged(differentLine, false);
                        lstDifference.Add(mergedLine);
                        lstDifference.Remove(line);
                        lstDifference.Remove(differentLine);
                    }
                }

                //領域の要素数は3以上でないと平面構造にならない
                if (lstDifference.Count > 3)
                {
                    //連続線となるようソートする
                    List<PointF> pt = new List<PointF>();
                    int cnt = 0;

                    //開始点と終了点を配列に格納(適当）開始点と終了点は取得点になる場合も多い
                    LineObject line1 = lstDifference[0];
                    pt.Add(line1.Start);
                    lstDifference.Remove(line1);

                    while (lstDifference.Count > 0)
                    {
                        cnt++;
                        PointF point;

                        if (pt.Contains(line1.Start)) point = line1.End;
                        else point = line1.Start;

                        LineObject tmpLine = lstDifference.Find(l => l.Start.Equals(point) || l.End.Equals(point));
                        if (tmpLine != null)
                        {
                            // A point already in the list is not added again, and the guard below
                            // bounds the loop.
                            if (!pt.Contains(point))
                            {
                                pt.Add(point);
                                lstDifference.Remove(tmpLine);
                                line1 = tmpLine;
                            }
                        }
                        else
                        {
                            break;
                        }

                        if (cnt > 99)
                        {
                            break;              //ルーチン暴走防止
                        }
                    }

                    // As in GetUnion, both the line count and the point count must exceed three.
                    if (pt.Count > 3)
                    {
                        //領域から多角形をつくる
                        PointF[] ptwk = pt.ToArray();
                        return new PolygonObject(ptwk);
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message + "(PolygonObject.GetDifference)");
            }
        }

        /// <summary>
        /// ポリゴンを直線ラインで分割して複数のポリゴンを作成します。
        /// 直線ラインがポリゴンと重複する場合には、分割されません。
        /// また間違えて1つのポリゴンで取得されることがあるので、戻り値の個数に留意してください。
        /// </summary>
        /// <param name="divLine">ポリゴンを分割する直線ライン</param>
        public Polygons GetDivided(LineObject divLine)
        {
            try
            {
                Polygons polygons = new Polygons();

                // includeExt is true here, unlike the other callers, and at least two crossings
                // are needed before anything is divided.
                List<PointF> crossPoints = GetCrossPoints(divLine, true).ToList();
                if (crossPoints.Count >= 2)
                {
                    // dWidth, the longer side of the bounding box, is used both as the height of
                    // the cutting rectangle and as the extension added at each end of its base.
                    float dWidth = MaxSize.Width;
                    if (MaxSize.Height > MaxSize.Width)
                        dWidth = MaxSize.Height;

                    //交点で一番距離がある2点を取得し、そこから長方形ポリゴンにして分割する
                    PointFSort ps = new PointFSort();
                    // After sorting with PointFSort, the first and last crossings give the cut's
                    // direction and length.
                    crossPoints.Sort(ps);

                    PointF p1 = crossPoints[0];
                    PointF p2 = crossPoints[crossPoints.Count - 1];
                    LineObject lineOriginal = new LineObject(p1, p2);

                    float angle = lineOriginal.GetAngle(p1);

                    //四角の一番下の辺を長方形ポリゴンの一番下にし、元の線と比較しやすくしてから回転させる
                    float dis = DrawingPanel.GetDistanceFromPtoP(p1, p2);
                    // The base is laid out horizontally from p1 with the cut's length and then
                    // extended. The rectangle is given height dWidth upward and, unless the angle
                    // is 0, rotated about p1 by the angle GetAngle reports. The result is a large
                    // rectangle whose base lies on the cut.
                    PointF dp1 = new PointF(p1.X + dis, p1.Y);
                    LineObject line = new LineObject(p1, dp1);
                    line = line.GetExtendedLine(dWidth, dWidth, false);

                    PointF[] points = new PointF[4];

                    points[0] = line.Left;
                    points[1] = line.Right;
                    points[2] = new PointF(line.Right.X, line.Right.Y + dWidth);
                    points[3] = new PointF(line.Left.X, line.Left.Y + dWidth);

                    //線の傾きがない場合は回す必要ナシ（横線）
                    if (angle != 0)
                    {
                        for (int j = 0; j < points.Length; j++)
                        {
                            points[j] = DrawingPanel.GetRotatedPoint(points[j], p1, angle);
                        }
                    }
                    
                    PolygonObject pDiv = new PolygonObject(points);

                    //そのポリゴンの外周を線集合にする
                    List<PolylineObject> plO = new List<PolylineObject>();

                    //指定したポリゴンに含まれていないポリゴンの線要素
                    List<LineObject> lstOuterLines = this.GetOuterSide(pDiv);
                    // Pieces of this outline outside the rectangle are grouped into polylines, and
                    // below, pieces inside it are grouped the same way. Each polyline's points
                    // become one polygon, which closes from its last point back to its first.
                    while (lstOuterLines.Count > 0)
                    {
                        //指定ポリゴンの内側にある線要素をポリラインにする
                        PolylineObject pl = DrawingPanel.GetPolyline(lstOuterLines, null);

                        if (pl != null)
                        {
                            plO.Add(pl);

                            //ポリラインが含む線要素をリストから削除する
                            lstOuterLines.RemoveAll(l => pl.Contains(l));
                        }
                        else
                        {
                            break;      //ポリラインにすることができない場合は終了
                        }
                    }

                    //内側のポリラインを作成
                    List<PolylineObject> plI = new List<PolylineObject>();

                    // GetIncludeSide, called on the rectangle, returns the parts of this polygon's
                    // sides that lie within the rectangle.
                    List<LineObject> lstInnerLies = pDiv.GetIncludeSide(this);
                    while (lstInnerLies.Count > 0)
                    {
                        //分割するラインと交差はないが、指定のポリゴン内にかかっている線要素を取得する
                        PolylineObject pl = DrawingPanel.GetPolyline(lstInnerLies, null);

                        if (pl != null)
                        {
                            plI.Add(pl);

                            //ポリラインが含む線要素をリストから削除する
                            lstInnerLies.RemoveAll(l => pl.Contains(l));
                        }
                        else
                        {
                            break;      //ポリラインにすることができない場合は終了
                        }
                    }

                    //分割した外側のポリラインから多角形を作成する
                    for (int i = 0; i < plO.Count; i++)
                    {
                        // The pieces keep default attributes. With fewer than two crossings the
                        // collection stays empty.
                        PolygonObject p = new PolygonObject(plO[i].Points);
                        polygons.Add(p);
                    }

                    //分割した内側のポリラインから多角形を作成する
                    for (int i = 0; i < plI.Count; i++)
                    {
                        PolygonObject p = new PolygonObject(plI[i].Points);
                        polygons.Add(p);
                    }
                }

                return polygons;
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message + "(PolygonObject.GetDivided)");
            }
        }

        /// <summary>
        /// 指定したポリゴンの線のうち、このポリゴン内に含まれる部分を取得します。
        /// </summary>
        /// <param name="polygon">ポリゴン</param>
        public List<LineObject> GetIncludeSide(PolygonObject polygon)
        {
            List<LineObject> lstline = new List<LineObject>();

            for (int i = 0; i < polygon.Side.Length; i++)
            {
                LineObject mLine = polygon.Side[i];

                // For each side of the other polygon, an overlapping side of this polygon is
                // looked up first.
                LineObject dLine = this.GetDuplicatedSide(mLine);
                if (dLine != null)
                {
                    if (dLine.Contains(mLine, true))
                    {
                        //重複していて完全に含まれている場合はラインの場所が違うものだけを追加する
                        PolygonLocationEnum loc1 = this.GetLocation(dLine);
                        // A side fully covered by an overlapping side is kept only when the two
                        // polygons classify it differently. If the other polygon sits directly
                        // below this one, the shared edge is this polygon's bottom and the other's
                        // top, so it is kept. A smaller polygon inside this one along the same
                        // bottom edge gives bottom for both, and the side is dropped.
                        PolygonLocationEnum loc2 = polygon.GetLocation(mLine);

                        if (loc1 != loc2) lstline.Add(mLine);
                    }
                    else
                    {
                        //重複しているがはみ出している部分がある場合
                        Lines lines = mLine.GetSubtracted(dLine);       //重複線からはみ出ている部分

                        //はみ出ている部分がこちらのポリゴンオブジェクトに含まれていたら取得
                        for (int j = 0; j < lines.Count; j++)
                        {
                            //線上にある場合は含まれている
                            if (this.IsInclude(lines[j], true, false)) lstline.Add(lines[j]);
                        }
                    }
                }
                else
                {
                    //重複がない場合
                    //含まれている
                    if (this.IsInclude(mLine, true, false))
                    {
                        // Sides without any overlap are kept whole when IsInclude accepts them
                        // with the outline counted as inside.
                        lstline.Add(mLine);
                    }
                    else
                    {

                        //部分的に含まれている場合
                        //指定のポリゴンとの交点を求めて、線をポリゴンへの包含領域で分割して
                        List<PointF> lstPoint = new List<PointF>();

                        //ポリゴンの辺との全交点を取得
                        for (int j = 0; j < m_Side.Length; j++)
                        {
                            // Otherwise the side is cut at every crossing with this polygon, and
                            // each piece IsInclude accepts is kept.
                            PointF p = m_Side[j].GetCrossPoint(mLine, false);
                            if (!p.X.Equals(float.NaN))
                            {
                                lstPoint.Add(p);
                            }
                        }

                        //分割できる場合
                        if (lstPoint.Count > 0)
                        {
                            Lines lines = mLine.GetDivided(lstPoint.ToArray());

                            //アタリ判定
                            for (int j = 0; j < lines.Count; j++)
                            {
                                //含まれている
                                //線上にある場合は含まれている
                                if (this.IsInclude(lines[j], true, false))
                                    lstline.Add(lines[j]);
                            }
                        }
                    }
                }
            }

            return lstline;
        }

        /// <summary>
        /// ポリゴンの線集合から指定したポリゴンに含まれない線を取得します。
        /// </summary>
        /// <param name="polygon">含まれないかを調べたいポリゴン</param>
        public List<LineObject> GetOuterSide(PolygonObject polygon)
        {
            List<LineObject> lstline = new List<LineObject>();

            for (int i = 0; i < m_Side.Length; i++)
            {
                //包含しておらず、ラインが重複もしない場合
                //ラインとしてそのまま記録（単純に検出）
                if (polygon.IsOutside(m_Side[i], false) && !polygon.IsDuplicate(m_Side[i]))
                {
                    // A side outside the other polygon that overlaps none of its sides is kept
                    // whole.
                    lstline.Add(m_Side[i]);
                }
                else
                {
                    //包含、重複を伴う場合は
                    List<PointF> lstPoint = new List<PointF>();

                    //接するラインが1つ以上ある場合
                    for (int j = 0; j < polygon.Side.Length; j++)
                    {
                        // An overlapping side of the other polygon contributes the parts of this
                        // side beyond the overlap that lie outside. A non-overlapping side
                        // contributes its crossing point, if any.
                        LineObject wkLine = polygon.Side[j];

                        //ラインが重複している場合は
                        if (wkLine.IsDuplicate(m_Side[i]))
                        {
                            //重複線が重複線でない部分が何を含むか調べる
                            Lines lines = m_Side[i].GetSubtracted(wkLine);
                            for (int l = 0; l < lines.Count; l++)
                            {
                                //各ラインが含まれていないかどうか
                                if (polygon.IsOutside(lines[l], false))
                                    lstline.Add(lines[l]);
                            }
                        }
                        else
                        {
                            //交点取得
                            PointF p = m_Side[i].GetCrossPoint(wkLine, false);

                            //アタリ
                            if (!p.X.Equals(float.NaN))
                            {
                                lstPoint.Add(p);
                            }
                        }
                    }

                    //取得した交点で分割して全体を得る
                    if (lstPoint.Count > 0)
                    {
                        // The side is cut at the crossings, and outside pieces are kept unless an
                        // equal piece is already listed. Pieces from the overlap branch above are
                        // not checked for repeats.
                        Lines lines = m_Side[i].GetDivided(lstPoint.ToArray());
                        for (int j = 0; j < lines.Count; j++)
                        {
                            if (polygon.IsOutside(lines[j], true))
                            {
                                if (lstline.Find(l => l.IsMatch(lines[j])) == null)
                                    lstline.Add(lines[j]);
                            }
                        }
                    }
                }
            }

            return lstline;
        }

        #endregion

        #endregion

        #region その他

        /// <summary>
        /// シャローコピー
        /// </summary>
        public PolygonObject Clone()
        {
            // The constructor first shares this polygon's array. The Points assignment below then
            // gives the copy its own array and rebuilds its sides, so moving the copy leaves this
            // polygon alone.
            PolygonObject poly = new PolygonObject(m_Points, m_Name, m_Color, m_Width, m_Style, m_Layer, m_Visible, m_Enabled);

            poly.Points = (PointF[])this.m_Points.Clone();

            // These setters raise their events on the new object, which has no listeners yet.
            poly.IsFill = this.m_IsFill;
            poly.FillColor = this.m_FillColor;

            poly.IsHatching = this.m_IsHatching;
            poly.HatchingStyle = this.m_HatchingStyle;
            poly.HatchingForeColor = this.m_HatchingForeColor;
            poly.HatchingBackColor = this.m_HatchingBackColor;

            poly.ShowCrossLine = this.m_ShowCrossLine;
            poly.CrossColor = this.m_CrossColor;
            poly.CrossWidth = this.m_CrossWidth;
            poly.CrossStyle = this.m_CrossStyle;

            poly.Tag = this.m_Tag;

            poly.Locked = this.m_Locked;

            // HashtableEx.Clone supplies the table, and the Info setter hooks the handler to it.
            // Id, the highlight state and the saved highlight colour and width are not copied. If
            // this polygon is highlighted, its current highlight colour and width become the
            // copy's ordinary colour and width.
            poly.Info = this.m_Info.Clone();

            return poly;
        }

        /// <summary>
        /// ポリゴンの形状以外をコピーします。
        /// </summary>
        /// <param name="polygon">コピー元のポリゴン</param>
        public void CopyData(PolygonObject polygon)
        {
            // Writes the fields directly, so no events are raised and the highlight is not
            // cleared. Geometry, Id, Visible and Enabled are left as they are.
            this.m_Name = polygon.Name;
            this.m_Color = polygon.Color;
            this.m_Width = polygon.Width;
            this.m_Style = polygon.Style;
            this.m_Layer = polygon.Layer;

            this.m_IsFill = polygon.IsFill;
            this.m_FillColor = polygon.FillColor;
            this.m_IsHatching = polygon.IsHatching;
            this.m_HatchingStyle = polygon.HatchingStyle;

            this.m_HatchingForeColor = polygon.HatchingForeColor;
            this.m_HatchingBackColor = polygon.HatchingBackColor;

            this.m_ShowCrossLine = polygon.ShowCrossLine;
            this.m_CrossColor = polygon.CrossColor;
            this.m_CrossWidth = polygon.CrossWidth;
            this.m_CrossStyle = polygon.CrossStyle;

            this.m_Tag = polygon.Tag;

            this.m_Locked = polygon.Locked;

            // The Info setter moves the change handler to the cloned table.
            this.Info = polygon.Info.Clone();
        }
        #endregion

        #region 変換

        /// <summary>
        /// ポリゴンを移動させます。
        /// </summary>
        /// <param name="x">ｘ方向の移動座標</param>
        /// <param name="y">ｙ方向の移動座標</param>
        public void Move(float x, float y)
        {
            // A zero move is skipped and m_Side is left untouched. Otherwise every vertex shifts
            // and the sides are rebuilt; no events are raised.
            if (x != 0f || y != 0f)
            {
                for (int i = 0; i < m_Points.Length; i++)
                {
                    // The array is changed in place. Callers that passed the array to a ctor see
                    // the move. The sides are rebuilt after it.
                    m_Points[i] = new PointF(m_Points[i].X + x, m_Points[i].Y + y);
                }
                SetSide();
            }
        }

        /// <summary>
        /// ポリゴンをコピーして、指定分移動させる。
        /// </summary>
        /// <param name="x">ｘ方向の移動座標</param>
        /// <param name="y">ｙ方向の移動座標</param>
        public PolygonObject Copy(float x, float y)
        {
            // Clone gives the copy its own point array, so Move shifts only the copy.
            PolygonObject copyObject = this.Clone();
            copyObject.Move(x, y);
            return copyObject;
        }
        
        /// <summary>
        /// ポリゴンを指定した座標を中心に回転させます。
        /// </summary>
        /// <param name="center">回転の中心座標</param>
        /// <param name="angle">角度(0～360)</param>
        public void Rotate(PointF center, float angle)
        {
            // Unlike GetRotated, this changes this polygon. It raises no events and rebuilds the
            // sides even for a zero angle.
            for (int i = 0; i < m_Points.Length; i++)
            {
                // Rotates in place; the sides are rebuilt after it.
                m_Points[i] = DrawingPanel.GetRotatedPoint(m_Points[i], center, angle);
            }
            SetSide();
        }

        /// <summary>
        /// ポリゴンを指定した線を軸に反転させます。
        /// </summary>
        /// <param name="line">反転の軸にする線</param>
        public void Invert(LineObject line)
        {
            // x and y start at zero and are filled by whichever branch matches the axis.
            float[] x = new float[m_Points.Length];
            float[] y = new float[m_Points.Length];

            if (line.IsHorizontal)
            {
                for (int i = 0; i < m_Points.Length; i++)
                {
                    x[i] = m_Points[i].X;

                    //Ｙ軸に関して反転
                    y[i] = m_Points[i].Y - line.Start.Y;     //反転軸をゼロ点に移動
                    // Example: with the axis at Y = 2 and the vertex (1,5), 5 − 2 gives 3,
                    // negation gives −3, and adding 2 gives (1,−1).
                    y[i] = -y[i];                           //反転
                    y[i] += line.Start.Y;                    //座標系に移動
                }
            }
            else if (line.IsVertical)
            {
                for (int i = 0; i < m_Points.Length; i++)
                {
                    //Ｘ軸に関して反転
                    x[i] = m_Points[i].X - line.Start.X;     //反転軸をゼロ点に移動
                    // Same reflection, across the vertical axis X = line.Start.X.
                    x[i] = -x[i];                           //反転
                    x[i] += line.Start.X;                    //座標系に移動

                    y[i] = m_Points[i].Y;
                }
            }

            // For an axis that is neither horizontal nor vertical, neither branch runs, and this
            // loop writes (0,0) to every vertex.
            for (int i = 0; i < m_Points.Length; i++)
            {
                m_Points[i] = new PointF(x[i], y[i]);
            }
            // Reflection reverses the winding; SetSide restores its usual start vertex and
            // direction.
            SetSide();
        }

        /// <summary>
        /// 四角オブジェクトに変換を行い返します。
        /// </summary>
        public RectangleObject ToRectangleObject()
        {
            // Converts only what IsRectangle accepts, which means axis-aligned rectangles;
            // anything else returns null. The anchor is (Xmin, Ymax), the corner with the smallest
            // X and the largest Y.
            if (IsRectangle)
            {
                float w = Xmax - Xmin;
                float h = Ymax - Ymin;
                SizeF sz = new SizeF(w, h);
                PointF p = new PointF(Xmin, Ymax);

                RectangleObject rect = new RectangleObject(p, sz);

                rect.Name = m_Name;
                rect.Layer = m_Layer;
                rect.Color = m_Color;
                rect.Style = m_Style;
                rect.Width = m_Width;
                rect.Tag = m_Tag;
                rect.ShowCrossLine = m_ShowCrossLine;
                rect.CrossColor = m_CrossColor;
                rect.CrossStyle = m_CrossStyle;
                rect.CrossWidth = m_CrossWidth;
                rect.IsFill = m_IsFill;
                rect.FillColor = m_FillColor;
                rect.IsHatching = m_IsHatching;
                rect.HatchingStyle = m_HatchingStyle;
                rect.HatchingForeColor = m_HatchingForeColor;
                rect.HatchingBackColor = m_HatchingBackColor;
                // Locked, Visible, Enabled and Id are not copied; Info is cloned.
                rect.Info = m_Info.Clone();

                return rect;
            }
            else
                return null;
        }

        /// <summary>
        /// Linesオブジェクトに変換を行い返します。
        /// </summary>
        public Lines ToLines()
        {
            Lines lines = new Lines();

            // Returns the polygon's own side objects, not copies, after writing this polygon's
            // name, colour, width, style, layer, tag and a cloned Info into them. They stay shared
            // with this polygon until SetSide next replaces m_Side.
            for (int i = 0; i < m_Side.Length; i++)
            {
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
        #endregion

        #region イベント処理

        /// <summary>
        /// 付帯情報が変更されたときの処理を行います。
        /// </summary>
        private void m_Info_DataChanged(object sender, EventArgs e)
        {
            //ハイライト漏れ防止
            if (m_HighLight) HighLight = false;

            //イベントが定義されていれば発生させる
            if (DataChanged != null) DataChanged(this, EventArgs.Empty);
        }
        #endregion
    }
}
