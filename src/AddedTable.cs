using System.Drawing;

namespace SYRALIO
{
    #region 付加表クラス
    /// <summary>
    /// 付加表: a table held in TableObject.AddedTables and anchored with its upper-left corner at
    /// the upper-left corner of the parent's body cell (StartRow, StartCol); StartRow may be
    /// NofRow to hang it under the parent. The parent keeps it there whenever the parent's
    /// geometry is rebuilt (moves, Divide), and includes its lines and texts in its own.
    /// Styles, colours, fonts, text sizes and the layer start as the parent's, so the header
    /// settings that the loader does not read back are the parent's.
    /// Its data changes are also raised as the parent's BeforeDataChange/DataChanged.
    /// </summary>
    public class AddedTable : TableObject
    {
        #region クラス定数及び変数
        private TableObject m_Parent;
        private int m_StartRow;
        private int m_StartCol;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親の表</param>
        /// <param name="startRow">開始行(親の本文行)</param>
        /// <param name="startCol">開始列(親の列)</param>
        public AddedTable(TableObject parent, int startRow, int startCol)
        {
            m_Parent = parent;
            m_StartRow = startRow;
            m_StartCol = startCol;

            CopyStyle(parent);
            Anchor(parent.GetCellLeftTop(startRow, startCol));
            parent.Invalidate();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 開始行(親の本文行)
        /// </summary>
        public int StartRow
        {
            get { return m_StartRow; }
        }

        /// <summary>
        /// 開始列(親の列)
        /// </summary>
        public int StartCol
        {
            get { return m_StartCol; }
        }
        #endregion

        #region メソッド
        internal override void Invalidate()
        {
            base.Invalidate();
            m_Parent.Invalidate();
        }

        protected internal override void OnBeforeDataChange()
        {
            base.OnBeforeDataChange();
            m_Parent.OnBeforeDataChange();
        }

        protected internal override void OnDataChanged()
        {
            base.OnDataChanged();
            m_Parent.OnDataChanged();
        }
        #endregion
    }
    #endregion
}
