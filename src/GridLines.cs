/*
 * Keeps an ordered list of grid line LineObject items on top of CollectionBase, together with
 * default drawing attributes (color, shadow color, width, dash style, layer) that Add(PointF,
 * PointF) applies to each line it builds. Add, both Remove overloads, and Copy and Clear (which go
 * through Add and Remove) raise BeforeChange before the list changes and Changed after it. Every
 * line passed through Add also has its own BeforeDataChange and DataChanged events forwarded into
 * those same collection events, so listeners see one stream of change notifications. Lock and
 * UnLock set each line's Locked flag, optionally filtered by layer. GetProperties exports the
 * lines to a DataTable, and Clone rebuilds the whole collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Collections;

namespace SYRALIO
{
    /// <summary>
    /// Items live untyped in CollectionBase.List; the indexer and every loop cast them back to
    /// LineObject.
    /// </summary>
    public class GridLines : CollectionBase
    {
        #region フィールド定義
        #region 共通フィールド
        /// <summary>
        /// Passed as the second argument of every exception thrown here, so the exception names
        /// this class.
        /// </summary>
        const string m_ClassName = "GridLines"; //クラス名
        #endregion
        #region プロパティ用フィールド
        /// <summary>
        /// Default color read by Add(PointF, PointF) and copied by Clone; changing it later does
        /// not recolor lines already in the list.
        /// </summary>
        Color m_Color = Color.Black; //格子線色
        /// <summary>
        /// Stored and carried over by Clone, but nothing else in this class reads it.
        /// </summary>
        Color m_ShadowColor = Color.DarkGray; //格子線影色
        /// <summary>
        /// Default width for lines built by Add(PointF, PointF).
        /// </summary>
        float m_Width = 1; //線幅
        /// <summary>
        /// Default dash style for lines built by Add(PointF, PointF).
        /// </summary>
        DashStyle m_Style = DashStyle.Solid; //線種類
        /// <summary>
        /// Layer exposes only a getter, so this changes only through the five-argument constructor.
        /// It becomes the layer of lines built by Add(PointF, PointF).
        /// </summary>
        string m_Layer = "GridLine"; //レイヤー名
        /// <summary>
        /// Only the collection flag changes; the Visible value of each line is left as it is.
        /// </summary>
        bool m_Visible = true; //可視属性
        /// <summary>
        /// Stored and returned only; nothing in this class checks it.
        /// </summary>
        bool m_Enabled = true; //可動属性
        #endregion
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 格子線コレクションクラスの新しいインスタンスを初期化します。
        /// </summary>
        public GridLines()
        {
        }

        /// <summary>
        /// 格子線コレクションクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="color">格子線色</param>
        /// <param name="shadowColor">格子線影色</param>
        /// <param name="width">格子線幅</param>
        /// <param name="style">格子線種類</param>
        /// <param name="layer">レイヤー名</param>
        public GridLines(Color color, Color shadowColor, float width,
                                                DashStyle style, string layer)
        {
            // Visible and Enabled are not parameters, so they keep their default of true.
            m_Color = color;
            m_ShadowColor = shadowColor;
            m_Width = width;
            m_Style = style;
            m_Layer = layer;
        }

        /// <summary>
        /// 格子線コレクションクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="color">格子線色</param>
        /// <param name="shadowColor">格子線影色</param>
        /// <param name="width">格子線幅</param>
        /// <param name="style">格子線種類</param>
        public GridLines(Color color, Color shadowColor, float width,
                                                DashStyle style)
        {
            // The layer name stays "GridLine" with this overload.
            m_Color = color;
            m_ShadowColor = shadowColor;
            m_Width = width;
            m_Style = style;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// インデックス指定による取得・設定
        /// </summary>
        public LineObject this[int index]
        {
            get
            {
                // An out-of-range index fails inside CollectionBase.List with
                // ArgumentOutOfRangeException, not the InvalidIndexException that Move, Copy and
                // Remove throw.
                return ((LineObject)this.List[index]);
            }
            set
            {
                // Replacing an item here bypasses Add, so no BeforeChange or Changed is raised and
                // the new line's events are not forwarded.
                this.List[index] = value;
            }
        }

        /// <summary>
        /// クラス名をを取得します。
        /// </summary>
        public string ClassName
        {
            get { return (m_ClassName); }
        }

        /// <summary>
        /// 格子線色を取得します。
        /// </summary>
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

        /// <summary>
        /// 格子線の影色を取得します。
        /// </summary>
        public Color ShadowColor
        {
            get
            {
                return m_ShadowColor;
            }
            set
            {
                m_ShadowColor = value;
            }
        }

        /// <summary>
        /// 格子線幅を取得します。
        /// </summary>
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

        /// <summary>
        /// 格子線種類を取得します。
        /// </summary>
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

        /// <summary>
        /// 格子線レイヤー名を取得します。
        /// </summary>
        public string Layer
        {
            get
            {
                return m_Layer;
            }
        }

        /// <summary>
        /// 格子線の可視属性を取得・設定します。
        /// </summary>
        public bool Visible
        {
            get { return (m_Visible); }
            set
            {
                m_Visible = value;

                // Raised on every assignment, even when the new value equals the old one.
                this.OnLayerStatusChanged();
            }
        }

        /// <summary>
        /// 格子線の可動属性を取得・設定します。
        /// </summary>
        public bool Enabled
        {
            get { return (m_Enabled); }
            set { m_Enabled = value; }
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// すべてを非選択状態にします。
        /// </summary>
        public void Lock()
        {
            // Ignores layers and locks every line in the list.
            for (int i = 0; i < Count; i++)
            {
                LineObject line = (LineObject)List[i];

                line.Locked = true;
            }
        }

        /// <summary>
        /// 指定レイヤーの格子線を非選択状態にします。
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        public void Lock(string layer)
        {
            for (int i = 0; i < Count; i++)
            {
                LineObject line = (LineObject)List[i];

                // Both sides are upper-cased, so "gridline" matches "GridLine". A null layer
                // argument or a null line layer throws NullReferenceException.
                if (line.Layer.ToUpper() == layer.ToUpper())
                    line.Locked = true;
            }
        }

        /// <summary>
        /// すべてを選択状態にします。
        /// </summary>
        public void UnLock()
        {
            for (int i = 0; i < Count; i++)
            {
                LineObject line = (LineObject)List[i];

                line.Locked = false;
            }
        }

        /// <summary>
        /// 指定レイヤーの格子線を選択状態にします。
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        public void UnLock(string layer)
        {
            for (int i = 0; i < Count; i++)
            {
                LineObject line = (LineObject)List[i];

                // Same case-insensitive match as Lock(string), here clearing the lock instead.
                if (line.Layer.ToUpper() == layer.ToUpper())
                    line.Locked = false;
            }
        }

        /// <summary>
        /// 格子線コレクションの変更前イベントを発生させます
        /// </summary>
        protected virtual void OnBeforeChange()
        {
            // The null check makes raising the event a no-op when nobody is subscribed.
            if (BeforeChange != null)
                BeforeChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// 格子線コレクションの変更後イベントを発生させます
        /// </summary>
        protected virtual void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// 格子線レイヤーの状態変化イベントを発生させます
        /// </summary>
        protected virtual void OnLayerStatusChanged()
        {
            if (LayerStatusChanged != null)
                LayerStatusChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 新しい格子線をコレクションに追加します。
        /// </summary>
        /// <param name="line">格子線</param>
        public void Add(LineObject line)
        {
            // Order matters: listeners get BeforeChange before the list grows and Changed after.
            // The line's own events are hooked only after that, so they cannot fire during its
            // insertion.
            OnBeforeChange();
            List.Add(line);
            OnChanged();

            if (line != null)
            {
                // Each call subscribes again, so adding the same instance twice makes each of its
                // changes raise the collection events twice.
                line.BeforeDataChange += new EventHandler(BeforeDataChange);
                line.DataChanged += new EventHandler(DataChanged);
            }
        }

        /// <summary>
        /// 新しい格子線をコレクションに追加します。(座標をPointFで指定)
        /// </summary>
        /// <param name="start">始点座標</param>
        /// <param name="end">終点座標</param>
        public void Add(PointF start, PointF end)
        {
            // Uses an empty name and the collection's current defaults; later changes to those
            // defaults do not reach this line.
            LineObject line = new LineObject(start, end, string.Empty,
                                                m_Color, m_Width, m_Style,
                                                m_Layer);

            this.OnBeforeChange();
            List.Add(line);
            this.OnChanged();

            if (line != null)
            {
                line.BeforeDataChange += new EventHandler(BeforeDataChange);
                line.DataChanged += new EventHandler(DataChanged);
            }
        }

        /// <summary>
        /// 指定インデックスの格子線を指定値だけ平行移動します。
        /// </summary>
        /// <param name="index">格子線Index</param>
        /// <param name="x">移動量X</param>
        /// <param name="y">移動量Y</param>
        /// <exception cref="T:SYRALIO.InvalidIndexException">Indexが無効な場合</exception>
        public void Move(int index, float x, float y)
        {
            // Valid indexes run from 0 to Count - 1; anything else, including any index on an
            // empty collection, throws InvalidIndexException.
            if (0 <= index && index < Count)
            {
                LineObject line = (LineObject)List[index];
                // Both endpoints shift by the same offset. For example, a line from (10,5) to
                // (10,50) moved by x=3, y=0 becomes (13,5) to (13,50). Move raises no collection
                // event itself.
                line.Start = new PointF(line.Start.X + x, line.Start.Y + y);
                line.End = new PointF(line.End.X + x, line.End.Y + y);
            }
            else
            {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。",
                                                    m_ClassName);
            }
        }

        /// <summary>
        /// 指定インデックスの格子線を指定値だけずらして複写します。
        /// </summary>
        /// <param name="index">格子線Index</param>
        /// <param name="x">移動量X</param>
        /// <param name="y">移動量Y</param>
        /// <exception cref="T:SYRALIO.InvalidIndexException">Indexが無効な場合</exception>
        public void Copy(int index, float x, float y)
        {
            if (0 <= index && index < Count)
            {
                LineObject line = (LineObject)List[index];
                PointF start = new PointF(line.Start.X + x, line.Start.Y + y);
                PointF end = new PointF(line.End.X + x, line.End.Y + y);
                // The copy takes name, color, width, style and layer from the source line, not
                // from the collection defaults. For example, Copy(0, 0, 20) on a line from (0,0)
                // to (100,0) appends a twin from (0,20) to (100,20).
                LineObject newline = new LineObject(start, end, line.Name,
                                                line.Color, line.Width,
                                                line.Style, line.Layer);

                newline.Tag = line.Tag;
                newline.Locked = line.Locked;
                // Info is assigned as is here, while Clone assigns Info.Clone() instead.
                newline.Info = line.Info;
                // Appended at the end through Add, so the copy raises BeforeChange and Changed and
                // gets its events forwarded.
                Add(newline);
            }
            else
            {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。",
                                                    m_ClassName);
            }
        }

        /// <summary>
        /// 指定インデックスの格子線を削除します。
        /// </summary>
        /// <param name="index">格子線Index</param>
        /// <exception cref="T:SYRALIO.InvalidIndexException">Indexが無効な場合</exception>
        public void Remove(int index)
        {
            if (0 <= index && index < Count)
            {
                // No event is raised when the index is rejected, because the check comes before
                // OnBeforeChange.
                OnBeforeChange();
                List.RemoveAt(index);
                OnChanged();
            }
            else
            {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。",
                                                    m_ClassName);
            }
        }

        /// <summary>
        /// 指定した格子線を削除します。
        /// </summary>
        /// <param name="line">削除対象LineObject</param>
        public void Remove(LineObject line)
        {
            // An absent line is silently ignored, and no event is raised.
            if (List.Contains(line))
            {
                OnBeforeChange();
                List.Remove(line);
                OnChanged();
            }
        }

        /// <summary>
        /// レイヤー名で指定した格子線を削除します。
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        public void Clear(string layer)
        {
            // Walks backwards so that removing index i shifts only items that were already
            // checked. With three items where index 1 matches, index 2 moves down to 1 after it
            // has already been visited. Each removal raises its own BeforeChange and Changed pair.
            for (int i = Count - 1; i >= 0; i--)
            {
                // The match is exact and case-sensitive, unlike Lock(string) and UnLock(string).
                if (this[i].Layer == layer)
                    Remove(i);
            }
        }

        /// <summary>
        /// レイヤ名の配列で指定した格子線を削除します。
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        public void Clear(string[] layer)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                // LINQ Enumerable.Contains on the array uses exact string equality; a null array
                // throws.
                if (layer.Contains(this[i].Layer))
                    Remove(i);
            }
        }

        /// <summary>
        /// 指定した格子線がコレクション内に存在しているかどうかを判断します。
        /// </summary>
        /// <param name="line">格子線</param>
        /// <returns>存在していればtrue,存在していなければfalse</returns>
        public bool Contains(LineObject line)
        {
            return List.Contains(line);
        }

        /// <summary>
        /// 指定した格子線と交差している格子線を取得します。
        /// </summary>
        /// <param name="line">格子線</param>
        /// <param name="includeExt">延長線を含むかどうか</param>
        /// <returns>交差している格子線のコレクション</returns>
        public Lines GetCrossLines(LineObject line, bool includeExt)
        {
            // Always returns a new Lines instance, which is empty when nothing crosses. includeExt
            // is passed straight through to HasCrossPoint for each line.
            Lines retLines = new Lines();

            for (int index = 0; index < Count; index++)
            {
                if (this[index].HasCrossPoint(line, includeExt, false))
                    retLines.AddFound(this[index]);
            }

            return retLines;
        }

        /// <summary>
        /// 格子線をコピーして新しい格子線を作成します。
        /// </summary>
        /// <returns>新しい格子線</returns>
        public GridLines Clone()
        {
            // 新しい格子線を作成
            GridLines newLines = new GridLines(m_Color, m_ShadowColor,
                                    m_Width, m_Style, m_Layer);

            // 格子線のコピー
            for (int index = 0; index < Count; index++)
            {
                // The new collection gets the same defaults through the constructor, but its
                // Visible and Enabled start at true, whatever this collection's values are.
                LineObject line = (LineObject)List[index];

                // The nine-argument constructor also carries over each line's Visible and Enabled
                // values.
                LineObject newLine = new LineObject(line.Start, line.End,
                                                line.Name,
                                                line.Color, line.Width,
                                                line.Style, line.Layer,
                                                line.Visible, line.Enabled);

                newLine.Tag = line.Tag;
                newLine.Locked = line.Locked;
                // Info is cloned here, whereas Tag is assigned directly.
                newLine.Info = line.Info.Clone();

                // Added through the new collection's Add, so its events are wired at once but have
                // no subscribers yet.
                newLines.Add(newLine);
            }

            return (newLines);
        }

        /// <summary>
        /// 格子線のプロパティを返します。
        /// </summary>
        /// <param name="isArgb">色の取得フォーマット。(True;ARGB,False:OLE)</param>
        /// <returns>格子線のプロパティ</returns>
        public System.Data.DataTable GetProperties(bool isArgb = false)
        {
            // データテーブルを作成
            DataTable dt = new DataTable("GridLine");
            DataColumn col = null;

            try
            {
                // データテーブルにカラムを追加
                col = new DataColumn("Index", typeof(System.Int32));
                dt.Columns.Add(col);

                col = new DataColumn("Id", typeof(System.Int32));
                dt.Columns.Add(col);

                col = new DataColumn("SX", typeof(System.Single));
                dt.Columns.Add(col);

                col = new DataColumn("SY", typeof(System.Single));
                dt.Columns.Add(col);

                col = new DataColumn("EX", typeof(System.Single));
                dt.Columns.Add(col);

                col = new DataColumn("EY", typeof(System.Single));
                dt.Columns.Add(col);

                col = new DataColumn("Name", typeof(System.String));
                dt.Columns.Add(col);

                col = new DataColumn("Color", typeof(System.Int32));
                dt.Columns.Add(col);

                col = new DataColumn("LineWidth", typeof(System.Single));
                dt.Columns.Add(col);

                col = new DataColumn("LineStyle",typeof(System.Drawing.Drawing2D.DashStyle));
                dt.Columns.Add(col);

                col = new DataColumn("Layer", typeof(System.String));
                dt.Columns.Add(col);

                // 格子線のプロパティをデータテーブルにコピー
                for (int i = 0; i < Count; i++)
                {
                    LineObject line = this[i];

                    // Exporting clears HighLight on every line, a side effect of this method.
                    if (line.HighLight)
                        line.HighLight = false;

                    DataRow row = dt.NewRow();
                    // Index is the line's position at export time, so it shifts after removals; Id
                    // comes from the line itself.
                    row["Index"] = i;
                    row["Id"] = line.Id;
                    row["SX"] = line.Start.X;
                    row["SY"] = line.Start.Y;
                    row["EX"] = line.End.X;
                    row["EY"] = line.End.Y;
                    row["Name"] = line.Name;
                    // By default the color is stored as a Win32 COLORREF with the alpha dropped.
                    // Color.Red gives 255 (0x0000FF) this way, but -65536 (0xFFFF0000) through
                    // ToArgb when isArgb is true.
                    if(!isArgb)
                        row["Color"] = System.Drawing.ColorTranslator.ToWin32(line.Color);
                    else
                        row["Color"] = line.Color.ToArgb();
                    row["LineWidth"] = line.Width;
                    row["LineStyle"] = line.Style;
                    row["Layer"] = line.Layer;

                    dt.Rows.Add(row);
                }

                // Rows follow list order, so the Index column counts 0 through Count - 1.
                return (dt);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as ConvertDataTableException carrying only the message
                // text; the original exception is not attached.
                throw new ConvertDataTableException(ex.Message, m_ClassName);
            }
            finally
            {
                if (col != null)
                    col.Dispose();
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 格子線の変更前のイベントハンドラです。
        /// </summary>
        private void BeforeDataChange(object sender, EventArgs e)
        {
            // The sender is ignored, and the collection raises BeforeChange with itself as sender.
            OnBeforeChange();
        }

        /// <summary>
        /// 格子線の変更後のイベントハンドラです。
        /// </summary>
        private void DataChanged(object sender, EventArgs e)
        {
            // The sender is ignored, and the collection raises Changed with itself as sender, so
            // listeners cannot tell which line changed.
            OnChanged();
        }
        #endregion

        #region イベント定義
        /// <summary>
        /// 格子線コレクションが変更される直前に発生します。
        /// </summary>
        public event EventHandler BeforeChange = null;

        /// <summary>
        /// 格子線コレクションが変更された直後に発生します。
        /// </summary>
        public event EventHandler Changed = null;

        /// <summary>
        /// 格子線のレイヤ状態が変更された直後に発生します。
        /// </summary>
        public event EventHandler LayerStatusChanged = null;
        #endregion
    }
}
