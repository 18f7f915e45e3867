/*
 * Holds a circle's centre, radius, pen, layer and user data, and tells listeners about data
 * changes. Each setter of stored data first raises BeforeDataChange, then stores the value, and
 * then raises DataChanged; Circles forwards these pairs as its own BeforeChange and Changed
 * events. Name, geometry, layer, tag and lock changes first switch any highlight off, while pen
 * changes leave it on. HighLight swaps the colour and width for fixed highlight values, saving the
 * originals so they can be restored. A change inside Info counts as a data change as well.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SYRALIO
{
    /// <summary>
    /// A circle: an ArcObject without angles and end points.
    /// </summary>
    public class CircleObject
    {
        /// <summary>
        /// Raised while the old value is still stored, so a listener can snapshot the state from
        /// before the change.
        /// </summary>
        public event EventHandler BeforeDataChange;
        public event EventHandler DataChanged;

        /// <summary>
        /// Starts at -1. Its setter raises no events, and Circles.Clone does not copy it, so clones
        /// keep -1.
        /// </summary>
        private int m_Id = -1;
        private string m_Name = string.Empty;
        private PointF m_Center = new PointF(0, 0);
        private float m_Radius = 1;
        private Color m_Color = Color.Black;
        private float m_Width = 1;
        private float m_RealWidth = 0;
        private DashStyle m_Style = DashStyle.Solid;
        private string m_Layer = string.Empty;
        private string m_Tag = string.Empty;
        private bool m_Locked = false;
        /// <summary>
        /// The highlight colour and width have no setters here, so highlighting always uses yellow
        /// and width 4.
        /// </summary>
        private bool m_HighLight = false;
        private Color m_HighLightColor = Color.Yellow;
        /// <summary>
        /// Holds the colour and width saved when the highlight went on; switching it off writes
        /// them back into m_Color and m_Width.
        /// </summary>
        private Color m_OriginalColor = Color.Black;
        private float m_HighLightWidth = 4;
        private float m_OriginalWidth = 1;
        private bool m_Visible = true;
        private bool m_Enabled = true;
        private HashtableEx m_Info = new HashtableEx();

        /// <summary>
        /// Fields are set directly, so construction raises no events; Locked, Tag and the rest keep
        /// their defaults.
        /// </summary>
        public CircleObject(PointF center, float radius, string name, Color color, float width, DashStyle style, string layer)
        {
            m_Center = center;
            m_Radius = radius;
            m_Name = name;
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_Layer = layer;
            // Without this subscription, edits to the Info table would not reach this circle's
            // DataChanged listeners.
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public PointF Center
        {
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Center = value;

                // As in ArcObject, a data change clears the highlight before DataChanged.
                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
            get { return m_Center; }
        }

        public float Radius
        {
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Radius = value;

                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
            get { return m_Radius; }
        }

        public float Cx
        {
            get { return m_Center.X; }
        }

        public float Cy
        {
            get { return m_Center.Y; }
        }

        public string Name
        {
            get { return m_Name; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Name = value;

                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public Color Color
        {
            get { return m_Color; }
            // Colour, width, real width and style changes leave any highlight on, as in ArcObject.
            set
            {
                // While highlighted, a new colour only replaces the highlight value: for example,
                // setting Red and then HighLight = false brings back the colour saved at highlight
                // time, not Red. Width behaves the same way.
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Color = value;

                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public float Width
        {
            get { return m_Width; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Width = value;

                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public float RealWidth
        {
            get { return m_RealWidth; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_RealWidth = value;

                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public DashStyle Style
        {
            get { return m_Style; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Style = value;

                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public string Layer
        {
            get { return m_Layer; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Layer = value;

                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public string Tag
        {
            get { return m_Tag; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Tag = value;

                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        public bool Locked
        {
            get { return m_Locked; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);

                m_Locked = value;

                if (m_HighLight == true) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The bounding square: location (X - r, Y + r), size 2r by 2r, as ArcObject.Rectangle.
        /// </summary>
        public RectangleF Rectangle
        {
            get
            {
                // Y + r is the top edge in Y-up world coordinates; for example, centre (10, 5)
                // with radius 2 gives location (8, 7) and size 4 by 4.
                PointF location = new PointF(m_Center.X - m_Radius, m_Center.Y + m_Radius);
                SizeF size = new SizeF(2 * m_Radius, 2 * m_Radius);
                return new RectangleF(location, size);
            }
        }

        /// <summary>
        /// User data. A table assigned here takes over the subscription, as in ArcObject.
        /// </summary>
        public HashtableEx Info
        {
            set
            {
                // Unsubscribing first stops the old table's changes from reaching this circle. A
                // null value leaves the circle with no Info and no subscription.
                if (m_Info != null) m_Info.DataChanged -= new EventHandler(m_Info_DataChanged);
                m_Info = value;
                if (m_Info != null) m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
            }
            get { return m_Info; }
        }

        public bool HighLight
        {
            get { return m_HighLight; }
            set
            {
                // Highlighting raises neither BeforeDataChange nor DataChanged.
                m_HighLight = value;

                if (m_HighLight == true)
                {
                    // The originals are saved unless both already equal the highlight values,
                    // so a second HighLight = true keeps them.
                    if (m_Color != m_HighLightColor || m_Width != m_HighLightWidth)
                    {
                        m_OriginalColor = m_Color;
                        m_OriginalWidth = m_Width;
                    }

                    m_Color = m_HighLightColor;
                    m_Width = m_HighLightWidth;
                }
                else
                {
                    // Turning the highlight off always restores the saved pair, even on a circle
                    // that was never highlighted, where that pair is Black and 1. The setters here
                    // and Circles.GetProperties therefore check HighLight first.
                    m_Color = m_OriginalColor;
                    m_Width = m_OriginalWidth;
                }
            }
        }

        /// <summary>
        /// Visible and Enabled change silently, with no events.
        /// </summary>
        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; }
        }

        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// A change inside Info counts as a data change of the circle: it clears any highlight and
        /// raises DataChanged, without BeforeDataChange.
        /// </summary>
        private void m_Info_DataChanged(object sender, EventArgs e)
        {
            if (m_HighLight == true) HighLight = false;
            if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
        }
    }
}
