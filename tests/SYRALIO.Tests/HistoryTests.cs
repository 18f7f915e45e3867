using System.Drawing;
using System.Drawing.Drawing2D;
using Xunit;

namespace SYRALIO.Tests
{
    /// <summary>
    /// Undo and Redo of the panel: snapshots taken by the collections' BeforeChange, swapped back
    /// by Undo and forth by Redo.
    /// </summary>
    public class HistoryTests
    {
        [Fact]
        public void UndoAndRedoOfAMouseDrawnLine()
        {
            var p = new TestPanel();
            int undoChanged = 0, redoChanged = 0;
            p.UndoStackChanged += (s, e) => undoChanged++;
            p.RedoStackChanged += (s, e) => redoChanged++;
            p.Mode = ModeEnum.DrawLine;
            p.Click(910, 910);
            p.Click(4550, 910);
            Assert.Equal(1, p.Lines.Count);
            PointF start = p.Lines[0].Start, end = p.Lines[0].End;
            Assert.True(p.CanUndo);
            Assert.True(undoChanged > 0);

            p.Undo();
            Assert.Equal(0, p.Lines.Count);
            Assert.True(p.CanRedo);
            Assert.True(redoChanged > 0);

            p.Redo();
            Assert.Equal(1, p.Lines.Count);
            Assert.Equal(start, p.Lines[0].Start);
            Assert.Equal(end, p.Lines[0].End);
            Assert.False(p.CanRedo);
        }

        /// <summary>
        /// Undo steps back through edits of different collections in the order they were made. The
        /// collection it puts back keeps the current display settings and reports its own edits
        /// again, and a new edit after an Undo drops the redo history but keeps the earlier steps.
        /// </summary>
        [Fact]
        public void UndoOfCollectionEditsGoesBackInOrder()
        {
            var p = new TestPanel();
            p.Lines.Add(new PointF(0, 0), new PointF(1000, 0));
            p.Circles.Add(new CircleObject(new PointF(0, 0), 500, "C1", Color.Black, 1, DashStyle.Solid, ""));
            p.Circles.Add(new CircleObject(new PointF(0, 0), 700, "C2", Color.Black, 1, DashStyle.Solid, ""));
            p.Circles.Color = Color.Red;

            p.Undo();
            Assert.Equal(new[] { "C1" }, Names(p.Circles));
            Assert.Equal(Color.Red, p.Circles.Color);
            Assert.Equal(1, p.Lines.Count);

            p.Circles[0].Radius = 900;
            Assert.False(p.CanRedo);
            p.Undo();
            Assert.Equal(500, p.Circles[0].Radius);
            p.Undo();
            Assert.Equal(0, p.Circles.Count);
        }

        [Fact]
        public void MaxUndoDropsTheOldestSnapshots()
        {
            var p = new TestPanel();
            p.MaxUndo = 2;
            for (int i = 1; i <= 3; i++) p.Lines.Add(new PointF(0, 0), new PointF(1000 * i, 0), "L" + i);
            Assert.Equal(2, p.UndoStack.Count);

            p.Undo();
            p.Undo();
            p.Undo();
            Assert.Equal(new[] { "L1" }, Names(p.Lines));
        }

        /// <summary>
        /// While a tool holds a pending point, Undo drops that point and leaves the drawing and the
        /// undo stack alone; the next click starts the line again.
        /// </summary>
        [Fact]
        public void UndoWithAPendingPointDropsOnlyThePoint()
        {
            var p = new TestPanel();
            p.Lines.Add(new PointF(0, 0), new PointF(1000, 0));
            p.Mode = ModeEnum.DrawLine;
            p.Click(910, 910);

            p.Undo();
            Assert.True(p.IsPointBufferEmpty);
            Assert.Equal(1, p.Lines.Count);
            Assert.Equal(1, p.UndoStack.Count);

            p.Click(4550, 910);
            Assert.Equal(1, p.Lines.Count);
        }

        /// <summary>
        /// The undo snapshot of the tables (Tables.Clone) must keep each table's added tables, or
        /// an Undo of any table edit loses them.
        /// </summary>
        [Fact]
        public void UndoOfATableEditKeepsItsAddedTable()
        {
            var p = new TestPanel();
            p.Tables.Add(FileTests.TableWithAddedTable());
            p.Tables[0].Name = "T2";

            p.Undo();
            Assert.Equal("T1", p.Tables[0].Name);
            Assert.Single(p.Tables[0].AddedTables);
        }

        /// <summary>
        /// The undo snapshot of the dimensions (Dimensions.Clone) must keep each dimension's own
        /// style, not the collection's defaults.
        /// </summary>
        [Fact]
        public void UndoOfADimensionEditKeepsItsOwnColour()
        {
            var p = new TestPanel();
            p.Dimensions.Add(new PointF(0, 500), new PointF(4000, 500), "4000", DimLayoutEnum.Above, DimTextLocationEnum.Above, 300, 200, "D");
            p.Dimensions[0].Color = Color.Red;
            p.Dimensions[0].Text = "4";

            p.Undo();
            Assert.Equal("4000", p.Dimensions[0].Text);
            Assert.Equal(Color.Red.ToArgb(), p.Dimensions[0].Color.ToArgb());
        }

        private static string[] Names(Circles circles)
        {
            var names = new string[circles.Count];
            for (int i = 0; i < names.Length; i++) names[i] = circles[i].Name;
            return names;
        }

        private static string[] Names(Lines lines)
        {
            var names = new string[lines.Count];
            for (int i = 0; i < names.Length; i++) names[i] = lines[i].Name;
            return names;
        }
    }
}
