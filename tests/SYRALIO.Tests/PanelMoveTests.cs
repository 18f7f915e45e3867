using System.Diagnostics;
using System.Drawing;
using System.IO;
using Xunit;

namespace SYRALIO.Tests
{
    /// <summary>
    /// The panel's own move and resize by the mouse (AllowMove, AllowResize). A move keeps the
    /// size and runs here; a resize trips the static licence flag, so it runs in a process of its
    /// own (SYRALIO.ResizeProbe).
    /// </summary>
    public class PanelMoveTests
    {
        [Fact]
        public void DragInsideThePanelMovesIt()
        {
            var p = new TestPanel { AllowMove = true };
            Point fixedAt = Point.Empty;
            p.LocationFixed += (s, e) => fixedAt = e.Location;

            p.Down(new Point(50, 25));
            p.Move(new Point(60, 30), System.Windows.Forms.MouseButtons.Left);
            p.Up(new Point(60, 30));

            Assert.Equal(new Point(10, 5), p.Location);
            Assert.Equal(new Point(10, 5), fixedAt);
            Assert.Equal(new Size(100, 50), p.Size);
            Assert.False(DrawingPanel.IsInvalid);
        }

        /// <summary>
        /// A drag of the lower right corner resizes the panel and raises SizeFixed; the licence
        /// check stays in force, so the resize marks the licence invalid.
        /// </summary>
        [Fact]
        public void DragOfACornerResizesThePanelInAProcessOfItsOwn()
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(PanelMoveTests).Assembly.Location), "SYRALIO.ResizeProbe.exe");
            var start = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process probe = Process.Start(start))
            {
                // A probe stuck on a dialog is ended rather than left blocking the run.
                bool exited = probe.WaitForExit(60000);
                if (!exited) probe.Kill();
                Assert.True(exited);
                string output = probe.StandardOutput.ReadToEnd();
                Assert.Equal(new[] { "SizeFixed 120x60", "Size 120x60", "IsInvalid True" },
                    output.Trim().Replace("\r", "").Split('\n'));
            }
        }
    }
}
