/*
 * Renders the panel's guide lines into a Graphics object, either as thin segments or as bands that
 * can carry end tabs, openings and end markers. One Pen and one SolidBrush are created per call
 * and retuned for each line and marker, so every property a step relies on has to be set before
 * that step draws. Band and marker geometry is built in a local frame: g is translated to the
 * converted start point, rotated by the negated angle, drawn into with lengths passed through
 * ConvertToUcs, and then reset to identity. ConvertToUcs turns points, lengths and rectangles into
 * the integer Point, int and Rectangle values the drawing calls take. The Start and End locals
 * left behind by the body step decide where the start and end markers are placed.
 */
using System;
using System.Linq;

namespace SYRALIO
{

  public partial class DrawingPanel : System.Windows.Forms.PictureBox
  {
    /// <summary>
    /// Walks m_GuideLines in index order, so later lines paint over earlier ones. Each visible line
    /// goes through three stages: pen setup, then the body (a thin segment when Thickness is zero
    /// or less, otherwise a band), then the start marker and the end marker. The method returns
    /// nothing; its only effects are the calls made on g.
    /// </summary>
    private void DrawGuideLines(System.Drawing.Graphics g)
    {
      // Returns before any GDI object is created, so an empty or hidden collection allocates
      // nothing and needs no disposal.
      if (m_GuideLines.Count == 0 || !m_GuideLines.Visible)
        return;

      // Start and End carry over from one iteration to the next. Each body branch writes them
      // before the marker code reads them.
      System.Drawing.PointF Start = new System.Drawing.PointF();
      System.Drawing.PointF End = new System.Drawing.PointF();
      // The pen starts with the collection's colour and width. Each line then restores that
      // colour and overrides the dash style and width.
      System.Drawing.Pen Pen = new System.Drawing.Pen(m_GuideLines.Color, m_GuideLines.Width);

      // One brush serves every fill. Its colour is reassigned just before use: to a band's
      // FillColor, to an opening's FillColor, or to a circle marker's colour.
      System.Drawing.SolidBrush Brush = new System.Drawing.SolidBrush(m_GuideLines.Color);
      // position and rectangle are shared scratch values for the Circle, Square and SquareX
      // markers. For each marker, only the fields that marker sets carry meaning.
      System.Drawing.PointF position = new System.Drawing.PointF();
      System.Drawing.RectangleF rectangle = new System.Drawing.RectangleF();
      for (int i = 0; i < m_GuideLines.Count; ++i)
      {
        // Hidden entries are skipped completely, including their markers.
        if (m_GuideLines[i].Visible == true)
        {
          // deformLine is a multiplier that stays 1 unless m_DeformLineLayers is non-null and
          // contains the line's Layer; in that case m_DeformLine is used instead. It scales the
          // band thickness, and in the plain band branch it also scales the extension lengths.
          float deformLine = 1;
          if (m_DeformLineLayers != null)
            if (m_DeformLineLayers.Contains(m_GuideLines[i].Layer))
              deformLine = m_DeformLine;

          // These settings undo anything a Circle marker on the previous line did to the shared
          // pen (colour, width and dash style). Each line therefore starts from the collection
          // colour and its own dash style and width.
          Pen.DashStyle = m_GuideLines[i].Style;
          Pen.Color = m_GuideLines.Color;

          // When RealWidth is zero, the line's Width is used directly. Otherwise the width scales
          // with m_Ratio: RealWidth 4 with m_Ratio 0.5 gives a pen 2 wide.
          if (m_GuideLines[i].RealWidth == 0)
          {
            Pen.Width = m_GuideLines[i].Width;
          }
          else
          {
            float w = m_Ratio * m_GuideLines[i].RealWidth;
            // An exact zero product, for example when m_Ratio is 0 and RealWidth is 3, is replaced
            // by 1. This keeps the scaled branch from handing the pen a zero width.
            if (w == 0)
              w = 1;
            Pen.Width = w;
          }

          // A positive thickness selects band drawing. Zero or negative thickness falls through to
          // the thin segment in the else branch further down.
          if (m_GuideLines[i].Thickness > 0)
          {
            float t;
            // t is the deformed band thickness. For example, Thickness 3 on a listed layer with
            // m_DeformLine 1.5 gives t = 4.5, and on an unlisted layer t stays 3.
            t = deformLine * m_GuideLines[i].Thickness;
            // Top band: a rectangle lying on one side of the line, from the line itself (local y =
            // 0) out to local y = t. It spans from the left extension to the right extension.
            if (m_GuideLines[i].Location == LineLocationEnum.Top)
            {
              // The line is rebuilt as horizontal from Start with its real length, so End.X minus
              // Start.X equals that length. After rotation, local x therefore measures distance
              // along the line.
              float len = m_GuideLines[i].GetLength();
              Start = m_GuideLines[i].Start;
              End = new System.Drawing.PointF(Start.X + len, Start.Y);
              LineObject line = new LineObject(Start, End);
              line.ExtLeftLength = m_GuideLines[i].ExtLeftLength;
              line.ExtRightLength = m_GuideLines[i].ExtRightLength;
              // The frame is moved to the converted start point and then rotated by the negated
              // angle. Local (0, 0) becomes the line start and local +x runs along the line.
              System.Drawing.Point p = ConvertToUcs(Start);
              g.TranslateTransform(p.X, p.Y);
              float angle = m_GuideLines[i].GetAngle();
              if (angle != 0)
                g.RotateTransform(-angle);
              // Negating t moves the band to the other side of the local x axis for lines whose
              // angle falls in (90, 270]. For example, angle 180 turns t = 2 into -2, while angle
              // 90 keeps t = 2.
              if (90 < angle && angle <= 270)
                t = -t;
              // The corners go start side on the line, start side at thickness, end side at
              // thickness, end side on the line. With ExtLeftLength 1, length 10, ExtRightLength 2
              // and t 3, local x runs from -1 to 12 and local y from 0 to 3 before conversion.
              System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), 0);
              System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), ConvertToUcs(t));
              System.Drawing.Point p3 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), ConvertToUcs(t));
              System.Drawing.Point p4 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), 0);
              System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4 };
              // The fill colour is assigned even when IsFill is false. In that case only the
              // outline is drawn, with the pen.
              Brush.Color = m_GuideLines[i].FillColor;
              if (m_GuideLines[i].IsFill == true)
                g.FillPolygon(Brush, points);
              else
                g.DrawPolygon(Pen, points);
              // ResetTransform returns g to identity, which also discards any transform g carried
              // when this method was entered. Every later step sets up its own frame again.
              g.ResetTransform();
            }
            else
            {
              // The Bottom band is built exactly like the Top band with t negated, so it lies on
              // the opposite side of the line from a Top band at the same angle.
              if (m_GuideLines[i].Location == LineLocationEnum.Bottom)
              {
                float len = m_GuideLines[i].GetLength();
                Start = m_GuideLines[i].Start;
                End = new System.Drawing.PointF(Start.X + len, Start.Y);
                LineObject line = new LineObject(Start, End);
                line.ExtLeftLength = m_GuideLines[i].ExtLeftLength;
                line.ExtRightLength = m_GuideLines[i].ExtRightLength;
                System.Drawing.Point p = ConvertToUcs(Start);
                g.TranslateTransform(p.X, p.Y);
                float angle = m_GuideLines[i].GetAngle();
                if (angle != 0)
                  g.RotateTransform(-angle);
                if (90 < angle && angle <= 270)
                  t = -t;
                System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), 0);
                System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), ConvertToUcs(-t));
                System.Drawing.Point p3 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), ConvertToUcs(-t));
                System.Drawing.Point p4 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), 0);
                System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4 };
                Brush.Color = m_GuideLines[i].FillColor;

                if (m_GuideLines[i].IsFill == true)
                  g.FillPolygon(Brush, points);
                else
                  g.DrawPolygon(Pen, points);
                g.ResetTransform();
              }
              else
              {
                // This point is reached only when Location is neither Top nor Bottom. The variant
                // is chosen by substring match on the enum names of StartShape and EndShape. A
                // name containing "GK" or "JT" at either end sends the line to tabbed drawing, and
                // that drawing then branches on LeftShape and RightShape rather than on StartShape
                // and EndShape.
                if (m_GuideLines[i].StartShape.ToString().IndexOf("GK") != -1 ||
                    m_GuideLines[i].StartShape.ToString().IndexOf("JT") != -1 ||
                    m_GuideLines[i].EndShape.ToString().IndexOf("GK") != -1 ||
                    m_GuideLines[i].EndShape.ToString().IndexOf("JT") != -1)
                {
                  // The local origin is whichever stored point equals Left: Start when the exact
                  // PointF comparison succeeds, End otherwise. The angle is taken with that same
                  // point as reference, so local +x runs from the left end toward the other end.
                  LineObject line = null;
                  float len = m_GuideLines[i].GetLength();
                  float angle = 0;
                  if (m_GuideLines[i].Start.Equals(m_GuideLines[i].Left))
                  {
                    Start = m_GuideLines[i].Start;
                    End = new System.Drawing.PointF(Start.X + len, Start.Y);
                    angle = m_GuideLines[i].GetAngle(m_GuideLines[i].Start);
                  }
                  else
                  {
                    Start = m_GuideLines[i].End;
                    End = new System.Drawing.PointF(Start.X + len, Start.Y);
                    angle = m_GuideLines[i].GetAngle(m_GuideLines[i].End);
                  }
                  // Unlike the plain band branch below, these extensions are not multiplied by
                  // deformLine.
                  line = new LineObject(Start, End);
                  line.ExtLeftLength = m_GuideLines[i].ExtLeftLength;
                  line.ExtRightLength = m_GuideLines[i].ExtRightLength;
                  System.Drawing.Point p = ConvertToUcs(Start);
                  g.TranslateTransform(p.X, p.Y);
                  if (angle != 0)
                    g.RotateTransform(-angle);
                  // The branches here select on LeftShape, and inside each one RightShape decides
                  // whether the right end also gets a tab. The strip itself spans local y from
                  // -t/2 to +t/2. Upper variants grow their tabs toward negative local y; lower
                  // variants grow them toward positive local y.
                  if (m_GuideLines[i].LeftShape == LineEndShapeEnum.GKupper)
                  {
                    if (m_GuideLines[i].RightShape == LineEndShapeEnum.GKupper ||
                        m_GuideLines[i].RightShape == LineEndShapeEnum.JTupper)
                    {
                      // Eight corners trace the strip with a tab at each end. p1 and p2 run along
                      // the +t/2 edge, p3 and p4 are the right tab's outer corners, p5 and p6 lie
                      // on the -t/2 edge, and p7 and p8 are the left tab's outer corners. With t 2
                      // and LeftSize 4 by 5, the left tab is 4 wide and reaches y = -(5 - 1) = -4,
                      // so its depth measured from the strip's far edge at y = +1 is 5.
                      System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), ConvertToUcs(t / 2));
                      System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), ConvertToUcs(t / 2));
                      System.Drawing.Point p3 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                        -ConvertToUcs(m_GuideLines[i].RightSize.Height - t / 2)
                        );
                      System.Drawing.Point p4 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - m_GuideLines[i].RightSize.Width),
                        -ConvertToUcs(m_GuideLines[i].RightSize.Height - t / 2)
                        );
                      System.Drawing.Point p5 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - m_GuideLines[i].RightSize.Width),
                        -ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p6 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        -ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p7 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        -ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2)
                        );
                      System.Drawing.Point p8 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), -ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2));
                      System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4, p5, p6, p7, p8 };
                      Brush.Color = m_GuideLines[i].FillColor;
                      if (m_GuideLines[i].IsFill == true)
                        g.FillPolygon(Brush, points);
                      else
                        g.DrawPolygon(Pen, points);
                      // A right JTupper adds a stroke along the -t/2 edge, marking where strip and
                      // tab meet. It runs from 80% of the tab width inside the end out to the end:
                      // RightSize.Width 10 gives a stroke from 8 units before the end to the end.
                      if (m_GuideLines[i].RightShape == LineEndShapeEnum.JTupper)
                      {
                        System.Drawing.Point p20 = new System.Drawing.Point(
                          ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - 0.8f * m_GuideLines[i].RightSize.Width),
                          -ConvertToUcs(t / 2)
                          );
                        System.Drawing.Point p21 = new System.Drawing.Point(
                          ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                          -ConvertToUcs(t / 2)
                          );
                        g.DrawLine(Pen, p20, p21);
                      }

                      // One reset covers the polygon and the optional stroke, because both were
                      // drawn in the same frame.
                      g.ResetTransform();
                    }
                    else
                    {
                      // Only the left end has a tab here; the right end is a square end of the
                      // strip. The six corners cover the +t/2 edge, the right end, the -t/2 edge
                      // back to the tab, and then the tab's two outer corners.
                      System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), ConvertToUcs(t / 2));
                      System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), ConvertToUcs(t / 2));
                      System.Drawing.Point p3 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                        -ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p4 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        -ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p5 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        -ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2)
                        );
                      System.Drawing.Point p6 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), -ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2));
                      System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4, p5, p6 };
                      Brush.Color = m_GuideLines[i].FillColor;
                      if (m_GuideLines[i].IsFill == true)
                        g.FillPolygon(Brush, points);
                      else
                        g.DrawPolygon(Pen, points);
                      g.ResetTransform();
                    }
                  }
                  else if (m_GuideLines[i].LeftShape == LineEndShapeEnum.GKlower)
                  {
                    if (m_GuideLines[i].RightShape == LineEndShapeEnum.GKlower ||
                        m_GuideLines[i].RightShape == LineEndShapeEnum.JTlower)
                    {
                      // Corner order matches the upper case: the -t/2 edge first, then the right
                      // tab, the +t/2 edge, and the left tab.
                      System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), -ConvertToUcs(t / 2));
                      System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), -ConvertToUcs(t / 2));
                      System.Drawing.Point p3 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                        ConvertToUcs(m_GuideLines[i].RightSize.Height - t / 2)
                        );
                      System.Drawing.Point p4 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - m_GuideLines[i].RightSize.Width),
                        ConvertToUcs(m_GuideLines[i].RightSize.Height - t / 2)
                        );
                      System.Drawing.Point p5 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - m_GuideLines[i].RightSize.Width),
                        ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p6 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p7 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2)
                        );
                      System.Drawing.Point p8 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2));
                      System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4, p5, p6, p7, p8 };
                      Brush.Color = m_GuideLines[i].FillColor;
                      if (m_GuideLines[i].IsFill == true)
                        g.FillPolygon(Brush, points);
                      else
                        g.DrawPolygon(Pen, points);
                      // A right JTlower adds the same 80% stroke as JTupper, but on the +t/2 edge.
                      if (m_GuideLines[i].RightShape == LineEndShapeEnum.JTlower)
                      {
                        System.Drawing.Point p20 = new System.Drawing.Point(
                          ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - 0.8f * m_GuideLines[i].RightSize.Width),
                          ConvertToUcs(t / 2)
                          );
                        System.Drawing.Point p21 = new System.Drawing.Point(
                          ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                          ConvertToUcs(t / 2)
                          );
                        g.DrawLine(Pen, p20, p21);
                      }
                      g.ResetTransform();
                    }
                    else
                    {
                      // Left lower tab only, with a square right end; this is the six-corner upper
                      // outline mirrored in y.
                      System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), -ConvertToUcs(t / 2));
                      System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), -ConvertToUcs(t / 2));
                      System.Drawing.Point p3 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                        ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p4 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p5 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2)
                        );
                      System.Drawing.Point p6 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2));
                      System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4, p5, p6 };
                      Brush.Color = m_GuideLines[i].FillColor;
                      if (m_GuideLines[i].IsFill == true)
                        g.FillPolygon(Brush, points);
                      else
                        g.DrawPolygon(Pen, points);
                      g.ResetTransform();
                    }
                  }
                  else if (m_GuideLines[i].LeftShape == LineEndShapeEnum.JTupper)
                  {
                    if (m_GuideLines[i].RightShape == LineEndShapeEnum.GKupper ||
                        m_GuideLines[i].RightShape == LineEndShapeEnum.JTupper)
                    {
                      System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), ConvertToUcs(t / 2));
                      System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), ConvertToUcs(t / 2));
                      System.Drawing.Point p3 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                        -ConvertToUcs(m_GuideLines[i].RightSize.Height - t / 2)
                        );
                      System.Drawing.Point p4 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - m_GuideLines[i].RightSize.Width),
                        -ConvertToUcs(m_GuideLines[i].RightSize.Height - t / 2)
                        );
                      System.Drawing.Point p5 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - m_GuideLines[i].RightSize.Width),
                        -ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p6 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        -ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p7 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        -ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2)
                        );
                      System.Drawing.Point p8 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), -ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2));
                      System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4, p5, p6, p7, p8 };
                      Brush.Color = m_GuideLines[i].FillColor;
                      if (m_GuideLines[i].IsFill == true)
                        g.FillPolygon(Brush, points);
                      else
                        g.DrawPolygon(Pen, points);
                      // The left-end stroke runs along the -t/2 edge from the left end inward for
                      // 80% of LeftSize.Width. LeftSize.Width 5 gives a stroke over the first 4
                      // units, mirroring the right-end stroke.
                      System.Drawing.Point p10 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength),
                        -ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p11 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + 0.8f * m_GuideLines[i].LeftSize.Width),
                        -ConvertToUcs(t / 2)
                        );
                      g.DrawLine(Pen, p10, p11);
                      // The right end still gets its own stroke when RightShape is JTupper, so a
                      // JTupper at both ends gets two strokes.
                      if (m_GuideLines[i].RightShape == LineEndShapeEnum.JTupper)
                      {
                        System.Drawing.Point p20 = new System.Drawing.Point(
                          ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - 0.8f * m_GuideLines[i].RightSize.Width),
                          -ConvertToUcs(t / 2)
                          );
                        System.Drawing.Point p21 = new System.Drawing.Point(
                          ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                          -ConvertToUcs(t / 2)
                          );
                        g.DrawLine(Pen, p20, p21);
                      }

                      g.ResetTransform();
                    }
                    else
                    {
                      // Left JTupper tab only: the six-corner outline with a square right end,
                      // plus the left stroke below.
                      System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), ConvertToUcs(t / 2));
                      System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), ConvertToUcs(t / 2));
                      System.Drawing.Point p3 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                        -ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p4 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        -ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p5 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        -ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2)
                        );
                      System.Drawing.Point p6 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), -ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2));
                      System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4, p5, p6 };
                      Brush.Color = m_GuideLines[i].FillColor;
                      if (m_GuideLines[i].IsFill == true)
                        g.FillPolygon(Brush, points);
                      else
                        g.DrawPolygon(Pen, points);
                      System.Drawing.Point p10 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength),
                        -ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p11 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + 0.8f * m_GuideLines[i].LeftSize.Width),
                        -ConvertToUcs(t / 2)
                        );
                      g.DrawLine(Pen, p10, p11);

                      g.ResetTransform();
                    }
                  }
                  else if (m_GuideLines[i].LeftShape == LineEndShapeEnum.JTlower)
                  {
                    if (m_GuideLines[i].RightShape == LineEndShapeEnum.GKlower ||
                        m_GuideLines[i].RightShape == LineEndShapeEnum.JTlower)
                    {
                      System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), -ConvertToUcs(t / 2));
                      System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), -ConvertToUcs(t / 2));
                      System.Drawing.Point p3 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                        ConvertToUcs(m_GuideLines[i].RightSize.Height - t / 2)
                        );
                      System.Drawing.Point p4 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - m_GuideLines[i].RightSize.Width),
                        ConvertToUcs(m_GuideLines[i].RightSize.Height - t / 2)
                        );
                      System.Drawing.Point p5 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - m_GuideLines[i].RightSize.Width),
                        ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p6 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p7 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2)
                        );
                      System.Drawing.Point p8 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2));
                      System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4, p5, p6, p7, p8 };
                      Brush.Color = m_GuideLines[i].FillColor;
                      if (m_GuideLines[i].IsFill == true)
                        g.FillPolygon(Brush, points);
                      else
                        g.DrawPolygon(Pen, points);
                      // The left-end stroke lies on the +t/2 edge because the tabs here grow
                      // toward positive y.
                      System.Drawing.Point p10 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength),
                        ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p11 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + 0.8f * m_GuideLines[i].LeftSize.Width),
                        ConvertToUcs(t / 2)
                        );
                      g.DrawLine(Pen, p10, p11);
                      if (m_GuideLines[i].RightShape == LineEndShapeEnum.JTlower)
                      {
                        System.Drawing.Point p20 = new System.Drawing.Point(
                          ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - 0.8f * m_GuideLines[i].RightSize.Width),
                          ConvertToUcs(t / 2)
                          );
                        System.Drawing.Point p21 = new System.Drawing.Point(
                          ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                          ConvertToUcs(t / 2)
                          );
                        g.DrawLine(Pen, p20, p21);
                      }
                      g.ResetTransform();
                    }
                    else
                    {
                      // Left JTlower tab with a square right end; the six-corner lower outline
                      // plus the left stroke.
                      System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), -ConvertToUcs(t / 2));
                      System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), -ConvertToUcs(t / 2));
                      System.Drawing.Point p3 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                        ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p4 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p5 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + m_GuideLines[i].LeftSize.Width),
                        ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2)
                        );
                      System.Drawing.Point p6 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), ConvertToUcs(m_GuideLines[i].LeftSize.Height - t / 2));
                      System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4, p5, p6 };
                      Brush.Color = m_GuideLines[i].FillColor;
                      if (m_GuideLines[i].IsFill == true)
                        g.FillPolygon(Brush, points);
                      else
                        g.DrawPolygon(Pen, points);
                      System.Drawing.Point p10 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength),
                        ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p11 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength + 0.8f * m_GuideLines[i].LeftSize.Width),
                        ConvertToUcs(t / 2)
                        );
                      g.DrawLine(Pen, p10, p11);
                      g.ResetTransform();
                    }
                  }
                  else
                  {
                    // The left end has none of the four tab shapes, for example when only EndShape
                    // carried a matching name. Only a right tab can be drawn here. If RightShape
                    // is none of the four either, neither inner branch runs and no band polygon is
                    // drawn for this line.
                    if (m_GuideLines[i].RightShape == LineEndShapeEnum.GKupper ||
                        m_GuideLines[i].RightShape == LineEndShapeEnum.JTupper)
                    {
                      // Six corners: the +t/2 edge over the full length, the right tab out to
                      // -(RightSize.Height - t/2), then back along -t/2 to a square left end.
                      System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), ConvertToUcs(t / 2));
                      System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), ConvertToUcs(t / 2));
                      System.Drawing.Point p3 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                        -ConvertToUcs(m_GuideLines[i].RightSize.Height - t / 2)
                        );
                      System.Drawing.Point p4 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - m_GuideLines[i].RightSize.Width),
                        -ConvertToUcs(m_GuideLines[i].RightSize.Height - t / 2)
                        );
                      System.Drawing.Point p5 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - m_GuideLines[i].RightSize.Width),
                        -ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p6 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength),
                        -ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4, p5, p6 };
                      Brush.Color = m_GuideLines[i].FillColor;
                      if (m_GuideLines[i].IsFill == true)
                        g.FillPolygon(Brush, points);
                      else
                        g.DrawPolygon(Pen, points);

                      if (m_GuideLines[i].RightShape == LineEndShapeEnum.JTupper)
                      {
                        System.Drawing.Point p20 = new System.Drawing.Point(
                          ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - 0.8f * m_GuideLines[i].RightSize.Width),
                          -ConvertToUcs(t / 2)
                          );
                        System.Drawing.Point p21 = new System.Drawing.Point(
                          ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                          -ConvertToUcs(t / 2)
                          );
                        g.DrawLine(Pen, p20, p21);
                      }
                      g.ResetTransform();
                    }
                    else
                    if (m_GuideLines[i].RightShape == LineEndShapeEnum.GKlower ||
                        m_GuideLines[i].RightShape == LineEndShapeEnum.JTlower)
                    {
                      // Right lower tab with a square left end: the six-corner outline mirrored in
                      // y.
                      System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), -ConvertToUcs(t / 2));
                      System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), -ConvertToUcs(t / 2));
                      System.Drawing.Point p3 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                        ConvertToUcs(m_GuideLines[i].RightSize.Height - t / 2)
                        );
                      System.Drawing.Point p4 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - m_GuideLines[i].RightSize.Width),
                        ConvertToUcs(m_GuideLines[i].RightSize.Height - t / 2)
                        );
                      System.Drawing.Point p5 = new System.Drawing.Point(
                        ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - m_GuideLines[i].RightSize.Width),
                        ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point p6 = new System.Drawing.Point(
                        ConvertToUcs(-line.ExtLeftLength),
                        ConvertToUcs(t / 2)
                        );
                      System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4, p5, p6 };
                      Brush.Color = m_GuideLines[i].FillColor;
                      if (m_GuideLines[i].IsFill == true)
                        g.FillPolygon(Brush, points);
                      else
                        g.DrawPolygon(Pen, points);

                      if (m_GuideLines[i].RightShape == LineEndShapeEnum.JTlower)
                      {
                        System.Drawing.Point p20 = new System.Drawing.Point(
                          ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength - 0.8f * m_GuideLines[i].RightSize.Width),
                          ConvertToUcs(t / 2)
                          );
                        System.Drawing.Point p21 = new System.Drawing.Point(
                          ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength),
                          ConvertToUcs(t / 2)
                          );
                        g.DrawLine(Pen, p20, p21);
                      }
                      g.ResetTransform();
                    }
                  }

                }
                else
                {
                  // Plain band centred on the line, running from -t/2 to +t/2. Its extensions are
                  // scaled by deformLine: ExtLeftLength 2 with deformLine 1.5 starts the strip 3
                  // units before the line start.
                  float len = m_GuideLines[i].GetLength();
                  Start = m_GuideLines[i].Start;
                  End = new System.Drawing.PointF(Start.X + len, Start.Y);
                  LineObject line = new LineObject(Start, End);

                  line.ExtLeftLength = deformLine * m_GuideLines[i].ExtLeftLength;
                  line.ExtRightLength = deformLine * m_GuideLines[i].ExtRightLength;

                  System.Drawing.Point p = ConvertToUcs(Start);
                  g.TranslateTransform(p.X, p.Y);
                  // GetAngle is called here without a reference point, unlike the tabbed branch.
                  float angle = m_GuideLines[i].GetAngle();
                  if (angle != 0)
                    g.RotateTransform(-angle);
                  // The corners go start side below, start side above, end side above, end side
                  // below. The p1 to p4 names are reused for the openings, so their order matters
                  // for the cross lines.
                  System.Drawing.Point p1 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), -ConvertToUcs(t / 2));
                  System.Drawing.Point p2 = new System.Drawing.Point(ConvertToUcs(-line.ExtLeftLength), ConvertToUcs(t / 2));
                  System.Drawing.Point p3 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), ConvertToUcs(t / 2));
                  System.Drawing.Point p4 = new System.Drawing.Point(ConvertToUcs(line.End.X - line.Start.X + line.ExtRightLength), -ConvertToUcs(t / 2));
                  System.Drawing.Point[] points = new System.Drawing.Point[] { p1, p2, p3, p4 };
                  Brush.Color = m_GuideLines[i].FillColor;

                  if (m_GuideLines[i].IsFill == true)
                    g.FillPolygon(Brush, points);
                  else
                    g.DrawPolygon(Pen, points);

                  // Each opening is a rectangle across the full band thickness. Its Start and
                  // Length are measured along the line from the line start, without counting the
                  // extension: Start 100 with Length 50 covers local x 100 to 150. Openings are
                  // drawn after the band, so they paint over it.
                  for (int j = 0; j < m_GuideLines[i].Opens.Count; ++j)
                  {
                    OpenObject open = m_GuideLines[i].Opens[j];
                    p1 = new System.Drawing.Point(ConvertToUcs(open.Start), -ConvertToUcs(t / 2));
                    p2 = new System.Drawing.Point(ConvertToUcs(open.Start), ConvertToUcs(t / 2));
                    p3 = new System.Drawing.Point(ConvertToUcs(open.Start + open.Length), ConvertToUcs(t / 2));
                    p4 = new System.Drawing.Point(ConvertToUcs(open.Start + open.Length), -ConvertToUcs(t / 2));
                    points = new System.Drawing.Point[] { p1, p2, p3, p4 };
                    // A filled opening retints the shared brush. Otherwise the opening is outlined
                    // with the pen and, when ShowCrossLine is set, crossed by both diagonals, p1
                    // to p3 and p2 to p4.
                    if (open.IsFill == true)
                    {
                      Brush.Color = open.FillColor;
                      g.FillPolygon(Brush, points);
                    }
                    else
                    {
                      g.DrawPolygon(Pen, points);
                      if (open.ShowCrossLine == true)
                      {
                        g.DrawLine(Pen, p1, p3);
                        g.DrawLine(Pen, p2, p4);
                      }
                    }
                  }
                  // A single reset serves the band and all its openings, because they share one
                  // frame.
                  g.ResetTransform();
                }
              }
            }
            // For every band, markers are placed at the stored Start and End. This holds whichever
            // point the tabbed branch used as origin and however far the extensions reach.
            Start = m_GuideLines[i].Start;
            End = m_GuideLines[i].End;
          }
          else
          {
            // Thin line: both endpoints are pushed out by GetExtendedPoint and the segment is
            // drawn between them. These extended points, not the stored ones, then place the
            // markers.
            Start = m_GuideLines[i].GetExtendedPoint(m_GuideLines[i].Start);
            End = m_GuideLines[i].GetExtendedPoint(m_GuideLines[i].End);
            g.DrawLine(Pen, ConvertToUcs(Start), ConvertToUcs(End));
          }


          // Markers are placed at the Start and End values left by the branch above. For bands
          // these are the line's Start and End points.
          if (m_GuideLines[i].StartShape == LineEndShapeEnum.Circle)
          {
            // The rectangle's location is the point minus half the width in X and plus half the
            // height in Y. With Start (10, 20) and size 4 by 6, the location is (8, 23). The
            // rectangle is converted whole by ConvertToUcs and drawn without the rotated frame.
            position.X = Start.X - m_GuideLines[i].StartSize.Width / 2;
            position.Y = Start.Y + m_GuideLines[i].StartSize.Height / 2;
            rectangle.Location = position;
            rectangle.Size = m_GuideLines[i].StartSize;
            Brush.Color = m_GuideLines[i].StartColor;
            // These pen settings stay in place until the next line's setup. A Circle start marker
            // therefore also fixes the colour, width and solid dash used by this line's end
            // marker.
            Pen.Color = m_GuideLines[i].StartColor;
            Pen.Width = m_GuideLines[i].StartWidth;
            Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            if (m_GuideLines[i].StartFill == true)
              g.FillEllipse(Brush, ConvertToUcs(rectangle));
            else
              g.DrawEllipse(Pen, ConvertToUcs(rectangle));
          }
          else
          if (m_GuideLines[i].StartShape == LineEndShapeEnum.Arrow)
          {
            // Arrow: two strokes of length r run from the point at -18 and +18 degrees to the line
            // direction in the rotated frame. With r 10 the stroke ends are about (9.51, -3.09)
            // and (9.51, 3.09), so the head opens into the line.
            double H = 18;
            float r = m_GuideLines[i].StartSize.Width;

            System.Drawing.Point p = ConvertToUcs(Start);
            g.TranslateTransform(p.X, p.Y);

            float angle = m_GuideLines[i].GetAngle();
            if (angle != 0)
              g.RotateTransform(-angle);

            // Degrees are turned into radians, so H 18 gives theta of -pi/10 for the first stroke
            // and +pi/10 for the second.
            double theta = -Math.PI * H / 180.0;
            float x = (float)(r * Math.Cos(theta));
            float y = (float)(r * Math.Sin(theta));

            g.DrawLine(Pen, new System.Drawing.Point(0, 0), new System.Drawing.Point(ConvertToUcs(x), ConvertToUcs(y)));

            theta = Math.PI * H / 180.0;
            x = (float)(r * Math.Cos(theta));
            y = (float)(r * Math.Sin(theta));

            g.DrawLine(Pen, new System.Drawing.Point(0, 0), new System.Drawing.Point(ConvertToUcs(x), ConvertToUcs(y)));
            g.ResetTransform();
          }
          else
          if (m_GuideLines[i].StartShape == LineEndShapeEnum.WArrow)
          {
            // WArrow draws the same two strokes plus a second pair starting r2 along the line, so
            // two heads sit one behind the other. With r 10 the second pair runs from (10, 0) to
            // about (19.51, -3.09) and (19.51, 3.09).
            double H = 18;
            float r = m_GuideLines[i].StartSize.Width;
            // r2 equals r, so the gap between the two heads equals the stroke length.
            float r2 = r;

            System.Drawing.Point p = ConvertToUcs(Start);
            g.TranslateTransform(p.X, p.Y);

            float angle = m_GuideLines[i].GetAngle();
            if (angle != 0)
              g.RotateTransform(-angle);

            double theta = -Math.PI * H / 180.0;
            float x = (float)(r * Math.Cos(theta));
            float y = (float)(r * Math.Sin(theta));

            g.DrawLine(Pen, new System.Drawing.Point(0, 0), new System.Drawing.Point(ConvertToUcs(x), ConvertToUcs(y)));

            // Only x is recomputed; y keeps the value from the first stroke, so the second-head
            // stroke is parallel to it.
            x = r2 + (float)(r * Math.Cos(theta));
            g.DrawLine(Pen, new System.Drawing.Point(ConvertToUcs(r2), 0), new System.Drawing.Point(ConvertToUcs(x), ConvertToUcs(y)));

            theta = Math.PI * H / 180.0;
            x = (float)(r * Math.Cos(theta));
            y = (float)(r * Math.Sin(theta));

            g.DrawLine(Pen, new System.Drawing.Point(0, 0), new System.Drawing.Point(ConvertToUcs(x), ConvertToUcs(y)));

            x = r2 + (float)(r * Math.Cos(theta));
            g.DrawLine(Pen, new System.Drawing.Point(ConvertToUcs(r2), 0), new System.Drawing.Point(ConvertToUcs(x), ConvertToUcs(y)));
            g.ResetTransform();
          }
          else
          if (m_GuideLines[i].StartShape == LineEndShapeEnum.Line)
          {
            // Line marker: a tick of length r drawn across the line at the point, from local y
            // -r/2 to +r/2. StartSize.Width 6 gives a tick from -3 to 3.
            float r = m_GuideLines[i].StartSize.Width;

            System.Drawing.Point p = ConvertToUcs(Start);
            g.TranslateTransform(p.X, p.Y);

            float angle = m_GuideLines[i].GetAngle();
            if (angle != 0)
              g.RotateTransform(-angle);

            g.DrawLine(Pen, new System.Drawing.Point(0, ConvertToUcs(-r / 2)), new System.Drawing.Point(0, ConvertToUcs(r / 2)));
            g.ResetTransform();
          }
          else
          if (m_GuideLines[i].StartShape == LineEndShapeEnum.Square)
          {
            // Only the size of the scratch rectangle is set. After conversion the location is
            // replaced, centring the square on the local origin, and the square is then translated
            // and rotated with the line.
            rectangle.Size = m_GuideLines[i].StartSize;

            System.Drawing.Rectangle rec = ConvertToUcs(rectangle);
            rec.Location = new System.Drawing.Point(-rec.Width / 2, -rec.Height / 2);

            System.Drawing.Point p = ConvertToUcs(Start);
            g.TranslateTransform(p.X, p.Y);

            float angle = m_GuideLines[i].GetAngle();
            if (angle != 0)
              g.RotateTransform(-angle);

            if (m_GuideLines[i].StartFill == true)
              g.FillRectangle(Brush, rec);
            else
              g.DrawRectangle(Pen, rec);
            g.ResetTransform();
          }
          else
          if (m_GuideLines[i].StartShape == LineEndShapeEnum.SquareX)
          {
            // SquareX is always drawn as an outline with both diagonals; StartFill is not
            // consulted.
            rectangle.Size = m_GuideLines[i].StartSize;

            System.Drawing.Rectangle rec = ConvertToUcs(rectangle);
            rec.Location = new System.Drawing.Point(-rec.Width / 2, -rec.Height / 2);

            System.Drawing.Point p = ConvertToUcs(Start);
            g.TranslateTransform(p.X, p.Y);

            float angle = m_GuideLines[i].GetAngle();
            if (angle != 0)
              g.RotateTransform(-angle);

            g.DrawRectangle(Pen, rec);
            // The two diagonals run from lower left to upper right and from upper left to lower
            // right of the centred square.
            g.DrawLine(Pen, new System.Drawing.Point(-rec.Width / 2, rec.Height / 2), new System.Drawing.Point(rec.Width / 2, -rec.Height / 2));
            g.DrawLine(Pen, new System.Drawing.Point(-rec.Width / 2, -rec.Height / 2), new System.Drawing.Point(rec.Width / 2, rec.Height / 2));

            g.ResetTransform();
          }


          // End markers mirror the start markers but sit at End. The Arrow and WArrow shapes have
          // their x negated so that they face back into the line.
          if (m_GuideLines[i].EndShape == LineEndShapeEnum.Circle)
          {
            // This is the same placement as the start circle: End (10, 20) with EndSize 4 by 6
            // gives location (8, 23).
            position.X = End.X - m_GuideLines[i].EndSize.Width / 2;
            position.Y = End.Y + m_GuideLines[i].EndSize.Height / 2;
            rectangle.Location = position;
            rectangle.Size = m_GuideLines[i].EndSize;
            Brush.Color = m_GuideLines[i].EndColor;
            Pen.Color = m_GuideLines[i].EndColor;
            Pen.Width = m_GuideLines[i].EndWidth;
            Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            if (m_GuideLines[i].EndFill == true)
              g.FillEllipse(Brush, ConvertToUcs(rectangle));
            else
              g.DrawEllipse(Pen, ConvertToUcs(rectangle));
          }
          else
            if (m_GuideLines[i].EndShape == LineEndShapeEnum.Arrow)
          {
            // Arrow at the end: with x negated, r 10 gives stroke ends at about (-9.51, -3.09) and
            // (-9.51, 3.09). The head opens back toward the line's start.
            double H = 18;
            float r = m_GuideLines[i].EndSize.Width;

            System.Drawing.Point p = ConvertToUcs(End);
            g.TranslateTransform(p.X, p.Y);

            float angle = m_GuideLines[i].GetAngle();
            if (angle != 0)
              g.RotateTransform(-angle);

            double theta = -Math.PI * H / 180.0;
            float x = -(float)(r * Math.Cos(theta));
            float y = (float)(r * Math.Sin(theta));

            g.DrawLine(Pen, new System.Drawing.Point(0, 0), new System.Drawing.Point(ConvertToUcs(x), ConvertToUcs(y)));

            theta = Math.PI * H / 180.0;
            x = -(float)(r * Math.Cos(theta));
            y = (float)(r * Math.Sin(theta));

            g.DrawLine(Pen, new System.Drawing.Point(0, 0), new System.Drawing.Point(ConvertToUcs(x), ConvertToUcs(y)));
            g.ResetTransform();
          }
          else
            if (m_GuideLines[i].EndShape == LineEndShapeEnum.WArrow)
          {
            // WArrow at the end: the second head starts at -r2 and extends to -r2 - r·cos(18°).
            // With r 10 that is from (-10, 0) to about (-19.51, -3.09) and (-19.51, 3.09).
            double H = 18;
            float r = m_GuideLines[i].EndSize.Width;
            float r2 = r;

            System.Drawing.Point p = ConvertToUcs(End);
            g.TranslateTransform(p.X, p.Y);

            float angle = m_GuideLines[i].GetAngle();
            if (angle != 0)
              g.RotateTransform(-angle);

            double theta = -Math.PI * H / 180.0;
            float x = -(float)(r * Math.Cos(theta));
            float y = (float)(r * Math.Sin(theta));

            g.DrawLine(Pen, new System.Drawing.Point(0, 0), new System.Drawing.Point(ConvertToUcs(x), ConvertToUcs(y)));

            // As at the start, y is reused from the first stroke of each pair.
            x = -r2 - (float)(r * Math.Cos(theta));
            g.DrawLine(Pen, new System.Drawing.Point(-ConvertToUcs(r2), 0), new System.Drawing.Point(ConvertToUcs(x), ConvertToUcs(y)));

            theta = Math.PI * H / 180.0;
            x = -(float)(r * Math.Cos(theta));
            y = (float)(r * Math.Sin(theta));

            g.DrawLine(Pen, new System.Drawing.Point(0, 0), new System.Drawing.Point(ConvertToUcs(x), ConvertToUcs(y)));

            x = -r2 - (float)(r * Math.Cos(theta));
            g.DrawLine(Pen, new System.Drawing.Point(-ConvertToUcs(r2), 0), new System.Drawing.Point(ConvertToUcs(x), ConvertToUcs(y)));
            g.ResetTransform();
          }
          else
            if (m_GuideLines[i].EndShape == LineEndShapeEnum.Line)
          {
            // End tick: length EndSize.Width, centred on End, perpendicular to the line in the
            // rotated frame.
            float r = m_GuideLines[i].EndSize.Width;

            System.Drawing.Point p = ConvertToUcs(End);
            g.TranslateTransform(p.X, p.Y);

            float angle = m_GuideLines[i].GetAngle();
            if (angle != 0)
              g.RotateTransform(-angle);

            g.DrawLine(Pen, new System.Drawing.Point(0, ConvertToUcs(-r / 2)), new System.Drawing.Point(0, ConvertToUcs(r / 2)));
            g.ResetTransform();
          }
          else
            if (m_GuideLines[i].EndShape == LineEndShapeEnum.Square)
          {
            // The square is centred on End and rotated with the line; EndFill chooses between
            // filling with the brush and outlining with the pen.
            rectangle.Size = m_GuideLines[i].EndSize;

            System.Drawing.Rectangle rec = ConvertToUcs(rectangle);
            rec.Location = new System.Drawing.Point(-rec.Width / 2, -rec.Height / 2);

            System.Drawing.Point p = ConvertToUcs(End);
            g.TranslateTransform(p.X, p.Y);

            float angle = m_GuideLines[i].GetAngle();
            if (angle != 0)
              g.RotateTransform(-angle);

            if (m_GuideLines[i].EndFill == true)
              g.FillRectangle(Brush, rec);
            else
              g.DrawRectangle(Pen, rec);
            g.ResetTransform();
          }
          else
            if (m_GuideLines[i].EndShape == LineEndShapeEnum.SquareX)
          {
            // The end SquareX, like the start one, is always an outline with both diagonals,
            // whatever EndFill says.
            rectangle.Size = m_GuideLines[i].EndSize;

            System.Drawing.Rectangle rec = ConvertToUcs(rectangle);
            rec.Location = new System.Drawing.Point(-rec.Width / 2, -rec.Height / 2);

            System.Drawing.Point p = ConvertToUcs(End);
            g.TranslateTransform(p.X, p.Y);

            float angle = m_GuideLines[i].GetAngle();
            if (angle != 0)
              g.RotateTransform(-angle);

            g.DrawRectangle(Pen, rec);
            g.DrawLine(Pen, new System.Drawing.Point(-rec.Width / 2, rec.Height / 2), new System.Drawing.Point(rec.Width / 2, -rec.Height / 2));
            g.DrawLine(Pen, new System.Drawing.Point(-rec.Width / 2, -rec.Height / 2), new System.Drawing.Point(rec.Width / 2, rec.Height / 2));

            g.ResetTransform();
          }
        }
      }
      // The pen and brush exist only for this call and are released once the loop over all lines
      // has finished.
      Pen.Dispose();
      Brush.Dispose();
    }
  }

}
