/*
 * Paints a TestPanel at a fixed fine scale and counts or samples pixels to check that the grid and
 * each kind of object reach the image. TwentyUnitsAPixel sets the view, and AddOne places one
 * object near the middle. GetImage and PaintBitmap then produce bitmaps where unpainted pixels are
 * fully transparent, so any pixel with non-zero alpha was drawn by the panel. The colour-sampling
 * tests turn anti-aliasing off so that a drawn pixel keeps the exact object or selection colour.
 */
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Xunit;

namespace SYRALIO.Tests
{
    public partial class TestPanel
    {
        /// <summary>A finer view: 20 world units a pixel, so (0..2000, 20..1000) is on screen.</summary>
        public TestPanel TwentyUnitsAPixel()
        {
            DrawingRatio = 1;
            DrawingScale = 20;
            return this;
        }

        /// <summary>Paints the panel as the screen would, onto a new bitmap of its size.</summary>
        public Bitmap PaintBitmap()
        {
            // A Bitmap made with this constructor is 32-bit ARGB and starts fully transparent, so
            // only what OnPaint draws has alpha.
            var bmp = new Bitmap(Width, Height);
            using (Graphics g = Graphics.FromImage(bmp))
                OnPaint(new PaintEventArgs(g, ClientRectangle));
            return bmp;
        }

        /// <summary>One object of the given kind around the middle of the fine view.</summary>
        public void AddOne(string kind)
        {
            // At 20 world units a pixel, the 455-unit steps between a, c and b are about 23
            // pixels, so each object lies well inside the 100-pixel-wide panel.
            PointF a = new PointF(455, 455), b = new PointF(1365, 455), c = new PointF(910, 910);
            switch (kind)
            {
                case "point": Points.Add(new PointF(910, 455)); break;
                case "line": Lines.Add(a, b); break;
                case "polyline": Polylines.Add(new[] { a, c, b }); break;
                // A radius of 227.5 units is about 11 pixels, which leaves an outline of many
                // pixels.
                case "circle": Circles.Add(new CircleObject(c, 227.5f, "", Color.Red, 1, DashStyle.Solid, "")); break;
                case "arc": Arcs.Add(c, 227.5f, 0, 180); break;
                case "rectangle": Rectangles.Add(new RectangleF(455, 910, 910, 455)); break;
                case "polygon": Polygons.Add(new[] { a, c, b }); break;
                case "baseline": BaseLines.Add(a, b, "X1"); break;
                case "string": Strings.Add("ABC", c, 0); break;
                case "dimension": Dimensions.Add(a, b, "910", DimLayoutEnum.None, DimTextLocationEnum.Above, 100, 100, ""); break;
                case "table":
                    var dt = new DataTable();
                    dt.Columns.Add("Head");
                    dt.Rows.Add("Body");
                    // A 400-unit column and a 200-unit header and body make the table about 20 by
                    // 20 pixels.
                    Tables.Add(new TableObject(dt, c, 1) { ColWidth = new[] { 400f }, RowHeight = 200, HeaderHeight = 200 });
                    break;
            }
        }
    }

    public class PaintTests
    {
        /// <summary>
        /// Any alpha counts, so colour and anti-aliasing don't matter, only whether something was
        /// drawn.
        /// </summary>
        private static int Painted(Bitmap bmp)
        {
            int n = 0;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).A != 0) n++;
            return n;
        }

        [Theory]
        [InlineData("grid")]
        [InlineData("point")]
        [InlineData("line")]
        [InlineData("polyline")]
        [InlineData("circle")]
        [InlineData("arc")]
        [InlineData("rectangle")]
        [InlineData("polygon")]
        [InlineData("baseline")]
        [InlineData("string")]
        [InlineData("dimension")]
        [InlineData("table")]
        public void GetImageShowsTheGridAndEachKindOfObject(string kind)
        {
            var p = new TestPanel().TwentyUnitsAPixel();
            // Every case but the grid's own starts from a blank bitmap.
            if (kind != "grid")
            {
                // Hiding the grid and checking that the empty panel paints nothing shows that the
                // later non-zero count comes from the added object alone.
                p.GridLines.Visible = false;
                using (var blank = p.GetImage()) Assert.Equal(0, Painted(blank));
                p.AddOne(kind);
            }
            using (var img = p.GetImage()) Assert.NotEqual(0, Painted(img));
        }

        [Fact]
        public void OnPaintShowsTheObjectsAndTheSelection()
        {
            var p = new TestPanel().TwentyUnitsAPixel();
            p.DrawingMode = DrawingModeEnum.Default; // no anti-aliasing: plain colours
            p.AddOne("line");
            // This is the pixel of the line's midpoint. The line from (455, 455) to (1365, 455) is
            // horizontal, so it runs along this screen row.
            Point mid = p.Px(910, 455);
            bool Has(Bitmap bmp, Color c)
            {
                // Five rows around the midpoint allow for world-to-pixel rounding of a one-pixel
                // line.
                for (int y = mid.Y - 2; y <= mid.Y + 2; y++)
                    if (bmp.GetPixel(mid.X, y).ToArgb() == c.ToArgb()) return true;
                return false;
            }
            using (var bmp = p.PaintBitmap())
            {
                Assert.True(Has(bmp, p.Lines[0].Color));
                // The selection colour must be absent before selection; otherwise the later check
                // could not show that the selected line is redrawn in it.
                Assert.False(Has(bmp, p.SelectedLines.Color));
            }
            p.SelectedLines.Add(p.Lines[0]);
            using (var bmp = p.PaintBitmap())
                Assert.True(Has(bmp, p.SelectedLines.Color));
        }

        /// <summary>A thick polyline of one segment is a band along it, drawn and selected.</summary>
        [Fact]
        public void AThickPolylineOfOneSegmentIsDrawnAsABand()
        {
            var p = new TestPanel().TwentyUnitsAPixel();
            p.DrawingMode = DrawingModeEnum.Default;
            p.GridLines.Visible = false;
            p.Polylines.Add(new[] { new PointF(455, 455), new PointF(1365, 455) });
            p.Polylines[0].Thickness = 200;
            // A thickness of 200 puts each edge 100 units off the centre line at y 455, so y 555
            // is on the upper edge, 5 pixels from the centre.
            Point edge = p.Px(910, 555);
            bool Has(Bitmap bmp, Color c)
            {
                for (int y = edge.Y - 1; y <= edge.Y + 1; y++)
                    if (bmp.GetPixel(edge.X, y).ToArgb() == c.ToArgb()) return true;
                return false;
            }
            using (var bmp = p.PaintBitmap())
                Assert.True(Has(bmp, p.Polylines[0].Color));
            p.SelectedPolylines.Add(p.Polylines[0]);
            using (var bmp = p.PaintBitmap())
                Assert.True(Has(bmp, p.SelectedPolylines.Color));
        }
    }
}
