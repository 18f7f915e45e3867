/*
 * Drives the panel's selection tools with clicks at world points, then checks what lands in the
 * Selected collections and which events are logged. Scene stacks one object of several kinds under
 * (910, 455). Of pairs a select mode with its object and selection collections, and SelectedCount
 * sums every selection collection so that a test can prove nothing else was picked. The other
 * tests build small layouts where a click falls inside, on or just off an object. They cover
 * windows, toggling, preference between kinds and picking by outline.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SYRALIO.Tests
{
    public class SelectTests
    {
        /// <summary>One object of every kind, each under the point (910, 455).</summary>
        private static TestPanel Scene()
        {
            var p = new TestPanel().TwentyUnitsAPixel();
            // c is the shared click point: it is the middle of line a-b and a vertex of the
            // polyline, and it lies inside both the rectangle and the polygon.
            PointF a = new PointF(455, 455), b = new PointF(1365, 455), c = new PointF(910, 455);
            p.Points.Add(c);
            p.Lines.Add(a, b);
            p.Polylines.Add(new[] { new PointF(455, 227.5f), c, new PointF(1365, 227.5f) });
            p.Rectangles.Add(new RectangleF(682.5f, 682.5f, 455, 455));
            p.Polygons.Add(new[] { new PointF(455, 227.5f), new PointF(910, 910), new PointF(1365, 227.5f) });
            p.Strings.Add("ABC", new PointF(850, 500), 0);
            p.Dimensions.Add(a, b, "910", DimLayoutEnum.None, DimTextLocationEnum.Above, 0, 0, "");
            p.Tables.Add(TestPanel.OneColumnTable(new PointF(800, 600)));
            p.BaseLines.Add(a, b, "X1");
            return p;
        }

        /// <summary>
        /// Any mode not listed, SelectBaseLine among them, falls to the base-line collections.
        /// </summary>
        private static (IList all, IList selected) Of(TestPanel p, ModeEnum mode)
        {
            switch (mode)
            {
                case ModeEnum.SelectPoint: return (p.Points, p.SelectedPoints);
                case ModeEnum.SelectLine: return (p.Lines, p.SelectedLines);
                case ModeEnum.SelectPolyline: return (p.Polylines, p.SelectedPolylines);
                case ModeEnum.SelectCircle: return (p.Circles, p.SelectedCircles);
                case ModeEnum.SelectArc: return (p.Arcs, p.SelectedArcs);
                case ModeEnum.SelectRectangle: return (p.Rectangles, p.SelectedRectangles);
                case ModeEnum.SelectPolygon: return (p.Polygons, p.SelectedPolygons);
                case ModeEnum.SelectString: return (p.Strings, p.SelectedStrings);
                case ModeEnum.SelectDimension: return (p.Dimensions, p.SelectedDimensions);
                case ModeEnum.SelectTable: return (p.Tables, p.SelectedTables);
                default: return (p.BaseLines, p.SelectedBaseLines);
            }
        }

        /// <summary>
        /// SelectedGridLines is summed too, so a total of one means exactly one object of any kind
        /// was picked.
        /// </summary>
        private static int SelectedCount(TestPanel p) =>
            new IList[] { p.SelectedPoints, p.SelectedGridLines, p.SelectedBaseLines, p.SelectedLines, p.SelectedPolylines,
                p.SelectedCircles, p.SelectedArcs, p.SelectedRectangles, p.SelectedPolygons, p.SelectedStrings,
                p.SelectedDimensions, p.SelectedTables }.Sum(l => l.Count);

        [Theory]
        [InlineData(ModeEnum.SelectPoint, "Point 0")]
        [InlineData(ModeEnum.SelectLine, "Line 0")]
        [InlineData(ModeEnum.SelectPolyline, "Polyline 0")]
        [InlineData(ModeEnum.SelectRectangle, "Rectangle 0")]
        [InlineData(ModeEnum.SelectPolygon, "Polygon 0")]
        [InlineData(ModeEnum.SelectString, "String 0")]
        [InlineData(ModeEnum.SelectDimension, "Dimension 0")]
        [InlineData(ModeEnum.SelectTable, "Table 0")]
        [InlineData(ModeEnum.SelectBaseLine, "BaseLine 0")]
        public void TypeSelectToolsPickOnlyTheirKindUnderTheClick(ModeEnum mode, string selected)
        {
            var p = Scene();
            p.Mode = mode;
            var log = p.LogEvents();
            p.Click(910, 455);
            Assert.Equal(new[] { selected }, log);
            var (all, sel) = Of(p, mode);
            // Assert.Same checks that the selected item is the very object held in the collection.
            Assert.Same(all[0], Assert.Single(sel));
            Assert.Equal(1, SelectedCount(p));
        }

        // Circles and arcs are picked by their outline; an arc only on the span it draws, here
        // counter-clockwise from 300 through 0 to 30 degrees.
        [Theory]
        [InlineData(ModeEnum.SelectCircle, 3640, 910)]
        [InlineData(ModeEnum.SelectArc, 2730, 910)]
        public void CircleAndArcSelectionTakesTheOutlineUnderTheClick(ModeEnum mode, float missX, float missY)
        {
            var p = new TestPanel().TwentyUnitsAPixel();
            foreach (float x in new float[] { 910, 3640 })
            {
                // Both circles and both arcs have radius 910 and are centred on y 910 at x 910 and
                // 3640. The first outline ends at x 1820 and the second begins at 2730, so the two
                // don't meet.
                p.Circles.Add(new CircleObject(new PointF(x, 910), 910, "", Color.Black, 1, DashStyle.Solid, ""));
                p.Arcs.Add(new PointF(x, 910), 910, 300, 30);
            }
            p.Mode = mode;
            var log = p.LogEvents();
            // The circle miss (3640, 910) is the second centre, off the outline. The arc miss
            // (2730, 910) is the second outline at 180 degrees, outside the span from 300 to 30.
            p.Click(missX, missY);
            Assert.Empty(log);
            // The point (4550, 910) lies 910 right of the second centre, on its outline at 0
            // degrees and inside the arc's span, so index 1 is picked.
            p.Click(4550, 910);
            Assert.Equal(new[] { (mode == ModeEnum.SelectCircle ? "Circle" : "Arc") + " 1" }, log);
            var (all, sel) = Of(p, mode);
            Assert.Same(all[1], Assert.Single(sel));
            Assert.Equal(1, SelectedCount(p));
        }

        // Points and lines toggle: a second click drops them. Their events are raised only in
        // Single selection.
        [Theory]
        [InlineData(ModeEnum.SelectPoint, SelectModeEnum.Single, 2)]
        [InlineData(ModeEnum.SelectLine, SelectModeEnum.Multi, 0)]
        public void PointAndLineSelectionTogglesAndReportsOnlyInSingleMode(ModeEnum mode, SelectModeEnum how, int events)
        {
            var p = Scene();
            p.Mode = mode;
            p.SelectMode = how;
            var log = p.LogEvents();
            var (all, sel) = Of(p, mode);
            p.Click(910, 455);
            Assert.Same(all[0], Assert.Single(sel));
            p.Click(910, 455);
            Assert.Empty(sel);
            // Single mode logs both the select and the deselect, two entries in all. Multi mode
            // logs nothing for plain clicks.
            Assert.Equal(events, log.Count);
        }

        // A window of two clicks takes the objects wholly inside it; touching selection also takes
        // those that cross its edge. A click straight below the first corner makes no window and
        // leaves that corner pending.
        [Theory]
        [InlineData(SelectModeEnum.Single, 1)]
        [InlineData(SelectModeEnum.AreaTouch, 2)]
        public void EntityWindowTakesInsideOrTouchingObjects(SelectModeEnum how, int lines)
        {
            var p = new TestPanel().TwentyUnitsAPixel();
            p.Lines.Add(new PointF(682.5f, 455), new PointF(1137.5f, 455));   // inside
            p.Lines.Add(new PointF(910, 341.25f), new PointF(910, 910));       // crosses the top
            p.Mode = ModeEnum.SelectEntities;
            p.SelectMode = how;
            var log = p.LogEvents();
            // The clicks come as x, y pairs: the corner (455, 227.5), a click straight below it,
            // then (1365, 682.5). The window then spans x 455..1365 and y 227.5..682.5. The first
            // line lies inside it, while the second runs from y 341.25 to 910 and so crosses the
            // top edge.
            p.ClickAll(new float[] { 455, 227.5f, 455, 113.75f, 1365, 682.5f });
            // Take(lines) depends on the inside line having been added first.
            Assert.Equal(p.Lines.Cast<LineObject>().Take(lines), p.SelectedLines.Cast<LineObject>());
            Assert.Equal(new[] { "Objects -1" }, log);
        }

        [Fact]
        public void MultiEntitySelectionTogglesEachClickAndReportsOnRightClick()
        {
            var p = new TestPanel().TwentyUnitsAPixel();
            p.Points.Add(new PointF(455, 455));
            p.Lines.Add(new PointF(910, 682.5f), new PointF(1365, 682.5f));
            p.Mode = ModeEnum.SelectEntities;
            p.SelectMode = SelectModeEnum.Multi;
            var log = p.LogEvents();
            // The second click, (1137.5, 682.5), is the midpoint of the line's x span of 910 to
            // 1365.
            p.ClickAll(new float[] { 455, 455, 1137.5f, 682.5f });
            Assert.Same(p.Points[0], Assert.Single(p.SelectedPoints));
            Assert.Same(p.Lines[0], Assert.Single(p.SelectedLines));
            p.Click(455, 455);
            Assert.Empty(p.SelectedPoints);
            Assert.Empty(log);
            // Only the right click raises an event, and it raises one for the whole set.
            p.Click(455, 455, MouseButtons.Right);
            Assert.Equal(new[] { "Objects -1" }, log);
        }

        // A rectangle under the click wins over a polygon; elsewhere the polygon is taken.
        [Fact]
        public void AreaSelectionPrefersTheRectangle()
        {
            var p = new TestPanel().TwentyUnitsAPixel();
            p.Rectangles.Add(new RectangleF(455, 910, 455, 455));
            p.Polygons.Add(new[] { new PointF(682.5f, 227.5f), new PointF(1365, 227.5f), new PointF(1365, 800), new PointF(682.5f, 800) });
            p.Mode = ModeEnum.SelectArea;
            var log = p.LogEvents();
            // The first click lies inside both the rectangle (x 455..910, y 455..910) and the
            // polygon (x 682.5..1365, y 227.5..800), yet the rectangle is taken. The second click
            // lies only in the polygon.
            p.ClickAll(new float[] { 796.25f, 682.5f, 1137.5f, 341.25f });
            Assert.Equal(new[] { "Rectangle 0", "Polygon 0" }, log);
            Assert.Same(p.Rectangles[0], Assert.Single(p.SelectedRectangles));
            Assert.Same(p.Polygons[0], Assert.Single(p.SelectedPolygons));
        }

        [Fact]
        public void ObjectLineSelectionTakesTheNearestSideOfAShape()
        {
            var p = new TestPanel().TwentyUnitsAPixel();
            p.Rectangles.Add(new RectangleF(455, 910, 455, 455));
            p.Mode = ModeEnum.SelectObjectLine;
            var log = p.LogEvents();
            // The point (682.5, 455) is the midpoint of the rectangle's side at y 455, which runs
            // from x 455 to 910.
            p.Click(682.5f, 455);
            LineObject side = Assert.Single(p.SelectedLines.Cast<LineObject>());
            Assert.Equal(new[] { "ObjectLine " + TestPanel.PointsText(side.Start, side.End) }, log);
            // Both ends at y 455 show that the bottom side was taken, not the top or either
            // vertical side.
            Assert.Equal(new[] { 455f, 455f }, new[] { side.Sy, side.Ey });
        }

        [Fact]
        public void AssignBaseLineTakesTheClickedGridLine()
        {
            var p = new TestPanel().TwentyUnitsAPixel();
            p.Mode = ModeEnum.AssignBaseLine;
            var log = p.LogEvents();
            // No base lines were added, and the expected pick is a vertical grid line at x 910.
            p.Click(910, 341.25f);
            LineObject grid = Assert.Single(p.SelectedBaseLines.Cast<LineObject>());
            Assert.True(grid.IsVertical && grid.Sx == 910);
            // The expected index is found through the non-generic IList view of GridLines.
            Assert.Equal(new[] { "GridLine " + ((IList)p.GridLines).IndexOf(grid) }, log);
        }
    }
}
