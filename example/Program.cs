/*
 * Hosts a DrawingPanel in a Windows Forms window and drives it from a tool strip, reporting its
 * events in a status line. The constructor wires everything: two drop-down lists mirror the
 * panel's Mode and SelectMode, buttons call the panel's jobs, and every panel event sets the
 * status text through Report. File jobs go through AskFile, which hands the chosen path to the
 * panel only when the dialog ends with OK. Print wraps the panel's Print method in a PrintDocument
 * and shows it in a preview.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using SYRALIO;

namespace SYRALIO.Example
{
    /// <summary>
    /// A host form: one DrawingPanel filling the form, a tool strip for its jobs and a status
    /// line that shows what the panel's events report.
    /// </summary>
    public class MainForm : Form
    {
        private readonly DrawingPanel m_Panel = new DrawingPanel { Dock = DockStyle.Fill };
        private readonly ToolStripStatusLabel m_Status = new ToolStripStatusLabel("Ready");

        public MainForm()
        {
            Text = "SYRALIO DrawingPanel example";
            ClientSize = new Size(1000, 640);

            ToolStripComboBox mode = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
            // The enum values are boxed into an object array because Items.AddRange takes object[]
            // and an array of value-type enums cannot be cast to it directly.
            mode.Items.AddRange(Array.ConvertAll((ModeEnum[])Enum.GetValues(typeof(ModeEnum)), m => (object)m));
            // The first selection is made before the handler below is attached, so it does not
            // write the value back to the panel.
            mode.SelectedItem = m_Panel.Mode;
            // A refused choice is put back to the panel's mode; that change of the list is left alone.
            mode.SelectedIndexChanged += (s, e) =>
            {
                if ((ModeEnum)mode.SelectedItem == m_Panel.Mode) return;
                m_Panel.Mode = (ModeEnum)mode.SelectedItem;
                // Mode is read back rather than the chosen item being kept, so the list always
                // shows the mode the panel actually holds.
                mode.SelectedItem = m_Panel.Mode;
            };
            ToolStripComboBox select = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            select.Items.AddRange(Array.ConvertAll((SelectModeEnum[])Enum.GetValues(typeof(SelectModeEnum)), m => (object)m));
            select.SelectedItem = m_Panel.SelectMode;
            // Unlike Mode, SelectMode is written without reading it back, so the list shows
            // whatever was picked.
            select.SelectedIndexChanged += (s, e) => m_Panel.SelectMode = (SelectModeEnum)select.SelectedItem;

            ToolStrip tools = new ToolStrip();
            tools.Items.Add(new ToolStripLabel("Mode"));
            tools.Items.Add(mode);
            tools.Items.Add(select);
            tools.Items.Add("Area zoom", null, (s, e) => m_Panel.AreaZoom = true);
            tools.Items.Add("Zoom reset", null, (s, e) => m_Panel.Zoom(Point.Empty, 0f));
            tools.Items.Add("Undo", null, (s, e) => m_Panel.Undo());
            tools.Items.Add("Redo", null, (s, e) => m_Panel.Redo());
            tools.Items.Add("New", null, (s, e) => m_Panel.New());
            tools.Items.Add("Open", null, (s, e) => AskFile(new OpenFileDialog { Filter = "XML|*.xml" }, f => m_Panel.Load(f)));
            tools.Items.Add("Save", null, (s, e) => AskFile(new SaveFileDialog { Filter = "XML|*.xml" }, f => m_Panel.Save(f)));
            tools.Items.Add("Open zip", null, (s, e) => AskFile(new OpenFileDialog { Filter = "Zip|*.zip" }, f => m_Panel.LoadZip(f)));
            tools.Items.Add("Save zip", null, (s, e) => AskFile(new SaveFileDialog { Filter = "Zip|*.zip" }, f => m_Panel.SaveZip(f)));
            tools.Items.Add("Print", null, (s, e) => Print());

            StatusStrip status = new StatusStrip();
            status.Items.Add(m_Status);

            // Every drawn, selected and moved event reports the Index carried in its event
            // arguments.
            m_Panel.PointDrawn += (s, e) => Report("Point drawn: " + e.Index);
            m_Panel.LineDrawn += (s, e) => Report("Line drawn: " + e.Index);
            m_Panel.PolylineDrawn += (s, e) => Report("Polyline drawn: " + e.Index);
            m_Panel.RectangleDrawn += (s, e) => Report("Rectangle drawn: " + e.Index);
            m_Panel.PolygonDrawn += (s, e) => Report("Polygon drawn: " + e.Index);
            m_Panel.StringDrawn += (s, e) => Report("String drawn: " + e.Index);
            m_Panel.DimensionDrawn += (s, e) => Report("Dimension drawn: " + e.Index);
            m_Panel.TableDrawn += (s, e) => Report("Table drawn: " + e.Index);
            m_Panel.BaseLineDrawn += (s, e) => Report("Base line drawn: " + e.Index);
            m_Panel.ObjectSelected += (s, e) => Report("Objects selected");
            m_Panel.PointSelected += (s, e) => Report("Point selected: " + e.Index);
            m_Panel.LineSelected += (s, e) => Report("Line selected: " + e.Index);
            m_Panel.PointMoved += (s, e) => Report("Point moved: " + e.Index);
            m_Panel.LineMoved += (s, e) => Report("Line moved: " + e.Index);
            m_Panel.FinishMeasuring += (s, e) => Report("Measured: " + e.Value);
            m_Panel.FinishTrimming += (s, e) => Report("Trimmed");
            // Zoomed reports no value of its own, so the ratio is read from the panel after the
            // zoom.
            m_Panel.Zoomed += (s, e) => Report("Zoomed: " + m_Panel.ZoomingRatio);

            // Docking is laid out from the last added control to the first, so the status strip
            // and tool strip take their edges before the Fill panel gets the remaining space.
            Controls.Add(m_Panel);
            Controls.Add(tools);
            Controls.Add(status);
        }

        private void Report(string text)
        {
            m_Status.Text = text;
        }

        private void AskFile(FileDialog dialog, Action<string> job)
        {
            // Cancel or closing the dialog leaves the panel untouched.
            if (dialog.ShowDialog(this) == DialogResult.OK) job(dialog.FileName);
        }

        private void Print()
        {
            PrintDocument document = new PrintDocument();
            // HasMorePages is left at its default of false, so the whole panel is drawn onto a
            // single page.
            document.PrintPage += (s, e) => m_Panel.Print(e.Graphics);
            new PrintPreviewDialog { Document = document }.ShowDialog(this);
        }

        /// <summary>
        /// Windows Forms and its common file dialogs require a single-threaded apartment on the UI
        /// thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // This must run before any control is created, so it comes before the form is
            // constructed.
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
