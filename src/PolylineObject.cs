using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SYRALIO
{
    /// <summary>
    /// An open chain of vertices. The per-object API follows LineObject: the same end-shape
    /// block, thick band (Thickness/IsFill/FillColor), highlight and change events.
    /// </summary>
    public class PolylineObject
    {
        public event EventHandler BeforeDataChange;
        public event EventHandler DataChanged;

        private int m_Id = -1;

        private PointF[] m_Points = new PointF[0];
        private string m_Name = string.Empty;
        private Color m_Color = Color.Blue;
        private float m_Width = 2f;
        private float m_RealWidth = 0f;
        private DashStyle m_Style = DashStyle.Solid;
        private string m_Layer = string.Empty;
        private string m_Tag = string.Empty;
        private bool m_Locked = false;

        private HashtableEx m_Info = new HashtableEx();
        private float m_Thickness = 0f;

        private bool m_IsFill = false;
        private Color m_FillColor = Color.Black;

        private LineEndShapeEnum m_StartShape = LineEndShapeEnum.Nothing;
        private LineEndShapeEnum m_EndShape = LineEndShapeEnum.Nothing;
        private SizeF m_StartSize = new SizeF(150f, 150f);
        private SizeF m_EndSize = new SizeF(150f, 150f);
        private Color m_StartColor = Color.Blue;
        private Color m_EndColor = Color.Blue;
        private float m_StartWidth = 1f;
        private float m_EndWidth = 1f;
        private bool m_StartFill = true;
        private bool m_EndFill = true;

        private bool m_HighLight = false;
        private Color m_HighLightColor = Color.Yellow;
        private Color m_OriginalColor = Color.Black;
        private float m_HighLightWidth = 4f;
        private float m_OriginalWidth = 1f;

        private bool m_Visible = true;
        private bool m_Enabled = true;

        /// <summary>
        /// A two-point polyline running from the line's Start to its End. Only the geometry is
        /// taken (GetPolyline, DrawingPanel.RedoAndMerge.cs).
        /// </summary>
        public PolylineObject(LineObject line)
            : this(new PointF[] { line.Start, line.End })
        {
        }
        /// <summary>
        /// The given array becomes the vertex array itself (no copy), as with the next
        /// constructor; all callers pass an array of their own.
        /// </summary>
        public PolylineObject(PointF[] points)
        {
            this.m_Points = points;

            this.m_Info.DataChanged += m_Info_DataChanged;
        }
        public PolylineObject(PointF[] points, string name, Color color, float width, DashStyle style, string layer)
        {
            this.m_Points = points;
            this.m_Name = name;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
            this.m_Layer = layer;

            this.m_Info.DataChanged += m_Info_DataChanged;
        }
        /// <summary>
        /// Used by Polylines.Clone for undo snapshots, so the vertex array is copied: the vertices
        /// can be written in place (Polylines.MoveAll), and the clone must not follow such edits.
        /// </summary>
        public PolylineObject(PointF[] points, string name, Color color, float width, DashStyle style, string layer, bool visible, bool enabled)
        {
            this.m_Points = (PointF[])points.Clone();
            this.m_Name = name;
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
            this.m_Layer = layer;
            this.m_Visible = visible;
            this.m_Enabled = enabled;

            this.m_Info.DataChanged += m_Info_DataChanged;
        }

        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        /// <summary>
        /// The vertices. The getter returns the stored array itself, so writing an element
        /// changes the polyline without events; assigning a new array raises them.
        /// </summary>
        public PointF[] Points
        {
            get { return m_Points; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Points = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// First vertex.
        /// </summary>
        public PointF Start
        {
            get { return m_Points[0]; }
        }
        /// <summary>
        /// Last vertex.
        /// </summary>
        public PointF End
        {
            get { return m_Points[m_Points.Length - 1]; }
        }
        /// <summary>
        /// The segments between consecutive vertices, built anew from Points on every call, each
        /// carrying the polyline's name, pen and layer. Changing a segment does not change the
        /// polyline.
        /// </summary>
        public LineObject[] Lines
        {
            get
            {
                LineObject[] lines = new LineObject[Math.Max(0, m_Points.Length - 1)];
                for (int i = 0; i < lines.Length; i++)
                {
                    lines[i] = new LineObject(m_Points[i], m_Points[i + 1], m_Name, m_Color, m_Width, m_Style, m_Layer);
                }
                return lines;
            }
        }
        /// <summary>
        /// The same segments as Lines, in a list.
        /// </summary>
        public List<LineObject> LineList
        {
            get { return new List<LineObject>(Lines); }
        }
        public string Name
        {
            get { return m_Name; }
        }
        /// <summary>
        /// While highlighted this is the highlight color (see HighLight).
        /// </summary>
        public Color Color
        {
            get { return m_Color; }
        }
        public float Width
        {
            get { return m_Width; }
        }
        /// <summary>
        /// Width in drawing units, scaled by the panel's ratio; 0 means Width (pixels) is used.
        /// </summary>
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
        }
        public string Layer
        {
            get { return m_Layer; }
        }
        public string Tag
        {
            get { return m_Tag; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Tag = value;
                if (m_HighLight) HighLight = false;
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
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// The setter does not attach the change handler to the new table (as in LineObject), so
        /// only the table created by the constructor forwards its changes as DataChanged.
        /// </summary>
        public HashtableEx Info
        {
            get { return m_Info; }
            set
            {
                if (m_Info != null) m_Info.DataChanged -= m_Info_DataChanged;
                m_Info = value;
                if (m_Info != null) m_Info.DataChanged += m_Info_DataChanged;
            }
        }
        /// <summary>
        /// Greater than 0: the polyline is drawn as a band of this width (drawing units).
        /// </summary>
        public float Thickness
        {
            get { return m_Thickness; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_Thickness = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public bool IsFill
        {
            get { return m_IsFill; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_IsFill = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public Color FillColor
        {
            get { return m_FillColor; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_FillColor = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public LineEndShapeEnum StartShape
        {
            get { return m_StartShape; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_StartShape = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public LineEndShapeEnum EndShape
        {
            get { return m_EndShape; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_EndShape = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public SizeF StartSize
        {
            get { return m_StartSize; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_StartSize = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public SizeF EndSize
        {
            get { return m_EndSize; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_EndSize = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public Color StartColor
        {
            get { return m_StartColor; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_StartColor = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public Color EndColor
        {
            get { return m_EndColor; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_EndColor = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public bool StartFill
        {
            get { return m_StartFill; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_StartFill = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public bool EndFill
        {
            get { return m_EndFill; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_EndFill = value;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public float StartWidth
        {
            get { return m_StartWidth; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_StartWidth = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }
        public float EndWidth
        {
            get { return m_EndWidth; }
            set
            {
                if (this.BeforeDataChange != null) this.BeforeDataChange(this, EventArgs.Empty);
                m_EndWidth = value;
                if (m_HighLight) HighLight = false;
                if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Highlighting swaps m_Color and m_Width in place, as LineObject does, and raises no
        /// events; switching it off restores the stored originals.
        /// </summary>
        public bool HighLight
        {
            get { return m_HighLight; }
            set
            {
                m_HighLight = value;

                if (m_HighLight)
                {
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
                    m_Color = m_OriginalColor;
                    m_Width = m_OriginalWidth;
                }
            }
        }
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
        /// True when the line is one of the segments, judged as LineObject.IsDuplicate judges a
        /// duplicate (collinear and overlapping, direction ignored).
        /// </summary>
        public bool Contains(LineObject line)
        {
            LineObject[] lines = Lines;
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].IsDuplicate(line)) return true;
            }
            return false;
        }
        /// <summary>
        /// Rotates every vertex in place (angle in degrees), with no events, as LineObject.Rotate.
        /// </summary>
        public void Rotate(PointF center, float angle)
        {
            m_Points = DrawingPanel.GetRotatedPoint(m_Points, center, angle);
        }
        /// <summary>
        /// Mirrors every vertex over the line, with no events, as LineObject.Invert. Only a
        /// horizontal or vertical line mirrors (DrawingPanel.GetInverted); any other leaves the
        /// vertices as they are.
        /// </summary>
        public void Invert(LineObject line)
        {
            PointF[] points = new PointF[m_Points.Length];
            for (int i = 0; i < m_Points.Length; i++)
            {
                points[i] = DrawingPanel.GetInverted(m_Points[i], line);
            }
            m_Points = points;
        }

        /// <summary>
        /// A change inside Info clears the highlight and raises DataChanged, as the setters do.
        /// Every constructor subscribes this handler.
        /// </summary>
        private void m_Info_DataChanged(object sender, EventArgs e)
        {
            if (m_HighLight) HighLight = false;
            if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty);
        }
    }
}
