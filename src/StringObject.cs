/*
 * A drawing's text item: it holds the string, font, color, position, angle, layer, tag and an
 * extra-info table. BeforeDataChange and DataChanged bracket edits to Text, Font, LeftTop, Angle,
 * Color, Layer, Tag and Locked, and fire after changes inside Info. The position can be set
 * directly as LeftTop, or derived by SetLeftTop from the anchor Point and Location, using the
 * string size measured on a Graphics. Highlighting swaps Color for a highlight color and keeps the
 * real one aside, and most content setters switch it off before DataChanged is raised. Rotate and
 * Invert move LeftTop in drawing coordinates, and Clone and CopyData duplicate the state with a
 * cloned Info table.
 */
using System;
using System.Drawing;

namespace SYRALIO
{
    public class StringObject
    {
        // 変更前・変更後のイベント
        public event EventHandler BeforeDataChange;
        /// <summary>
        /// BeforeDataChange is raised before a field is written and DataChanged after it; the
        /// setters of Id, Point, Location, Size, TextSize, HighLight, Visible, Enabled and Info
        /// raise neither.
        /// </summary>
        public event EventHandler DataChanged;

        public string m_ClassName = "StringObject";
        private int m_Id = -1;
        private string m_Text = string.Empty;
        private Font m_Font = new Font("ＭＳ ゴシック", 9);
        private Color m_Color = Color.Black;

        private PointF m_LeftTop = new PointF();  // 文字列矩形部分の左上座標(図面)
        /// <summary>
        /// The anchor used only by SetLeftTop; the drawn position is m_LeftTop, and changing this
        /// alone does not move the text.
        /// </summary>
        private PointF m_Point = new PointF();    // 文字列の配置基準点
        private TextLocationEnum m_Location = TextLocationEnum.None; // 文字列の配置位置
        private float m_Angle = 0;
        /// <summary>
        /// Used by Rotate to shift LeftTop after some quarter turns; it is set only from outside
        /// through Size.
        /// </summary>
        private SizeF m_Size = SizeF.Empty;
        private SizeF m_TextSize = SizeF.Empty;

        private string m_Layer = string.Empty;
        private string m_Tag = string.Empty;
        private bool m_Locked = false;
        private bool m_HighLight = false;
        private Color m_HighLightColor = Color.Yellow;
        /// <summary>
        /// The color to restore when highlighting is switched off; the HighLight setter stores it
        /// when highlighting turns on.
        /// </summary>
        private Color m_OriginalColor = Color.Black;
        private bool m_Visible = true;
        private bool m_Enabled = true;

        // Line、Rect、Circle、Poly、Arc、PolyArcの追加情報用クラス
        private HashtableEx m_Info = new HashtableEx();


        // コンストラクタ
        public StringObject()
        {
            // Each constructor subscribes so that edits inside Info surface as this object's
            // DataChanged.
            m_Info.DataChanged += m_Info_DataChanged;
        }

        public StringObject(string text, PointF leftTop, float angle, Font font, Color color, string layer, bool visible, bool enabled)
        {
            m_Text = text;
            m_Font = font;
            m_Color = color;
            m_LeftTop = leftTop;
            m_Angle = angle;
            m_Layer = layer;
            m_Visible = visible;
            m_Enabled = enabled;
            m_Info.DataChanged += m_Info_DataChanged;
        }

        public StringObject(string text, PointF leftTop, float angle, Font font, Color color, string layer)
        {
            m_Text = text;
            m_Font = font;
            m_Color = color;
            m_LeftTop = leftTop;
            m_Angle = angle;
            m_Layer = layer;
            m_Info.DataChanged += m_Info_DataChanged;
        }

        public StringObject(string text, PointF leftTop, float angle, Font font, Color color)
        {
            m_Text = text;
            m_Font = font;
            m_Color = color;
            m_LeftTop = leftTop;
            m_Angle = angle;
            m_Info.DataChanged += m_Info_DataChanged;
        }

        public StringObject(string text, PointF leftTop, float angle)
        {
            m_Text = text;
            m_LeftTop = leftTop;
            m_Angle = angle;
            m_Info.DataChanged += m_Info_DataChanged;
        }

        /// <summary>
        /// With this anchor form, LeftTop stays at (0,0) until SetLeftTop computes it.
        /// </summary>
        public StringObject(string text, PointF point, TextLocationEnum location, float angle)
        {
            m_Text = text;
            m_Point = point;
            m_Location = location;
            m_Angle = angle;
            m_Info.DataChanged += m_Info_DataChanged;
        }

