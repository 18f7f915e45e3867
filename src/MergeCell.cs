/*
 * Holds one merged block of table cells as four indices unpacked from an array, with the text and
 * alignment drawn in it; the block is fixed at construction, while text and alignment stay
 * settable.
 */
using System.Drawing;

namespace SYRALIO
{
    /// <summary>
    ///  結合セル (TableObject.HeaderMergeCells / MergeCells)
    /// </summary>
    public class MergeCell
    {
        private int m_RowStart;
        private int m_RowEnd;
        private int m_ColStart;
        private int m_ColEnd;
        private string m_Text = string.Empty;
        private ContentAlignment m_TextAlign = ContentAlignment.MiddleCenter;

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name="range">{ rowStart, rowEnd, colStart, colEnd }</param>
        public MergeCell(int[] range)
        {
            // range needs at least four elements in the documented order; elements after the
            // fourth are ignored, and start and end are taken as given, without ordering them.
            m_RowStart = range[0];
            m_RowEnd = range[1];
            m_ColStart = range[2];
            m_ColEnd = range[3];
        }

        public int RowStart { get => m_RowStart; }
        public int RowEnd { get => m_RowEnd; }
        public int ColStart { get => m_ColStart; }
        public int ColEnd { get => m_ColEnd; }
        public string Text { get => m_Text; set => m_Text = value; }
        public ContentAlignment TextAlign { get => m_TextAlign; set => m_TextAlign = value; }
    }
}
