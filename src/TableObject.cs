using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SYRALIO
{
    #region 図面表オブジェクトクラス
    /// <summary>
    /// 図面表オブジェクト: a table of NofHeader header rows (HeaderHeight each) and NofRow body
    /// rows (RowHeight each) by NofCol columns (ColWidth), placed with its upper-left corner at
    /// LeftTop. Coordinates are world units with Y up, as for RectangleObject: the table extends
    /// to the right of and below LeftTop.
    /// <para>HeaderText and Text are both indexed [row, column] (HeaderText [header line,
    /// column]); this is the order that Tables.GetHeaderText writes and the loader reads.</para>
    /// <para>With NofDivide = n > 1 the body rows are split into n parts of ceil(NofRow / n) rows,
    /// placed side by side SpaceW apart; every part repeats the header rows. SpaceT is the margin
    /// between a text and its cell border.</para>
    /// <para>The geometry (OuterLines, InnerLines, HeaderTexts, Texts, Rectangle) is rebuilt from
    /// the data when it is read after a change, or at once by SetSize and Divide. Arrays edited in
    /// place are seen after SetSize. Added tables are anchored at the upper-left corner of their
    /// parent cell (StartRow, StartCol) and their geometry is included in the parent's.</para>
    /// Data setters raise BeforeDataChange before the field changes and DataChanged after.
    /// </summary>
    public class TableObject
    {
        #region イベント
        /// <summary>
        /// データ変更直前発生通知イベント
        /// </summary>
        public event EventHandler BeforeDataChange;
        /// <summary>
        /// データ変更発生通知イベント
        /// </summary>
        public event EventHandler DataChanged;
        #endregion

        #region クラス定数及び変数
        /// <summary>
        /// Column width used where ColWidth has no entry.
        /// </summary>
        private const float DefaultColWidth = 20f;

        private int m_Id = -1;
        private string m_Name = string.Empty;
        private string m_Tag = string.Empty;
        private string m_Layer = string.Empty;
        private bool m_Locked = false;
        private bool m_Visible = true;
        private bool m_Enabled = true;
        private bool m_HighLight = false;
        private Color m_HighLightColor = Color.Yellow;
        private Color m_OriginalOuterColor = Color.Black;
        private Color m_OriginalInnerColor = Color.Black;

        private System.Data.DataTable m_DataTable = null;
        private PointF m_LeftTop = new PointF();
        private int m_NofDivide = 1;
        private int m_NofHeader = 1;
        private int m_NofRow = 0;
        private int m_NofCol = 0;
        private float m_HeaderHeight = 5f;
        private float m_RowHeight = 5f;
        private float m_SpaceW = 5f;
        private float m_SpaceT = 1f;

        private float[] m_ColWidth = null;
        private string[] m_ColFormat = null;
        private ContentAlignment[] m_HeaderTextAlign = null;
        private ContentAlignment[] m_TextAlign = null;
        private string[,] m_HeaderText = null;
        private string[,] m_Text = null;
        private Color[,] m_CellColor = null;
        private List<MergeCell> m_HeaderMergeCells = new List<MergeCell>();
        private List<MergeCell> m_MergeCells = new List<MergeCell>();
        private List<AddedTable> m_AddedTables = new List<AddedTable>();

        private DashStyle m_OuterStyle = DashStyle.Solid;
        private DashStyle m_InnerStyle = DashStyle.Solid;
        private DashStyle m_HeaderHorizontalStyle = DashStyle.Solid;
        private DashStyle m_HeaderVerticalStyle = DashStyle.Solid;
        private float m_OuterWidth = 2f;
        private float m_InnerWidth = 1f;
        private float m_HeaderHorizontalWidth = 1f;
        private float m_HeaderVerticalWidth = 1f;
        private Color m_OuterColor = Color.Black;
        private Color m_InnerColor = Color.Black;
        private Color m_HeaderTextColor = Color.Black;
        private Color m_TextColor = Color.Black;
        private SizeF m_HeaderTextSize = new SizeF(2.5f, 2.5f);
        private SizeF m_TextSize = new SizeF(2.5f, 2.5f);
        private Font m_HeaderFont = new Font("ＭＳ ゴシック", 9);
        private Font m_Font = new Font("ＭＳ ゴシック", 9);

        private HashtableEx m_Info = new HashtableEx();

        // Geometry built by UpdateGeometry
        private bool m_IsDirty = true;
        private Lines m_OuterLines = new Lines();
        private Lines m_InnerLines = new Lines();
        private Strings m_HeaderTexts = new Strings();
        private Strings m_Texts = new Strings();
        private RectangleF m_Rectangle = RectangleF.Empty;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TableObject()
        {
            m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
        }

        /// <summary>
        /// DataTableから表を作る。列数と行数はDataTableの列と行、見出し文字列は列のCaption
        /// ('|'で見出し行に分ける)、本文は各値(ColFormatで書式化)。A null DataTable gives an
        /// empty table.
        /// </summary>
        /// <param name="dataTable">データテーブル</param>
        /// <param name="leftTop">左上座標(図面)</param>
        /// <param name="nofHeader">見出し行数</param>
        public TableObject(System.Data.DataTable dataTable, PointF leftTop, int nofHeader) : this()
        {
            m_DataTable = dataTable;
            m_LeftTop = leftTop;
            m_NofHeader = nofHeader;
            if (dataTable == null) return;

            m_NofCol = dataTable.Columns.Count;
            m_NofRow = dataTable.Rows.Count;
            m_HeaderText = new string[m_NofHeader, m_NofCol];
            m_ColFormat = new string[m_NofCol];
            m_HeaderTextAlign = new ContentAlignment[m_NofCol];
            m_TextAlign = new ContentAlignment[m_NofCol];
            for (int c = 0; c < m_NofCol; c++)
            {
                System.Data.DataColumn column = dataTable.Columns[c];
                string[] lines = column.Caption.Split('|');
                for (int h = 0; h < m_NofHeader && h < lines.Length; h++) m_HeaderText[h, c] = lines[h];
                m_ColFormat[c] = string.Empty;
                m_HeaderTextAlign[c] = ContentAlignment.MiddleCenter;
                // Numbers are right aligned, everything else left aligned.
                TypeCode code = Type.GetTypeCode(column.DataType);
                m_TextAlign[c] = (TypeCode.SByte <= code && code <= TypeCode.Decimal) ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            }
            m_Text = GetDataText();

            // Rows fit one line of text, columns their widest text, each with SpaceT margins.
            m_HeaderHeight = m_HeaderTextSize.Height + 2 * m_SpaceT;
            m_RowHeight = m_TextSize.Height + 2 * m_SpaceT;
            m_ColWidth = new float[m_NofCol];
            for (int c = 0; c < m_NofCol; c++)
            {
                float width = m_TextSize.Width;
                for (int h = 0; h < m_NofHeader; h++) width = Math.Max(width, GetTextSize(m_HeaderText[h, c], m_HeaderTextSize).Width);
                for (int r = 0; r < m_NofRow; r++) width = Math.Max(width, GetTextSize(m_Text[r, c], m_TextSize).Width);
                m_ColWidth[c] = width + 2 * m_SpaceT;
            }
        }
        #endregion

        #region プロパティ
        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { SetData(ref m_Name, value); }
        }

        public string Tag
        {
            get { return m_Tag; }
            set { SetData(ref m_Tag, value); }
        }

        public string Layer
        {
            get { return m_Layer; }
            set { SetData(ref m_Layer, value); }
        }

        public bool Locked
        {
            get { return m_Locked; }
            set { SetData(ref m_Locked, value); }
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
        /// Turning highlight on draws the frame and grid in the highlight colour; turning it off
        /// puts back the colours they had. No change events are raised.
        /// </summary>
        public bool HighLight
        {
            get { return m_HighLight; }
            set
            {
                if (m_HighLight == value) return;
                m_HighLight = value;
                if (m_HighLight)
                {
                    m_OriginalOuterColor = m_OuterColor;
                    m_OriginalInnerColor = m_InnerColor;
                    m_OuterColor = m_HighLightColor;
                    m_InnerColor = m_HighLightColor;
                }
                else
                {
                    m_OuterColor = m_OriginalOuterColor;
                    m_InnerColor = m_OriginalInnerColor;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// 表の元になったデータテーブル (null for a table that was loaded from a file)
        /// </summary>
        public System.Data.DataTable DataTable
        {
            get { return m_DataTable; }
        }

        /// <summary>
        /// 左上座標(図面、Y上向き)
        /// </summary>
        public PointF LeftTop
        {
            get { return m_LeftTop; }
            set { SetData(ref m_LeftTop, value); }
        }

        /// <summary>
        /// 分割数 (Divide applies it at once; otherwise it takes effect on the next rebuild)
        /// </summary>
        public int NofDivide
        {
            get { return m_NofDivide; }
            set { SetData(ref m_NofDivide, value); }
        }

        public int NofHeader
        {
            get { return m_NofHeader; }
            set { SetData(ref m_NofHeader, value); }
        }

        public int NofRow
        {
            get { return m_NofRow; }
            set { SetData(ref m_NofRow, value); }
        }

        public int NofCol
        {
            get { return m_NofCol; }
            set { SetData(ref m_NofCol, value); }
        }

        public float HeaderHeight
        {
            get { return m_HeaderHeight; }
            set { SetData(ref m_HeaderHeight, value); }
        }

        public float RowHeight
        {
            get { return m_RowHeight; }
            set { SetData(ref m_RowHeight, value); }
        }

        /// <summary>
        /// 分割した表の間隔
        /// </summary>
        public float SpaceW
        {
            get { return m_SpaceW; }
            set { SetData(ref m_SpaceW, value); }
        }

        /// <summary>
        /// 文字列と罫線の間隔
        /// </summary>
        public float SpaceT
        {
            get { return m_SpaceT; }
            set { SetData(ref m_SpaceT, value); }
        }

        public float[] ColWidth
        {
            get { return m_ColWidth; }
            set { SetData(ref m_ColWidth, value); }
        }

        /// <summary>
        /// 列の書式 (a table built from a DataTable formats its body texts again with it)
        /// </summary>
        public string[] ColFormat
        {
            get { return m_ColFormat; }
            set
            {
                OnBeforeDataChange();
                m_ColFormat = value;
                if (m_DataTable != null) m_Text = GetDataText();
                Invalidate();
                OnDataChanged();
            }
        }

        public ContentAlignment[] HeaderTextAlign
        {
            get { return m_HeaderTextAlign; }
            set { SetData(ref m_HeaderTextAlign, value); }
        }

        public ContentAlignment[] TextAlign
        {
            get { return m_TextAlign; }
            set { SetData(ref m_TextAlign, value); }
        }

        /// <summary>
        /// 見出し文字列 [見出し行, 列]
        /// </summary>
        public string[,] HeaderText
        {
            get { return m_HeaderText; }
            set { SetData(ref m_HeaderText, value); }
        }

        /// <summary>
        /// 文字列 [行, 列]
        /// </summary>
        public string[,] Text
        {
            get { return m_Text; }
            set { SetData(ref m_Text, value); }
        }

        /// <summary>
        /// 本文セルの色 [行, 列] (may be null). A colour other than Empty is that cell's text
        /// colour instead of TextColor.
        /// </summary>
        public Color[,] CellColor
        {
            get { return m_CellColor; }
            set { SetData(ref m_CellColor, value); }
        }

        /// <summary>
        /// 見出しの結合セル (rows are header lines)
        /// </summary>
        public List<MergeCell> HeaderMergeCells
        {
            get { return m_HeaderMergeCells; }
            set { SetData(ref m_HeaderMergeCells, value); }
        }

        /// <summary>
        /// 本文の結合セル (rows are body rows)
        /// </summary>
        public List<MergeCell> MergeCells
        {
            get { return m_MergeCells; }
            set { SetData(ref m_MergeCells, value); }
        }

        /// <summary>
        /// 付加された表
        /// </summary>
        public List<AddedTable> AddedTables
        {
            get { return m_AddedTables; }
        }

        public DashStyle OuterStyle
        {
            get { return m_OuterStyle; }
            set { SetData(ref m_OuterStyle, value); }
        }

        public DashStyle InnerStyle
        {
            get { return m_InnerStyle; }
            set { SetData(ref m_InnerStyle, value); }
        }

        public DashStyle HeaderHorizontalStyle
        {
            get { return m_HeaderHorizontalStyle; }
            set { SetData(ref m_HeaderHorizontalStyle, value); }
        }

        public DashStyle HeaderVerticalStyle
        {
            get { return m_HeaderVerticalStyle; }
            set { SetData(ref m_HeaderVerticalStyle, value); }
        }

        public float OuterWidth
        {
            get { return m_OuterWidth; }
            set { SetData(ref m_OuterWidth, value); }
        }

        public float InnerWidth
        {
            get { return m_InnerWidth; }
            set { SetData(ref m_InnerWidth, value); }
        }

        public float HeaderHorizontalWidth
        {
            get { return m_HeaderHorizontalWidth; }
            set { SetData(ref m_HeaderHorizontalWidth, value); }
        }

        public float HeaderVerticalWidth
        {
            get { return m_HeaderVerticalWidth; }
            set { SetData(ref m_HeaderVerticalWidth, value); }
        }

        public Color OuterColor
        {
            get { return m_OuterColor; }
            set { SetData(ref m_OuterColor, value); }
        }

        public Color InnerColor
        {
            get { return m_InnerColor; }
            set { SetData(ref m_InnerColor, value); }
        }

        public Color HeaderTextColor
        {
            get { return m_HeaderTextColor; }
            set { SetData(ref m_HeaderTextColor, value); }
        }

        public Color TextColor
        {
            get { return m_TextColor; }
            set { SetData(ref m_TextColor, value); }
        }

        /// <summary>
        /// 見出し文字サイズ(A方向=全角1文字の幅、B方向=高さ、ミリ単位); used to place the texts
        /// </summary>
        public SizeF HeaderTextSize
        {
            get { return m_HeaderTextSize; }
            set { SetData(ref m_HeaderTextSize, value); }
        }

        /// <summary>
        /// 文字サイズ(A方向=全角1文字の幅、B方向=高さ、ミリ単位); used to place the texts
        /// </summary>
        public SizeF TextSize
        {
            get { return m_TextSize; }
            set { SetData(ref m_TextSize, value); }
        }

        public Font HeaderFont
        {
            get { return m_HeaderFont; }
            set { SetData(ref m_HeaderFont, value); }
        }

        public Font Font
        {
            get { return m_Font; }
            set { SetData(ref m_Font, value); }
        }

        public HashtableEx Info
        {
            get { return m_Info; }
            set
            {
                m_Info = value;
                m_Info.DataChanged += new EventHandler(m_Info_DataChanged);
            }
        }

        /// <summary>
        /// 外枠 (four lines per part, OuterColor/OuterWidth/OuterStyle)
        /// </summary>
        public Lines OuterLines
        {
            get
            {
                if (m_IsDirty) UpdateGeometry();
                return m_OuterLines;
            }
        }

        /// <summary>
        /// 罫線 (InnerColor; header lines with the header widths and styles, body lines with
        /// InnerWidth/InnerStyle); borders inside merged cells are left out
        /// </summary>
        public Lines InnerLines
        {
            get
            {
                if (m_IsDirty) UpdateGeometry();
                return m_InnerLines;
            }
        }

        /// <summary>
        /// 見出し文字列 (LeftTop is the upper-left corner of each text)
        /// </summary>
        public Strings HeaderTexts
        {
            get
            {
                if (m_IsDirty) UpdateGeometry();
                return m_HeaderTexts;
            }
        }

        /// <summary>
        /// 本文文字列 (LeftTop is the upper-left corner of each text)
        /// </summary>
        public Strings Texts
        {
            get
            {
                if (m_IsDirty) UpdateGeometry();
                return m_Texts;
            }
        }

        /// <summary>
        /// 外接矩形: Location is the upper-left corner, the rectangle extends downward (Y up)
        /// </summary>
        public RectangleF Rectangle
        {
            get
            {
                if (m_IsDirty) UpdateGeometry();
                return m_Rectangle;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 大きさの再計算. With fitArrays the column arrays (ColWidth, ColFormat, HeaderTextAlign,
        /// TextAlign) and the text arrays (HeaderText, Text, CellColor) are first fitted to
        /// NofHeader, NofRow and NofCol, keeping the entries that fit; then the geometry is
        /// rebuilt.
        /// </summary>
        /// <param name="fitArrays">配列を行数・列数に合わせる</param>
        public void SetSize(bool fitArrays)
        {
            if (fitArrays)
            {
                m_ColWidth = Fit(m_ColWidth, m_NofCol, DefaultColWidth);
                m_ColFormat = Fit(m_ColFormat, m_NofCol, string.Empty);
                m_HeaderTextAlign = Fit(m_HeaderTextAlign, m_NofCol, ContentAlignment.MiddleCenter);
                m_TextAlign = Fit(m_TextAlign, m_NofCol, ContentAlignment.MiddleLeft);
                m_HeaderText = Fit(m_HeaderText, m_NofHeader, m_NofCol);
                m_Text = Fit(m_Text, m_NofRow, m_NofCol);
                if (m_CellColor != null) m_CellColor = Fit(m_CellColor, m_NofRow, m_NofCol);
            }
            UpdateGeometry();
        }

        /// <summary>
        /// 表の分割: sets NofDivide and rebuilds the geometry with the body rows split into that
        /// many parts side by side (see the class remarks). Added tables follow their cells.
        /// </summary>
        /// <param name="nofDivide">分割数</param>
        public void Divide(int nofDivide)
        {
            OnBeforeDataChange();
            m_NofDivide = Math.Max(1, nofDivide);
            UpdateGeometry();
            OnDataChanged();
        }

        /// <summary>
        /// クローン: arrays, merge lists, Info and added tables are copied; MergeCell items, fonts
        /// and the DataTable are shared. Id stays -1 and highlight is off.
        /// </summary>
        /// <returns>表オブジェクト</returns>
        public TableObject Clone()
        {
            TableObject table = new TableObject();
            CopyTo(table);
            return table;
        }

        /// <summary>
        /// Copies the data of this table (and of its added tables) to the given table.
        /// </summary>
        internal void CopyTo(TableObject table)
        {
            table.m_Name = m_Name;
            table.m_Tag = m_Tag;
            table.m_Locked = m_Locked;
            table.m_Visible = m_Visible;
            table.m_Enabled = m_Enabled;
            table.m_DataTable = m_DataTable;
            table.m_LeftTop = m_LeftTop;
            table.m_NofDivide = m_NofDivide;
            table.m_NofHeader = m_NofHeader;
            table.m_NofRow = m_NofRow;
            table.m_NofCol = m_NofCol;
            table.m_HeaderHeight = m_HeaderHeight;
            table.m_RowHeight = m_RowHeight;
            table.m_SpaceW = m_SpaceW;
            table.m_SpaceT = m_SpaceT;
            table.m_ColWidth = (float[])m_ColWidth?.Clone();
            table.m_ColFormat = (string[])m_ColFormat?.Clone();
            table.m_HeaderTextAlign = (ContentAlignment[])m_HeaderTextAlign?.Clone();
            table.m_TextAlign = (ContentAlignment[])m_TextAlign?.Clone();
            table.m_HeaderText = (string[,])m_HeaderText?.Clone();
            table.m_Text = (string[,])m_Text?.Clone();
            table.m_CellColor = (Color[,])m_CellColor?.Clone();
            table.m_HeaderMergeCells = new List<MergeCell>(m_HeaderMergeCells);
            table.m_MergeCells = new List<MergeCell>(m_MergeCells);
            table.CopyStyle(this);
            table.Info = m_Info.Clone();
            for (int i = 0; i < m_AddedTables.Count; i++)
            {
                AddedTable added = new AddedTable(table, m_AddedTables[i].StartRow, m_AddedTables[i].StartCol);
                m_AddedTables[i].CopyTo(added);
                table.m_AddedTables.Add(added);
            }
            table.Invalidate();
        }

        /// <summary>
        /// Takes the layer, line styles, widths, colours, fonts and text sizes of the given table,
        /// without change events.
        /// </summary>
        internal void CopyStyle(TableObject table)
        {
            m_Layer = table.m_Layer;
            m_OuterStyle = table.m_OuterStyle;
            m_InnerStyle = table.m_InnerStyle;
            m_HeaderHorizontalStyle = table.m_HeaderHorizontalStyle;
            m_HeaderVerticalStyle = table.m_HeaderVerticalStyle;
            m_OuterWidth = table.m_OuterWidth;
            m_InnerWidth = table.m_InnerWidth;
            m_HeaderHorizontalWidth = table.m_HeaderHorizontalWidth;
            m_HeaderVerticalWidth = table.m_HeaderVerticalWidth;
            m_OuterColor = table.m_HighLight ? table.m_OriginalOuterColor : table.m_OuterColor;
            m_InnerColor = table.m_HighLight ? table.m_OriginalInnerColor : table.m_InnerColor;
            m_HeaderTextColor = table.m_HeaderTextColor;
            m_TextColor = table.m_TextColor;
            m_HeaderTextSize = table.m_HeaderTextSize;
            m_TextSize = table.m_TextSize;
            m_HeaderFont = table.m_HeaderFont;
            m_Font = table.m_Font;
        }

        /// <summary>
        /// 本文セル(row, col)の左上座標. row may be NofRow (below the last row) and col NofCol
        /// (right of the last column); with NofDivide > 1 the row is looked up in its part.
        /// </summary>
        internal PointF GetCellLeftTop(int row, int col)
        {
            int rowsPerPart = GetRowsPerPart();
            int part = rowsPerPart == 0 ? 0 : Math.Min(row / rowsPerPart, GetPartCount(rowsPerPart) - 1);
            int localRow = row - part * rowsPerPart;
            return new PointF(GetPartLeft(part) + GetColOffset(col),
                m_LeftTop.Y - m_NofHeader * m_HeaderHeight - localRow * m_RowHeight);
        }

        /// <summary>
        /// Moves the table without change events (used to keep added tables on their cells).
        /// </summary>
        internal void Anchor(PointF leftTop)
        {
            m_LeftTop = leftTop;
            m_IsDirty = true;
        }

        /// <summary>
        /// Marks the geometry for a rebuild on the next read.
        /// </summary>
        internal virtual void Invalidate()
        {
            m_IsDirty = true;
        }

        /// <summary>
        /// データ変更直前イベント発生
        /// </summary>
        protected internal virtual void OnBeforeDataChange()
        {
            if (BeforeDataChange != null) BeforeDataChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// データ変更イベント発生
        /// </summary>
        protected internal virtual void OnDataChanged()
        {
            if (DataChanged != null) DataChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets a data field between BeforeDataChange and DataChanged and marks the geometry.
        /// </summary>
        private void SetData<T>(ref T field, T value)
        {
            OnBeforeDataChange();
            field = value;
            Invalidate();
            OnDataChanged();
        }

        private void m_Info_DataChanged(object sender, EventArgs e)
        {
            OnDataChanged();
        }
        #endregion

        #region 図形の作成
        /// <summary>
        /// Rebuilds the frame, grid, texts and bounding rectangle of every part, then anchors the
        /// added tables at their cells and adds their geometry.
        /// </summary>
        private void UpdateGeometry()
        {
            m_IsDirty = false;
            m_OuterLines = new Lines();
            m_InnerLines = new Lines();
            m_HeaderTexts = new Strings();
            m_Texts = new Strings();

            int rowsPerPart = GetRowsPerPart();
            int partCount = GetPartCount(rowsPerPart);
            float width = GetColOffset(m_NofCol);
            float top = m_LeftTop.Y;
            float bottomMin = top;

            for (int part = 0; part < partCount; part++)
            {
                int firstRow = part * rowsPerPart;
                int nofBodyRow = Math.Max(0, Math.Min(rowsPerPart, m_NofRow - firstRow));
                int nofRow = m_NofHeader + nofBodyRow;   // header and body rows of this part
                float left = GetPartLeft(part);
                float right = left + width;
                float[] y = new float[nofRow + 1];       // upper edge of each row, and the bottom
                for (int i = 0; i <= nofRow; i++)
                {
                    y[i] = i <= m_NofHeader ? top - i * m_HeaderHeight
                        : top - m_NofHeader * m_HeaderHeight - (i - m_NofHeader) * m_RowHeight;
                }
                float bottom = y[nofRow];
                bottomMin = Math.Min(bottomMin, bottom);

                // 外枠
                AddLine(m_OuterLines, left, top, right, top, m_OuterColor, m_OuterWidth, m_OuterStyle);
                AddLine(m_OuterLines, right, top, right, bottom, m_OuterColor, m_OuterWidth, m_OuterStyle);
                AddLine(m_OuterLines, right, bottom, left, bottom, m_OuterColor, m_OuterWidth, m_OuterStyle);
                AddLine(m_OuterLines, left, bottom, left, top, m_OuterColor, m_OuterWidth, m_OuterStyle);

                // 横罫線: the line under row i - 1, cut where both neighbours are one merged cell
                for (int i = 1; i < nofRow; i++)
                {
                    bool isHeader = i <= m_NofHeader;
                    float lineWidth = isHeader ? m_HeaderHorizontalWidth : m_InnerWidth;
                    DashStyle style = isHeader ? m_HeaderHorizontalStyle : m_InnerStyle;
                    int runStart = -1;
                    for (int c = 0; c <= m_NofCol; c++)
                    {
                        bool draw = c < m_NofCol && !IsSameMerge(i - 1, c, i, c, firstRow);
                        if (draw && runStart < 0) runStart = c;
                        if (!draw && runStart >= 0)
                        {
                            AddLine(m_InnerLines, left + GetColOffset(runStart), y[i], left + GetColOffset(c), y[i], m_InnerColor, lineWidth, style);
                            runStart = -1;
                        }
                    }
                }

                // 縦罫線: the line left of column c, cut the same way; header rows use the header
                // width and style
                for (int c = 1; c < m_NofCol; c++)
                {
                    float x = left + GetColOffset(c);
                    int runStart = -1;
                    for (int i = 0; i <= nofRow; i++)
                    {
                        bool draw = i < nofRow && !IsSameMerge(i, c - 1, i, c, firstRow);
                        bool kindChanged = runStart >= 0 && i == m_NofHeader && runStart < m_NofHeader;
                        if (runStart >= 0 && (!draw || kindChanged))
                        {
                            bool isHeader = runStart < m_NofHeader;
                            AddLine(m_InnerLines, x, y[runStart], x, y[i], m_InnerColor,
                                isHeader ? m_HeaderVerticalWidth : m_InnerWidth,
                                isHeader ? m_HeaderVerticalStyle : m_InnerStyle);
                            runStart = -1;
                        }
                        if (draw && runStart < 0) runStart = i;
                    }
                }

                // 文字列: one text per cell, or one per merged cell in the part holding its first row
                for (int i = 0; i < nofRow; i++)
                {
                    bool isHeader = i < m_NofHeader;
                    int row = isHeader ? i : firstRow + i - m_NofHeader;
                    for (int c = 0; c < m_NofCol; c++)
                    {
                        MergeCell merge = GetMerge(i, c, firstRow);
                        string text;
                        ContentAlignment align;
                        int lastRow = i, lastCol = c;
                        if (merge == null)
                        {
                            text = GetCell(isHeader ? m_HeaderText : m_Text, row, c);
                            align = GetAlign(isHeader ? m_HeaderTextAlign : m_TextAlign, c, isHeader);
                        }
                        else
                        {
                            if (merge.RowStart != row || merge.ColStart != c) continue;
                            text = string.IsNullOrEmpty(merge.Text) ? GetCell(isHeader ? m_HeaderText : m_Text, row, c) : merge.Text;
                            align = merge.TextAlign;
                            lastRow = Math.Min(i + merge.RowEnd - merge.RowStart, isHeader ? m_NofHeader - 1 : nofRow - 1);
                            lastCol = Math.Min(merge.ColEnd, m_NofCol - 1);
                        }
                        RectangleF cell = new RectangleF(left + GetColOffset(c), y[i],
                            GetColOffset(lastCol + 1) - GetColOffset(c), y[i] - y[lastRow + 1]);
                        if (isHeader)
                        {
                            AddText(m_HeaderTexts, text, cell, align, m_HeaderFont, m_HeaderTextColor, m_HeaderTextSize);
                        }
                        else
                        {
                            Color color = m_TextColor;
                            if (m_CellColor != null && row < m_CellColor.GetLength(0) && c < m_CellColor.GetLength(1)
                                && !m_CellColor[row, c].IsEmpty) color = m_CellColor[row, c];
                            AddText(m_Texts, text, cell, align, m_Font, color, m_TextSize);
                        }
                    }
                }
            }

            float leftMin = m_LeftTop.X;
            float rightMax = GetPartLeft(partCount - 1) + width;
            float topMax = top;

            // 付加された表
            for (int i = 0; i < m_AddedTables.Count; i++)
            {
                AddedTable added = m_AddedTables[i];
                added.Anchor(GetCellLeftTop(added.StartRow, added.StartCol));
                for (int j = 0; j < added.OuterLines.Count; j++) m_OuterLines.Add(added.OuterLines[j]);
                for (int j = 0; j < added.InnerLines.Count; j++) m_InnerLines.Add(added.InnerLines[j]);
                for (int j = 0; j < added.HeaderTexts.Count; j++) m_HeaderTexts.Add(added.HeaderTexts[j]);
                for (int j = 0; j < added.Texts.Count; j++) m_Texts.Add(added.Texts[j]);
                RectangleF r = added.Rectangle;
                leftMin = Math.Min(leftMin, r.Left);
                rightMax = Math.Max(rightMax, r.Left + r.Width);
                topMax = Math.Max(topMax, r.Top);
                bottomMin = Math.Min(bottomMin, r.Top - r.Height);
            }

            m_Rectangle = new RectangleF(leftMin, topMax, rightMax - leftMin, topMax - bottomMin);
        }

        /// <summary>
        /// Body rows in one part: ceil(NofRow / NofDivide).
        /// </summary>
        private int GetRowsPerPart()
        {
            int nofDivide = Math.Max(1, m_NofDivide);
            return (Math.Max(0, m_NofRow) + nofDivide - 1) / nofDivide;
        }

        /// <summary>
        /// Parts that hold rows (at least one, for a table with header rows only).
        /// </summary>
        private int GetPartCount(int rowsPerPart)
        {
            return rowsPerPart == 0 ? 1 : (m_NofRow + rowsPerPart - 1) / rowsPerPart;
        }

        private float GetPartLeft(int part)
        {
            return m_LeftTop.X + part * (GetColOffset(m_NofCol) + m_SpaceW);
        }

        /// <summary>
        /// Distance from the table's left edge to the left edge of column col.
        /// </summary>
        private float GetColOffset(int col)
        {
            float offset = 0;
            for (int c = 0; c < col; c++)
            {
                offset += (m_ColWidth != null && c < m_ColWidth.Length) ? m_ColWidth[c] : DefaultColWidth;
            }
            return offset;
        }

        /// <summary>
        /// The merged cell holding row i (counted from the part's first header row) and column c.
        /// </summary>
        private MergeCell GetMerge(int i, int c, int firstRow)
        {
            List<MergeCell> merges = i < m_NofHeader ? m_HeaderMergeCells : m_MergeCells;
            int row = i < m_NofHeader ? i : firstRow + i - m_NofHeader;
            for (int k = 0; k < merges.Count; k++)
            {
                MergeCell merge = merges[k];
                if (merge.RowStart <= row && row <= merge.RowEnd && merge.ColStart <= c && c <= merge.ColEnd) return merge;
            }
            return null;
        }

        private bool IsSameMerge(int i0, int c0, int i1, int c1, int firstRow)
        {
            MergeCell merge = GetMerge(i0, c0, firstRow);
            return merge != null && merge == GetMerge(i1, c1, firstRow);
        }

        private static string GetCell(string[,] texts, int row, int col)
        {
            if (texts == null || row >= texts.GetLength(0) || col >= texts.GetLength(1)) return null;
            return texts[row, col];
        }

        private static ContentAlignment GetAlign(ContentAlignment[] aligns, int col, bool isHeader)
        {
            if (aligns == null || col >= aligns.Length) return isHeader ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            return aligns[col];
        }

        private void AddLine(Lines lines, float x0, float y0, float x1, float y1, Color color, float width, DashStyle style)
        {
            lines.Add(new LineObject(new PointF(x0, y0), new PointF(x1, y1), string.Empty, color, width, style, m_Layer));
        }

        /// <summary>
        /// Places a text in a cell (Location = upper-left corner, Y up), SpaceT from the borders
        /// it is aligned to.
        /// </summary>
        private void AddText(Strings strings, string text, RectangleF cell, ContentAlignment align, Font font, Color color, SizeF size)
        {
            if (string.IsNullOrEmpty(text)) return;
            SizeF textSize = GetTextSize(text, size);
            const int left = (int)(ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft);
            const int right = (int)(ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight);
            const int top = (int)(ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight);
            const int bottom = (int)(ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight);

            float x = cell.Left + (cell.Width - textSize.Width) / 2;
            if (((int)align & left) != 0) x = cell.Left + m_SpaceT;
            else if (((int)align & right) != 0) x = cell.Left + cell.Width - m_SpaceT - textSize.Width;
            float y = cell.Top - (cell.Height - textSize.Height) / 2;
            if (((int)align & top) != 0) y = cell.Top - m_SpaceT;
            else if (((int)align & bottom) != 0) y = cell.Top - cell.Height + m_SpaceT + textSize.Height;

            StringObject s = new StringObject(text, new PointF(x, y), 0, font, color, m_Layer);
            s.Size = textSize;
            s.TextSize = size;
            strings.Add(s);
        }

        /// <summary>
        /// Size of a text in drawing units: a full-width character is size.Width wide, a
        /// half-width one half of it; each line is size.Height high.
        /// </summary>
        private static SizeF GetTextSize(string text, SizeF size)
        {
            if (string.IsNullOrEmpty(text)) return SizeF.Empty;
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            float width = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                float w = 0;
                foreach (char ch in lines[i])
                {
                    bool isHalf = ch < 0x80 || ('\uFF61' <= ch && ch <= '\uFF9F');
                    w += isHalf ? size.Width / 2 : size.Width;
                }
                width = Math.Max(width, w);
            }
            return new SizeF(width, size.Height * lines.Length);
        }

        /// <summary>
        /// Body texts from the DataTable values, formatted with ColFormat where one is given.
        /// </summary>
        private string[,] GetDataText()
        {
            string[,] text = new string[m_DataTable.Rows.Count, m_DataTable.Columns.Count];
            for (int r = 0; r < text.GetLength(0); r++)
            {
                for (int c = 0; c < text.GetLength(1); c++)
                {
                    object value = m_DataTable.Rows[r][c];
                    string format = (m_ColFormat != null && c < m_ColFormat.Length) ? m_ColFormat[c] : null;
                    if (value == null || value == DBNull.Value) text[r, c] = string.Empty;
                    else if (!string.IsNullOrEmpty(format) && value is IFormattable formattable) text[r, c] = formattable.ToString(format, null);
                    else text[r, c] = value.ToString();
                }
            }
            return text;
        }

        private static T[] Fit<T>(T[] array, int length, T fill)
        {
            if (array != null && array.Length == length) return array;
            T[] result = new T[Math.Max(0, length)];
            for (int i = 0; i < result.Length; i++) result[i] = (array != null && i < array.Length) ? array[i] : fill;
            return result;
        }

        private static T[,] Fit<T>(T[,] array, int rows, int cols)
        {
            if (array != null && array.GetLength(0) == rows && array.GetLength(1) == cols) return array;
            T[,] result = new T[Math.Max(0, rows), Math.Max(0, cols)];
            if (array == null) return result;
            for (int r = 0; r < result.GetLength(0) && r < array.GetLength(0); r++)
            {
                for (int c = 0; c < result.GetLength(1) && c < array.GetLength(1); c++) result[r, c] = array[r, c];
            }
            return result;
        }
        #endregion
    }
    #endregion
}
