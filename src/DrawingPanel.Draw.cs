using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SYRALIO
{
    public partial class DrawingPanel : PictureBox
    {
        #region Draw Routines

        /// <summary>
        /// Draws visible polygons on the requested layers, in their own colours: fill or hatch
        /// first, then the cross lines, and the outline on top. A null layer list means all layers.
        /// </summary>
        private void DrawPolygons(Graphics g, string[] layer = null)
        {
            if (m_Polygons.Count == 0 || !m_Polygons.Visible) return;

            Pen pen = new Pen(m_Polygons.Color, m_Polygons.Width);
            Pen penCross = new Pen(m_Polygons.CrossColor, m_Polygons.CrossWidth);
            SolidBrush sbrush = new SolidBrush(m_Polygons.FillColor);

            for (int j = 0; j < m_Polygons.Count; j++)
            {
                PolygonObject polygon = m_Polygons[j];
                if (polygon.Visible && polygon.Points.Length > 2)
                {
                    if (layer == null || layer.Contains(polygon.Layer))
                    {
                        Point[] pts = ConvertToUcs(polygon.Points);

                        // Fill takes priority over hatching, as for rectangles.
                        if (polygon.IsFill)
                        {
                            sbrush.Color = polygon.FillColor;
                            g.FillPolygon(sbrush, pts);
                        }
                        else if (polygon.IsHatching)
                        {
                            using (HatchBrush hb = new HatchBrush(polygon.HatchingStyle, polygon.HatchingForeColor, polygon.HatchingBackColor))
                                g.FillPolygon(hb, pts);
                        }

                        if (polygon.ShowCrossLine)
                        {
                            penCross.Color = polygon.CrossColor;
                            penCross.Width = polygon.CrossWidth;
                            penCross.DashStyle = polygon.CrossStyle;
                            SetDashPattern(penCross);
                            DrawPolygonCrossLines(g, penCross, polygon);
                        }

                        // The outline is drawn last so that fill and cross lines never cover it.
                        pen.Color = polygon.Color;
                        pen.Width = polygon.Width;
                        pen.DashStyle = polygon.Style;
                        SetDashPattern(pen);
                        g.DrawPolygon(pen, pts);
                    }
                }
            }

            pen.Dispose();
            penCross.Dispose();
            sbrush.Dispose();
        }

        /// <summary>
        /// Draws guide polygons without any layer filter, fill or custom dash pattern. Like the
        /// guide rectangles, the colour comes from the collection and width and style from each
        /// polygon; the outline is drawn first, then the cross lines.
        /// </summary>
        private void DrawGuidePolygons(Graphics g)
        {
            if (m_GuidePolygons.Count == 0 || !m_GuidePolygons.Visible) return;

            Pen pen = new Pen(m_GuidePolygons.Color, m_GuidePolygons.Width);
            Pen penCross = new Pen(m_GuidePolygons.Color, m_GuidePolygons.CrossWidth);

            for (int j = 0; j < m_GuidePolygons.Count; j++)
            {
                PolygonObject polygon = m_GuidePolygons[j];
                if (polygon.Visible && polygon.Points.Length > 2)
                {
                    pen.Width = polygon.Width;
                    pen.DashStyle = polygon.Style;
                    g.DrawPolygon(pen, ConvertToUcs(polygon.Points));

                    if (polygon.ShowCrossLine)
                    {
                        penCross.Width = polygon.CrossWidth;
                        penCross.DashStyle = polygon.CrossStyle;
                        DrawPolygonCrossLines(g, penCross, polygon);
                    }
                }
            }

            pen.Dispose();
            penCross.Dispose();
        }

        /// <summary>
        /// Draws visible strings on the requested layers in their own colours.
        /// </summary>
        private void DrawStrings(Graphics g, string[] layer = null)
        {
            if (m_Strings.Count == 0 || !m_Strings.Visible) return;

            SolidBrush br = new SolidBrush(m_Strings.Color);
            for (int i = 0; i < m_Strings.Count; i++)
            {
                if (m_Strings[i].Visible)
                {
                    if (layer == null || layer.Contains(m_Strings[i].Layer))
                    {
                        br.Color = m_Strings[i].Color;
                        DrawStringObject(g, m_Strings[i], br);
                    }
                }
            }
            // Each string leaves its rotation set; it is cleared for the routines drawn next.
            g.ResetTransform();
            br.Dispose();
        }

        /// <summary>
        /// Draws guide strings without any layer filter, all in the guide colour.
        /// </summary>
        private void DrawGuideStrings(Graphics g)
        {
            if (m_GuideStrings.Count == 0 || !m_GuideStrings.Visible) return;

            SolidBrush br = new SolidBrush(m_GuideColor);
            for (int i = 0; i < m_GuideStrings.Count; i++)
            {
                if (m_GuideStrings[i].Visible) DrawStringObject(g, m_GuideStrings[i], br);
            }
            g.ResetTransform();
            br.Dispose();
        }

        /// <summary>
        /// Draws visible dimensions on the requested layers in their own colours: the dimension
        /// line, the two extension lines, the text and the end shapes, in a frame translated to
        /// Start and rotated along the measured segment.
        /// </summary>
        private void DrawDimensions(Graphics g, string[] layer = null)
        {
            if (m_Dimensions.Count == 0 || !m_Dimensions.Visible) return;

            Pen pen = new Pen(m_Dimensions.Color, m_Dimensions.Width);
            SolidBrush br = new SolidBrush(m_Dimensions.Color);
            for (int i = 0; i < m_Dimensions.Count; i++)
            {
                DimensionObject dim = m_Dimensions[i];
                if (!dim.Visible) continue;
                if (layer != null && !layer.Contains(dim.Layer)) continue;

                pen.Color = dim.Color;
                pen.Width = dim.Width;
                pen.DashStyle = dim.Style;
                SetDashPattern(pen);
                br.Color = dim.Color;

                string text = dim.Text;
                float offset = dim.Offset;
                float extLength = dim.ExtLength;
                Size startSize = ConvertToUcs(dim.StartSize);
                Size endSize = ConvertToUcs(dim.EndSize);
                Font fnt = dim.Font;
                if (m_ZoomingRatio != 1) fnt = new Font(fnt.Name, m_ZoomingRatio * fnt.Size);
                SizeF sizef = g.MeasureString(text, fnt);
                Size textsize = new Size((int)sizef.Width, (int)sizef.Height);
                LineObject dt = new LineObject(dim.Start, dim.End);
                float length = dt.GetLength();
                Point npos = ConvertToUcs(dim.Start);
                g.TranslateTransform(npos.X, npos.Y);
                float angle = dt.GetAngle();
                if (angle != 0) g.RotateTransform(-angle);

                // The None and Left layouts put the dimension line on the -Y side.
                int side = (dim.Layout == DimLayoutEnum.None || dim.Layout == DimLayoutEnum.Left) ? -1 : 1;
                Point p1 = new Point(0, side * ConvertToUcs(offset + extLength));
                Point p2 = new Point(ConvertToUcs(length), side * ConvertToUcs(offset + extLength));
                Point p3 = new Point(0, side * ConvertToUcs(offset));
                Point p4 = new Point(ConvertToUcs(length), side * ConvertToUcs(offset));
                Point m = new Point(p2.X / 2, p1.Y);
                Point t = new Point(m.X - textsize.Width / 2, m.Y - textsize.Height);
                if (dim.TextLocation == DimTextLocationEnum.Below) t = new Point(m.X - textsize.Width / 2, m.Y + textsize.Height);

                g.DrawLine(pen, p1, p2);
                g.DrawLine(pen, p1, p3);
                g.DrawLine(pen, p2, p4);
                g.DrawString(text, fnt, br, t);

                // End shapes: a circle centred on the end, or an arrow of two strokes at ±18°
                // opening toward the other end.
                if (dim.StartShape == LineEndShapeEnum.Circle)
                    g.DrawEllipse(pen, new Rectangle(p1.X - startSize.Width / 2, p1.Y - startSize.Height / 2, startSize.Width, startSize.Height));
                else if (dim.StartShape == LineEndShapeEnum.Arrow)
                    DrawDimensionArrow(g, pen, p1, startSize.Width);
                if (dim.EndShape == LineEndShapeEnum.Circle)
                    g.DrawEllipse(pen, new Rectangle(p2.X - endSize.Width / 2, p2.Y - endSize.Height / 2, endSize.Width, endSize.Height));
                else if (dim.EndShape == LineEndShapeEnum.Arrow)
                    DrawDimensionArrow(g, pen, p2, -endSize.Width);

                if (!ReferenceEquals(fnt, dim.Font)) fnt.Dispose();
                g.ResetTransform();
            }
            pen.Dispose();
            br.Dispose();
        }

        /// <summary>
        /// Draws visible tables on the requested layers: the outer frame and the inner grid with
        /// their own pens, then the header and body texts in their own colours.
        /// </summary>
        private void DrawTables(Graphics g, string[] layer = null)
        {
            if (m_Tables.Count == 0 || !m_Tables.Visible) return;

            Pen pen = new Pen(m_Tables.LineColor, m_Tables.Width);
            SolidBrush brush = new SolidBrush(m_Tables.TextColor);
            for (int t = 0; t < m_Tables.Count; t++)
            {
                TableObject table = m_Tables[t];
                if (table.Visible)
                {
                    if (layer == null || layer.Contains(table.Layer))
                    {
                        pen.Color = table.OuterColor;
                        pen.Width = table.OuterWidth;
                        pen.DashStyle = table.OuterStyle;
                        SetDashPattern(pen);
                        DrawTableLines(g, pen, table.OuterLines);

                        pen.Color = table.InnerColor;
                        pen.Width = table.InnerWidth;
                        pen.DashStyle = table.InnerStyle;
                        SetDashPattern(pen);
                        DrawTableLines(g, pen, table.InnerLines);

                        brush.Color = table.HeaderTextColor;
                        DrawTableTexts(g, brush, table.HeaderTexts, table.HeaderFont);
                        brush.Color = table.TextColor;
                        DrawTableTexts(g, brush, table.Texts, table.Font);
                    }
                }
            }
            pen.Dispose();
            brush.Dispose();
        }

        #endregion

        #region Draw Helpers

        /// <summary>
        /// Replaces the built-in Dot and Dash patterns with the panel's custom ones, when set.
        /// </summary>
        private void SetDashPattern(Pen pen)
        {
            if (pen.DashStyle == DashStyle.Dot && m_DotPattern != null) pen.DashPattern = m_DotPattern;
            else if (pen.DashStyle == DashStyle.Dash && m_DashPattern != null) pen.DashPattern = m_DashPattern;
        }

        /// <summary>
        /// Draws the two diagonals of a polygon. When the extreme points share an X or a Y, the
        /// diagonal between them would be flat, so the other pair of corner points is used.
        /// </summary>
        private void DrawPolygonCrossLines(Graphics g, Pen pen, PolygonObject polygon)
        {
            if (polygon.LeftBottom.X != polygon.RightTop.X && polygon.LeftBottom.Y != polygon.RightTop.Y)
                g.DrawLine(pen, ConvertToUcs(polygon.LeftBottom), ConvertToUcs(polygon.RightTop));
            else
                g.DrawLine(pen, ConvertToUcs(polygon.BottomLeft), ConvertToUcs(polygon.TopRight));

            if (polygon.LeftTop.X != polygon.RightBottom.X && polygon.LeftTop.Y != polygon.RightBottom.Y)
                g.DrawLine(pen, ConvertToUcs(polygon.LeftTop), ConvertToUcs(polygon.RightBottom));
            else
                g.DrawLine(pen, ConvertToUcs(polygon.TopLeft), ConvertToUcs(polygon.BottomRight));
        }

        /// <summary>
        /// Draws one string at its converted left-top point, rotated by its Angle. Fonts not in
        /// World units are scaled by zoom (except at 0 or 1); World-unit fonts also by
        /// m_TextRatio. The rotation is left set for the caller to reset.
        /// </summary>
        private void DrawStringObject(Graphics g, StringObject s, Brush br)
        {
            Font f = s.Font;
            if (f.Unit != GraphicsUnit.World)
            {
                if (m_ZoomingRatio != 0 && m_ZoomingRatio != 1) f = new Font(f.Name, m_ZoomingRatio * f.Size);
            }
            else f = new Font(f.Name, m_TextRatio * m_ZoomingRatio * f.Size, f.Unit);
            Point p = ConvertToUcs(s.LeftTop);
            g.ResetTransform();
            g.TranslateTransform(p.X, p.Y);
            g.RotateTransform(s.Angle);

            g.DrawString(s.Text, f, br, 0, 0);
            if (!ReferenceEquals(f, s.Font)) f.Dispose();
        }

        /// <summary>
        /// Draws an arrow head at a dimension end: two strokes at ±18° from the dimension line,
        /// each of the given length. A negative length points the strokes back toward -X (the end).
        /// </summary>
        private static void DrawDimensionArrow(Graphics g, Pen pen, Point p, double length)
        {
            double rad = Math.PI * 18 / 180.0;
            g.DrawLine(pen, p, new PointF(p.X + (float)(length * Math.Cos(-rad)), p.Y + (float)(length * Math.Sin(-rad))));
            g.DrawLine(pen, p, new PointF(p.X + (float)(length * Math.Cos(rad)), p.Y + (float)(length * Math.Sin(rad))));
        }

        /// <summary>
        /// Draws table grid segments, converted from world coordinates on every draw.
        /// </summary>
        private void DrawTableLines(Graphics g, Pen pen, Lines lines)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                g.DrawLine(pen, (PointF)ConvertToUcs(lines[i].Start), (PointF)ConvertToUcs(lines[i].End));
            }
        }

        /// <summary>
        /// Draws table texts at their converted left-top points with the font scaled as in
        /// DrawSelectedTables.
        /// </summary>
        private void DrawTableTexts(Graphics g, Brush brush, Strings texts, Font font)
        {
            Font f = font;
            if (f.Unit != GraphicsUnit.Point)
            {
                if (m_ZoomingRatio != 0 && m_ZoomingRatio != 1) f = new Font(f.Name, m_ZoomingRatio * f.Size);
            }
            else f = new Font(f.Name, m_TextRatio * m_ZoomingRatio * f.Size, f.Unit);

            for (int i = 0; i < texts.Count; i++)
            {
                g.DrawString(texts[i].Text, f, brush, (PointF)ConvertToUcs(texts[i].LeftTop));
            }
            if (!ReferenceEquals(f, font)) f.Dispose();
        }

        #endregion

        #region Polygon Merge

        /// <summary>
        /// Returns the outline of two polygons that share (part of) a side: the sides of both, less
        /// the parts they share, joined by GetPolygon. Returns null when no side is shared or the
        /// remaining sides do not close into one polygon. The result has default styling.
        /// </summary>
        public static PolygonObject GetMergedPolygon(PolygonObject polygon1, PolygonObject polygon2)
        {
            List<LineObject> sides1 = polygon1.SideList;
            List<LineObject> sides2 = polygon2.SideList;
            List<LineObject> lines = new List<LineObject>();
            bool shared = false;

            // Each side keeps only what no side of the other polygon overlaps.
            foreach (LineObject side in sides1)
            {
                List<LineObject> dup = sides2.FindAll(l => l.IsDuplicate(side));
                if (dup.Count > 0) shared = true;
                Lines rest = side.GetSubtracted(dup);
                for (int i = 0; i < rest.Count; i++) lines.Add(rest[i]);
            }
            foreach (LineObject side in sides2)
            {
                List<LineObject> dup = sides1.FindAll(l => l.IsDuplicate(side));
                Lines rest = side.GetSubtracted(dup);
                for (int i = 0; i < rest.Count; i++) lines.Add(rest[i]);
            }

            if (!shared || lines.Count < 3) return null;
            return GetPolygon(lines);
        }

        #endregion
    }
}
