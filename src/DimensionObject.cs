/*
 * Holds one dimension annotation: two endpoints, the text shown, the side the dimension sits on
 * (Layout), where its text goes (TextLocation), line offsets, drawing style and an extra-info
 * table. Most property setters raise BeforeDataChange, store the value, turn off highlighting and
 * then raise DataChanged, and edits inside the info table are forwarded as DataChanged the same
 * way. The dimension line and its two legs are not stored but rebuilt on every read from the
 * endpoints, Layout, Offset and ExtLength, using LineObject and DrawingPanel helpers. Rotate and
 * Invert move the endpoints by writing fields directly and then remap Layout and TextLocation.
 * HighLight swaps the colour and width for highlight values and restores saved originals when
 * turned off.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SYRALIO
{
    /// <summary>
    /// 寸法オブジェクトをあらわすクラス
    /// </summary>
    public class DimensionObject
    {

        #region イベント

        /// <summary>
        /// Raised by most property setters before the new value is stored, so a listener still sees
        /// the old state; DataChanged follows after the store. Neither event is raised by Id,
        /// Visible, Enabled, HighLight, the Info setter, the Left/Right/Top/Bottom setters, Rotate,
        /// Invert or CopyData.
        /// </summary>
        public event System.EventHandler BeforeDataChange;
        public event System.EventHandler DataChanged;

        #endregion

        #region フィールド

        /// <summary>
        /// Public and writable, so ClassName returns whatever was last assigned here rather than
        /// necessarily this literal.
        /// </summary>
        public string m_ClassName = "DimensionObject";

        //ID
        private int m_Id = -1;

        //寸法の始まり
        private PointF m_Start = new PointF();

        //寸法の終わり
        private PointF m_End = new PointF();

        //寸法値
        private string m_Text = string.Empty;

        //寸法のレイアウト
        private DimLayoutEnum m_Layout = DimLayoutEnum.Above;

        //寸法が出る位置
        private DimTextLocationEnum m_TextLocation = DimTextLocationEnum.Above;

        //ラインオフセット
        private float m_Offset = 0.0F;

        //干渉線オフセット
        private float m_ExtLength = 0.0F;

        //寸法レイヤ
        private string m_Layer = string.Empty;

        //フォント
        private Font m_Font = new Font("ＭＳ ゴシック", 9.0f);

        //寸法色
        private Color m_Color = Color.Green;

        //寸法幅
        private float m_Width = 1.0f;

        //線スタイル
        private DashStyle m_Style = new DashStyle();

        //追加情報
        private HashtableEx m_Info = new HashtableEx();

        //始点の形
        private LineEndShapeEnum m_StartShape = LineEndShapeEnum.Circle;

        //終点の形
        private LineEndShapeEnum m_EndShape = LineEndShapeEnum.Circle;

        //始点のサイズ
        private SizeF m_StartSize = new SizeF(50.0f, 50.0f);

        //終点のサイズ
        private SizeF m_EndSize = new SizeF(50.0f, 50.0f);

        //寸法値のフォーマット
        private string m_Format = "#,####.#";

        //名前
        private string m_Name = string.Empty;

        //タッグ
        private string m_Tag = string.Empty;

        //ロック
        private bool m_Locked = false;

        //ハイライト
        private bool m_HighLight = false;

        //ハイライト色
        private Color m_HighLightColor = Color.Yellow;

        //元の色
        private Color m_OriginalColor = Color.Black;

        //ハイライト幅
        private float m_HighLightWidth = 4.0F;

        //元の幅
        private float m_OriginalWidth = 1.0f;

        //表示・非表示
        private bool m_Visible = true;

        //使用可否
        private bool m_Enabled = true;

        #endregion

        #region コンストラクタ

        //デフォルトコンストラクタ
        public DimensionObject()
        {

            //データ変更イベントを登録する
            this.m_Info.DataChanged += this.m_Info_DataChanged;
        }

        //パラメータ付きのコンストラクタ
        public DimensionObject(PointF start ,PointF end, string text, DimLayoutEnum layout, DimTextLocationEnum textLocation, float offset, float extLength, string layer)
        {

            //始点をセットする
            this.m_Start = start;

            //終点をセットする
            this.m_End = end;

            //値をセットする
            this.m_Text = text;

            //レイアウトをセットする
            this.m_Layout = layout;
            
            //値出力位置をセットする
            this.m_TextLocation = textLocation;

            //ラインオフセットセットする
            this.m_Offset = offset;

            //干渉線オフセットをセットする
            this.m_ExtLength = extLength;

            //レイヤをセットする
            this.m_Layer = layer;

            //データ変更イベントを登録する
            this.m_Info.DataChanged += this.m_Info_DataChanged;
        }

        //パラメータ付きのコンストラクタ
        public DimensionObject(PointF start, PointF end, string text, DimLayoutEnum layout, DimTextLocationEnum textLocation, float offset, float extLength)
        {

            //始点をセットする
            this.m_Start = start;

            //終点をセットする
            this.m_End = end;

            //値をセットする
            this.m_Text = text;

            //レイアウトをセットする
            this.m_Layout = layout;

            //値出力位置をセットする
            this.m_TextLocation = textLocation;

            //ラインオフセットセットする
            this.m_Offset = offset;

            //干渉線オフセットをセットする
            this.m_ExtLength = extLength;

            //データ変更イベントを登録する
            this.m_Info.DataChanged += this.m_Info_DataChanged;
        }

        //パラメータ付きのコンストラクタ
        public DimensionObject(PointF start, PointF end, string text, DimLayoutEnum layout, DimTextLocationEnum textLocation)
        {

            //始点をセットする
            this.m_Start = start;

            //終点をセットする
            this.m_End = end;

            //値をセットする
            this.m_Text = text;

            //レイアウトをセットする
            this.m_Layout = layout;

            //値出力位置をセットする
            this.m_TextLocation = textLocation;

            //データ変更イベントを登録する
            this.m_Info.DataChanged += this.m_Info_DataChanged;
        }

        //パラメータ付きのコンストラクタ
        public DimensionObject(PointF start, PointF end, string text)
        {

            //始点をセットする
            this.m_Start = start;

            //終点をセットする
            this.m_End = end;

            //値をセットする
            this.m_Text = text;

            //データ変更イベントを登録する
            this.m_Info.DataChanged += this.m_Info_DataChanged;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// Read-only view of the public m_ClassName field.
        /// </summary>
        public string ClassName
        { get { return this.m_ClassName ; } }

        /// <summary>
        /// Plain field access: setting Id raises no events and leaves highlighting as it is.
        /// </summary>
        public int Id
        {
            get { return this.m_Id; }
            set { this.m_Id = value; }
        }

        /// <summary>
        /// The setter has no equality check, so assigning the current value still raises both
        /// events and still clears highlighting.
        /// </summary>
        public PointF Start
        {
            get { return this.m_Start; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Start = value;
                // Goes through the HighLight property rather than the field, so the saved original
                // colour and width are put back before DataChanged is raised.
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public PointF End
        {
            get { return this.m_End; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_End = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public string Text
        {
            get { return this.m_Text; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Text = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Prefers the text: if Visual Basic's IsNumeric accepts m_Text it is converted to float;
        /// any other text falls back to DrawingPanel.GetDistanceFromPtoP of the two endpoints.
        /// GetDistance, by contrast, never looks at the text.
        /// </summary>
        public float Value
        {
            get {
                if (Microsoft.VisualBasic.Information.IsNumeric(this.m_Text)) return Convert.ToSingle(this.m_Text);
                return DrawingPanel.GetDistanceFromPtoP(this.m_Start, this.m_End);
            }
        }

        public DimLayoutEnum Layout
        {
            get { return this.m_Layout; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Layout = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public DimTextLocationEnum TextLocation
        {
            get { return this.m_TextLocation; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_TextLocation = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public float Offset
        {
            get { return this.m_Offset; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Offset = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public float ExtLength
        {
            get { return this.m_ExtLength; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_ExtLength = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stores the Font reference itself; Clone and CopyData pass the same reference on, so
        /// several dimensions can share one Font instance.
        /// </summary>
        public Font Font
        {
            get { return this.m_Font; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Font = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public string Format
        {
            get { return this.m_Format; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Format = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public LineEndShapeEnum StartShape
        {
            get { return this.m_StartShape; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_StartShape = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public LineEndShapeEnum EndShape
        {
            get { return this.m_EndShape; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_EndShape = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public SizeF StartSize
        {
            get { return this.m_StartSize; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_StartSize = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public SizeF EndSize
        {
            get { return this.m_EndSize; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_EndSize = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unlike the geometry and text setters, Color, Width and Style do not clear highlighting.
        /// Assigning Color while highlighted overwrites the highlight colour in m_Color, and a
        /// later HighLight = false replaces it again with the saved m_OriginalColor.
        /// </summary>
        public Color Color
        {
            get { return this.m_Color; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Color = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public float Width
        {
            get { return this.m_Width; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Width = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A new DashStyle() is the enum's zero value, DashStyle.Solid, which is what m_Style holds
        /// until this setter is used.
        /// </summary>
        public DashStyle Style
        {
            get { return this.m_Style; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Style = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Exact float comparison with no tolerance, so a Y difference of even 0.001 makes the
        /// dimension not horizontal.
        /// </summary>
        public bool IsHorizontal
        {
            get { return this.m_Start.Y.Equals(this.m_End.Y); }
        }

        public bool IsVertical
        {
            get { return this.m_Start.X.Equals(this.m_End.X); }
        }
        /// <summary>
        /// True only when neither X nor Y match; a zero-length dimension (start equal to end)
        /// counts as both horizontal and vertical, never inclined.
        /// </summary>
        public bool IsInclined
        {
            get { return !this.m_Start.X.Equals(this.m_End.X) && !this.m_Start.Y.Equals(this.m_End.Y); }
        }

        /// <summary>
        /// Slope from Left to Right; the IsInclined guard means the X values differ, so the
        /// division is never by zero. Example: start (0,0), end (2,1) gives Left (0,0), Right
        /// (2,1), slope 0.5, so true. Horizontal and vertical dimensions always give false.
        /// </summary>
        public bool IsUpward
        {
            get
            {
                if (this.IsInclined) return ((this.Right.Y - this.Left.Y) / (this.Right.X - this.Left.X)) > 0.0F;
                return false;
            }
        }

        /// <summary>
        /// For a non-vertical dimension Left is the endpoint with the smaller X; for a vertical one
        /// it is the endpoint with the smaller Y. Example: start (5,10), end (5,2) is vertical, so
        /// Left is the end (5,2). The setter replaces whichever endpoint the getter would return,
        /// raises no events and does not clear highlighting.
        /// </summary>
        public PointF Left
        {
            get
            {
                if (!this.IsVertical)
                {
                    if (this.m_Start.X < this.m_End.X) return this.m_Start;
                    return this.m_End;
                }
                else
                {
                    if (this.m_Start.Y < this.m_End.Y) return this.m_Start;
                    return this.m_End;
                }
            }
            set
            {
                if (!this.IsVertical)
                {
                    if (this.m_Start.X < this.m_End.X) this.m_Start = value;
                    else this.m_End = value;
                }
                else
                {
                    if (this.m_Start.Y < this.m_End.Y) this.m_Start = value;
                    else this.m_End = value;
                }
            }
        }

        /// <summary>
        /// Mirror of Left: the endpoint with the larger X, or with the larger Y when vertical; when
        /// X or Y tie on the compared axis, the start is returned. The setter writes that same
        /// endpoint directly, with no events.
        /// </summary>
        public PointF Right
        {
            get
            {
                if (!this.IsVertical)
                {
                    if (this.m_Start.X < this.m_End.X) return this.m_End;
                    return this.m_Start;
                }
                else
                {
                    if (this.m_Start.Y < this.m_End.Y) return this.m_End;
                    return this.m_Start;
                    
                }
            }
            set
            {
                if (!this.IsVertical)
                {
                    if (this.m_Start.X < this.m_End.X) this.m_End = value;
                    else this.m_Start = value;
                }
                else
                {
                    if (this.m_Start.Y < this.m_End.Y) this.m_End = value;
                    else this.m_Start = value;
                }
            }
        }

        /// <summary>
        /// Top is the endpoint with the larger Y value; for a horizontal dimension, where Y ties,
        /// it falls back to the endpoint with the larger X. Example: start (0,0), end (4,0) is
        /// horizontal, so Top is the end (4,0).
        /// </summary>
        public PointF Top
        {
            get
            {
                if (!this.IsHorizontal)
                {
                    if (this.m_Start.Y < this.m_End.Y) return this.m_End;
                    return this.m_Start;
                }
                else
                {
                    if (this.m_Start.X < this.m_End.X) return this.m_End;
                    return this.m_Start;
                }
            }
            set
            {
                if (!this.IsHorizontal)
                {
                    if (this.m_Start.Y < this.m_End.Y) this.m_End = value;
                    else this.m_Start = value;
                }
                else
                {
                    if (this.m_Start.X < this.m_End.X) this.m_End = value;
                    else this.m_Start = value;
                }
            }
        }

        /// <summary>
        /// Opposite of Top: the endpoint with the smaller Y, or the smaller X when horizontal; in
        /// the example above Bottom is the start (0,0). The setter writes fields directly with no
        /// events.
        /// </summary>
        public PointF Bottom
        {
            get
            {
                if (!this.IsHorizontal)
                {
                    if (this.m_Start.Y < this.m_End.Y) return this.m_Start;
                    return this.m_End;
                }
                else
                {
                    if (this.m_Start.X < this.m_End.X) return this.m_Start;
                    return this.m_End;
                }
            }
            set
            {
                if (!this.IsHorizontal)
                {
                    if (this.m_Start.Y < this.m_End.Y) this.m_Start = value;
                    else this.m_End = value;
                }
                else
                {
                    if (this.m_Start.X < this.m_End.X) this.m_Start = value;
                    else this.m_End = value;
                }
            }
        }

        /// <summary>
        /// Plain average of the endpoints, e.g. (0,0) and (10,4) give (5,2).
        /// </summary>
        public PointF MidPoint
        { 
            get { return new PointF((this.m_Start.X + this.m_End.X) / 2,(this.m_Start.Y + this.m_End.Y) / 2); }
        }

        /// <summary>
        /// Sx, Sy, Ex and Ey are read-only shortcuts to the endpoint coordinates.
        /// </summary>
        public float Sx
        {
            get { return this.m_Start.X; }
        }

        public float Sy
        {
            get { return this.m_Start.Y; }
        }

        public float Ex
        {
            get { return this.m_End.X; }
        }

        public float Ey
        {
            get { return this.m_End.Y; }
        }


        public string Name
        {
            get { return this.m_Name; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Name = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public string Layer
        {
            get { return this.m_Layer; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Layer = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public string Tag
        {
            get { return this.m_Tag; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Tag = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public bool Locked
        {
            get { return this.m_Locked; }
            set {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                this.m_Locked = value;
                if (this.m_HighLight) this.HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The setter moves the forwarding subscription from the old table to the new one, so edits
        /// made to the old table no longer reach this object. Null is accepted and leaves nothing
        /// subscribed, but Clone and CopyData call Clone on the table and so need a non-null Info.
        /// </summary>
        public HashtableEx Info
        {
            get { return this.m_Info; }
            set
            {
                if (this.m_Info != null) this.m_Info.DataChanged -= this.m_Info_DataChanged;
                this.m_Info = value;
                if (this.m_Info != null) this.m_Info.DataChanged += this.m_Info_DataChanged;
            }
        }

        /// <summary>
        /// Setting true stores the current colour and width and applies m_HighLightColor and
        /// m_HighLightWidth; setting false copies the stored pair back. Example: Green, width 1,
        /// then true gives Yellow, 4 with Green, 1 saved; false gives Green, 1 again. No events are
        /// raised.
        /// </summary>
        public bool HighLight
        {
            get { return this.m_HighLight; }
            set
            {
                this.m_HighLight = value;
                if (this.m_HighLight)
                {
                    // Original color and width are saved unless both already equal the highlight
                    // values, so a second HighLight = true does not overwrite the saved values
                    // with the highlight ones.
                    if ((this.m_Color != this.m_HighLightColor) || (this.m_Width != this.m_HighLightWidth))
                    {
                        this.m_OriginalColor = this.m_Color;
                        this.m_OriginalWidth = this.m_Width;
                    }
                    this.m_Color = this.m_HighLightColor;
                    this.m_Width = this.m_HighLightWidth;
                }
                else
                {
                    // Runs even when highlighting was already off. Before any true has been set,
                    // the saved values are the field defaults Black and 1, so HighLight = false at
                    // that point turns a Green dimension Black.
                    this.m_Color = this.m_OriginalColor;
                    this.m_Width = this.m_OriginalWidth;
                }
            }
        }

        /// <summary>
        /// Builds an unrotated horizontal segment of the measured length starting at the line's
        /// Left point, shifted by Offset + ExtLength: toward smaller Y by default, toward larger Y
        /// for Above or Left. Both points are then rotated about Left by the line's angle. Example:
        /// Left (0,0), length 100, Offset 10, ExtLength 5, Above, angle 0 gives (0,15) to (100,15);
        /// with Below it gives (0,-15) to (100,-15).
        /// </summary>
        public LineObject DimLine
        {
            get {

                LineObject line = new LineObject(m_Start,m_End);

                float length = line.GetLength();
                float angle = line.GetAngle(line.Left);

                //ラインの座標を算出する
                PointF p1 = new PointF(line.Left.X, line.Left.Y - this.m_Offset - this.m_ExtLength);
                PointF p2 = new PointF(line.Left.X + length,line.Left.Y - this.m_Offset - this.m_ExtLength); 

                if ((this.m_Layout == DimLayoutEnum.Above) || (this.m_Layout == DimLayoutEnum.Left))
                {
                    p1 = new PointF(line.Left.X, line.Left.Y + this.m_Offset + this.m_ExtLength);
                    p2 = new PointF(line.Left.X + length, line.Left.Y + this.m_Offset + this.m_ExtLength);
                }

                if (angle != 0.0F)
                {
                    p1 = DrawingPanel.GetRotatedPoint(p1, line.Left, angle);
                    p2 = DrawingPanel.GetRotatedPoint(p2, line.Left, angle);

                    // At exactly 90 the second point takes the first point's X, so the rotated
                    // dimension line is exactly vertical whatever small difference the rotation
                    // left.
                    if (angle == 90.0F) p2 = new PointF(p1.X, p2.Y);
                }

                return new LineObject(p1, p2);
            }
        }

        /// <summary>
        /// The leg at the Left end before rotation: from the dimension line (Offset + ExtLength
        /// away) back to Offset away from the measured point, so a gap of Offset remains. Example:
        /// Left (0,0), Offset 10, ExtLength 5, Above gives (0,15) to (0,10); it is then rotated
        /// like DimLine.
        /// </summary>
        public LineObject DimLeg1
        {
            get
            {

                LineObject line = new LineObject(m_Start, m_End);

                float angle = line.GetAngle(line.Left);

                //ラインの座標を算出する
                PointF p1 = new PointF(line.Left.X, line.Left.Y - this.m_Offset - this.m_ExtLength);
                PointF p2 = new PointF(line.Left.X, line.Left.Y - this.m_Offset);

                if ((this.m_Layout == DimLayoutEnum.Above) || (this.m_Layout == DimLayoutEnum.Left))
                {
                    p1 = new PointF(line.Left.X, line.Left.Y + this.m_Offset + this.m_ExtLength);
                    p2 = new PointF(line.Left.X, line.Left.Y + this.m_Offset);
                }

                if (angle != 0.0F)
                {
                    p1 = DrawingPanel.GetRotatedPoint(p1, line.Left, angle);
                    p2 = DrawingPanel.GetRotatedPoint(p2, line.Left, angle);

                    // At 90 the leg is made exactly horizontal by giving p2 the Y of p1, matching
                    // the exactly vertical DimLine built with the same angle.
                    if (angle == 90.0F) p2 = new PointF(p2.X, p1.Y);
                }

                return new LineObject(p1, p2);
            }
        }

        /// <summary>
        /// Same as DimLeg1 but at Left.X + length, the far end of the segment before rotation.
        /// Example: length 100, Offset 10, ExtLength 5, Above gives (100,15) to (100,10).
        /// </summary>
        public LineObject DimLeg2
        {
            get
            {

                LineObject line = new LineObject(m_Start, m_End);

                float length = line.GetLength();
                float angle = line.GetAngle(line.Left);

                //ラインの座標を算出する
                PointF p1 = new PointF(line.Left.X + length, line.Left.Y - this.m_Offset - this.m_ExtLength);
                PointF p2 = new PointF(line.Left.X + length, line.Left.Y - this.m_Offset);

                if ((this.m_Layout == DimLayoutEnum.Above) || (this.m_Layout == DimLayoutEnum.Left))
                {
                    p1 = new PointF(line.Left.X + length, line.Left.Y + this.m_Offset + this.m_ExtLength);
                    p2 = new PointF(line.Left.X + length, line.Left.Y + this.m_Offset);
                }

                if (angle != 0.0F)
                {
                    p1 = DrawingPanel.GetRotatedPoint(p1, line.Left, angle);
                    p2 = DrawingPanel.GetRotatedPoint(p2, line.Left, angle);

                    if (angle == 90.0F) p2 = new PointF(p2.X, p1.Y);
                }

                return new LineObject(p1, p2);
            }
        }

        /// <summary>
        /// Visible and Enabled are plain flags: no events, no highlight change, and Clone and
        /// CopyData do not carry them over.
        /// </summary>
        public bool Visible
        {
            get { return this.m_Visible; }
            set { this.m_Visible = value; }
        }

        public bool Enabled
        {
            get { return this.m_Enabled; }
            set { this.m_Enabled = value; }
        }

        #endregion

        #region メソッド

        //距離を求める
        public float GetDistance()
        {
            // Straight Euclidean distance computed in double and cast to float, ignoring Text.
            // Example: (0,0) to (3,4) gives 5.
            return (float)Math.Sqrt(Math.Pow(this.m_End.X - this.m_Start.X, 2) + Math.Pow(this.m_End.Y - this.m_Start.Y, 2));
        }

        //クローンを作る
        public DimensionObject Clone()
        {
            // Builds the copy with the full constructor, then sets the rest through property
            // setters; the new object has no listeners yet, so those setters notify nobody. Id
            // (left at -1), Visible, Enabled, highlight state and the saved original colour and
            // width are not copied. Because m_Color and m_Width are copied raw, cloning a
            // highlighted dimension gives a clone drawn in the highlight colour and width but with
            // HighLight false. Font is shared by reference.
            DimensionObject dim = new DimensionObject(this.m_Start, this.m_End, this.m_Text, this.m_Layout, this.m_TextLocation ,this.m_Offset ,this.m_ExtLength, this.m_Layer);
            dim.Font = this.m_Font;
            dim.Color = this.m_Color;
            dim.Width = this.m_Width;
            dim.Style = this.m_Style;
            dim.StartShape = this.m_StartShape;
            dim.EndShape = this.m_EndShape;
            dim.StartSize = this.m_StartSize;
            dim.EndSize = this.m_EndSize;
            dim.Format = this.m_Format;
            dim.Name = this.m_Name;
            dim.Tag = this.m_Tag;
            dim.Locked = this.m_Locked;
            // Assigning through Info moves the clone's forwarding subscription from the table its
            // constructor created onto the copied table.
            dim.Info = this.m_Info.Clone();
            return dim;
        }

        //データをコピーする
        public void CopyData(DimensionObject dim)
        {
            // Copies every setting except Start, End, Text, Id, Visible, Enabled and highlight
            // state, writing fields directly, so no events fire and highlighting is not cleared.
            // If this object is highlighted, a later HighLight = false replaces the copied colour
            // and width with this object's own saved values.
            this.m_Layout = dim.Layout;
            this.m_TextLocation = dim.TextLocation;
            this.m_Offset = dim.Offset;
            this.m_ExtLength = dim.ExtLength;
            this.m_Layer = dim.Layer;
            this.m_Font = dim.Font;
            this.m_Color = dim.Color;
            this.m_Width = dim.Width;
            this.m_Style = dim.Style;
            this.m_StartShape = dim.StartShape;
            this.m_EndShape = dim.EndShape;
            this.m_StartSize = dim.StartSize;
            this.m_EndSize = dim.EndSize;
            this.m_Format = dim.Format;
            this.m_Name = dim.Name;
            this.m_Tag = dim.Tag;
            this.m_Locked = dim.Locked;
            // Uses the Info property instead of the field so the forwarding handler moves from the
            // old table to the copy; dim.Info must not be null.
            this.Info = dim.Info.Clone();
        }

        //回転
        public void Rotate(PointF center, float angle)
        {
            // Both endpoints are rotated about center, then reordered so the start is the lower-X
            // point, or the lower-Y point when the result is nearly vertical. Example: if rotation
            // returns start (0,0) and end (-10,0), the X test swaps them, giving start (-10,0) and
            // end (0,0). No events are raised.
            PointF start = DrawingPanel.GetRotatedPoint(this.m_Start, center, angle);
            PointF end = DrawingPanel.GetRotatedPoint(this.m_End, center, angle);

            // A difference in X under 0.01 counts as vertical, so a small rounding error left by a
            // 90 degree turn still orders the points by Y.
            if (Math.Abs(end.X - start.X) < 0.01F)
            {
                if (end.Y > start.Y)
                {
                    this.m_Start = start;
                    this.m_End = end;
                }
                else
                {
                    this.m_Start = end;
                    this.m_End = start;
                }
            }
            else
            {
                if (end.X > start.X)
                {
                    this.m_Start = start;
                    this.m_End = end;
                }
                else
                {
                    this.m_Start = end;
                    this.m_End = start;
                }
            }

            //基本配置が上の場合（角度で設定する）
            if (this.m_Layout == DimLayoutEnum.Above)
            {
                // The angle bands assume degrees in the range 0 to 360; an angle of 0 to 45 or
                // 315 to 360, a negative angle, or one above 360 leaves Layout unchanged. For
                // example, 90 turns Above into Left and 180 turns Above into Below.
                if ((45.0F < angle) && (angle <= 135.0F))
                {
                    this.m_Layout = DimLayoutEnum.Left;
                }
                else if ((135.0F < angle) && (angle <= 225.0F))
                {
                    this.m_Layout = DimLayoutEnum.Below;
                    // A half turn swaps the sides of the text: Left and BelowLeft become Right,
                    // Right and BelowRight become Left, so the Below variants lose their Below
                    // part; any other TextLocation is kept.
                    if (this.m_TextLocation == DimTextLocationEnum.Left || this.m_TextLocation == DimTextLocationEnum.BelowLeft) this.m_TextLocation = DimTextLocationEnum.Right;
                    else if(this.m_TextLocation == DimTextLocationEnum.Right || this.m_TextLocation == DimTextLocationEnum.BelowRight) this.m_TextLocation = DimTextLocationEnum.Left;
                }
                else if ((225.0F < angle) && (angle <= 315.0F))
                {
                    // Above turned by 225 to 315 degrees is the only quarter-turn case that also
                    // swaps the text sides; the other layouts keep TextLocation for quarter turns.
                    this.m_Layout = DimLayoutEnum.Right;
                    if (this.m_TextLocation == DimTextLocationEnum.Left || this.m_TextLocation == DimTextLocationEnum.BelowLeft) this.m_TextLocation = DimTextLocationEnum.Right;
                    else if (this.m_TextLocation == DimTextLocationEnum.Right || this.m_TextLocation == DimTextLocationEnum.BelowRight) this.m_TextLocation = DimTextLocationEnum.Left;
                }
            }

            //基本配置が下の場合（角度で設定する）
            else if (this.m_Layout == DimLayoutEnum.Below)
            {
                // Below uses the same angle bands: a quarter turn gives Right, a half turn gives
                // Above with the text sides swapped, and three quarters gives Left.
                if ((45.0F < angle) && (angle <= 135.0F))
                {
                    this.m_Layout = DimLayoutEnum.Right;
                }
                else if ((135.0F < angle) && (angle <= 225.0F))
                {
                    this.m_Layout = DimLayoutEnum.Above;
                    if (this.m_TextLocation == DimTextLocationEnum.Left || this.m_TextLocation == DimTextLocationEnum.BelowLeft) this.m_TextLocation = DimTextLocationEnum.Right;
                    else if (this.m_TextLocation == DimTextLocationEnum.Right || this.m_TextLocation == DimTextLocationEnum.BelowRight) this.m_TextLocation = DimTextLocationEnum.Left;
                }
                else if ((225.0F < angle) && (angle <= 315.0F))
                {
                    this.m_Layout = DimLayoutEnum.Left;
                }
            }

            //基本配置が左の場合（角度で設定する）
            else if (this.m_Layout == DimLayoutEnum.Left)
            {
                // Left: a quarter turn gives Below, a half turn gives Right with the text sides
                // swapped, and three quarters gives Above.
                if ((45.0F < angle) && (angle <= 135.0F))
                {
                    this.m_Layout = DimLayoutEnum.Below;
                }
                else if ((135.0F < angle) && (angle <= 225.0F))
                {
                    this.m_Layout = DimLayoutEnum.Right;
                    if (this.m_TextLocation == DimTextLocationEnum.Left || this.m_TextLocation == DimTextLocationEnum.BelowLeft) this.m_TextLocation = DimTextLocationEnum.Right;
                    else if (this.m_TextLocation == DimTextLocationEnum.Right || this.m_TextLocation == DimTextLocationEnum.BelowRight) this.m_TextLocation = DimTextLocationEnum.Left;
                }
                else if ((225.0F < angle) && (angle <= 315.0F))
                {
                    this.m_Layout = DimLayoutEnum.Above;
                }
            }

            //それ以外は右
            else
            {
                // Right (and any other layout value): a quarter turn gives Above, a half turn
                // gives Left with the text sides swapped, and three quarters gives Below.
                if ((45.0F < angle) && (angle <= 135.0F))
                {
                    this.m_Layout = DimLayoutEnum.Above;
                }
                else if ((135.0F < angle) && (angle <= 225.0F))
                {
                    this.m_Layout = DimLayoutEnum.Left;
                    if (this.m_TextLocation == DimTextLocationEnum.Left || this.m_TextLocation == DimTextLocationEnum.BelowLeft) this.m_TextLocation = DimTextLocationEnum.Right;
                    else if (this.m_TextLocation == DimTextLocationEnum.Right || this.m_TextLocation == DimTextLocationEnum.BelowRight) this.m_TextLocation = DimTextLocationEnum.Left;
                }
                else if ((225.0F < angle) && (angle <= 315.0F))
                {
                    this.m_Layout = DimLayoutEnum.Below;
                }
            }
        }

        //反転
        public void Invert(LineObject line)
        {

            // Mirrors the dimension across the given line when that line is horizontal or
            // vertical; for any other line nothing changes. Fields are written directly, so no
            // events fire and highlighting stays as it is.
            float sx = this.m_Start.X;
            float sy = this.m_Start.Y;
            float ex = this.m_End.X;
            float ey = this.m_End.Y;

            // Reflects each Y about the mirror line: y becomes 2 * lineY - y. Example: mirror y =
            // 10 with start (0,4) and end (8,4) gives (0,16) and (8,16).
            if (line.IsHorizontal)
            {
                sy -= line.Start.Y;
                ey -= line.End.Y;

                sy = -sy;
                ey = -ey;

                sy += line.Start.Y;
                ey += line.End.Y;

                this.m_Start = new PointF(sx,sy);
                this.m_End = new PointF(ex, ey);

                // Above and Below trade places, and a Below text location becomes its plain
                // counterpart (Below to Above, BelowLeft to Left, BelowRight to Right), in both
                // directions.
                if (this.m_Layout == DimLayoutEnum.Above)
                {
                    this.m_Layout = DimLayoutEnum.Below;
                    if (this.m_TextLocation == DimTextLocationEnum.Below) this.m_TextLocation = DimTextLocationEnum.Above;
                    else if (this.m_TextLocation == DimTextLocationEnum.BelowLeft) this.m_TextLocation = DimTextLocationEnum.Left; 
                    else if (this.m_TextLocation == DimTextLocationEnum.BelowRight) this.m_TextLocation = DimTextLocationEnum.Right;
                }
                else if (this.m_Layout == DimLayoutEnum.Below)
                {
                    this.m_Layout = DimLayoutEnum.Above;
                    if (this.m_TextLocation == DimTextLocationEnum.Below) this.m_TextLocation = DimTextLocationEnum.Above;
                    else if (this.m_TextLocation == DimTextLocationEnum.BelowLeft) this.m_TextLocation = DimTextLocationEnum.Left;
                    else if (this.m_TextLocation == DimTextLocationEnum.BelowRight) this.m_TextLocation = DimTextLocationEnum.Right;
                }
                else
                {
                    // For Left or Right layouts the layout is kept and the already-mirrored
                    // endpoints are swapped instead, since sx, sy, ex and ey now hold the
                    // reflected values.
                    this.m_Start = new PointF(ex, ey);
                    this.m_End = new PointF(sx, sy);
                }
            }
            else if (line.IsVertical)
            {
                // Reflects each X about the vertical mirror line: x becomes 2 * lineX - x.
                // Example: mirror x = 5 with start (2,0) gives (8,0).
                sx -= line.Start.X;
                ex -= line.End.X;

                sx = -sx;
                ex = -ex;

                sx += line.Start.X;
                ex += line.End.X;

                this.m_Start = new PointF(sx,sy);
                this.m_End = new PointF(ex, ey);

                // Left and Right trade places with the same Below-to-plain text mapping; any other
                // layout keeps its value and the endpoints are swapped.
                if (this.m_Layout == DimLayoutEnum.Left)
                {
                    this.m_Layout = DimLayoutEnum.Right;
                    if (this.m_TextLocation == DimTextLocationEnum.Below) this.m_TextLocation = DimTextLocationEnum.Above;
                    else if (this.m_TextLocation == DimTextLocationEnum.BelowLeft) this.m_TextLocation = DimTextLocationEnum.Left;
                    else if (this.m_TextLocation == DimTextLocationEnum.BelowRight) this.m_TextLocation = DimTextLocationEnum.Right;
                }
                else if (this.m_Layout == DimLayoutEnum.Right)
                {
                    this.m_Layout = DimLayoutEnum.Left;
                    if (this.m_TextLocation == DimTextLocationEnum.Below) this.m_TextLocation = DimTextLocationEnum.Above;
                    else if (this.m_TextLocation == DimTextLocationEnum.BelowLeft) this.m_TextLocation = DimTextLocationEnum.Left;
                    else if (this.m_TextLocation == DimTextLocationEnum.BelowRight) this.m_TextLocation = DimTextLocationEnum.Right;
                }
                else
                {
                    this.m_Start = new PointF(ex, ey);
                    this.m_End = new PointF(sx, sy);
                }
            }
        }
        #endregion

        #region 内部メソッド

        // HashTableEx のデータ変更イベント
        private void m_Info_DataChanged(object sender, EventArgs e)
        {
            // Forwards a change in the info table like a property setter does, clearing
            // highlighting first, but only DataChanged is raised: listeners get no
            // BeforeDataChange for Info edits.
            if (this.m_HighLight) this.HighLight = false;
            if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
        }

        #endregion
    }
}
