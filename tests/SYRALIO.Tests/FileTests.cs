using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using Xunit;

namespace SYRALIO.Tests
{
    /// <summary>
    /// Save/Load, GetJobInfo, SaveZip/LoadZip, Print and Clone(DrawingPanel), in a temp folder of
    /// their own.
    /// </summary>
    public class FileTests : IDisposable
    {
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "syralio-files-" + Guid.NewGuid().ToString("N"));

        public FileTests() { Directory.CreateDirectory(m_Dir); }

        public void Dispose() { Directory.Delete(m_Dir, true); }

        private string PathOf(string name) => Path.Combine(m_Dir, name);

        /// <summary>A drawing holding every kind of object, added through the collections.</summary>
        internal static TestPanel EveryKindDrawing()
        {
            var p = new TestPanel();
            p.JobInfo.Add("Job", "J-1");
            // The default grid (more than ten lines) stays: Load keeps their order only when it
            // reads the Index columns as numbers, through DrawingPanelData.xsd.
            p.GridLines.Add(new PointF(0, 7000), new PointF(9000, 7000));
            p.BaseLines.Add(new PointF(1000, 0), new PointF(1000, 9000), "X1");
            p.Points.Add(new PointF(1200, 3400), "P1", PointShapeEnum.Circle, new SizeF(100, 100), Color.Red, 2, DashStyle.Solid, "A");
            p.Lines.Add(new PointF(0, 0), new PointF(5000, 2500), "L1", Color.Blue, 3, DashStyle.Dash, "A");
            p.Lines[0].Info.Add("k", "v");
            p.Lines[0].Locked = true;
            p.Polylines.Add(new[] { new PointF(0, 0), new PointF(1000, 2000), new PointF(3000, 2000) }, "PL1", Color.Green, 2, DashStyle.Solid, "B");
            p.Circles.Add(new CircleObject(new PointF(4000, 4000), 900, "C1", Color.Orange, 2, DashStyle.Dot, "B"));
            p.Arcs.Add(new PointF(6000, 3000), 800, 0, 90, "AR1", Color.Chocolate, 1, DashStyle.Solid, "B");
            p.Rectangles.Add(new PointF(2000, 6000), new SizeF(1500, 1000), "R1", Color.Brown, 1, DashStyle.Solid, "C");
            p.Polygons.Add(new[] { new PointF(7000, 0), new PointF(9000, 0), new PointF(8000, 2000) }, "PG1", Color.Navy, 1, DashStyle.Solid, "C");
            p.Strings.Add("Hello", new PointF(500, 8000), 30, new Font("Arial", 12), Color.Teal, "D");
            p.Dimensions.Add(new PointF(0, 500), new PointF(4000, 500), "4000", DimLayoutEnum.Above, DimTextLocationEnum.Above, 300, 200, "D");
            p.Tables.Add(TableWithAddedTable());
            // A second table: its rows must not be confused with the first table's added table.
            TableObject second = TableWithAddedTable();
            second.Name = "T2";
            second.ColWidth = new[] { 700f, 800f };
            second.Text = new[,] { { "p", "3" }, { "q", "4" } };
            p.Tables.Add(second);
            return p;
        }

        /// <summary>A 2 x 2 table with one header line, and a one-cell table added under it.</summary>
        internal static TableObject TableWithAddedTable()
        {
            var dt = new DataTable();
            dt.Columns.Add("A");
            dt.Columns.Add("B", typeof(int));
            dt.Rows.Add("x", 1);
            dt.Rows.Add("y", 22);
            var table = new TableObject(dt, new PointF(6000, 9000), 1) { Name = "T1", Layer = "E", ColFormat = new[] { "", "0.0" } };
            var added = new AddedTable(table, 2, 0) { NofRow = 1, NofCol = 1 };
            added.SetSize(true);
            added.Text = new[,] { { "sum" } };
            table.AddedTables.Add(added);
            table.Info.Add("t", "u");
            return table;
        }

        private static string Info(Hashtable info) =>
            string.Join(",", info.Keys.Cast<object>().Select(k => k + "=" + info[k]).OrderBy(s => s));

        private static string Cells(string[,] cells) => cells == null ? "" : string.Join("|", cells.Cast<string>());

