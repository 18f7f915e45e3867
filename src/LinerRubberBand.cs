/*
 * Shows a dashed rubber-band line on a DrawingPanel while the user drags. Draw and Erase only
 * record the segment and invalidate the affected client area, so nothing appears until the panel's
 * paint handler calls OnPaint. OnPaint then draws the stored segment if it is marked as drawn. All
 * coordinates are client pixels.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace SYRALIO
{
    /// <summary>
    /// ラバーバンドクリップによる線分描画のための処理。
    /// </summary>
    public class LinerRubberBand
    {
        #region "メンバ変数"

        private DrawingPanel m_DrawingPanel = null;
        private string m_ClassName = "LinerRubberBand";
        private Point m_Start = new Point();
        private Point m_End = new Point();
        private Color m_Color = Color.Black;
        private bool m_Drawn = false;

        #endregion

        #region "コンストラクタ"
        public LinerRubberBand(DrawingPanel dp, Color color)
        {
            m_DrawingPanel = dp;
            m_Color = color;
        }
        #endregion

        #region "プロパティ"

        public string ClassName
        {
            get { return m_ClassName; }
        }
        public Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        #endregion

        #region "公開メソッド"

        public void Draw(Point start, Point end)
        {
            // An unchanged segment that is already shown triggers no repaint.
            if (m_Drawn && (m_Start == start) && (m_End == end))
                return;

            // 消去すべき領域
            Rectangle rect1 = GetBounds(m_Start, m_End);

            // 描くべき領域
            Rectangle rect2 = GetBounds(start, end);

            m_Start = start;
            m_End = end;
            m_Drawn = true;

            // 消去すべき領域と描くべき領域を含む領域を取得
            Rectangle rect = m_Drawn ? Rectangle.Union(rect1, rect2) : rect2;
            // A 3-pixel margin covers the pen width that straddles the bounds.
            rect.Inflate(3, 3);
            m_DrawingPanel.Invalidate(rect);
        }

        public void Erase()
        {
            // Only the area of a segment currently shown is invalidated; calling Erase again does
            // nothing.
            if (m_Drawn)
            {
                Rectangle rect = GetBounds(m_Start, m_End);
                rect.Inflate(3, 3);

                m_Drawn = false;
                m_DrawingPanel.Invalidate(rect);
            }
        }

        public void OnPaint(Graphics g)
        {
            if (m_Drawn == false)
                return;

            // The pen scales with DPI: 1.5 pixels at 96 dpi, 3 at 192.
            float rate = g.DpiX / 96f;
            using (Pen pen = new Pen(m_Color, 1.5f * rate))
            {
                pen.DashStyle = DashStyle.Dash;
                g.DrawLine(pen, m_Start, m_End);
            }
        }

        #endregion

        #region "プライベートメソッド"

        /// <summary>
        /// Normalized bounds whatever the drag direction; for example (10,5) and (4,9) give x=4,
        /// y=5, width 6, height 4.
        /// </summary>
        private static Rectangle GetBounds(Point a, Point b)
        {
            int xMin = Math.Min(a.X, b.X);
            int yMin = Math.Min(a.Y, b.Y);
            int width = Math.Abs(a.X - b.X);
            int height = Math.Abs(a.Y - b.Y);
            return new Rectangle(xMin, yMin, width, height);
        }

        #endregion
    }
}
