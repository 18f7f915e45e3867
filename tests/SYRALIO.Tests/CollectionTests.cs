/*
 * Tests for the panel's drawing collections and layers. The partial TestPanel gains two helpers:
 * one paints the panel through its own OnPaint, and the other renders a whole frame into a bitmap
 * and reads one pixel back. The tests use that pixel to check what actually reached the screen.
 * Each fact builds a fresh panel or a standalone collection, so no drawing state is carried from
 * one test to the next. The collection tests cover layer show, hide and lock, the layers drawn
 * last, removal, cloning, rotation and mirroring, searching, the property and info tables, and how
 * an Info edit marks the drawing changed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SYRALIO.Tests
{
    public partial class TestPanel
    {
        /// <summary>Paints the panel on a Graphics as the screen would.</summary>
        public void PaintOn(Graphics g) => OnPaint(new PaintEventArgs(g, ClientRectangle));

        /// <summary>The colour OnPaint gives the pixel of a world point.</summary>
        public Color PaintedAt(float x, float y)
        {
            // The bitmap matches the panel's client size, so the pixel read below must fall inside
            // Width x Height. Color is a struct, so the returned value stays valid after the
            // bitmap is disposed.
            using (var bitmap = new Bitmap(Width, Height))
            {
                // The Graphics is disposed before sampling, so only the finished frame is read.
                using (Graphics g = Graphics.FromImage(bitmap)) PaintOn(g);
                Point p = Px(x, y);
                // GetPixel throws ArgumentOutOfRangeException for a point outside the bitmap, so
                // the world points used by the tests must be visible on a default-sized panel.
                return bitmap.GetPixel(p.X, p.Y);
            }
        }
    }

    /// <summary>
    /// Layers (show/hide, lock, drawn last) and the collections' own work: add, remove, clone,
    /// rotate, invert, search and the tables that Save writes.
    /// </summary>
    public class CollectionTests
    {
        /// <summary>
        /// Builds a black, 1 px, solid circle centred on the origin. Layer defaults to the empty
        /// string, so callers that don't care about layers can omit it.
        /// </summary>
        private static CircleObject Circle(string name, float radius, string layer = "") =>
            new CircleObject(new PointF(0, 0), radius, name, Color.Black, 1, DashStyle.Solid, layer);

        /// <summary>How many handlers an object's DataChanged event holds.</summary>
        private static int Listeners(object o) =>
            ((Delegate)o.GetType().GetField("DataChanged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o))?.GetInvocationList().Length ?? 0;

        /// <summary>
        /// The layer is named "Walls" but is hidden as "WALLS" and shown as "walls", so the test
        /// expects layer names to match regardless of case. Each call raises LayerStatusChanged
        /// exactly once.
        /// </summary>
        [Fact]
        public void HideLayerStopsPaintingItsObjectsAndShowLayerBringsThemBack()
        {
            var p = new TestPanel();
            // A 3 px red line runs from x 0 to 20000 at y 5000. Its midpoint, 10000, is the pixel
            // sampled below.
            p.Lines.Add(new PointF(0, 5000), new PointF(20000, 5000), "", Color.Red, 3, DashStyle.Solid, "Walls");
            int raised = 0;
            p.Lines.LayerStatusChanged += (s, e) => raised++;

            p.Lines.HideLayer("WALLS");
            Assert.Equal(1, raised);
            Assert.NotEqual(Color.Red.ToArgb(), p.PaintedAt(10000, 5000).ToArgb());

            p.Lines.ShowLayer("walls");
            Assert.Equal(2, raised);
            Assert.Equal(Color.Red.ToArgb(), p.PaintedAt(10000, 5000).ToArgb());
        }

        /// <summary>
        /// Lock with a name reaches lines, circles and tables on that layer, again ignoring case.
        /// Lock and UnLock with no argument apply to every object.
        /// </summary>
        [Fact]
        public void LockAndUnLockOfALayerReachEveryCollection()
        {
            var p = new TestPanel();
            p.Lines.Add(new PointF(0, 0), new PointF(1000, 0), "", Color.Black, 1, DashStyle.Solid, "A");
            p.Lines.Add(new PointF(0, 0), new PointF(2000, 0), "", Color.Black, 1, DashStyle.Solid, "B");
            p.Circles.Add(Circle("C", 100, "A"));
            p.Tables.Add(new TableObject { Layer = "A" });

            p.Lock("a");
            Assert.True(p.Lines[0].Locked && p.Circles[0].Locked && p.Tables[0].Locked);
            Assert.False(p.Lines[1].Locked);

            p.Lock();
            Assert.True(p.Lines[1].Locked);
            p.UnLock();
            Assert.False(p.Lines[0].Locked || p.Lines[1].Locked || p.Circles[0].Locked || p.Tables[0].Locked);
        }

        /// <summary>
        /// A filled rectangle and a base line are painted under the lines, unless their layer is
        /// listed in LastDrawRectangleLayers or LastDrawBaseLineLayers: then they are painted again
        /// over everything.
        /// </summary>
        [Fact]
        public void LastDrawLayersArePaintedOverTheOthers()
        {
            var p = new TestPanel();
            // The rectangle spans x 2000 to 18000 (2000 + 16000). So x 10000 lies inside it, while
            // x 19000 lies outside it and is left to the red line and the base line.
            p.Rectangles.Add(new RectangleF(2000, 9000, 16000, 6000), "R", Color.Green, 1, DashStyle.Solid, true, Color.Green, "Top");
            p.Lines.Add(new PointF(0, 5000), new PointF(20000, 5000), "", Color.Red, 3, DashStyle.Solid, "");
            // With no last-draw layers set, the red line is painted over the filled rectangle.
            Assert.Equal(Color.Red.ToArgb(), p.PaintedAt(10000, 5000).ToArgb());

            p.BaseLines.Color = Color.Blue;
            p.BaseLines.Style = DashStyle.Solid;
            // A vertical blue base line at x 19000 crosses the red line at (19000, 5000). It is
            // still drawn under the lines at this point.
            p.BaseLines.Add(new PointF(19000, 0), new PointF(19000, 10000), "");

            p.LastDrawRectangleLayers = new[] { "Top" };
            Assert.Equal(Color.Green.ToArgb(), p.PaintedAt(10000, 5000).ToArgb());
            // Listing "Top" raises only the rectangle. The crossing at x 19000 is outside it and
            // stays red.
            Assert.Equal(Color.Red.ToArgb(), p.PaintedAt(19000, 5000).ToArgb());

            // The base lines' own Layer value is used, so the test holds whatever that layer is
            // called.
            p.LastDrawBaseLineLayers = new[] { p.BaseLines.Layer };
            Assert.Equal(Color.Blue.ToArgb(), p.PaintedAt(19000, 5000).ToArgb());
        }

        /// <summary>
        /// Each collection holds one object, so both -1 and 1 are out of range. The final counts
        /// show that a failed Remove leaves the collection unchanged.
        /// </summary>
        [Fact]
        public void RemoveAtAnInvalidIndexThrowsInvalidIndexException()
        {
            var p = new TestPanel();
            p.Lines.Add(new PointF(0, 0), new PointF(1000, 0));
            p.Polylines.Add(new[] { new PointF(0, 0), new PointF(1000, 0) });
            p.Circles.Add(Circle("C", 100));
            p.Tables.Add(new TableObject());

            foreach (int index in new[] { -1, 1 })
            {
                Assert.Throws<InvalidIndexException>(() => p.Lines.Remove(index));
                Assert.Throws<InvalidIndexException>(() => p.Polylines.Remove(index));
                Assert.Throws<InvalidIndexException>(() => p.Circles.Remove(index));
                Assert.Throws<InvalidIndexException>(() => p.Tables.Remove(index));
            }
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { p.Lines.Count, p.Polylines.Count, p.Circles.Count, p.Tables.Count });
        }

        /// <summary>
        /// Remove by index or by object takes the object out and raises the collection's change
        /// events; an object the collection does not hold is ignored without events.
        /// </summary>
        [Fact]
        public void RemoveTakesOutTheObjectAndIgnoresAForeignOne()
        {
            // This constructor sets the collection's default colour, width and dash style.
            var circles = new Circles(Color.Black, 1, DashStyle.Solid);
            CircleObject c1 = Circle("C1", 100), c2 = Circle("C2", 200), c3 = Circle("C3", 300);
            circles.Add(c1);
            circles.Add(c2);
            circles.Add(c3);
            int changed = 0;
            circles.Changed += (s, e) => changed++;

            // Index 1 removes c2. Removing c3 by reference then leaves only c1. The new circle was
            // never added, so its removal raises nothing, which gives a Changed count of 2.
            circles.Remove(1);
            circles.Remove(c3);
            circles.Remove(Circle("other", 1));

            Assert.Equal(1, circles.Count);
            Assert.Same(c1, circles[0]);
            Assert.Equal(2, changed);
        }

        /// <summary>
        /// Clone (the undo snapshot) copies the objects: editing the original afterwards, even
        /// writing a polyline vertex in place or an Info entry, leaves the clone as it was.
        /// </summary>
        [Fact]
        public void CloneCopiesTheObjects()
        {
            var lines = new Lines();
            lines.Add(new PointF(0, 0), new PointF(1000, 0), "L");
            var polylines = new Polylines();
            polylines.Add(new[] { new PointF(0, 0), new PointF(1000, 0) }, "PL");
            var circles = new Circles(Color.Black, 1, DashStyle.Solid);
            circles.Add(Circle("C", 100));
            circles[0].Info.Set("k", "v");
            var tables = new Tables();
            // The expected LeftTop (6000, 9000) and cell "22.0" are the values that
            // FileTests.TableWithAddedTable builds.
            tables.Add(FileTests.TableWithAddedTable());

            Lines lineClone = lines.Clone();
            Polylines polylineClone = polylines.Clone();
            Circles circleClone = circles.Clone();
            Tables tableClone = tables.Clone();
            lines[0].End = new PointF(5, 5);
            // Writing into the original's Points array in place only leaves the clone intact if
            // the clone holds its own array.
            polylines[0].Points[1] = new PointF(5, 5);
            circles[0].Radius = 5;
            // Changing the Info value on the original must not reach the clone, so the clone needs
            // its own Info table.
            circles[0].Info.Set("k", "changed");
            tables[0].LeftTop = new PointF(5, 5);

            Assert.Equal(new PointF(1000, 0), lineClone[0].End);
            Assert.Equal("L", lineClone[0].Name);
            Assert.Equal(new PointF(1000, 0), polylineClone[0].Points[1]);
            Assert.Equal(100, circleClone[0].Radius);
            Assert.Equal("v", circleClone[0].Info["k"]);
            Assert.Equal(new PointF(6000, 9000), tableClone[0].LeftTop);
            Assert.Equal("22.0", tableClone[0].Text[1, 1]);
        }

        /// <summary>
        /// A 90 degree turn about the origin maps (x, y) to (-y, x). So (1000, 0) becomes (0,
        /// 1000), (2000, 0) becomes (0, 2000) and (2000, 500) becomes (-500, 2000).
        /// </summary>
        [Fact]
        public void RotateAndInvertMoveEveryObject()
        {
            var lines = new Lines();
            lines.Add(new PointF(1000, 0), new PointF(2000, 0));
            var polylines = new Polylines();
            polylines.Add(new[] { new PointF(1000, 0), new PointF(2000, 0), new PointF(2000, 500) });
            var arcs = new Arcs();
            arcs.Add(new PointF(1000, 0), 100, 300, 30);
            var dims = new Dimensions();
            dims.Add(new PointF(0, 0), new PointF(1000, 0), "1000", DimLayoutEnum.Above, DimTextLocationEnum.Above, 100, 100, "");
            var mirror = new LineObject(new PointF(0, 0), new PointF(0, 1000));

            lines.Rotate(new PointF(0, 0), 90);
            polylines.Rotate(new PointF(0, 0), 90);
            arcs.Rotate(new PointF(0, 0), 90);
            // A 360 degree turn returns the dimension to where it started, so its Layout should
            // still be Above.
            dims.Rotate(new PointF(0, 0), 360);
            Assert.Equal(new[] { new PointF(0, 1000), new PointF(0, 2000) }, new[] { lines[0].Start, lines[0].End });
            Assert.Equal(new[] { new PointF(0, 1000), new PointF(0, 2000), new PointF(-500, 2000) }, polylines[0].Points);
            // The arc's middle turns with it: 75 degrees round from its new centre (0, 1000).
            Assert.Equal(25.9, arcs[0].MidPoint.X, 1);
            Assert.Equal(1096.6, arcs[0].MidPoint.Y, 1);
            // A full turn leaves the dimension on its own side.
            Assert.Equal(DimLayoutEnum.Above, dims[0].Layout);

            // The mirror is the line x = 0, so each point (x, y) becomes (-x, y). Points already
            // on the mirror stay put, and (-500, 2000) becomes (500, 2000).
            lines.Invert(mirror);
            polylines.Invert(mirror);
            Assert.Equal(new[] { new PointF(0, 1000), new PointF(0, 2000) }, new[] { lines[0].Start, lines[0].End });
            Assert.Equal(new[] { new PointF(0, 1000), new PointF(0, 2000), new PointF(500, 2000) }, polylines[0].Points);
        }

        [Fact]
        public void SearchFindsObjectsByNameLayerInfoAndId()
        {
            var lines = new Lines();
            lines.Add(new PointF(0, 0), new PointF(1000, 0), "L", Color.Black, 1, DashStyle.Solid, "A");
            lines.Add(new PointF(0, 0), new PointF(2000, 0), "M", Color.Black, 1, DashStyle.Solid, "B");
            lines.Add(new PointF(0, 0), new PointF(3000, 0), "L", Color.Black, 1, DashStyle.Solid, "B");
            var polylines = new Polylines();
            polylines.Add(new[] { new PointF(0, 0), new PointF(1000, 0) }, "P1");
            polylines.Add(new[] { new PointF(0, 0), new PointF(2000, 0) }, "P2");
            polylines[0].Info.Set("room", "101");
            polylines[1].Info.Set("room", "102");
            var tables = new Tables();
            tables.Add(new TableObject { Id = 7, Name = "T7" });

            // Two lines are named "L". The overload that takes layers first narrows the search to
            // layer "B", leaving only the third line, which ends at (3000, 0).
            Assert.Equal(2, lines.SearchByName("L").Count);
            Assert.Equal(new PointF(3000, 0), lines.SearchByName(new[] { "B" }, "L")[0].End);
            Assert.Equal(2, lines.SearchByLayer("B").Count);
            Assert.Equal("P2", polylines.SearchByName("P2")[0].Name);
            Assert.Equal("P2", polylines.SearchByInfo("room", "102")[0].Name);
            // An empty value matches both polylines, so the test expects an empty value to match
            // any value stored under the key.
            Assert.Equal(2, polylines.SearchByInfo("room", "").Count);
            Assert.Equal("T7", tables.SearchById(7).Name);
            // SearchById returns null rather than throwing when no object has that Id.
            Assert.Null(tables.SearchById(8));

            // A result holds the found objects without hooking their events, so searching again
            // and again leaves no handler behind on them.
            var points = new Points();
            points.Add(new PointF(0, 0), "Q");
            var polygons = new Polygons();
            polygons.Add(new[] { new PointF(0, 0), new PointF(1000, 0), new PointF(0, 1000) }, "G");
            // Handler counts are taken before the searches and compared after them. A search that
            // subscribed to the objects it found would raise these counts.
            int[] before = { Listeners(lines[0]), Listeners(points[0]), Listeners(polygons[0]) };
            lines.SearchByLayer(new[] { "A", "B" });
            points.SearchByName("Q");
            polygons.SearchByName("G");
            Assert.Equal(before, new[] { Listeners(lines[0]), Listeners(points[0]), Listeners(polygons[0]) });
        }

        /// <summary>
        /// A crossing cuts through both lines; a T or a corner joint only touches and is left out.
        /// </summary>
        [Fact]
        public void SearchCrossLinesLeavesOutLinesThatOnlyTouch()
        {
            var lines = new Lines();
            lines.Add(new PointF(0, 0), new PointF(1000, 0), "cut");
            lines.Add(new PointF(500, 500), new PointF(1000, 500), "corner");
            lines.Add(new PointF(0, -500), new PointF(1000, -500), "tee");
            // The probe is the vertical line x = 500 from y -500 to 500. "cut" crosses it at (500,
            // 0), inside both lines. "corner" starts at the probe's end (500, 500). "tee" passes
            // through the probe's other end (500, -500).
            var probe = new LineObject(new PointF(500, -500), new PointF(500, 500));

            Lines found = lines.SearchCrossLines(probe);

            Assert.Equal(1, found.Count);
            Assert.Equal("cut", found[0].Name);
        }

        /// <summary>
        /// GetProperties writes a colour as a Win32 value, or as ARGB when asked; GetInfo writes
        /// one row per Info entry; an added table gets a row of its own linked to its parent.
        /// </summary>
        [Fact]
        public void GetPropertiesAndGetInfoDescribeTheObjects()
        {
            var circles = new Circles(Color.Black, 1, DashStyle.Solid);
            // This circle sits at (10, 20) with radius 30 on layer "A", using the colour (1, 2, 3)
            // so that the two colour encodings differ.
            circles.Add(new CircleObject(new PointF(10, 20), 30, "C", Color.FromArgb(1, 2, 3), 1, DashStyle.Solid, "A"));
            circles[0].Info.Set("k", "v");
            var tables = new Tables();
            tables.Add(FileTests.TableWithAddedTable());

            DataRow win32 = circles.GetProperties().Rows[0];
            // GetProperties stores X, Y and Radius as boxed floats, which is why the expected
            // values use the f suffix.
            Assert.Equal(new object[] { 10f, 20f, 30f, "C", "A" }, new[] { win32["X"], win32["Y"], win32["Radius"], win32["Name"], win32["Layer"] });
            // By default the Color column holds ColorTranslator.ToWin32, which packs the colour as
            // a BGR integer. Passing true stores Color.ToArgb instead.
            Assert.Equal(ColorTranslator.ToWin32(Color.FromArgb(1, 2, 3)), win32["Color"]);
            Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), circles.GetProperties(true).Rows[0]["Color"]);
            DataRow info = circles.GetInfo().Rows[0];
            // An Info row holds the owning object's index followed by the key and the value.
            Assert.Equal(new object[] { 0, "k", "v" }, info.ItemArray);

            DataTable tableRows = tables.GetProperties();
            Assert.Equal(2, tableRows.Rows.Count);
            // The added table gets row 1, with ParentIndex 0 pointing at its parent table's row
            // and a StartRow of 2.
            Assert.Equal(new object[] { 1, 0, 2 }, new[] { tableRows.Rows[1]["Index"], tableRows.Rows[1]["ParentIndex"], tableRows.Rows[1]["StartRow"] });
        }

        /// <summary>
        /// An Info edit (HashtableEx) is reported by the object and its collection as a change, so
        /// the panel marks the drawing changed.
        /// </summary>
        [Fact]
        public void AnInfoEditMarksTheDrawingChanged()
        {
            var p = new TestPanel();
            p.Circles.Add(Circle("C", 100));
            p.Polylines.Add(new[] { new PointF(0, 0), new PointF(1000, 0) });
            p.Tables.Add(new TableObject());

            // The flag is reset before each edit, so each assertion checks one Info operation
            // only: Set on a circle, Add on a polyline, and Remove of a key that is not there on a
            // table.
            p.Changed = false;
            p.Circles[0].Info.Set("k", "v");
            Assert.True(p.Changed);
            p.Changed = false;
            p.Polylines[0].Info.Add("k", "v");
            Assert.True(p.Changed);
            p.Changed = false;
            // The test expects that even removing a key that is absent marks the drawing changed.
            p.Tables[0].Info.Remove("missing");
            Assert.True(p.Changed);
        }
    }
}