        public StringObject(string text, Font font, float angle)
        {
            m_Text = text;
            m_Font = font;
            m_Angle = angle;
            m_Info.DataChanged += m_Info_DataChanged;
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

        public string Text
        {
            get { return m_Text; }
            set
            {
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);
                m_Text = value;
                // Switching highlight off first means DataChanged listeners see the real color,
                // not the highlight color.
                if (m_HighLight) HighLight = false;
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        public Font Font
        {
            get { return m_Font; }
            set 
            {
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);
                m_Font = value;
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        public PointF LeftTop
        {
            get { return m_LeftTop; }
            set
            {
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);
                m_LeftTop = value;
                if (m_HighLight) HighLight = false;
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        public float X
        {
            get { return m_LeftTop.X; }
        }

        public float Y
        {
            get { return m_LeftTop.Y; }
        }

        /// <summary>
        /// Setting Point or Location does not recompute LeftTop; SetLeftTop must be called
        /// afterwards.
        /// </summary>
        public PointF Point
        {
            get { return m_Point; }
            set { m_Point = value; }
        }

        public TextLocationEnum Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }

        public float Angle
        {
            get { return m_Angle; }
            set
            {
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);
                m_Angle = value;
                if (m_HighLight) HighLight = false;
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        public SizeF Size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public SizeF TextSize
        {
            get { return m_TextSize; }
            set { m_TextSize = value; }
        }

        public Color Color
        {
            get { return m_Color; }
            set
            {
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);
                m_Color = value;
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        public string Layer
        {
            get { return m_Layer; }
            set
            {
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);
                m_Layer = value;
                if (m_HighLight) HighLight = false;
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        public string Tag
        {
            get { return m_Tag; }
            set
            {
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);
                m_Tag = value;
                if (m_HighLight) HighLight = false;
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        public bool Locked
        {
            get { return m_Locked; }
            set
            {
                if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);
                m_Locked = value;
                if (m_HighLight) HighLight = false;
                if (DataChanged != null) DataChanged(this, EventArgs.Empty);
            }
        }

        public HashtableEx Info
        {
            get { return m_Info; }
            set
            {
                // Detaching the old table stops it from forwarding changes; Clone and CopyData
                // call Info.Clone(), so they need a non-null table.
                if (m_Info != null) m_Info.DataChanged -= m_Info_DataChanged;
                m_Info = value;
                if (m_Info != null) m_Info.DataChanged += m_Info_DataChanged;
            }
        }

        public bool HighLight
        {
            get { return m_HighLight; }
            set
            {
                m_HighLight = value;
                if (m_HighLight)
                {
                    // This guard keeps the saved color when highlighting is turned on twice.
                    // Example: Black, then true, saves Black and shows Yellow; a second true sees
                    // Yellow and keeps Black; false then restores Black. Turning it off without a
                    // prior true gives the initial Black.
                    if (m_Color != m_HighLightColor) m_OriginalColor = m_Color;
                    m_Color = m_HighLightColor;
                }
                else
                {
                    m_Color = m_OriginalColor;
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

        public string PointString
        {
            // The numbers use the current culture's formatting, e.g. "(10.5,20)", so the separator
            // can differ between cultures.
            get { return "(" + m_LeftTop.X.ToString() + "," + m_LeftTop.Y.ToString() + ")"; }
        }

        // Text サイズを求める
        public Size GetSize(Graphics g)
        {
            // Measures with the object's own Font and truncates to whole units.
            SizeF size = g.MeasureString(Text, Font);
            return new Size((int)size.Width, (int)size.Height);
        }

        // 描画開始位置をLeftTopにコピー
        public void SetLeftTop(Graphics g, Font font, float ratio)
        {
            // With no Location the anchor is used as the corner directly, and nothing is measured.
            if (m_Location == TextLocationEnum.None)
            {
                m_LeftTop = m_Point;
            }
            else
            {
                // This measures with the font passed in, not m_Font, and truncates to integers
                // before dividing by ratio to get drawing units. Example: 50.7 x 12.3 at ratio 2
                // gives 50 x 12, then 25 x 6.
                SizeF sz0 = g.MeasureString(m_Text, font);
                Size sz = new Size((int)sz0.Width, (int)sz0.Height);
                SizeF szz = new SizeF(sz.Width / ratio, sz.Height / ratio);
                PointF pt = m_Point;
                // Heights are added, so the top edge lies at a larger Y than a bottom anchor.
                // Example: CenterMiddle with Point (100,100) and size 25 x 6 gives (87.5, 103). A
                // Location not listed leaves pt at Point.
                if (m_Location == TextLocationEnum.CenterMiddle)
                    pt = new PointF(m_Point.X - szz.Width / 2f, m_Point.Y + szz.Height / 2f);
                else if (m_Location == TextLocationEnum.LeftMiddle)
                    pt = new PointF(m_Point.X, m_Point.Y + szz.Height / 2f);
                else if (m_Location == TextLocationEnum.RightMiddle)
                    pt = new PointF(m_Point.X - szz.Width, m_Point.Y + szz.Height / 2f);
                else if (m_Location == TextLocationEnum.LeftBottom)
                    pt = new PointF(m_Point.X, m_Point.Y + szz.Height);
                else if (m_Location == TextLocationEnum.CenterBottom)
                    pt = new PointF(m_Point.X - szz.Width / 2f, m_Point.Y + szz.Height);
                else if (m_Location == TextLocationEnum.RightBottom)
                    pt = new PointF(m_Point.X - szz.Width, m_Point.Y + szz.Height);
                else if (m_Location == TextLocationEnum.LeftTop)
                    pt = m_Point;
                else if (m_Location == TextLocationEnum.CenterTop)
                    pt = new PointF(m_Point.X - szz.Width / 2f, m_Point.Y);
                else if (m_Location == TextLocationEnum.RightTop)
                    pt = new PointF(m_Point.X - szz.Width, m_Point.Y);
                // The unrotated corner is turned about the anchor by the negated angle, so the
                // anchor stays fixed for rotated text.
                if (m_Angle != 0)
                    pt = DrawingPanel.GetRotatedPoint(pt, m_Point, -m_Angle);
                m_LeftTop = pt;
            }
        }

        // 自身のコピーを作る
        public StringObject Clone()
        {
            // A highlighted source passes its saved color, so the copy starts unhighlighted in its
            // real color. Point, Size, TextSize, Id and HighLight are not copied.
            StringObject sobj = new StringObject(m_Text, m_LeftTop, m_Angle, m_Font, m_HighLight ? m_OriginalColor : m_Color, m_Layer, m_Visible, m_Enabled);
            sobj.Location = m_Location;
            sobj.Tag = m_Tag;
            sobj.Locked = m_Locked;
            sobj.Info = m_Info.Clone();
            return sobj;
        }

        // 値をこのクラスにコピー
        public void CopyData(StringObject s)
        {
            // Fields are written directly, so this object raises no events and its highlight state
            // is untouched. A highlighted source hands over its highlight color through s.Color.
            // Point is not copied.
            m_Text = s.Text;
            m_LeftTop = s.LeftTop;
            m_Location = s.Location;
            m_Angle = s.Angle;
            m_Font = s.Font;
            m_Color = s.Color;
            m_Layer = s.Layer;
            m_Tag = s.Tag;
            m_Locked = s.Locked;
            // Assigning through Info moves the change subscription to the cloned table.
            Info = s.Info.Clone();
        }

        // 回転
        public void Rotate(PointF center, float angle)
        {
            // Raises no events and leaves highlighting alone; a zero angle changes nothing.
            if (angle == 0) return;
            m_LeftTop = DrawingPanel.GetRotatedPoint(m_LeftTop, center, angle);
            m_Angle += angle;
            // Exact float comparisons fold the sums 90, 180 and 270 into 0 or -90; other sums such
            // as 45 or 360 stay as they are. Example: -90 plus 90 gives 0, and with Size 40 x 10 a
            // rotated corner at (100,50) becomes (60,60).
            if (m_Angle == 0)
            {
                if (angle == 90) m_LeftTop = new PointF(m_LeftTop.X - m_Size.Width, m_LeftTop.Y + m_Size.Height);
            }
            else if (m_Angle == 90)
            {
                m_Angle = -90;
                if (angle == 180) m_LeftTop = new PointF(m_LeftTop.X - m_Size.Height, m_LeftTop.Y - m_Size.Width);
            }
            else if (m_Angle == 180)
            {
                m_Angle = 0;
                if (angle == 180) m_LeftTop = new PointF(m_LeftTop.X - m_Size.Width, m_LeftTop.Y + m_Size.Height);
            }
            else if (m_Angle == 270)
            {
                m_Angle = -90;
                if (angle == 270) m_LeftTop = new PointF(m_LeftTop.X - m_Size.Height, m_LeftTop.Y - m_Size.Width);
            }
        }

        // 反転
        public void Invert(LineObject line, SizeF size)
        {
            float x = m_LeftTop.X;
            float y = m_LeftTop.Y;
            // The corner is mirrored across the line's Start coordinate and then shifted by size.
            // Example: horizontal, Start.Y 10, y 30, height 5 gives 10 - 20 + 5 = -5.
            if (line.IsHorizontal)
            {
                y -= line.Start.Y;
                y = -y;
                y += line.Start.Y;
                y += size.Height;
            }
            else if (line.IsVertical)
            {
                // Vertical case: x becomes 2 * Start.X - x - size.Width. A line that is neither
                // horizontal nor vertical leaves the point unchanged. Angle is never altered.
                x -= line.Start.X;
                x = -x;
                x += line.Start.X;
                x -= size.Width;
            }
            m_LeftTop = new PointF(x, y);
        }

        /// <summary>
        /// Forwards Info edits the same way the content setters do: it drops the highlight, then
        /// raises DataChanged with this object as sender.
        /// </summary>
        private void m_Info_DataChanged(object sender, EventArgs e)
        {
            if (m_HighLight) HighLight = false;
            if (DataChanged != null) DataChanged(this, EventArgs.Empty);
        }
    }
}
