using System.Drawing;
using System.Windows.Forms;

namespace SYRALIO.Tests
{
    /// <summary>
    /// A panel as a host places it, never resized (a resize trips the licence check), whose
    /// protected mouse handlers the tests call as the user's mouse would.
    /// </summary>
    public partial class TestPanel : DrawingPanel
    {
        public TestPanel()
        {
            LeftMargin = 0;
            BottomMargin = 0;
        }

        /// <summary>Pixel position of a world point.</summary>
        public Point Px(float x, float y) => ConvertToUcs(new PointF(x, y));

        public void Down(Point p, MouseButtons button = MouseButtons.Left) => OnMouseDown(new MouseEventArgs(button, 1, p.X, p.Y, 0));
        public void Move(Point p, MouseButtons button = MouseButtons.None) => OnMouseMove(new MouseEventArgs(button, 0, p.X, p.Y, 0));
        public void Up(Point p, MouseButtons button = MouseButtons.Left) => OnMouseUp(new MouseEventArgs(button, 1, p.X, p.Y, 0));
        public void Wheel(Point p, int delta) => OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, delta));

        /// <summary>A click: press and release at one place.</summary>
        public void Click(float x, float y, MouseButtons button = MouseButtons.Left)
        {
            Point p = Px(x, y);
            Down(p, button);
            Up(p, button);
        }

        /// <summary>A drag from one world point to another with the left button held.</summary>
        public void Drag(float x0, float y0, float x1, float y1)
        {
            Down(Px(x0, y0));
            Move(Px(x1, y1), MouseButtons.Left);
            Up(Px(x1, y1));
        }
    }
}
