/*
 * Geometry helpers, hit testing and registration-key handling for the drawing panel. Static
 * helpers rotate, translate and mirror points, and GetAngleBisector builds on them. The
 * GetSelected*Index methods scan one layer and return the index of the last visible, enabled
 * object under a click, with a second pass that lets a highlighted object win. ClearHighLight
 * resets highlighting across the layer collections. RK loads a key from an XML file in the user's
 * application-data folder into m_K, WK writes one back, and CK tests a key against the product
 * name with the help of GW, GR, GS and GC.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Text;

namespace SYRALIO
{
    public partial class DrawingPanel: PictureBox
    {
        #region "デリゲート"

        public delegate void ZoomedEventHandler(object sender, EventArgs e);

        public delegate void ObjectSelectedEventHandler (object sender, ObjectSelectedEventArgs e);
        public delegate void VertexPointedEventHandler(object sender, VertexPointedEventArgs e);

        public delegate void ObjectBeforeAddEventHandler(object sender, EventArgs e);
        public delegate void ObjectDrawnEventHandler(object sender, ObjectDrawnEventArgs e);
        public delegate void ObjectMovedEventHandler(object sender, ObjectMovedEventArgs e);
        public delegate void ObjectCopiedEventHandler(object sender, ObjectCopiedEventArgs e);
        public delegate void ObjectDeformedEventHandler(object sender, ObjectDeformedEventArgs e);

        public delegate void FinishTrimmingEventHandler(object sender, FinishTrimmingEventArgs e);
        public delegate void FinishMeasuringEventHandler(object sender, FinishMeasuringEventArgs e);

        public delegate void PanelFixedEventHandler(object sender, PanelFixedEventArgs e);

        #endregion

        #region "公開メソッド"

        /// <summary>
        /// 実際に走査する座標を回転した座標を取得します。
        /// </summary>
        /// <param name="point">回転前の座標。</param>
        /// <param name="center">回転中心の座標。</param>
        /// <param name="angle">回転する角度［度］。</param>
        /// <returns>回転後の座標。</returns>
        public static PointF GetRotatedPoint(PointF point, PointF center, float angle)
        {
            // A zero angle returns the input unchanged and skips the trigonometry.
            if (angle == 0)
                return point;    // 度数法が0度の場合はそのまま渡す。

            double x = point.X;
            double y = point.Y;
            x -= center.X;
            y -= center.Y;

            //ラジアン単位にする
            double radian = Math.PI * angle / 180.0;
            double ss = Math.Sin(radian);
            double cc = Math.Cos(radian);
            // Exact sine and cosine values for 180, 90 and -90 degrees keep results exact, where
            // Math.Cos of 90 degrees would otherwise leave a tiny nonzero residue.
            if (angle == 180)
            {
                ss = 0;
                cc = -1;
            }
            else if (angle == 90)
            {
                ss = 1;
                cc = 0;
            }
            else if (angle == -90)
            {
                ss = -1;
                cc = 0;
            }

            //座標を回転させる
            double tmpX = x * cc - y * ss;
            double tmpY = y * cc + x * ss;

            tmpX += center.X;
            tmpY += center.Y;

            PointF ptRetVal =  new PointF((float)tmpX, (float)tmpY);

            return ptRetVal;
        }

        /// <summary>
        /// 座標群を回転した座標を取得します。
        /// </summary>
        /// <param name="points">回転前の座標群。</param>
        /// <param name="center">回転中心の座標。</param>
        /// <param name="angle">回転する角度［度］。</param>
        /// <returns>回転後の座標群。</returns>
        public static PointF[] GetRotatedPoint(PointF[] points, PointF center, float angle)
        {
            // Each point is rotated on its own into a new array the same length as the input.
            PointF[] retVal = new PointF[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                retVal[i] = GetRotatedPoint(points[i], center, angle);
            }
            return retVal;
        }

        /// <summary>
        /// 座標群を移動した座標を取得します。
        /// </summary>
        /// <param name="points">移動前の座標群。</param>
        /// <param name="x">X方向の移動量。</param>
        /// <param name="y">Y方向の移動量。</param>
        /// <returns>移動後の座標群。</returns>
        public static PointF[] GetMovedPoint(PointF[] points, float x, float y)
        {
            // Adds the same offset to every point and returns a new array.
            PointF[] retVal = new PointF[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                retVal[i] = new PointF(points[i].X + x, points[i].Y + y);
            }
            return retVal;
        }

        /// <summary>
        /// 縦横を入れ替えた矩形を取得します。
        /// </summary>
        /// <param name="rect">回転前の矩形。</param>
        /// <returns>縦横を入れ替えた矩形。</returns>
        public static RectangleF SwapRectangle(RectangleF rect)
        {
            // The center is found by subtracting half the height from Y, so rect.Y is treated as
            // the top edge with Y growing upward. For example rect (0,10,4,2) has center (2,9) and
            // yields top-left (1,11) with size 2x4: the same center, with width and height
            // swapped.
            PointF center = new PointF(rect.X + rect.Width / 2, rect.Y - rect.Height / 2);
            PointF pt = new PointF(center.X - rect.Height / 2, center.Y + rect.Width / 2);
            SizeF size = new SizeF(rect.Height, rect.Width);
            RectangleF retVal = new RectangleF(pt, size);
            return retVal;
        }

        /// <summary>
        /// Returns a segment of the given length that starts at the intersection of the two lines
        /// and runs along the bisecting direction, or null when GetCrossPoint reports no
        /// intersection.
        /// </summary>
        public LineObject GetAngleBisector(LineObject line1, LineObject line2, float length)
        {
            // 交点を取る
            PointF cp = line1.GetCrossPoint(line2, true);
            // GetCrossPoint signals no intersection with a NaN X coordinate.
            if (float.IsNaN(cp.X))
                return null;

            // 使用する線分を交点を始めに持つように並べ替え、交点が線分の始点になるように作り変えた線分のクローンを作る
            LineObject line1r = line1.Clone();
            LineObject line2r = line2.Clone();
            // When the crossing point is neither endpoint, the line is rebuilt from the endpoint
            // farther from cp to cp, so its angle is measured along the part that leaves the
            // crossing. If cp already is an endpoint, the clone is used unchanged.
            if ((line1r.Start != cp) && (line1r.End != cp))
            {
                if (GetDistanceFromPointToPoint(cp, line1.Start) < GetDistanceFromPointToPoint(cp, line1.End))
                    line1r = new LineObject(line1.End, cp);
                else
                    line1r = new LineObject(line1.Start, cp);
            }
            if ((line2r.Start != cp) && (line2r.End != cp))
            {
                if (GetDistanceFromPointToPoint(cp, line2.Start) < GetDistanceFromPointToPoint(cp, line2.End))
                    line2r = new LineObject(line2.End, cp);
                else
                    line2r = new LineObject(line2.Start, cp);
            }

            // 作り変えた線分の角度を調べる
            float angle1 = line1r.GetAngle(cp);
            float angle2 = line2r.GetAngle(cp);

            // 二等分線は単純に角度の差を二分の一する
            float angleBisector = 0;
            // Half the difference is added to the smaller angle. When the difference exceeds 180,
            // 180 is added to take the bisector of the narrower side. For example 100 and 20 give
            // 60, while 350 and 10 give 10 + 170 + 180 = 360.
            if (angle1 > angle2)
            {
                if (angle1 - angle2 <= 180)
                    angleBisector = angle2 + (angle1 - angle2) / 2f;
                else
                    angleBisector = angle2 + (angle1 - angle2) / 2f + 180;
            }
            else
            {
                if (angle2 - angle1 <= 180)
                    angleBisector = angle1 + (angle2 - angle1) / 2f;
                else
                    angleBisector = angle1 + (angle2 - angle1) / 2f + 180;
            }
            // A single wrap; a value of exactly 360 stays 360, which points the same way as 0.
            if (angleBisector > 360)
                angleBisector -= 360;

            // 計算を簡単にするために、横向きのベクトルを角度だけ回して考える
            PointF st = cp;
            // A horizontal vector of the requested length from cp is rotated to the bisector angle
            // to form the endpoint.
            PointF en = new PointF(cp.X + length, cp.Y);
            en = GetRotatedPoint(en, cp, angleBisector);

            // 回り切った線分だけ返す
            return new LineObject(st, en);
        }

        /// <summary>
        /// 中点の座標を取得します。
        /// </summary>
        /// <param name="p1">始点の座標。</param>
        /// <param name="p2">終点の座標。</param>
        /// <returns>中点の座標。</returns>
        public static PointF GetMidPoint(PointF p1, PointF p2)
        {
            return new PointF((p1.X + p2.X) / 2f, (p1.Y + p2.Y) / 2f);
        }

        /// <summary>
        /// 射影した座標を返す（線分ないで射影）
        /// 恒等変換はpの座標を返す 
        /// </summary>
        public static PointF GetInverted(PointF p, LineObject line)
        { 
            // A null line is treated as the identity and returns p.
            if (line == null)
                return p;

            float x = p.X;
            float y = p.Y;

            // Mirrors across the line: for a horizontal line y becomes 2*Start.Y - y, so with the
            // line at y=5 a point at y=8 maps to y=2. Lines that are neither horizontal nor
            // vertical leave p unchanged.
            if (line.IsHorizontal)  //水平線の場合
            {
                y -= line.Start.Y;
                y = -y;
                y += line.Start.Y;
            } 
            else if (line.IsVertical) //垂直線の場合
            {
                x -= line.Start.X;
                x = -x;
                x += line.Start.X;
            }                               

            return new PointF(x, y);
        }

        #endregion

        #region "private"

        /// <summary>
        /// 選択された矩形オブジェクトのインデックスを取得します。
        /// </summary>
        /// <param name="point">クリックされた位置。</param>
        /// <returns>矩形オブジェクトのインデックス。見つからない場合は -1 を返します。</returns>
        private int GetSelectedRectangleIndex(PointF point)
        {
            int indexRetVal = -1;
            // A hidden or disabled layer yields -1 without testing any object.
            if ((m_Rectangles.Visible == false) || (m_Rectangles.Enabled == false))
                return indexRetVal;

            // ハイライト中のオブジェクトがあるかどうか
            bool isExistHighLight = false;
            // Later matches overwrite earlier ones, so the highest index under the point wins.
            for (int i = 0; i < m_Rectangles.Count; i++)
            {
                RectangleObject ro = m_Rectangles[i];
                if ((ro.Visible == false) || (ro.Enabled == false))
                    continue;

                if (ro.HighLight)
                    isExistHighLight = true;

                if (IsInside(point, ro.Rectangle))
                    indexRetVal = i;
            }

            // ハイライト中のオブジェクトがある場合、ハイライト中のオブジェクトのみを判定対象にする
            if (isExistHighLight)
            {
                for (int i = 0; i < m_Rectangles.Count; i++)
                {
                    RectangleObject ro = m_Rectangles[i];
                    if ((ro.Visible == false) || (ro.Enabled == false))
                        continue;

                    if (ro.HighLight)
                    {
                        if (IsInside(point, ro.Rectangle))
                            indexRetVal = i;
                    }
                }
            }

            return indexRetVal;
        }

        /// <summary>
        /// 選択された多角形オブジェクトのインデックスを取得します。
        /// </summary>
        /// <param name="point">クリックされた位置。</param>
        /// <returns>多角形オブジェクトのインデックス。見つからない場合は -1 を返します。</returns>
        private int GetSelectedPolygonIndex(PointF point)
        {
            int indexRetVal = -1;
            // A hidden or disabled polygon layer yields -1.
            if ((m_Polygons.Visible == false) || (m_Polygons.Enabled == false))
                return indexRetVal;

            // ハイライト中のオブジェクトがあるかどうか
            bool isExistHighLight = false;
            for (int i = 0; i < m_Polygons.Count; i++)
            {
                PolygonObject po = m_Polygons[i];
                if ((po.Visible == false) || (po.Enabled == false))
                    continue;

                if (po.HighLight)
                    isExistHighLight = true;

                // Tests against the polygon's vertex list; the highest matching index wins.
                if (IsInside(point, po.Points))
                    indexRetVal = i;
            }

            // ハイライト中のオブジェクトがある場合、ハイライト中のオブジェクトのみを判定対象にする
            if (isExistHighLight)
            {
                for (int i = 0; i < m_Polygons.Count; i++)
                {
                    PolygonObject po = m_Polygons[i];
                    if ((po.Visible == false) || (po.Enabled == false))
                        continue;

                    if (po.HighLight)
                    {
                        if (IsInside(point, po.Points))
                            indexRetVal = i;
                    }
                }
            }

            return indexRetVal;
        }

        /// <summary>
        /// 選択された文字列オブジェクトのインデックスを取得します。
        /// </summary>
        /// <param name="point">クリックされた位置。</param>
        /// <returns>文字列オブジェクトのインデックス。見つからない場合は -1 を返します。</returns>
        private int GetSelectedStringIndex(PointF point)
        {
            int indexRetVal = -1;
            if ((m_Strings.Visible == false) || (m_Strings.Enabled == false))
                return indexRetVal;

            // ハイライト中のオブジェクトがあるかどうか
            bool isExistHighLight = false;
            // A Graphics object is needed to measure text; it is disposed at the end of the
            // method.
            Graphics g = CreateGraphics();
            for (int i = 0; i < m_Strings.Count; i++)
            {
                if ((m_Strings[i].Visible == false) || (m_Strings[i].Enabled == false))
                    continue;

                if (m_Strings[i].HighLight)
                    isExistHighLight = true;

                // The text size is measured in screen units and converted to world units with
                // ConvertToWcs.
                Size sizeSc = m_Strings[i].GetSize(g);
                RectangleF rect;
                // For any nonzero Angle the width and height are swapped and the top-left Y is
                // shifted by the swapped height, so the box matches text turned on its side.
                if (m_Strings[i].Angle == 0)
                {
                    SizeF size = ConvertToWcs(new Size(sizeSc.Width, sizeSc.Height));
                    PointF pt = m_Strings[i].LeftTop;
                    rect = new RectangleF(pt, size);
                }
                else
                {
                    SizeF size = ConvertToWcs(new Size(sizeSc.Height, sizeSc.Width));
                    PointF pt = m_Strings[i].LeftTop;
                    pt.Y += size.Height;
                    rect = new RectangleF(pt, size);
                }

                if (IsInside(point, rect))
                    indexRetVal = i;
            }

            // ハイライト中のオブジェクトがある場合、ハイライト中のオブジェクトのみを判定対象にする
            if (isExistHighLight)
            {
                for (int i = 0; i < m_Strings.Count; i++)
                {
                    if ((m_Strings[i].Visible == false) || (m_Strings[i].Enabled == false))
                        continue;

                    if (m_Strings[i].HighLight)
                    {
                        // 文字列の境界矩形を求める
                        Size sizeSc = m_Strings[i].GetSize(g);
                        RectangleF rect;
                        if (m_Strings[i].Angle == 0)
                        {
                            SizeF size = ConvertToWcs(new Size(sizeSc.Width, sizeSc.Height));
                            PointF pt = m_Strings[i].LeftTop;
                            rect = new RectangleF(pt, size);
                        }
                        else
                        {
                            SizeF size = ConvertToWcs(new Size(sizeSc.Height, sizeSc.Width));
                            PointF pt = m_Strings[i].LeftTop;
                            pt.Y += size.Height;
                            rect = new RectangleF(pt, size);
                        }

                        if (IsInside(point, rect))
                            indexRetVal = i;
                    }
                }
            }
            g.Dispose();

            return indexRetVal;
        }

        /// <summary>
        /// 選択された寸法オブジェクトのインデックスを取得します。
        /// </summary>
        /// <param name="point">クリックされた位置。</param>
        /// <returns>寸法オブジェクトのインデックス。見つからない場合は -1 を返します。</returns>
        private int GetSelectedDimensionIndex(PointF point)
        {
            int indexRetVal = -1;
            if ((m_Dimensions.Visible == false) || (m_Dimensions.Enabled == false))
                return indexRetVal;

            // ハイライト中のオブジェクトがあるかどうか
            bool isExistHighLight = false;
            // Picks the dimension whose DimLine is nearest, and only if it lies closer than
            // m_MaxDistance. Because the comparison is strict, the earlier index wins a tie.
            float distTmp = float.MaxValue;
            for (int i = 0; i < m_Dimensions.Count; i++)
            {
                DimensionObject dim = m_Dimensions[i];
                if ((dim.Visible == false) || (dim.Enabled == false))
                    continue;

                if (dim.HighLight)
                    isExistHighLight = true;

                float dist = GetDistanceFromPointToLine(point, dim.DimLine);
                if ((dist < m_MaxDistance) && (dist < distTmp))
                {
                    distTmp = dist;
                    indexRetVal = i;
                }
            }

            // ハイライト中のオブジェクトがある場合、ハイライト中のオブジェクトのみを判定対象にする
            if (isExistHighLight)
            {
                for (int i = 0; i < m_Dimensions.Count; i++)
                {
                    DimensionObject dim = m_Dimensions[i];
                    if ((dim.Visible == false) || (dim.Enabled == false))
                        continue;

                    if (dim.HighLight)
                    {
                        float dist = GetDistanceFromPointToLine(point, dim.DimLine);
                        // A highlighted dimension replaces the result only when its distance
                        // equals the best distance found, that is, when it ties the nearest line.
                        if (dist == distTmp)
                            indexRetVal = i;
                    }
                }
            }

            return indexRetVal;
        }

        /// <summary>
        /// 選択された表オブジェクトのインデックスを取得します。
        /// </summary>
        /// <param name="point">クリックされた位置。</param>
        /// <returns>表オブジェクトのインデックス。見つからない場合は -1 を返します。</returns>
        private int GetSelectedTableIndex(PointF point)
        {
            int indexRetVal = -1;
            // A hidden or disabled table layer yields -1.
            if ((m_Tables.Visible == false) || (m_Tables.Enabled == false))
                return indexRetVal;

            // ハイライト中のオブジェクトがあるかどうか
            bool isExistHighLight = false;
            for (int i = 0; i < m_Tables.Count; i++)
            {
                TableObject to = m_Tables[i];
                if ((to.Visible == false) || (to.Enabled == false))
                    continue;

                if (to.HighLight)
                    isExistHighLight = true;

                // Tables are hit-tested by their bounding Rectangle, with the highest matching
                // index winning.
                if (IsInside(point, to.Rectangle))
                    indexRetVal = i;
            }

            // ハイライト中のオブジェクトがある場合、ハイライト中のオブジェクトのみを判定対象にする
            if (isExistHighLight)
            {
                for (int i = 0; i < m_Tables.Count; i++)
                {
                    TableObject to = m_Tables[i];
                    if ((to.Visible == false) || (to.Enabled == false))
                        continue;

                    if (to.HighLight)
                    {
                        if (IsInside(point, to.Rectangle))
                            indexRetVal = i;
                    }
                }
            }

            return indexRetVal;
        }

        /// <summary>
        /// 選択された多角形オブジェクト郡を取得します。
        /// </summary>
        /// <param name="point">クリックされた位置。</param>
        /// <returns>選択された多角形オブジェクト郡。</returns>
        private List<PolygonObject> GetSelectedPolygons(PointF point, float max = 200)
        {
            // Unlike the index lookups, this collects every visible, enabled polygon with any side
            // closer than max (200 by default) to the point. Only the layer's Visible flag is
            // checked, not its Enabled flag.
            List<PolygonObject> listRetVal = new List<PolygonObject>();
            if (m_Polygons.Visible == false)
                return listRetVal;

            for (int i = 0; i < m_Polygons.Count; i++)
            {
                PolygonObject po = m_Polygons[i];
                if ((po.Visible == false) || (po.Enabled == false))
                    continue;

                for (int j = 0; j < po.Side.Length; j++)
                {
                    LineObject side = po.Side[j];
                    float dist = GetDistanceFromPtoL(point, side);
                    if (dist < max)
                    {
                        listRetVal.Add(po);
                        // Stops at the first close side, so each polygon is added at most once.
                        break;
                    }
                }
            }

            return listRetVal;
        }


        /// <summary>
        /// 指定した座標が矩形オブジェクトの内側かどうか。
        /// </summary>
        /// <param name="point">確認する座標。</param>
        /// <param name="rect">矩形オブジェクトの領域。</param>
        /// <returns>内側なら true を返します。</returns>
        private bool IsInside(PointF point, RectangleF rectangle)
        {
            // The corners run downward from Top by Height, matching the Y-up world coordinates
            // used elsewhere, and are tested as a four-point polygon.
            PointF[] pointArray = new PointF[4];
            pointArray[0].X = rectangle.Left;
            pointArray[0].Y = rectangle.Top;
            pointArray[1].X = rectangle.Left + rectangle.Width;
            pointArray[1].Y = rectangle.Top;
            pointArray[2].X = rectangle.Left + rectangle.Width;
            pointArray[2].Y = rectangle.Top - rectangle.Height;
            pointArray[3].X = rectangle.Left;
            pointArray[3].Y = rectangle.Top - rectangle.Height;

            PolygonObject polygon = new PolygonObject(pointArray);
            return polygon.IsInside(point);
        }

        /// <summary>
        /// 指定した座標が多角形オブジェクトの内側かどうか。
        /// </summary>
        /// <param name="point">確認する座標。</param>
        /// <param name="points">多角形オブジェクトを構成する座標群。</param>
        /// <returns>内側なら true を返します。</returns>
        private bool IsInside(PointF point, PointF[] points)
        {
            // Delegates the inside test to a temporary PolygonObject built from the points.
            PolygonObject polygon = new PolygonObject(points);
            return polygon.IsInside(point);
        }

        /// <summary>
        /// 線分の長さを取得します。
        /// </summary>
        /// <param name="p1">始点の座標。</param>
        /// <param name="p2">終点の座標。</param>
        /// <returns>線分の長さ。</returns>
        private float GetLineLength(PointF p1, PointF p2)
        {
            // Euclidean distance; for example (0,0) to (3,4) gives 5.
            double dTmp = Math.Pow(p2.X - p1.X, 2) + Math.Pow(p2.Y - p1.Y, 2);
            double d = Math.Sqrt(dTmp);
            return (float)d;
        }

        #endregion

        #region "公開メソッド"

        /// <summary>
        /// Walks each layer collection and sets HighLight to false on every object that currently
        /// has it set; objects not highlighted are not assigned.
        /// </summary>
        public void ClearHighLight()
        {
            for (int i = 0; i < m_BaseLines.Count; i++)
            {
                if(m_BaseLines[i].HighLight)
                    m_BaseLines[i].HighLight = false;
            }
            
            for (int i = 0; i < m_Points.Count; i++)
            {
                if (m_Points[i].HighLight)
                    m_Points[i].HighLight = false;
            }

            for (int i = 0; i < m_Lines.Count; i++)
            {
                if (m_Lines[i].HighLight)
                    m_Lines[i].HighLight = false;
            }

            for (int i = 0; i < m_Polylines.Count; i++)
            {
                if (m_Polylines[i].HighLight)
                    m_Polylines[i].HighLight = false;
            }

            for (int i = 0; i < m_Circles.Count; i++)
            {
                if (m_Circles[i].HighLight)
                    m_Circles[i].HighLight = false;
            }

            for (int i = 0; i < m_Arcs.Count; i++)
            {
                if (m_Arcs[i].HighLight)
                    m_Arcs[i].HighLight = false;
            }
            for (int i = 0; i < m_Rectangles.Count; i++)
            {
                if (m_Rectangles[i].HighLight)
                    m_Rectangles[i].HighLight = false;
            }

            for (int i = 0; i < m_Polygons.Count; i++)
            {
                if (m_Polygons[i].HighLight)
                    m_Polygons[i].HighLight = false;
            }

            for (int i = 0; i < m_Strings.Count; i++)
            {
                if (m_Strings[i].HighLight)
                    m_Strings[i].HighLight = false;
            }

            for (int i = 0; i < m_Dimensions.Count; i++)
            {
                if (m_Dimensions[i].HighLight)
                    m_Dimensions[i].HighLight = false;
            }

            for (int i = 0; i < m_Tables.Count; i++)
            {
                if (m_Tables[i].HighLight)
                    m_Tables[i].HighLight = false;
            }
        }

        #endregion

        #region "ライセンス関係"

        /// <summary>
        /// 設定ファイルからパネルの登録キーを読み込みます。
        /// </summary>
        private void RK()
        {
            // Reads <ApplicationData>\DpLic\<ProductName>.xml. If the file is missing, or has no
            // License row for this product, m_K is left as it was.
            DataSet dsLcs = null;
            DataTable dtLcs = null;
            FileStream fs = null;
            XmlTextReader xtr = null;

            try
            {
                // アプリの名前
                string appName = Application.ProductName;

                // XMLファイルのパス
                string xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\DpLic\\" + appName + ".xml";

                // ディレクトリがなければ作成
                string directoryName = Path.GetDirectoryName(xmlPath);
                // The folder is created even though this method only reads.
                if (Directory.Exists(directoryName) == false)
                    Directory.CreateDirectory(directoryName);

                dsLcs = new DataSet("Dp");

                if (File.Exists(xmlPath))
                {
                    // LICの読み込み
                    fs = new FileStream(xmlPath, FileMode.Open);
                    xtr = new XmlTextReader(fs);
                    // DTD processing is prohibited before the DataSet reads the XML.
                    xtr.DtdProcessing = DtdProcessing.Prohibit;
                    dsLcs.ReadXml(xtr);
                    xtr.Close();
                    fs.Close();

                    // 対象アプリの検索
                    if (dsLcs.Tables.Contains("License"))
                    {
                        dtLcs = dsLcs.Tables["License"];
                        // Single quotes in the product name are doubled so the DataTable filter
                        // expression stays well formed.
                        string whereStmt = "AppName = '" + appName.Replace("'", "''") + "'";
                        DataRow[] rows = dtLcs.Select(whereStmt, "", DataViewRowState.CurrentRows);
                        if (rows.Length > 0)
                        {
                            // The first matching row's Key is used.
                            m_K = rows[0]["Key"].ToString();
                            return;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure is rethrown as an ApplicationException that carries only the
                // original message.
                throw new ApplicationException(ex.Message);
            }
        }

        /// <summary>
        /// 設定ファイルにパネルの登録キーを書き込みます。
        /// </summary>
        /// <param name="k">登録キー。</param>
        private void WK(string k)
        {
            // Loads the same XML file if it exists, updates or adds the row for this product, then
            // rewrites the whole file.
            DataSet dsLcs = null;
            DataTable dtLcs = null;
            DataColumn dcLcs = null;
            FileStream fs = null;
            XmlTextReader xtr = null;
            XmlTextWriter xtw = null;

            try
            {
                // アプリの名前
                string appName = Application.ProductName;

                // XMLファイルのパス
                string xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\DpLic\\" + appName + ".xml";

                // ディレクトリがなければ作成
                string directoryName = Path.GetDirectoryName(xmlPath);
                if (Directory.Exists(directoryName) == false)
                    Directory.CreateDirectory(directoryName);

                dsLcs = new DataSet("Dp");

                if (File.Exists(xmlPath))
                {
                    // LICを読み込み
                    fs = new FileStream(xmlPath, FileMode.Open);
                    xtr = new XmlTextReader(fs);
                    xtr.DtdProcessing = DtdProcessing.Prohibit;
                    dsLcs.ReadXml(xtr);
                    xtr.Close();
                    fs.Close();

                    // 対象アプリの検索
                    if (dsLcs.Tables.Contains("License"))
                    {
                        dtLcs = dsLcs.Tables["License"];
                        string whereStmt = "AppName = '" + appName.Replace("'", "''") + "'";
                        DataRow[] rows = dtLcs.Select(whereStmt, "", DataViewRowState.CurrentRows);
                        // With no row for this product a new row is appended; otherwise only the
                        // first match's Key is replaced.
                        if (rows.Length == 0)
                        {
                            DataRow drNew = dtLcs.NewRow();
                            drNew["AppName"] = appName;
                            drNew["Key"] = k;
                            dtLcs.Rows.Add(drNew);
                        }
                        else
                        {
                            rows[0]["Key"] = k;
                        }
                    }
                }

                // テーブルがなければ作成
                if (dtLcs == null)
                {
                    dtLcs = new DataTable("License");

                    dcLcs = new DataColumn("AppName", typeof(string));
                    dtLcs.Columns.Add(dcLcs);
                    dcLcs = new DataColumn("Key", typeof(string));
                    dtLcs.Columns.Add(dcLcs);

                    DataRow drNew = dtLcs.NewRow();
                    drNew["AppName"] = appName;
                    drNew["Key"] = k;
                    dtLcs.Rows.Add(drNew);
                }

                // アプリデータのセットを更新
                if (dsLcs.Tables.Contains("License") == false)
                    dsLcs.Tables.Add(dtLcs);

                // 保存
                fs = new FileStream(xmlPath, FileMode.Create);
                xtw = new XmlTextWriter(fs, Encoding.GetEncoding("Shift-JIS"));
                xtw.Formatting = Formatting.Indented;
                xtw.WriteStartDocument();
                dsLcs.WriteXml(xtw);

                xtw.Close();
                fs.Close();

            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message);
            }
            finally
            {
                // Releases whatever was created or opened, whether or not the try block succeeded.
                if (dsLcs != null)
                    dsLcs.Dispose();

                if (dtLcs != null)
                    dtLcs.Dispose();

                if (dcLcs != null)
                    dcLcs.Dispose();

                if (fs != null)
                    fs.Close();

                if (xtw != null)
                    if (xtw.WriteState != WriteState.Closed)
                        xtw.Close();

                if (xtr != null)
                    if(xtr.ReadState != ReadState.Closed)
                        xtr.Close();
            }
        }

        /// <summary>
        /// パネルの登録キーをチェックします。
        /// </summary>
        /// <param name="k">登録キー。</param>
        /// <returns>登録キーが合っていれば true を返します。</returns>
        private bool CK(string k)
        {
            // An empty key fails at once.
            if (k == string.Empty)
                return false;

            // 大文字にする
            string appName = Application.ProductName.ToUpper();

            // アプリ名の長さを20バイトまで補う
            string appNameAdd = "PLACEHOLDER-PADDING_";
            // The padding is cut to 20 minus the name length; names longer than 20 characters keep
            // the whole padding string.
            if (appName.Length <= 20)
                appNameAdd = appNameAdd.Substring(0, 20 - appName.Length);

            // 先頭1文字は破棄
            string s = k.Substring(0, 1);
            string t = k.Substring(1);

            // 文字列を逆にする
            string r = GW(t);
            string a = GR(r);

            // 暗号強化
            int n = appName.Length + 10;

            char[] c = a.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                c[i] = GS(c[i], -n);
            }
            a = new string(c);

            // アプリ名を補った文字を除く
            string decodedKey = a.Replace(appNameAdd, string.Empty);

            return (decodedKey == appName);  //登録キーをチェック

        }

        //現在からｎ分ずらせた文字を返す
        private char GS(char c, int n)
        {
            // Finds c in the GC table and returns the entry n positions away, with one wrap in
            // either direction, so the index stays in range only while n is at most the table
            // length. For example index 2 shifted by -15 gives -13, which wraps to 25. Characters
            // not in the table return '-'.
            char[] letter = GC();  //ラテン文字を用意
            for (int i = 0; i < letter.Length; i++)
            {
                if (c == letter[i])
                {
                    int j = i + n;
                    if (j < 0)
                        j = j + letter.Length;
                    if (j > letter.Length - 1)
                        j = j - letter.Length;
                    return letter[j];
                }
            }

            return '-';
        }

        //文字列を逆転して返す
        private string GR(string s)
        {
            // Reverses the characters; for example "ABC" becomes "CBA".
            char[] c = s.ToCharArray();
            char[] temp = new char[c.Length];

            for (int i = 0; i < temp.Length; i++)
            {
                temp[i] = c[c.Length - 1 - i];
            }

            return new string(temp);
        }

        // 文字列を位置を入れ替える
        private string GW(string s)
        {

            // Swaps the two halves and keeps a middle character in place for odd lengths. For
            // example "ABCDE" gives st="AB", ctr="C", en="DE", producing "DECAB"; "ABCD" gives
            // "CDAB".
            int r = s.Length / 2;
            string st = s.Substring(0, r);
            string ctr = string.Empty;
            string en = s.Substring(r);

            if ((s.Length % 2) != 0)
            {
                ctr = s.Substring(r, 1);
                en = s.Substring(r + 1);
            }
            string news = en + ctr + st;

            return news;
        }

        private char[] GC()
        {
            // The 38-entry character table that GS shifts within; each character's position
            // decides the result of a shift.
            char[] s = new char[38];

            s[0] = '0';
            s[1] = '1';
            s[2] = '2';
            s[3] = '3';
            s[4] = '4';
            s[5] = '5';
            s[6] = '6';
            s[7] = '7';
            s[8] = '8';
            s[9] = '9';
            s[10] = 'A';
            s[11] = 'B';
            s[12] = 'C';
            s[13] = 'D';
            s[14] = 'E';
            s[15] = 'F';
            s[16] = 'G';
            s[17] = 'H';
            s[18] = 'I';
            s[19] = 'J';
            s[20] = 'K';
            s[21] = 'L';
            s[22] = 'M';
            s[23] = 'N';
            s[N_OF_GRID] = 'O';
            s[25] = 'P';
            s[26] = 'Q';
            s[27] = 'R';
            s[28] = 'S';
            s[29] = 'T';
            s[30] = 'U';
            s[31] = 'V';
            s[32] = 'W';
            s[33] = 'X';
            s[34] = 'Y';
            s[35] = 'Z';
            s[36] = '-';
            s[37] = '_';

            return s;
        }
        #endregion
    }
}
