/*
 * Keeps an ordered set of dimension objects and hands its own style settings to them. Add copies
 * the collection's font, colour, line, arrow and number-format values onto each item before
 * storing it, and subscribes to the item's change events so they are raised again as this
 * collection's BeforeChange and Changed. Add, AddKeepStyle, both Remove overloads and the indexer
 * setter wrap their list change in OnBeforeChange and OnChanged, and both are silenced while
 * RestrainChange is true. The layer methods pick items by their Layer string to show, hide,
 * enable, lock, remove, search or index them, some matching exactly and some ignoring case or
 * matching part of the name. Clone builds new item objects, and GetProperties and GetInfo flatten
 * the items into DataTables.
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
    /// The style fields act as defaults for Add. Font, StartShape, EndShape, StartSize and EndSize
    /// also push a new value to the items already stored, while Color, Width, Style and Format only
    /// reach items added afterwards.
    /// </summary>
    public class Dimensions : CollectionBase
    {
        #region フィールド

        private const string m_ClassName = "Dimensions";            //クラス名
        /// <summary>
        /// Layout, TextLocation, Offset, ExtLength and Layer are only stored and returned by their
        /// properties. Neither Add overload copies them onto items, and the second Add takes these
        /// values as parameters instead.
        /// </summary>
        public DimLayoutEnum m_Layout = DimLayoutEnum.Below;        //寸法線の配置
        public DimTextLocationEnum m_TextLocation = DimTextLocationEnum.Above; //文字の配置
        private float m_Offset = 0.0f;                              //測定基準点から寸法線までの距離
        private float m_ExtLength = 0.0f;                           //寸法補助線の長さ
        private string m_Layer = string.Empty;                      //寸法のﾚｲﾔﾏｽﾀ情報
        private Font m_Font = new Font("ＭＳ ゴシック", 9.0f);       //文字フォント
        private Color m_Color = Color.Green;                        //寸法の色
        private float m_Width = 1.0f;                               //幅
        private DashStyle m_Style = DashStyle.Solid;                //描画ラインのスタイル
        private LineEndShapeEnum m_StartShape = LineEndShapeEnum.Circle;  //矢印
        private LineEndShapeEnum m_EndShape = LineEndShapeEnum.Circle;  //矢印
        private SizeF m_StartSize = new SizeF(50f, 50f);            //矢印のｻｲｽﾞ
        private SizeF m_EndSize = new SizeF(50f, 50f);              //矢印のｻｲｽﾞ
        /// <summary>
        /// Add and Clone pass this string on to each item; the class itself formats no numbers with
        /// it.
        /// </summary>
        private string m_Format = "#,###.#";                        //数値の表示形式
        private bool m_Visible = true;                              //表示非表示
        private bool m_Enabled = true;                              //有効無効
        /// <summary>
        /// BeforeChange and Changed fire around list changes and also when a stored item raises
        /// BeforeDataChange or DataChanged. RestrainChange silences both, but it has no effect on
        /// LayerStatusChanged.
        /// </summary>
        public event EventHandler BeforeChange;                     //ｺﾚｸｼｮﾝ変更前ｲﾍﾞﾝﾄ
        public event EventHandler Changed;                          //ｺﾚｸｼｮﾝ変更後ｲﾍﾞﾝﾄ
        public event EventHandler LayerStatusChanged;               //ﾚｲﾔ表示状態変更後ｲﾍﾞﾝﾄ
        /// <summary>
        /// A null value means no layer is excluded. GetProperties compares each item's layer with
        /// these names exactly, case-sensitively, and leaves matching items out of its table.
        /// </summary>
        private string[] m_ExcludedLayers = null;                   //非表示ﾚｲﾔﾘｽﾄ
        /// <summary>
        /// While this is true, OnBeforeChange and OnChanged return without raising anything, so
        /// many adds or removals can run without a notification for each one.
        /// </summary>
        private bool m_RestrainChange = false;                      //変更ｲﾍﾞﾝﾄ呼び出し抑制ﾌﾗｸﾞ

        #endregion

        #region [コンストラクタ]

        public Dimensions()
        {
        }

        #endregion

        #region -- プロパティ --

        //ｲﾝﾃﾞｸｻ
        public DimensionObject this[int index]
        {
            get
            {
                // The item is stored as object in the CollectionBase list and cast back here. An
                // index outside 0 to Count-1 throws ArgumentOutOfRangeException from the inner
                // list.
                return (DimensionObject)this.List[index];
            }
            set
            {
                // Replaces the item in place between the two change events. Unlike Add, the new
                // value gets none of the collection defaults and no subscription to its change
                // events.
                OnBeforeChange();
                this.List[index] = value;
                OnChanged();
            }
        }

        //クラス名
        public string ClassName
        {
            get
            {
                return m_ClassName;
            }
        }

        //寸法線配置情報
        public DimLayoutEnum Layout
        {
            get
            {
                return m_Layout;
            }
            set
            {
                m_Layout = value;
            }
        }

        //文字配置情報
        public DimTextLocationEnum TextLocation
        {
            get
            {
                return m_TextLocation;
            }
            set
            {
                m_TextLocation = value;
            }
        }

        //測定基準点から寸法線までの距離
        public float Offset
        {
            get
            {
                return m_Offset;
            }
            set
            {
                m_Offset = value;
            }
        }

        //寸法補助線の長さ
        public float ExtLength
        {
            get
            {
                return m_ExtLength;
            }
            set
            {
                m_ExtLength = value;
            }
        }

        //文字フォント
        public Font Font
        {
            get
            {
                return m_Font;
            }
            set
            {
                m_Font = value;
                //全ての寸法線にも適用する
                for (int a = 0; a < this.Count; a++)
                {
                    // Overwrites each stored item's font, including fonts that were set on items
                    // one by one. Items added later receive the same value through Add.
                    this[a].Font = m_Font;
                }
            }
        }

        //数値の表示形式
        public string Format
        {
            get
            {
                return m_Format;
            }
            set
            {
                m_Format = value;
            }
        }

        //始点側の矢印の種類
        public LineEndShapeEnum StartShape
        {
            get
            {
                return m_StartShape;
            }
            set
            {
                m_StartShape = value;
                //全ての寸法線にも適用する
                for (int a = 0; a < this.Count; a++)
                {
                    this[a].StartShape = m_StartShape;
                }
            }
        }

        //終点側の矢印の種類
        public LineEndShapeEnum EndShape
        {
            get
            {
                return m_EndShape;
            }
            set
            {
                m_EndShape = value;
                //全ての寸法線にも適用する
                for (int a = 0; a < this.Count; a++)
                {
                    this[a].EndShape = m_EndShape;
                }
            }
        }

        //始点側の矢印のサイズ
        public SizeF StartSize
        {
            get
            {
                return m_StartSize;
            }
            set
            {
                m_StartSize = value;
                //全ての寸法線にも適用する
                for (int a = 0; a < this.Count; a++)
                {
                    // SizeF is a struct, so each item receives its own copy of the size value.
                    this[a].StartSize = m_StartSize;
                }
            }
        }

        //終点側の矢印のサイズ
        public SizeF EndSize
        {
            get
            {
                return m_EndSize;
            }
            set
            {
                m_EndSize = value;
                //全ての寸法線にも適用する
                for (int a = 0; a < this.Count; a++)
                {
                    this[a].EndSize = m_EndSize;
                }
            }
        }

        //寸法カラー
        public Color Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                m_Color = value;
            }
        }

        //ラインの太さ
        public float Width
        {
            get
            {
                return m_Width;
            }
            set
            {
                m_Width = value;
            }
        }

        //描画ラインのスタイル
        public DashStyle Style
        {
            get
            {
                return m_Style;
            }
            set
            {
                m_Style = value;
            }
        }

        //寸法レイヤ
        public string Layer
        {
            get
            {
                return m_Layer;
            }
            set
            {
                m_Layer = value;
            }
        }

        //表示・非表示
        public bool Visible
        {
            get
            {
                return m_Visible;
            }
            set
            {
                // Only the collection's flag changes; the items keep their own Visible values.
                // LayerStatusChanged is raised on every set, even when the value does not change.
                m_Visible = value;
                OnLayerStatusChanged();
            }
        }

        //有効・無効
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                // Only the collection's flag is set here; SetEnabled is what changes the items.
                m_Enabled = value;
            }
        }

        //非表示ﾚｲﾔﾘｽﾄ
        public string[] ExcludedLayers
        {
            get
            {
                return m_ExcludedLayers;
            }
            set
            {
                m_ExcludedLayers = value;
            }
        }

        //変更ｲﾍﾞﾝﾄ呼び出し抑制ﾌﾗｸﾞ
        public bool RestrainChange
        {
            get
            {
                return m_RestrainChange;
            }
            set
            {
                // Setting this back to false raises nothing, and changes made while it was true
                // are not reported afterwards.
                m_RestrainChange = value;
            }
        }

        #endregion

        #region -- コレクション制御 --

        /// <summary>
        /// コレクションに寸法を追加します
        /// </summary>
        /// <param name="dim">追加する寸法</param>
        public void Add(DimensionObject dim)
        {
            //フォント
            dim.Font = m_Font;
            //カラー
            dim.Color = m_Color;
            //ライン
            dim.Width = m_Width;
            // Each stamped value replaces the item's own value, so a dimension taken from another
            // collection loses its earlier style. AddKeepStyle is the path that keeps it.
            dim.Style = m_Style;
            //矢印
            dim.StartShape = m_StartShape;
            dim.EndShape = m_EndShape;
            //矢印のｻｲｽﾞ
            dim.StartSize = m_StartSize;
            dim.EndSize = m_EndSize; 
            //数値の表示形式
            dim.Format = m_Format;

            // The styles are applied before insertion, so Changed handlers already see the item
            // with this collection's settings.
            OnBeforeChange();
            this.List.Add(dim);
            OnChanged();
            if (dim != null)
            {
                //ｺﾚｸｼｮﾝ変更前(ｺﾚｸｼｮﾝ内のｵﾌﾞｼﾞｪｸﾄ変更時)ｲﾍﾞﾝﾄ
                dim.BeforeDataChange += new EventHandler(BeforeDataChange);
                //ｺﾚｸｼｮﾝ変更後(ｺﾚｸｼｮﾝ内のｵﾌﾞｼﾞｪｸﾄ変更時)ｲﾍﾞﾝﾄ
                dim.DataChanged += new EventHandler(DataChanged);
            }            
        }

        /// <summary>
        /// コレクションに寸法を追加します
        /// </summary>
        /// <param name="start">始点座標</param>
        /// <param name="end">終点座標</param>
        /// <param name="text">寸法の文字</param>
        /// <param name="layout">寸法線の配置位置</param>
        /// <param name="textLocation">文字の配置位置</param>
        /// <param name="offset">測定基準点から寸法線までの距離</param>
        /// <param name="extLength">寸法補助線の長さ</param>
        /// <param name="layer">ﾚｲﾔ名</param>
        public void Add(PointF start, PointF end, string text, DimLayoutEnum layout, DimTextLocationEnum textLocation, float offset, float extLength, string layer)
        {
            // The constructor receives the geometry, text and placement, and the styling then
            // comes from the collection defaults, as in the other Add overload.
            DimensionObject addDim = new DimensionObject(start, end, text, layout, textLocation, offset, extLength, layer);
            //フォント
            addDim.Font = m_Font;
            //カラー
            addDim.Color = m_Color;
            //ライン
            addDim.Width = m_Width;
            addDim.Style = m_Style;
            //矢印
            addDim.StartShape = m_StartShape;
            addDim.EndShape = m_EndShape;
            //矢印のｻｲｽﾞ
            addDim.StartSize = m_StartSize;
            addDim.EndSize = m_EndSize;
            //数値の表示形式
            addDim.Format = m_Format;

            OnBeforeChange();
            this.List.Add(addDim);
            OnChanged();
            if (addDim != null)
            {
                //ｺﾚｸｼｮﾝ変更前(ｺﾚｸｼｮﾝ内のｵﾌﾞｼﾞｪｸﾄ変更時)ｲﾍﾞﾝﾄ
                addDim.BeforeDataChange += new EventHandler(BeforeDataChange);
                //ｺﾚｸｼｮﾝ変更後(ｺﾚｸｼｮﾝ内のｵﾌﾞｼﾞｪｸﾄ変更時)ｲﾍﾞﾝﾄ
                addDim.DataChanged += new EventHandler(DataChanged);
            }
        }

        /// <summary>
        /// 指定の寸法を追加します
        /// </summary>
        /// <param name="dimensions">追加する寸法群</param>
        public void AddDimensions(Dimensions dimensions)
        {
            // Each item goes through Add, so it is restyled with this collection's defaults and
            // subscribed here while it stays in the source as well. The same object is then held
            // by both collections, and its change events are also forwarded by this one.
            for (int a = 0; a < dimensions.Count; a++)
            {
                DimensionObject addDim = dimensions[a];
                this.Add(addDim);
            }
        }

        /// <summary>
        /// 指定の寸法を追加します
        /// </summary>
        /// <param name="dimensions">追加する寸法群</param>
        public void AddDimensions(List<DimensionObject> dimensions)
        {
            // Works like the Dimensions overload, for a plain list; the list itself is not
            // changed.
            for (int a = 0; a < dimensions.Count; a++)
            {
                DimensionObject addDim = dimensions[a];
                this.Add(addDim);
            }
        }

        /// <summary>
        /// コレクションから寸法を削除します
        /// </summary>
        /// <param name="index">対象のｲﾝﾃﾞｯｸｽ</param>
        public void Remove(int index)
        {
            // The valid range is 0 to Count-1. For example, with 3 items, index 3 throws
            // InvalidIndexException and no event is raised.
            if ((index >= 0) && (index < this.Count))
            {
                OnBeforeChange();
                this.List.RemoveAt(index);
                OnChanged();
            }
            else
            {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// コレクションから寸法を削除する
        /// </summary>
        /// <param name="dim">対象の寸法</param>
        public void Remove(DimensionObject dim)
        {
            // An item that is not in the collection is ignored silently and raises no event, while
            // the index overload throws instead.
            if (this.List.Contains(dim))
            {
                OnBeforeChange();
                this.List.Remove(dim);
                OnChanged();
            }
        }

        /// <summary>
        /// 指定の寸法を削除します
        /// </summary>
        /// <param name="dimensions">削除する寸法群</param>
        public void RemoveRange(Dimensions dimensions)
        {
            // Each item is removed through Remove(DimensionObject), so items missing from this
            // collection are skipped, and each removal raises its own pair of events.
            for (int a = 0; a < dimensions.Count; a++)
            {
                this.Remove(dimensions[a]);
            }
        }

        /// <summary>
        /// 指定の寸法を削除します
        /// </summary>
        /// <param name="dimensions">削除する寸法群</param>
        public void RemoveRange(List<DimensionObject> dimensions)
        {
            for (int a = 0; a < dimensions.Count; a++)
            {
                this.Remove(dimensions[a]);
            }
        }

        /// <summary>
        /// コレクションの指定ﾚｲﾔの寸法を削除します
        /// </summary>
        public void Clear(string[] layer)
        {
            // The loop walks from the end because each Remove shifts the later items down by one,
            // and a forward loop would skip the item after every removal. Names are compared
            // exactly and case-sensitively. If a name appears twice in layer, the repeated match
            // calls Remove on an item already gone, which its Contains check skips.
            for (int a = this.List.Count - 1; a >= 0; a--)
            {
                DimensionObject dim = (DimensionObject)this.List[a];
                for (int b = 0; b < layer.Length; b++)
                {
                    if (dim.Layer == layer[b]) this.Remove(dim);
                }
            }
        }

        /// <summary>
        /// 指定の寸法がｺﾚｸｼｮﾝに存在するかを確認する
        /// </summary>
        /// <param name="dim">対象の寸法</param>
        /// <returns>真：存在する、偽：存在しない</returns>
        public bool Contains(DimensionObject dim)
        {
            return this.List.Contains(dim);
        }

        /// <summary>
        /// Calls Equals on each stored item with dim and returns the first matching position. It
        /// returns -1 when nothing matches or the collection is empty.
        /// </summary>
        public int IndexOf(DimensionObject dim)
        {
            for (int a = 0; a < this.Count; a++)
            {
                if (this[a].Equals(dim)) return a;
            }
            return -1;
        }

        /// <summary>
        /// 指定ﾚｲﾔで検索しﾋｯﾄした最初のｲﾝﾃﾞｯｸｽを返します（ﾋｯﾄしなければ-1を返す）
        /// </summary>
        /// <param name="layer">対象のﾚｲﾔ名</param>
        /// <returns>ﾋｯﾄしたﾌﾟﾛﾊﾟﾃｨのｲﾝﾃﾞｯｸｽ</returns>
        public int IndexOf(string layer)
        {
            // The comparison is exact and case-sensitive. For example, with item layers "A", "b",
            // "B", the layer "B" returns 2.
            for (int a = 0; a < this.Count; a++)
            {
                if (this[a].Layer == layer) return a;
            }
            return -1;
        }

        /// <summary>
        /// 指定ﾚｲﾔで検索しﾋｯﾄしたｲﾝﾃﾞｯｸｽを配列で返します（ﾋｯﾄしなければ空配列を返す）
        /// </summary>
        /// <param name="layer">対象のﾚｲﾔ名</param>
        /// <returns>ﾋｯﾄしたﾌﾟﾛﾊﾟﾃｨのｲﾝﾃﾞｯｸｽ配列</returns>
        public int[] IndexesOf(string layer)
        {
            // Positions are visited once from 0 upward, so the returned indexes are in ascending
            // order.
            List<int> indexes = new List<int>();
            for (int a = 0; a < this.Count; a++)
            {
                if (this[a].Layer == layer)
                {
                    if (!(indexes.Contains(a))) indexes.Add(a);
                }
            }
            return indexes.ToArray();
        }

        /// <summary>
        /// 指定ﾚｲﾔで検索しﾋｯﾄしたｲﾝﾃﾞｯｸｽを配列で返します（ﾋｯﾄしなければ空配列を返す）
        /// </summary>
        /// <param name="layers">対象のﾚｲﾔ名</param>
        /// <returns>ﾋｯﾄしたﾌﾟﾛﾊﾟﾃｨのｲﾝﾃﾞｯｸｽ配列</returns>
        public int[] IndexesOf(string[] layers)
        {
            List<int> indexes = new List<int>();
            for (int a = 0; a < this.Count; a++)
            {
                // layers.Contains is LINQ's Enumerable.Contains on the array, which is an exact,
                // case-sensitive match.
                if (layers.Contains(this[a].Layer))
                {
                    if (!(indexes.Contains(a))) indexes.Add(a);
                }
            }
            return indexes.ToArray();
        }

        #endregion

        #region -- ﾗｲﾝの操作 --

        /// <summary>
        /// ﾗｲﾝを移動する
        /// </summary>
        /// <param name="index">ﾗｲﾝのｲﾝﾃﾞｯｸｽ</param>
        /// <param name="x">X方向の移動距離</param>
        /// <param name="y">Y方向の移動距離</param>
        public void Move(int index, float x, float y)
        {
            //ｲﾝﾃﾞｯｸｽ範囲ﾁｪｯｸ
            if ((index >= 0) && (index < this.Count))
            {
                //ｲﾝﾃﾞｯｸｽからｵﾌﾞｼﾞｪｸﾄを取得
                DimensionObject bufDim = (DimensionObject)this.List[index];
                //移動
                bufDim.Start = new PointF(bufDim.Start.X + x, bufDim.Start.Y + y);
                // Both endpoints shift by the same amounts, so length and direction are kept. For
                // example, Start (100,200) and End (300,200) with x=10 and y=-5 become (110,195)
                // and (310,195). This method raises no collection event itself.
                bufDim.End   = new PointF(bufDim.End.X + x, bufDim.End.Y + y);
            }
            else
            {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// 全てのﾗｲﾝを移動する
        /// </summary>
        /// <param name="x">X方向の移動距離</param>
        /// <param name="y">Y方向の移動距離</param>
        /// <param name="isVisibleOnly">表示中のﾗｲﾝのみ移動する</param>
        public void MoveAll(float x, float y, bool isVisibleOnly = false)
        {
            //基準点からの移動距離がないなら処理をやめる
            if ((x == 0.0f) && (y == 0.0f)) return;
            //全てのラインを移動する
            for (int a = 0; a < this.Count; a++)
            {
                // When isVisibleOnly is false every item moves. When it is true, only items whose
                // Visible is true move. The zero check above returns before any item is touched.
                DimensionObject bufDim = this[a];
                if (isVisibleOnly == false || bufDim.Visible == true)
                {
                    //移動
                    bufDim.Start = new PointF(bufDim.Sx + x, bufDim.Sy + y);
                    bufDim.End = new PointF(bufDim.Ex + x, bufDim.Ey + y);
                }
            }
        }

        /// <summary>
        /// ﾗｲﾝを回転する
        /// </summary>
        /// <param name="center">回転の基準座標</param>
        /// <param name="angle">回転角度（-360～360度）</param>
        public void Rotate(PointF center, float angle)
        {
            //回転量がないなら処理をやめる
            if (angle == 0.0f) return;
            //全てのラインを回転する
            for (int a = 0; a < this.Count; a++)
            {
                // Each item rotates about the same center point, so the group turns as a whole.
                // The angle is passed on without any range check here.
                this[a].Rotate(center, angle);
            }
        }

        /// <summary>
        /// ﾗｲﾝを反転する
        /// </summary>
        /// <param name="line">対象ﾗｲﾝ</param>
        public void Invert(LineObject line)
        {
            //全てのラインを反転する
            for (int a = 0; a < this.Count; a++)
            {
                // Each item mirrors itself against the same line. This method checks neither
                // Locked nor Visible before handing the work to the item.
                this[a].Invert(line);
            }
        }

        #endregion

        #region -- ﾚｲﾔ制御 --
        //-------------- レイヤー制御メソッド（このクラスで定義する、処理は中でプロパティに対して行う）--------------
        /// <summary>
        /// 全てのﾚｲﾔを表示する
        /// </summary>
        public void ShowLayer()
        {
            // refresh becomes true on the first item, so LayerStatusChanged fires once when the
            // collection has items and not at all when it is empty.
            bool refresh = false;
            for (int a = 0; a < this.Count; a++)
            {
                DimensionObject line = (DimensionObject)this.List[a];
                line.Visible = true;
                refresh = true;
            }
            if (refresh) OnLayerStatusChanged();
        }

        /// <summary>
        /// 指定ﾚｲﾔを表示する
        /// </summary>
        public void ShowLayer(string[] layers)
        {
            //全てのﾗｲﾝのﾚｲﾔをﾁｪｯｸ
            for (int a = 0; a < this.Count; a++)
            {
                DimensionObject line = (DimensionObject)this.List[a];
                // The match is exact and case-sensitive, and this overload raises no
                // LayerStatusChanged, unlike ShowLayer() and ShowLayer(string, bool).
                if (layers.Contains(line.Layer))
                {
                    line.Visible = true;
                }
            }
        }

        /// <summary>
        /// 指定ﾚｲﾔを表示する
        /// </summary>
        public void ShowLayer(string layer, bool partialMatch = false)
        {
            bool refresh = false;
            // Both branches compare upper-cased names, so case is ignored. For example, "dim"
            // matches "DIM" as a full match, and with partialMatch it also matches "SUBDIM_1",
            // because IndexOf finds "DIM" inside it.
            if (partialMatch == false) //完全一致
            {
                //全てのﾗｲﾝのﾚｲﾔをﾁｪｯｸ
                for (int a = 0; a < this.Count; a++)
                {
                    DimensionObject line = (DimensionObject)this.List[a];
                    if (line.Layer.ToUpper() == layer.ToUpper())
                    {
                        line.Visible = true;
                        refresh = true;
                    }
                }
            }
            else //部分一致
            {
                //全てのﾗｲﾝのﾚｲﾔをﾁｪｯｸ
                for (int a = 0; a < this.Count; a++)
                {
                    DimensionObject line = (DimensionObject)this.List[a];
                    if (line.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1)
                    {
                        line.Visible = true;
                        refresh = true;
                    }
                }
            }                
            // The event fires once after the loop, and only if at least one item matched.
            if (refresh) OnLayerStatusChanged();
        }

        /// <summary>
        /// 全てのﾚｲﾔを非表示にする
        /// </summary>
        public void HideLayer()
        {
            // Mirrors ShowLayer(): one event when the collection has items, none when it is empty.
            bool refresh = false;
            for (int a = 0; a < this.Count; a++)
            {
                DimensionObject line = (DimensionObject)this.List[a];
                line.Visible = false;
                refresh = true;
            }
            if (refresh) OnLayerStatusChanged();
        }

        /// <summary>
        /// 指定ﾚｲﾔを非表示にする
        /// </summary>
        public void HideLayer(string[] layers)
        {
            //全てのﾗｲﾝのﾚｲﾔをﾁｪｯｸ
            for (int a = 0; a < this.Count; a++)
            {
                DimensionObject line = (DimensionObject)this.List[a];
                // The match is exact and case-sensitive, and no LayerStatusChanged is raised, as
                // in ShowLayer(string[]).
                if (layers.Contains(line.Layer))
                {
                    line.Visible = false;
                }
            }
        }

        /// <summary>
        /// 指定ﾚｲﾔを非表示にする
        /// </summary>
        public void HideLayer(string layer, bool partialMatch = false)
        {
            bool refresh = false;
            // Uses the same matching rules as ShowLayer(string, bool), but matched items are
            // hidden instead of shown.
            if (partialMatch == false) //完全一致
            {
                //全てのﾗｲﾝのﾚｲﾔをﾁｪｯｸ
                for (int a = 0; a < this.Count; a++)
                {
                    DimensionObject line = (DimensionObject)this.List[a];
                    if (line.Layer.ToUpper() == layer.ToUpper())
                    {
                        line.Visible = false;
                        refresh = true;
                    }
                }
            }
            else //部分一致
            {
                //全てのﾗｲﾝのﾚｲﾔをﾁｪｯｸ
                for (int a = 0; a < this.Count; a++)
                {
                    DimensionObject line = (DimensionObject)this.List[a];
                    if (line.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1)
                    {
                        line.Visible = false;
                        refresh = true;
                    }
                }
            }
            if (refresh) OnLayerStatusChanged();
        }

        /// <summary>
        ///寸法を有効状態にする
        /// </summary>
        public void SetEnabled(bool enabled)
        {
            // Sets every item regardless of layer and raises no event. The collection's own
            // Enabled flag is left as it is.
            for (int a = 0; a < this.Count; a++)
            {
                DimensionObject dim = (DimensionObject)this.List[a];                
                dim.Enabled = enabled;
            }
        }

        /// <summary>
        ///寸法を有効状態にする
        /// </summary>
        public void SetEnabled(string layer, bool enabled)
        {
            for (int a = 0; a < this.Count; a++)
            {
                DimensionObject dim = (DimensionObject)this.List[a];
                // string.Empty matches every item; any other name is compared ignoring case. For
                // example, "a" sets the items on layers "A" and "a".
                if (layer == string.Empty || dim.Layer.ToUpper() == layer.ToUpper() ) dim.Enabled = enabled;
            }
        }

        /// <summary>
        ///寸法を有効状態にする
        /// </summary>
        public void SetEnabled(string[] layers, bool enabled)
        {
            for (int a = 0; a < this.Count; a++)
            {
                DimensionObject dim = (DimensionObject)this.List[a];
                // Unlike the single-name overload, the matching here is exact and case-sensitive.
                if (layers.Contains(dim.Layer))
                {
                    dim.Enabled = enabled;
                }
            }
        }

        /// <summary>
        //全てのﾗｲﾝをロック
        /// </summary>
        public void Lock()
        {
            // Sets Locked on every item. Nothing is raised, and no collection flag records the
            // lock state.
            for (int a = 0; a < this.Count; a++)
            {
                DimensionObject dim = (DimensionObject)this.List[a];
                dim.Locked = true;
            }
        }

        /// <summary>
        //指定のﾚｲﾔをロック
        /// </summary>
        public void Lock(string layer)
        {
            for (int a = 0; a < this.Count; a++)
            {
                DimensionObject dim = (DimensionObject)this.List[a];
                // Compares names ignoring case, like ShowLayer(string, bool) without partial
                // matching.
                if (dim.Layer.ToUpper() == layer.ToUpper()) dim.Locked = true;
            }
        }

        /// <summary>
        //全てのﾗｲﾝのﾛｯｸを解除
        /// </summary>
        public void UnLock()
        {
            // The counterpart of Lock(): clears Locked on every item without raising anything.
            for (int a = 0; a < this.Count; a++)
            {
                DimensionObject dim = (DimensionObject)this.List[a];
                dim.Locked = false;
            }
        }

        /// <summary>
        //指定のﾚｲﾔのﾛｯｸを解除
        /// </summary>
        public void UnLock(string layer)
        {
            for (int a = 0; a < this.Count; a++)
            {
                DimensionObject dim = (DimensionObject)this.List[a];
                // The same case-insensitive match as Lock(string), clearing Locked instead of
                // setting it.
                if (dim.Layer.ToUpper() == layer.ToUpper()) dim.Locked = false;
            }
        }

        #endregion

        #region -- ヒットテスト --

        /// <summary>
        /// 指定のＩＤでｺﾚｸｼｮﾝ内を検索しﾋｯﾄしたｲﾝﾌﾟﾚｲｸｽを返す（ﾋｯﾄしなければnullを返す）
        /// </summary>
        /// <param name="id">対象のＩＤ</param>
        /// <returns>ヒットした寸法のｲﾝﾌﾟﾚｲｸｽ</returns>
        public DimensionObject SearchById(int id)
        {
            // Returns the first item with that Id, so if several items share an Id, the later ones
            // are never returned.
            for (int a = 0; a < this.Count; a++)
            {
                if (this[a].Id == id) return this[a];
            }
            return null;
        }

        /// <summary>
        /// 指定ﾚｲﾔで検索しﾋｯﾄした図形をｺﾚｸｼｮﾝにして返す（ﾋｯﾄしなければ空のｺﾚｸｼｮﾝを返す）
        /// </summary>
        /// <param name="layer">対象のﾚｲﾔ名</param>
        /// <returns>ﾋｯﾄした図形群</returns>
        public Dimensions SearchByLayer(string layer)
        {
            // The result shares the same DimensionObject instances. Their styles are kept, and
            // no handlers of the new collection are attached to them.
            Dimensions bufDims = new Dimensions();
            // The match is exact and case-sensitive, and the hits keep their collection order.
            for (int a = 0; a < this.Count; a++)
            {
                if (this[a].Layer == layer) bufDims.List.Add(this[a]);
            }
            return bufDims;
        }

        /// <summary>
        /// 指定ﾚｲﾔで検索しﾋｯﾄした図形をｺﾚｸｼｮﾝにして返す（ﾋｯﾄしなければ空のｺﾚｸｼｮﾝを返す）
        /// </summary>
        /// <param name="layers">対象のﾚｲﾔ名</param>
        /// <returns>ﾋｯﾄした図形群</returns>
        public Dimensions SearchByLayer(string[] layers)
        {
            // If the same layer is given twice, its dimensions are added twice.
            Dimensions bufDims = new Dimensions();
            // Results are grouped by the order of layers, not by collection order. For example,
            // layers {"B","A"} puts all B items before all A items.
            for (int a = 0; a < layers.Length; a++)
            {
                Dimensions hits = SearchByLayer(layers[a]);
                for (int b = 0; b < hits.Count; b++) bufDims.List.Add(hits[b]);
            }
            return bufDims;
        }

        //寸法の書式を変えずにｺﾚｸｼｮﾝに追加する
        private void AddKeepStyle(DimensionObject dim)
        {
            // Uses the same event bracketing and subscription as Add but does not stamp the
            // defaults, so Clone's copies keep their per-item styles.
            OnBeforeChange();
            this.List.Add(dim);
            OnChanged();
            dim.BeforeDataChange += new EventHandler(BeforeDataChange);
            dim.DataChanged += new EventHandler(DataChanged);
        }

        #endregion

        #region -- ｺﾋﾟｰ --

        /// <summary>
        /// 指定の寸法ｺﾚｸｼｮﾝの複製を作る
        /// </summary>
        /// <returns>指定の寸法ｺﾚｸｼｮﾝの複製</returns>
        public Dimensions Clone()
        {
            // The style fields are set as this collection's defaults. Each clone keeps the
            // per-item values copied just below.
            Dimensions EcDim = new Dimensions();
            //フォント
            EcDim.Font = m_Font;
            //カラー
            EcDim.Color = m_Color;
            //ライン
            EcDim.Width = m_Width;
            // EcDim is still empty at this point, so the setters that push values to items loop
            // over nothing and only set the defaults.
            EcDim.Style = m_Style;
            //矢印
            EcDim.StartShape = m_StartShape;
            EcDim.EndShape = m_EndShape;
            //矢印のｻｲｽﾞ
            EcDim.StartSize = m_StartSize;
            EcDim.EndSize = m_EndSize;
            //数値の表示形式
            EcDim.Format = m_Format;
            //数の分だけ寸法線
            for (int a = 0; a < this.Count; a++)
            {
                DimensionObject dim = (DimensionObject)this.List[a];
                // A new DimensionObject is built from each item's geometry and placement, and then
                // style, Name, Tag and Locked are copied. Id, Visible, Enabled and HighLight are
                // not assigned here, so each copy keeps what the constructor gives it.
                DimensionObject cloneDim = new DimensionObject(dim.Start, dim.End, dim.Text, dim.Layout,
                                                dim.TextLocation, dim.Offset, dim.ExtLength, dim.Layer);
                cloneDim.Font         = dim.Font;
                cloneDim.Color        = dim.Color;
                cloneDim.Width        = dim.Width;
                cloneDim.Style        = dim.Style;
                cloneDim.StartShape   = dim.StartShape;
                cloneDim.EndShape     = dim.EndShape;
                cloneDim.StartSize    = dim.StartSize;
                cloneDim.EndSize      = dim.EndSize;
                cloneDim.Format       = dim.Format;
                cloneDim.Name         = dim.Name;
                cloneDim.Tag          = dim.Tag;
                cloneDim.Locked       = dim.Locked;
                // Hashtable.Clone makes a shallow copy: the copy has its own table, but its keys
                // and values are the same object references as in the source.
                cloneDim.Info         = dim.Info.Clone();
                EcDim.AddKeepStyle(cloneDim);
            }
            // Layout, TextLocation, Offset, ExtLength, Layer, Visible, Enabled, ExcludedLayers and
            // RestrainChange are not copied, so the returned collection has its defaults for them
            // and no event subscribers.
            return EcDim;
        }

        /// <summary>
        /// Listに変換する
        /// </summary>
        /// <returns></returns>
        public List<DimensionObject> ToList()
        {
            // The list is new but holds the same item objects. Adding to it or removing from it
            // does not change this collection, while changing an item changes the shared object.
            List<DimensionObject> bufList = new List<DimensionObject>();
            for (int a = 0; a < this.Count; a++)
            {
                bufList.Add((DimensionObject)this.List[a]);
            }
            return bufList;
        }
        #endregion

        #region -- プロパティ値 --

        /// <summary>
        /// DataTableに寸法群のプロパティ値を出力する
        /// </summary>
        /// <returns>プロパティ値を含んだDataTable</returns>
        public DataTable GetProperties(bool isArgb = false)
        {
            // The table's columns are fixed here in this order. Color is stored as an Int32 whose
            // meaning depends on isArgb.
            DataTable ordinaryDataTable = new DataTable("Dimension");
            DataColumn column = null;
            try
            {
                //インデックス
                column = new DataColumn("Index", typeof(System.Int32));
                ordinaryDataTable.Columns.Add(column);
                //Id
                column = new DataColumn("Id", typeof(System.Int32));
                ordinaryDataTable.Columns.Add(column);
                //寸法始点座標X値
                column = new DataColumn("SX", typeof(System.Single));
                ordinaryDataTable.Columns.Add(column);
                //寸法始点座標Y値
                column = new DataColumn("SY", typeof(System.Single));
                ordinaryDataTable.Columns.Add(column);
                //寸法終点座標X値
                column = new DataColumn("EX", typeof(System.Single));
                ordinaryDataTable.Columns.Add(column);
                //寸法終点座標Y値
                column = new DataColumn("EY", typeof(System.Single));
                ordinaryDataTable.Columns.Add(column);
                //テキスト
                column = new DataColumn("Text", typeof(System.String));
                ordinaryDataTable.Columns.Add(column);
                //寸法線配置
                column = new DataColumn("Layout", typeof(System.String));
                ordinaryDataTable.Columns.Add(column);
                //文字配置
                column = new DataColumn("TextLocation", typeof(System.String));
                ordinaryDataTable.Columns.Add(column);
                //測定基準点から寸法線までの距離
                column = new DataColumn("Offset", typeof(System.Single));
                ordinaryDataTable.Columns.Add(column);
                //寸法補助線の長さ
                column = new DataColumn("ExtLength", typeof(System.Single));
                ordinaryDataTable.Columns.Add(column);
                //レイヤ
                column = new DataColumn("Layer", typeof(System.String));
                ordinaryDataTable.Columns.Add(column);
                //フォント
                column = new DataColumn("FontName", typeof(System.String));
                ordinaryDataTable.Columns.Add(column);
                column = new DataColumn("FontSize", typeof(System.Single));
                ordinaryDataTable.Columns.Add(column);
                column = new DataColumn("FontUnit", typeof(System.String));
                ordinaryDataTable.Columns.Add(column);
                column = new DataColumn("FontStyle", typeof(System.Drawing.FontStyle));
                ordinaryDataTable.Columns.Add(column);
                //線の色
                column = new DataColumn("Color", typeof(System.Int32));
                ordinaryDataTable.Columns.Add(column);
                //線の太さ
                column = new DataColumn("Width", typeof(System.Single));
                ordinaryDataTable.Columns.Add(column);
                //描画ラインのスタイル
                column = new DataColumn("Style", typeof(System.Drawing.Drawing2D.DashStyle));
                ordinaryDataTable.Columns.Add(column);
                //始点矢印
                column = new DataColumn("StartShape", typeof(System.String));
                ordinaryDataTable.Columns.Add(column);
                //終点矢印
                column = new DataColumn("EndShape", typeof(System.String));
                ordinaryDataTable.Columns.Add(column);
                //始点矢印横幅
                column = new DataColumn("StartWidth", typeof(System.Single));
                ordinaryDataTable.Columns.Add(column);
                //終点矢印横幅
                column = new DataColumn("EndWidth", typeof(System.Single));
                ordinaryDataTable.Columns.Add(column);
                //始点矢印高さ
                column = new DataColumn("StartHeight", typeof(System.Single));
                ordinaryDataTable.Columns.Add(column);
                //終点矢印高さ
                column = new DataColumn("EndHeight", typeof(System.Single));
                ordinaryDataTable.Columns.Add(column);
                //数値の表示形式
                column = new DataColumn("Format", typeof(System.String));
                ordinaryDataTable.Columns.Add(column);
                //独自のデータ用名前
                column = new DataColumn("Name", typeof(System.String));
                ordinaryDataTable.Columns.Add(column);
                //独自のデータ用タグ
                column = new DataColumn("Tag", typeof(System.String));
                ordinaryDataTable.Columns.Add(column);
                //ﾛｯｸ状態
                column = new DataColumn("Locked", typeof(System.Boolean));
                ordinaryDataTable.Columns.Add(column);

                //値を取得する
                for (int a = 0; a < this.Count; a++)
                {
                    // Reading the properties clears HighLight on each item as a side effect,
                    // including items whose layer is then excluded.
                    DimensionObject dim = this[a];
                    //ハイライトしていたら解除
                    if (dim.HighLight == true) dim.HighLight = false;
                    //非表示ﾚｲﾔﾁｪｯｸ
                    bool isExcludeLayer = false;
                    // Excluded items get no row, but Index keeps the collection position, so gaps
                    // appear. For example, with three items and the middle one on an excluded
                    // layer, the rows have Index 0 and 2.
                    if (m_ExcludedLayers != null)
                    {
                        for (int b = 0; b < m_ExcludedLayers.Length; b++)
                        {
                            if (dim.Layer == m_ExcludedLayers[b])
                            {
                                isExcludeLayer = true;
                                break;
                            }
                        }                        
                    }
                    if (isExcludeLayer == false)
                    {
                        //未エクスポート（非表示）ﾚｲﾔに無ければ
                        DataRow row = ordinaryDataTable.NewRow();
                        row["Index"] = a;
                        row["Id"] = dim.Id;
                        row["SX"] = dim.Start.X;
                        row["SY"] = dim.Start.Y;
                        row["EX"] = dim.End.X;
                        row["EY"] = dim.End.Y;
                        row["Text"] = dim.Text;
                        row["Layout"] = dim.Layout;
                        row["TextLocation"] = dim.TextLocation;
                        row["Offset"] = dim.Offset;
                        row["ExtLength"] = dim.ExtLength;
                        row["Layer"] = dim.Layer;
                        row["FontName"] = dim.Font.Name;
                        row["FontSize"] = dim.Font.Size;
                        row["FontUnit"] = dim.Font.Unit.ToString();
                        // The colour written next is either a Win32 COLORREF, which drops alpha
                        // and puts blue in the high byte, or an ARGB value. For example,
                        // Color.Green (R 0, G 128, B 0) gives 32768 with ToWin32 and -16744448
                        // with ToArgb.
                        row["FontStyle"] = dim.Font.Style;
                        //Win32形式またはARGB形式で出力
                        if (isArgb == false)
                            row["Color"] = ColorTranslator.ToWin32(dim.Color);
                        else
                            row["Color"] = dim.Color.ToArgb();
                        row["Width"] = dim.Width;
                        row["Style"] = dim.Style;
                        row["StartShape"] = dim.StartShape.ToString();
                        row["EndShape"] = dim.EndShape.ToString();
                        // Each arrow size is split into separate width and height columns, for the
                        // start and end arrows.
                        row["StartWidth"] = dim.StartSize.Width;
                        row["EndWidth"] = dim.EndSize.Width;
                        row["StartHeight"] = dim.StartSize.Height;
                        row["EndHeight"] = dim.EndSize.Height;
                        row["Format"] = dim.Format;
                        row["Name"] = dim.Name;
                        row["Tag"] = dim.Tag;
                        row["Locked"] = dim.Locked;
                        ordinaryDataTable.Rows.Add(row);
                    }
                }
                return ordinaryDataTable;
            }
            catch (Exception Ex)
            {
                // Any failure while building the table is thrown again as
                // ConvertDataTableException, carrying only the original message and this class
                // name.
                throw new ConvertDataTableException(Ex.Message, m_ClassName);
            }
            finally
            {
                if (column != null) column.Dispose();
            }
        }

        /// <summary>
        /// DataTableに寸法群の付属情報を出力する
        /// </summary>
        /// <returns>付属情報を含んだDataTable</returns>
        public DataTable GetInfo()
        {
            // Writes one row for each Info entry of each item, with the item's collection position
            // as Index, and items with an empty Info add no rows. ExcludedLayers is not applied
            // here, so every item's entries appear and their Index values match the Index column
            // of GetProperties.
            DataTable ordinaryDataTable = new DataTable("DimensionInfo");
            DataColumn column = null;
            try
            {
                //インデックス
                column = new DataColumn("Index", typeof(System.Int32));
                ordinaryDataTable.Columns.Add(column);
                //キー
                column = new DataColumn("Key", typeof(System.Object));
                ordinaryDataTable.Columns.Add(column);
                //値
                column = new DataColumn("Value", typeof(System.Object));
                ordinaryDataTable.Columns.Add(column);

                //値を取得する
                for (int a = 0; a < this.Count; a++)
                {
                    //情報を取得する
                    Hashtable htInfo = this[a].Info;
                    // Hashtable enumeration order is not defined, so the entries of one item may
                    // come out in any order.
                    foreach (DictionaryEntry item in htInfo)
                    {
                        DataRow row = ordinaryDataTable.NewRow();
                        row["Index"] = a;
                        row["Key"] = item.Key;
                        row["Value"] = item.Value;
                        ordinaryDataTable.Rows.Add(row);
                    }
                }
                return ordinaryDataTable;
            }
            catch (Exception Ex)
            {
                // Wraps failures in the same way as GetProperties.
                throw new ConvertDataTableException(Ex.Message, m_ClassName);
            }
            finally
            {
                if (column != null) column.Dispose();
            }
        }
        #endregion

        #region -- 描画 --
        //-------------- イベント発生メソッド --------------
        protected virtual void OnBeforeChange()
        {
            // Returns early while RestrainChange is set, so neither list changes nor forwarded
            // item changes are reported.
            if (m_RestrainChange) return;
            if (BeforeChange != null) BeforeChange(this, EventArgs.Empty);
        }
        protected virtual void OnChanged()
        {
            // Follows the same suppression rule as OnBeforeChange, so the two events are always
            // silenced together.
            if (m_RestrainChange) return;
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
        protected virtual void OnLayerStatusChanged()
        {
            // Not governed by RestrainChange: layer visibility events still fire while change
            // events are held back.
            if (LayerStatusChanged != null) LayerStatusChanged(this, EventArgs.Empty);
        }

        #endregion

        #region -- ｲﾍﾞﾝﾄﾊﾝﾄﾞﾗ --

        //ﾌﾟﾛﾊﾟﾃｨ変更前ﾊﾝﾄﾞﾗ
        private void BeforeDataChange(Object sender, EventArgs e)
        {
            // Forwards an item's before-change notification as this collection's BeforeChange,
            // still subject to RestrainChange. The sender becomes the collection, not the item.
            OnBeforeChange();
        }

        //ﾌﾟﾛﾊﾟﾃｨ変更後ﾊﾝﾄﾞﾗ
        private void DataChanged(Object sender, EventArgs e)
        {
            // Forwards the after-change notification in the same way. Because the collection is
            // passed as sender, handlers cannot tell which item changed.
            OnChanged();
        }

        #endregion
    }
}
