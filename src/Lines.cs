/*
 * Holds an ordered set of LineObject segments on top of CollectionBase, along with default drawing
 * attributes that the Add overloads building new lines copy onto each one. The collection
 * subscribes to each line put in through Add, so a change inside a member line surfaces as this
 * collection's BeforeChange and Changed events, which RestrainChange can silence; visibility
 * changes raise LayerStatusChanged separately. Most other members are linear scans that filter by
 * layer, geometry, name, tag or Info entries. They return an index, one line, or a new Lines
 * filled with AddFound, which holds the same line instances without subscribing to them. A
 * bounding box kept in Xmin..Ymax grows as lines are added, and GetProperties, GetOpens and
 * GetInfo export the data as DataTables keyed by each line's position.
 */
namespace SYRALIO {
    /// <summary>
    /// Lineﾃﾞｰﾀの管理クラス
    /// </summary>
    public class Lines : System.Collections.CollectionBase {
        #region Constructor
        /// <summary>
        /// ｺﾝｽﾄﾗｸﾀ
        /// </summary>
        public Lines() {
        }

        /// <summary>
        /// ｺﾝｽﾄﾗｸﾀ
        /// </summary>
        /// <param name="color"></param>
        /// <param name="width"></param>
        /// <param name="style"></param>
        public Lines(System.Drawing.Color color, float width, System.Drawing.Drawing2D.DashStyle style, string layer) {
            // The fields are assigned directly, not through the Color and Width properties, so
            // StartColor, EndColor, StartWidth and EndWidth keep their own defaults (blue, width
            // 1) instead of following color and width. Color, width and style become the defaults
            // for lines built by Add(start, end, name) and Add(start, end); the layer is used only
            // by the former.
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_Layer = layer;
        }

        /// <summary>
        /// ｺﾝｽﾄﾗｸﾀ
        /// </summary>
        /// <param name="color"></param>
        /// <param name="width"></param>
        /// <param name="style"></param>
        public Lines(System.Drawing.Color color, float width, System.Drawing.Drawing2D.DashStyle style) {
            // Leaves the layer name at its empty default, so Add(start, end, name) puts new lines
            // on an empty layer. As in the four-argument form, the start and end shape colors and
            // widths are not synced with color and width.
            m_Color = color;
            m_Width = width;
            m_Style = style;
        }
        #endregion

        #region Event Method (Override)
        /// <summary>
        /// ﾃﾞｰﾀのﾌﾟﾛﾊﾟﾃｨ値に変更がﾘｽｺｰﾙされた場合に発生します
        /// </summary>
        public event System.EventHandler BeforeChange;

        /// <summary>
        /// ﾃﾞｰﾀに変更があった場合に発生します
        /// </summary>
        public event System.EventHandler Changed;

        /// <summary>
        /// ﾚｲﾔ情報に変更があった場合に発生します
        /// </summary>
        public event System.EventHandler LayerStatusChanged;

        #endregion

        #region Member Variable
        /// <summary>
        /// ｸﾗｽ名
        /// </summary>
        private const string m_ClassName = "Lines";

        ////ﾃﾞｰﾀの色
        private System.Drawing.Color m_Color = System.Drawing.Color.Black;

        ////ﾃﾞｰﾀの線幅
        private float m_Width = 1;

        ////線種
        private System.Drawing.Drawing2D.DashStyle m_Style = System.Drawing.Drawing2D.DashStyle.Solid;

        ////ﾚｲﾔ名
        private string m_Layer = string.Empty;

        ////配列の長さ(interval)の最大値
        private float m_MaxLength = float.MaxValue;

        ////配列の長さ(interval)の最小値
        private float m_MinLength = 0f;

        ////表示状態
        private bool m_Visible = true;

        ////使用可能状態
        private bool m_Enabled = true;

        ////折れ線の長さ
        private float m_Thickness = 0f;

        ////折れ線のﾀｲﾌﾟ(true：実線、false：点線)
        private bool m_IsFill = false;

        ////折れ線の色
        private System.Drawing.Color m_FillColor = System.Drawing.Color.Black;

        ////ハッチングタイプ(true：ﾊｯﾁﾝｸﾞ有り、false：ﾊｯﾁﾝｸﾞ無し)
        private bool m_IsHatching = false;

        ////ﾊｯﾁﾝｸﾞの種類
        private System.Drawing.Drawing2D.HatchStyle m_HatchingStyle = System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;

        ////ﾊｯﾁﾝｸﾞの前景色
        private System.Drawing.Color m_HatchingForeColor = System.Drawing.Color.Black;

        ////ﾊｯﾁﾝｸﾞの背景色
        private System.Drawing.Color m_HatchingBackColor = System.Drawing.Color.White;

        ////線始端のｼｪｰﾌﾟ
        private LineEndShapeEnum m_StartShape = LineEndShapeEnum.Nothing;

        ////線終端のｼｪｰﾌﾟ
        private LineEndShapeEnum m_EndShape = LineEndShapeEnum.Nothing;

        ////線始端のｻｲｽﾞ
        private System.Drawing.SizeF m_StartSize = new System.Drawing.SizeF(150, 150);

        ////線終端のｻｲｽﾞ
        private System.Drawing.SizeF m_EndSize = new System.Drawing.SizeF(150, 150);

        ////線始端のｼｪｰﾌﾟの色
        private System.Drawing.Color m_StartColor = System.Drawing.Color.Blue;

        ////線終端のｼｪｰﾌﾟの色
        private System.Drawing.Color m_EndColor = System.Drawing.Color.Blue;

        ////線始端のｼｪｰﾌﾟを塗りつぶす(true：塗りつぶし、false：枠線のみ)
        private bool m_StartFill = true;

        ////線終端のｼｪｰﾌﾟを塗りつぶす(true：塗りつぶし、false：枠線のみ)
        private bool m_EndFill = true;

        ////線始端のｼｪｰﾌﾟの枠線幅
        private float m_StartWidth = 1;

        ////線終端のｼｪｰﾌﾟの枠線幅
        private float m_EndWidth = 1;

        ////線始端のｼｪｰﾌﾟの枠線のﾀｲﾌﾟ
        private System.Drawing.Drawing2D.DashStyle m_StartStyle = System.Drawing.Drawing2D.DashStyle.Solid;

        ////線終端のｼｪｰﾌﾟの枠線のﾀｲﾌﾟ
        private System.Drawing.Drawing2D.DashStyle m_EndStyle = System.Drawing.Drawing2D.DashStyle.Solid;

        ////左又は下端の延長線長
        private float m_ExtLeftTopLength = 0f;

        ////右又は上端の延長線長
        private float m_ExtRightBottomLength = 0f;

        ////内部の左又は下の延長線長
        private float m_ExtLeftLength = 0f;

        ////内部の右又は上の延長線長
        private float m_ExtRightLength = 0f;

        ////ﾃﾞｰﾀのMinX座標
        private float m_Xmin = float.MaxValue;

        ////ﾃﾞｰﾀのMinY座標
        private float m_Ymin = float.MaxValue;

        ////ﾃﾞｰﾀのMaxX座標
        private float m_Xmax = float.MinValue;

        ////ﾃﾞｰﾀのMaxY座標
        private float m_Ymax = float.MinValue;

        ////ﾃﾞｰﾀの変更を抑制する場合はtrue
        private bool m_RestrainChange = false;

        ////ﾚｲﾔの変更を除外するﾚｲﾔ名
        private string[] m_ExcludedLayers = null;
        #endregion

        #region Property
        /// <summary>
        /// ﾃﾞｰﾀのINDEXを指定して取得または設定します
        /// </summary>
        /// <param name="index">INDEX値</param>
        /// <returns>LineObject</returns>
        public LineObject this[int index] {
            // Casts the stored element back to LineObject. An index outside 0..Count-1 fails in
            // the underlying IList with ArgumentOutOfRangeException, not with the
            // InvalidIndexException that Move, Copy and Remove throw.
            get { return ((LineObject)this.List[index]); }
            set {
                // Replacing an element raises BeforeChange and Changed unless RestrainChange is
                // set. Unlike Add, it neither subscribes to the new line's events nor widens
                // Xmin..Ymax.
                this.OnBeforeChange();
                this.List[index] = value;
                this.OnChanged();
            }
        }

        /// <summary>
        /// ﾃﾞｰﾀの名前を指定して取得または設定します
        /// </summary>
        /// <param name="name">名前</param>
        /// <returns>LineObject</returns>
        public LineObject this[string name] {
            get {
                // Linear scan with ordinal, case-sensitive string equality. When several lines
                // share a name, the one at the lowest index is returned; when none matches, null
                // is returned, so callers must check for null.
                for(int i = 0; i < this.Count; i++) {
                    if(this[i].Name == name) return this[i];
                }
                return null;
            }
            set {
                // Every element whose Name equals name is replaced, not only the first. When no
                // element matches, nothing is added and the value is discarded.
                for(int i = 0; i < this.Count; i++) {
                    if(this[i].Name == name) {
                        this.OnBeforeChange();
                        this[i] = value;
                        this.OnChanged();
                    }
                }
            }
        }

        /// <summary>
        /// ｸﾗｽ名を取得します
        /// </summary>
        /// <returns>文字列</returns>
        public string ClassName {
            // Returns the constant this class passes as the second argument to
            // InvalidIndexException and ConvertDataTableException.
            get { return m_ClassName; }
        }

        /// <summary>
        /// ﾃﾞｰﾀの色を取得または設定します
        /// </summary>
        /// <returns>色</returns>
        public System.Drawing.Color Color {
            get { return m_Color; }
            // Setting Color also overwrites StartColor and EndColor, so the order of assignments
            // matters. Color = Red followed by StartColor = Green leaves green start shapes and
            // red end shapes, while the reverse order ends with both red.
            set { m_Color = value;
                m_StartColor = value;
                m_EndColor = value; }
        }

        /// <summary>
        /// ﾃﾞｰﾀの線幅を取得または設定します
        /// </summary>
        /// <returns>線幅</returns>
        public float Width {
            get { return m_Width; }
            // Width likewise resets StartWidth and EndWidth, the outline widths of the end shapes.
            // Width = 2 followed by EndWidth = 0.5 keeps 0.5 for the end outline, but assigning
            // Width last brings both back to 2.
            set { m_Width = value;
                m_StartWidth = value;
                m_EndWidth = value; }
        }

        /// <summary>
        /// 線種を取得または設定します
        /// </summary>
        /// <returns>線種</returns>
        public System.Drawing.Drawing2D.DashStyle Style {
            get { return m_Style; }
            // Unlike Color and Width, this setter leaves StartStyle and EndStyle as they are.
            set { m_Style = value; }
        }

        /// <summary>
        /// 折れ線ﾀｲﾌﾟの線幅を取得または設定します
        /// </summary>
        /// <returns>線幅</returns>
        public float Thickness {
            // Thickness, IsFill and FillColor are defaults only: the Add overloads that build a
            // LineObject copy them into the new line, so changing them afterwards does not affect
            // lines already in the collection. Clone carries them over to the copied collection.
            get { return m_Thickness; }
            set { m_Thickness = value; }
        }

        /// <summary>
        /// 折れ線の実線ﾀｲﾌﾟを取得または設定します
        /// </summary>
        /// <returns>実線ﾀｲﾌﾟ</returns>
        public bool IsFill {
            get { return m_IsFill; }
            set { m_IsFill = value; }
        }

        /// <summary>
        /// 折れ線の実線ﾀｲﾌﾟの線の色を取得または設定します
        /// </summary>
        /// <returns>線幅</returns>
        public System.Drawing.Color FillColor {
            get { return m_FillColor; }
            set { m_FillColor = value; }
        }

        /// <summary>
        /// ﾊｯﾁﾝｸﾞ使用ﾌﾗｸﾞ
        /// </summary>
        /// <returns>True：ﾊｯﾁﾝｸﾞあり</returns>
        public bool IsHatching {
            // The hatching values are only stored and exposed by these properties. No Add overload
            // passes them to new lines, so each line's hatching comes from LineObject itself.
            get { return m_IsHatching; }
            set { m_IsHatching = value; }
        }

        /// <summary>
        /// ﾊｯﾁﾝｸﾞ模様、
        /// </summary>
        /// <returns>模様</returns>
        public System.Drawing.Drawing2D.HatchStyle HatchingStyle {
            get { return m_HatchingStyle; }
            set { m_HatchingStyle = value; }
        }

        /// <summary>
        /// ﾊｯﾁﾝｸﾞの前景色
        /// </summary>
        /// <returns>色</returns>
        public System.Drawing.Color HatchingForeColor {
            get { return m_HatchingForeColor; }
            set { m_HatchingForeColor = value; }
        }

        /// <summary>
        /// ﾊｯﾁﾝｸﾞの背景色
        /// </summary>
        /// <returns>色</returns>
        public System.Drawing.Color HatchingBackColor {
            get { return m_HatchingBackColor; }
            set { m_HatchingBackColor = value; }
        }

        /// <summary>
        /// 線始端のｼｪｰﾌﾟを取得または設定します
        /// </summary>
        /// <returns>ｼｪｰﾌﾟ</returns>
        public LineEndShapeEnum StartShape {
            // End-shape defaults are copied into each line built by the Add overloads; like the
            // other defaults, later changes do not restyle existing lines.
            get { return m_StartShape; }
            set { m_StartShape = value; }
        }

        /// <summary>
        /// 線終端のｼｪｰﾌﾟを取得または設定します
        /// </summary>
        /// <returns>ｼｪｰﾌﾟ</returns>
        public LineEndShapeEnum EndShape {
            get { return m_EndShape; }
            set { m_EndShape = value; }
        }

        /// <summary>
        /// 線始端のｼｪｰﾌﾟのｻｲｽﾞを取得または設定します
        /// </summary>
        /// <returns>ｻｲｽﾞ</returns>
        public System.Drawing.SizeF StartSize {
            // The default 150 by 150 size is copied into new lines. GetProperties exports each
            // line's size as separate StartWidth and StartHeight (or EndWidth and EndHeight)
            // columns.
            get { return m_StartSize; }
            set { m_StartSize = value; }
        }

        /// <summary>
        /// 線終端のｼｪｰﾌﾟのｻｲｽﾞを取得または設定します
        /// </summary>
        /// <returns>ｻｲｽﾞ</returns>
        public System.Drawing.SizeF EndSize {
            get { return m_EndSize; }
            set { m_EndSize = value; }
        }

