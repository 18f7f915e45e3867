/*
 * Shows a dashed rubber-band rectangle on a DrawingPanel during a drag. Draw normalizes the
 * corners, stores the rectangle and invalidates the area covering both the old and new frames;
 * Erase invalidates the last frame and marks it hidden. The frame itself appears only when the
 * panel's paint handler calls OnPaint, which draws the stored rectangle if it is marked as drawn.
 * All coordinates are client pixels.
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
    /// ラバーバンドクリップによる矩形描画のための処理です。
    /// </summary>
    public class RectangularRubberBand
    {
        #region "メンバ変数"

        private DrawingPanel m_DrawingPanel = null;
        private string m_ClassName = "RectangularRubberBand";
        private Rectangle m_Rectangle = new Rectangle();
        private Color m_Color = Color.Black;
        private FrameStyle m_Style = FrameStyle.Dashed;
        private bool m_Drawn = false;

        #endregion

        #region "構築・破棄"
        public RectangularRubberBand(DrawingPanel dp, Color color, FrameStyle style)
        {
            m_DrawingPanel = dp;
            m_Color = color;
            m_Style = style;
        }
        #endregion

        #region "プロパティ"

        /// <summary>
        /// クラスの名称を取得します。
        /// </summary>
        public string ClassName
        {
            get { return m_ClassName; }
        }

        /// <summary>
        /// 矩形の色を取得または設定します。
        /// </summary>
        public Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        #endregion

        #region "公開メソッド"

        /// <summary>
        /// 矩形を描画します。
        /// </summary>
        /// <param name="rectangle">描画する矩形の座標と大きさ。</param>
        public void Draw(Rectangle rectangle)
        {
            // Converts location and size into opposite corners and passes them to the corner
            // overload.
            Point start = rectangle.Location;
            Point end = new Point(start.X + rectangle.Width, start.Y + rectangle.Height);
            Draw(start, end);
        }

        /// <summary>
        /// 矩形を描画します。
        /// </summary>
        /// <param name="start">始点の座標。</param>
        /// <param name="end">終点の座標。</param>
        public void Draw(Point start, Point end)
        {
            // Normalizes the corners so dragging in any direction gives a non-negative size; for
            // example start (10,10) and end (4,20) give location (4,10) and size 6x10.
            Point point = new Point(
                Math.Min(start.X, end.X),
                Math.Min(start.Y, end.Y)
                );
            Size size = new Size(
                Math.Abs(end.X - start.X),
                Math.Abs(end.Y - start.Y)
                );
            Rectangle rect = new Rectangle(point, size);
            // The same rectangle already on screen causes no repaint.
            if (m_Drawn && (m_Rectangle == rect))
                return;

            // While a frame is shown, the union of old and new is invalidated so the old frame is
            // cleared and the new one drawn in one repaint.
            Rectangle rect2 = m_Drawn ? Rectangle.Union(m_Rectangle, rect) : rect;

            // A 3-pixel margin covers the DPI-scaled pen that straddles the edges.
            rect2.Inflate(3, 3);
            m_Rectangle = rect;
            m_Drawn = true;

            m_DrawingPanel.Invalidate(rect2);
        }

        /// <summary>
        /// 矩形を消去します。
        /// </summary>
        public void Erase()
        {
            if (m_Drawn)
            {
                // Inflating a copy leaves the stored rectangle unchanged, since Rectangle is a
                // value type.
                Rectangle tmp = m_Rectangle;
                tmp.Inflate(3, 3);

                m_Drawn = false;
                m_DrawingPanel.Invalidate(tmp);
            }
        }

        /// <summary>
        /// ラバーバンドクリップによる矩形の描画に必要な場合のみ呼出し。
        /// </summary>
        public void OnPaint(Graphics g)
        {
            if (m_Drawn == false)
                return;

            // The pen is 1.5 pixels at 96 dpi and scales in proportion to the Graphics DPI.
            float rate = g.DpiX / 96f;
            using (Pen pen = new Pen(m_Color, 1.5f * rate))
            {
                pen.DashStyle = DashStyle.Dash;
                g.DrawRectangle(pen, m_Rectangle);
            }

        }

        #endregion
    }
}
