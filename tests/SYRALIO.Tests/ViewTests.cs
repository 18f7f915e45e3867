using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace SYRALIO.Tests
{
    public partial class TestPanel
    {
        /// <summary>A click at a pixel.</summary>
        public void ClickPx(int x, int y, MouseButtons button = MouseButtons.Left)
        {
            Down(new Point(x, y), button);
            Up(new Point(x, y), button);
        }
    }

    /// <summary>Zoom and pan, by the mouse and by the public methods, and the rubber bands.</summary>
    public class ViewTests
    {
        /// <summary>Pixels between the images of two world points, one per axis.</summary>
        static Size Span(TestPanel p, PointF a, PointF b)
        {
            Point pa = p.ConvertToUcs(a), pb = p.ConvertToUcs(b);
            return new Size(Math.Abs(pa.X - pb.X), Math.Abs(pa.Y - pb.Y));
        }

        static void Near(Point expected, Point actual)
        {
            Assert.InRange(actual.X, expected.X - 1, expected.X + 1);
            Assert.InRange(actual.Y, expected.Y - 1, expected.Y + 1);
        }

        [Theory]
        [InlineData(false)]   // two clicks
        [InlineData(true)]    // one drag
        public void AreaZoom_FitsTheChosenBoxToThePanel(bool drag)
        {
            var p = new TestPanel();
            int zoomed = 0;
            p.Zoomed += (s, e) => zoomed++;
            PointF a = p.ConvertToWcs(new Point(10, 10)), b = p.ConvertToWcs(new Point(30, 20));
            p.AreaZoom = true;
            if (drag)
            {
                p.Down(new Point(10, 10));
                p.Move(new Point(30, 20), MouseButtons.Left);
                p.Up(new Point(30, 20));
            }
            else
            {
                p.ClickPx(10, 10);
                p.ClickPx(30, 20);
            }
            Assert.Equal(1, zoomed);
            Assert.False(p.AreaZoom);   // either way the area zoom ends with the zoom
            // A 20 x 10 pixel box on a 100 x 50 panel: about five times (pixel rounding makes the
            // box a pixel or two larger), and the box now spans nearly the panel's width.
            Assert.InRange(p.ZoomingRatio, 4.4f, 5f);
            Size span = Span(p, a, b);
            Assert.InRange(span.Width, 88, 101);
            Assert.InRange(span.Height, 44, 51);
        }

        [Fact]
        public void AreaZoom_ARightClickCancelsIt()
        {
            var p = new TestPanel();
            int zoomed = 0;
            p.Zoomed += (s, e) => zoomed++;
            p.AreaZoom = true;
            p.ClickPx(10, 10);
            p.ClickPx(10, 10, MouseButtons.Right);
            p.ClickPx(30, 20);
            Assert.False(p.AreaZoom);
            Assert.Equal(0, zoomed);
        }

        [Theory]
        [InlineData(120, 1.2f)]
        [InlineData(-120, 0.833f)]
        public void Wheel_ZoomsOneStepAboutTheCursor(int delta, float ratio)
        {
            var p = new TestPanel();
            int zoomed = 0;
            p.Zoomed += (s, e) => zoomed++;
            PointF a = p.ConvertToWcs(new Point(0, 0)), b = p.ConvertToWcs(new Point(100, 50));
            PointF under = p.ConvertToWcs(new Point(40, 20));
            p.Wheel(new Point(40, 20), delta);
            Assert.Equal(1, zoomed);
            Assert.Equal(ratio, p.ZoomingRatio);
            Assert.InRange(Span(p, a, b).Width, 100 * ratio - 1, 100 * ratio + 1);
            Near(new Point(40, 20), p.ConvertToUcs(under));
        }

        [Theory]
        [InlineData(false)]   // the view fits the extents
        [InlineData(true)]    // a drawing scale is set
        public void Zoom_ANegativeRatioSetsTheMagnificationAboutTheCentre(bool scaled)
        {
            var p = new TestPanel();
            if (scaled) p.TwentyUnitsAPixel();
            PointF a = p.ConvertToWcs(new Point(0, 0)), b = p.ConvertToWcs(new Point(100, 50));
            PointF under = p.ConvertToWcs(new Point(60, 30));
            p.Zoom(new Point(60, 30), -2f);
            Assert.Equal(2f, p.ZoomingRatio);
            Assert.InRange(Span(p, a, b).Width, 199, 201);
            Near(new Point(60, 30), p.ConvertToUcs(under));
            // A second zoom, from a ratio other than one, keeps the point under the centre too.
            p.Zoom(new Point(60, 30), -3f);
            Near(new Point(60, 30), p.ConvertToUcs(under));
        }

        [Fact]
        public void Zoom_ZeroRestoresTheFirstView()
        {
            var p = new TestPanel();
            PointF w = new PointF(3000, 2000);
            Point first = p.ConvertToUcs(w);
            p.Wheel(new Point(40, 20), 120);
            p.Shift(500, 500);
            int zoomed = 0;
            p.Zoomed += (s, e) => zoomed++;
            p.Zoom(Point.Empty, 0f);
            Assert.Equal(1, zoomed);
            Assert.Equal(1f, p.ZoomingRatio);
            Assert.Equal(first, p.ConvertToUcs(w));
        }

        [Fact]
        public void Shift_PansTheDrawing()
        {
            var p = new TestPanel();
            PointF w = new PointF(3000, 2000);
            Point before = p.ConvertToUcs(w);
            float unit = p.ConvertToWcs(1);   // world units a pixel
            p.Shift(10 * unit, 5 * unit);
            Near(new Point(before.X + 10, before.Y - 5), p.ConvertToUcs(w));
        }

        [Fact]
        public void SetCenter_BringsTheObjectsToTheMiddle()
        {
            var p = new TestPanel();
            p.Points.Add(new PointF(1000, 1000));
            p.Lines.Add(new PointF(2000, 1500), new PointF(3000, 2000));
            p.SetCenter();
            Near(new Point(50, 25), p.ConvertToUcs(new PointF(2000, 1500)));
            // The wheel then zooms about the cursor from the centred view.
            PointF under = p.ConvertToWcs(new Point(40, 20));
            p.Wheel(new Point(40, 20), 120);
            Near(new Point(40, 20), p.ConvertToUcs(under));
        }

        [Theory]
        [InlineData(false)]   // DrawLine after its first point: the line band
        [InlineData(true)]    // area zoom after its first corner: the rectangle band
        public void RubberBand_FollowsTheCursorOfAPendingTool(bool areaZoom)
        {
            var p = new TestPanel();
            if (areaZoom) p.AreaZoom = true;
            else p.Mode = ModeEnum.DrawLine;
            p.Click(910, 910);
            Point start = p.Px(910, 910), end = new Point(70, 10);
            Bitmap before = p.PaintBitmap();
            p.Move(end);
            Bitmap during = p.PaintBitmap();
            var band = Rectangle.FromLTRB(start.X, end.Y, end.X, start.Y);
            band.Inflate(3, 3);
            int changed = 0;
            for (int x = 0; x < p.Width; x++)
                for (int y = 0; y < p.Height; y++)
                    if (before.GetPixel(x, y) != during.GetPixel(x, y))
                    {
                        Assert.True(band.Contains(x, y), $"({x},{y}) changed outside the band");
                        changed++;
                    }
            Assert.True(changed > 20, $"{changed} pixels changed");
        }
    }
}
