using System;
using System.Collections;

namespace SYRALIO
{
    /// <summary>
    ///  Undo スタック RedoStack 継承クラス
    /// </summary>
    /// <remarks>
    /// Each entry is a snapshot taken before an edit: a cloned collection or the undo file name.
    /// Its kind is stored beside it, so GetType reports it even when the snapshot is null. The
    /// top is the last entry (Count - 1). At most MaxUndo entries are kept; the oldest go first.
    /// </remarks>
    public class UndoStack : RedoStack
    {
        private int m_MaxUndo;

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name="maxUndo">保持する最大件数</param>
        public UndoStack(int maxUndo)
        {
            m_MaxUndo = maxUndo;
        }

        /// <summary>
        ///  保持する最大件数 (減らすと古いものから削除)
        /// </summary>
        public int MaxUndo
        {
            get { return m_MaxUndo; }
            set
            {
                m_MaxUndo = value;
                if (Count > m_MaxUndo) { Trim(); OnChanged(); }
            }
        }

        protected override void Trim()
        {
            if (Count > m_MaxUndo) InnerList.RemoveRange(0, Count - m_MaxUndo);
        }
    }
}