        /// <summary>Every kind of object, one text line per object, as a reader compares them.</summary>
        internal static string[] Describe(DrawingPanel p)
        {
            var rows = new System.Collections.Generic.List<string>();
            foreach (DictionaryEntry e in p.JobInfo) rows.Add("job " + e.Key + "=" + e.Value);
            foreach (LineObject l in p.GridLines) rows.Add($"grid {l.Start} {l.End}");
            foreach (LineObject l in p.BaseLines) rows.Add($"base {l.Name} {l.Start} {l.End}");
            foreach (PointObject o in p.Points) rows.Add($"point {o.Name} {o.Point} {o.Shape} {o.Size} {o.Color.ToArgb()} {o.Layer}");
            foreach (LineObject l in p.Lines) rows.Add($"line {l.Name} {l.Start} {l.End} {l.Color.ToArgb()} {l.Width} {l.Style} {l.Layer} {l.Locked} {Info(l.Info)}");
            foreach (PolylineObject o in p.Polylines) rows.Add($"polyline {o.Name} {string.Join(";", o.Points)} {o.Color.ToArgb()} {o.Layer}");
            foreach (CircleObject o in p.Circles) rows.Add($"circle {o.Name} {o.Center} {o.Radius} {o.Color.ToArgb()} {o.Style} {o.Layer}");
            foreach (ArcObject o in p.Arcs) rows.Add($"arc {o.Name} {o.Center} {o.Radius} {o.StartAngle} {o.EndAngle} {o.Color.ToArgb()} {o.Layer}");
            foreach (RectangleObject o in p.Rectangles) rows.Add($"rect {o.Name} {string.Join(";", o.Points)} {o.Color.ToArgb()} {o.Layer}");
            foreach (PolygonObject o in p.Polygons) rows.Add($"polygon {o.Name} {string.Join(";", o.Points)} {o.Color.ToArgb()} {o.Layer}");
            foreach (StringObject o in p.Strings) rows.Add($"string {o.Text} {o.LeftTop} {o.Angle} {o.Font.Name} {o.Font.Size} {o.Color.ToArgb()} {o.Layer}");
            foreach (DimensionObject o in p.Dimensions) rows.Add($"dim {o.Text} {o.Start} {o.End} {o.Layout} {o.TextLocation} {o.Offset} {o.ExtLength} {o.Layer}");
            foreach (TableObject t in p.Tables)
            {
                rows.Add($"table {t.Name} {t.LeftTop} {t.NofHeader}x{t.NofRow}x{t.NofCol} {Cells(t.HeaderText)} {Cells(t.Text)} {string.Join(";", t.ColWidth)} {string.Join(";", t.ColFormat)} {t.Layer} {Info(t.Info)}");
                foreach (AddedTable a in t.AddedTables) rows.Add($"added {a.StartRow},{a.StartCol} {a.NofRow}x{a.NofCol} {Cells(a.Text)} {a.LeftTop}");
            }
            return rows.ToArray();
        }

        [Theory]
        [InlineData(false)]   // colours as Win32 values
        [InlineData(true)]    // colours as ARGB values
        public void SaveThenLoadRestoresEveryKindOfObject(bool isArgb)
        {
            var saved = EveryKindDrawing();
            string file = PathOf("drawing.xml");
            saved.Save(file, false, isArgb);

            var loaded = new TestPanel();
            // The file may be open for reading elsewhere, as a viewer holds it.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                loaded.Load(file, false, isArgb);

            Assert.Equal(Describe(saved), Describe(loaded));
        }

        [Fact]
        public void GetJobInfoReadsTheJobInfoOfASavedFile()
        {
            string file = PathOf("job.xml");
            EveryKindDrawing().Save(file);

            HashtableEx info = new TestPanel().GetJobInfo(file);

            Assert.Equal("J-1", info["Job"]);
            Assert.Single(info);
        }

        /// <summary>
        /// A file that is not a saved drawing (no SystemInfo row) is refused by both readers with an
        /// ApplicationException, and Load leaves the drawing on the panel as it was.
        /// </summary>
        [Fact]
        public void AFileOfAnotherFormatIsRefusedAndTheDrawingKept()
        {
            string file = PathOf("other.xml");
            File.WriteAllText(file, "<DrawingPanel><JobInfo><Key>Job</Key><Value>X</Value></JobInfo></DrawingPanel>");
            var p = EveryKindDrawing();
            string[] before = Describe(p);

            Assert.Throws<ApplicationException>(() => p.GetJobInfo(file));
            Assert.Throws<ApplicationException>(() => p.Load(file));
            Assert.Equal(before, Describe(p));
        }

        [Fact]
        public void SaveZipThenLoadZipRestoresTheDrawing()
        {
            var saved = EveryKindDrawing();
            string zip = PathOf("drawing.zip");
            // An older file of that name is replaced, and so is a tmp.zip left by a failed save.
            File.WriteAllText(zip, "old");
            File.WriteAllText(PathOf("tmp.zip"), "left over");

            saved.SaveZip(zip);
            var loaded = new TestPanel();
            loaded.LoadZip(zip);

            Assert.Equal(Describe(saved), Describe(loaded));
            // Only the archive stays: the xml written and extracted on the way is deleted.
            Assert.Equal(new[] { zip }, Directory.GetFiles(m_Dir));
        }

        [Fact]
        public void PrintDrawsTheObjectsOnTheGraphics()
        {
            var p = new TestPanel();
            p.Lines.Add(new PointF(0, 5000), new PointF(20000, 5000), "L", Color.Red, 3, DashStyle.Solid, "");
            p.Circles.Add(new CircleObject(new PointF(15000, 5000), 3000, "C", Color.Blue, 3, DashStyle.Solid, ""));

            using (var bitmap = new Bitmap(100, 50))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    p.Print(g);
                }
                Point onLine = p.Px(5000, 5000);
                Point onCircle = p.Px(15000, 8000);
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(onLine.X, onLine.Y).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(onCircle.X, onCircle.Y).ToArgb());
            }
        }

        /// <summary>
        /// Clone(dp) copies the drawing of dp (not of the panel it is called on) into a new panel,
        /// every collection copied so that an edit on the copy leaves the original alone.
        /// </summary>
        [Fact]
        public void CloneOfAPanelCopiesItsDrawing()
        {
            var source = EveryKindDrawing();
            source.Tag = "S";

            DrawingPanel clone = new TestPanel().Clone(source);
            Assert.Equal(Describe(source), Describe(clone));
            Assert.Equal("S", clone.Tag);

            string[] before = Describe(source);
            clone.JobInfo["Job"] = "J-2";
            clone.Lines[0].Start = new PointF(1, 1);
            clone.Polylines[0].Points[0] = new PointF(1, 1);
            clone.Circles[0].Radius = 1;
            clone.Tables[0].LeftTop = new PointF(1, 1);
            Assert.Equal(before, Describe(source));
        }
    }
}