        /// <summary>
        /// 線始端のｼｪｰﾌﾟの色を取得または設定します
        /// </summary>
        /// <returns>ｼｪｰﾌﾟの色</returns>
        public System.Drawing.Color StartColor {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        /// <summary>
        /// 線終端のｼｪｰﾌﾟの色を取得または設定します
        /// </summary>
        /// <returns>ｼｪｰﾌﾟの色</returns>
        public System.Drawing.Color EndColor {
            get { return m_EndColor; }
            set { m_EndColor = value; }
        }

        /// <summary>
        /// 線始端のｼｪｰﾌﾟを塗りつぶすかどうかを取得または設定します
        /// </summary>
        /// <returns>true：塗りつぶす</returns>
        public bool StartFill {
            get { return m_StartFill; }
            set { m_StartFill = value; }
        }

        /// <summary>
        /// 線終端のｼｪｰﾌﾟを塗りつぶすかどうかを取得または設定します
        /// </summary>
        /// <returns>true：塗りつぶす</returns>
        public bool EndFill {
            get { return m_EndFill; }
            set { m_EndFill = value; }
        }

        /// <summary>
        /// 線始端のｼｪｰﾌﾟの線幅を取得または設定します
        /// </summary>
        public float StartWidth {
            // This is the outline width of the start shape, not its size. In GetProperties the
            // StartWidth column carries StartSize.Width, while this value is written to
            // StartLineWidth.
            get { return m_StartWidth; }
            set { m_StartWidth = value; }
        }

        /// <summary>
        /// 線終端のｼｪｰﾌﾟの線幅を取得または設定します
        /// </summary>
        public float EndWidth {
            get { return m_EndWidth; }
            set { m_EndWidth = value; }
        }

        /// <summary>
        /// 線始端のｼｪｰﾌﾟの線種を取得または設定します
        /// </summary>
        public System.Drawing.Drawing2D.DashStyle StartStyle {
            get { return m_StartStyle; }
            set { m_StartStyle = value; }
        }

        /// <summary>
        /// 線終端のｼｪｰﾌﾟの線種を取得または設定します
        /// </summary>
        public System.Drawing.Drawing2D.DashStyle EndStyle {
            get { return m_EndStyle; }
            set { m_EndStyle = value; }
        }

        /// <summary>
        /// 左又は下端の延長線長を取得または設定します
        /// </summary>
        public float ExtLeftTopLength {
            // The four extension lengths are copied into every line built by the Add overloads and
            // are written per line by GetProperties.
            get { return m_ExtLeftTopLength; }
            set { m_ExtLeftTopLength = value; }
        }

        /// <summary>
        /// 右又は上端の延長線長を取得または設定します
        /// </summary>
        public float ExtRightBottomLength {
            get { return m_ExtRightBottomLength; }
            set { m_ExtRightBottomLength = value; }
        }

        /// <summary>
        /// 内部の左又は下の延長線長を取得または設定します
        /// </summary>
        public float ExtLeftLength {
            get { return m_ExtLeftLength; }
            set { m_ExtLeftLength = value; }
        }

        /// <summary>
        /// 内部の右又は上の延長線長を取得または設定します
        /// </summary>
        public float ExtRightLength {
            get { return m_ExtRightLength; }
            set { m_ExtRightLength = value; }
        }

        /// <summary>
        /// ﾃﾞｰﾀの変更を抑制させる場合はtrue
        /// </summary>
        public bool RestrainChange {
            // While true, OnBeforeChange and OnChanged return at once, which also mutes the events
            // forwarded from member lines; LayerStatusChanged still fires. Setting it back to
            // false raises nothing by itself, so no Changed is sent for work done while it was
            // true.
            get { return m_RestrainChange; }
            set { m_RestrainChange = value; }
        }

        /// <summary>
        /// ﾚｲﾔの変更を除外するﾚｲﾔ名
        /// </summary>
        public string[] ExcludedLayers {
            // Consulted only by GetProperties, which leaves out lines whose Layer equals one of
            // these names exactly (case-sensitive). The default, null, excludes nothing.
            get { return m_ExcludedLayers; }
            set { m_ExcludedLayers = value; }
        }

        /// <summary>
        /// 配列の長さ(interval)の最大値を取得または設定します
        /// </summary>
        public float MaxLength {
            // Only stored here and carried over by Clone; no method of this class reads MaxLength
            // or MinLength.
            get { return m_MaxLength; }
            set { m_MaxLength = value; }
        }

        /// <summary>
        /// 配列の長さ(interval)の最小値を取得または設定します
        /// </summary>
        public float MinLength {
            get { return m_MinLength; }
            set { m_MinLength = value; }
        }

        /// <summary>
        /// ﾃﾞｰﾀの最小Xを取得します
        /// </summary>
        /// <returns></returns>
        public float Xmin {
            // Xmin starts at float.MaxValue and Xmax at float.MinValue, so an empty collection
            // reports Xmin greater than Xmax. Only the Add overloads and AddFound change the four
            // bounds, and only by widening them. Removing, moving or rotating lines leaves them as
            // they were, whereas GetLeft, GetRight, GetTop and GetBottom rescan the current
            // coordinates.
            get { return m_Xmin; }
        }

        /// <summary>
        /// ﾃﾞｰﾀの最小Yを取得します
        /// </summary>
        /// <returns></returns>
        public float Ymin {
            get { return m_Ymin; }
        }

        /// <summary>
        /// ﾃﾞｰﾀの最大Xを取得します
        /// </summary>
        /// <returns></returns>
        public float Xmax {
            get { return m_Xmax; }
        }

        /// <summary>
        /// ﾃﾞｰﾀの最大Yを取得します
        /// </summary>
        /// <returns></returns>
        public float Ymax {
            get { return m_Ymax; }
        }

        /// <summary>
        /// ﾚｲﾔ名を取得または設定します
        /// </summary>
        public string Layer {
            // Used as the layer of lines built by Add(start, end, name). Add(start, end) does not
            // pass it, and Clone passes it to the new collection's constructor.
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        /// <summary>
        /// このﾚｲﾔの表示不可視状態を取得または設定します
        /// </summary>
        public bool Visible {
            get { return m_Visible; }
            // Only this flag changes; member lines keep their own Visible values.
            // LayerStatusChanged fires on every assignment, including one that keeps the same
            // value.
            set { m_Visible = value;
                this.OnLayerStatusChanged(); }
        }

        /// <summary>
        /// このﾚｲﾔの使用可能状態を取得または設定します
        /// </summary>
        public bool Enabled {
            get { return m_Enabled; }
            // Stored only; SetEnabled is what switches member lines.
            set { m_Enabled = value; }
        }
        #endregion

        #region Function
        /// <summary>
        /// ﾃﾞｰﾀを追加します
        /// </summary>
        /// <param name="line"></param>
        public void Add(LineObject line) {
            // Under RestrainChange, OnBeforeChange returns early and OnChanged is skipped
            // explicitly, so no event is raised. After storing the line, the collection subscribes
            // to its BeforeDataChange and DataChanged, so later edits to the line reach this
            // collection's listeners.
            this.OnBeforeChange();
            this.List.Add(line);
            if(!m_RestrainChange) this.OnChanged();
            if(line != null) {
                line.BeforeDataChange += new System.EventHandler(this.BeforeDataChange);
                line.DataChanged += new System.EventHandler(this.DataChanged);
            }
            // Widens the bounds by the line's own extent after Changed has fired, so a Changed
            // listener still sees the old bounds. Example: bounds X 0..10 and a line with Xmin -2
            // and Xmax 4 give X -2..10.
            if(line.Xmin < m_Xmin) m_Xmin = line.Xmin;
            if(line.Ymin < m_Ymin) m_Ymin = line.Ymin;
            if(line.Xmax > m_Xmax) m_Xmax = line.Xmax;
            if(line.Ymax > m_Ymax) m_Ymax = line.Ymax;
        }

        /// <summary>
        /// ﾃﾞｰﾀを追加します
        /// </summary>
        /// <param name="start">始点</param>
        /// <param name="end">終点</param>
        /// <param name="name">名前</param>
        /// <param name="color">色</param>
        /// <param name="width">線幅</param>
        /// <param name="style">線種</param>
        /// <param name="layer">ﾚｲﾔ</param>
        public void Add(System.Drawing.PointF start, System.Drawing.PointF end, string name, System.Drawing.Color color, float width, System.Drawing.Drawing2D.DashStyle style, string layer) {
            // Color, width, style and layer come from the arguments. Thickness, fill, end shapes,
            // end-shape colors and widths, and extension lengths come from the collection
            // defaults. The name is used as given, so several lines may share it, and the string
            // indexer finds the first.
            LineObject line = new LineObject(start, end, name, color, width, style, layer);
            line.Thickness = m_Thickness;
            line.IsFill = m_IsFill;
            line.FillColor = m_FillColor;
            line.StartShape = m_StartShape;
            line.StartSize = m_StartSize;
            line.StartColor = m_StartColor;
            line.StartFill = m_StartFill;
            line.StartWidth = m_StartWidth;
            line.StartStyle = m_StartStyle;
            line.EndShape = m_EndShape;
            line.EndSize = m_EndSize;
            line.EndColor = m_EndColor;
            line.EndFill = m_EndFill;
            line.EndWidth = m_EndWidth;
            line.EndStyle = m_EndStyle;
            line.ExtLeftTopLength = m_ExtLeftTopLength;
            line.ExtRightBottomLength = m_ExtRightBottomLength;
            line.ExtLeftLength = m_ExtLeftLength;
            line.ExtRightLength = m_ExtRightLength;
            // The steps run in this order: BeforeChange, store, Changed, subscribe, then widen the
            // bounds. A Changed listener therefore sees Count already increased but Xmin..Ymax not
            // yet covering the new line.
            this.OnBeforeChange();
            this.List.Add(line);
            this.OnChanged();
            if(line != null) {
                line.BeforeDataChange += new System.EventHandler(this.BeforeDataChange);
                line.DataChanged += new System.EventHandler(this.DataChanged);
            }
            if(line.Xmin < m_Xmin) m_Xmin = line.Xmin;
            if(line.Ymin < m_Ymin) m_Ymin = line.Ymin;
            if(line.Xmax > m_Xmax) m_Xmax = line.Xmax;
            if(line.Ymax > m_Ymax) m_Ymax = line.Ymax;
        }

        /// <summary>
        /// ﾃﾞｰﾀを追加します
        /// </summary>
        /// <param name="start">始点</param>
        /// <param name="end">終点</param>
        /// <param name="name">名前</param>
        public void Add(System.Drawing.PointF start, System.Drawing.PointF end, string name) {
            // Identical to the previous overload except that color, width, style and layer are the
            // collection's own defaults, the values set by the constructor or by the Color, Width,
            // Style and Layer properties.
            LineObject line = new LineObject(start, end, name, m_Color, m_Width, m_Style, m_Layer);
            line.Thickness = m_Thickness;
            line.IsFill = m_IsFill;
            line.FillColor = m_FillColor;
            line.StartShape = m_StartShape;
            line.StartSize = m_StartSize;
            line.StartColor = m_StartColor;
            line.StartFill = m_StartFill;
            line.StartWidth = m_StartWidth;
            line.StartStyle = m_StartStyle;
            line.EndShape = m_EndShape;
            line.EndSize = m_EndSize;
            line.EndColor = m_EndColor;
            line.EndFill = m_EndFill;
            line.EndWidth = m_EndWidth;
            line.EndStyle = m_EndStyle;
            line.ExtLeftTopLength = m_ExtLeftTopLength;
            line.ExtRightBottomLength = m_ExtRightBottomLength;
            line.ExtLeftLength = m_ExtLeftLength;
            line.ExtRightLength = m_ExtRightLength;
            this.OnBeforeChange();
            this.List.Add(line);
            this.OnChanged();
            if(line != null) {
                line.BeforeDataChange += new System.EventHandler(this.BeforeDataChange);
                line.DataChanged += new System.EventHandler(this.DataChanged);
            }
            if(line.Xmin < m_Xmin) m_Xmin = line.Xmin;
            if(line.Ymin < m_Ymin) m_Ymin = line.Ymin;
            if(line.Xmax > m_Xmax) m_Xmax = line.Xmax;
            if(line.Ymax > m_Ymax) m_Ymax = line.Ymax;
        }

        /// <summary>
        /// ﾃﾞｰﾀを追加します
        /// </summary>
        /// <param name="start">始点</param>
        /// <param name="end">終点</param>
        public void Add(System.Drawing.PointF start, System.Drawing.PointF end) {
            // Builds an unnamed line through the six-argument LineObject constructor, so the
            // collection's Layer is not passed and the new line's layer is whatever that
            // constructor gives it. The other defaults are copied as in the overloads above.
            LineObject line = new LineObject(start, end, string.Empty, m_Color, m_Width, m_Style);
            line.Thickness = m_Thickness;
            line.IsFill = m_IsFill;
            line.FillColor = m_FillColor;
            line.StartShape = m_StartShape;
            line.StartSize = m_StartSize;
            line.StartColor = m_StartColor;
            line.StartFill = m_StartFill;
            line.StartWidth = m_StartWidth;
            line.StartStyle = m_StartStyle;
            line.EndShape = m_EndShape;
            line.EndSize = m_EndSize;
            line.EndColor = m_EndColor;
            line.EndFill = m_EndFill;
            line.EndWidth = m_EndWidth;
            line.EndStyle = m_EndStyle;
            line.ExtLeftTopLength = m_ExtLeftTopLength;
            line.ExtRightBottomLength = m_ExtRightBottomLength;
            line.ExtLeftLength = m_ExtLeftLength;
            line.ExtRightLength = m_ExtRightLength;
            this.OnBeforeChange();
            this.List.Add(line);
            this.OnChanged();
            if(line != null) {
                line.BeforeDataChange += new System.EventHandler(this.BeforeDataChange);
                line.DataChanged += new System.EventHandler(this.DataChanged);
            }
            if(line.Xmin < m_Xmin) m_Xmin = line.Xmin;
            if(line.Ymin < m_Ymin) m_Ymin = line.Ymin;
            if(line.Xmax > m_Xmax) m_Xmax = line.Xmax;
            if(line.Ymax > m_Ymax) m_Ymax = line.Ymax;
        }

        /// <summary>
        /// ﾃﾞｰﾀを追加します
        /// </summary>
        /// <param name="lines"></param>
        public void AddLines(Lines lines) {
            // Each element goes through Add, so n lines raise n BeforeChange/Changed pairs unless
            // RestrainChange is set, and each is subscribed and widens the bounds. The instances
            // are shared with the source collection, not copied, so a line moved through one
            // collection is moved in both.
            for(int i = 0; i < lines.Count; i++) {
                LineObject line = lines[i];
                this.Add(line); //追加とﾃﾞｰﾀ変更ｲﾍﾞﾝﾄの発生
            }
        }

        /// <summary>
        /// ﾃﾞｰﾀを追加します
        /// </summary>
        /// <param name="lines"></param>
        public void AddLines(System.Collections.Generic.List<LineObject> lines) {
            // Same as the Lines overload, for a generic list, in list order.
            for(int i = 0; i < lines.Count; i++) {
                LineObject line = lines[i];
                this.Add(line); //追加とﾃﾞｰﾀ変更ｲﾍﾞﾝﾄの発生
            }
        }

        /// <summary>
        /// 検索結果にﾃﾞｰﾀを追加します
        /// </summary>
        /// <remarks>
        /// Unlike Add, the line's events are not hooked, so a search result does not stay tied to
        /// the lines it found. The extent grows as in Add.
        /// </remarks>
        internal void AddFound(LineObject line) {
            // Neither BeforeChange nor Changed is raised here.
            this.List.Add(line);
            if(line.Xmin < m_Xmin) m_Xmin = line.Xmin;
            if(line.Ymin < m_Ymin) m_Ymin = line.Ymin;
            if(line.Xmax > m_Xmax) m_Xmax = line.Xmax;
            if(line.Ymax > m_Ymax) m_Ymax = line.Ymax;
        }

        /// <summary>
        /// 線属性の長さの総和を取得します
        /// </summary>
        /// <returns>長さ</returns>
        public float GetLength() {
            // Adds up each member's own GetLength, hidden and disabled lines included; an empty
            // collection gives 0.
            float length = 0;
            for(int i = 0; i < this.Count; i++) {
                length += this[i].GetLength();
            }
            return length;
        }

        /// <summary>
        /// ﾃﾞｰﾀを移動させます
        /// </summary>
        /// <param name="index">移動させるINDEX位置</param>
        /// <param name="x">移動座標</param>
        /// <param name="y">移動座標</param>
        public void Move(int index, float x, float y) {
            // Translates both endpoints by (x, y). Example: (10,20)-(30,20) moved by x = 5, y = -3
            // becomes (15,17)-(35,17). An index outside 0..Count-1 throws InvalidIndexException,
            // and Xmin..Ymax are not updated.
            if(0 <= index && index < this.Count) {
                LineObject line = (LineObject)this.List[index];
                float sx = line.Start.X + x;
                float sy = line.Start.Y + y;
                float ex = line.End.X + x;
                float ey = line.End.Y + y;
                line.Start = new System.Drawing.PointF(sx, sy);
                line.End = new System.Drawing.PointF(ex, ey);
            } else {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// ﾃﾞｰﾀを移動させます
        /// </summary>
        /// <param name="Line">移動させる線ﾃﾞｰﾀ</param>
        /// <param name="x">移動座標</param>
        /// <param name="y">移動座標</param>
        public void Move(LineObject line, float x, float y) {
            // No membership or null check is made: any LineObject passed in is shifted, whether or
            // not this collection holds it.
            float sx = line.Start.X + x;
            float sy = line.Start.Y + y;
            float ex = line.End.X + x;
            float ey = line.End.Y + y;
            line.Start = new System.Drawing.PointF(sx, sy);
            line.End = new System.Drawing.PointF(ex, ey);
        }

        /// <summary>
        /// ﾃﾞｰﾀを全部移動させます
        /// </summary>
        /// <param name="x">移動座標</param>
        /// <param name="y">移動座標</param>
        /// <param name="isVisibleOnly">trueの場合は表示状態のﾃﾞｰﾀのみを移動する</param>
        public void MoveAll(float x, float y, bool isVisibleOnly = false) {
            // A zero offset returns before any line is touched. With isVisibleOnly true, hidden
            // lines stay where they are, so visible and hidden lines of one drawing can end up
            // offset from each other.
            if(x == 0f && y == 0f) return;
            for(int i = 0; i < this.Count; i++) {
                LineObject line = this[i];
                if(!isVisibleOnly || line.Visible) {
                    line.Start = new System.Drawing.PointF(line.Sx + x, line.Sy + y);
                    line.End = new System.Drawing.PointF(line.Ex + x, line.Ey + y);
                }
            }
        }

        /// <summary>
        /// ﾃﾞｰﾀをｺﾋﾟｰさせます
        /// </summary>
        /// <param name="index">コピーさせるINDEX位置</param>
        /// <param name="x">コピー座標</param>
        /// <param name="y">コピー座標</param>
        public void Copy(int index, float x, float y) {
            // Builds an independent line, offset by (x, y) from the element at index, and appends
            // it through Add, so it is subscribed, widens the bounds and raises the change events.
            // The copy keeps the source's name, so both share it. An invalid index throws
            // InvalidIndexException.
            if(0 <= index && index < this.Count) {
                LineObject line = (LineObject)this.List[index];
                float sx = line.Start.X + x;
                float sy = line.Start.Y + y;
                float ex = line.End.X + x;
                float ey = line.End.Y + y;
                System.Drawing.PointF start = new System.Drawing.PointF(sx, sy);
                System.Drawing.PointF end = new System.Drawing.PointF(ex, ey);
                string name = line.Name;
                System.Drawing.Color color = line.Color;
                float width = line.Width;
                System.Drawing.Drawing2D.DashStyle style = line.Style;
                string layer = line.Layer;
                bool visible = line.Visible;
                bool enabled = line.Enabled;
                // Visible and Enabled go through the constructor, and the attributes set one by
                // one below are the full list carried over. Anything else, such as the hatching
                // settings or Id, is not taken from the source.
                LineObject data = new LineObject(start, end, name, color, width, style, layer, visible, enabled);
                data.RealWidth = line.RealWidth;
                data.Location = line.Location;
                data.Thickness = line.Thickness;
                data.IsFill = line.IsFill;
                data.FillColor = line.FillColor;
                data.ExtLeftTopLength = line.ExtLeftTopLength;
                data.ExtRightBottomLength = line.ExtRightBottomLength;
                data.ExtLeftLength = line.ExtLeftLength;
                data.ExtRightLength = line.ExtRightLength;
                data.StartShape = line.StartShape;
                data.EndShape = line.EndShape;
                data.StartSize = line.StartSize;
                data.EndSize = line.EndSize;
                data.StartColor = line.StartColor;
                data.EndColor = line.EndColor;
                data.StartFill = line.StartFill;
                data.EndFill = line.EndFill;
                data.StartWidth = line.StartWidth;
                data.EndWidth = line.EndWidth;
                data.StartStyle = line.StartStyle;
                data.EndStyle = line.EndStyle;
                data.ShowMarker = line.ShowMarker;
                data.LeftTopMarker = line.LeftTopMarker;
                data.MarkerColor = line.MarkerColor;
                data.MarkerWidth = line.MarkerWidth;
                // The copy gets its own Opens list, filled with the source's entries in the same
                // order.
                for(int i = 0; i < line.Opens.Count; i++) {
                    data.Opens.Add(line.Opens[i]);
                }
                data.Tag = line.Tag;
                data.SubLayer = line.SubLayer;
                data.Locked = line.Locked;
                data.Info = line.Info.Clone();
                this.Add(data);
            } else {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// ﾃﾞｰﾀをｺﾋﾟｰさせます
        /// </summary>
        /// <param name="source">コピーさせる線ﾃﾞｰﾀ</param>
        /// <param name="x">コピー座標</param>
        /// <param name="y">コピー座標</param>
        public void Copy(LineObject source, float x, float y) {
            // Same copy as the index form, but source need not belong to this collection and no
            // index check is made; a null source fails on the first property read.
            float sx = source.Start.X + x;
            float sy = source.Start.Y + y;
            float ex = source.End.X + x;
            float ey = source.End.Y + y;
            System.Drawing.PointF start = new System.Drawing.PointF(sx, sy);
            System.Drawing.PointF end = new System.Drawing.PointF(ex, ey);
            string name = source.Name;
            System.Drawing.Color color = source.Color;
            float width = source.Width;
            System.Drawing.Drawing2D.DashStyle style = source.Style;
            string layer = source.Layer;
            bool visible = source.Visible;
            bool enabled = source.Enabled;
            LineObject line = new LineObject(start, end, name, color, width, style, layer, visible, enabled);
            line.RealWidth = source.RealWidth;
            line.Location = source.Location;
            line.Thickness = source.Thickness;
            line.IsFill = source.IsFill;
            line.FillColor = source.FillColor;
            line.ExtLeftTopLength = source.ExtLeftTopLength;
            line.ExtRightBottomLength = source.ExtRightBottomLength;
            line.ExtLeftLength = source.ExtLeftLength;
            line.ExtRightLength = source.ExtRightLength;
            line.StartShape = source.StartShape;
            line.EndShape = source.EndShape;
            line.StartSize = source.StartSize;
            line.EndSize = source.EndSize;
            line.StartColor = source.StartColor;
            line.EndColor = source.EndColor;
            line.StartFill = source.StartFill;
            line.EndFill = source.EndFill;
            line.StartWidth = source.StartWidth;
            line.EndWidth = source.EndWidth;
            line.StartStyle = source.StartStyle;
            line.EndStyle = source.EndStyle;
            line.ShowMarker = source.ShowMarker;
            line.LeftTopMarker = source.LeftTopMarker;
            line.MarkerColor = source.MarkerColor;
            line.MarkerWidth = source.MarkerWidth;
            for(int i = 0; i < source.Opens.Count; i++) {
                line.Opens.Add(source.Opens[i]);
            }
            line.Tag = source.Tag;
            line.SubLayer = source.SubLayer;
            line.Locked = source.Locked;
            line.Info = source.Info.Clone();
            this.Add(line);
        }

        /// <summary>
        /// ﾃﾞｰﾀを削除します
        /// </summary>
        /// <param name="index">INDEX位置</param>
        public void Remove(int index) {
            // The index is checked before BeforeChange, so an invalid index throws
            // InvalidIndexException without raising any event.
            if(0 <= index && index < this.Count) {
                this.OnBeforeChange();
                this.List.RemoveAt(index);
                this.OnChanged();
            } else {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// ﾃﾞｰﾀを削除します
        /// </summary>
        /// <param name="Line">削除する線ﾃﾞｰﾀ</param>
        public void Remove(LineObject line) {
            // A line not in the collection is ignored and raises no events. Contains and Remove
            // use the list's equality test, so the first element equal to line is the one removed.
            if(this.List.Contains(line)) {
                this.OnBeforeChange();
                this.List.Remove(line);
                this.OnChanged();
            }
        }

        /// <summary>
        /// ﾃﾞｰﾀを削除します
        /// </summary>
        /// <param name="lines"></param>
        public void RemoveRange(Lines lines) {
            // Each element goes through Remove, so every removal raises its own event pair, and
            // elements not present here are skipped.
            for(int i = 0; i < lines.Count; i++) {
                this.Remove(lines[i]); //削除とﾃﾞｰﾀ変更ｲﾍﾞﾝﾄの発生
            }
        }

        /// <summary>
        /// ﾃﾞｰﾀを削除します
        /// </summary>
        /// <param name="lines"></param>
        public void RemoveRange(System.Collections.Generic.List<LineObject> lines) {
            for(int i = 0; i < lines.Count; i++) {
                this.Remove(lines[i]); //削除とﾃﾞｰﾀ変更ｲﾍﾞﾝﾄの発生
            }
        }

        /// <summary>
        /// ﾃﾞｰﾀを削除します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名の配列</param>
        public void Clear(string[] layer) {
            // Walks backwards so that removing element i cannot shift the elements still to be
            // visited. Layer names compare exactly and case-sensitively. If layer lists a name
            // twice, the second match calls Remove on a line already gone, which
            // Remove(LineObject) ignores.
            for(int i = this.List.Count - 1; i >= 0; i--) {
                LineObject line = (LineObject)this.List[i];
                for(int j = 0; j < layer.Length; j++) {
                    if(line.Layer == layer[j]) this.Remove(line);
                }
            }
        }

        /// <summary>
        /// 指定したLineObjectの格納状況を検索します
        /// </summary>
        /// <param name="Line"></param>
        /// <returns>格納されているとき true</returns>
        public bool Contains(LineObject line) {
            // Membership by equality (LineObject.Equals), not by geometry; ContainsMatch is the
            // attribute-based test through IsMatch.
            return (this.List.Contains(line));
        }

        /// <summary>
        /// 線属性が指定したLineObjectの格納状況を検索します
        /// </summary>
        /// <param name="Line"></param>
        /// <returns>格納されていればture</returns>
        public bool ContainsMatch(LineObject line) {
            // Stops at the first member whose IsMatch accepts line; an empty collection returns
            // false.
            for(int i = 0; i < this.Count; i++) {
                if(this[i].IsMatch(line)) return true;
            }
            return false;
        }

        /// <summary>
        /// 指定したLineObjectが何番目に位置しているか
        /// </summary>
        /// <param name="Line"></param>
        public int IndexOf(LineObject line) {
            // Compares with Equals from index 0 upward and returns the first hit, or -1.
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Equals(line)) return i;
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾚｲﾔのﾃﾞｰﾀが最初に何番目に位置しているか
        /// </summary>
        /// <param name="layer"></param>
        public int IndexOf(string layer) {
            // First line whose Layer equals layer exactly (case-sensitive), or -1.
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Layer == layer) return i;
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾚｲﾔのﾃﾞｰﾀのINDEXをすべて取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        public int[] IndexesOf(string layer) {
            // Indexes come out in ascending order; an empty array is returned when no line is on
            // the layer.
            System.Collections.Generic.List<int> indexes = new System.Collections.Generic.List<int>();
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Layer == layer) {
                    if(!indexes.Contains(i)) indexes.Add(i);
                }
            }
            return indexes.ToArray();
        }

        /// <summary>
        /// 指定したﾚｲﾔのﾃﾞｰﾀのINDEXをすべて取得します
        /// </summary>
        /// <param name="layers"></param>
        /// <returns></returns>
        public int[] IndexesOf(string[] layers) {
            System.Collections.Generic.List<int> indexes = new System.Collections.Generic.List<int>();
            for(int i = 0; i < this.Count; i++) {
                // Enumerable.Contains uses the default string equality, so names match exactly and
                // case-sensitively; a null layers array throws ArgumentNullException.
                if(System.Linq.Enumerable.Contains(layers, this[i].Layer)) {
                    if(!indexes.Contains(i)) indexes.Add(i);
                }
            }
            return indexes.ToArray();
        }

        /// <summary>
        /// ﾃﾞｰﾀを回転させます
        /// </summary>
        /// <param name="center"></param>
        /// <param name="angle"></param>
        public void Rotate(System.Drawing.PointF center, float angle) {
            // A zero angle returns at once. Otherwise every line is rotated about the same center
            // through LineObject.Rotate, which defines the angle unit and direction, and the
            // bounds are not recomputed.
            if(angle == 0f) return;
            for(int i = 0; i < this.Count; i++) {
                this[i].Rotate(center, angle);
            }
        }

        /// <summary>
        /// LineObjectに対してﾃﾞｰﾀの線属性を対称に移動します
        /// </summary>
        /// <param name="line"></param>
        public void Invert(LineObject line) {
            // Every member, including line itself if it is a member, is passed the same mirror
            // line through its own Invert.
            for(int i = 0; i < this.Count; i++) {
                this[i].Invert(line); //線の移動とﾃﾞｰﾀ変更ｲﾍﾞﾝﾄの発生
            }
        }

        /// <summary>
        /// 指定した線分を、指定した点で分割します
        /// </summary>
        /// <param name="line">基となる線分</param>
        /// <param name="point">座標値</param>
        public Lines Divided(LineObject line, System.Drawing.PointF point) {
            // Returns an empty Lines when point is not on line with its ends excluded (Contains
            // with false), so splitting exactly at an endpoint yields no pieces. The original line
            // is neither changed nor removed from any collection.
            Lines lines = new Lines();
            if(line.Contains(point, false)) {
                string name = string.Empty;
                System.Drawing.Color color = line.Color;
                float width = line.Width;
                System.Drawing.Drawing2D.DashStyle style = line.Style;
                string layer = line.Layer;
                // The pieces run from line.Left to point and from point to line.Right, or from Top
                // to point and from point to Bottom for a vertical line, rather than from Start
                // and End.
                System.Drawing.PointF start = line.Left;
                System.Drawing.PointF end = line.Right;
                if(line.IsVertical) {
                    start = line.Top;
                    end = line.Bottom;
                }
                // Both pieces get an empty name and the drawing attributes of line, but not its
                // Opens, Locked state or Info.
                LineObject line1 = new LineObject(start, point, name, color, width, style, layer);
                line1.RealWidth = line.RealWidth;
                line1.Location = line.Location;
                line1.Thickness = line.Thickness;
                line1.IsFill = line.IsFill;
                line1.FillColor = line.FillColor;
                line1.ExtLeftTopLength = line.ExtLeftTopLength;
                line1.ExtRightBottomLength = line.ExtRightBottomLength;
                line1.ExtLeftLength = line.ExtLeftLength;
                line1.ExtRightLength = line.ExtRightLength;
                line1.StartShape = line.StartShape;
                line1.EndShape = line.EndShape;
                line1.StartSize = line.StartSize;
                line1.EndSize = line.EndSize;
                line1.StartColor = line.StartColor;
                line1.EndColor = line.EndColor;
                line1.StartFill = line.StartFill;
                line1.EndFill = line.EndFill;
                line1.StartWidth = line.StartWidth;
                line1.EndWidth = line.EndWidth;
                line1.StartStyle = line.StartStyle;
                line1.EndStyle = line.EndStyle;
                line1.ShowMarker = line.ShowMarker;
                line1.LeftTopMarker = line.LeftTopMarker;
                line1.MarkerColor = line.MarkerColor;
                line1.MarkerWidth = line.MarkerWidth;
                line1.Tag = line.Tag;
                line1.SubLayer = line.SubLayer;
                LineObject line2 = new LineObject(point, end, name, color, width, style, layer);
                line2.RealWidth = line.RealWidth;
                line2.Location = line.Location;
                line2.Thickness = line.Thickness;
                line2.IsFill = line.IsFill;
                line2.FillColor = line.FillColor;
                line2.ExtLeftTopLength = line.ExtLeftTopLength;
                line2.ExtRightBottomLength = line.ExtRightBottomLength;
                line2.ExtLeftLength = line.ExtLeftLength;
                line2.ExtRightLength = line.ExtRightLength;
                line2.StartShape = line.StartShape;
                line2.EndShape = line.EndShape;
                line2.StartSize = line.StartSize;
                line2.EndSize = line.EndSize;
                line2.StartColor = line.StartColor;
                line2.EndColor = line.EndColor;
                line2.StartFill = line.StartFill;
                line2.EndFill = line.EndFill;
                line2.StartWidth = line.StartWidth;
                line2.EndWidth = line.EndWidth;
                line2.StartStyle = line.StartStyle;
                line2.EndStyle = line.EndStyle;
                line2.ShowMarker = line.ShowMarker;
                line2.LeftTopMarker = line.LeftTopMarker;
                line2.MarkerColor = line.MarkerColor;
                line2.MarkerWidth = line.MarkerWidth;
                line2.Tag = line.Tag;
                line2.SubLayer = line.SubLayer;
                // Adding through Add subscribes the returned collection to both pieces and sets
                // its bounds from them.
                lines.Add(line1);
                lines.Add(line2);
            }
            return lines;
        }

        /// <summary>
        /// 同一線上にある指定したﾘｽﾄを結合します
        /// </summary>
        /// <param name="lstLine">結合したい線分ﾘｽﾄ</param>
        /// <returns>結合後の線分</returns>
        public LineObject Merged(System.Collections.Generic.List<LineObject> lstLine) {
            // An empty list gives null, and a single-element list returns that very instance, not
            // a new line.
            if(lstLine.Count == 0) return null;
            else if(lstLine.Count == 1) return lstLine[0];
            else {
                // Every pair must pass IsParallel before any merging starts; one failing pair
                // returns null with the list still intact.
                for(int i = 0; i < lstLine.Count; i++) {
                    for(int j = i + 1; j < lstLine.Count; j++) {
                        if(!lstLine[j].IsParallel(lstLine[i])) return null; //ｾｯﾄされた線分が平行ではない
                    }
                }
                // The caller's list is consumed: the seed and every merged piece are removed from
                // it. After a successful merge it is empty; after a failed one it holds the pieces
                // that were not reached.
                LineObject line = lstLine[0];
                lstLine.Remove(line);
                while(lstLine.Count > 0) {
                    ////左端の座標値が一致する要素を検索し取得する(後方)
                    LineObject bw = lstLine.Find(delegate(LineObject l) {
                        return (l.Right.Equals(line.Left));
                    });

                    ////右端の座標値が一致する要素を検索し取得する(前方)
                    LineObject fw = lstLine.Find(delegate(LineObject l) {
                        return (l.Left.Equals(line.Right));
                    });

                    // Each pass tries to grow backward before forward. Example: take seed A, a
                    // piece B whose Right equals A.Left, and a piece C whose Left equals A.Right.
                    // The first pass joins B and gives B.Left to A.Right, the second joins C and
                    // gives B.Left to C.Right, and the empty list ends the loop.
                    if(bw != null) {
                        // The merged line is made from two endpoints with the two-argument
                        // constructor, so the name, color, layer and other attributes of the
                        // pieces are not carried over.
                        line = new LineObject(bw.Left, line.Right);
                        lstLine.Remove(bw);
                    } else if(fw != null) {
                        line = new LineObject(line.Left, fw.Right);
                        lstLine.Remove(fw);
                    } else {
                        // Endpoints must be exactly equal PointF values. A gap of any size, or a
                        // piece that touches neither current end, makes the merge return null.
                        if(lstLine.Count > 0) return null; //ｾｯﾄされた線分に連結しない線分がある
                    }
                }
                return line;
            }
        }

        /// <summary>
        /// 全ての非表示状態ﾚｲﾔを表示状態に変更します
        /// </summary>
        public void ShowLayer() {
            // isChanged turns true at the first line, so LayerStatusChanged fires whenever the
            // collection has lines, even if all were already visible; an empty collection raises
            // nothing.
            bool isChanged = false;
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                line.Visible = true;
                isChanged = true;
            }
            if(isChanged) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 指定したﾚｲﾔの非表示状態ﾚｲﾔを表示状態に変更します
        /// </summary>
        /// <param name="layers">ﾚｲﾔの配列</param>
        public void ShowLayer(string[] layers) {
            // Layer names compare exactly and case-sensitively, and this overload raises no
            // LayerStatusChanged.
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                if(System.Linq.Enumerable.Contains(layers, line.Layer)) {
                    line.Visible = true;
                }
            }
        }

        /// <summary>
        /// 指定したﾚｲﾔを表示状態に変更します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        public void ShowLayer(string layer, bool partialMatch = false) {
            bool isChanged = false;
            // Both sides are upper-cased, so matching ignores case. Example: "wall" matches a line
            // on "WALL", and with partialMatch it also matches "Wall_A" as a substring. With
            // partialMatch an empty layer string matches every line, because IndexOf of an empty
            // string returns 0. LayerStatusChanged fires only if some line matched.
            if(!partialMatch) {
                for(int i = 0; i < this.Count; i++) {
                    LineObject line = (LineObject)this.List[i];
                    if(line.Layer.ToUpper() == layer.ToUpper()) {
                        line.Visible = true;
                        isChanged = true;
                    }
                }
            }
            else {
                for(int i = 0; i < this.Count; i++) {
                    LineObject line = (LineObject)this.List[i];
                    if(line.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1) {
                        line.Visible = true;
                        isChanged = true;
                    }
                }
            }
            if(isChanged) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 全ての表示状態ﾚｲﾔを非表示状態に変更します
        /// </summary>
        public void HideLayer() {
            // Same as ShowLayer() but sets Visible to false; the event follows the same rule.
            bool isChanged = false;
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                line.Visible = false;
                isChanged = true;
            }
            if(isChanged) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 指定したﾚｲﾔの表示状態ﾚｲﾔを非表示状態に変更します
        /// </summary>
        /// <param name="layers">ﾚｲﾔの配列</param>
        public void HideLayer(string[] layers) {
            // Exact, case-sensitive layer match; no LayerStatusChanged is raised.
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                if(System.Linq.Enumerable.Contains(layers, line.Layer)) {
                    line.Visible = false;
                }
            }
        }

        /// <summary>
        /// 指定したﾚｲﾔを非表示状態に変更します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        public void HideLayer(string layer, bool partialMatch = false) {
            // Matches as ShowLayer(string, bool) does, with Visible set to false.
            bool isChanged = false;
            if(!partialMatch) {
                for(int i = 0; i < this.Count; i++) {
                    LineObject line = (LineObject)this.List[i];
                    if(line.Layer.ToUpper() == layer.ToUpper()) {
                        line.Visible = false;
                        isChanged = true;
                    }
                }
            }
            else {
                for(int i = 0; i < this.Count; i++) {
                    LineObject line = (LineObject)this.List[i];
                    if(line.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1) {
                        line.Visible = false;
                        isChanged = true;
                    }
                }
            }
            if(isChanged) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 指定したｻﾌﾞﾚｲﾔを表示状態に変更します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        public void ShowSubLayer(string subLayer) {
            // SubLayer holds comma-separated names, and each piece is compared exactly, with no
            // trimming or case folding. Example: "A,B" contains "B", but "A, B" splits into "A"
            // and " B", which does not match "B". LayerStatusChanged fires only when some line
            // matched.
            bool isChanged = false;
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                string[] splits = line.SubLayer.Split(',');
                if(System.Linq.Enumerable.Contains(splits, subLayer)) {
                    line.Visible = true;
                    isChanged = true;
                }
            }
            if(isChanged) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 指定したｻﾌﾞﾚｲﾔを非表示状態に変更します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        public void HideSubLayer(string subLayer) {
            // Same matching as ShowSubLayer, setting Visible to false.
            bool isChanged = false;
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                string[] splits = line.SubLayer.Split(',');
                if(System.Linq.Enumerable.Contains(splits, subLayer)) {
                    line.Visible = false;
                    isChanged = true;
                }
            }
            if(isChanged) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 全てのﾚｲﾔを無効ｽﾃｰﾀｽにします
        /// </summary>
        /// <param name="enabled"></param>
        public void SetEnabled(bool enabled) {
            // Applies to every line, whatever its layer; no event is raised.
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                line.Enabled = enabled;
            }
        }

        /// <summary>
        /// 指定したﾚｲﾔを無効ｽﾃｰﾀｽにします
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="enabled">使用ﾌﾗｸﾞ</param>
        public void SetEnabled(string layer, bool enabled) {
            // A line matches when layer is empty (so every line matches), when its Layer equals
            // layer ignoring case, or when one of its comma-separated SubLayer names equals layer
            // exactly. Example: "b" matches Layer "B" but not SubLayer "A,B". Lines that match
            // nothing keep their state.
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                string[] splits = line.SubLayer.Split(',');
                if(layer == string.Empty || line.Layer.ToUpper() == layer.ToUpper()
                   || System.Linq.Enumerable.Contains(splits, layer))
                    line.Enabled = enabled;
            }
        }

        /// <summary>
        /// 指定したﾚｲﾔを無効ｽﾃｰﾀｽにします
        /// </summary>
        /// <param name="layers">ﾚｲﾔ名の配列</param>
        /// <param name="enabled">使用ﾌﾗｸﾞ</param>
        public void SetEnabled(string[] layers, bool enabled) {
            // A line matches when its Layer is in layers, exactly and case-sensitively; otherwise
            // any SubLayer piece found in layers sets the flag. Lines matching neither keep their
            // state.
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                string[] splits = line.SubLayer.Split(',');
                if(System.Linq.Enumerable.Contains(layers, line.Layer)) {
                    line.Enabled = enabled;
                } else if(splits.Length != 0) {
                    for(int j = 0; j < splits.Length; j++) {
                        if(System.Linq.Enumerable.Contains(layers, splits[j])) line.Enabled = enabled;
                    }
                }
            }
        }

        /// <summary>
        /// 全てのﾚｲﾔをﾛｯｸ状態にします
        /// </summary>
        public void Lock() {
            // Locks every line regardless of layer; no event is raised.
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                line.Locked = true;
            }
        }

