/*
 * Keeps an ordered list of TableObject drawing tables on top of CollectionBase and wraps adding,
 * replacing and removing in a BeforeChange/Changed event pair that the RestrainChange flag can
 * silence. Each table passed to Add also has its own data-change events forwarded through that
 * same pair. Collection-wide text sizes and fonts are pushed to the current member tables when
 * set, while the other formatting values are only stored and carried over by Clone. Layer helpers
 * show, hide, enable, lock and find tables by layer name. Clone rebuilds every table, including
 * its added tables, one property at a time. The Get… methods flatten the collection into
 * DataTables that share an Index key, where added tables are numbered Count + 10 × owner position
 * + their own position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;

namespace SYRALIO {
    #region 図面表クラス
    /// <summary>
    /// 図面表クラス
    /// </summary>
    public class Tables : CollectionBase {

        #region クラス定数及び変数
        /// <summary>
        /// クラス名
        /// </summary>
        private const string m_ClassName = "Tables";

        /// <summary>
        /// 要素変更直前発生通知イベント
        /// </summary>
        public event EventHandler BeforeChange;
        /// <summary>
        /// 要素変更発生通知イベント
        /// </summary>
        public event EventHandler Changed;
        /// <summary>
        /// レイヤー状態変更通知イベント
        /// </summary>
        public event EventHandler LayerStatusChanged;

        /// <summary>
        /// 作成レイヤー(レイヤー名)
        /// </summary>
        private string m_Layer = string.Empty;
        /// <summary>
        /// 見出し文字列の配置位置配列
        /// </summary>
        private ContentAlignment[] m_HeaderTextAlign = null;
        /// <summary>
        /// 文字列の配置位置配列
        /// </summary>
        private ContentAlignment[] m_TextAlign = null;
        /// <summary>
        /// 線種
        /// </summary>
        private DashStyle m_Style = DashStyle.Solid;
        /// <summary>
        /// 線幅
        /// </summary>
        private float m_Width = 1;
        /// <summary>
        /// 線色
        /// </summary>
        private Color m_LineColor = Color.Black;
        /// <summary>
        /// 文字色
        /// </summary>
        private Color m_TextColor = Color.Black;
        /// <summary>
        /// 見出し文字高さ(A方向、B方向、ミリ単位)
        /// </summary>
        private SizeF m_HeaderTextSize = new SizeF(2.5f, 2.5f);
        /// <summary>
        /// 文字高さ(A方向、B方向、ミリ単位)
        /// </summary>
        private SizeF m_TextSize = new SizeF(2.5f, 2.5f);
        /// <summary>
        /// フォント
        /// </summary>
        private Font m_HeaderFont = new Font("ＭＳ ゴシック", 9);
        /// <summary>
        /// フォント
        /// </summary>
        private Font m_Font = new Font("ＭＳ ゴシック", 9);
        /// <summary>
        /// 除外レイヤー(文字列配列)
        /// </summary>
        private string[] m_ExcludedLayers = null;
        /// <summary>
        /// 表示状態
        /// </summary>
        private bool m_Visible = true;
        /// <summary>
        /// 状態
        /// </summary>
        private bool m_Enabled = true;
        /// <summary>
        /// 要素変更/変更通知イベント発生抑止フラグ
        /// </summary>
        private bool m_RestrainChange = false;
        #endregion

        #region プロパティ
        /// <summary>
        /// テーブルセットの添字プロパティ
        /// </summary>
        /// <param name="index">添字</param>
        /// <returns>テーブルセット</returns>
        public TableObject this[int index] {
            // Reads straight from the underlying IList, so an index outside 0..Count-1 throws the
            // list's own out-of-range exception, not the InvalidIndexException that Remove(int)
            // throws.
            get { return (TableObject)List[index]; }
            // Replaces the slot between BeforeChange and Changed, and both are skipped while
            // RestrainChange is set. Unlike Add, this setter subscribes to none of the new table's
            // events.
            set {
                OnBeforeChange();
                List[index] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// テーブルセットの添字プロパティ
        /// </summary>
        /// <param name="name">テーブル名</param>
        /// <returns>テーブルセット</returns>
        public TableObject this[string name] {
            // Linear search that compares Name with the ordinal, case-sensitive string ==. It
            // returns the first match, or null when no table has that name or the collection is
            // empty.
            get {
                for (int i = 0; i < this.Count; i++) {
                    if (this[i].Name == name) return this[i];
                }
                return null;
            }
            // Replaces every table whose Name matches, not just the first, and adds nothing when
            // no name matches. Each replacement nests the integer indexer's own event pair inside
            // this one, so listeners see BeforeChange, BeforeChange, Changed, Changed for each
            // match.
            set {
                for (int i = 0; i < this.Count; i++) {
                    if (this[i].Name == name) {
                        OnBeforeChange();
                        this[i] = value;
                        OnChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Only stored here and copied by Clone as the same array reference. GetColInfo reads each
        /// table's own alignment arrays, not this one.
        /// </summary>
        public ContentAlignment[] HeaderTextAlign {
            get { return m_HeaderTextAlign; }
            set { m_HeaderTextAlign = value; }
        }

        /// <summary>
        /// Only stored and copied by Clone, which shares the array. Member tables keep their own
        /// TextAlign arrays.
        /// </summary>
        public ContentAlignment[] TextAlign {
            get { return m_TextAlign; }
            set { m_TextAlign = value; }
        }

        /// <summary>
        /// Only stored. Unlike the text sizes and fonts, setting it leaves the member tables
        /// untouched.
        /// </summary>
        public DashStyle Style {
            get { return m_Style; }
            set { m_Style = value; }
        }

        /// <summary>
        /// Only stored. The value is not pushed to member tables, and Clone copies it to the new
        /// collection.
        /// </summary>
        public float Width {
            get { return m_Width; }
            set { m_Width = value; }
        }

        /// <summary>
        /// Only stored. Setting it does not recolour any member table's lines.
        /// </summary>
        public Color LineColor {
            get { return m_LineColor; }
            set { m_LineColor = value; }
        }

        /// <summary>
        /// Only stored. Member tables keep their own TextColor and HeaderTextColor, which
        /// GetProperties exports.
        /// </summary>
        public Color TextColor {
            get { return m_TextColor; }
            set { m_TextColor = value; }
        }

        /// <summary>
        /// 見出し文字高さ(A方向、B方向、ミリ単位)
        /// </summary>
        public SizeF HeaderTextSize {
            // Stores the size first and then writes it to each table present at that moment.
            // Tables added later keep whatever size they had, because Add applies none of these
            // collection settings.
            get { return m_HeaderTextSize; }
            set {
                m_HeaderTextSize = value;
                for (int i = 0; i < Count; i++) {
                    this[i].HeaderTextSize = m_HeaderTextSize;
                }
            }
        }

        /// <summary>
        /// 文字高さ(A方向、B方向、ミリ単位)
        /// </summary>
        public SizeF TextSize {
            // Same pattern as HeaderTextSize. The value goes to every current table, and later
            // additions are not adjusted.
            get { return m_TextSize; }
            set {
                m_TextSize = value;
                for (int i = 0; i < Count; i++) {
                    this[i].TextSize = m_TextSize;
                }
            }
        }

        /// <summary>
        /// フォント
        /// </summary>
        public Font HeaderFont {
            // Every current table receives this same Font instance rather than a copy of its own,
            // so all of them refer to one object.
            get { return m_HeaderFont; }
            set {
                m_HeaderFont = value;
                for (int i = 0; i < Count; i++) {
                    this[i].HeaderFont = m_HeaderFont;
                }
            }
        }

        /// <summary>
        /// フォント
        /// </summary>
        public Font Font {
            // Hands the one Font instance to every current table. Clone assigns it to the new
            // collection while that collection is still empty, so no table receives it that way.
            get { return m_Font; }
            set {
                m_Font = value;
                for (int i = 0; i < Count; i++) {
                    this[i].Font = m_Font;
                }
            }
        }

        /// <summary>
        /// 作成レイヤー(レイヤー名)
        /// </summary>
        public string Layer {
            // Only stored. Add does not stamp this layer onto incoming tables, and the layer
            // filters read each table's own Layer.
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        /// <summary>
        /// 表示状態
        /// </summary>
        public bool Visible {
            // Raises LayerStatusChanged on every assignment, even when the value is unchanged.
            // RestrainChange does not gate this event. The member tables' own Visible flags are
            // not touched.
            get { return m_Visible; }
            set {
                m_Visible = value;
                OnLayerStatusChanged();
            }
        }

        /// <summary>
        /// 状態
        /// </summary>
        public bool Enabled {
            // Only stored. SetEnabled is what changes the member tables' Enabled state.
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// テーブルオブジェクトの追加
        /// </summary>
        /// <param name="table">テーブルオブジェクト</param>
        public void Add(TableObject table) {
            // BeforeChange fires before the list is modified and Changed fires after, and both are
            // suppressed while RestrainChange is set. A null table is stored but gets no
            // subscriptions. Adding the same table twice stores it twice and subscribes twice, so
            // each of its data changes then raises Changed twice.
            OnBeforeChange();
            List.Add(table);
            if (!m_RestrainChange) OnChanged();
            if (table != null) {
                // Forwards the table's own edit notifications into this collection's events, so
                // listeners of the collection also hear about cell-level changes. These
                // subscriptions are made only here.
                table.BeforeDataChange += new EventHandler(BeforeDataChange);
                table.DataChanged += new EventHandler(DataChanged);
            }
        }

        /// <summary>
        /// テーブル群の追加
        /// </summary>
        /// <param name="tables">テーブル群</param>
        public void AddTables(Tables tables) {
            // Each item goes through Add, so each one raises its own event pair and gets its own
            // subscriptions. The source collection is not emptied, so the same TableObject then
            // belongs to both collections and notifies both.
            for (int i = 0; i < tables.Count; i++) {
                TableObject item = tables[i];
                this.Add(item);
            }
        }

        /// <summary>
        /// テーブル群の追加
        /// </summary>
        /// <param name="tables">テーブル群</param>
        public void AddTables(List<TableObject> tables) {
            // List overload with the same per-item Add behaviour, one event pair per table, in
            // list order.
            for (int i = 0; i < tables.Count; i++) {
                TableObject item = tables[i];
                this.Add(item);
            }
        }

        /// <summary>
        /// テーブルオブジェクトの除去
        /// </summary>
        /// <param name="index">テーブルのインデックス</param>
        public void Remove(int index) {
            // Range check before anything fires, so a bad index raises InvalidIndexException,
            // tagged with the class name, and no BeforeChange.
            if (index < 0 || Count <= index) {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
            OnBeforeChange();
            // The handlers that Add attached to the removed table stay attached.
            List.RemoveAt(index);
            OnChanged();
        }

        /// <summary>
        /// テーブルオブジェクトの除去
        /// </summary>
        /// <param name="table">テーブルオブジェクト</param>
        public void Remove(TableObject table) {
            // A table that is not in the list is ignored silently and raises no events.
            // IList.Remove takes out only the first occurrence, so a table added twice needs two
            // calls.
            if (List.Contains(table)) {
                OnBeforeChange();
                List.Remove(table);
                OnChanged();
            }
        }

        /// <summary>
        /// テーブル群の除去
        /// </summary>
        /// <param name="tables">テーブル群</param>
        public void RemoveRange(Tables tables) {
            // Each table is removed through Remove(TableObject), giving one event pair per table
            // actually found. Tables that are absent are skipped without error.
            for (int i = 0; i < tables.Count; i++) {
                Remove(tables[i]);
            }
        }

        /// <summary>
        /// テーブル群の除去
        /// </summary>
        /// <param name="tables">テーブル群</param>
        public void RemoveRange(List<TableObject> tables) {
            // Same as the Tables overload, for a generic list.
            for (int i = 0; i < tables.Count; i++) {
                Remove(tables[i]);
            }
        }

        /// <summary>
        /// 指定したレイヤー上のテーブル群の削除
        /// </summary>
        /// <param name="layer">レイヤー名配列</param>
        public void Clear(string[] layer) {
            // Walks backward so that removing entry i does not shift the entries not yet visited.
            // For example, with layers [A, B, A] and ["A"], it removes position 2 and then
            // position 0, and B is kept.
            for (int i = List.Count - 1; 0 <= i; i--) {
                TableObject table = (TableObject)List[i];
                for (int j = 0; j < layer.Length; j++) {
                    // Layer names are compared with exact, case-sensitive ==, unlike the Lock and
                    // SetEnabled overloads that take a single string. If the array names the same
                    // layer twice, the second Remove finds nothing and does nothing.
                    if (table.Layer == layer[j]) Remove(table);
                }
            }
        }

        /// <summary>
        /// 指定したテーブルオブジェクトが含まれているか
        /// </summary>
        /// <param name="table">テーブルオブジェクト</param>
        /// <returns>有り/無し</returns>
        public bool Contains(TableObject table) {
            // Delegates to IList.Contains, which compares with Equals.
            return List.Contains(table);
        }

        /// <summary>
        /// 指定したテーブルオブジェクトのインデックスの取得
        /// </summary>
        /// <param name="table">テーブルオブジェクト</param>
        /// <returns>インデックス(見つからなければ,-1)</returns>
        public int IndexOf(TableObject table) {
            // Returns the first position whose stored table Equals the argument, or -1 when none
            // does or the list is empty.
            for (int i = 0; i < Count; i++) {
                if (((TableObject)List[i]).Equals(table)) return i;
            }
            return -1;
        }

        /// <summary>
        /// 指定したレイヤーのテーブルオブジェクトのインデックスの取得
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        /// <returns>インデックス(見つからなければ,-1)</returns>
        public int IndexOf(string layer) {
            // Returns the position of the first table on that layer, compared case-sensitively, or
            // -1 when there is none.
            for (int i = 0; i < Count; i++) {
                if (this[i].Layer == layer) return i;
            }
            return -1;
        }

        /// <summary>
        /// 指定したレイヤーのテーブルオブジェクトのインデックスの取得
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        /// <returns>インデックス配列</returns>
        public int[] IndexesOf(string layer) {
            // Because i only grows, the positions come out ascending and each appears once. The
            // result is an empty array when nothing matches.
            List<int> indexes = new List<int>();
            for (int i = 0; i < this.Count; i++) {
                if (this[i].Layer == layer) {
                    if (!indexes.Contains(i)) indexes.Add(i);
                }
            }
            return indexes.ToArray();
        }

        /// <summary>
        /// 指定したレイヤーのテーブルオブジェクトのインデックスの取得
        /// </summary>
        /// <param name="layers">レイヤー名配列</param>
        /// <returns>インデックス配列</returns>
        public int[] IndexesOf(string[] layers) {
            // LINQ Enumerable.Contains on the array, so matching is exact and case-sensitive. A
            // null array throws ArgumentNullException.
            List<int> indexes = new List<int>();
            for (int i = 0; i < this.Count; i++) {
                if (layers.Contains(this[i].Layer)) {
                    if (!indexes.Contains(i)) indexes.Add(i);
                }
            }
            return indexes.ToArray();
        }

        /// <summary>
        /// 全テーブルオブジェクトの表示
        /// </summary>
        public void ShowLayer() {
            // IsShowed only records that at least one table exists, so LayerStatusChanged fires
            // once after the loop for any non-empty collection and never for an empty one. The
            // collection's own Visible field is not changed.
            bool IsShowed = false;
            for (int i = 0; i < Count; i++) {
                TableObject table = (TableObject)List[i];
                table.Visible = true;
                IsShowed = true;
            }
            if (IsShowed) OnLayerStatusChanged();
        }

        /// <summary>
        /// 指定したレイヤー上のテーブルオブジェクトの表示
        /// </summary>
        /// <param name="layers">レイヤー名配列</param>
        public void ShowLayer(string[] layers) {
            // Shows only the tables on the listed layers, matched exactly, and raises no
            // LayerStatusChanged, unlike the parameterless overload.
            for (int i = 0; i < Count; i++) {
                TableObject table = (TableObject)List[i];
                if (layers.Contains(table.Layer)) {
                    table.Visible = true;
                }
            }
        }

        /// <summary>
        /// 全テーブルオブジェクトの非表示
        /// </summary>
        public void HideLayer() {
            // Mirror of ShowLayer(). Every table is hidden, and LayerStatusChanged fires once,
            // only if the collection is non-empty.
            bool IsShowed = false;
            for (int i = 0; i < Count; i++) {
                TableObject table = (TableObject)List[i];
                table.Visible = false;
                IsShowed = true;
            }
            if (IsShowed) OnLayerStatusChanged();
        }

        /// <summary>
        /// 指定したレイヤー上のテーブルオブジェクトの非表示
        /// </summary>
        /// <param name="layers">レイヤー名配列</param>
        public void HideLayer(string[] layers) {
            // Hides the tables on the listed layers, using exact matching, without raising
            // LayerStatusChanged.
            for (int i = 0; i < Count; i++) {
                TableObject table = (TableObject)List[i];
                if (layers.Contains(table.Layer)) {
                    table.Visible = false;
                }
            }
        }

        /// <summary>
        /// 全テーブルオブジェクトのEnabled設定
        /// </summary>
        /// <param name="enabled">マウスで感知可能な状態(使用可能/不可能)</param>
        public void SetEnabled(bool enabled) {
            // Sets Enabled on every table and raises no events.
            for (int i = 0; i < Count; i++) {
                TableObject table = (TableObject)List[i];
                table.Enabled = enabled;
            }
        }

        /// <summary>
        /// 指定したレイヤー上のテーブルオブジェクトのEnabled設定
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        /// <param name="enabled">マウスで感知可能な状態(使用可能/不可能)</param>
        public void SetEnabled(string layer, bool enabled) {
            for (int i = 0; i < Count; i++) {
                TableObject table = (TableObject)List[i];
                // An empty layer string acts as a wildcard that matches every table. Otherwise the
                // names are upper-cased before comparing, so "dim" matches "DIM".
                if (layer == string.Empty || table.Layer.ToUpper() == layer.ToUpper()) table.Enabled = enabled;
            }
        }

        /// <summary>
        /// 指定したレイヤー上のテーブルオブジェクトのEnabled設定
        /// </summary>
        /// <param name="layers">レイヤー名配列</param>
        /// <param name="enabled">マウスで感知可能な状態(使用可能/不可能)</param>
        public void SetEnabled(string[] layers, bool enabled) {
            // The array overload has no wildcard and compares exactly. Here "dim" does not match
            // "DIM", unlike the single-string overload.
            for (int i = 0; i < Count; i++) {
                TableObject table = (TableObject)List[i];
                if (layers.Contains(table.Layer)) {
                    table.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// 全要素をロックする
        /// </summary>
        public void Lock() {
            // Locks every table. No change or layer event is raised.
            for (int i = 0; i < this.Count; i++) {
                TableObject item = (TableObject)List[i];
                item.Locked = true;
            }
        }

        /// <summary>
        /// 指定したレイヤー上のテーブルオブジェクトをロックする
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        public void Lock(string layer) {
            // Case-insensitive through ToUpper, like SetEnabled(string). There is no empty-string
            // wildcard here, so Lock("") locks only tables whose Layer is empty.
            for (int i = 0; i < Count; i++) {
                TableObject item = (TableObject)List[i];
                if (item.Layer.ToUpper() == layer.ToUpper()) item.Locked = true;
            }
        }

        /// <summary>
        /// 全要素をロックを解除する
        /// </summary>
        public void UnLock() {
            // Clears Locked on every table without raising events.
            for (int i = 0; i < this.Count; i++) {
                TableObject item = (TableObject)List[i];
                item.Locked = false;
            }
        }

        /// <summary>
        /// 指定したレイヤー上のテーブルオブジェクトをロックを解除する
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        public void UnLock(string layer) {
            // Case-insensitive layer match with no wildcard, the same rule as Lock(string).
            for (int i = 0; i < Count; i++) {
                TableObject item = (TableObject)List[i];
                if (item.Layer.ToUpper() == layer.ToUpper()) item.Locked = false;
            }
        }

        /// <summary>
        /// IDから図面表を検索する
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>図面表(見つからなければnull)</returns>
        public TableObject SearchById(int id) {
            // Linear scan that returns the first table with that Id, or null. Ids are not checked
            // for uniqueness here.
            for (int i = 0; i < Count; i++) {
                if (this[i].Id == id) return this[i];
            }
            return null;
        }

        /// <summary>
        /// クローン
        /// </summary>
        /// <returns>図面表クローン</returns>
        public Tables Clone() {
            //出力クラス
            Tables newTables = new Tables();

            // Copies the collection-level settings while newTables is still empty, so the TextSize
            // and Font setters push to no tables. The alignment arrays are shared by reference.
            // HeaderTextSize and HeaderFont are not among the copied settings, so the clone keeps
            // its own starting values for those two.
            newTables.Layer = m_Layer;
            newTables.HeaderTextAlign = m_HeaderTextAlign;
            newTables.TextAlign = m_TextAlign;
            newTables.Style = m_Style;
            newTables.Width = m_Width;
            newTables.LineColor = m_LineColor;
            newTables.TextColor = m_TextColor;
            newTables.TextSize = m_TextSize;
            newTables.Font = m_Font;

            for (int i = 0; i < this.Count; i++) {
                TableObject table = (TableObject)this.List[i];

                System.Data.DataTable dt = table.DataTable;
                System.Drawing.PointF lefttop = table.LeftTop;
                int nofHeader = table.NofHeader;
                // The new table starts from the source's DataTable, LeftTop and NofHeader. The
                // counts, heights, widths, formats, texts and text sizes are then assigned before
                // SetSize(true) is called. Names, layer, lock, styles, colours and fonts follow
                // after that call.
                TableObject newTable = new TableObject(dt, lefttop, nofHeader);
                newTable.NofDivide = table.NofDivide;
                newTable.NofCol = table.NofCol;
                newTable.NofRow = table.NofRow;
                newTable.HeaderHeight = table.HeaderHeight;
                newTable.RowHeight = table.RowHeight;
                newTable.ColWidth = table.ColWidth;
                newTable.ColFormat = table.ColFormat;
                newTable.SpaceW = table.SpaceW;
                newTable.HeaderText = table.HeaderText;
                newTable.Text = table.Text;
                newTable.HeaderTextSize = table.HeaderTextSize;
                newTable.TextSize = table.TextSize;
                newTable.SetSize(true);
                newTable.Name = table.Name;
                newTable.Tag = table.Tag;
                newTable.Layer = table.Layer;
                newTable.Locked = table.Locked;
                newTable.HeaderTextAlign = table.HeaderTextAlign;
                newTable.TextAlign = table.TextAlign;
                newTable.OuterStyle = table.OuterStyle;
                newTable.InnerStyle = table.InnerStyle;
                newTable.HeaderHorizontalStyle = table.HeaderHorizontalStyle;
                newTable.HeaderVerticalStyle = table.HeaderVerticalStyle;
                newTable.OuterWidth = table.OuterWidth;
                newTable.InnerWidth = table.InnerWidth;
                newTable.HeaderHorizontalWidth = table.HeaderHorizontalWidth;
                newTable.HeaderVerticalWidth = table.HeaderVerticalWidth;
                newTable.OuterColor = table.OuterColor;
                newTable.InnerColor = table.InnerColor;
                // A null CellColor is left unassigned on the copy. Otherwise a fresh array with
                // the same two dimensions is filled.
                if (table.CellColor != null) {
                    newTable.CellColor = new System.Drawing.Color[table.CellColor.GetLength(0), table.CellColor.GetLength(1)];
                    // Array.Copy walks a multi-dimensional array in row-major order across all its
                    // elements. For example, a 3 × 4 array copies 12 colours, so each cell lands
                    // in the same [row, col] position.
                    Array.Copy((Array)table.CellColor, (Array)newTable.CellColor, table.CellColor.Length);
                }
                newTable.HeaderFont = table.HeaderFont;
                newTable.Font = table.Font;
                newTable.HeaderTextColor = table.HeaderTextColor;
                newTable.TextColor = table.TextColor;
                // Hashtable.Clone makes a shallow copy. The clone gets its own table of entries,
                // but the key and value objects are the same ones.
                newTable.Info = table.Info.Clone();
                // New lists, so adding or removing merges on one table does not change the other's
                // list. The MergeCell entries themselves are taken as they are.
                newTable.HeaderMergeCells = new List<MergeCell>(table.HeaderMergeCells);
                newTable.MergeCells = new List<MergeCell>(table.MergeCells);
                // The added tables are copied onto the new table, anchored at the same cells.
                for (int k = 0; k < table.AddedTables.Count; k++) {
                    // Constructing each AddedTable with newTable makes the copy belong to the
                    // cloned table rather than the source one. CopyTo then fills in the rest of
                    // its settings.
                    AddedTable added = new AddedTable(newTable, table.AddedTables[k].StartRow, table.AddedTables[k].StartCol);
                    table.AddedTables[k].CopyTo(added);
                    newTable.AddedTables.Add(added);
                }
                // Going through Add subscribes the new collection to the cloned table's events.
                // Nothing is listening to newTables yet, so no outside handler is called.
                newTables.Add(newTable);
            }

            return newTables;
        }

        /// <summary>
        /// リストへの変換
        /// </summary>
        /// <returns>リスト</returns>
        public List<TableObject> ToList() {
            // A new list built in the collection's current order. Later adds or removes do not
            // affect it, but the elements are the same TableObject references.
            List<TableObject> list = new List<TableObject>();
            for (int i = 0; i < this.Count; i++) {
                list.Add((TableObject)List[i]);
            }
            return list;
        }

        /// <summary>
        /// 要素変更/変更通知イベント発生抑止フラグ
        /// </summary>
        public bool RestrainChange {
            // Gates OnBeforeChange and OnChanged, covering direct edits and the table data changes
            // forwarded through Add, but not LayerStatusChanged. Setting it back to false raises
            // nothing for the edits made while it was true.
            get { return m_RestrainChange; }
            set { m_RestrainChange = value; }
        }

        /// <summary>
        /// テーブルプロパティ取得用datatableを返す
        /// </summary>
        /// <returns>テーブルプロパティ取得用データテーブル</returns>
        public System.Data.DataTable GetProperties(bool isArgb = false) {
            // Builds one row per table that is not on an excluded layer, each followed directly by
            // the rows of its added tables. isArgb selects how the four colour columns are
            // encoded.
            System.Data.DataTable dt = new System.Data.DataTable("Table");

            System.Data.DataColumn dc = null;

            try {
                dc = new System.Data.DataColumn("Index", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Id", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Name", typeof(string));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Tag", typeof(string));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Layer", typeof(string));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("NofDivide", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("NofHeader", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("NofRow", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("NofCol", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("ParentIndex", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("StartRow", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("StartCol", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("X", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Y", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderHeight", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("RowHeight", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("SpaceW", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("SpaceT", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("OuterStyle", typeof(System.Drawing.Drawing2D.DashStyle));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("InnerStyle", typeof(System.Drawing.Drawing2D.DashStyle));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderHorizontalStyle", typeof(System.Drawing.Drawing2D.DashStyle));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderVerticalStyle", typeof(System.Drawing.Drawing2D.DashStyle));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("OuterWidth", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("InnerWidth", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderHorizontalWidth", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderVerticalWidth", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("OuterColor", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("InnerColor", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderTextColor", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("TextColor", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderTextWidth", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderTextHeight", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("TextWidth", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("TextHeight", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderFontName", typeof(string));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderFontSize", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderFontStyle", typeof(System.Drawing.FontStyle));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderFontUnit", typeof(string));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("FontName", typeof(string));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("FontSize", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("FontStyle", typeof(System.Drawing.FontStyle));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("FontUnit", typeof(string));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Locked", typeof(bool));
                dt.Columns.Add(dc);

                for (int i = 0; i < this.Count; i++) {
                    TableObject table = this[i];

                    // Clears HighLight on every table as the rows are gathered, including tables
                    // that are then skipped as excluded.
                    if (table.HighLight) table.HighLight = false;

                    bool skip = false;
                    // Exact, case-sensitive layer match. A skipped table also drops its added
                    // tables, because their rows are written inside the !skip block.
                    if (m_ExcludedLayers != null) {
                        for (int j = 0; j < m_ExcludedLayers.Length; j++) {
                            if (table.Layer == m_ExcludedLayers[j]) {
                                skip = true;
                                break;
                            }
                        }
                    }
                    if (!skip) {
                        System.Data.DataRow dr = dt.NewRow();
                        // Index keeps the table's real position, so excluded tables leave gaps.
                        // For example, with three tables and the middle one excluded, the rows
                        // carry Index 0 and 2.
                        dr["Index"] = i;
                        dr["Id"] = table.Id;
                        dr["Name"] = table.Name;
                        dr["Tag"] = table.Tag;
                        dr["Layer"] = table.Layer;
                        dr["Locked"] = table.Locked;
                        dr["NofDivide"] = table.NofDivide;
                        dr["NofHeader"] = table.NofHeader;
                        dr["NofRow"] = table.NofRow;
                        dr["NofCol"] = table.NofCol;
                        // Top-level rows mark themselves with ParentIndex -1 and zero anchor
                        // cells. Only added-table rows carry an owner and a start cell.
                        dr["ParentIndex"] = -1;
                        dr["StartRow"] = 0;
                        dr["StartCol"] = 0;
                        dr["X"] = table.LeftTop.X;
                        dr["Y"] = table.LeftTop.Y;
                        dr["HeaderHeight"] = table.HeaderHeight;
                        dr["RowHeight"] = table.RowHeight;
                        dr["SpaceW"] = table.SpaceW;
                        dr["SpaceT"] = table.SpaceT;
                        dr["OuterStyle"] = table.OuterStyle;
                        dr["InnerStyle"] = table.InnerStyle;
                        dr["HeaderHorizontalStyle"] = table.HeaderHorizontalStyle;
                        dr["HeaderVerticalStyle"] = table.HeaderVerticalStyle;
                        dr["OuterWidth"] = table.OuterWidth;
                        dr["InnerWidth"] = table.InnerWidth;
                        dr["HeaderHorizontalWidth"] = table.HeaderHorizontalWidth;
                        dr["HeaderVerticalWidth"] = table.HeaderVerticalWidth;
                        // ToWin32 packs the colour as red | green << 8 | blue << 16 and drops
                        // alpha, while ToArgb keeps alpha in the high byte. For example, Color.Red
                        // gives 255 in the first mode and -65536 (0xFFFF0000) in the second.
                        if (!isArgb) {
                            dr["OuterColor"] = ColorTranslator.ToWin32(table.OuterColor);
                            dr["InnerColor"] = ColorTranslator.ToWin32(table.InnerColor);
                            dr["HeaderTextColor"] = ColorTranslator.ToWin32(table.HeaderTextColor);
                            dr["TextColor"] = ColorTranslator.ToWin32(table.TextColor);
                        } else {
                            dr["OuterColor"] = table.OuterColor.ToArgb();
                            dr["InnerColor"] = table.InnerColor.ToArgb();
                            dr["HeaderTextColor"] = table.HeaderTextColor.ToArgb();
                            dr["TextColor"] = table.TextColor.ToArgb();
                        }
                        dr["HeaderTextWidth"] = table.HeaderTextSize.Width;
                        dr["HeaderTextHeight"] = table.HeaderTextSize.Height;
                        dr["TextWidth"] = table.TextSize.Width;
                        dr["TextHeight"] = table.TextSize.Height;
                        // Each font is split into name, size, style and unit. The unit is stored
                        // as its enum name, for example "Point", so a reader must parse that text
                        // back into a GraphicsUnit.
                        dr["HeaderFontName"] = table.HeaderFont.Name;
                        dr["HeaderFontSize"] = table.HeaderFont.Size;
                        dr["HeaderFontStyle"] = table.HeaderFont.Style;
                        dr["HeaderFontUnit"] = table.HeaderFont.Unit.ToString();
                        dr["FontName"] = table.Font.Name;
                        dr["FontSize"] = table.Font.Size;
                        dr["FontStyle"] = table.Font.Style;
                        dr["FontUnit"] = table.Font.Unit.ToString();
                        // The owner row is added before its added-table rows, so every child row
                        // follows its parent in the result.
                        dt.Rows.Add(dr);
                        //Added
                        for (int addedtableidx = 0; addedtableidx < table.AddedTables.Count; addedtableidx++) {
                            AddedTable addedTable = table.AddedTables[addedtableidx];
                            dr = dt.NewRow();
                            // An added table's Index is the number of tables + 10 × the owning
                            // table's position + the added table's position, so it never equals a
                            // table's own position. For example, with 3 tables the table at
                            // position 2 gives its first added table 23 and its second 24.
                            // ParentIndex (set to i below) links the row back to its owner.
                            dr["Index"] = Count + 10 * i + addedtableidx;
                            dr["Id"] = addedTable.Id;
                            dr["Name"] = addedTable.Name;
                            dr["Tag"] = addedTable.Tag;
                            dr["Layer"] = addedTable.Layer;
                            dr["Locked"] = addedTable.Locked;
                            dr["NofDivide"] = addedTable.NofDivide;
                            dr["NofHeader"] = addedTable.NofHeader;
                            dr["NofRow"] = addedTable.NofRow;
                            dr["NofCol"] = addedTable.NofCol;
                            dr["ParentIndex"] = i;
                            // StartRow and StartCol give the cell of the owning table where this
                            // added table is anchored. Clone passes the same values to the
                            // AddedTable constructor.
                            dr["StartRow"] = addedTable.StartRow;
                            dr["StartCol"] = addedTable.StartCol;
                            dr["X"] = addedTable.LeftTop.X;
                            dr["Y"] = addedTable.LeftTop.Y;
                            dr["HeaderHeight"] = addedTable.HeaderHeight;
                            dr["RowHeight"] = addedTable.RowHeight;
                            dr["SpaceW"] = addedTable.SpaceW;
                            dr["SpaceT"] = addedTable.SpaceT;
                            dr["OuterStyle"] = addedTable.OuterStyle;
                            dr["InnerStyle"] = addedTable.InnerStyle;
                            dr["HeaderHorizontalStyle"] = addedTable.HeaderHorizontalStyle;
                            dr["HeaderVerticalStyle"] = addedTable.HeaderVerticalStyle;
                            dr["OuterWidth"] = addedTable.OuterWidth;
                            dr["InnerWidth"] = addedTable.InnerWidth;
                            dr["HeaderHorizontalWidth"] = addedTable.HeaderHorizontalWidth;
                            dr["HeaderVerticalWidth"] = addedTable.HeaderVerticalWidth;
                            // Added-table colours follow the same isArgb choice as their owner
                            // row, so one call never mixes the two encodings.
                            if (!isArgb) {
                                dr["OuterColor"] = ColorTranslator.ToWin32(addedTable.OuterColor);
                                dr["InnerColor"] = ColorTranslator.ToWin32(addedTable.InnerColor);
                                dr["HeaderTextColor"] = ColorTranslator.ToWin32(addedTable.HeaderTextColor);
                                dr["TextColor"] = ColorTranslator.ToWin32(addedTable.TextColor);
                            } else {
                                dr["OuterColor"] = addedTable.OuterColor.ToArgb();
                                dr["InnerColor"] = addedTable.InnerColor.ToArgb();
                                dr["HeaderTextColor"] = addedTable.HeaderTextColor.ToArgb();
                                dr["TextColor"] = addedTable.TextColor.ToArgb();
                            }
                            dr["HeaderTextWidth"] = addedTable.HeaderTextSize.Width;
                            dr["HeaderTextHeight"] = addedTable.HeaderTextSize.Height;
                            dr["TextWidth"] = addedTable.TextSize.Width;
                            dr["TextHeight"] = addedTable.TextSize.Height;
                            dr["HeaderFontName"] = addedTable.HeaderFont.Name;
                            dr["HeaderFontSize"] = addedTable.HeaderFont.Size;
                            dr["HeaderFontStyle"] = addedTable.HeaderFont.Style;
                            dr["HeaderFontUnit"] = addedTable.HeaderFont.Unit.ToString();
                            dr["FontName"] = addedTable.Font.Name;
                            dr["FontSize"] = addedTable.Font.Size;
                            dr["FontStyle"] = addedTable.Font.Style;
                            dr["FontUnit"] = addedTable.Font.Unit.ToString();
                            dt.Rows.Add(dr);
                        }
                    }
                }
                // The finally block runs after this return. Any failure while building is rethrown
                // as ConvertDataTableException with only the message and class name, and the
                // original exception object is not passed along.
                return dt;
            }
            catch (System.Exception ex) {
                throw new ConvertDataTableException(ex.Message, m_ClassName);
            }
            finally {
                if (dc != null) dc.Dispose();
            }
        }

        /// <summary>
        /// 列情報を返す
        /// </summary>
        /// <returns>列情報</returns>
        public System.Data.DataTable GetColInfo() {
            // Builds one row per column of every table, followed by one row per column of each of
            // its added tables. There is no excluded-layer filter here, unlike GetProperties.
            System.Data.DataTable dt = new System.Data.DataTable("TableCols");

            System.Data.DataColumn dc = null;

            try {
                dc = new System.Data.DataColumn("Index", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("ColIndex", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Width", typeof(float));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("HeaderTextAlign", typeof(string));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("TextAlign", typeof(string));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Format", typeof(string));
                dt.Columns.Add(dc);

                for (int i = 0; i < this.Count; i++) {
                    int nofCol = this[i].NofCol;
                    float[] width = this[i].ColWidth;
                    string[] format = this[i].ColFormat;
                    ContentAlignment[] headerTextAlign = this[i].HeaderTextAlign;
                    ContentAlignment[] textAlign = this[i].TextAlign;
                    // Reads ColWidth, HeaderTextAlign, TextAlign and ColFormat at each index below
                    // NofCol. If any of these arrays is shorter, the resulting exception comes
                    // back as ConvertDataTableException.
                    for (int col = 0; col < nofCol; col++) {
                        System.Data.DataRow dr = dt.NewRow();
                        dr["Index"] = i;
                        dr["ColIndex"] = col;
                        dr["Width"] = width[col];
                        dr["HeaderTextAlign"] = headerTextAlign[col];
                        dr["TextAlign"] = textAlign[col];
                        dr["Format"] = format[col];
                        dt.Rows.Add(dr);
                    }

                    //Added
                    for (int addedtableidx = 0; addedtableidx < this[i].AddedTables.Count; addedtableidx++) {
                        int nofAddedTableCol = this[i].AddedTables[addedtableidx].NofCol;
                        float[] width_addedtable = this[i].AddedTables[addedtableidx].ColWidth;
                        string[] format_addedtable = this[i].AddedTables[addedtableidx].ColFormat;
                        ContentAlignment[] textAlign_addedtable = this[i].AddedTables[addedtableidx].TextAlign;
                        for (int col = 0; col < nofAddedTableCol; col++) {
                            System.Data.DataRow dr = dt.NewRow();
                            // Uses the same Count + 10 × i + position numbering as GetProperties,
                            // so that column rows join to their added-table row. For example, the
                            // first added table of table 0 gets Count.
                            dr["Index"] = Count + 10 * i + addedtableidx;
                            dr["ColIndex"] = col;
                            dr["Width"] = width_addedtable[col];
                            // Added tables always report MiddleCenter header alignment, whatever
                            // their own settings. Their body alignment comes from their own
                            // TextAlign array.
                            dr["HeaderTextAlign"] = ContentAlignment.MiddleCenter;
                            dr["TextAlign"] = textAlign_addedtable[col];
                            dr["Format"] = format_addedtable[col];
                            dt.Rows.Add(dr);
                        }
                    }
                }
                return dt;
            }
            catch (System.Exception ex) {
                throw new ConvertDataTableException(ex.Message, m_ClassName);
            }
            finally {
                if (dc != null) dc.Dispose();
            }
        }

        /// <summary>
        /// 見出し文字列を返す
        /// </summary>
        /// <returns>見出し文字列</returns>
        public System.Data.DataTable GetHeaderText() {
            // Builds one row per header line of each table, with the cells of that line joined by
            // "|". Added tables' header text is not exported.
            System.Data.DataTable dt = new System.Data.DataTable("TableHeaderText");

            System.Data.DataColumn dc = null;

            try {
                dc = new System.Data.DataColumn("Index", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("ColIndex", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Text", typeof(string));
                dt.Columns.Add(dc);

                //テーブル
                for (int i = 0; i < this.Count; i++) {
                    string[,] headerText = this[i].HeaderText;
                    //非空ならば
                    if (headerText != null) {
                        //見出し行数分処理する
                        for (int l = 0; l < headerText.GetLength(1); l++) {
                            //ひとつの見出し行の文字列を接続し１列の文字列にする
                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            for (int c = 0; c < headerText.GetLength(0); c++) {
                                sb.Append(headerText[c, l]);
                                // The separator goes between cells only, never after the last one.
                                // A null cell appends nothing, so an empty middle cell gives
                                // "A||C".
                                if (c < headerText.GetLength(0) - 1) sb.Append("|");
                            }

                            //テーブルデータに追加
                            System.Data.DataRow dr = dt.NewRow();
                            dr["Index"] = i;
                            // ColIndex here holds the header line number l, not a column. A reader
                            // must split Text on "|" to recover the columns.
                            dr["ColIndex"] = l;
                            dr["Text"] = sb.ToString();
                            dt.Rows.Add(dr);
                        }
                    }
                }

                return dt;
            }
            catch (System.Exception ex) {
                throw new ConvertDataTableException(ex.Message, m_ClassName);
            }
            finally {
                if (dc != null) dc.Dispose();
            }
        }

        /// <summary>
        /// 文字列を返す
        /// </summary>
        /// <returns>文字列</returns>
        public System.Data.DataTable GetText() {
            // Builds one row per cell of each table and of each of its added tables. Unlike
            // GetHeaderText there is no null check, so a null Text array ends in
            // ConvertDataTableException.
            System.Data.DataTable dt = new System.Data.DataTable("TableText");

            System.Data.DataColumn dc = null;

            try {
                dc = new System.Data.DataColumn("Index", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("RowIndex", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("ColIndex", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Text", typeof(string));
                dt.Columns.Add(dc);

                //テーブル
                for (int i = 0; i < this.Count; i++) {
                    string[,] text = this[i].Text;
                    //行数分
                    for (int r = 0; r < text.GetLength(0); r++) {
                        for (int c = 0; c < text.GetLength(1); c++) {
                            System.Data.DataRow dr = dt.NewRow();
                            dr["Index"] = i;
                            dr["RowIndex"] = r;
                            dr["ColIndex"] = c;
                            dr["Text"] = text[r, c];
                            dt.Rows.Add(dr);
                        }
                    }

                    //Added
                    for (int addedtableidx = 0; addedtableidx < this[i].AddedTables.Count; addedtableidx++) {
                        string[,] text_addedtable = this[i].AddedTables[addedtableidx].Text;
                        //行数分
                        for (int r = 0; r < text_addedtable.GetLength(0); r++) {
                            for (int c = 0; c < text_addedtable.GetLength(1); c++) {
                                System.Data.DataRow dr = dt.NewRow();
                                // Added-table text uses the same Count + 10 × i + position Index
                                // as GetProperties, so it stays joinable.
                                dr["Index"] = Count + 10 * i + addedtableidx;
                                dr["RowIndex"] = r;
                                dr["ColIndex"] = c;
                                dr["Text"] = text_addedtable[r, c];
                                dt.Rows.Add(dr);
                            }
                        }
                    }
                }

                return dt;
            }
            catch (System.Exception ex) {
                throw new ConvertDataTableException(ex.Message, m_ClassName);
            }
            finally {
                if (dc != null) dc.Dispose();
            }
        }

        /// <summary>
        /// セル結合情報を返す
        /// </summary>
        /// <returns>セル結合情報</returns>
        public System.Data.DataTable GetMergeInfo() {
            // Exports the cell merges of each table, header merges first and then body merges,
            // told apart by IsHeader. Merges inside added tables are not exported.
            System.Data.DataTable dt = new System.Data.DataTable("TableMergeInfo");

            System.Data.DataColumn dc = null;

            try {
                dc = new System.Data.DataColumn("Index", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("IsHeader", typeof(bool));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("RowStart", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("RowEnd", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("ColStart", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("ColEnd", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("TextAlign", typeof(string));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Text", typeof(string));
                dt.Columns.Add(dc);

                for (int i = 0; i < this.Count; i++) {
                    System.Collections.Generic.List<MergeCell> mergedCells = this[i].HeaderMergeCells;
                    for (int j = 0; j < mergedCells.Count; j++) {
                        MergeCell mergedCell = mergedCells[j];
                        System.Data.DataRow dr = dt.NewRow();
                        dr["Index"] = i;
                        dr["IsHeader"] = true;
                        dr["RowStart"] = mergedCell.RowStart;
                        dr["RowEnd"] = mergedCell.RowEnd;
                        dr["ColStart"] = mergedCell.ColStart;
                        dr["ColEnd"] = mergedCell.ColEnd;
                        // The TextAlign value is written into a column declared as string.
                        dr["TextAlign"] = mergedCell.TextAlign;
                        dr["Text"] = mergedCell.Text;
                        dt.Rows.Add(dr);
                    }
                    mergedCells = this[i].MergeCells;
                    for (int j = 0; j < mergedCells.Count; j++) {
                        MergeCell mergedCell = mergedCells[j];
                        System.Data.DataRow dr = dt.NewRow();
                        dr["Index"] = i;
                        dr["IsHeader"] = false;
                        dr["RowStart"] = mergedCell.RowStart;
                        dr["RowEnd"] = mergedCell.RowEnd;
                        dr["ColStart"] = mergedCell.ColStart;
                        dr["ColEnd"] = mergedCell.ColEnd;
                        dr["TextAlign"] = mergedCell.TextAlign;
                        dr["Text"] = mergedCell.Text;
                        dt.Rows.Add(dr);
                    }
                }
                return dt;
            }
            catch (System.Exception ex) {
                throw new ConvertDataTableException(ex.Message, m_ClassName);
            }
            finally {
                if (dc != null) dc.Dispose();
            }
        }

        /// <summary>
        /// テーブルに付加する情報を返す
        /// </summary>
        /// <returns>テーブルに付加する情報</returns>
        public System.Data.DataTable GetInfo() {
            // Exports each table's Info entries as Index/Key/Value rows. The Key and Value columns
            // are typed object, so entries are stored as they are. A table with empty Info adds no
            // rows.
            System.Data.DataTable dt = new System.Data.DataTable("TableInfo");

            System.Data.DataColumn dc = null;

            try {
                dc = new System.Data.DataColumn("Index", typeof(int));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Key", typeof(object));
                dt.Columns.Add(dc);
                dc = new System.Data.DataColumn("Value", typeof(object));
                dt.Columns.Add(dc);

                for (int i = 0; i < this.Count; i++) {
                    Hashtable info = this[i].Info;
                    // Hashtable enumeration order is not defined, so row order within one table
                    // may differ from the order the entries were added.
                    foreach (System.Collections.DictionaryEntry de in info) {
                        System.Data.DataRow dr = dt.NewRow();
                        dr["Index"] = i;
                        dr["Key"] = de.Key;
                        dr["Value"] = de.Value;
                        dt.Rows.Add(dr);
                    }
                }
                return dt;
            }
            catch (System.Exception ex) {
                throw new ConvertDataTableException(ex.Message, m_ClassName);
            }
            finally {
                if (dc != null) dc.Dispose();
            }
        }

        /// <summary>
        /// 要素変更直前イベント発生
        /// </summary>
        protected virtual void OnBeforeChange() {
            // Returns early under RestrainChange. The null check means a collection with no
            // subscribers raises nothing.
            if (m_RestrainChange) return;
            if (BeforeChange != null) BeforeChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// 要素変更後イベント発生
        /// </summary>
        protected virtual void OnChanged() {
            // Shares the same RestrainChange gate as OnBeforeChange, so both events of a pair are
            // always suppressed together.
            if (m_RestrainChange) return;
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// テーブルオブジェクトのデータ変更直前イベント
        /// </summary>
        private void BeforeDataChange(object sender, EventArgs e) {
            // Forwarded from a member table's BeforeDataChange. The sender is dropped and the
            // collection passes itself, so listeners cannot tell which table is changing.
            OnBeforeChange();
        }

        /// <summary>
        /// テーブルオブジェクトのデータ変更イベント
        /// </summary>
        private void DataChanged(object sender, EventArgs e) {
            // Forwarded from a member table's DataChanged, so table edits reach the collection's
            // Changed listeners. RestrainChange applies to these as well.
            OnChanged();
        }

        /// <summary>
        /// レイヤー状態変更通知イベント発生
        /// </summary>
        protected virtual void OnLayerStatusChanged() {
            // Not gated by RestrainChange, so Visible, ShowLayer() and HideLayer() always notify
            // any subscriber.
            if (LayerStatusChanged != null) LayerStatusChanged(this, EventArgs.Empty);
        }
        #endregion
    }
    #endregion
}
