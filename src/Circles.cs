using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SYRALIO {
    /// <summary>
    /// The collection of circles (CircleObject); it mirrors Arcs.
    /// </summary>
    public class Circles : CollectionBase {

        private const string m_ClassName = "Circles";

        /// <summary>Raised before a change.</summary>
        public event EventHandler BeforeChange;
        /// <summary>Raised after a change.</summary>
        public event EventHandler Changed;
        /// <summary>Raised after the layer status (visibility) changes.</summary>
        public event EventHandler LayerStatusChanged;

        private Color m_Color = Color.Black;
        private float m_Width = 1.0F;
        private DashStyle m_Style = DashStyle.Solid;
        private string m_Layer = string.Empty;
        private bool m_Visible = true;
        private bool m_Enabled = true;

        private bool m_RestrainChange = false;

        /// <summary>
        /// Initialises a new collection with the default pen of its circles.
        /// </summary>
        /// <param name="color">circle colour</param>
        /// <param name="width">circle line width</param>
        /// <param name="style">circle line style</param>
        public Circles(Color color, float width, DashStyle style) : base() {
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
        }

        /// <summary>
        /// Gets or sets the CircleObject at the given index.
        /// </summary>
        public CircleObject this[int index] {
            get {
                return (CircleObject)this.List[index];
            }
            set {
                this.OnBeforeChange();
                this.List[index] = value;
                this.OnChanged();
            }
        }

        /// <summary>Circle colour.</summary>
        public Color Color {
            get { return this.m_Color; }
            set { this.m_Color = value; }
        }

        /// <summary>Circle line width.</summary>
        public float Width {
            get { return this.m_Width; }
            set { this.m_Width = value; }
        }

        /// <summary>Circle line style.</summary>
        public DashStyle Style {
            get { return this.m_Style; }
            set { this.m_Style = value; }
        }

        /// <summary>Layer.</summary>
        public string Layer {
            get { return this.m_Layer; }
            set { this.m_Layer = value; }
        }

        /// <summary>Visibility; setting it raises LayerStatusChanged.</summary>
        public bool Visible {
            get { return this.m_Visible; }
            set {
                this.m_Visible = value;
                this.OnLayerStatusChanged();
            }
        }

        /// <summary>Whether the circles can be selected or processed.</summary>
        public bool Enabled {
            get { return this.m_Enabled; }
            set { this.m_Enabled = value; }
        }

        /// <summary>
        /// Suppresses the BeforeChange and Changed events while true.
        /// </summary>
        public bool RestrainChange {
            get { return this.m_RestrainChange; }
            set { this.m_RestrainChange = value; }
        }

        /// <summary>
        /// Appends a circle and forwards its data changes as the collection's events.
        /// </summary>
        /// <param name="circle">circle</param>
        public void Add(CircleObject circle) {
            this.OnBeforeChange();
            this.List.Add(circle);
            this.OnChanged();
            if (circle != null) {
                circle.BeforeDataChange += new EventHandler(this.BeforeDataChange);
                circle.DataChanged += new EventHandler(this.DataChanged);
            }
        }

        /// <summary>
        /// Removes the circle at the given index.
        /// </summary>
        /// <param name="index">index</param>
        public void Remove(int index) {
            if (0 <= index && index < this.Count) {
                this.OnBeforeChange();
                this.List.RemoveAt(index);
                this.OnChanged();
            } else {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// Removes the given circle if the collection holds it.
        /// </summary>
        /// <param name="circle">circle</param>
        public void Remove(CircleObject circle) {
            if (this.List.Contains(circle)) {
                this.OnBeforeChange();
                this.List.Remove(circle);
                this.OnChanged();
            }
        }

        /// <summary>
        /// Whether the collection holds the given circle.
        /// </summary>
        /// <param name="circle">circle</param>
        public bool Contains(CircleObject circle) {
            return this.List.Contains(circle);
        }

        /// <summary>
        /// Locks every circle.
        /// </summary>
        public void Lock() {
            for (int i = 0; i < this.Count; i++) {
                this[i].Locked = true;
            }
        }

        /// <summary>
        /// Locks the circles of the given layer (case-insensitive).
        /// </summary>
        /// <param name="layer">layer name</param>
        public void Lock(string layer) {
            for (int i = 0; i < this.Count; i++) {
                CircleObject circle = this[i];
                if (circle.Layer.ToUpper() == layer.ToUpper()) circle.Locked = true;
            }
        }

        /// <summary>
        /// Unlocks every circle.
        /// </summary>
        public void UnLock() {
            for (int i = 0; i < this.Count; i++) {
                this[i].Locked = false;
            }
        }

        /// <summary>
        /// Unlocks the circles of the given layer (case-insensitive).
        /// </summary>
        /// <param name="layer">layer name</param>
        public void UnLock(string layer) {
            for (int i = 0; i < this.Count; i++) {
                CircleObject circle = this[i];
                if (circle.Layer.ToUpper() == layer.ToUpper()) circle.Locked = false;
            }
        }

        /// <summary>
        /// Returns a deep copy (used for undo snapshots). Id and highlight are not carried over,
        /// as in Arcs.Clone.
        /// </summary>
        public Circles Clone() {
            Circles circles = new Circles(m_Color, m_Width, m_Style);
            circles.m_Layer = m_Layer;
            for (int i = 0; i < this.Count; i++) {
                CircleObject circleS = this[i];
                CircleObject circle = new CircleObject(
                    circleS.Center, circleS.Radius,
                    circleS.Name, circleS.Color, circleS.Width, circleS.Style, circleS.Layer
                );
                circle.Visible = circleS.Visible;
                circle.Enabled = circleS.Enabled;
                circle.RealWidth = circleS.RealWidth;
                circle.Tag = circleS.Tag;
                circle.Locked = circleS.Locked;
                circle.Info = circleS.Info.Clone();
                circles.Add(circle);
            }
            return circles;
        }

        /// <summary>
        /// Converts the circles to the "Circle" DataTable that Save writes and Load reads back.
        /// </summary>
        /// <param name="isArgb">true to store colours as ARGB values, false as Win32 (COLORREF) values</param>
        public DataTable GetProperties(bool isArgb = false) {
            DataTable retB = new DataTable("Circle");

            DataColumn clmn = null;

            try {
                clmn = new DataColumn("Index", typeof(int));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("Id", typeof(int));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("X", typeof(float));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("Y", typeof(float));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("Radius", typeof(float));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("Name", typeof(string));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("Color", typeof(int));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("LineWidth", typeof(float));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("RealWidth", typeof(float));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("LineStyle", typeof(DashStyle));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("Layer", typeof(string));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("Tag", typeof(string));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("Locked", typeof(bool));
                retB.Columns.Add(clmn);

                for (int i = 0; i < this.Count; i++) {
                    CircleObject circle = this[i];

                    // Save the real colour and width, not the highlight ones.
                    if (circle.HighLight) circle.HighLight = false;

                    DataRow rs = retB.NewRow();
                    rs["Index"] = i;
                    rs["Id"] = circle.Id;
                    rs["X"] = circle.Center.X;
                    rs["Y"] = circle.Center.Y;
                    rs["Radius"] = circle.Radius;
                    rs["Name"] = circle.Name;
                    // The loader reads Win32 values unless isArgb (DrawingPanelFile.cs, "Circle").
                    if (!isArgb)
                        rs["Color"] = ColorTranslator.ToWin32(circle.Color);
                    else
                        rs["Color"] = circle.Color.ToArgb();
                    rs["LineWidth"] = circle.Width;
                    rs["RealWidth"] = circle.RealWidth;
                    rs["LineStyle"] = circle.Style;
                    rs["Layer"] = circle.Layer;
                    rs["Tag"] = circle.Tag;
                    rs["Locked"] = circle.Locked;
                    retB.Rows.Add(rs);
                }

                return retB;
            } catch (Exception exp) {
                throw new ConvertDataTableException(exp.Message, m_ClassName);
            } finally {
                if (clmn != null) clmn.Dispose();
            }
        }

        /// <summary>
        /// Converts every circle's Info to the "CircleInfo" DataTable (Index, Key, Value).
        /// </summary>
        public DataTable GetInfo() {
            DataTable retB = new DataTable("CircleInfo");

            DataColumn clmn = null;

            try {
                clmn = new DataColumn("Index", typeof(int));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("Key", typeof(object));
                retB.Columns.Add(clmn);
                clmn = new DataColumn("Value", typeof(object));
                retB.Columns.Add(clmn);

                for (int i = 0; i < this.Count; i++) {
                    Hashtable info = this[i].Info;

                    foreach (DictionaryEntry di in info) {
                        DataRow rs = retB.NewRow();
                        rs["Index"] = i;
                        rs["Key"] = di.Key;
                        rs["Value"] = di.Value;
                        retB.Rows.Add(rs);
                    }
                }

                return retB;
            } catch (Exception exp) {
                throw new ConvertDataTableException(exp.Message, m_ClassName);
            } finally {
                if (clmn != null) clmn.Dispose();
            }
        }

        /// <summary>
        /// Raises BeforeChange unless RestrainChange is set.
        /// </summary>
        protected virtual void OnBeforeChange() {
            if (m_RestrainChange) return;
            if (this.BeforeChange != null) this.BeforeChange(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Raises Changed unless RestrainChange is set.
        /// </summary>
        protected virtual void OnChanged() {
            if (m_RestrainChange) return;
            if (this.Changed != null) this.Changed(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Raises LayerStatusChanged.
        /// </summary>
        protected virtual void OnLayerStatusChanged() {
            if (this.LayerStatusChanged != null) this.LayerStatusChanged(this, System.EventArgs.Empty);
        }

        private void BeforeDataChange(object sender, System.EventArgs e) {
            this.OnBeforeChange();
        }

        private void DataChanged(object sender, System.EventArgs e) {
            this.OnChanged();
        }

    }
}
