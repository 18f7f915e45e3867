using System.Drawing;

namespace SYRALIO
{
    /// <summary>
    ///  開口 (LineObject.Opens)
    /// </summary>
    /// <remarks>
    /// An opening (door or window gap) in a thick line. Start and Length are measured along the
    /// line from the origin of its drawn band, and the opening spans the band's full thickness.
    /// It is filled with FillColor when IsFill is set, otherwise outlined with Color and, with
    /// ShowCrossLine, crossed by both diagonals.
    /// </remarks>
    public class OpenObject
    {
        private string m_Name = string.Empty;
        private string m_Tag = string.Empty;
        private float m_Start = 0.0f;
        private float m_Length = 0.0f;
        private float m_Thickness = 0.0f;
        private bool m_ShowCrossLine = false;
        private bool m_IsFill = false;
        private Color m_Color = Color.Black;
        private Color m_FillColor = Color.White;

        public OpenObject()
        {
        }

        public string Name { get => m_Name; set => m_Name = value; }
        public string Tag { get => m_Tag; set => m_Tag = value; }
        /// <summary>線に沿った開口の開始位置</summary>
        public float Start { get => m_Start; set => m_Start = value; }
        /// <summary>線に沿った開口の長さ</summary>
        public float Length { get => m_Length; set => m_Length = value; }
        public float Thickness { get => m_Thickness; set => m_Thickness = value; }
        public bool ShowCrossLine { get => m_ShowCrossLine; set => m_ShowCrossLine = value; }
        public bool IsFill { get => m_IsFill; set => m_IsFill = value; }
        public Color Color { get => m_Color; set => m_Color = value; }
        public Color FillColor { get => m_FillColor; set => m_FillColor = value; }
    }
}
