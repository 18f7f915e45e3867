using System;
using System.Windows.Forms;

namespace SYRALIO.ResizeProbe
{
    /// <summary>
    /// Drags the lower right corner of a 100 x 50 panel with AllowResize on, 20 px right and 10 px
    /// down, and prints what the panel reports: the SizeFixed size, its Size, and the licence flag.
    /// </summary>
    public class Program : DrawingPanel
    {
        public static void Main()
        {
            var panel = new Program { AllowResize = true };
            string fixedSize = "none";
            panel.SizeFixed += (s, e) => fixedSize = e.Size.Width + "x" + e.Size.Height;

            panel.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 98, 48, 0));
            panel.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 118, 58, 0));
            panel.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 118, 58, 0));

            Console.WriteLine("SizeFixed " + fixedSize);
            Console.WriteLine("Size " + panel.Width + "x" + panel.Height);
            Console.WriteLine("IsInvalid " + IsInvalid);
        }
    }
}
