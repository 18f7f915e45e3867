/*
 * Keeps an ordered collection of LineObject guide and outline lines, supplies the default color,
 * width, dash style and layer to lines it builds from coordinates, and answers geometric queries
 * over them: crossings, nearest lines, neighbours, enclosing rectangles and extremes. Edits to the
 * list go through OnBeforeChange and OnChanged, and Add also subscribes to each line's own
 * data-change events so that edits made directly on a line surface as the collection's
 * BeforeChange and Changed. While m_RestrainChange is true, both of those events are silenced.
 * Visibility changes raise LayerStatusChanged separately. GetProperties and GetInfo flatten the
 * lines into DataTables whose Index column maps each row back to a collection position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace SYRALIO
{
    /// <summary>
    /// 補助線及び郭線集合オブジェクトクラス
    /// </summary>
    public class BaseLines : CollectionBase
    {
        #region フィールド定義

        /// <summary>
        /// Returned by ClassName and passed to every InvalidIndexException and
        /// ConvertDataTableException this class throws.
        /// </summary>
        private const string m_ClassName = "BaseLines";
        /// <summary>
        /// The default color, width and dash style in these three fields are given only to lines
        /// built by the coordinate Add overloads; a LineObject passed in ready-made keeps its own
        /// style.
        /// </summary>
        private Color m_Color = Color.Black;
        private float m_Width = 1.0f;
        private DashStyle m_Style = DashStyle.DashDot;
        /// <summary>
        /// Layer given to lines built by the coordinate Add overloads; the Clear, Lock, ShowLayer
        /// and SearchByLayer overloads filter on the lines' own Layer values, not on this field.
        /// </summary>
        private string m_Layer = "BaseLine";
        /// <summary>
        /// Default text font created at size 9; the five-argument constructor and Add(start, end,
        /// name, font) replace this reference, and Clone passes it on to the copy.
        /// </summary>
        private Font m_Font = new Font("ＭＳ ゴシック", 9);
        private Color m_FontColor = Color.Black;
        private bool m_ShowName = true;
        private bool m_Visible = true;
        private bool m_Enabled = true;
        /// <summary>
        /// Layers skipped by GetProperties; null means no layer is excluded, and the names are
        /// compared case-sensitively.
        /// </summary>
        private string[] m_ExcludedLayers = null;
        /// <summary>
        /// When true, OnBeforeChange and OnChanged return without raising events;
        /// OnLayerStatusChanged ignores this flag.
        /// </summary>
        private bool m_RestrainChange = false;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// BaseLinesコンストラクタ
        /// </summary>
        public BaseLines() {}

        /// <summary>
        /// BaseLinesコンストラクタ
        /// </summary>
        /// <param name="color">補助線の色</param>
        /// <param name="width">補助線の幅</param>
        /// <param name="style">補助線の線種</param>
        /// <param name="font">文字のﾌｫﾝﾄ</param>
        /// <param name="fontColor">文字の色</param>
        public BaseLines(Color color, float width, DashStyle style, Font font, Color fontColor) {
            // The Font is stored by reference, so the caller and this collection share one Font
            // object.
            m_Color = color;
            m_Width = width;
            m_Style = style;
            m_Font = font;
            m_FontColor = fontColor;
        }

        /// <summary>
        /// BaseLinesコンストラクタ
        /// </summary>
        /// <param name="color">補助線の色</param>
        /// <param name="width">補助線の太さ</param>
        /// <param name="style">補助線の線種</param>
        public BaseLines(Color color, float width, DashStyle style) {
            // Font, font color and the flags keep their field defaults in this overload.
            m_Color = color;
            m_Width = width;
            m_Style = style;
        }

        #endregion

        #region イベント定義

        /// <summary>
        /// 変更前に発生するイベント
        /// </summary>
        public event System.EventHandler BeforeChange;

        /// <summary>
        /// 変更後に発生するイベント
        /// </summary>
        public event System.EventHandler Changed;

        /// <summary>
        /// 表示状態変化後に発生するイベント
        /// </summary>
        public event System.EventHandler LayerStatusChanged;

        #endregion

        #region プロパティ

        /// <summary>
        /// 指定したインデックスにある要素を取得または設定します。
        /// </summary>
        /// <param name="index">補助線ｺﾚｸｼｮﾝの索引</param>
        /// <returns>線ｵﾌﾞｼﾞｪｸﾄ</returns>
        public LineObject this[int index] {
            // The cast throws InvalidCastException if a non-LineObject was placed in the
            // underlying list, and an out-of-range index throws ArgumentOutOfRangeException from
            // the list rather than InvalidIndexException.
            get { return (LineObject)(this.List[index]); }
            set {
                // Replacing an item raises BeforeChange and Changed, but unlike Add it does not
                // subscribe to the new line's data-change events.
                this.OnBeforeChange();
                this.List[index] = value;
                this.OnChanged();
            }
        }

        /// <summary>
        /// 指定した名前を持つアイテムにアクセスします（Getting）または名前を設定します（Setting）。
        /// </summary>
        /// <param name="name">name属性値</param>
        /// <returns>LineObject</returns>
        public LineObject this[string name] {
            get {
                // Linear search with case-sensitive string equality; the first match wins and null
                // is returned when no line has the name.
                for (int i = 0; i < this.Count; i++) {
                    if (this[i].Name == name) return this[i];
                }
                return null;
            }
            set {
                // Every line with a matching Name is replaced, not just the first; the loop keeps
                // going after a replacement and tests the new value's Name at the same index.
                for (int i = 0; i < this.Count; i++) {
                    if (this[i].Name == name) {
                        this.OnBeforeChange();
                        // This goes through the int indexer, which raises its own BeforeChange and
                        // Changed pair inside the outer pair raised here.
                        this[i] = value;
                        this.OnChanged();
                    }
                }
            }
        }

        /// <summary>
        /// ｸﾗｽ名
        /// </summary>
        public string ClassName {
            get { return m_ClassName; }
        }

        /// <summary>
        /// 補助線の色
        /// </summary>
        public Color Color {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>
        /// 補助線の太さ
        /// </summary>
        public float Width {
            get { return m_Width; }
            set { m_Width = value; }
        }

        /// <summary>
        /// 補助線の線種
        /// </summary>
        public DashStyle Style {
            get { return m_Style; }
            set { m_Style = value; }
        }

        /// <summary>
        /// 補助線及び郭線のﾚｲﾔｰ名
        /// </summary>
        public string Layer {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        /// <summary>
        /// 文字のﾌｫﾝﾄ
        /// </summary>
        public Font Font {
            get { return m_Font; }
            set { m_Font = value; }
        }

        /// <summary>
        /// 文字の色
        /// </summary>
        public Color FontColor {
            get { return m_FontColor; }
            set { m_FontColor = value; }
        }

        /// <summary>
        /// 補助線の名前の表示有無
        /// </summary>
        public bool ShowName {
            get { return m_ShowName; }
            set {
                // Pushes the flag onto the lines present now; lines added later keep whatever
                // ShowName they already have.
                m_ShowName = value;
                for (int i = 0; i < this.Count; i++) {
                    this[i].ShowName = value;
                }
            }
        }

        /// <summary>
        /// 検索除外レイヤー名
        /// </summary>
        public string[] ExcludedLayers {
            get { return m_ExcludedLayers; }
            set { m_ExcludedLayers = value; }
        }

        /// <summary>
        /// 変更抑制
        /// </summary>
        public bool RestrainChange {
            // Write-only; Move also sets and clears the same field internally.
            set { m_RestrainChange = value; }
        }

        /// <summary>
        /// 表示可否
        /// </summary>
        public bool Visible {
            get { return m_Visible; }
            set {
                // Every current line takes the new visibility, and LayerStatusChanged is raised
                // even when the collection is empty, unlike ShowLayer and HideLayer.
                m_Visible = value;
                for (int i = 0; i < this.Count; i++) {
                    this[i].Visible = value;
                }
                this.OnLayerStatusChanged();
            }
        }

        /// <summary>
        /// 編集可否
        /// </summary>
        public bool Enabled {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        #endregion

        #region パブリック関数

        /// <summary>
        /// 要素の追加
        /// </summary>
        /// <param name="line">線ｵﾌﾞｼﾞｪｸﾄ</param>
        public void Add(LineObject line) {
            // Both events fire even for a null line, since the null check comes only after the
            // list has been updated.
            this.OnBeforeChange();
            this.List.Add(line);
            this.OnChanged();
            // Subscribing lets later edits to the line itself be relayed through BeforeDataChange
            // and DataChanged as this collection's BeforeChange and Changed.
            if (line != null) {
                line.BeforeDataChange += new EventHandler(this.BeforeDataChange);
                line.DataChanged += new EventHandler(this.DataChanged);
            }
        }

        /// <summary>
        /// 要素の追加
        /// </summary>
        /// <param name="start">始点座標(ｷｬﾝﾊﾞｽ上)</param>
        /// <param name="end">終点座標(ｷｬﾝﾊﾞｽ上)</param>
        /// <param name="name">補助線の名前</param>
        /// <param name="font">文字のﾌｫﾝﾄ</param>
        public void Add(PointF start, PointF end, string name, Font font) {
            // The new line takes the collection's current default color, width, style and layer.
            LineObject newLine = new LineObject(start, end, name, m_Color, m_Width, m_Style, m_Layer);
            this.OnBeforeChange();
            // Besides adding the line, this overload replaces the collection-wide font with the
            // one given.
            m_Font = font;
            this.List.Add(newLine);
            this.OnChanged();
            if (newLine != null) {
                newLine.BeforeDataChange += new EventHandler(this.BeforeDataChange);
                newLine.DataChanged += new EventHandler(this.DataChanged);
            }
        }

        /// <summary>
        /// 要素の追加
        /// </summary>
        /// <param name="start">始点座標(ｷｬﾝﾊﾞｽ上)</param>
        /// <param name="end">終点座標(ｷｬﾝﾊﾞｽ上)</param>
        /// <param name="name">補助線の名前</param>
        public void Add(PointF start, PointF end, string name) {
            // Same as the font overload except that the collection font is left unchanged.
            LineObject newLine = new LineObject(start, end, name, m_Color, m_Width, m_Style, m_Layer);
            this.OnBeforeChange();
            this.List.Add(newLine);
            this.OnChanged();
            if (newLine != null) {
                newLine.BeforeDataChange += new EventHandler(this.BeforeDataChange);
                newLine.DataChanged += new EventHandler(this.DataChanged);
            }
        }

        /// <summary>
        /// 要素の追加
        /// </summary>
        /// <param name="start">始点座標(ｷｬﾝﾊﾞｽ上)</param>
        /// <param name="end">終点座標(ｷｬﾝﾊﾞｽ上)</param>
        public void Add(PointF start, PointF end) {
            // The line gets an empty name, so the hasName filters elsewhere in this class skip it
            // as an unnamed line.
            LineObject newLine = new LineObject(start, end, string.Empty, m_Color, m_Width, m_Style, m_Layer);
            this.OnBeforeChange();
            this.List.Add(newLine);
            this.OnChanged();
            if (newLine != null) {
                newLine.BeforeDataChange += new EventHandler(this.BeforeDataChange);
                newLine.DataChanged += new EventHandler(this.DataChanged);
            }
        }

        /// <summary>
        /// 補助線をｺﾚｸｼｮﾝに追加する
        /// </summary>
        /// <param name="baseLines"></param>
        public void AddLines(BaseLines baseLines) {
            // Each line is added by reference, not copied, so it can belong to both collections,
            // and every Add raises its own BeforeChange/Changed pair. A null baseLines throws
            // NullReferenceException.
            for (int i = 0; i < baseLines.Count; i++) {
                LineObject tmpLine = baseLines[i];
                this.Add(tmpLine);
            }
        }

        /// <summary>
        /// 補助線をｺﾚｸｼｮﾝに追加する
        /// </summary>
        /// <param name="baseLines"></param>
        public void AddLines(List<LineObject> baseLines) {
            // Same as the BaseLines overload: lines are shared by reference and each Add raises
            // its own events.
            for (int i = 0; i < baseLines.Count; i++) {
                LineObject tmpLine = baseLines[i];
                this.Add(tmpLine);
            }
        }

        /// <summary>
        /// 要素を移動
        /// </summary>
        /// <param name="index">移動する線ｵﾌﾞｼﾞｪｸﾄのcollection.Index</param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Move(int index, float x, float y) {
            // Offsets both endpoints by (x, y); for example Start (10,20), End (30,20) moved by
            // (5,-5) becomes (15,15) to (35,15).
            if (0 <= index && index < Count) {
                LineObject rect = (LineObject)this.List[index];
                // The collection raises no BeforeChange or Changed of its own here; any events
                // come only from the line's data-change events if its Start setter raises them.
                rect.Start = new PointF(rect.Start.X + x, rect.Start.Y + y);
                // m_RestrainChange is true only while End is assigned, so any events the line
                // relays during that assignment are not re-raised by this collection; the Start
                // assignment above is not covered.
                m_RestrainChange = true;
                rect.End = new PointF(rect.End.X + x, rect.End.Y + y);
                m_RestrainChange = false;
            } else {
                // A negative index or one at or past Count ends up here.
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// 要素を複写
        /// </summary>
        /// <param name="index">複写する線ｵﾌﾞｼﾞｪｸﾄのcollection.Index</param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Copy(int index, float x, float y) {
            // Builds a new line offset by (x, y) from the source, with the same name, style,
            // layer, Tag and Locked, and appends it through Add so that events fire and handlers
            // are attached.
            if (0 <= index && index < Count) {
                LineObject obj = (LineObject)this.List[index];
                PointF start = new PointF(obj.Start.X + x, obj.Start.Y + y);
                PointF end = new PointF(obj.End.X + x, obj.End.Y + y);
                // Only the listed properties are carried over; Visible, Enabled, arrow shapes and
                // fill come from the LineObject constructor, unlike Clone, which copies them
                // explicitly.
                LineObject line = new LineObject(start, end, obj.Name,
                                        obj.Color, obj.Width, obj.Style, obj.Layer);
                line.Tag = obj.Tag;
                line.Locked = obj.Locked;
                // Info is cloned so the copy does not share its dictionary object with the source.
                line.Info = obj.Info.Clone();
                this.Add(line);
            } else {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// 要素を複写
        /// </summary>
        /// <param name="index">複写する線ｵﾌﾞｼﾞｪｸﾄのcollection.Index</param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="name">複写後の名前</param>
        public void Copy(int index, float x, float y, string name) {
            // Identical to the other Copy overload except that the copy takes the given name
            // instead of the source's.
            if (0 <= index && index < Count) {
                LineObject obj = (LineObject)this.List[index];
                PointF start = new PointF(obj.Start.X + x, obj.Start.Y + y);
                PointF end = new PointF(obj.End.X + x, obj.End.Y + y);
                LineObject line = new LineObject(start, end, name,
                                        obj.Color, obj.Width, obj.Style, obj.Layer);
                line.Tag = obj.Tag;
                line.Locked = obj.Locked;
                line.Info = obj.Info.Clone();
                this.Add(line);
            } else {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// 要素の削除
        /// </summary>
        /// <param name="index">削除する線ｵﾌﾞｼﾞｪｸﾄのcollection.Index</param>
        public void Remove(int index) {
            // The removed line keeps the handlers that Add attached; nothing here unsubscribes
            // them.
            if (0 <= index && index < Count) {
                this.OnBeforeChange();
                this.List.RemoveAt(index);
                this.OnChanged();
            } else {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// 要素の削除
        /// </summary>
        /// <param name="baseLine">削除する線ｵﾌﾞｼﾞｪｸﾄ</param>
        public void Remove(LineObject baseLine) {
            // An absent or null line is ignored silently and raises no events, unlike Remove(int),
            // which throws.
            if (this.List.Contains(baseLine)) {
                this.OnBeforeChange();
                this.List.Remove(baseLine);
                this.OnChanged();
            }
        }

        /// <summary>
        /// 指定ﾚｲﾔｰ内の全要素を削除
        /// </summary>
        public void Clear(string layer) {
            // Walks backwards so each RemoveAt leaves the indices still to be visited unchanged;
            // the layer match is case-sensitive, and every removal raises its own event pair.
            for (int i = this.Count - 1; i >= 0; i--) {
                if (this[i].Layer == layer) this.Remove(i);
            }
        }

        /// <summary>
        /// 指定ﾚｲﾔｰ群内の全要素を削除
        /// </summary>
        public void Clear(string[] layer) {
            // Same backward walk with a set of layers; a null array throws ArgumentNullException
            // from Enumerable.Contains.
            for (int i = this.Count - 1; i >= 0; i--) {
                if (layer.Contains(this[i].Layer)) this.Remove(i);
            }
        }

        /// <summary>
        /// 存在有無確認
        /// </summary>
        /// <param name="baseLine">線ｵﾌﾞｼﾞｪｸﾄ</param>
        /// <returns>ﾌﾗｸﾞ</returns>
        public bool Contains(LineObject baseLine) {
            // Uses the list's Equals-based lookup, so an overridden LineObject.Equals decides what
            // counts as contained.
            return this.List.Contains(baseLine);
        }

        /// <summary>
        /// 指定した要素を検索し、見つかった場合はコレクション内のインデックスを取得
        /// </summary>
        /// <param name="baseLine">線ｵﾌﾞｼﾞｪｸﾄ</param>
        /// <returns>collection.Index(見つからない場合は-1)</returns>
        public int IndexOf(LineObject baseLine) {
            // Returns the first index whose line Equals the argument, or -1; this matches what
            // List.IndexOf would return.
            for (int i = 0; i < this.Count; i++) {
                if (((LineObject)(this.List[i])).Equals(baseLine)) return i;
            }
            return -1;
        }

        /// <summary>
        /// 補助線ﾚｲﾔｰを表示
        /// </summary>
        public void ShowLayer() {
            // Sets every line visible but leaves m_Visible unchanged.
            bool changed = false;
            for (int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)(this.List[i]);
                line.Visible = true;
                // changed becomes true as soon as any line exists, so LayerStatusChanged is raised
                // for any non-empty collection and never for an empty one.
                changed = true;
            }
            if (changed) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 対象の補助線ﾚｲﾔｰを表示
        /// </summary>
        /// <param name="layer">ﾚｲﾔｰ名</param>
        public void ShowLayer(string layer) {
            bool changed = false;
            for (int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)(this.List[i]);
                // The layer match ignores case through ToUpper, unlike Clear and SearchByLayer; a
                // line with a null Layer, or a null argument, throws NullReferenceException.
                if (line.Layer.ToUpper() == layer.ToUpper()) {
                    line.Visible = true;
                    changed = true;
                }
            }
            if (changed) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 補助線ﾚｲﾔｰを非表示
        /// </summary>
        public void HideLayer() {
            // Mirror of ShowLayer(): hides every line, leaves m_Visible unchanged, and raises
            // LayerStatusChanged only if at least one line exists.
            bool changed = false;
            for (int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)(this.List[i]);
                line.Visible = false;
                changed = true;
            }
            if (changed) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 対象の補助線ﾚｲﾔｰを非表示
        /// </summary>
        /// <param name="layer">ﾚｲﾔｰ名</param>
        public void HideLayer(string layer) {
            // Case-insensitive layer match as in ShowLayer(string); the event is raised only when
            // at least one line matched.
            bool changed = false;
            for (int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)(this.List[i]);
                if (line.Layer.ToUpper() == layer.ToUpper()) {
                    line.Visible = false;
                    changed = true;
                }
            }
            if (changed) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 編集可否を設定
        /// </summary>
        /// <param name="enabled">編集可否</param>
        public void SetEnabled(bool enabled) {
            // Changes only the lines; m_Enabled and the Enabled property stay as they were.
            for (int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)(this.List[i]);
                line.Enabled = enabled;
            }
        }

        /// <summary>
        /// 編集可否を設定
        /// </summary>
        /// <param name="enabled">編集可否</param>
        /// <param name="noName">対象は名前のない補助線のみ</param>
        public void SetEnabled(bool enabled, bool noName) {
            for (int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)(this.List[i]);
                // With noName true, only lines whose Name equals string.Empty are changed; a null
                // Name does not count as empty here.
                if (noName) {
                    if (line.Name == string.Empty) line.Enabled = enabled;
                } else {
                    line.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// 編集可否を設定
        /// </summary>
        /// <param name="layer">対象ﾚｲﾔｰ名</param>
        /// <param name="enabled">編集可否</param>
        public void SetEnabled(string layer, bool enabled) {
            for (int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)(this.List[i]);
                // An empty layer string acts as a wildcard for every line; any other value is
                // matched case-insensitively, and a null layer throws on ToUpper.
                if (layer == string.Empty || line.Layer.ToUpper() == layer.ToUpper())
                    line.Enabled = enabled;
            }
        }

        /// <summary>
        /// 全補助線をﾛｯｸ
        /// </summary>
        public void Lock() {
            // Sets Locked on every current line; the collection keeps no lock state of its own, so
            // lines added later are not locked.
            for (int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)(this.List[i]);
                line.Locked = true;
            }
        }

        /// <summary>
        /// 指定ﾚｲﾔｰの補助線をﾛｯｸ
        /// </summary>
        /// <param name="layer">ﾚｲﾔｰ名</param>
        public void Lock(string layer) {
            for (int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)(this.List[i]);
                // Case-insensitive layer match, as in ShowLayer(string).
                if (line.Layer.ToUpper() == layer.ToUpper()) line.Locked = true;
            }
        }

        /// <summary>
        /// 全補助線のﾛｯｸを解除
        /// </summary>
        public void UnLock() {
            for (int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)(this.List[i]);
                line.Locked = false;
            }
        }

        /// <summary>
        /// 指定ﾚｲﾔｰの補助線のﾛｯｸを解除
        /// </summary>
        /// <param name="layer">ﾚｲﾔｰ名</param>
        public void UnLock(string layer) {
            for (int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)(this.List[i]);
                // Clears Locked only on lines whose layer matches without regard to case; other
                // lines keep their lock state.
                if (line.Layer.ToUpper() == layer.ToUpper()) line.Locked = false;
            }
        }

        /// <summary>
        /// 重なっているﾗｲﾝを取得
        /// </summary>
        /// <param name="line">比較対象のﾗｲﾝ</param>
        /// <returns>重なっているﾗｲﾝ</returns>
        public LineObject GetOverlapped(LineObject line) {
            // Returns the first line, in collection order, whose Contains(line, false) is true, or
            // null; if the argument is itself in the collection and contains itself, it can return
            // itself.
            for (int i = 0; i < this.Count; i++) {
                if (this[i].Contains(line, false)) return this[i];
            }
            return null;
        }

        /// <summary>
        /// 重なっているﾗｲﾝを検索
        /// </summary>
        /// <returns>重なっているﾗｲﾝのcollection.Index(見つからない場合は-1)</returns>
        public int OverlappedIndex() {
            // Compares each pair i < j exactly once and returns j, the later index of the first
            // duplicate pair found, or -1.
            for (int i = 0; i < (this.Count - 1); i++) {
                for (int j = (i + 1); j < this.Count; j++) {
                    // Endpoints are compared with exact float equality in either direction; for
                    // example (0,0)-(10,0) at index 0 and (10,0)-(0,0) at index 3 match.
                    if ((this[i].Start == this[j].Start && this[i].End == this[j].End)
                    || (this[i].Start == this[j].End && this[i].End == this[j].Start)) {
                        // A geometric match counts only when Name and Layer are also equal, both
                        // compared case-sensitively.
                        if (this[i].Name == this[j].Name && this[i].Layer == this[j].Layer) return j;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 交差ﾗｲﾝ群の取得
        /// </summary>
        /// <param name="line">指定ﾗｲﾝ</param>
        /// <returns>交差ﾗｲﾝ群</returns>
        public Lines GetCrossed(LineObject line) {
            // Collects every line for which HasCrossPoint(line, false, false) is true; an empty
            // Lines is returned when none qualify.
            Lines lines = new Lines();
            for (int i = 0; i < this.Count; i++) {
                LineObject compare = this[i];
                if (compare.HasCrossPoint(line, false, false)) lines.AddFound(compare);
            }
            return lines;
        }

        /// <summary>
        /// 交差ﾗｲﾝ群の取得
        /// </summary>
        /// <param name="line">指定ﾗｲﾝ</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>交差ﾗｲﾝ群</returns>
        public Lines GetCrossed(LineObject line, bool hasName) {
            Lines lines = new Lines();
            for (int i = 0; i < this.Count; i++) {
                LineObject compare = this[i];
                // With hasName true, unnamed lines are skipped before the crossing test is made.
                if (hasName && compare.Name == string.Empty) continue;
                if (compare.HasCrossPoint(line, false, false)) lines.AddFound(compare);
            }
            return lines;
        }

        /// <summary>
        /// 交差ﾗｲﾝ群の取得
        /// </summary>
        /// <param name="layers">検索対象のﾚｲﾔｰ群</param>
        /// <param name="line">指定ﾗｲﾝ</param>
        /// <returns>交差ﾗｲﾝ群</returns>
        public Lines GetCrossed(string[] layers, LineObject line) {
            Lines lines = new Lines();
            for (int i = 0; i < this.Count; i++) {
                LineObject compare = this[i];
                // Only lines whose layer appears in layers, compared case-sensitively, are tested;
                // a null array throws.
                if (layers.Contains(compare.Layer)) {
                    if (compare.HasCrossPoint(line, false, false)) lines.AddFound(compare);
                }
            }
            return lines;
        }

        /// <summary>
        /// 交差点群を検索
        /// </summary>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>交差点群</returns>
        public List<PointF> GetCrossPoints(bool hasName) {
            List<PointF> pts = new List<PointF>();

            //補助線を縦と横に分ける
            List<LineObject> hLines = this.GetHorizontals(hasName);
            // Inclined lines belong to neither list, so their crossings are never reported here.
            List<LineObject> vLines = this.GetVerticals(hasName);

            // Every horizontal/vertical pair is tried, so the cost is the product of the two
            // counts; 3 horizontals and 4 verticals give 12 GetCrossPoint calls.
            for (int h = 0; h < hLines.Count; h++) {
                for (int v = 0; v < vLines.Count; v++) {
                    PointF pt = vLines[v].GetCrossPoint(hLines[h], false);
                    // float.Equals, unlike ==, treats NaN as equal to NaN, so this drops any
                    // result whose X is NaN; only X is tested here, whereas the other overloads
                    // test both coordinates.
                    if (!pt.X.Equals(float.NaN)) pts.Add(pt);
                }
            }

            return pts;
        }

        /// <summary>
        /// 交点群を検索
        /// </summary>
        /// <param name="line">ﾗｲﾝ</param>
        /// <returns>交点</returns>
        public List<PointF> GetCrossPoints(LineObject line) {
            List<PointF> pts = new List<PointF>();

            // The argument is crossed with every line, including itself if it is in the
            // collection, and the results keep collection order.
            for (int i = 0; i < this.Count; i++) {
                LineObject compare = this[i];
                PointF pt = line.GetCrossPoint(compare, false);
                // A point is kept only if neither coordinate is NaN.
                if (!pt.X.Equals(float.NaN) && !pt.Y.Equals(float.NaN)) pts.Add(pt);
            }

            return pts;
        }

        /// <summary>
        /// 交点群を検索
        /// </summary>
        /// <param name="line">ﾗｲﾝ</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>交点</returns>
        public List<PointF> GetCrossPoints(LineObject line, bool hasName) {
            List<PointF> pts = new List<PointF>();

            for (int i = 0; i < this.Count; i++) {
                LineObject compare = this[i];
                // Unnamed lines are skipped when hasName is true; otherwise the method is the same
                // as the single-argument overload.
                if (hasName && compare.Name == string.Empty) continue;
                PointF pt = line.GetCrossPoint(compare, false);
                if (!pt.X.Equals(float.NaN) && !pt.Y.Equals(float.NaN)) pts.Add(pt);
            }

            return pts;
        }

        /// <summary>
        /// ﾃﾞｰﾀの検索(ﾚｲﾔｰ)
        /// </summary>
        /// <param name="layer">ﾚｲﾔｰ名</param>
        /// <returns>線群</returns>
        public Lines SearchByLayer(string layer) {
            // Exact, case-sensitive layer comparison; an empty result is returned when nothing
            // matches.
            Lines lines = new Lines();
            for (int i = 0; i < this.Count; i++) {
                LineObject line = this[i];
                if (line.Layer == layer) lines.AddFound(line);
            }
            return lines;
        }

        /// <summary>
        /// ﾃﾞｰﾀの検索(ﾚｲﾔｰ)
        /// </summary>
        /// <param name="layers">ﾚｲﾔｰ集合名</param>
        /// <returns>補助線群</returns>
        public Lines SearchByLayer(string[] layers) {
            Lines lines = new Lines();
            // Runs one single-layer search per array entry, in array order, so results are grouped
            // by the order of layers; a name listed twice makes its lines pass through AddFound
            // twice.
            for (int i = 0; i < layers.Length; i++) {
                foreach (LineObject found in this.SearchByLayer(layers[i])) lines.AddFound(found);
            }
            return lines;
        }

        /// <summary>
        /// ﾃﾞｰﾀの検索(ﾚｲﾔｰ)
        /// </summary>
        /// <param name="layer">ﾚｲﾔｰ名</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線群</returns>
        public Lines SearchByLayer(string layer, bool hasName) {
            Lines lines = new Lines();
            for (int i = 0; i < this.Count; i++) {
                LineObject line = this[i];
                // The hasName filter runs before the layer test, so unnamed lines never reach it
                // when only named lines are wanted.
                if (hasName && line.Name == string.Empty) continue;
                if (line.Layer == layer) lines.AddFound(line);
            }
            return lines;
        }

        /// <summary>
        /// ﾃﾞｰﾀの検索(ﾚｲﾔｰ)
        /// </summary>
        /// <param name="layers">ﾚｲﾔｰ集合名</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線群</returns>
        public Lines SearchByLayer(string[] layers, bool hasName) {
            Lines lines = new Lines();
            for (int i = 0; i < layers.Length; i++) {
                // Delegates each layer to the filtered single-layer overload and merges the
                // results in array order.
                foreach (LineObject found in this.SearchByLayer(layers[i], hasName)) lines.AddFound(found);
            }
            return lines;
        }

        /// <summary>
        /// ﾃﾞｰﾀの検索(name属性)
        /// </summary>
        /// <param name="name">name属性値</param>
        /// <returns>補助線</returns>
        public LineObject SearchByName(string name) {
            // Returns the first line whose name matches exactly, or null; unlike the string
            // indexer it never replaces anything.
            for (int i = 0; i < this.Count; i++) {
                LineObject line = this[i];
                if (line.Name == name) {
                    return line;
                }
            }
            return null;
        }

        /// <summary>
        /// ﾃﾞｰﾀの検索(tag属性)
        /// </summary>
        /// <param name="tag">tag属性値</param>
        /// <returns>補助線</returns>
        public LineObject SearchByTag(string tag) {
            for (int i = 0; i < this.Count; i++) {
                LineObject line = this[i];
                // First match by exact Tag equality, or null if none matches.
                if (line.Tag == tag) {
                    return line;
                }
            }
            return null;
        }

        /// <summary>
        /// ﾃﾞｰﾀの検索(tag属性)
        /// </summary>
        /// <param name="tag">tag属性値</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線</returns>
        public LineObject SearchByTag(string tag, bool hasName) {
            for (int i = 0; i < this.Count; i++) {
                LineObject line = this[i];
                // Unnamed lines are skipped before the Tag comparison when hasName is true.
                if (hasName && line.Name == string.Empty) continue;
                if (line.Tag == tag) {
                    return line;
                }
            }
            return null;
        }

        /// <summary>
        /// ﾃﾞｰﾀの検索(座標)
        /// </summary>
        /// <param name="isHorizontal">yの検索か</param>
        /// <param name="point">座標</param>
        /// <returns>補助線</returns>
        public LineObject SearchByPoint(bool isHorizontal, PointF point) {
            for (int i = 0; i < this.Count; i++) {
                if (isHorizontal) {
                    // Only the start coordinate is compared, with exact float equality, and
                    // orientation is not checked, so an inclined line whose Sy equals point.Y also
                    // matches.
                    if (this[i].Sy == point.Y) return this[i];
                } else {
                    if (this[i].Sx == point.X) return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// ﾃﾞｰﾀの検索(座標)
        /// </summary>
        /// <param name="isHorizontal">yの検索か</param>
        /// <param name="point">座標</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線</returns>
        public LineObject SearchByPoint(bool isHorizontal, PointF point, bool hasName) {
            for (int i = 0; i < this.Count; i++) {
                LineObject line = this[i];
                if (hasName && line.Name == string.Empty) continue;
                if (isHorizontal) {
                    // Unlike the two-argument overload, this checks orientation and asks the line
                    // whether it contains the point (Contains with true), so the point must lie on
                    // the line rather than just share a coordinate.
                    if (line.IsHorizontal && line.Contains(point, true)) return line;
                } else {
                    if (!line.IsHorizontal && line.Contains(point, true)) return line;
                }
            }
            return null;
        }

        /// <summary>
        /// 重複ﾃﾞｰﾀの検索(ﾗｲﾝ)
        /// </summary>
        /// <param name="line">対象とする補助線</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線</returns>
        public LineObject SearchDupplicated(LineObject line, bool hasName) {
            for (int i = 0; i < this.Count; i++) {
                // Parses as (hasName && Name not empty) || !hasName: every line is tested when
                // hasName is false, and only named lines when it is true.
                if (hasName && this[i].Name != string.Empty || (!hasName)) {
                    // Returns the first line in collection order whose IsDuplicate(line) is true;
                    // the argument itself can be returned if it is in the collection.
                    if (this[i].IsDuplicate(line)) return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 指定ﾗｲﾝの範囲内にある補助線群の検索
        /// </summary>
        /// <param name="line">水平又は垂直ﾗｲﾝでなくてはならない</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線群</returns>
        public Lines SearchByLineRange(LineObject line, bool hasName) {
            Lines res = new Lines();
            for (int i = 0; i < this.Count; i++) {
                if (hasName && this[i].Name != string.Empty || (!hasName)) {
                    // A horizontal probe selects vertical lines whose Sx lies between line.Left.X
                    // and line.Right.X inclusive; for a probe from x=10 to x=50, verticals at 10,
                    // 30 and 50 are all included.
                    if (line.IsHorizontal && this[i].IsVertical) {
                        if (line.Left.X <= this[i].Sx && this[i].Sx <= line.Right.X)
                            res.AddFound(this[i]);
                    } else if (line.IsVertical && this[i].IsHorizontal) {
                        // A vertical probe selects horizontal lines whose Sy lies between
                        // line.Bottom.Y and line.Top.Y inclusive. An inclined probe, or any line
                        // whose orientation matches the probe's, adds nothing.
                        if (line.Bottom.Y <= this[i].Sy && this[i].Sy <= line.Top.Y)
                            res.AddFound(this[i]);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// 隣接ﾃﾞｰﾀの検索
        /// </summary>
        /// <param name="baseLine">補助線</param>
        /// <param name="isLeftBottom">左や下に伸びる補助線なら真</param>
        /// <returns>補助線</returns>
        public LineObject SearchNeighbor(LineObject baseLine, bool isLeftBottom) {
            // Finds the nearest named line of the same orientation strictly on one side of
            // baseLine; null is returned if none exists.
            LineObject next = null;
            // Starting at float.MaxValue lets the first qualifying candidate always become the
            // current best.
            float nextDistanceMin = float.MaxValue;
            // 検索側でNameをもつ補助線に制限
            for (int i = 0; i < this.Count; i++) {
                LineObject line = this[i];
                // 同じ補助線であっても距離は0なので最小値が代入される
                if (!line.Equals(baseLine) && line.Name != string.Empty) {
                    // Horizontal lines are compared by Sy, vertical ones by Sx; inclined lines and
                    // lines of the other orientation are never candidates.
                    if (baseLine.IsHorizontal && line.IsHorizontal) { // y軸の距離を比較
                        if (isLeftBottom) {
                            // The strict inequality excludes lines at exactly the same coordinate;
                            // for example with base Sy 50 and candidates at 20, 40, 50 and 60,
                            // isLeftBottom picks 40 and the other direction picks 60.
                            if (line.Sy < baseLine.Sy) {
                                // Strict < means that among equally distant lines the first in
                                // collection order is kept.
                                if (baseLine.Sy - line.Sy < nextDistanceMin) {
                                    nextDistanceMin = baseLine.Sy - line.Sy;
                                    next = line;
                                }
                            }
                        } else {
                            if (line.Sy > baseLine.Sy) {
                                if (line.Sy - baseLine.Sy < nextDistanceMin) {
                                    nextDistanceMin = line.Sy - baseLine.Sy;
                                    next = line;
                                }
                            }
                        }
                    } else if (baseLine.IsVertical && line.IsVertical) { // x軸の距離を比較
                        if (isLeftBottom) {
                            if (line.Sx < baseLine.Sx) {
                                if (baseLine.Sx - line.Sx < nextDistanceMin) {
                                    nextDistanceMin = baseLine.Sx - line.Sx;
                                    next = line;
                                }
                            }
                        } else {
                            if (line.Sx > baseLine.Sx) {
                                if (line.Sx - baseLine.Sx < nextDistanceMin) {
                                    nextDistanceMin = line.Sx - baseLine.Sx;
                                    next = line;
                                }
                            }
                        }
                    }
                }
            }
            return next;
        }

        /// <summary>
        /// ﾗｲﾝに一番近い補助線を取得
        /// </summary>
        /// <param name="line">一番近い補助線を検索されるﾗｲﾝ</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線</returns>
        public LineObject SearchNearBaseline(LineObject line, bool hasName) {
            // Nearest line of the same orientation by absolute distance on either side; the
            // argument itself can be returned at distance 0 if it is in the collection.
            LineObject near = null;
            float nextDistanceMin = float.MaxValue;

            for (int i = 0; i < this.Count; i++) {
                LineObject compare = this[i];
                // Unnamed lines are skipped when hasName is true.
                if (hasName && compare.Name == string.Empty) continue;
                // Only Sy is compared for horizontals and only Sx for verticals; inclined lines
                // never match, so an inclined argument always yields null.
                if (compare.IsHorizontal && line.IsHorizontal) { // y軸の距離を比較
                        if (Math.Abs(compare.Sy - line.Sy) < nextDistanceMin) {
                            nextDistanceMin = Math.Abs(compare.Sy - line.Sy);
                            near = compare;
                        }   
                } else if (compare.IsVertical && line.IsVertical) { // x軸の距離を比較
                        if (Math.Abs(compare.Sx - line.Sx) < nextDistanceMin) {
                            nextDistanceMin = Math.Abs(compare.Sx - line.Sx);
                            near = compare;
                        }
                }
            }
            return near;
        }

        /// <summary>
        /// 指定座標を囲む４辺の補助線から矩形を取得
        /// </summary>
        /// <param name="point">基座標</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>矩形(４辺補助線滞在時)</returns>
        public RectangleObject GetRect(PointF point, bool hasName) {
            // どの方向に(足りなければ)どれだけ探索するか、大きさの指定
            LineObject line = new LineObject(new PointF(point.X - 100, point.Y), new PointF(point.X + 100, point.Y));
            // SearchNearBaseline reads only each probe's orientation and its Sy or Sx, so the ±100
            // extent makes the probes horizontal and vertical but does not bound the search
            // distance.
            LineObject row = new LineObject(new PointF(point.X, point.Y - 100), new PointF(point.X, point.Y + 100));
            // 周辺の補助線を検索
            LineObject lSide = this.SearchNearBaseline(line, true, hasName);
            // lSide and rSide are the nearest horizontals at or below and at or above point.Y;
            // bSide and tSide are the nearest verticals at or left of and at or right of point.X.
            LineObject rSide = this.SearchNearBaseline(line, false, hasName);
            LineObject bSide = this.SearchNearBaseline(row, true, hasName);
            LineObject tSide = this.SearchNearBaseline(row, false, hasName);
            // All four sides must exist; otherwise null is returned. A point lying exactly on a
            // line can select that line for both sides, which gives a zero width or height.
            if (lSide != null && rSide != null && bSide != null && tSide != null) {
                // The corner is where the upper horizontal (rSide) crosses the left vertical
                // (bSide); for point (50,50) with horizontals at Y 30 and 80 and verticals at X 10
                // and 90 this is (10,80).
                PointF start = rSide.GetCrossPoint(bSide, true);
                // Width is right X minus left X and height is upper Y minus lower Y; in the same
                // example the size is (80, 50).
                SizeF size = new SizeF(tSide.Sx - bSide.Sx, rSide.Sy - lSide.Sy);
                return new RectangleObject(start, size);
            }
            return null;
        }

        /// <summary>
        /// 指定線方向の横位置又は縦位置のﾗｲﾝに最も近い補助線を検索
        /// </summary>
        /// <param name="line">指定ﾗｲﾝ</param>
        /// <param name="isLeftBottom">位置(左下方向か=true)</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線</returns>
        public LineObject SearchNearBaseline(LineObject line, bool isLeftBottom, bool hasName) {
            // Same search as SearchNeighbor but with inclusive comparisons and no self-exclusion,
            // so a line at exactly the probe's coordinate, at distance 0, is returned first.
            LineObject near = null;
            float nextDistanceMin = float.MaxValue;
            
            for (int i = 0; i < this.Count; i++) {
                LineObject compare = this[i];
                if (hasName && compare.Name == string.Empty) continue;
                if (line.IsHorizontal && compare.IsHorizontal) { // y軸の距離を比較
                    if (isLeftBottom) {
                        // <= includes the probe's own coordinate; for a probe at Sy 50 and
                        // horizontals at 30, 50 and 80, the lower side gives 50, not 30.
                        if (compare.Sy <= line.Sy) {
                            if (line.Sy - compare.Sy < nextDistanceMin) {
                                near = compare;
                                nextDistanceMin = line.Sy - compare.Sy;
                            }
                        }
                    } else {
                        // >= likewise includes the probe's coordinate on the upper or right side,
                        // so both directions can return the same line.
                        if (compare.Sy >= line.Sy) {
                            if (compare.Sy - line.Sy < nextDistanceMin) {
                                near = compare;
                                nextDistanceMin = compare.Sy - line.Sy;
                            }
                        }
                    }
                    
                } else if (line.IsVertical && compare.IsVertical) { // x軸の距離を比較
                    if (isLeftBottom) {
                        if (compare.Sx <= line.Sx) {
                            if (line.Sx - compare.Sx < nextDistanceMin) {
                                near = compare;
                                nextDistanceMin = line.Sx - compare.Sx;
                            }
                        }
                    } else {
                        if (compare.Sx >= line.Sx) {
                            if (compare.Sx - line.Sx < nextDistanceMin) {
                                near = compare;
                                nextDistanceMin = compare.Sx - line.Sx;
                            }
                        }
                    }
                }
            }
            return near;
        }

        /// <summary>
        /// 指定した(水平 or 垂直)方向の指定座標値に一番近い補助線を取得
        /// </summary>
        /// <param name="v">指定座標値</param>
        /// <param name="isHorizontal">yを探していたら真</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線</returns>
        public LineObject SearchNearBaseline(float v, bool isHorizontal, bool hasName) {
            // Searches by a bare coordinate: Sy of horizontal lines or Sx of vertical lines, by
            // absolute distance; with v = 42 and horizontals at 40 and 45, the line at 40 is
            // returned.
            LineObject near = null;
            float nextDistanceMin = float.MaxValue;
            
            // GetHorizontals and GetVerticals apply the hasName filter, so inclined lines are
            // never candidates here; ties keep the earlier line.
            if (isHorizontal) {
                List<LineObject> lines = this.GetHorizontals(hasName);
                for (int i = 0; i < lines.Count; i++) {
                    float dis = Math.Abs(lines[i].Sy - v);
                    if (dis < nextDistanceMin) {
                        nextDistanceMin = dis;
                        near = lines[i];
                    }
                }
            } else {
                List<LineObject> lines = this.GetVerticals(hasName);
                for (int i = 0; i < lines.Count; i++) {
                    float dis = Math.Abs(lines[i].Sx - v);
                    if (dis < nextDistanceMin) {
                        nextDistanceMin = dis;
                        near = lines[i];
                    }
                }
            }
            return near;
        }

        /// <summary>
        /// 指定(水平 or 垂直)方向の指定座標値に一番近い補助線を取得
        /// </summary>
        /// <param name="point">指定座標</param>
        /// <param name="isHorizontal">yを探していたら真</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線</returns>
        public LineObject GetNearBaseline(PointF point, bool isHorizontal, bool hasName) {
            // Index 0 holds the nearest line that is not horizontal (by X) and index 1 the nearest
            // horizontal (by Y); either can be null.
            LineObject[] near = this.GetNearBaselines(point, hasName);
            // isHorizontal true selects the horizontal result measured against point.Y; false
            // selects the other, measured against point.X.
            if (isHorizontal) return near[1]; else return near[0];
            
        }

        /// <summary>
        /// 近辺の補助線群を取得
        /// </summary>
        /// <param name="point">基座標</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線</returns>
        public LineObject[] GetNearBaselines(PointF point, bool hasName) {
            LineObject near1 = null; //垂直方向で最も近い補助線
            LineObject near2 = null; //水平方向で最も近い補助線
            float nextDistanceMin1 = float.MaxValue;
            float nextDistanceMin2 = float.MaxValue;

            for (int i = 0; i < this.Count; i++) {
                LineObject line = this[i];
                if (hasName && line.Name == string.Empty) continue;
                // Every line that is not horizontal, inclined ones included, is measured by its Sx
                // in the else branch.
                if (line.IsHorizontal) {
                    if (Math.Abs(line.Sy - point.Y) < nextDistanceMin2) {
                        near2 = line;
                        nextDistanceMin2 = Math.Abs(line.Sy - point.Y);
                    }
                } else {
                    if (Math.Abs(line.Sx - point.X) < nextDistanceMin1) {
                        near1 = line;
                        nextDistanceMin1 = Math.Abs(line.Sx - point.X);
                    }
                }
            }
            return new LineObject[] { near1, near2 };
        }

        /// <summary>
        /// 始点ﾃﾞｰﾀから一番大きな値をもつ補助線を取得
        /// </summary>
        /// <param name="isVertical">保持する辺は垂直(=true)か</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線</returns>
        public LineObject GetMaxLine(bool isVertical, bool hasName) {
            // Starting at float.MinValue lets the first qualifying line take the lead; ties keep
            // the earlier line, and null is returned if none qualifies.
            float max = float.MinValue;
            LineObject maxLine = null;

            for (int i = 0; i < this.Count; i++) {
                if (hasName && this[i].Name != string.Empty || (!hasName)) {
                    // The non-vertical branch compares Start.Y of horizontal and inclined lines
                    // alike; the vertical branch compares Start.X.
                    if (!isVertical) { //水平
                        if (!this[i].IsVertical) {
                            if (this[i].Start.Y > max) {
                                max = this[i].Start.Y;
                                maxLine = this[i];
                            }
                        }
                    } else { //垂直
                        if (this[i].IsVertical) {
                            if (this[i].Start.X > max) {
                                max = this[i].Start.X;
                                maxLine = this[i];
                            }
                        }
                    }
                }
            }
            return maxLine;
        }

        /// <summary>
        /// 始点ﾃﾞｰﾀから一番小さな値をもつ補助線を取得
        /// </summary>
        /// <param name="isVertical">保持する辺は垂直(=true)か</param>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線</returns>
        public LineObject GetMinLine(bool isVertical, bool hasName) {
            // Mirror of GetMaxLine with the smallest start coordinate; for horizontals at Start.Y
            // 30, 10 and 20 the line at 10 is returned.
            float min = float.MaxValue;
            LineObject minLine = null;

            for (int i = 0; i < this.Count; i++) {
                if (hasName && this[i].Name != string.Empty || (!hasName)) {
                    if (!isVertical) { //水平
                        if (!this[i].IsVertical) {
                            if (this[i].Start.Y < min) {
                                min = this[i].Start.Y;
                                minLine = this[i];
                            }
                        }
                    } else { //垂直
                        if (this[i].IsVertical) {
                            if (this[i].Start.X < min) {
                                min = this[i].Start.X;
                                minLine = this[i];
                            }
                        }
                    }
                }
            }
            return minLine;
        }

        /// <summary>
        /// 水平補助線を取得
        /// </summary>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線群</returns>
        public List<LineObject> GetHorizontals(bool hasName) {
            List<LineObject> lines = new List<LineObject>();
            for (int i = 0; i < this.Count; i++) {
                if (hasName && this[i].Name == string.Empty) continue;
                // Candidates are kept in collection order; IsHorizontal is the only test after the
                // name filter.
                if (this[i].IsHorizontal) lines.Add(this[i]);
            }
            return lines;
        }

        /// <summary>
        /// 垂直補助線を検索
        /// </summary>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線群</returns>
        public List<LineObject> GetVerticals(bool hasName) {
            List<LineObject> lines = new List<LineObject>();
            for (int i = 0; i < this.Count; i++) {
                if (hasName && this[i].Name == string.Empty) continue;
                // Vertical lines in collection order, with the same name filter as GetHorizontals.
                if (this[i].IsVertical) lines.Add(this[i]);
            }
            return lines;
        }

        /// <summary>
        /// 斜補助線を検索
        /// </summary>
        /// <param name="hasName">対象は寸法線のみ</param>
        /// <returns>補助線群</returns>
        public List<LineObject> GetInclines(bool hasName) {
            List<LineObject> lines = new List<LineObject>();
            for (int i = 0; i < this.Count; i++) {
                if (hasName && this[i].Name == string.Empty) continue;
                // Lines for which IsInclined is true; these are the lines that the
                // horizontal/vertical searches above never consider.
                if (this[i].IsInclined) lines.Add(this[i]);
            }
            return lines;
        }

        /// <summary>
        /// 補助線集合をまるごとコピー
        /// </summary>
        /// <returns>BaseLines</returns>
        public BaseLines Clone() {
            // The copy shares the Font object, and its layer, visibility, enabled flag, excluded
            // layers and event subscribers start at their defaults instead of being copied.
            BaseLines retLines = new BaseLines(m_Color, m_Width, m_Style, m_Font, m_FontColor);
            // Set while the copy is still empty, so the ShowName setter touches no lines; each
            // line's own ShowName is copied below.
            retLines.ShowName = m_ShowName;
            for (int i = 0; i < this.Count; i++) {
                LineObject line = (LineObject)(this.List[i]);
                // Each line is rebuilt field by field, so the copy's lines are separate objects
                // from this collection's, though reference-typed values such as Tag are assigned
                // as they are.
                LineObject tmp = new LineObject(line.Start, line.End, line.Name,
                                            line.Color, line.Width, line.Style, line.Layer, line.Visible, line.Enabled);
                tmp.Location = line.Location;
                tmp.Thickness = line.Thickness;
                tmp.IsFill = line.IsFill;
                tmp.FillColor = line.FillColor;
                tmp.ExtLeftTopLength = line.ExtLeftTopLength;
                tmp.ExtRightBottomLength = line.ExtRightBottomLength;
                tmp.StartShape = line.StartShape;
                tmp.EndShape = line.EndShape;
                tmp.StartSize = line.StartSize;
                tmp.EndSize = line.EndSize;
                tmp.StartColor = line.StartColor;
                tmp.EndColor = line.EndColor;
                tmp.StartFill = line.StartFill;
                tmp.EndFill = line.EndFill;
                tmp.StartWidth = line.StartWidth;
                tmp.EndWidth = line.EndWidth;
                tmp.ShowName = line.ShowName;
                tmp.Tag = line.Tag;
                tmp.Locked = line.Locked;
                // Info is cloned so that changes to one collection's line info do not reach the
                // other's dictionary object.
                tmp.Info = line.Info.Clone();
                // Add raises the copy's events and subscribes it to each new line, so the clone
                // relays line edits just like the original.
                retLines.Add(tmp);
            }
            return retLines;
        }

        /// <summary>
        /// ﾃﾞｰﾀをListで返す
        /// </summary>
        /// <returns>List</returns>
        public List<LineObject> ToList() {
            // A new List holding the same line references; changing a line through it changes the
            // line here, but adding or removing items does not affect this collection.
            List<LineObject> retLines = new List<LineObject>();
            for (int i = 0; i < this.Count; i++) {
                retLines.Add((LineObject)(this.List[i]));
            }
            return retLines;
        }

        /// <summary>
        /// ﾌﾟﾛﾊﾟﾃｨ一覧をDataTableで抽出
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetProperties(bool isArgb = false) {
            // The table is built with 13 fixed columns; any failure while building it is rethrown
            // as ConvertDataTableException carrying the original message.
            DataTable retTbl = new DataTable("BaseLine");
            DataColumn retdataColumn = null;

            try {
                // Column1:Index
                retdataColumn = new DataColumn("Index", typeof(int));
                retTbl.Columns.Add(retdataColumn);
                // Column2:SX
                retdataColumn = new DataColumn("SX", typeof(float));
                retTbl.Columns.Add(retdataColumn);
                // Column3:SY
                retdataColumn = new DataColumn("SY", typeof(float));
                retTbl.Columns.Add(retdataColumn);
                // Column4:EX
                retdataColumn = new DataColumn("EX", typeof(float));
                retTbl.Columns.Add(retdataColumn);
                // Column5:EY
                retdataColumn = new DataColumn("EY", typeof(float));
                retTbl.Columns.Add(retdataColumn);
                // Column6:Name
                retdataColumn = new DataColumn("Name", typeof(string));
                retTbl.Columns.Add(retdataColumn);
                // Column7:Color
                retdataColumn = new DataColumn("Color", typeof(int));
                retTbl.Columns.Add(retdataColumn);
                // Column8:LineWidth
                retdataColumn = new DataColumn("LineWidth", typeof(float));
                retTbl.Columns.Add(retdataColumn);
                // Column9:LineStyle
                retdataColumn = new DataColumn("LineStyle", typeof(DashStyle));
                retTbl.Columns.Add(retdataColumn);
                // Column10:Layer
                retdataColumn = new DataColumn("Layer", typeof(string));
                retTbl.Columns.Add(retdataColumn);
                // Column11:Tag
                retdataColumn = new DataColumn("Tag", typeof(string));
                retTbl.Columns.Add(retdataColumn);
                // Column12:ShowName
                retdataColumn = new DataColumn("ShowName", typeof(bool));
                retTbl.Columns.Add(retdataColumn);
                // Column13:Locked
                retdataColumn = new DataColumn("Locked", typeof(bool));
                retTbl.Columns.Add(retdataColumn);

                // データを追加
                for (int i = 0; i < this.Count; i++) {
                    LineObject line = this[i];
                    // Producing the table has a side effect: any highlighted line is
                    // un-highlighted, including lines in excluded layers.
                    if (line.HighLight) line.HighLight = false;
                    bool excluded = false; //false=表示
                    // A null m_ExcludedLayers means nothing is excluded; otherwise the layer name
                    // must match exactly.
                    if (m_ExcludedLayers != null) {
                        for (int k = 0; k < m_ExcludedLayers.Length; k++) {
                            if (line.Layer == m_ExcludedLayers[k]) {
                                excluded = true;
                                break;
                            }
                        }
                    }
                    if (!excluded) {
                        DataRow dRow = retTbl.NewRow();
                        dRow["Index"] = i;
                        dRow["SX"] = line.Start.X;
                        dRow["SY"] = line.Start.Y;
                        dRow["EX"] = line.End.X;
                        dRow["EY"] = line.End.Y;
                        dRow["Name"] = line.Name;
                        // ToWin32 gives a 0x00BBGGRR value with no alpha, while ToArgb keeps
                        // alpha; Color.Red becomes 255 by default and -65536 when isArgb is true.
                        if (!isArgb) dRow["Color"] = ColorTranslator.ToWin32(line.Color); else dRow["Color"] = line.Color.ToArgb();
                        dRow["LineWidth"] = line.Width;
                        dRow["LineStyle"] = line.Style;
                        dRow["Layer"] = line.Layer;
                        dRow["Tag"] = line.Tag;
                        dRow["ShowName"] = line.ShowName;
                        dRow["Locked"] = line.Locked;
                        retTbl.Rows.Add(dRow);
                    }
                }
                return retTbl;
            } catch(Exception ex) {
                throw new ConvertDataTableException(ex.Message, m_ClassName);
            } finally {
                if (retdataColumn != null) retdataColumn.Dispose();
            }
        }

        /// <summary>
        /// 付加情報一覧をDataTableで抽出
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetInfo() {
            // One row per Info entry, keyed by collection index; a line with an empty Info adds no
            // rows, and rows follow the Hashtable's enumeration order.
            DataTable retTbl = new DataTable("BaseLineInfo");
            DataColumn retdataColumn = null;

            try {
                // Column1:Index
                retdataColumn = new DataColumn("Index", typeof(int));
                retTbl.Columns.Add(retdataColumn);
                // Column2:Key
                retdataColumn = new DataColumn("Key", typeof(object));
                retTbl.Columns.Add(retdataColumn);
                // Column3:Value
                retdataColumn = new DataColumn("Value", typeof(object));
                retTbl.Columns.Add(retdataColumn);

                // データを追加
                for (int i = 0; i < this.Count; i++) {
                    // A line whose Info is null throws here, and the exception is rethrown as
                    // ConvertDataTableException.
                    Hashtable ht = this[i].Info;
                    foreach (DictionaryEntry de in ht) {
                        DataRow dRow = retTbl.NewRow();
                        dRow["Index"] = i;
                        dRow["Key"] = de.Key;
                        dRow["Value"] = de.Value;
                        retTbl.Rows.Add(dRow);
                    }
                }
                return retTbl;
            } catch (Exception ex) {
                throw new ConvertDataTableException(ex.Message, m_ClassName);
            } finally {
                if (retdataColumn != null) retdataColumn.Dispose();
            }
        }

        #endregion

        #region プライベート関数

        /// <summary>
        /// 変更前に実行する事前処理
        /// </summary>
        protected virtual void OnBeforeChange() {
            // Shared gate for every edit path, including events relayed from lines, so setting the
            // suppression flag silences all of them.
            if (m_RestrainChange) return;
            if (BeforeChange != null) BeforeChange(this, EventArgs.Empty);
        }
        /// <summary>
        /// 変更後に実行する事後処理
        /// </summary>
        protected virtual void OnChanged() {
            // Same suppression rule as OnBeforeChange, so the two events are always silenced
            // together.
            if (m_RestrainChange) return;
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// 表示状態変化後に実行する事後処理
        /// </summary>
        protected virtual void OnLayerStatusChanged() {
            // Not gated by m_RestrainChange; visibility notices are raised even while change
            // events are suppressed.
            if (LayerStatusChanged != null) LayerStatusChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// ﾃﾞｰﾀ変更前ｲﾍﾞﾝﾄ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeforeDataChange(object sender, EventArgs e) {
            // Relays a line's BeforeDataChange as this collection's BeforeChange; the sender line
            // is not passed on, since the event carries this collection as sender.
            this.OnBeforeChange();
        }

        /// <summary>
        /// ﾃﾞｰﾀ変更後ｲﾍﾞﾝﾄ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataChanged(object sender, EventArgs e) {
            // Relays a line's DataChanged as this collection's Changed, subject to the same
            // suppression rule.
            this.OnChanged();
        }

        #endregion
    }
}
