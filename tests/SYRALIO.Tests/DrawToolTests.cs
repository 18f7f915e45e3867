/*
 * Adds helpers to the partial TestPanel class and tests the drawing tools through them. ClickAll
 * feeds world points to Click. LogEvents records every drawn and selected event as text.
 * PointsText and the table builder give the expected shapes a fixed form. Each test starts from
 * TwentyUnitsAPixel, sets Mode, loads a pending string and table, logs events and clicks. It then
 * checks which single event fired, what shape was stored, and whether the point buffer was
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SYRALIO.Tests
{
    public partial class TestPanel
    {
        /// <summary>Clicks the world points given as x, y pairs, in order.</summary>
        public void ClickAll(float[] xy, MouseButtons button = MouseButtons.Left)
        {
            // The array is read in pairs, so it must have an even length; an odd length makes xy[i
            // + 1] run past the end on the last step.
            for (int i = 0; i < xy.Length; i += 2) Click(xy[i], xy[i + 1], button);
        }

        /// <summary>Writes "Kind index" to the log for every drawn and selected event.</summary>
        public List<string> LogEvents()
        {
            var log = new List<string>();
            // Every handler built here closes over the same log list, so entries from all kinds
            // show up in the order the panel raises them.
            ObjectDrawnEventHandler d(string kind) => (s, e) => log.Add(kind + " " + e.Index);
            PointDrawn += d("Point"); LineDrawn += d("Line"); BaseLineDrawn += d("BaseLine");
            PolylineDrawn += d("Polyline"); PolygonDrawn += d("Polygon"); RectangleDrawn += d("Rectangle");
            DimensionDrawn += d("Dimension"); StringDrawn += d("String"); TableDrawn += d("Table");
            ObjectSelectedEventHandler s(string kind) => (o, e) => log.Add(kind + " " + e.Index);
            PointSelected += s("Point"); LineSelected += s("Line"); BaseLineSelected += s("BaseLine");
            PolylineSelected += s("Polyline"); PolygonSelected += s("Polygon"); RectangleSelected += s("Rectangle");
            DimensionSelected += s("Dimension"); StringSelected += s("String"); TableSelected += s("Table");
            CircleSelected += s("Circle"); ArcSelected += s("Arc");
            GridLineSelected += s("GridLine"); ObjectSelected += s("Objects");
            // This event carries a line rather than an index, so its entry records the two end
            // points.
            ObjectLineSelected += (o, e) => log.Add("ObjectLine " + PointsText(e.Line.Start, e.Line.End));
            // The list is live and fills as later events fire, so callers take it before clicking.
            return log;
        }

        /// <summary>
        /// Invariant formatting keeps the decimal point a dot on any culture: (910, 682.5) gives
        /// "910,682.5". Points are joined by single spaces.
        /// </summary>
        public static string PointsText(params PointF[] pts) =>
            string.Join(" ", pts.Select(q => FormattableString.Invariant($"{q.X},{q.Y}")));

        /// <summary>A one-column table as a host prepares it for DrawTable.</summary>
        public static TableObject OneColumnTable(PointF leftTop)
        {
            var dt = new DataTable();
            dt.Columns.Add("Head");
            dt.Rows.Add("Body");
            return new TableObject(dt, leftTop, 1) { ColWidth = new[] { 400f }, RowHeight = 200, HeaderHeight = 200 };
        }
    }

    public class DrawToolTests
    {
        // Clicks at snap lattice points (the fine view snaps to quarters of the 455 grid); the
        // string and table take the raw click, so they are placed at a point that maps to a whole
        // pixel and back: (900, 440).
        [Theory]
        [InlineData(ModeEnum.DrawPoint, new float[] { 910, 455 }, "Point 0", "910,455")]
        [InlineData(ModeEnum.DrawLine, new float[] { 455, 455, 1365, 910 }, "Line 0", "455,455 1365,910")]
        [InlineData(ModeEnum.DrawCrossLine, new float[] { 455, 455, 1365, 910 }, "Line 1", "455,455 1365,910 455,910 1365,455")]
        [InlineData(ModeEnum.DrawBaseLine, new float[] { 455, 455, 1365, 455 }, "BaseLine 0", "455,455 1365,455")]
        [InlineData(ModeEnum.DrawPolyline, new float[] { 455, 455, 910, 910, 1365, 455, 1365, 455 }, "Polyline 0", "455,455 910,910 1365,455")]
        [InlineData(ModeEnum.DrawPolygon, new float[] { 455, 455, 910, 910, 1365, 455, 455, 455 }, "Polygon 0", "455,455 910,910 1365,455")]
        [InlineData(ModeEnum.DrawRectangle, new float[] { 455, 455, 1365, 910 }, "Rectangle 0", "455,910 910,455")]
        [InlineData(ModeEnum.DrawDimension, new float[] { 455, 455, 1365, 455, 910, 682.5f }, "Dimension 0", "455,455 1365,455")]
        [InlineData(ModeEnum.DrawString, new float[] { 900, 440 }, "String 0", "900,440")]
        [InlineData(ModeEnum.DrawTable, new float[] { 900, 440 }, "Table 0", "900,440")]
        public void MouseToolsDrawEachKindAndReportItsIndex(ModeEnum mode, float[] clicks, string drawn, string shape)
        {
            // Both a pending string and a pending table are supplied in every case. The one-entry
            // log assertion then shows that only the current mode's tool acted.
            var p = new TestPanel().TwentyUnitsAPixel();
            p.Mode = mode;
            p.StringBuffer.Add(new StringObject("A", PointF.Empty, 0));
            p.TableTemp = TestPanel.OneColumnTable(PointF.Empty);
            var log = p.LogEvents();
            p.ClickAll(clicks);
            Assert.Equal(new[] { drawn }, log);
            // For DrawCrossLine, two lines are stored: the clicked diagonal and the other one
            // (455,910 to 1365,455). Only index 1 is reported. Polyline ends on a repeated click
            // and polygon on its first point; neither closing click is stored. The dimension's
            // third click, 682.5, is six quarters of 455.
            Assert.Equal(shape, Shape(p, mode));
            // The buffer of collected clicks must be cleared once the tool has made its object.
            Assert.True(p.IsPointBufferEmpty);
        }

        /// <summary>
        /// Single() also asserts that exactly one object of the kind exists. Modes that are not
        /// listed give null, which fails any comparison.
        /// </summary>
        private static string Shape(TestPanel p, ModeEnum mode)
        {
            switch (mode)
            {
                case ModeEnum.DrawPoint: return TestPanel.PointsText(p.Points.Cast<PointObject>().Select(o => o.Point).ToArray());
                case ModeEnum.DrawLine:
                case ModeEnum.DrawCrossLine: return TestPanel.PointsText(p.Lines.Cast<LineObject>().SelectMany(l => new[] { l.Start, l.End }).ToArray());
                case ModeEnum.DrawBaseLine: return TestPanel.PointsText(p.BaseLines.Cast<LineObject>().SelectMany(l => new[] { l.Start, l.End }).ToArray());
                case ModeEnum.DrawPolyline: return TestPanel.PointsText(p.Polylines.Cast<PolylineObject>().Single().Points);
                case ModeEnum.DrawPolygon: return TestPanel.PointsText(p.Polygons.Cast<PolygonObject>().Single().Points);
                case ModeEnum.DrawRectangle:
                    RectangleF r = p.Rectangles.Cast<RectangleObject>().Single().Rectangle;
                    // The second pair here is width and height, not a corner. Clicks at (455,455)
                    // and (1365,910) give a location of 455,910 and a size of 910 by 455.
                    return TestPanel.PointsText(r.Location, new PointF(r.Width, r.Height));
                case ModeEnum.DrawDimension:
                    DimensionObject d = p.Dimensions.Cast<DimensionObject>().Single();
                    return TestPanel.PointsText(d.Start, d.End);
                case ModeEnum.DrawString: return TestPanel.PointsText(p.Strings.Cast<StringObject>().Single().LeftTop);
                case ModeEnum.DrawTable: return TestPanel.PointsText(p.Tables.Cast<TableObject>().Single().LeftTop);
            }
            return null;
        }

        // The two refusals of the line tool: the second click on the first point, and a line
        // longer than Lines.MaxLength. Either way no line is made and the first point waits.
        [Theory]
        [InlineData(455, float.MaxValue)]
        [InlineData(1365, 500)]
        public void LineToolRefusesZeroLengthAndOverlongLines(float x2, float maxLength)
        {
            var p = new TestPanel().TwentyUnitsAPixel();
            p.Mode = ModeEnum.DrawLine;
            // In the first case the second click repeats the first point. In the second case the
            // line is 910 long, which exceeds 500.
            p.Lines.MaxLength = maxLength;
            var log = p.LogEvents();
            p.ClickAll(new float[] { 455, 455, x2, 455 });
            Assert.Empty(p.Lines);
            Assert.Empty(log);
            // The first point stays buffered, so a later valid click could still finish the line.
            Assert.False(p.IsPointBufferEmpty);
        }

        // A right click drops the text or table waiting to be placed; the next click places nothing.
        [Theory]
        [InlineData(ModeEnum.DrawString)]
        [InlineData(ModeEnum.DrawTable)]
        public void RightClickCancelsAPendingPlacement(ModeEnum mode)
        {
            var p = new TestPanel().TwentyUnitsAPixel();
            p.Mode = mode;
            p.StringBuffer.Add(new StringObject("A", PointF.Empty, 0));
            p.TableTemp = TestPanel.OneColumnTable(PointF.Empty);
            // The left click lands on the very point used for placement in the draw test. Empty
            // collections therefore show that the pending items were dropped, not misplaced.
            p.Click(900, 440, MouseButtons.Right);
            p.Click(900, 440);
            Assert.Empty(p.Strings);
            Assert.Empty(p.Tables);
        }
    }
}
