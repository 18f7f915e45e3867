/*
 * Drives a TestPanel with clicks and drags given in world units on quarter-grid multiples, then
 * checks the objects the panel holds and the events it raises for the move, copy, trim, measure,
 * stretch and deform modes. Each test builds its own panel through TenUnitsAPixel, sets one mode,
 * adds shapes at points from Q, and replays a fixed order of clicks. That click order is the
 * tool's protocol, such as a pick and then a place, or one pair of clicks for each new line. Shape
 * and CountOf read back any of the four object kinds from the same kind string, so one theory can
 * cover every drag tool. Handlers subscribed before the clicks record the indexes or event
 * arguments that the asserts check.
 */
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
        /// <summary>A quarter of the grid pitch: the default snap lands on its multiples.</summary>
        public const float QuarterGrid = 113.75f;

        /// <summary>
        /// A panel at 10 world units a pixel (a 1000 x 500 view), fine enough for a click to snap
        /// to the quarter-grid point it aims at.
        /// </summary>
        public static TestPanel TenUnitsAPixel(ModeEnum mode)
        {
            // At 10 world units a pixel, one quarter step of 113.75 units spans just over 11
            // pixels.
            var p = new TestPanel { DrawingRatio = 10, DrawingScale = 1 };
            p.Mode = mode;
            return p;
        }

        /// <summary>A click at (x, y) quarter-grid steps.</summary>
        public void ClickQuarters(float x, float y, MouseButtons button = MouseButtons.Left) => Click(x * QuarterGrid, y * QuarterGrid, button);

        /// <summary>Press, drag and release between two quarter-grid points.</summary>
        public void DragQuarters(float x0, float y0, float x1, float y1) => Drag(x0 * QuarterGrid, y0 * QuarterGrid, x1 * QuarterGrid, y1 * QuarterGrid);

        /// <summary>The world point a click at (x, y) quarter-grid steps reads before any snap.</summary>
        public PointF RawAtQuarters(float x, float y) => ConvertToWcs(Px(x * QuarterGrid, y * QuarterGrid));
    }

    /// <summary>Moving, copying, trimming, measuring, stretch and deform, driven by the mouse.</summary>
    public class EditToolTests
    {
        /// <summary>
        /// World point at (x, y) quarter steps. Q(2, 1), for example, is (227.5, 113.75). Tests
        /// build both the shapes and the expected results with it, so exact float equality holds
        /// when a tool snaps to that same point.
        /// </summary>
        static PointF Q(float x, float y) => new PointF(x * TestPanel.QuarterGrid, y * TestPanel.QuarterGrid);

        /// <summary>
        /// Reads back the defining points of the i-th object of a kind: one point for a Point,
        /// start then end for a Line, and the Points array for a Rectangle. Any other kind string
        /// falls through to the polygon list.
        /// </summary>
        static PointF[] Shape(TestPanel p, string kind, int i)
        {
            switch (kind)
            {
                case "Point": return new[] { p.Points[i].Point };
                case "Line": return new[] { p.Lines[i].Start, p.Lines[i].End };
                case "Rectangle": return p.Rectangles[i].Points;
                default: return p.Polygons[i].Points;
            }
        }

        // ---- 4. moving and copying ----

        [Fact]
        public void PMovePoint_PicksThenPlacesThePoint()
        {
            // Point 1 at (6, 1) is the one the first click lands on, and point 0 must stay where
            // it is.
            var p = TestPanel.TenUnitsAPixel(ModeEnum.PMovePoint);
            p.Points.Add(Q(1, 1));
            p.Points.Add(Q(6, 1));
            int moved = -1;
            p.PointMoved += (s, e) => moved = e.Index;
            // The first click picks the point under it and the second places it, which raises
            // PointMoved with the picked index.
            p.ClickQuarters(6, 1);
            p.ClickQuarters(4, 3);
            Assert.Equal(new[] { Q(1, 1), Q(4, 3) }, p.Points.Cast<PointObject>().Select(o => o.Point));
            Assert.Equal(1, moved);
        }

        [Fact]
        public void PCopyPoint_CopiesOnEachClickUntilARightClick()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.PCopyPoint);
            p.Points.Add(Q(1, 1));
            var copied = new List<int>();
            p.PointCopied += (s, e) => copied.Add(e.Index);
            // This click picks the point. Each later left click adds a copy at the click, so the
            // copies take indexes 1 and 2.
            p.ClickQuarters(1, 1);
            p.ClickQuarters(3, 1);
            p.ClickQuarters(3, 3);
            // The right click ends the copy run, so the click after it adds nothing.
            p.ClickQuarters(0, 0, MouseButtons.Right);
            p.ClickQuarters(5, 3);   // nothing picked any more
            Assert.Equal(new[] { Q(1, 1), Q(3, 1), Q(3, 3) }, p.Points.Cast<PointObject>().Select(o => o.Point));
            Assert.Equal(new[] { 1, 2 }, copied);
        }

        [Fact]
        public void PMoveLine_TakesANewStartAndEnd_ARepeatedStartIsDropped()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.PMoveLine);
            p.Lines.Add(Q(1, 1), Q(3, 1));
            ObjectMovedEventArgs moved = null;
            p.LineMoved += (s, e) => moved = e;
            p.ClickQuarters(2, 1);
            p.ClickQuarters(5, 3);
            p.ClickQuarters(5, 3);   // the same spot drops the new start
            p.ClickQuarters(6, 2);
            p.ClickQuarters(4, 2);
            Assert.Equal(new[] { Q(6, 2), Q(4, 2) }, Shape(p, "Line", 0));
            Assert.Equal(0, moved.Index);
            Assert.Equal(new[] { Q(1, 1), Q(3, 1) }, moved.OldEnds);
            // RightToLeft holds here, and the new end (4, 2) lies left of the new start (6, 2).
            Assert.True(moved.RightToLeft);
        }

        [Fact]
        public void PCopyLine_PlacesACopyForEachPairOfClicks()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.PCopyLine);
            p.Lines.Add(Q(1, 1), Q(3, 1));
            var copied = new List<int>();
            p.LineCopied += (s, e) => copied.Add(e.Index);
            p.ClickQuarters(2, 1);
            p.ClickQuarters(1, 2);
            p.ClickQuarters(4, 2);
            p.ClickQuarters(1, 3);
            p.ClickQuarters(4, 3);
            Assert.Equal(3, p.Lines.Count);
            Assert.Equal(new[] { Q(1, 1), Q(3, 1) }, Shape(p, "Line", 0));
            Assert.Equal(new[] { Q(1, 2), Q(4, 2) }, Shape(p, "Line", 1));
            Assert.Equal(new[] { Q(1, 3), Q(4, 3) }, Shape(p, "Line", 2));
            Assert.Equal(new[] { 1, 2 }, copied);
        }

        [Theory]
        [InlineData(ModeEnum.DMovePoint)]
        [InlineData(ModeEnum.DCopyPoint)]
        [InlineData(ModeEnum.DMoveLine)]
        [InlineData(ModeEnum.DCopyLine)]
        [InlineData(ModeEnum.DMoveRectangle)]
        [InlineData(ModeEnum.DCopyRectangle)]
        [InlineData(ModeEnum.DMovePolygon)]
        [InlineData(ModeEnum.DCopyPolygon)]
        public void DragTools_MoveOrCopyTheGrabbedObjectByTheDrag(ModeEnum mode)
        {
            var p = TestPanel.TenUnitsAPixel(mode);
            // Every drag mode name is a five-letter prefix, DMove or DCopy, followed by the object
            // kind, so Substring(5) yields Point, Line, Rectangle or Polygon.
            string kind = mode.ToString().Substring(5);
            bool copy = mode.ToString().StartsWith("DCopy");
            switch (kind)
            {
                // The press point Q(2, 2) is the point itself, the line's midpoint and the centre
                // of the square polygon.
                case "Point": p.Points.Add(Q(2, 2)); break;
                case "Line": p.Lines.Add(Q(1, 2), Q(3, 2)); break;
                case "Rectangle": p.Rectangles.Add(Q(1, 3), new SizeF(Q(2, 2))); break;
                default: p.Polygons.Add(new[] { Q(1, 1), Q(3, 1), Q(3, 3), Q(1, 3) }); break;
            }
            // ToArray keeps a separate copy of the starting points for the offset check below.
            PointF[] before = Shape(p, kind, 0).ToArray();
            var events = new List<string>();
            DrawingPanel.ObjectMovedEventHandler m = (s, e) => events.Add("moved " + e.Index);
            DrawingPanel.ObjectCopiedEventHandler c = (s, e) => events.Add("copied " + e.Index);
            // Handlers go on all four kinds, so an event of the wrong kind, or a second event,
            // shows up in the list.
            p.PointMoved += m; p.LineMoved += m; p.RectangleMoved += m; p.PolygonMoved += m;
            p.PointCopied += c; p.LineCopied += c; p.RectangleCopied += c; p.PolygonCopied += c;

            // A drag of (2, 1) quarter steps, which is (227.5, 113.75) in world units.
            p.DragQuarters(2, 2, 4, 3);

            // A copy is appended at index 1 after the original, while a move edits index 0 in
            // place.
            int i = copy ? 1 : 0;
            Assert.Equal(i + 1, CountOf(p, kind));
            // Every defining point shifts by exactly the drag offset.
            Assert.Equal(before.Select(v => new PointF(v.X + Q(2, 1).X, v.Y + Q(2, 1).Y)), Shape(p, kind, i));
            if (copy) Assert.Equal(before, Shape(p, kind, 0));
            Assert.Equal(new[] { (copy ? "copied " : "moved ") + i }, events);
        }

        /// <summary>
        /// Counts the objects of a kind, with the same fall-through to polygons as Shape.
        /// </summary>
        static int CountOf(TestPanel p, string kind) =>
            kind == "Point" ? p.Points.Count : kind == "Line" ? p.Lines.Count : kind == "Rectangle" ? p.Rectangles.Count : p.Polygons.Count;

        [Fact]
        public void DragTool_PressedAwayFromAnyObject_MovesNothing()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.DMovePoint);
            p.Points.Add(Q(2, 2));
            bool moved = false;
            p.PointMoved += (s, e) => moved = true;
            // The press at (6, 3) is more than four quarter steps from the only point, so the drag
            // grabs nothing.
            p.DragQuarters(6, 3, 4, 3);
            Assert.Equal(Q(2, 2), p.Points[0].Point);
            Assert.False(moved);
        }

        static StringObject Text(PointF leftTop) => new StringObject("AB", leftTop, 0f);

        [Fact]
        public void MoveString_PicksThenPlacesTheText()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.MoveString);
            p.Strings.Add(Text(Q(1, 4)));
            int selected = -1;
            p.StringSelected += (s, e) => selected = e.Index;
            // The pick click lands 30 world units, three pixels at this scale, off the text's
            // left-top corner in each axis rather than on a quarter-grid point.
            p.Click(Q(1, 4).X + 30, Q(1, 4).Y - 30);
            p.ClickQuarters(5, 2);
            Assert.Equal(0, selected);
            // The text lands on the raw click point, not on the snapped Q(5, 2), so the expected
            // value comes from RawAtQuarters.
            Assert.Equal(p.RawAtQuarters(5, 2), p.Strings[0].LeftTop);
            // Moving must not add a text.
            Assert.Single(p.Strings);
        }

        [Fact]
        public void CopyString_AddsACopyForEachClickUntilARightClick()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.CopyString);
            p.Strings.Add(Text(Q(1, 4)));
            // Picks the text as in the move test. Each later left click adds a copy at the raw
            // click point until the right click.
            p.Click(Q(1, 4).X + 30, Q(1, 4).Y - 30);
            p.ClickQuarters(5, 2);
            p.ClickQuarters(5, 3);
            p.ClickQuarters(0, 0, MouseButtons.Right);
            p.ClickQuarters(6, 1);   // nothing picked any more
            Assert.Equal(new[] { Q(1, 4), p.RawAtQuarters(5, 2), p.RawAtQuarters(5, 3) }, p.Strings.Cast<StringObject>().Select(o => o.LeftTop));
            // The copy keeps the original's text.
            Assert.Equal("AB", p.Strings[2].Text);
        }

        static TableObject Table(PointF leftTop)
        {
            // A table with one column and one row, whose size is set directly through ColWidth and
            // RowHeight to 200 by 100 world units.
            var dt = new DataTable();
            dt.Columns.Add("A");
            dt.Rows.Add("x");
            return new TableObject(dt, leftTop, 0) { ColWidth = new[] { 200f }, RowHeight = 100f };
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MoveTable_PicksThenPlacesTheTable_ARightClickCancels(bool cancel)
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.MoveTable);
            p.Tables.Add(Table(Q(1, 4)));
            // The pick click lands 50 world units, five pixels, off the left-top corner in each
            // axis.
            p.Click(Q(1, 4).X + 50, Q(1, 4).Y - 50);
            // When cancelling, the right click drops the pick, so the click at (5, 2) does not
            // place the table and it keeps its corner.
            if (cancel) p.ClickQuarters(0, 0, MouseButtons.Right);
            p.ClickQuarters(5, 2);
            Assert.Equal(cancel ? Q(1, 4) : p.RawAtQuarters(5, 2), p.Tables[0].LeftTop);
        }

        // ---- 5. trimming ----

        [Fact]
        public void LTrim_ExtendsTwoLinesToTheirCrossing()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.LTrim);
            p.Lines.Add(Q(1, 1), Q(3, 1));
            p.Lines.Add(Q(5, 2), Q(5, 4));
            FinishTrimmingEventArgs done = null;
            p.FinishTrimming += (s, e) => done = e;
            // The first click picks the horizontal line and the second the vertical one. Their
            // extensions cross at (5, 1).
            p.ClickQuarters(2, 1);
            p.ClickQuarters(5, 3);
            // Each line's end nearer the crossing moves onto it, so (3, 1) and (5, 2) both become
            // (5, 1).
            Assert.Equal(new[] { Q(1, 1), Q(5, 1) }, Shape(p, "Line", 0));
            Assert.Equal(new[] { Q(5, 1), Q(5, 4) }, Shape(p, "Line", 1));
            // The event carries the edited line objects themselves, and no arc, since this trim
            // adds none.
            Assert.Same(p.Lines[0], done.Line0);
            Assert.Same(p.Lines[1], done.Line1);
            Assert.Null(done.Arc);
        }

        [Theory]
        [InlineData(2f, 3.5f, 1f, 5f, 2f, 4f)]   // left and upper parts clicked
        [InlineData(7f, 1.5f, 5f, 8f, 1f, 2f)]   // right and lower parts clicked
        public void LTrim_KeepsTheClickedPartOfCrossingLines(float ax, float by, float a0, float a1, float b0, float b1)
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.LTrim);
            p.Lines.Add(Q(1, 2), Q(8, 2));
            p.Lines.Add(Q(5, 1), Q(5, 4));
            p.ClickQuarters(ax, 2);
            p.ClickQuarters(5, by);
            // Sorting the ends makes the check indifferent to which end the trim left as the
            // start.
            Assert.Equal(new[] { Q(a0, 2), Q(a1, 2) }.OrderBy(v => v.X), Shape(p, "Line", 0).OrderBy(v => v.X));
            Assert.Equal(new[] { Q(5, b0), Q(5, b1) }.OrderBy(v => v.Y), Shape(p, "Line", 1).OrderBy(v => v.Y));
        }

        // Horizontal, vertical, and one vertical line picked twice.
        [Theory]
        [InlineData(false, 3f)]
        [InlineData(true, 3f)]
        [InlineData(true, 1f)]
        public void LTrim_ParallelLinesAreLeftAlone(bool vertical, float second)
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.LTrim);
            // R swaps the two coordinates in the vertical case, so one body covers both
            // orientations.
            PointF R(float a, float b) => vertical ? Q(b, a) : Q(a, b);
            p.Lines.Add(R(1, 1), R(3, 1));
            p.Lines.Add(R(1, 3), R(3, 3));
            bool done = false;
            p.FinishTrimming += (s, e) => done = true;
            foreach (PointF c in new[] { R(2, 1), R(2, second) }) p.Click(c.X, c.Y);
            // No trim finishes, and neither line changes.
            Assert.False(done);
            Assert.Equal(new[] { R(1, 1), R(3, 1) }, Shape(p, "Line", 0));
            Assert.Equal(new[] { R(1, 3), R(3, 3) }, Shape(p, "Line", 1));
        }

        [Fact]
        public void RTrim_FilletsTheCornerWithAnArcOfRadiusTrimR()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.RTrim);
            // A fillet radius of one quarter step.
            p.TrimR = TestPanel.QuarterGrid;
            p.Lines.Add(Q(1, 1), Q(6, 1));
            p.Lines.Add(Q(1, 1), Q(1, 4));
            FinishTrimmingEventArgs done = null;
            p.FinishTrimming += (s, e) => done = e;
            // The lines meet at the corner (1, 1), and the clicks pick the parts to keep.
            p.ClickQuarters(4, 1);
            p.ClickQuarters(1, 3);
            // Each line is cut back by one radius from the corner, to the tangent points (2, 1)
            // and (1, 2). The arc centre then sits one radius from both lines, at (2, 2).
            Assert.Equal(new[] { Q(2, 1), Q(6, 1) }, Shape(p, "Line", 0));
            Assert.Equal(new[] { Q(1, 2), Q(1, 4) }, Shape(p, "Line", 1));
            ArcObject arc = p.Arcs[0];
            Assert.Same(arc, done.Arc);
            // The centre is compared to two decimal places, while the radius is expected to equal
            // TrimR exactly.
            Assert.Equal(Q(2, 2).X, arc.Center.X, 2);
            Assert.Equal(Q(2, 2).Y, arc.Center.Y, 2);
            Assert.Equal(TestPanel.QuarterGrid, arc.Radius);
        }

        [Fact]
        public void RTrim_RemovesALineTheFilletUsesUp()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.RTrim);
            p.TrimR = TestPanel.QuarterGrid;
            // The horizontal line is exactly one radius long, so its tangent point (2, 1) is its
            // far end and none of it is left.
            p.Lines.Add(Q(1, 1), Q(2, 1));
            p.Lines.Add(Q(1, 1), Q(1, 4));
            p.ClickQuarters(1.5f, 1);
            p.ClickQuarters(1, 3);
            // With the short line removed, the vertical line moves to index 0.
            Assert.Equal(new[] { Q(1, 2), Q(1, 4) }, Shape(p, "Line", 0));
            Assert.Single(p.Lines);
            Assert.Single(p.Arcs);
        }

        // ---- 6. measuring ----

        static float Measure(TestPanel p, params PointF[] clicks)
        {
            // NaN stays if FinishMeasuring never fires, so a tool that does not finish makes the
            // assert fail. Each call adds its handler to the panel it is given.
            float value = float.NaN;
            p.FinishMeasuring += (s, e) => value = e.Value;
            foreach (PointF c in clicks) p.ClickQuarters(c.X, c.Y);
            return value;
        }

        [Fact]
        public void MeasuringPtoP_GivesTheDistanceOfTwoSnappedPoints()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.MeasuringPtoP);
            // Clicks at (1, 0) and (4, 4) differ by 3 and 4 quarter steps, so the distance is 5
            // steps, 568.75 units.
            Assert.Equal(5 * TestPanel.QuarterGrid, Measure(p, new PointF(1, 0), new PointF(4, 4)), 2);
        }

        [Fact]
        public void MeasuringLtoL_GivesTheDistanceOfTwoLines()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.MeasuringLtoL);
            p.Lines.Add(Q(1, 1), Q(5, 1));
            p.Lines.Add(Q(1, 3), Q(5, 3));
            // The lines are parallel and two quarter steps apart, with one click on each.
            Assert.Equal(2 * TestPanel.QuarterGrid, Measure(p, new PointF(3, 1), new PointF(3, 3)), 2);
        }

        [Theory]
        [InlineData(6f, 45f)]    // right part of the first line: the acute angle
        [InlineData(2f, 135f)]   // left part: the obtuse one
        public void MeasuringAngle_TakesTheClickedPartsOfTheLines(float ax, float angle)
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.MeasuringAngle);
            p.Lines.Add(Q(1, 2), Q(8, 2));
            p.Lines.Add(Q(3, 0), Q(7, 4));
            Assert.Equal(angle, Measure(p, new PointF(ax, 2), new PointF(6, 3)), 2);
        }

        [Fact]
        public void MeasuringAngle_ParallelLinesGiveZero()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.MeasuringAngle);
            p.Lines.Add(Q(1, 1), Q(5, 1));
            p.Lines.Add(Q(1, 3), Q(5, 3));
            // Parallel lines are expected to read exactly zero.
            Assert.Equal(0f, Measure(p, new PointF(3, 1), new PointF(3, 3)));
        }

        [Fact]
        public void MeasuringArea_ClosesOnTheFirstVertex()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.MeasuringArea);
            // The four corners span 4 by 3 quarter steps, so the area is 12 square quarters,
            // compared to whole units. The fifth click returns to (1, 1) and closes the outline.
            float a = Measure(p, new PointF(1, 1), new PointF(5, 1), new PointF(5, 4), new PointF(1, 4), new PointF(1, 1));
            Assert.Equal(12 * TestPanel.QuarterGrid * TestPanel.QuarterGrid, a, 0);
        }

        [Theory]
        [InlineData(1f, 1f, 4f, 4f)]
        [InlineData(4f, 4f, 1f, 1f)]   // drawn the other way: still measured from the left end
        public void MeasuringSlope_GivesTheAngleFromTheLeftEnd(float x0, float y0, float x1, float y1)
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.MeasuringSlope);
            p.Lines.Add(Q(x0, y0), Q(x1, y1));
            // Both orders of the ends give 45 degrees, measured rising from the left end (1, 1).
            Assert.Equal(45f, Measure(p, new PointF(2, 2)), 2);
        }

        // ---- 7. stretch and deform ----

        [Fact]
        public void Stretch_TheWindowPicksEndsThatStretchThenMoves()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.Stretch);
            p.Lines.Add(Q(1, 1), Q(3, 1));
            int selected = 0;
            p.ObjectSelected += (s, e) => selected++;
            // The two clicks are opposite corners of a window over x 2 to 4 and y 0.5 to 2. It
            // holds the end (3, 1) and not (1, 1).
            p.ClickQuarters(2, 0.5f);
            p.ClickQuarters(4, 2);
            // ObjectSelected fires once for the window.
            Assert.Equal(1, selected);
            Assert.Equal(Q(3, 1), p.SelectedPoints[0].Point);   // the stretch marker
            // Stretching by (2, 1) quarter steps moves only the picked end, from (3, 1) to (5, 2),
            // and returns the one line it changed.
            var changed = p.Stretch(Q(2, 1).X, Q(2, 1).Y);
            Assert.Equal(new[] { Q(1, 1), Q(5, 2) }, Shape(p, "Line", 0));
            Assert.Same(p.Lines[0], changed.Cast<object>().Single());
        }

        [Theory]
        [InlineData(false, 4f)]
        [InlineData(true, 3f)]   // a vertical or slanted line with one end picked does not follow a horizontal stretch
        public void Stretch_OnlyParallelKeepsCrossingLinesWithOneEndPicked(bool onlyParallel, float crossingX)
        {
            // In Neutral mode the window and the stretch go through AddStretchPoints and Stretch
            // directly, with no clicks.
            var p = TestPanel.TenUnitsAPixel(ModeEnum.Neutral);
            p.Lines.Add(Q(1, 1), Q(3, 1));
            p.Lines.Add(Q(3, 1), Q(3, 3));
            p.Lines.Add(Q(3, 1), Q(4, 3));
            // The window around (3, 1) picks that single shared point.
            Assert.Equal(1, p.AddStretchPoints(new RectangleObject(Q(2.5f, 1.5f), new SizeF(Q(1, 1)))));
            // Stretch one quarter step along x, with onlyParallel as the third argument.
            p.Stretch(TestPanel.QuarterGrid, 0, onlyParallel);
            // The horizontal line follows the stretch in both cases, and its end goes from (3, 1)
            // to (4, 1).
            Assert.Equal(new[] { Q(1, 1), Q(4, 1) }, Shape(p, "Line", 0));
            // Without onlyParallel the crossing lines' shared end moves to x = 4 as well. With it,
            // the end stays at x = 3.
            Assert.Equal(new[] { Q(crossingX, 1), Q(3, 3) }, Shape(p, "Line", 1));
            Assert.Equal(new[] { Q(crossingX, 1), Q(4, 3) }, Shape(p, "Line", 2));
        }

        [Fact]
        public void Stretch_AnOpenPolylineKeepsItsLastVertex()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.Neutral);
            // An open polyline whose last vertex, (3, 3), is the only one inside the stretch
            // window.
            p.Polylines.Add(new[] { Q(1, 1), Q(3, 1), Q(3, 3) });
            Assert.Equal(1, p.AddStretchPoints(new RectangleObject(Q(2.5f, 3.5f), new SizeF(Q(1, 1)))));
            p.Stretch(TestPanel.QuarterGrid, 0);
            // The last vertex moves to (4, 3), and the polyline keeps all three vertices.
            Assert.Equal(new[] { Q(1, 1), Q(3, 1), Q(4, 3) }, p.Polylines[0].Points);
        }

        // A fresh array each time: a polygon keeps the array it is given, and Deform edits it in place.
        static PointF[] Square => new[] { Q(1, 1), Q(5, 1), Q(5, 4), Q(1, 4) };

        [Fact]
        public void DeformPartial_PushesOutThePickedPartOfASide()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.DeformPartial);
            p.Polygons.Add(Square);
            int[] deformed = null;
            p.PolygonDeformed += (s, e) => deformed = e.Indexes;
            // The first pair of clicks marks a side at x = 9 that touches no polygon.
            p.ClickQuarters(9, 1);
            p.ClickQuarters(9, 2);   // a side on no polygon is dropped
            // This pair marks the part of the square's right side from y = 2 to y = 3. The next
            // pair, (5, 2) to (6, 2), pushes it one quarter step outward.
            p.ClickQuarters(5, 2);
            p.ClickQuarters(5, 3);
            p.ClickQuarters(5, 2);
            p.ClickQuarters(6, 2);
            Assert.Equal(new[] { 0 }, deformed);
            // The four-point square becomes eight points, among them the pushed corners (6, 2) and
            // (6, 3).
            Assert.Equal(8, p.Polygons[0].Points.Length);
            Assert.Contains(Q(6, 2), p.Polygons[0].Points);
            Assert.Contains(Q(6, 3), p.Polygons[0].Points);
        }

        [Fact]
        public void DeformPartial_AZeroMoveCancels()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.DeformPartial);
            p.Polygons.Add(Square);
            bool deformed = false;
            p.PolygonDeformed += (s, e) => deformed = true;
            p.ClickQuarters(5, 2);
            p.ClickQuarters(5, 3);
            // The move from (5, 2) to (5, 2) has zero length, which cancels the deform.
            p.ClickQuarters(5, 2);
            p.ClickQuarters(5, 2);
            p.ClickQuarters(6, 2);   // starts a new side, deforms nothing
            Assert.False(deformed);
            // Square builds a fresh array with the starting points, so this compares against the
            // original values.
            Assert.Equal(Square, p.Polygons[0].Points);
        }

        [Fact]
        public void Deform_DragShiftsTheSideNearestThePressInEveryPolygonThere()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.Deform);
            p.Polygons.Add(Square);
            // The second square uses the first one's right side, x = 5, as its left side.
            p.Polygons.Add(new[] { Q(5, 1), Q(8, 1), Q(8, 4), Q(5, 4) });
            int[] deformed = null;
            p.PolygonDeformed += (s, e) => deformed = e.Indexes;
            // Pressing on the shared side moves it in both polygons by one quarter step.
            p.DragQuarters(5, 2, 6, 2);
            Assert.Equal(new[] { 0, 1 }, deformed);
            Assert.Equal(new[] { Q(1, 1), Q(6, 1), Q(6, 4), Q(1, 4) }, p.Polygons[0].Points);
            Assert.Equal(new[] { Q(6, 1), Q(8, 1), Q(8, 4), Q(6, 4) }, p.Polygons[1].Points);
            // Each polygon's edit is one undo step, and each restores the points it had.
            p.Undo();
            p.Undo();
            Assert.Equal(Square, p.Polygons[0].Points);
            Assert.Equal(new[] { Q(5, 1), Q(8, 1), Q(8, 4), Q(5, 4) }, p.Polygons[1].Points);
        }

        [Fact]
        public void Deform_AReleaseInPlaceWaitsForTheNextClick()
        {
            var p = TestPanel.TenUnitsAPixel(ModeEnum.Deform);
            p.Polygons.Add(Square);
            int[] deformed = null;
            p.PolygonDeformed += (s, e) => deformed = e.Indexes;
            // A press and release at the same point moves nothing and leaves the side waiting.
            p.ClickQuarters(5, 2);
            Assert.Equal(Square, p.Polygons[0].Points);
            // The next click ends the move at (6, 2), one quarter step right of the press.
            p.ClickQuarters(6, 2);
            Assert.Equal(new[] { 0 }, deformed);
            Assert.Equal(new[] { Q(1, 1), Q(6, 1), Q(6, 4), Q(1, 4) }, p.Polygons[0].Points);
        }
    }
}