        /// <summary>
        /// 指定したﾚｲﾔをﾛｯｸ状態にします
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        public void Lock(string layer) {
            // Layer is compared ignoring case; SubLayer is not consulted, unlike
            // SetEnabled(string, bool).
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                if(line.Layer.ToUpper() == layer.ToUpper()) line.Locked = true;
            }
        }

        /// <summary>
        /// 全てのﾚｲﾔをｱﾝﾛｯｸ状態にします
        /// </summary>
        public void UnLock() {
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                line.Locked = false;
            }
        }

        /// <summary>
        /// 指定したﾚｲﾔをｱﾝﾛｯｸ状態にします
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        public void UnLock(string layer) {
            // Same matching as Lock(string), clearing Locked instead.
            for(int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)this.List[i];
                if(line.Layer.ToUpper() == layer.ToUpper()) line.Locked = false;
            }
        }

        /// <summary>
        /// ﾚｲﾔ名配列のﾚｲﾔにある、水平線一覧を取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        public Lines SearchHorizontalLines(string[] layer, float x = float.NaN) {
            // x defaults to NaN, meaning no position filter. float.Equals is used because NaN ==
            // NaN is false while NaN.Equals(NaN) is true, so the check does detect the default.
            // With x given, a horizontal line is tested at (x, its own Y) with ends included: for
            // (0,5)-(10,5) and x = 3 the point tested is (3,5). Without x, the line's own Start is
            // tested.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(this[i].IsHorizontal) {
                        System.Drawing.PointF point = this[i].Start;
                        if(!x.Equals(float.NaN)) point = new System.Drawing.PointF(x, this[i].Sy);
                        if(this[i].Contains(point, true)) lines.AddFound(this[i]);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// ﾚｲﾔ名配列のﾚｲﾔにある、垂直線一覧を取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        public Lines SearchVerticalLines(string[] layer, float y = float.NaN) {
            // Vertical counterpart: y defaults to NaN and, when given, each vertical line is
            // tested at (its own X, y), ends included.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(this[i].IsVertical) {
                        System.Drawing.PointF point = this[i].Start;
                        if(!y.Equals(float.NaN)) point = new System.Drawing.PointF(this[i].Sx, y);
                        if(this[i].Contains(point, true)) lines.AddFound(this[i]);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// ﾚｲﾔ名配列のﾚｲﾔにある、傾斜線一覧を取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        public Lines SearchDiagonal(string[] layer, bool isUpward, bool isAll = false) {
            // Only IsInclined lines in the listed layers are considered. isAll keeps all of them
            // and ignores isUpward; otherwise IsUpward or IsDownward selects one direction.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(this[i].IsInclined) {
                        if(isAll) {
                            lines.AddFound(this[i]);
                        } else {
                            if(isUpward) {
                                if(this[i].IsUpward) lines.AddFound(this[i]);
                            } else {
                                if(this[i].IsDownward) lines.AddFound(this[i]);
                            }
                        }
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定した線属性が同一直線上に存在するﾃﾞｰﾀを取得します
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public Lines SearchDuplicatedLines(LineObject line) {
            // Layers are ignored, and line itself is included if it is a member and IsDuplicate
            // accepts it; the layered overload leaves line out through Equals.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(this[i].IsDuplicate(line)) lines.AddFound(this[i]);
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔにある線属性のﾗｲﾝが同一直線上に存在するﾃﾞｰﾀを取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名の配列</param>
        /// <param name="line"></param>
        /// <returns></returns>
        public Lines SearchDuplicatedLines(string[] layer, LineObject line) {
            // The break after the first layer match means each line is tested once, even when
            // layer repeats a name. Any exception is rethrown as ApplicationException carrying
            // only the original message.
            try {
                Lines lines = new Lines();
                for(int i = 0; i < this.Count; i++) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(!this[i].Equals(line) && this[i].Layer == layer[j]) {
                            if(this[i].IsDuplicate(line)) lines.AddFound(this[i]);
                            break;
                        }
                    }
                }
                return lines;
            } catch(System.Exception ex) {
                throw new System.ApplicationException(ex.Message);
            }
        }

        /// <summary>
        /// 指定したﾚｲﾔにある線属性のﾗｲﾝが直線距離の範囲内に存在するﾃﾞｰﾀを取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public Lines SearchDuplicateRangeLines(string[] layer, LineObject line) {
            // Only lines in the listed layers that pass IsParallel with line are candidates, and
            // each is added at most once.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(this[i].IsParallel(line)) {
                        // The candidate is shifted by the distance between the two lines in both
                        // directions, since which side of line it lies on is not known here. If
                        // either shifted copy is accepted by line.IsDuplicate, the candidate is
                        // kept.
                        float distance = DrawingPanel.GetDistanceFromLtoL(this[i], line);
                        LineObject upper = this[i].GetTranslated(distance);
                        LineObject lower = this[i].GetTranslated(-distance);
                        if(line.IsDuplicate(upper)) lines.AddFound(this[i]);
                        else if(line.IsDuplicate(lower)) lines.AddFound(this[i]);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔ、ｵﾌﾞｼﾞｪｸﾄに関わる辺を結んだﾃﾞｰﾀを取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public Lines SearchOnPolygonSide(string[] layer, PolygonObject polygon) {
            Lines lines = new Lines();
            // Filters by layer once, then for every polygon side adds each filtered line that
            // IsDuplicate of that side, in side order; a line duplicating two sides appears twice
            // in the result.
            System.Collections.Generic.List<LineObject> list = this.SearchByLayer(layer).ToList();
            for(int i = 0; i < polygon.Side.Length; i++) {
                LineObject side = polygon.Side[i];
                System.Collections.Generic.List<LineObject> l = list.FindAll(delegate(LineObject line) {
                    return line.IsDuplicate(side);
                });
                foreach(LineObject found in l) lines.AddFound(found);
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔにある、指定した線属性に指定したPointFが交点となっている線属性を取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名の配列</param>
        /// <param name="line"></param>
        /// <param name="point">交点</param>
        /// <returns>交差が参照元線属性と平行でない場合はnull</returns>
        public LineObject SearchCrossLine(string[] layer, LineObject line, System.Drawing.PointF point, bool includeEnd) {
            // Returns the line at the first index SearchCrossLineIndex reports, or null when it
            // reports -1.
            int index = this.SearchCrossLineIndex(layer, line, point, includeEnd);
            if(index != -1) return this[index];
            return null;
        }

        /// <summary>
        /// 指定したﾚｲﾔにある、指定した線属性に指定したPointFが交点となっている線属性のINDEXを取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名の配列</param>
        /// <param name="Line"></param>
        /// <param name="Point">交点</param>
        /// <returns>交差が参照元線属性と平行でない場合は-1</returns>
        public int SearchCrossLineIndex(string[] layer, LineObject line, System.Drawing.PointF point, bool includeEnd) {
            // Lines whose Slope equals line's are skipped; float.Equals is used, so two NaN slopes
            // also count as equal, and line itself is skipped by this test. Of the rest, the first
            // line in collection order that lies in a listed layer and contains point wins, with
            // ends counted per includeEnd.
            float slope = line.Slope;
            for(int i = 0; i < this.Count; i++) {
                if(!slope.Equals(this[i].Slope)) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j]) {
                            if(this[i].Contains(point, includeEnd)) return i;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定した線属性と交差するﾃﾞｰﾀ(ﾚｲﾔ不定)を取得します
        /// ただし、線属性ﾎﾟｲﾝﾄが重なる場合は交差には含めません
        /// </summary>
        /// <param name="line">指定点を通る線属性</param>
        /// <returns></returns>
        public Lines SearchCrossLines(LineObject line) {
            // Uses the private HasCrossPoint, so parallel lines, lines meeting only at an end, and
            // lines with an end on the extension of line are all left out; layers are not
            // considered.
            Lines lines = new Lines();
            int[] indexes = SearchCrossLinesIndex(line);
            for(int i = 0; i < indexes.Length; i++) {
                lines.AddFound(this[indexes[i]]);
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔにあり、指定された線属性に交点となっている線属性を配列で取得します
        ///  ただし、線属性ﾎﾟｲﾝﾄが重なる場合は交差には含めません
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名の配列</param>
        /// <param name="line">指定点を通る線属性</param>
        /// <returns>交差が参照元線属性と平行でない場合は取得する線属性はなし</returns>
        public Lines SearchCrossLines(string[] layer, LineObject line) {
            // Same rule as SearchCrossLines(LineObject), restricted to the listed layers.
            Lines lines = new Lines();
            int[] indexes = SearchCrossLinesIndex(layer, line);
            for(int i = 0; i < indexes.Length; i++) {
                lines.AddFound(this[indexes[i]]);
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔにあり、指定された線属性に交点となり且つ交点がつながっている線属性を配列で取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名の配列</param>
        /// <param name="line">指定点を通る線属性</param>
        /// <returns>交差が参照元線属性と平行でない場合は取得する線属性はなし</returns>
        public Lines SearchCrossLines(string[] layer, LineObject line, bool includeEnd) {
            // Relies on LineObject.HasCrossPoint with both flags false instead of the private
            // test. With includeEnd false, a candidate that contains either end of line, ends
            // included, is dropped, so lines passing through line's own ends are left out.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(this[i].HasCrossPoint(line, false, false)) {
                        if(includeEnd) {
                            lines.AddFound(this[i]);
                        } else {
                            if(!this[i].Contains(line.Start, true) && !this[i].Contains(line.End, true)) lines.AddFound(this[i]);
                        }
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔにあり、指定された線属性と指定したﾎﾟｲﾝﾄがつながっている交差線属性を配列で取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名の配列</param>
        /// <param name="line">基準座標</param>
        /// <param name="point">線の端点</param>
        /// <returns>交差が参照元線属性と平行でない場合は取得する線属性はなし</returns>
        public Lines SearchCrossLines(string[] layer, LineObject line, System.Drawing.PointF point) {
            // Of the strict crossings found by SearchCrossLinesIndex, keeps those whose own Start
            // or End equals point exactly.
            Lines lines = new Lines();
            int[] indexes = SearchCrossLinesIndex(layer, line);
            for(int i = 0; i < indexes.Length; i++) {
                LineObject target = this[indexes[i]];
                if(target.Start.Equals(point) || target.End.Equals(point)) lines.AddFound(this[indexes[i]]);
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔにある、指定した線属性と交差する線属性を取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名の配列</param>
        /// <param name="line">基準線属性</param>
        /// <param name="point">端点</param>
        /// <param name="includeEnd">端点を含む場合はtrue</param>
        /// <returns></returns>
        public Lines SearchCrossLines(string[] layer, LineObject line, System.Drawing.PointF point, bool includeEnd) {
            // Every index from SearchCrossLinesIndex with point and includeEnd is wrapped with
            // AddFound, in ascending order.
            Lines lines = new Lines();
            int[] indexes = SearchCrossLinesIndex(layer, line, point, includeEnd);
            for(int i = 0; i < indexes.Length; i++) {
                lines.AddFound(this[indexes[i]]);
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔにあり、指定された線属性にT字に交差する線属性を配列で取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名の配列</param>
        /// <param name="line">基準座標</param>
        /// <returns>交差が参照元線属性と平行でない、又は十字交差の場合は取得する線属性はなし</returns>
        public Lines SearchTCrossLines(string[] layer, LineObject line) {
            // A candidate qualifies when its slope differs from line's and at least one of its
            // ends lies on line with line's own ends excluded (Contains with false). For line
            // (0,0)-(10,0), a candidate (5,0)-(5,8) is tested with its end (5,0); a candidate
            // (5,-3)-(5,8) has no end on line and is not added.
            Lines lines = new Lines();
            float slope = line.Slope;
            for(int i = 0; i < this.Count; i++) {
                if(!slope.Equals(this[i].Slope)) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j]) {
                            if(line.Contains(this[i].Start, false) || line.Contains(this[i].End, false)) lines.AddFound(this[i]);
                        }
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔと交差する全てのﾃﾞｰﾀを取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public Lines SearchCrossPolygons(string[] layer, PolygonObject polygon) {
            // Lines duplicating a polygon side are skipped. Two crossing points mean the line
            // passes through, and it is kept; one means it is kept only if one of its ends is
            // inside the polygon. A line with no crossing point, even one lying wholly inside, is
            // not added.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(!polygon.IsDuplicate(this[i])) {
                        System.Drawing.PointF[] cp = polygon.GetCrossPoints(this[i], false);
                        if(cp.Length == 2) {
                            lines.AddFound(this[i]);
                        } else if(cp.Length == 1) {
                            if(polygon.IsInside(this[i].Start) || polygon.IsInside(this[i].End)) lines.AddFound(this[i]);
                        }
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定した線属性と交差するﾃﾞｰﾀ(ﾚｲﾔ不定)を取得します
        /// ただし、線属性ﾎﾟｲﾝﾄが重なる場合は交差には含めません
        /// </summary>
        /// <param name="line">指定点を通る線属性</param>
        /// <returns>交差が参照元線属性と平行でない場合は取得する線属性はなし</returns>
        public int[] SearchCrossLinesIndex(LineObject line) {
            // Tests every line with the private HasCrossPoint and copies the hits into an array in
            // ascending order.
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            for(int i = 0; i < this.Count; i++) {
                if(this.HasCrossPoint(line, this[i])) list.Add(i);
            }
            int[] indexes = new int[list.Count];
            for(int i = 0; i < list.Count; i++) {
                indexes[i] = list[i];
            }
            return indexes;
        }

        /// <summary>
        /// 指定したﾚｲﾔにあり、指定された線属性に交差する線属性を配列で取得します
        ///  ただし、線属性ﾎﾟｲﾝﾄが重なる場合は交差には含めません
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名の配列</param>
        /// <param name="line">指定点を通る線属性</param>
        /// <returns>交差が参照元線属性と平行でない場合は取得する線属性はなし</returns>
        public int[] SearchCrossLinesIndex(string[] layer, LineObject line) {
            // The break after the first layer match keeps each index at most once.
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            for(int i = 0; i < this.Count; i++) {
                for(int j = 0; j < layer.Length; j++) {
                    if(this[i].Layer == layer[j]) {
                        if(this.HasCrossPoint(line, this[i])) list.Add(i);
                        break;
                    }
                }
            }
            int[] indexes = new int[list.Count];
            for(int i = 0; i < list.Count; i++) {
                indexes[i] = list[i];
            }
            return indexes;
        }

        /// <summary>
        /// 指定したﾚｲﾔにある、指定した線属性に指定したPointFが交点となっている線属性のINDEXを配列で取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名の配列</param>
        /// <param name="line"></param>
        /// <param name="Point">交点</param>
        /// <param name="includeEnd">＝端点を含む場合はtrue</param>
        /// <returns>交差が参照元線属性と平行でない場合は-1</returns>
        public int[] SearchCrossLinesIndex(string[] layer, LineObject line, System.Drawing.PointF point, bool includeEnd) {
            // Same slope filter and containment test as SearchCrossLineIndex, but all matches are
            // collected in ascending order instead of only the first.
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            float slope = line.Slope;
            for(int i = 0; i < this.Count; i++) {
                if(!slope.Equals(this[i].Slope)) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j]) {
                            if(this[i].Contains(point, includeEnd)) list.Add(i);
                        }
                    }
                }
            }
            int[] indexes = new int[list.Count];
            for(int i = 0; i < list.Count; i++) {
                indexes[i] = list[i];
            }
            return indexes;
        }

        /// <summary>
        /// 指定した線属性に対して交差ﾎﾟｲﾝﾄを持っているかを確認します
        /// 一部が重なっている場合や平行、端点が重なっている場合は交差ﾎﾟｲﾝﾄなし
        /// </summary>
        /// <param name="line1">比較する線属性</param>
        /// <param name="line2">比較する線属性</param>
        /// <returns>true：交差ﾎﾟｲﾝﾄを持つ</returns>
        private bool HasCrossPoint(LineObject line1, LineObject line2) {
            // Pairs whose slopes are exactly equal under float.Equals count as parallel and never
            // cross here, even if they overlap on one line.
            if(line1.Slope.Equals(line2.Slope)) return false; //平行
            float ax = line1.Start.X, ay = line1.Start.Y, bx = line1.End.X, by = line1.End.Y;
            float px = line2.Start.X, py = line2.Start.Y, qx = line2.End.X, qy = line2.End.Y;

            // Shifting by A makes A the origin, so B, P and Q become offsets from A. Example used
            // below: A = (0,0), B = (2,2), P = (0,2), Q = (2,0), two lines with different slopes.
            // After the shift bx = 2, by = 2, px = 0, py = 2, qx = 2 and qy = 0, giving ab_p = 0*2
            // - 2*2 = -4 and ab_q = 2*2 - 0*2 = 4.
            bx -= ax; by -= ay;
            px -= ax; py -= ay;
            qx -= ax; qy -= ay;

            //線分ABに対して、点P、Qが線分AB上か下にあるかを調べる
            float ab_p = px * by - py * bx;
            float ab_q = qx * by - qy * bx;
            // A product above zero means P and Q lie strictly on the same side, so PQ cannot reach
            // AB. A product of zero means P or Q lies on the line through A and B, which is at most
            // an end touching, not a crossing. In the example, -4 * 4 = -16, so the test continues.
            if((ab_p * ab_q) >= 0) return false; //同じ側にあれば交差しない

            //線分PQに対して、点A、Bが線分PQ上か下にあるかを調べる
            float qx_p = qx - px, qy_p = qy - py;
            // pq_a and pq_b are measured against the direction of PQ. pq_a is taken for A (the
            // origin), seen from P, and pq_b for B. Their ratio pq_a / pq_b is where along AB the
            // line PQ cuts it. A ratio strictly between 0 and 1 lies inside AB; 0 or 1 is an end.
            float pq_a = py * qx_p - px * qy_p;
            float pq_b = by * qx_p - bx * qy_p;
            // The comparison is split on the sign of pq_b so that no division is needed.
            // Continuing the example: qx_p = 2 and qy_p = -2, so pq_a = 2*2 - 0*(-2) = 4 and pq_b
            // = 2*2 - 2*(-2) = 8. Since 0 < 8 and 0 < 4 < 8, the segments cross, at ratio 0.5,
            // which is the point (1,1).
            if(0 < pq_b) return pq_a < pq_b && 0 < pq_a; else return pq_b < pq_a && pq_a < 0;
        }

        /// <summary>
        /// 指定したﾚｲﾔに一致するﾃﾞｰﾀ一覧を取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        public Lines SearchByLayer(string layer) {
            // Exact, case-sensitive layer match, with results in collection order.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Layer == layer) lines.AddFound(this[i]);
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔ一覧に一致するﾃﾞｰﾀ一覧を取得します
        /// </summary>
        /// <param name="layers"></param>
        /// <returns></returns>
        public Lines SearchByLayer(string[] layers) {
            // Results are grouped in the order of layers, not collection order, and a name listed
            // twice adds its lines twice.
            Lines lines = new Lines();
            for(int i = 0; i < layers.Length; i++) {
                foreach(LineObject found in this.SearchByLayer(layers[i])) lines.AddFound(found);
            }
            return lines;
        }

        /// <summary>
        /// 指定したIDの線属性を取得します
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public LineObject SearchById(int id) {
            // First line whose Id equals id, or null.
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Id == id) return this[i];
            }
            return null;
        }

        /// <summary>
        /// 指定した名称のﾃﾞｰﾀ一覧を取得します
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Lines SearchByName(string name) {
            // Every line whose Name equals name, in collection order; gives the same result as
            // GetSameNameLines(string).
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Name == name) lines.AddFound(this[i]);
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔの、指定した名称のﾃﾞｰﾀ一覧を取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public Lines SearchByName(string[] layer, string name) {
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                for(int j = 0; j < layer.Length; j++) {
                    if(this[i].Layer == layer[j]) {
                        if(this[i].Name == name) lines.AddFound(this[i]);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定した名称のﾃﾞｰﾀのINDEXを取得します
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int SearchIndexByName(string name) {
            // Position of the first line with that name, the same line the string indexer returns,
            // or -1.
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Name == name) return i;
            }
            return -1;
        }

        /// <summary>
        /// 指定したTagのﾃﾞｰﾀ一覧を取得します
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public Lines SearchByTag(string tag) {
            // Layers are ignored here; the layered overload first keeps only lines whose Layer is
            // in the array.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Tag == tag) lines.AddFound(this[i]);
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔの、指定したTagのﾃﾞｰﾀ一覧を取得します
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public Lines SearchByTag(string[] layer, string tag) {
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(this[i].Tag == tag) lines.AddFound(this[i]);
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したKeyのﾃﾞｰﾀ一覧を取得します
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value">empty=any value</param>
        /// <returns></returns>
        public Lines SearchByInfo(string key, string value) {
            // An empty value means any value: every line whose Info has key is kept. Otherwise the
            // stored value's ToString must equal value, so a stored integer 5 matches "5".
            Lines lines = new Lines();
            if(value != string.Empty) {
                for(int i = 0; i < this.Count; i++) {
                    if(this[i].Info.ContainsKey(key)) {
                        if(this[i].Info[key].ToString() == value) lines.AddFound(this[i]);
                    }
                }
            } else {
                for(int i = 0; i < this.Count; i++) {
                    if(this[i].Info.ContainsKey(key)) {
                        lines.AddFound(this[i]);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔの、指定したKeyのﾃﾞｰﾀ一覧を取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="key"></param>
        /// <param name="value">empty=any value</param>
        /// <returns></returns>
        public Lines SearchByInfo(string[] layer, string key, string value) {
            // Same rule, limited to lines whose Layer equals one of the listed names exactly.
            Lines lines = new Lines();
            if(value != string.Empty) {
                for(int i = 0; i < this.Count; i++) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Info.ContainsKey(key)) {
                            if(this[i].Info[key].ToString() == value) lines.AddFound(this[i]);
                        }
                    }
                }
            } else {
                for(int i = 0; i < this.Count; i++) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Info.ContainsKey(key)) {
                            lines.AddFound(this[i]);
                        }
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔにある、指定した線属性と始終端が一致する線属性を取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public LineObject SearchByStartEnd(string[] layer, System.Drawing.PointF start, System.Drawing.PointF end) {
            // Each endpoint must be closer than 0.1 to its counterpart, as
            // DrawingPanel.GetDistanceFromPtoP measures it. Start is compared with start and End
            // with end, so the same segment stored reversed is not found. The first qualifying
            // line in collection order is returned, otherwise null.
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    float defSx = DrawingPanel.GetDistanceFromPtoP(this[i].Start, start);
                    float defEx = DrawingPanel.GetDistanceFromPtoP(this[i].End, end);
                    if(defSx < 0.1f && defEx < 0.1f) return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したﾚｲﾔにある、指定した線属性の始終を結ぶ線属性を取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public LineObject SearchBy2Point(string[] layer, System.Drawing.PointF p1, System.Drawing.PointF p2) {
            // Exact PointF equality in either orientation, with no tolerance, unlike
            // SearchByStartEnd. Since && binds tighter than ||, the bracketed part reads as (Start
            // = p1 and End = p2) or (Start = p2 and End = p1).
            for(int i = 0; i < this.Count; i++) {
                for(int j = 0; j < layer.Length; j++) {
                    if(this[i].Layer == layer[j] && (this[i].Start.Equals(p1) && this[i].End.Equals(p2) || this[i].Start.Equals(p2) && this[i].End.Equals(p1))) return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したﾚｲﾔにある、指定した線属性の始終を結ぶ線属性のINDEXを取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public int SearchIndexBy2Point(string[] layer, System.Drawing.PointF p1, System.Drawing.PointF p2) {
            // Index counterpart of SearchBy2Point, returning -1 when no line matches.
            for(int i = 0; i < this.Count; i++) {
                for(int j = 0; j < layer.Length; j++) {
                    if(this[i].Layer == layer[j] && (this[i].Start.Equals(p1) && this[i].End.Equals(p2) || this[i].Start.Equals(p2) && this[i].End.Equals(p1))) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾚｲﾔにある、最も近い線属性を取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="point"></param>
        public LineObject SearchNearest(string[] layer, System.Drawing.PointF point, float max = 500f) {
            // max starts at the given limit, 500 by default, and shrinks to each better distance.
            // Only lines strictly closer than the limit count, and on a tie the earlier line
            // stays; hidden lines are skipped. Example: distances 120, 80, 80 select the second
            // line; with max = 50 none qualify and null is returned.
            LineObject line = null;
            for(int i = 0; i < this.Count; i++) {
                for(int j = 0; j < layer.Length; j++) {
                    if(this[i].Layer == layer[j] && this[i].Visible) {
                        float distance = DrawingPanel.GetDistanceFromPtoL(point, this[i]);
                        if(distance < max) {
                            max = distance;
                            line = this[i];
                        }
                    }
                }
            }
            return line;
        }

        /// <summary>
        /// 指定したﾎﾟｲﾝﾄを含む全てのﾃﾞｰﾀを取得します
        /// </summary>
        /// <param name="Point"></param>
        /// <param name="includeEnd">true:始終端を含む</param>
        public Lines SearchByPoint(System.Drawing.PointF point, bool includeEnd) {
            // Every line that contains point, ends counted per includeEnd; layers are ignored.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Contains(point, includeEnd)) lines.AddFound(this[i]);
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾎﾟｲﾝﾄを含む全てのﾃﾞｰﾀのﾚｲﾔを限定して取得します
        /// </summary>
        /// <param name="Point"></param>
        /// <param name="includeEnd">true:始終端を含む</param>
        public Lines SearchByPoint(string[] layer, System.Drawing.PointF point, bool includeEnd) {
            // Once the line's layer is found, the inner loop stops, so a layer name listed twice
            // cannot add the line twice.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                for(int j = 0; j < layer.Length; j++) {
                    if(this[i].Layer == layer[j]) {
                        if(this[i].Contains(point, includeEnd)) lines.AddFound(this[i]);
                        break;
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾎﾟｲﾝﾄを含む全てのﾃﾞｰﾀのﾚｲﾔを限定して取得します
        /// </summary>
        /// <param name="Point"></param>
        /// <param name="includeEnd">true:始終端を含む</param>
        public Lines SearchByPoint(string[] layer, System.Drawing.PointF point, bool includeEnd, LineObject excludedLine) {
            // excludedLine is compared with Equals, so the reference line itself is left out while
            // the other lines through point are collected.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                for(int j = 0; j < layer.Length; j++) {
                    if(this[i].Layer == layer[j] && !this[i].Equals(excludedLine)) {
                        if(this[i].Contains(point, includeEnd)) lines.AddFound(this[i]);
                        break;
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾎﾟｲﾝﾄを含む全てのﾃﾞｰﾀのINDEXを取得します
        /// </summary>
        /// <param name="Point"></param>
        public int[] SearchIndexByPoint(System.Drawing.PointF point) {
            // Always calls Contains with ends excluded, so lines that only end at point are not
            // listed.
            System.Collections.Generic.List<int> index = new System.Collections.Generic.List<int>();
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Contains(point, false)) index.Add(i);
            }
            int[] indexes = new int[index.Count];
            for(int i = 0; i < indexes.Length; i++) {
                indexes[i] = index[i];
            }
            return indexes;
        }

        /// <summary>
        /// 指定したﾎﾟｲﾝﾄを含む全てのﾃﾞｰﾀのINDEXを取得します
        /// </summary>
        /// <param name="Point"></param>
        public int[] SearchIndexByPoint(string[] layer, System.Drawing.PointF point) {
            // Layered form of the same rule; the break keeps each index at most once.
            System.Collections.Generic.List<int> index = new System.Collections.Generic.List<int>();
            for(int i = 0; i < this.Count; i++) {
                for(int j = 0; j < layer.Length; j++) {
                    if(this[i].Layer == layer[j]) {
                        if(this[i].Contains(point, false)) index.Add(i);
                        break;
                    }
                }
            }
            int[] indexes = new int[index.Count];
            for(int i = 0; i < indexes.Length; i++) {
                indexes[i] = index[i];
            }
            return indexes;
        }

        /// <summary>
        /// 端点が一致する、指定したﾎﾟｲﾝﾄを含むﾃﾞｰﾀを取得します
        /// </summary>
        /// <param name="p">端点</param>
        public int SearchIndexByEnd(System.Drawing.PointF p) {
            // First line whose Start or End equals p exactly; points inside a line do not count,
            // and -1 means none.
            for(int j = 0; j < this.Count; j++) {
                if(this[j].Start.Equals(p) || this[j].End.Equals(p)) return j;
            }
            return -1;
        }

        /// <summary>
        /// 端点が一致する、指定したﾎﾟｲﾝﾄを含むﾃﾞｰﾀを取得します
        /// </summary>
        /// <param name="p">端点</param>
        /// <param name="excludedLine">除外するデータ</param>
        public int SearchIndexByEnd(LineObject excludedLine, System.Drawing.PointF p) {
            // Same as SearchIndexByEnd(PointF), but skips the line equal to excludedLine.
            for(int j = 0; j < this.Count; j++) {
                if(!this[j].Equals(excludedLine)) {
                    if(this[j].Start.Equals(p) || this[j].End.Equals(p)) return j;
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾎﾟｲﾝﾄを含む全てのﾃﾞｰﾀのﾚｲﾔを限定して取得します
        /// </summary>
        /// <param name="p">端点</param>
        public Lines SearchByEnds(string[] layer, System.Drawing.PointF p) {
            // Every line in the listed layers with an end exactly at p.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(this[i].Start.Equals(p) || this[i].End.Equals(p)) lines.AddFound(this[i]);
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾎﾟｲﾝﾄを含む全てのﾃﾞｰﾀのﾚｲﾔを限定して取得します
        /// </summary>
        /// <param name="p">端点</param>
        public Lines SearchByEnds(string[] layer, System.Drawing.PointF p, LineObject excludedLine) {
            // Same, skipping the line equal to excludedLine.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(!this[i].Equals(excludedLine)) {
                        if(this[i].Start.Equals(p) || this[i].End.Equals(p)) lines.AddFound(this[i]);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔにあり、指定した線属性の端点と一致する線属性を取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="line">基準線分</param>
        /// <param name="isLeft">true：線属性の左端対象</param>
        /// <returns></returns>
        public LineObject SearchNeighbor(string[] layer, LineObject line, bool isLeft) {
            // Only lines in the listed layers that pass IsParallel with line count. With isLeft, a
            // line whose Right equals line.Left is returned; otherwise one whose Left equals
            // line.Right. Points must match exactly, and the first hit in collection order wins.
            for(int i = 0; i < this.Count; i++) {
                for(int j = 0; j < layer.Length; j++) {
                    if(this[i].Layer == layer[j] && this[i].IsParallel(line)) {
                        if(isLeft) {
                            if(this[i].Right.Equals(line.Left)) return this[i];
                        } else {
                            if(this[i].Left.Equals(line.Right)) return this[i];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したﾚｲﾔにあり、指定した線属性の交点となるPointFに一致する直線同士を取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="line">基準線分</param>
        /// <param name="point">基準座標</param>
        /// <returns></returns>
        public LineObject SearchNeighbor(string[] layer, LineObject line, System.Drawing.PointF point) {
            // point must be exactly line.Left or line.Right, otherwise null is returned; which end
            // it is decides the direction searched. The parallel test runs before the layer test
            // here, the reverse of the isLeft overload, with the same outcome.
            if(!point.Equals(line.Left) && !point.Equals(line.Right)) return null;
            bool isLeft = point.Equals(line.Left);
            for(int i = 0; i < this.Count; i++) {
                if(this[i].IsParallel(line)) {
                    if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                        if(isLeft) {
                            if(this[i].Right.Equals(point)) return this[i];
                        } else {
                            if(this[i].Left.Equals(point)) return this[i];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 指定した座標値と一致する端点を持つ線属性を取得します
        /// </summary>
        /// <param name="left">座標値</param>
        /// <returns></returns>
        public LineObject SearchByLeft(System.Drawing.PointF left) {
            // Vertical lines are skipped, so only horizontal and inclined lines are compared by
            // their Left end. The first exact match is returned, otherwise null; the Bottom and
            // Top searches below skip horizontal lines instead.
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsVertical) {
                    if(this[i].Left.Equals(left)) return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性を取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="left">座標値</param>
        /// <returns></returns>
        public LineObject SearchByLeft(string[] layer, System.Drawing.PointF left) {
            // Same as above, limited to the listed layers.
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsVertical) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Left.Equals(left)) return this[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性を取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="left">座標値</param>
        /// <returns></returns>
        public LineObject SearchByLeft(string[] layer, System.Drawing.PointF left, bool isUpward) {
            // Only inclined lines whose IsUpward equals isUpward are considered, so horizontal and
            // vertical lines are both excluded here.
            for(int i = 0; i < this.Count; i++) {
                if(this[i].IsInclined && this[i].IsUpward == isUpward) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Left.Equals(left)) return this[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 指定した座標値と一致する端点を持つ線属性のINDEXを取得します
        /// </summary>
        /// <param name="left">座標値</param>
        /// <returns></returns>
        public int SearchIndexByLeft(System.Drawing.PointF left) {
            // Index counterparts of the SearchByLeft overloads, with the same filters, returning
            // -1 instead of null.
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsVertical) {
                    if(this[i].Left.Equals(left)) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性のINDEXを取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="left">座標値</param>
        /// <returns></returns>
        public int SearchIndexByLeft(string[] layer, System.Drawing.PointF left) {
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsVertical) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Left.Equals(left)) return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性のINDEXを取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="left">座標値</param>
        /// <returns></returns>
        public int SearchIndexByLeft(string[] layer, System.Drawing.PointF left, bool isUpward) {
            for(int i = 0; i < this.Count; i++) {
                if(this[i].IsInclined && this[i].IsUpward == isUpward) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Left.Equals(left)) return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定した座標値と一致する端点を持つ線属性を取得します
        /// </summary>
        /// <param name="right">座標値</param>
        /// <returns></returns>
        public LineObject SearchByRight(System.Drawing.PointF right) {
            // Mirror of SearchByLeft for the Right end: vertical lines are skipped and the first
            // exact match is returned.
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsVertical) {
                    if(this[i].Right.Equals(right)) return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性を取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="right">座標値</param>
        /// <returns></returns>
        public LineObject SearchByRight(string[] layer, System.Drawing.PointF right) {
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsVertical) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Right.Equals(right)) return this[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性を取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="right">座標値</param>
        /// <returns></returns>
        public LineObject SearchByRight(string[] layer, System.Drawing.PointF right, bool isUpward) {
            for(int i = 0; i < this.Count; i++) {
                if(this[i].IsInclined && this[i].IsUpward == isUpward) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Right.Equals(right)) return this[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 指定した座標値と一致する端点を持つ線属性のINDEXを取得します
        /// </summary>
        /// <param name="right">座標値</param>
        /// <returns></returns>
        public int SearchIndexByRight(System.Drawing.PointF right) {
            // Index counterparts of the SearchByRight overloads, returning -1 when no line
            // matches.
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsVertical) {
                    if(this[i].Right.Equals(right)) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性のINDEXを取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="right">座標値</param>
        /// <returns></returns>
        public int SearchIndexByRight(string[] layer, System.Drawing.PointF right) {
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsVertical) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Right.Equals(right)) return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性のINDEXを取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="right">座標値</param>
        /// <returns></returns>
        public int SearchIndexByRight(string[] layer, System.Drawing.PointF right, bool isUpward) {
            for(int i = 0; i < this.Count; i++) {
                if(this[i].IsInclined && this[i].IsUpward == isUpward) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Right.Equals(right)) return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定した座標値と一致する端点を持つ線属性を取得します
        /// </summary>
        /// <param name="bottom">座標値</param>
        /// <returns></returns>
        public LineObject SearchByBottom(System.Drawing.PointF bottom) {
            // Horizontal lines are skipped, so vertical and inclined lines are compared by their
            // Bottom end; the first exact match wins.
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsHorizontal) {
                    if(this[i].Bottom.Equals(bottom)) return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性を取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="bottom">座標値</param>
        /// <returns></returns>
        public LineObject SearchByBottom(string[] layer, System.Drawing.PointF bottom) {
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsHorizontal) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Bottom.Equals(bottom)) return this[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性を取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="bottom">座標値</param>
        /// <returns></returns>
        public LineObject SearchByBottom(string[] layer, System.Drawing.PointF bottom, bool isUpward) {
            // As in SearchByLeft with isUpward, only inclined lines of the chosen direction are
            // compared.
            for(int i = 0; i < this.Count; i++) {
                if(this[i].IsInclined && this[i].IsUpward == isUpward) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Bottom.Equals(bottom)) return this[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 指定した座標値と一致する端点を持つ線属性のINDEXを取得します
        /// </summary>
        /// <param name="bottom">座標値</param>
        /// <returns></returns>
        public int SearchIndexByBottom(System.Drawing.PointF bottom) {
            // Index counterparts of the SearchByBottom overloads, returning -1 when no line
            // matches.
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsHorizontal) {
                    if(this[i].Bottom.Equals(bottom)) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性のINDEXを取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="bottom">座標値</param>
        /// <returns></returns>
        public int SearchIndexByBottom(string[] layer, System.Drawing.PointF bottom) {
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsHorizontal) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Bottom.Equals(bottom)) return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性のINDEXを取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="bottom">座標値</param>
        /// <returns></returns>
        public int SearchIndexByBottom(string[] layer, System.Drawing.PointF bottom, bool isUpward) {
            for(int i = 0; i < this.Count; i++) {
                if(this[i].IsInclined && this[i].IsUpward == isUpward) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Bottom.Equals(bottom)) return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定した座標値と一致する端点を持つ線属性を取得します
        /// </summary>
        /// <param name="top">座標値</param>
        /// <returns></returns>
        public LineObject SearchByTop(System.Drawing.PointF top) {
            // Top counterpart of SearchByBottom: horizontal lines are skipped and the first exact
            // match on Top is returned.
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsHorizontal) {
                    if(this[i].Top.Equals(top)) return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性を取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="top">座標値</param>
        /// <returns></returns>
        public LineObject SearchByTop(string[] layer, System.Drawing.PointF top) {
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsHorizontal) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Top.Equals(top)) return this[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性を取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="top">座標値</param>
        /// <returns></returns>
        public LineObject SearchByTop(string[] layer, System.Drawing.PointF top, bool isUpward) {
            for(int i = 0; i < this.Count; i++) {
                if(this[i].IsInclined && this[i].IsUpward == isUpward) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Top.Equals(top)) return this[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 指定した座標値と一致する端点を持つ線属性のINDEXを取得します
        /// </summary>
        /// <param name="top">座標値</param>
        /// <returns></returns>
        public int SearchIndexByTop(System.Drawing.PointF top) {
            // Index counterparts of the SearchByTop overloads, returning -1 when no line matches.
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsHorizontal) {
                    if(this[i].Top.Equals(top)) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性のINDEXを取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="top">座標値</param>
        /// <returns></returns>
        public int SearchIndexByTop(string[] layer, System.Drawing.PointF top) {
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].IsHorizontal) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Top.Equals(top)) return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾚｲﾔで、且つ指定した座標値と一致する端点を持つ線属性のINDEXを取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名</param>
        /// <param name="top">座標値</param>
        /// <returns></returns>
        public int SearchIndexByTop(string[] layer, System.Drawing.PointF top, bool isUpward) {
            for(int i = 0; i < this.Count; i++) {
                if(this[i].IsInclined && this[i].IsUpward == isUpward) {
                    for(int j = 0; j < layer.Length; j++) {
                        if(this[i].Layer == layer[j] && this[i].Top.Equals(top)) return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 指定したﾚｲﾔの重複している線属性を検索して最初に見つかったINDEXを取得します
        /// </summary>
        /// <param name="layer">ﾚｲﾔ名の配列</param>
        /// <returns>重複していない場合は-1</returns>
        public int OverlappedIndex(string[] layer) {
            // Scans pairs i < j in which both lines are in the listed layers and returns j, the
            // later index of the first overlapping pair, or -1 when none overlap. Work grows with
            // the square of Count.
            for(int i = 0; i < this.Count; i++) {
                bool isLayer = false;
                for(int j = 0; j < layer.Length; j++) {
                    if(this[i].Layer == layer[j]) {
                        isLayer = true;
                        break;
                    }
                }
                if(isLayer) {
                    for(int j = i + 1; j < this.Count; j++) {
                        isLayer = false;
                        for(int k = 0; k < layer.Length; k++) {
                            if(this[j].Layer == layer[k]) {
                                isLayer = true;
                                break;
                            }
                        }
                        if(isLayer) {
                            // Identical endpoints, in either order, count as an overlap.
                            if(this[j].Start.Equals(this[i].Start) && this[j].End.Equals(this[i].End)
                                || this[j].Start.Equals(this[i].End) && this[j].End.Equals(this[i].Start)) return j;

                            // Pairs with equal IsHorizontal values count when either line contains
                            // an end of the other, ends excluded; a horizontal and a
                            // non-horizontal line count only with identical endpoints. Example:
                            // (0,0)-(10,0) and (5,0)-(15,0) overlap because (5,0) lies inside the
                            // first.
                            if(this[i].IsHorizontal == this[j].IsHorizontal) {
                                System.Drawing.PointF p = this[j].Start;
                                System.Drawing.PointF q = this[j].End;
                                if(this[i].Contains(p, false) || this[i].Contains(q, false)) return j;
                                p = this[i].Start;
                                q = this[i].End;
                                if(this[j].Contains(p, false) || this[j].Contains(q, false)) return j;
                            }
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 線属性に指定した名前ﾌﾟﾛﾊﾟﾃｨと値一致するﾃﾞｰﾀを取得します
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Lines GetSameNameLines(string name) {
            // Gives the same result as SearchByName(string).
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Name == name) lines.AddFound(this[i]);
            }
            return lines;
        }

        /// <summary>
        /// 同一ﾚｲﾔの線属性に指定した名前ﾌﾟﾛﾊﾟﾃｨと値一致するﾃﾞｰﾀを取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public Lines GetSameNameLines(string[] layer, string name) {
            // Enumerable.Contains keeps each line at most once, even if layer repeats a name.
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(this[i].Name == name) lines.AddFound(this[i]);
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔの線属性と同一線上に存在する線属性を取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public Lines GetOnSameLines(string[] layer, LineObject line) {
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(!this[i].Equals(line)) {
                        LineObject compLine = this[i];
                        if(!line.IsVertical) {
                            // For a non-vertical line, a candidate is kept when the slopes from
                            // line.Start to the candidate's start and to its end both equal line's
                            // own slope exactly. Example: line (0,0)-(2,2) has v = 1; a candidate
                            // (3,3)-(5,5) gives s = 1 and e = 1 and is kept, while (3,4)-(5,5)
                            // gives s = 4/3 and is not.
                            float s = (compLine.Sy - line.Sy) / (compLine.Sx - line.Sx);
                            float e = (compLine.Ey - line.Sy) / (compLine.Ex - line.Sx);
                            float v = (line.Ey - line.Sy) / (line.Ex - line.Sx);
                            if(s == v && e == v) lines.AddFound(compLine);
                        } else {
                            // For a vertical line, the candidate must have the same start and end
                            // X as line.
                            if(compLine.Sx == line.Sx && compLine.Ex == line.Ex) lines.AddFound(compLine);
                        }
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔの左側にある線属性を取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public Lines GetLeftLines(string[] layer, LineObject line) {
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(!this[i].Equals(line)) {
                        LineObject compLine = this[i];
                        if(line.IsHorizontal) {
                            // For a horizontal reference, the candidate must have the same start
                            // and end Y, and both of its X values must be at or left of
                            // line.Left.X. Touching counts, so a candidate ending exactly at
                            // line.Left.X is kept.
                            if(compLine.Sy == line.Sy && compLine.Ey == line.Ey) {
                                if(compLine.Sx <= line.Left.X && compLine.Ex <= line.Left.X) lines.AddFound(compLine);
                            }
                        } else if(line.IsVertical) {
                            // For a vertical reference, the candidate must have the same X, and
                            // both of its Y values must be at or below line.Bottom.Y.
                            if(compLine.Sx == line.Sx && compLine.Ex == line.Ex) {
                                if(compLine.Sy <= line.Bottom.Y && compLine.Ey <= line.Bottom.Y) lines.AddFound(compLine);
                            }
                        } else {
                            // For an inclined reference, collinearity is tested as in
                            // GetOnSameLines, and then both candidate X values must be at or left
                            // of line.Left.X.
                            float s = (compLine.Sy - line.Sy) / (compLine.Sx - line.Sx);
                            float e = (compLine.Ey - line.Sy) / (compLine.Ex - line.Sx);
                            float v = (line.Ey - line.Sy) / (line.Ex - line.Sx);
                            if(s == v && e == v) {
                                if(compLine.Sx <= line.Left.X && compLine.Ex <= line.Left.X) lines.AddFound(compLine);
                            }
                        }
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定したﾚｲﾔの右側にある線属性を取得します
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public Lines GetRightLines(string[] layer, LineObject line) {
            Lines lines = new Lines();
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layer, this[i].Layer)) {
                    if(!this[i].Equals(line)) {
                        LineObject compLine = this[i];
                        // Mirror of GetLeftLines: X values must be at or right of line.Right.X,
                        // or, for a vertical line, Y values at or above line.Top.Y.
                        if(line.IsHorizontal) {
                            if(compLine.Sy == line.Sy && compLine.Ey == line.Ey) {
                                if(compLine.Sx >= line.Right.X && compLine.Ex >= line.Right.X) lines.AddFound(compLine);
                            }
                        } else if(line.IsVertical) {
                            if(compLine.Sx == line.Sx && compLine.Ex == line.Ex) {
                                if(compLine.Sy >= line.Top.Y && compLine.Ey >= line.Top.Y) lines.AddFound(compLine);
                            }
                        } else {
                            float s = (compLine.Sy - line.Sy) / (compLine.Sx - line.Sx);
                            float e = (compLine.Ey - line.Sy) / (compLine.Ex - line.Sx);
                            float v = (line.Ey - line.Sy) / (line.Ex - line.Sx);
                            if(s == v && e == v) {
                                if(compLine.Sx >= line.Right.X && compLine.Ex >= line.Right.X) lines.AddFound(compLine);
                            }
                        }
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 指定した線属性に対して平行でかつ至近にある線属性を取得します
        /// </summary>
        /// <param name="layers">ﾚｲﾔ名</param>
        /// <param name="line"></param>
        /// <returns></returns>
        public LineObject GetNearParallelLine(string[] layers, LineObject line) {
            // Among lines in the listed layers that pass IsParallel, the one with the smallest
            // DrawingPanel.GetDistanceFromLtoL distance wins. Ties keep the earlier line, and null
            // is returned when none is parallel.
            LineObject par = null;
            float max = float.MaxValue;
            for(int i = 0; i < this.Count; i++) {
                if(System.Linq.Enumerable.Contains(layers, this[i].Layer)) {
                    if(this[i].IsParallel(line)) {
                        float distance = DrawingPanel.GetDistanceFromLtoL(this[i], line);
                        if(distance < max) {
                            max = distance;
                            par = this[i];
                        }
                    }
                }
            }
            return par;
        }

        /// <summary>
        /// 指定した線属性に対して平行でかつ至近にある線属性を取得します
        /// </summary>
        /// <param name="layers">ﾚｲﾔ名</param>
        /// <param name="line"></param>
        /// <returns></returns>
        public LineObject[] GetNearParallelLines(string[] layers, LineObject line) {
            // Returns two slots, either possibly null: slot 0 for the nearest qualifying line on
            // the lower or left side, slot 1 for the nearest on the other side. line itself is
            // excluded. A candidate qualifies only if it is parallel and IsDuplicate of line
            // shifted by their distance in either direction.
            LineObject[] lines = new LineObject[2];
            float upperMax = float.MaxValue;
            float lowerMax = float.MaxValue;

            float angle = line.GetAngle(line.Left);
            for(int i = 0; i < this.Count; i++) {
                if(!this[i].Equals(line) && System.Linq.Enumerable.Contains(layers, this[i].Layer)) {
                    if(this[i].IsParallel(line)) {
                        float distance = DrawingPanel.GetDistanceFromLtoL(this[i], line);
                        LineObject upper = line.GetTranslated(-distance);
                        LineObject lower = line.GetTranslated(distance);
                        if(this[i].IsDuplicate(upper) || this[i].IsDuplicate(lower)) {
                            // Lines whose absolute GetAngle is at most 45 are split by Ymin,
                            // steeper ones by Xmin. Example for a horizontal line at y = 10: a
                            // qualifying line at y = 4 has the smaller Ymin and goes to slot 0,
                            // one at y = 13 goes to slot 1, and each slot keeps the nearest line
                            // on its side.
                            if(System.Math.Abs(angle) <= 45f) {
                                if(this[i].Ymin < line.Ymin) { //対象線がセットした線より下
                                    if(distance < upperMax) {
                                        lines[0] = this[i];
                                        upperMax = distance;
                                    }
                                } else {
                                    if(distance < lowerMax) {
                                        lines[1] = this[i];
                                        lowerMax = distance;
                                    }
                                }
                            } else {
                                if(this[i].Xmin < line.Xmin) { //対象線がセットした線より左
                                    if(distance < upperMax) {
                                        lines[0] = this[i];
                                        upperMax = distance;
                                    }
                                } else {
                                    if(distance < lowerMax) {
                                        lines[1] = this[i];
                                        lowerMax = distance;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 全ﾃﾞｰﾀ線からの最上段のY座標値を取得します
        /// </summary>
        /// <returns></returns>
        public float GetTop() {
            // Highest Y among all start and end points, or float.MinValue for an empty collection.
            // Example: (0,1)-(4,7) and (2,-3)-(2,5) give top 7; GetBottom gives -3, GetLeft 0 and
            // GetRight 4.
            float top = float.MinValue;
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Sy > top) top = this[i].Sy;
                if(this[i].Ey > top) top = this[i].Ey;
            }
            return top;
        }

        /// <summary>
        /// 全ﾃﾞｰﾀ線からの最下段のY座標値を取得します
        /// </summary>
        /// <returns></returns>
        public float GetBottom() {
            // Unlike Ymin, this rescans the current endpoints, so it reflects moves and removals;
            // it returns float.MaxValue when the collection is empty.
            float bottom = float.MaxValue;
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Sy < bottom) bottom = this[i].Sy;
                if(this[i].Ey < bottom) bottom = this[i].Ey;
            }
            return bottom;
        }

        /// <summary>
        /// 全ﾃﾞｰﾀ線からの最右段のX座標値を取得します
        /// </summary>
        /// <returns></returns>
        public float GetRight() {
            float right = float.MinValue;
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Sx > right) right = this[i].Sx;
                if(this[i].Ex > right) right = this[i].Ex;
            }
            return right;
        }

        /// <summary>
        /// 全ﾃﾞｰﾀ線からの最左段のX座標値を取得します
        /// </summary>
        /// <returns></returns>
        public float GetLeft() {
            float left = float.MaxValue;
            for(int i = 0; i < this.Count; i++) {
                if(this[i].Sx < left) left = this[i].Sx;
                if(this[i].Ex < left) left = this[i].Ex;
            }
            return left;
        }

        /// <summary>
        /// 現在のﾃﾞｰﾀを複製します
        /// </summary>
        public Lines Clone() {
            // The new collection starts from the same defaults. Its constructor bypasses the Color
            // and Width setters, so StartColor, EndColor, StartWidth and EndWidth are copied
            // separately below. Event listeners, RestrainChange, ExcludedLayers and the
            // collection's own Visible and Enabled are not carried over.
            Lines newLines = new Lines(m_Color, m_Width, m_Style, m_Layer);
            newLines.Thickness = m_Thickness;
            newLines.IsFill = m_IsFill;
            newLines.FillColor = m_FillColor;
            // ExtLeftTopLength and ExtRightBottomLength are not copied for the collection.
            // Hatching settings are not copied at the collection level.
            newLines.ExtLeftLength = m_ExtLeftLength;
            newLines.ExtRightLength = m_ExtRightLength;
            newLines.MaxLength = m_MaxLength;
            newLines.MinLength = m_MinLength;
            newLines.StartShape = m_StartShape;
            newLines.EndShape = m_EndShape;
            newLines.StartSize = m_StartSize;
            newLines.EndSize = m_EndSize;
            newLines.StartColor = m_StartColor;
            newLines.EndColor = m_EndColor;
            newLines.StartFill = m_StartFill;
            newLines.EndFill = m_EndFill;
            newLines.StartWidth = m_StartWidth;
            newLines.EndWidth = m_EndWidth;
            newLines.StartStyle = m_StartStyle;
            newLines.EndStyle = m_EndStyle;
            // Each member is rebuilt with the same attribute list as Copy, without an offset, and
            // added through Add, so the clone subscribes to its own lines and computes its own
            // bounds. As in Copy, attributes outside that list, such as each line's hatching
            // settings and Id, are not taken from the source.
            for(int i = 0; i < this.Count; i++) {
                LineObject source = (LineObject)this.List[i];
                LineObject line = new LineObject(source.Start, source.End, source.Name, source.Color, source.Width,
                                                                source.Style, source.Layer, source.Visible, source.Enabled);
                line.RealWidth = source.RealWidth;
                line.Location = source.Location;
                line.Thickness = source.Thickness;
                line.IsFill = source.IsFill;
                line.FillColor = source.FillColor;
                line.ExtLeftTopLength = source.ExtLeftTopLength;
                line.ExtRightBottomLength = source.ExtRightBottomLength;
                line.ExtLeftLength = source.ExtLeftLength;
                line.ExtRightLength = source.ExtRightLength;
                line.StartShape = source.StartShape;
                line.EndShape = source.EndShape;
                line.StartSize = source.StartSize;
                line.EndSize = source.EndSize;
                line.StartColor = source.StartColor;
                line.EndColor = source.EndColor;
                line.StartFill = source.StartFill;
                line.EndFill = source.EndFill;
                line.StartWidth = source.StartWidth;
                line.EndWidth = source.EndWidth;
                line.StartStyle = source.StartStyle;
                line.EndStyle = source.EndStyle;
                line.ShowMarker = source.ShowMarker;
                line.LeftTopMarker = source.LeftTopMarker;
                line.MarkerColor = source.MarkerColor;
                line.MarkerWidth = source.MarkerWidth;
                for(int j = 0; j < source.Opens.Count; j++) {
                    line.Opens.Add(source.Opens[j]);
                }
                line.Tag = source.Tag;
                line.SubLayer = source.SubLayer;
                line.Locked = source.Locked;
                line.Info = source.Info.Clone();
                newLines.Add(line);
            }
            return newLines;
        }

        /// <summary>
        /// Linesのﾃﾞｰﾀをﾘｽﾄで返します
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.List<LineObject> ToList() {
            // Returns a new list in collection order. Adding to or removing from it leaves this
            // collection unchanged, though the LineObject instances are shared.
            System.Collections.Generic.List<LineObject> list = new System.Collections.Generic.List<LineObject>();
            for(int i = 0; i < this.Count; i++) {
                list.Add((LineObject)this.List[i]);
            }
            return list;
        }

        /// <summary>
        /// LinesのﾃﾞｰﾀをDataTableで返します
        /// isArgb trueのときはArgb値として出力
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetProperties(bool isArgb = false) {
            // Builds one row per line, with one column per exported attribute. Index is the line's
            // position in this collection, which GetOpens and GetInfo use as well, so the three
            // tables can be joined on it.
            System.Data.DataTable data = new System.Data.DataTable("Line");
            System.Data.DataColumn column = null;
            try {
                column = new System.Data.DataColumn("Index", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Id", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("SX", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("SY", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("EX", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("EY", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Name", typeof(string));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Color", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("LineWidth", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("RealWidth", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("LineStyle", typeof(System.Drawing.Drawing2D.DashStyle));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Layer", typeof(string));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("SubLayer", typeof(string));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Tag", typeof(string));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Location", typeof(string));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Thickness", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("IsFill", typeof(bool));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("FillColor", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("IsHatching", typeof(bool));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("HatchingStyle", typeof(System.Drawing.Drawing2D.HatchStyle));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("HatchingForeColor", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("HatchingBackColor", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("ExtLeftTopLength", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("ExtRightBottomLength", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("ExtLeftLength", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("ExtRightLength", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("StartShape", typeof(string));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("EndShape", typeof(string));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("StartWidth", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("EndWidth", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("StartHeight", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("EndHeight", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("StartColor", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("EndColor", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("StartFill", typeof(bool));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("EndFill", typeof(bool));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("StartLineWidth", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("EndLineWidth", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("StartStyle", typeof(System.Drawing.Drawing2D.DashStyle));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("EndStyle", typeof(System.Drawing.Drawing2D.DashStyle));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("ShowMarker", typeof(bool));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("LeftTopMarker", typeof(bool));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("MarkerColor", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("MarkerWidth", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Locked", typeof(bool));
                data.Columns.Add(column);

                for(int i = 0; i < this.Count; i++) {
                    LineObject line = this[i];
                    // HighLight is cleared on every line, including lines then skipped as
                    // excluded, so calling this export changes that display state.
                    if(line.HighLight) line.HighLight = false;
                    bool isExcluded = false;
                    // Lines whose Layer equals an ExcludedLayers entry exactly get no row, which
                    // leaves gaps in the Index sequence.
                    if(m_ExcludedLayers != null) {
                        for(int j = 0; j < m_ExcludedLayers.Length; j++) {
                            if(line.Layer == m_ExcludedLayers[j]) {
                                isExcluded = true;
                                break;
                            }
                        }
                    }
                    if(!isExcluded) {
                        System.Data.DataRow row = data.NewRow();
                        row["Index"] = i;
                        row["Id"] = line.Id;
                        row["SX"] = line.Start.X;
                        row["SY"] = line.Start.Y;
                        row["EX"] = line.End.X;
                        row["EY"] = line.End.Y;
                        row["Name"] = line.Name;
                        if(!isArgb) {
                            // ToWin32 packs red, green and blue into one integer and drops alpha;
                            // ToArgb keeps alpha. Example: opaque red gives 255 through ToWin32
                            // and -65536 (0xFFFF0000) through ToArgb, so anyone reading the table
                            // must know which form isArgb chose.
                            row["Color"] = System.Drawing.ColorTranslator.ToWin32(line.Color);
                            row["FillColor"] = System.Drawing.ColorTranslator.ToWin32(line.FillColor);
                            row["HatchingForeColor"] = System.Drawing.ColorTranslator.ToWin32(line.HatchingForeColor);
                            row["HatchingBackColor"] = System.Drawing.ColorTranslator.ToWin32(line.HatchingBackColor);
                            row["StartColor"] = System.Drawing.ColorTranslator.ToWin32(line.StartColor);
                            row["EndColor"] = System.Drawing.ColorTranslator.ToWin32(line.EndColor);
                            row["MarkerColor"] = System.Drawing.ColorTranslator.ToWin32(line.MarkerColor);
                        } else {
                            row["Color"] = line.Color.ToArgb();
                            row["FillColor"] = line.FillColor.ToArgb();
                            row["HatchingForeColor"] = line.HatchingForeColor.ToArgb();
                            row["HatchingBackColor"] = line.HatchingBackColor.ToArgb();
                            row["StartColor"] = line.StartColor.ToArgb();
                            row["EndColor"] = line.EndColor.ToArgb();
                            row["MarkerColor"] = line.MarkerColor.ToArgb();
                        }
                        row["LineWidth"] = line.Width;
                        row["RealWidth"] = line.RealWidth;
                        row["LineStyle"] = line.Style;
                        row["Layer"] = line.Layer;
                        row["SubLayer"] = line.SubLayer;
                        row["Tag"] = line.Tag;
                        row["Location"] = line.Location;
                        row["Thickness"] = line.Thickness;
                        row["IsFill"] = line.IsFill;
                        row["IsHatching"] = line.IsHatching;
                        row["HatchingStyle"] = line.HatchingStyle;
                        row["ExtLeftTopLength"] = line.ExtLeftTopLength;
                        row["ExtRightBottomLength"] = line.ExtRightBottomLength;
                        row["ExtLeftLength"] = line.ExtLeftLength;
                        row["ExtRightLength"] = line.ExtRightLength;
                        // Shapes are written as the enum member's name, not its number.
                        row["StartShape"] = line.StartShape.ToString();
                        row["EndShape"] = line.EndShape.ToString();
                        // The StartWidth and EndWidth columns hold the shape sizes' widths, while
                        // the StartWidth and EndWidth properties (outline widths) go to
                        // StartLineWidth and EndLineWidth.
                        row["StartWidth"] = line.StartSize.Width;
                        row["EndWidth"] = line.EndSize.Width;
                        row["StartHeight"] = line.StartSize.Height;
                        row["EndHeight"] = line.EndSize.Height;
                        row["StartFill"] = line.StartFill;
                        row["EndFill"] = line.EndFill;
                        row["StartLineWidth"] = line.StartWidth;
                        row["EndLineWidth"] = line.EndWidth;
                        row["StartStyle"] = line.StartStyle;
                        row["EndStyle"] = line.EndStyle;
                        row["ShowMarker"] = line.ShowMarker;
                        row["LeftTopMarker"] = line.LeftTopMarker;
                        row["MarkerWidth"] = line.MarkerWidth;
                        row["Locked"] = line.Locked;
                        data.Rows.Add(row);
                    }
                }
                return data;
            } catch(System.Exception ex) {
                // Any failure while building the table is rethrown as ConvertDataTableException
                // with the message and the class name, and no partial table is returned.
                throw new ConvertDataTableException(ex.Message, m_ClassName);
            } finally {
                if(column != null) column.Dispose();
            }
        }

        /// <summary>
        /// 線ﾃﾞｰﾀの開口ﾃﾞｰﾀをDataTableで返します
        /// isArgb trueのときはArgb値として出力
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetOpens(bool isArgb = false) {
            System.Data.DataTable data = new System.Data.DataTable("LineOpens");
            System.Data.DataColumn column = null;
            try {
                column = new System.Data.DataColumn("Index", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("OpenIndex", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Name", typeof(string));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Tag", typeof(string));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Start", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Length", typeof(float));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Thickness", typeof(float));
                data.Columns.Add(column);              
                column = new System.Data.DataColumn("ShowCrossLine", typeof(bool));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("IsFill", typeof(bool));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Color", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("FillColor", typeof(int));
                data.Columns.Add(column);
                // One row per opening: Index is the owning line's position and OpenIndex its
                // position in that line's Opens. Lines without openings add no rows, and
                // ExcludedLayers is not consulted.
                for(int i = 0; i < this.Count; i++) {
                    for(int j = 0; j < this[i].Opens.Count; j++) {
                        OpenObject open = this[i].Opens[j];
                        System.Data.DataRow row = data.NewRow();
                        row["Index"] = i;
                        row["OpenIndex"] = j;
                        row["Name"] = open.Name;
                        row["Tag"] = open.Tag;
                        row["Start"] = open.Start;
                        row["Length"] = open.Length;
                        row["Thickness"] = open.Thickness;                      
                        row["ShowCrossLine"] = open.ShowCrossLine;
                        row["IsFill"] = open.IsFill;
                        // Uses the same two color encodings as GetProperties, chosen by isArgb.
                        if(!isArgb) {
                            row["Color"] = System.Drawing.ColorTranslator.ToWin32(open.Color);
                            row["FillColor"] = System.Drawing.ColorTranslator.ToWin32(open.FillColor);
                        }
                        else {
                            row["Color"] = open.Color.ToArgb();
                            row["FillColor"] = open.FillColor.ToArgb();
                        }
                        data.Rows.Add(row);
                    }
                }
                return data;
            } catch(System.Exception ex) {
                throw new ConvertDataTableException(ex.Message, m_ClassName);
            } finally {
                if(column != null) column.Dispose();
            }
        }

        /// <summary>
        /// 線ﾃﾞｰﾀのInfoをDataTableで返します
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetInfo() {
            System.Data.DataTable data = new System.Data.DataTable("LineInfo");
            System.Data.DataColumn column = null;
            try {
                column = new System.Data.DataColumn("Index", typeof(int));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Key", typeof(object));
                data.Columns.Add(column);
                column = new System.Data.DataColumn("Value", typeof(object));
                data.Columns.Add(column);
                // One row per entry in each line's Info table. Hashtable enumeration order is
                // unspecified, so the rows for one line may come in any order. The object-typed
                // Key and Value columns accept any stored type.
                for(int i = 0; i < this.Count; i++) {
                    System.Collections.Hashtable info = this[i].Info;
                    foreach(System.Collections.DictionaryEntry ent in info) {
                        System.Data.DataRow row = data.NewRow();
                        row["Index"] = i;
                        row["Key"] = ent.Key;
                        row["Value"] = ent.Value;
                        data.Rows.Add(row);
                    }
                }
                return data;
            } catch(System.Exception ex) {
                throw new ConvertDataTableException(ex.Message, m_ClassName);
            } finally {
                if(column != null) column.Dispose();
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// データ変更前イベントを発生させる
        /// </summary>
        protected virtual void OnBeforeChange() {
            // With RestrainChange set, this does nothing, which also mutes BeforeChange forwarded
            // from member lines. Listeners get the collection as sender and EventArgs.Empty, with
            // no hint of which line or operation caused the event.
            if(m_RestrainChange) return;
            if(this.BeforeChange != null) this.BeforeChange(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// データ変更後イベントを発生させる
        /// </summary>
        protected virtual void OnChanged() {
            // Follows the same rule as OnBeforeChange: muted by RestrainChange, with the
            // collection as sender and empty arguments.
            if(m_RestrainChange) return;
            if(this.Changed != null) this.Changed(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// レイヤ状態変更後イベントを発生させる
        /// </summary>
        protected virtual void OnLayerStatusChanged() {
            // Not affected by RestrainChange; raised by the Visible setter and by the Show and
            // Hide methods that track isChanged.
            if(this.LayerStatusChanged != null) this.LayerStatusChanged(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// 線属性の変更前イベントの実行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeforeDataChange(object sender, System.EventArgs e) {
            // Forwards a member line's BeforeDataChange. The line passed as sender is dropped, and
            // listeners see the collection instead.
            this.OnBeforeChange();
        }

        /// <summary>
        /// 線属性の変更後イベントの実行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataChanged(object sender, System.EventArgs e) {
            // Forwards DataChanged the same way. Only lines put in through the Add overloads,
            // which Copy, Clone, AddLines and Divided use, are wired to these handlers; lines
            // placed with AddFound or the index setter are not.
            this.OnChanged();
        }
        #endregion
    }
}
