/*
 * Draws each visible line in m_SelectedLines onto a Graphics as a highlighted copy, mostly in
 * m_SelectedColor. A line without Thickness is drawn as a plain segment between its extended end
 * points. A line with Thickness becomes a strip polygon, built in a local frame: g is moved to the
 * line's origin and rotated by the line's angle, so the strip can be laid out along the x axis.
 * Location and the end-shape names choose the strip form: a one-sided Top or Bottom band, a
 * centred band with hooked ends, or a centred band with openings. Start and end markers are then
 * drawn at p1 and p2, which the body branch leaves behind. One pen, one brush and the scratch
 * values p1, p2, tp4 and tr are shared by all lines.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;


namespace SYRALIO
{
  public partial class DrawingPanel
  {
    /// <summary>
    /// Renders the selection onto g. The pen's Width is set again for every line. Its colour and
    /// dash style (m_LineStyle) stay the same for all lines. The brush colour changes only while a
    /// filled opening is painted.
    /// </summary>
    void DrawSelectedLines(Graphics g)
    {
      int i;
      // p1 and p2 pass each line's marker anchor points from the body drawing to the marker
      // drawing below, so every body branch must set them before the markers read them.
      PointF p1=new PointF(0f,0f);
      PointF p2=new PointF(0f, 0f);
      // With nothing selected the method returns before any pen or brush is created.
      if (m_SelectedLines.Count == 0) return;
      // The pen outlines strips, thin lines and unfilled markers. Its Width is overwritten for
      // each line, so one pen serves the whole loop.
      Pen tpen = new Pen(m_SelectedColor);
      tpen.DashStyle = m_LineStyle;
      // The brush fills strips, hooked outlines and filled markers. The hooked branches set its
      // Color back to m_SelectedColor before each fill.
      System.Drawing.SolidBrush tbr = new System.Drawing.SolidBrush(m_SelectedColor);
      // tp4 and tr are scratch values reused across lines and across the start and end markers.
      // Each marker sets the fields it reads, so values left from an earlier line do not change
      // its result.
      PointF tp4 = new PointF(0f, 0f);
      RectangleF tr=new RectangleF (0,0,0,0);
      // Lines are painted in list order, so a later line covers an earlier one where they overlap.
      for (i = 0; i < m_SelectedLines.Count; i++)
      {
        // A hidden line is skipped completely, markers included.
        if (m_SelectedLines[i].Visible == true)
        {
          // deformwidth is 1 unless the line's Layer is listed in m_DeformLineLayers. In that case
          // it is m_DeformLine, which scales the strip depth and, in the plain centred strip, the
          // side extensions. Example: m_DeformLine 2 and Thickness 3 give thick 6.
          float deformwidth = 1.0f;
          // The null check lets m_DeformLineLayers be absent, which leaves the factor at 1.
          if ((m_DeformLineLayers != null) && (m_DeformLineLayers.Contains (m_SelectedLines[i].Layer)))
            deformwidth = m_DeformLine;
          // A RealWidth of zero means the pen uses Width plus one, so the selected line draws one
          // unit wider than its Width.
          if (m_SelectedLines[i].RealWidth == 0f)
          {
            tpen.Width = m_SelectedLines[i].Width + 1f ;
          }
          else
          {
            // Otherwise the width is scaled by m_Ratio. Example: m_Ratio 0.5 and RealWidth 4 give
            // a pen width of 2. A product of exactly zero is raised to 1.
            float realwidth = m_Ratio * m_SelectedLines[i].RealWidth ;
            if (realwidth == 0) realwidth = 1f;
            tpen.Width = realwidth;
          }
          // A positive Thickness selects one of the strip polygons. Zero or a negative value falls
          // through to the thin-line branch.
          if (m_SelectedLines[i].Thickness > 0f)
          {
            // thick is the strip's full depth in line units after deformation. The Top and Bottom
            // bands use all of it on one side of the line; the centred forms split it as thick/2
            // on each side.
            float thick = deformwidth*m_SelectedLines[i].Thickness;
            if (m_SelectedLines[i].Location == LineLocationEnum.Top)
            {
              // The line is rebuilt as a horizontal copy of the same length starting at p1. End.X
              // minus Start.X then equals the length, and x can serve as the distance along the
              // line. The real direction comes back through the rotation below.
              float linelength = m_SelectedLines[i].GetLength();
              p1 = m_SelectedLines[i].Start;
              p2 = new PointF(p1.X + linelength, p1.Y);
              LineObject ttline1 = new LineObject(p1, p2);
              // When both side extensions are zero, the origin is Start and ExtStart/ExtEnd
              // lengthen the band. Otherwise the origin is Left and ExtLeft/ExtRight are used
              // instead.
              if ((m_SelectedLines[i].ExtLeftLength == 0f) && (m_SelectedLines[i].ExtRightLength == 0f))
              {
                
                ttline1.ExtStartLength = m_SelectedLines[i].ExtStartLength ;
                ttline1.ExtEndLength =m_SelectedLines[i].ExtEndLength ;
              }
              else
              {
                p1 = m_SelectedLines[i].Left;
                p2 = new PointF(p1.X + linelength, p1.Y);
                ttline1 = new LineObject(p1, p2);
                ttline1.ExtStartLength = m_SelectedLines[i].ExtLeftLength  ;
                ttline1.ExtEndLength = m_SelectedLines[i].ExtRightLength  ;
              }
              // The translate is applied before the rotate, and both use GDI+'s default prepend
              // order. So local points are rotated about (0,0) first and then moved to p0, which
              // puts the local origin on p1 and runs the x axis along the line.
              Point p0 = ConvertToUcs(p1);
              g.TranslateTransform(p0.X, p0.Y);
              
              // The angle is taken from Left when side extensions are in use, matching the origin
              // chosen above. RotateTransform reads it as degrees; negating it turns the frame the
              // other way round from GDI+'s default rotation direction.
              float tangle = m_SelectedLines[i].GetAngle ();
              if ((m_SelectedLines[i].ExtLeftLength != 0f) || (m_SelectedLines[i].ExtRightLength != 0f))
                tangle = m_SelectedLines[i].GetAngle(m_SelectedLines[i].Left);
              // A zero angle needs no rotation, so the call is skipped.
              if (tangle != 0)
                g.RotateTransform( -tangle);
              // For angles above 90 up to and including 270, the depth is negated so the band
              // stays on the same screen side. Example: at 180 the point (x, -thick) is turned a
              // half-turn to (-x, thick), the same side a 0° line gets. Exactly 90 is not flipped;
              // 270 is.
              if ((90 < tangle) && (tangle <= 270))
                thick = -thick;
              // Worked example: length 100, ExtStart 5, ExtEnd 10 and thick 20 give corners at x
              // -5 and 110 and y 0 and 20. Each coordinate goes through ConvertToUcs before it
              // reaches g.
              Point aa0 = new Point(ConvertToUcs(-ttline1.ExtStartLength), 0);
              Point aa1 = new Point(ConvertToUcs(-ttline1.ExtStartLength), ConvertToUcs(thick));
              Point aa2 = new Point(ConvertToUcs((ttline1.End.X - ttline1.Start.X + ttline1.ExtEndLength)), ConvertToUcs(thick));
              Point aa3 = new Point(ConvertToUcs((ttline1.End.X - ttline1.Start.X + ttline1.ExtEndLength)), 0);
              Point[] aaa = { aa0, aa1, aa2, aa3 };
              // IsFill chooses a solid band or an outline drawn with the pen.
              if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr, aaa);
              else g.DrawPolygon(tpen, aaa);

              // ResetTransform returns g to the identity matrix, not to whatever transform it held
              // on entry. The next line or marker builds its own frame from there.
              g.ResetTransform();
            }
            else if (m_SelectedLines[i].Location == LineLocationEnum.Bottom)
            {
              // The Bottom band is built exactly like Top, with the same origin, extension and
              // angle rules.
              float linelength = m_SelectedLines[i].GetLength();
              p1 = m_SelectedLines[i].Start;
              p2 = new PointF(p1.X + linelength, p1.Y);
              LineObject ttline1 = new LineObject(p1, p2);
              if ((m_SelectedLines[i].ExtLeftLength == 0f) && (m_SelectedLines[i].ExtRightLength == 0f))
              {
               
                ttline1.ExtStartLength = m_SelectedLines[i].ExtStartLength ;
                ttline1.ExtEndLength = m_SelectedLines[i].ExtEndLength ;
              }
              else
              {
                p1 = m_SelectedLines[i].Left;
                p2 = new PointF(p1.X + linelength, p1.Y);
                ttline1 = new LineObject(p1, p2);
                ttline1.ExtStartLength = m_SelectedLines[i].ExtLeftLength ;
                ttline1.ExtEndLength =m_SelectedLines[i].ExtRightLength  ;
              }
              
              Point p0 = ConvertToUcs(p1);
              g.TranslateTransform(p0.X, p0.Y);
              float tangle = m_SelectedLines[i].GetAngle();
              if ((m_SelectedLines[i].ExtLeftLength != 0f) || (m_SelectedLines[i].ExtRightLength != 0f))
                tangle = m_SelectedLines[i].GetAngle(m_SelectedLines[i].Left);
              if (tangle != 0)
                g.RotateTransform(-tangle);
              if ((90 < tangle) && (tangle <= 270))
                thick = -thick;
              Point aa0 = new Point(ConvertToUcs(-ttline1.ExtStartLength), 0);
              // The only change from Top is the sign of thick, which puts the band on the other
              // side of the line.
              Point aa1 = new Point(ConvertToUcs(-ttline1.ExtStartLength), ConvertToUcs(-thick));
              Point aa2 = new Point(ConvertToUcs((ttline1.End.X - ttline1.Start.X + ttline1.ExtEndLength)), ConvertToUcs(-thick));
              Point aa3 = new Point(ConvertToUcs((ttline1.End.X - ttline1.Start.X + ttline1.ExtEndLength)), 0);
              Point[] aaa = { aa0, aa1, aa2, aa3 };
              if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr, aaa);
              else g.DrawPolygon(tpen, aaa);

              g.ResetTransform();
            }
            else
            {
              // The enum names are matched as text. Any StartShape or EndShape whose name contains
              // either substring selects the hooked form. The layout inside is then chosen by
              // LeftShape and RightShape, not by StartShape and EndShape.
              if ((m_SelectedLines[i].StartShape.ToString().IndexOf("GK") != -1) || (m_SelectedLines[i].StartShape.ToString().IndexOf("JT") != -1)
                || (m_SelectedLines[i].EndShape.ToString().IndexOf("GK") != -1) || (m_SelectedLines[i].EndShape.ToString().IndexOf("JT") !=-1))
              {
                
                LineObject tt1;
                float linelength = m_SelectedLines[i].GetLength();
                float tangle = 0;
                // The origin is whichever endpoint equals Left: Start if Start.Equals(Left),
                // otherwise End. The angle is measured from that same point. Equals compares the
                // PointF coordinates exactly.
                if (m_SelectedLines[i].Start.Equals(m_SelectedLines[i].Left))
                {
                  p1 = m_SelectedLines[i].Start;
                  p2 = new PointF(p1.X + linelength, p1.Y);
                  tangle = m_SelectedLines[i].GetAngle(m_SelectedLines[i].Start);
                }
                else
                {
                  p1 = m_SelectedLines[i].End;
                  p2 = new PointF(p1.X + linelength, p1.Y);
                  tangle = m_SelectedLines[i].GetAngle(m_SelectedLines[i].End);
                }
                // Only the hooked-form extensions are copied. The band runs in x from
                // -ExtLeftTopLength to length plus ExtRightBottomLength and in y from -thick/2 to
                // +thick/2.
                tt1 = new LineObject(p1, p2);
                tt1.ExtLeftTopLength  = m_SelectedLines[i].ExtLeftTopLength ;
                tt1.ExtRightBottomLength = m_SelectedLines[i].ExtRightBottomLength ;
                
                Point p0 = ConvertToUcs(p1);
                g.TranslateTransform(p0.X, p0.Y);
                
               
                if (tangle != 0)
                  g.RotateTransform(-tangle);
                // A GKupper left end raises a hook of LeftSize on the negative-y side of the band.
                if (m_SelectedLines[i].LeftShape == LineEndShapeEnum.GKupper)
                {

                  // With both ends hooked on the negative-y side, the eight points trace the +y
                  // edge, the right hook, the inner edge between the hooks and the left hook. Each
                  // hook's top is at thick/2 minus its Height. Example: thick 2 and
                  // LeftSize.Height 10 put the top at y -9, spanning 10 from the +y edge at 1.
                  if ((m_SelectedLines[i].RightShape == LineEndShapeEnum.GKupper) || (m_SelectedLines[i].RightShape == LineEndShapeEnum.JTupper))
                  {
                    // aa1 to aa2 is the band's +y edge along its whole extended length.
                    Point aa1 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), ConvertToUcs(thick / 2f));
                    Point aa2 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                      ConvertToUcs(thick / 2f));
                    // aa3 to aa5 form the right hook: RightSize.Width back from the right end,
                    // rising to RightSize.Height.
                    Point aa3 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                    -ConvertToUcs(m_SelectedLines[i].RightSize.Height - thick / 2f));
                    Point aa4 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength  - m_SelectedLines[i].RightSize.Width)),
                       -ConvertToUcs(m_SelectedLines[i].RightSize.Height - thick / 2f));
                    Point aa5 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength - m_SelectedLines[i].RightSize.Width)),
                      -ConvertToUcs(thick / 2f));
                    // aa6 to aa8 form the left hook: LeftSize.Width in from the left end, rising
                    // to LeftSize.Height.
                    Point aa6 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength  + m_SelectedLines[i].LeftSize.Width)),
                      -ConvertToUcs(thick / 2f));
                    Point aa7 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength  + m_SelectedLines[i].LeftSize.Width)),
                      -ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point aa8 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength )),
                      -ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point[] pt = { aa1, aa2, aa3, aa4, aa5, aa6, aa7, aa8 };
                    tbr.Color = m_SelectedColor;
                    if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr, pt);
                    else g.DrawPolygon(tpen, pt);
                    if (m_SelectedLines[i].RightShape == LineEndShapeEnum.JTupper)
                    {
                      float tt = tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength ;
                      Point p11 = new Point(ConvertToUcs(tt - 0.8f * m_SelectedLines[i].RightSize.Width), -ConvertToUcs(thick / 2f));
                      Point p12 = new Point(ConvertToUcs(tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength ), -ConvertToUcs(thick / 2f));
                      g.DrawLine(tpen, p11, p12);
                    }
                    g.ResetTransform();

                  }
                  else
                  {
                    // The right end is not hooked upward, so the six points outline the band with
                    // only the left hook. This also covers a right end hooked on the lower side.
                    Point aa1 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), ConvertToUcs(thick / 2f));
                    Point aa2 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                      ConvertToUcs(thick / 2f));
                    Point aa3 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                    -ConvertToUcs(thick / 2f));
                    Point aa4 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength  + m_SelectedLines[i].LeftSize.Width)),
                       -ConvertToUcs(thick / 2f));
                    Point aa5 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength  + m_SelectedLines[i].LeftSize.Width)),
                      -ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point aa6 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength )),
                      -ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point[] pt = { aa1, aa2, aa3, aa4, aa5, aa6 };
                    tbr.Color = m_SelectedColor;
                    if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr, pt);
                    else g.DrawPolygon(tpen, pt);
                    g.ResetTransform();
                  }

                }
                else if (m_SelectedLines[i].LeftShape == LineEndShapeEnum.GKlower)
                {

                  // GKlower mirrors GKupper with every y sign swapped, so both hooks sit on the +y
                  // side.
                  if ((m_SelectedLines[i].RightShape == LineEndShapeEnum.GKlower) || (m_SelectedLines[i].RightShape == LineEndShapeEnum.JTlower))
                  {
                    Point aa1 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), -ConvertToUcs(thick / 2f));
                    Point aa2 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                      -ConvertToUcs(thick / 2f));
                    Point aa3 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                    ConvertToUcs(m_SelectedLines[i].RightSize.Height - thick / 2f));
                    Point aa4 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength  - m_SelectedLines[i].RightSize.Width)),
                       ConvertToUcs(m_SelectedLines[i].RightSize.Height - thick / 2f));
                    Point aa5 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength - m_SelectedLines[i].RightSize.Width)),
                      ConvertToUcs(thick / 2f));
                    Point aa6 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength  + m_SelectedLines[i].LeftSize.Width)),
                      ConvertToUcs(thick / 2f));
                    Point aa7 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength  + m_SelectedLines[i].LeftSize.Width)),
                      ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point aa8 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength )),
                      ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point[] pt = { aa1, aa2, aa3, aa4, aa5, aa6, aa7, aa8 };
                    tbr.Color = m_SelectedColor;
                    if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr,  pt);
                    else g.DrawPolygon(tpen, pt);
                    // The JTlower right line lies on the +thick/2 edge, the inner side of a lower
                    // hook.
                    if (m_SelectedLines[i].RightShape == LineEndShapeEnum.JTlower)
                    {
                      float tt = tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength ;
                      Point p11 = new Point(ConvertToUcs(tt - 0.8f * m_SelectedLines[i].RightSize.Width), ConvertToUcs(thick / 2f));
                      Point p12 = new Point(ConvertToUcs(tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength), ConvertToUcs(thick / 2f));
                      g.DrawLine(tpen, p11, p12);
                    }
                    g.ResetTransform();
                  }
                  else
                  {
                    // Left hook only, lower side: the same six-point shape as the upper case,
                    // mirrored in y.
                    Point aa1 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), -ConvertToUcs(thick / 2f));
                    Point aa2 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                      -ConvertToUcs(thick / 2f));
                    Point aa3 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                    ConvertToUcs(thick / 2f));
                    Point aa4 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength  + m_SelectedLines[i].LeftSize.Width)),
                       ConvertToUcs(thick / 2f));
                    Point aa5 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength  + m_SelectedLines[i].LeftSize.Width)),
                      ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point aa6 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength )),
                      ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point[] pt = { aa1, aa2, aa3, aa4, aa5, aa6 };
                    tbr.Color = m_SelectedColor;
                    if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr, pt);
                    else g.DrawPolygon(tpen, pt);
                    g.ResetTransform();
                  }


                }
               else if (m_SelectedLines[i].LeftShape == LineEndShapeEnum.JTupper)
                {

                  // JTupper on the left draws the same outlines as GKupper and then adds the left
                  // end line.
                  if ((m_SelectedLines[i].RightShape == LineEndShapeEnum.GKupper) || (m_SelectedLines[i].RightShape == LineEndShapeEnum.JTupper))
                  {
                    Point aa1 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), ConvertToUcs(thick / 2f));
                    Point aa2 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                      ConvertToUcs(thick / 2f));
                    Point aa3 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                    -ConvertToUcs(m_SelectedLines[i].RightSize.Height - thick / 2f));
                    Point aa4 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength  - m_SelectedLines[i].RightSize.Width)),
                       -ConvertToUcs(m_SelectedLines[i].RightSize.Height - thick / 2f));
                    Point aa5 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength - m_SelectedLines[i].RightSize.Width)),
                      -ConvertToUcs(thick / 2f));
                    Point aa6 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength + m_SelectedLines[i].LeftSize.Width)),
                      -ConvertToUcs(thick / 2f));
                    Point aa7 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength + m_SelectedLines[i].LeftSize.Width)),
                      -ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point aa8 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength )),
                      -ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point[] pt = { aa1, aa2, aa3, aa4, aa5, aa6, aa7, aa8 };
                    tbr.Color = m_SelectedColor;
                    if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr, pt);
                    else g.DrawPolygon(tpen, pt);
                    // The left end line runs along y -thick/2 from the left end for 0.8 of
                    // LeftSize.Width.
                    Point aa11 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), -ConvertToUcs(thick / 2f));
                    Point aa22 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength  + 0.8f * m_SelectedLines[i].LeftSize.Width),
                      -ConvertToUcs(thick / 2f));
                    g.DrawLine(tpen, aa11, aa22);
                    if (m_SelectedLines[i].RightShape == LineEndShapeEnum.JTupper)
                    {
                      float tt = (tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength );
                      Point p11 = new Point(ConvertToUcs(tt - 0.8f * m_SelectedLines[i].RightSize.Width), -ConvertToUcs(thick / 2f));
                      Point p12 = new Point(ConvertToUcs(tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength ), -ConvertToUcs(thick / 2f));
                      g.DrawLine(tpen, p11, p12);
                    }
                    g.ResetTransform();

                  }
                  else
                  {
                    // Left JTupper hook without a matching right hook: six-point outline plus the
                    // left end line.
                    Point aa1 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), ConvertToUcs(thick / 2f));
                    Point aa2 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                      ConvertToUcs(thick / 2f));
                    Point aa3 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                    -ConvertToUcs(thick / 2f));
                    Point aa4 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength  + m_SelectedLines[i].LeftSize.Width)),
                       -ConvertToUcs(thick / 2f));
                    Point aa5 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength  + m_SelectedLines[i].LeftSize.Width)),
                      -ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point aa6 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength )),
                      -ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point[] pt = { aa1, aa2, aa3, aa4, aa5, aa6 };
                    tbr.Color = m_SelectedColor;
                    if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr, pt);
                    else g.DrawPolygon(tpen, pt);
                    // This left end line is the same one drawn in the two-hook case above.
                    Point aa11 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), -ConvertToUcs(thick / 2f));
                    Point aa22 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength  + 0.8f * m_SelectedLines[i].LeftSize.Width),
                      -ConvertToUcs(thick / 2f));
                    g.DrawLine(tpen, aa11, aa22);
                    g.ResetTransform();
                  }

                }
                else if (m_SelectedLines[i].LeftShape == LineEndShapeEnum.JTlower)
                {

                  // JTlower on the left mirrors JTupper in y: hooks on the +y side and the end
                  // line on +thick/2.
                  if ((m_SelectedLines[i].RightShape == LineEndShapeEnum.GKlower) || (m_SelectedLines[i].RightShape == LineEndShapeEnum.JTlower))
                  {
                    Point aa1 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), -ConvertToUcs(thick / 2f));
                    Point aa2 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                      -ConvertToUcs(thick / 2f));
                    Point aa3 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                    ConvertToUcs(m_SelectedLines[i].RightSize.Height - thick / 2f));
                    Point aa4 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength  - m_SelectedLines[i].RightSize.Width)),
                       ConvertToUcs(m_SelectedLines[i].RightSize.Height - thick / 2f));
                    Point aa5 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength - m_SelectedLines[i].RightSize.Width)),
                      ConvertToUcs(thick / 2f));
                    Point aa6 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength + m_SelectedLines[i].LeftSize.Width)),
                      ConvertToUcs(thick / 2f));
                    Point aa7 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength + m_SelectedLines[i].LeftSize.Width)),
                      ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point aa8 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength )),
                      ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point[] pt = {aa1, aa2, aa3, aa4, aa5, aa6, aa7, aa8 };
                    tbr.Color = m_SelectedColor;
                    if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr, pt);
                    else g.DrawPolygon(tpen, pt);
                    // The left end line sits on the +thick/2 edge for 0.8 of LeftSize.Width.
                    Point aa11 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), ConvertToUcs(thick / 2f));
                    Point aa22 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength  + 0.8f * m_SelectedLines[i].LeftSize.Width),
                      ConvertToUcs(thick / 2f));
                    g.DrawLine(tpen, aa11, aa22);
                    if (m_SelectedLines[i].RightShape == LineEndShapeEnum.JTlower)
                    {
                      float tt = tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength ;
                      Point p11 = new Point(ConvertToUcs(tt - 0.8f * m_SelectedLines[i].RightSize.Width), ConvertToUcs(thick / 2f));
                      Point p12 = new Point(ConvertToUcs(tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength ), ConvertToUcs(thick / 2f));
                      g.DrawLine(tpen, p11, p12);
                    }
                    g.ResetTransform();

                  }
                  else
                  {
                    // Left lower hook only, plus its end line.
                    Point aa1 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength  ), -ConvertToUcs(thick / 2f));
                    Point aa2 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                      -ConvertToUcs(thick / 2f));
                    Point aa3 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                    ConvertToUcs(thick / 2f));
                    Point aa4 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength  + m_SelectedLines[i].LeftSize.Width)),
                       ConvertToUcs(thick / 2f));
                    Point aa5 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength   + m_SelectedLines[i].LeftSize.Width)),
                      ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point aa6 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength  )),
                      ConvertToUcs(m_SelectedLines[i].LeftSize.Height - thick / 2f));
                    Point[] pt = { aa1, aa2, aa3, aa4, aa5, aa6 };
                    tbr.Color = m_SelectedColor;
                    if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr, pt);
                    else g.DrawPolygon(tpen, pt);
                    // The same left end line as in the two-hook lower case.
                    Point aa11 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), ConvertToUcs(thick / 2f));
                    Point aa22 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength + 0.8f * m_SelectedLines[i].LeftSize.Width),
                      ConvertToUcs(thick / 2f));
                    g.DrawLine(tpen, aa11, aa22);
                    g.ResetTransform();
                  }
                }
                else 
                {
                  // The left end has no hook, so only the right end carries one. The left end is
                  // closed straight across the band at -ExtLeftTopLength.
                  if ((m_SelectedLines[i].RightShape == LineEndShapeEnum.GKupper) || (m_SelectedLines[i].RightShape == LineEndShapeEnum.JTupper))
                  {   
                    // The outline runs along the +y edge, up the right hook on the negative-y
                    // side, then back along -thick/2 to the plain left end.
                    Point p0_1 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), ConvertToUcs(thick / 2f));
                    Point aa2 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                    ConvertToUcs(thick / 2f));
                    Point aa3 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                    -ConvertToUcs(m_SelectedLines[i].RightSize.Height - thick / 2f));
                    Point aa4 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength  - m_SelectedLines[i].RightSize.Width)),
                       -ConvertToUcs(m_SelectedLines[i].RightSize.Height - thick / 2f));
                    Point aa5 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength  - m_SelectedLines[i].RightSize.Width)),
                      -ConvertToUcs(thick / 2f));
                    Point aa6 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength )),
                      -ConvertToUcs(thick / 2f));
                    Point[] pt = { p0_1, aa2, aa3, aa4, aa5, aa6 };
                    tbr.Color = m_SelectedColor;
                    if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr, pt);
                    else g.DrawPolygon(tpen, pt);
                    // A JTupper right end again adds its inner-edge line of 0.8 of
                    // RightSize.Width.
                    if (m_SelectedLines[i].RightShape == LineEndShapeEnum.JTupper)
                    {
                      float tt = tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength ;
                      Point p11 = new Point(ConvertToUcs(tt - 0.8f * m_SelectedLines[i].RightSize.Width), -ConvertToUcs(thick / 2f));
                      Point p12 = new Point(ConvertToUcs(tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength ), -ConvertToUcs(thick / 2f));
                      g.DrawLine(tpen, p11, p12);
                    }
                    g.ResetTransform();
                  }
                  else if ((m_SelectedLines[i].RightShape == LineEndShapeEnum.GKlower) || (m_SelectedLines[i].RightShape == LineEndShapeEnum.JTlower))
                  {
                    // Right hook on the +y side with a plain left end: the upward case mirrored in
                    // y.
                    Point aa1 = new Point(ConvertToUcs(-tt1.ExtLeftTopLength ), -ConvertToUcs(thick / 2f));
                    Point aa2 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                      -ConvertToUcs(thick / 2f));
                    Point aa3 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength )),
                    ConvertToUcs(m_SelectedLines[i].RightSize.Height - thick / 2f));
                    Point aa4 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength  - m_SelectedLines[i].RightSize.Width)),
                       ConvertToUcs(m_SelectedLines[i].RightSize.Height - thick / 2f));
                    Point aa5 = new Point(ConvertToUcs((tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength  - m_SelectedLines[i].RightSize.Width)),
                      ConvertToUcs(thick / 2f));
                    Point aa6 = new Point(ConvertToUcs((-tt1.ExtLeftTopLength )),
                      ConvertToUcs(thick / 2f));
                    Point[] pt = { aa1, aa2, aa3, aa4, aa5, aa6 };
                    tbr.Color = m_SelectedColor;
                    if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr, pt);
                    else g.DrawPolygon(tpen, pt);
                    // The JTlower right line lies on +thick/2.
                    if (m_SelectedLines[i].RightShape == LineEndShapeEnum.JTlower)
                    {
                      float tt = tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength ;
                      Point p11 = new Point(ConvertToUcs(tt - 0.8f * m_SelectedLines[i].RightSize.Width), ConvertToUcs(thick / 2f));
                      Point p12 = new Point(ConvertToUcs(tt1.End.X - tt1.Start.X + tt1.ExtRightBottomLength ), ConvertToUcs(thick / 2f));
                      g.DrawLine(tpen, p11, p12);
                    }
                    g.ResetTransform();
                  }
                  
                  
                }
              }
              else
              {
                // This is the plain centred strip. Origin, extension and angle follow the Top
                // band's rules, except that the side extensions are scaled by deformwidth.
                float linelength = m_SelectedLines[i].GetLength();
                p1 = m_SelectedLines[i].Start;
              p2 = new PointF(p1.X + linelength, p1.Y);
              LineObject ttline1 = new LineObject(p1, p2);
              if ((m_SelectedLines[i].ExtLeftLength == 0f) && (m_SelectedLines[i].ExtRightLength == 0f))
              {
                
                ttline1.ExtStartLength = m_SelectedLines[i].ExtStartLength ;
                ttline1.ExtEndLength = m_SelectedLines[i].ExtEndLength ;
              }
              else
              {
                p1 = m_SelectedLines[i].Left;
                p2 = new PointF(p1.X + linelength, p1.Y);
                ttline1 = new LineObject(p1, p2);
                // Only this branch multiplies the side extensions by deformwidth; the start and
                // end extensions are copied unscaled.
                ttline1.ExtStartLength = deformwidth *m_SelectedLines[i].ExtLeftLength ;
                ttline1.ExtEndLength = deformwidth * m_SelectedLines[i].ExtRightLength ;
              }
              Point p0 = ConvertToUcs(p1);
              g.TranslateTransform(p0.X, p0.Y);
              float tangle = m_SelectedLines[i].GetAngle();
              if ((m_SelectedLines[i].ExtLeftLength != 0f) || (m_SelectedLines[i].ExtRightLength != 0f))
                tangle = m_SelectedLines[i].GetAngle(m_SelectedLines[i].Left);
              if (tangle != 0)
                g.RotateTransform(-tangle);

              // The band spans ±thick/2 around the line, from -ExtStartLength to length plus
              // ExtEndLength.
              Point aa0 = new Point(ConvertToUcs(-ttline1.ExtStartLength), -ConvertToUcs(thick / 2f));
              Point aa1 = new Point(ConvertToUcs(-ttline1.ExtStartLength), ConvertToUcs(thick / 2f));
              Point aa2 = new Point(ConvertToUcs((ttline1.End.X - ttline1.Start.X + ttline1.ExtEndLength)),
                ConvertToUcs(thick / 2f));
              Point aa3 = new Point(ConvertToUcs((ttline1.End.X - ttline1.Start.X + ttline1.ExtEndLength)),
                -ConvertToUcs(thick / 2f));
              Point[] aaa = { aa0, aa1, aa2, aa3 };
              if (m_SelectedLines[i].IsFill == true) g.FillPolygon(tbr, aaa);
              else g.DrawPolygon(tpen, aaa);
              // Openings are drawn in the same rotated frame. Each opening's Start and Length are
              // x distances from the local origin (Start or Left), so an opening follows the
              // strip. Example: Start 20 and Length 10 give a rectangle from x 20 to 30 through
              // the full depth.
              for (int j = 0; j < m_SelectedLines[i].Opens.Count; j++)
              {
                OpenObject tobj1 = m_SelectedLines[i].Opens[j];
                aa0 = new Point(ConvertToUcs(tobj1.Start), -ConvertToUcs(thick / 2f));
                aa1 = new Point(ConvertToUcs(tobj1.Start), ConvertToUcs(thick / 2f));
                aa2 = new Point(ConvertToUcs((tobj1.Start + tobj1.Length)),
                  ConvertToUcs(thick / 2f));
                aa3 = new Point(ConvertToUcs((tobj1.Start + tobj1.Length)),
                  -ConvertToUcs(thick / 2f));
                Point[] openp = { aa0, aa1, aa2, aa3 };
                // A filled opening changes tbr.Color to the opening's FillColor, then sets it back
                // to m_SelectedColor for the fills that follow.
                if (tobj1.IsFill == true)
                {
                  tbr.Color = tobj1.FillColor;
                  g.FillPolygon(tbr, openp);
                  tbr.Color = m_SelectedColor;
                }
                else
                {
                  // An unfilled opening is outlined. With ShowCrossLine set, its two diagonals
                  // aa0–aa2 and aa1–aa3 form an X.
                  g.DrawPolygon(tpen, openp);
                  if (tobj1.ShowCrossLine)
                  {
                    g.DrawLine(tpen, aa0, aa2);
                    g.DrawLine(tpen, aa1, aa3);
                  }
                }
              }

              g.ResetTransform();
            }
            }
            // After any strip, markers are anchored at the unextended Start and End.
            p1 = m_SelectedLines[i].Start;
            p2 = m_SelectedLines[i].End;
          }//Thick
          else
          {
            // A thin line is drawn between its extended points in untransformed coordinates, so no
            // transform is set or reset here. Its markers then sit at those extended points.
            p1 = m_SelectedLines[i].GetExtendedPoint(m_SelectedLines[i].Start);
            p2 = m_SelectedLines[i].GetExtendedPoint(m_SelectedLines[i].End);
            g.DrawLine(tpen, ConvertToUcs(p1), ConvertToUcs(p2));

          }
          // End markers are placed at p1 and p2 as left by the branch above. For strips, these are
          // the line's Start and End points, not the extended ends.
          if (m_SelectedLines[i].StartShape == LineEndShapeEnum.Circle)
          {
            // The circle is drawn without any transform, so it does not turn with the line. tr is
            // offset from p1 by half of StartSize before conversion.
            tp4.X = p1.X - m_SelectedLines[i].StartSize.Width / 2;
            tp4.Y = p1.Y + m_SelectedLines[i].StartSize.Height / 2;
            tr.Location = tp4;
            tr.Size = m_SelectedLines[i].StartSize;
            if (m_SelectedLines[i].StartFill == true)
              g.FillEllipse(tbr, ConvertToUcs(tr));
            else g.DrawEllipse(tpen, ConvertToUcs(tr));
          }
          else if (m_SelectedLines[i].StartShape == LineEndShapeEnum.Arrow)
          {
            // The arrowhead is two barbs 18 degrees either side of the local x axis, each
            // StartSize.Width long, from a tip at p1. Example: width 10 gives barb ends near
            // (9.51, -3.09) and (9.51, 3.09), reaching into the line.
            double aa = 18f;
            float ss = m_SelectedLines[i].StartSize.Width;
            Point p0 = ConvertToUcs(p1);
            g.TranslateTransform(p0.X, p0.Y);
            // Markers always take GetAngle() with no argument, even when a strip's angle came from
            // Left.
            float tangle = m_SelectedLines[i].GetAngle();
            if (tangle != 0)
              g.RotateTransform( -tangle);
            double bb = -Math.PI * aa / 180.0;
            float x1 = (float)(ss * Math.Cos(bb));
            float y1 = (float)(ss * Math.Sin(bb));
            g.DrawLine(tpen, new Point(0, 0), new Point(ConvertToUcs(x1), ConvertToUcs(y1)));
            bb = Math.PI * aa / 180.0;
            x1 = (float)(ss * Math.Cos(bb));
            y1 = (float)(ss * Math.Sin(bb));
            g.DrawLine(tpen, new Point(0, 0), new Point(ConvertToUcs(x1), ConvertToUcs(y1)));
            g.ResetTransform();
          }
          else if (m_SelectedLines[i].StartShape == LineEndShapeEnum.WArrow)
          {
            // WArrow draws two arrowheads of the same shape, the second with its tip w =
            // StartSize.Width further along the line. Example: width 10 puts the second tip at x
            // 10, with barbs reaching about x 19.51.
            double aa = 18f;
            float ss = m_SelectedLines[i].StartSize.Width;
            float w = ss*1.0f;
            Point p0 = ConvertToUcs(p1);
            g.TranslateTransform(p0.X, p0.Y);
            float tangle = m_SelectedLines[i].GetAngle();
            if (tangle != 0)
              g.RotateTransform( -tangle);
            double bb = -Math.PI * aa / 180.0;
            float x1 = (float)(ss * Math.Cos(bb));
            float y1 = (float)(ss * Math.Sin(bb));
            g.DrawLine(tpen, new Point(0, 0), new Point(ConvertToUcs(x1), ConvertToUcs(y1)));
            x1 = w + (float)(ss * Math.Cos(bb));
            g.DrawLine(tpen, new Point(ConvertToUcs(w), 0), new Point(ConvertToUcs(x1), ConvertToUcs(y1)));
            bb = Math.PI * aa / 180.0;
            x1 = (float)(ss * Math.Cos(bb));
            y1 = (float)(ss * Math.Sin(bb));
            g.DrawLine(tpen, new Point(0, 0), new Point(ConvertToUcs(x1), ConvertToUcs(y1)));
            x1 = w + (float)(ss * Math.Cos(bb));
            g.DrawLine(tpen, new Point(ConvertToUcs(w), 0), new Point(ConvertToUcs(x1), ConvertToUcs(y1)));
            g.ResetTransform();
          }
          else if (m_SelectedLines[i].StartShape == LineEndShapeEnum.Line)
          {
            // The tick is a line of length StartSize.Width crossing the line at right angles,
            // centred on p1.
            float ss = m_SelectedLines[i].StartSize.Width;
            Point p0 = ConvertToUcs(p1);
            g.TranslateTransform(p0.X, p0.Y);
            float tangle = m_SelectedLines[i].GetAngle();
            if (tangle != 0)
              g.RotateTransform( -tangle);
            g.DrawLine(tpen, new Point(0, ConvertToUcs(-ss / 2f)), new Point(0, ConvertToUcs(ss / 2f)));
            g.ResetTransform();
          }
          else if (m_SelectedLines[i].StartShape == LineEndShapeEnum.Square)
          {
            // Only the converted width and height are kept. The location is reset so the square is
            // centred on the local origin, and the transform then puts that centre on p1, turned
            // with the line.
            tr.Size = m_SelectedLines[i].StartSize;
            Rectangle aa = ConvertToUcs(tr);
            aa.Location = new Point(-aa.Width / 2, -aa.Height / 2);
            Point p0 = ConvertToUcs(p1);
            g.TranslateTransform(p0.X, p0.Y);
            float tangle = m_SelectedLines[i].GetAngle();
            if (tangle != 0)
              g.RotateTransform( -tangle);
            if (m_SelectedLines[i].StartFill == true) g.FillRectangle(tbr, aa);
            else g.DrawRectangle(tpen, aa);
            g.ResetTransform();
          }
          else if (m_SelectedLines[i].StartShape == LineEndShapeEnum.SquareX)
          {
            // SquareX is always outlined, whatever StartFill holds, and its two diagonals are
            // added.
            tr.Size = m_SelectedLines[i].StartSize;
            Rectangle aa = ConvertToUcs(tr);
            aa.Location = new Point(-aa.Width / 2, -aa.Height / 2);
            Point p0 = ConvertToUcs(p1);
            g.TranslateTransform(p0.X, p0.Y);
            float tangle = m_SelectedLines[i].GetAngle();
            if (tangle != 0)
              g.RotateTransform( -tangle);
            g.DrawRectangle(tpen, aa);
            g.DrawLine(tpen, new Point(-aa.Width / 2, aa.Height / 2),
              new Point(aa.Width / 2, -aa.Height / 2));
            g.DrawLine(tpen, new Point(-aa.Width / 2, -aa.Height / 2),
              new Point(aa.Width / 2, aa.Height / 2));
            g.ResetTransform();
          }

          // End markers repeat the start markers at p2, using EndSize and EndFill.
          if (m_SelectedLines[i].EndShape == LineEndShapeEnum.Circle)
          {
            tp4.X = p2.X - m_SelectedLines[i].EndSize.Width / 2;
            tp4.Y = p2.Y + m_SelectedLines[i].EndSize.Height / 2;
            tr.Location = tp4;
            tr.Size = m_SelectedLines[i].EndSize;
            if (m_SelectedLines[i].EndFill == true)
              g.FillEllipse(tbr, ConvertToUcs(tr));
            else g.DrawEllipse(tpen, ConvertToUcs(tr));
          }
          else if (m_SelectedLines[i].EndShape == LineEndShapeEnum.Arrow)
          {
            // The x values are negated so the barbs point back along the line toward its start.
            // Example: width 10 gives barb ends near (-9.51, -3.09) and (-9.51, 3.09).
            double aa = 18f;
            float ss = m_SelectedLines[i].EndSize.Width;
            Point p0 = ConvertToUcs(p2);
            g.TranslateTransform(p0.X, p0.Y);

            float tangle = m_SelectedLines[i].GetAngle();
            if (tangle != 0)
              g.RotateTransform( -tangle);
            double bb = -Math.PI * aa / 180.0;
            float x1 = -(float)(ss * Math.Cos(bb));
            float y1 = (float)(ss * Math.Sin(bb));
            g.DrawLine(tpen, new Point(0, 0), new Point(ConvertToUcs(x1), ConvertToUcs(y1)));
            bb = Math.PI * aa / 180.0;
            x1 = -(float)(ss * Math.Cos(bb));
            y1 = (float)(ss * Math.Sin(bb));
            g.DrawLine(tpen, new Point(0, 0), new Point(ConvertToUcs(x1), ConvertToUcs(y1)));
            g.ResetTransform();
          }
          else if (m_SelectedLines[i].EndShape == LineEndShapeEnum.WArrow)
          {
            // The second end arrowhead has its tip at -w, one EndSize.Width back along the line
            // from p2.
            double aa = 18f;
            float ss = m_SelectedLines[i].EndSize.Width;
            float w = ss * 1.0f;
            Point p0 = ConvertToUcs(p2);
            g.TranslateTransform(p0.X, p0.Y);

            float tangle = m_SelectedLines[i].GetAngle();
            if (tangle != 0)
              g.RotateTransform( -tangle);
            double bb = -Math.PI * aa / 180.0;
            float x1 = -(float)(ss * Math.Cos(bb));
            float y1 = (float)(ss * Math.Sin(bb));
            g.DrawLine(tpen, new Point(0, 0), new Point(ConvertToUcs(x1), ConvertToUcs(y1)));
            x1 = -w - (float)(ss * Math.Cos(bb));
            g.DrawLine(tpen, new Point(-ConvertToUcs(w), 0), new Point(ConvertToUcs(x1), ConvertToUcs(y1)));
            bb = Math.PI * aa / 180.0;
            x1 = -(float)(ss * Math.Cos(bb));
            y1 = (float)(ss * Math.Sin(bb));
            g.DrawLine(tpen, new Point(0, 0), new Point(ConvertToUcs(x1), ConvertToUcs(y1)));

            x1 = -w - (float)(ss * Math.Cos(bb));
            g.DrawLine(tpen, new Point(-ConvertToUcs(w), 0), new Point(ConvertToUcs(x1), ConvertToUcs(y1)));
            g.ResetTransform();
          }
          else if (m_SelectedLines[i].EndShape == LineEndShapeEnum.Line)
          {
            // End tick: a line of length EndSize.Width across the line at p2.
            float ss = m_SelectedLines[i].EndSize.Width;
            Point p0 = ConvertToUcs(p2);
            g.TranslateTransform(p0.X, p0.Y);
            float tangle = m_SelectedLines[i].GetAngle();
            if (tangle != 0)
              g.RotateTransform( -tangle);
            g.DrawLine(tpen, new Point(0, ConvertToUcs(-ss / 2f)), new Point(0, ConvertToUcs(ss / 2f)));
            g.ResetTransform();
          }
          else if (m_SelectedLines[i].EndShape == LineEndShapeEnum.Square)
          {
            // The square is centred on p2 the same way the start square is centred on p1.
            tr.Size = m_SelectedLines[i].EndSize;
            Rectangle rr = ConvertToUcs(tr);
            rr.Location = new Point(-rr.Width / 2, -rr.Height / 2);
            Point p0 = ConvertToUcs(p2);
            g.TranslateTransform(p0.X, p0.Y);
            float tangle = m_SelectedLines[i].GetAngle();
            if (tangle != 0)
              g.RotateTransform(- tangle);
            if (m_SelectedLines[i].EndFill == true) g.FillRectangle(tbr, rr);
            else g.DrawRectangle(tpen, rr);
            g.ResetTransform();
          }
          else if (m_SelectedLines[i].EndShape == LineEndShapeEnum.SquareX)
          {
            // The end SquareX is outlined with both diagonals, whatever EndFill holds.
            tr.Size = m_SelectedLines[i].EndSize;
            Rectangle aa = ConvertToUcs(tr);
            aa.Location = new Point(-aa.Width / 2, -aa.Height / 2);
            Point p0 = ConvertToUcs(p2);
            g.TranslateTransform(p0.X, p0.Y);
            float tangle = m_SelectedLines[i].GetAngle();
            if (tangle != 0)
              g.RotateTransform(- tangle);
            g.DrawRectangle(tpen, aa);
            g.DrawLine(tpen, new Point(-aa.Width / 2, aa.Height / 2),
              new Point(aa.Width / 2, -aa.Height / 2));
            g.DrawLine(tpen, new Point(-aa.Width / 2, -aa.Height / 2),
              new Point(aa.Width / 2, aa.Height / 2));
            g.ResetTransform();
          }

        }
      }
      // The pen is disposed once, after all lines have been drawn.
      tpen.Dispose();
    }

  }
}
