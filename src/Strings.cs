/*
 * Keeps a list of StringObject text items for a drawing and works on them as a group: adding,
 * moving, copying, removing, rotating, inverting, searching, showing or hiding them by layer name,
 * and exporting their properties to DataTables. Collection-level font, color, layer and text
 * location act as defaults for the Add overloads that build a StringObject themselves. The indexer
 * setter, Add and Remove are wrapped in OnBeforeChange and OnChanged. Add also subscribes to each
 * item's BeforeDataChange and DataChanged, so edits made to an item come out as the same
 * collection events. Setting RestrainChange silences both of those events, but not
 * LayerStatusChanged, which visibility changes raise on their own path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.Linq;

namespace SYRALIO
{
	/// <summary>
	/// Strings.csの概要の説明です
	/// </summary>
	public class Strings : CollectionBase
	{
		#region フィールド

		/// <summary>
		/// クラス名
		/// </summary>
		private const string m_ClassName = "Strings";

		/// <summary>
		/// 文字列データの位置
		/// </summary>
		private TextLocationEnum m_Location = TextLocationEnum.LeftTop;

		/// <summary>
		/// 文字列データのフォント
		/// </summary>
		private Font m_Font = new Font("ＭＳ ゴシック", 9f);

		/// <summary>
		/// 文字列データの色
		/// </summary>
		private Color m_Color = Color.Black;

		/// <summary>
		/// 文字列データの描画平面
		/// </summary>
		private string m_Layer = string.Empty;

		/// <summary>
		/// 文字列データの表示/非表示
		/// </summary>
		private bool m_Visible = true;

		/// <summary>
		/// 文字列データの有効/無効
		/// </summary>
		private bool m_Enabled = true;

		/// <summary>
		/// 文字列データの操作対象となる描画平面から除外する平面名
		/// </summary>
		private string[] m_ExcludedLayers = null;

		/// <summary>
		/// 変更通知を行うかどうか
		/// </summary>
		private bool m_RestrainChange = false;

		#endregion

		#region デリゲート・イベント

		/// <summary>
		///  変更前イベントのデリゲート
		/// </summary>
		public event EventHandler BeforeChange = null;

		/// <summary>
		///  変更イベントのデリゲート
		/// </summary>
		public event EventHandler Changed = null;

		/// <summary>
		/// 図面の表示状態が変わるイベントのデリゲート
		/// </summary>
		public event EventHandler LayerStatusChanged = null; 

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Strings() { }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="font">フォント</param>
		/// <param name="color">色</param>
		/// <param name="layer">描画平面名</param>
		public Strings(Font font, Color color, string layer)
		{
			// Only stores the defaults. The new collection is empty, so there are no items to
			// update. Location, Visible, Enabled, ExcludedLayers and RestrainChange keep their
			// field initializers.
			m_Font = font;
			m_Color = color;
			m_Layer = layer;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 指定されたｲﾝﾃﾞｯｸｽの文字列データを取得、または、格納します。
		/// </summary>
		public new StringObject this[int index]
		{
			// The cast back from the untyped CollectionBase list is what gives callers
			// StringObject access without casting themselves.
			get { return (StringObject)List[index]; }
			set
			{
				// BeforeChange fires before the slot is overwritten, so subscribers still see the
				// old item. Unlike Add, this setter attaches no handlers to the new item.
				OnBeforeChange();
				List[index] = value;
				OnChanged();
			}
		}

		/// <summary>
		/// クラス名を取得します。
		/// </summary>
		public string ClassName
		{
			get { return m_ClassName; }
		}

		/// <summary>
		/// 文字列データの位置を設定します。
		/// </summary>
		public TextLocationEnum Location
		{
			// The stored location is copied into items only by the Add overloads that create a
			// StringObject. Items already in the list, and items passed to Add(StringObject), keep
			// their own location.
			set { m_Location = value; }
			get { return m_Location; }
		}

		/// <summary>
		/// 文字列データのフォントを設定します。
		/// </summary>
		public Font Font
		{
			set
			{
				// Unlike Color and Layer, the font is pushed to every existing item, not just used
				// for later Adds.
				m_Font = value;
				// Each assignment goes through the item's own Font setter. Any item-level change
				// events it raises reach this collection through the handlers attached in Add.
				for (int i = 0; i < Count; i++)
				{
					this[i].Font = m_Font;
				}
			}
			get { return m_Font; }
		}

		/// <summary>
		/// 文字列データの色を設定します。
		/// </summary>
		public Color Color
		{
			// Affects only items later created by Add(text, leftTop, angle). Existing items keep
			// their color.
			set { m_Color = value; }
			get { return m_Color; }
		}

		/// <summary>
		/// 文字列データの描画平面を設定します。
		/// </summary>
		public string Layer
		{
			// Used as the layer for items created by Add(text, leftTop, angle) and Add(text,
			// angle, font). Existing items keep their layer.
			set { m_Layer = value; }
			get { return m_Layer; }
		}

		/// <summary>
		/// 文字列データの表示/非表示を設定します。
		/// </summary>
		public bool Visible
		{
			set
			{
				// Only the collection flag changes, no item's Visible is touched.
				// LayerStatusChanged is raised even when the value is unchanged.
				m_Visible = value;
				OnLayerStatusChanged();
			}
			get { return m_Visible; }
		}

		/// <summary>
		/// 文字列データの有効/無効を設定します。
		/// </summary>
		public bool Enabled
		{
			// A collection-level flag only. SetEnabled is the method that changes the items.
			set { m_Enabled = value; }
			get { return m_Enabled; }
		}

		/// <summary>
		/// 文字列データの操作対象となる描画平面の除外名を設定します。
		/// </summary>
		public string[] ExcludedLayers
		{
			// Read only by GetProperties, which skips items whose layer is in this array. Null
			// means nothing is excluded.
			set { m_ExcludedLayers = value; }
			get { return m_ExcludedLayers; }
		}

		/// <summary>
		/// 編集変更状態を通知するかどうかを設定します。
		/// </summary>
		/// <remarks>
		/// 大量の図形データを変更するときは
		/// trueにして、変更通知を抑制します。
		/// </remarks>
		public bool RestrainChange
		{
			// Checked by OnBeforeChange and OnChanged, so it also mutes events relayed from items.
			// OnLayerStatusChanged ignores it.
			set { m_RestrainChange = value; }
			get { return m_RestrainChange; }
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 文字列データを追加
		/// </summary>
		/// <param name="s">文字列データ</param>
		public void Add(StringObject s)
		{
			// The change events bracket the list insertion. Handlers are attached after OnChanged,
			// so no item event is relayed while the add is still being announced.
			OnBeforeChange();
			List.Add(s);
			OnChanged();
			// Subscribing lets edits made directly on the item raise this collection's
			// BeforeChange and Changed through BeforeDataChange and DataChanged.
			if (s != null)
			{
				s.BeforeDataChange += new EventHandler(BeforeDataChange);
				s.DataChanged += new EventHandler(DataChanged);
			}
		}

		/// <summary>
		/// 文字列データを追加
		/// </summary>
		/// <param name="text">文字列</param>
		/// <param name="leftTop">表示位置</param>
		/// <param name="angle">角度</param>
		/// <param name="font">フォント</param>
		/// <param name="color">色</param>
		/// <param name="layer">描画平面名</param>
		public void Add(string text, PointF leftTop, float angle, Font font, Color color, string layer)
		{
			// Font, color and layer come from the arguments, not from the collection defaults.
			// Only the collection's text location is applied on top.
			StringObject s = new StringObject(text, leftTop, angle, font, color, layer);
			// Set before insertion and before handlers are attached, so this assignment can never
			// trigger a relayed collection event.
			s.Location = m_Location;
			OnBeforeChange();
			List.Add(s);
			OnChanged();
			if (s != null)
			{
				s.BeforeDataChange += new EventHandler(BeforeDataChange);
				s.DataChanged += new EventHandler(DataChanged);
			}
		}

		/// <summary>
		/// 文字列データを追加
		/// </summary>
		/// <param name="text">文字列</param>
		/// <param name="leftTop">表示位置</param>
		/// <param name="angle">角度</param>
		public void Add(string text, PointF leftTop, float angle)
		{
			// Uses all three collection defaults. For example, after the constructor taking font,
			// color and layer, every item added this way gets those three values.
			StringObject s = new StringObject(text, leftTop, angle, m_Font, m_Color, m_Layer);
			s.Location = m_Location;
			OnBeforeChange();
			List.Add(s);
			OnChanged();
			if (s != null)
			{
				s.BeforeDataChange += new EventHandler(BeforeDataChange);
				s.DataChanged += new EventHandler(DataChanged);
			}
		}

		/// <summary>
		/// 文字列データを追加
		/// </summary>
		/// <param name="text">文字列</param>
		/// <param name="angle">角度</param>
		/// <param name="font">フォント</param>
		public void Add(string text, float angle, Font font)
		{
			// This constructor takes no position or color, so only the location and layer are
			// filled in from the collection afterwards.
			StringObject s = new StringObject(text, font, angle);
			s.Location = m_Location;
			// Layer is assigned before insertion, so it is not relayed as a change event.
			s.Layer = m_Layer;
			OnBeforeChange();
			List.Add(s);
			OnChanged();
			if (s != null)
			{
				s.BeforeDataChange += new EventHandler(BeforeDataChange);
				s.DataChanged += new EventHandler(DataChanged);
			}
		}

		/// <summary>
		/// 文字列データを追加
		/// </summary>
		/// <param name="strings">文字列データ群</param>
		public void AddStrings(Strings strings)
		{
			// Items are shared, not copied. Each passes through Add, so each raises its own pair
			// of change events and is subscribed to by this collection as well as by any
			// collection that already holds it.
			for (int i = 0; i < strings.Count; i++)
			{
				StringObject s = strings[i];
				Add(s);
			}
		}

		/// <summary>
		/// 文字列データを追加
		/// </summary>
		/// <param name="strings">文字列データ群</param>
		public void AddStrings(List<StringObject> strings)
		{
			for (int i = 0; i < strings.Count; i++)
			{
				StringObject s = strings[i];
				Add(s);
			}
		}

		/// <summary>
		/// 座標を移動
		/// </summary>
		/// <param name="index">ｲﾝﾃﾞｯｸｽ</param>
		/// <param name="x">X座標移動量</param>
		/// <param name="y">Y座標移動量</param>
		public void Move(int index, float x, float y)
		{
			if (0 <= index && index < Count)
			{
				// Bounds are checked first, so an index from -1 up to Count-1 outside the range
				// never reaches the list and raises InvalidIndexException instead.
				StringObject s = (StringObject)List[index];
				s.LeftTop = new PointF(s.LeftTop.X + x, s.LeftTop.Y + y);
			}
			else
			{
                // The class name is passed along so the exception can identify which collection
                // rejected the index.
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
		}

		/// <summary>
		/// 座標を移動
		/// </summary>
		/// <param name="s">文字列データ</param>
		/// <param name="x">X座標移動量</param>
		/// <param name="y">Y座標移動量</param>
		public void Move(StringObject s, float x, float y)
		{
			// The item is moved whether or not it belongs to this collection. No collection event
			// is raised here directly; any notification comes only from the item's own LeftTop
			// setter.
			s.LeftTop = new PointF(s.LeftTop.X + x, s.LeftTop.Y + y);
		}

		/// <summary>
		/// 保有しているすべての図形の座標を移動
		/// </summary>
		/// <param name="x">X座標移動量</param>
		/// <param name="y">Y座標移動量</param>
		/// <param name="isVisibleOnly">Visible属性がtrueのものだけ移動する場合はtrue</param>
		public void MoveAll(float x, float y, bool isVisibleOnly = false)
		{
			// A zero offset returns before the loop, so no item setter runs and no relayed event
			// fires.
			if (x == 0f && y == 0f) return;

			for (int i = 0; i < Count; i++)
			{
				StringObject s = this[i];
				if (!isVisibleOnly || s.Visible)
				{
					// Worked example: with x = 5 and y = -2, an item at (10, 10) moves to (15, 8).
					// When isVisibleOnly is true, hidden items are skipped.
					s.LeftTop = new PointF(s.X + x, s.Y + y);
				}
			}
		}

		/// <summary>
		/// 文字列データを複写
		/// </summary>
		/// <param name="index">ｲﾝﾃﾞｯｸｽ</param>
		/// <param name="x">X座標移動量</param>
		/// <param name="y">Y座標移動量</param>
		public void Copy(int index, float x, float y)
		{
			if (0 <= index && index < Count)
			{
				// The source is read straight from the list after the same bounds check that Move
				// uses, and it is left unchanged.
				StringObject s = (StringObject)List[index];
				PointF leftTop = new PointF(s.LeftTop.X + x, s.LeftTop.Y + y);
				// Text, angle, font, color and layer are carried over. Visible, Enabled and
				// TextSize are not passed here, unlike in Clone.
				StringObject sNew = new StringObject(s.Text, leftTop, s.Angle, s.Font, s.Color, s.Layer);
				sNew.Location = s.Location;
				sNew.Tag = s.Tag;
				sNew.Locked = s.Locked;
				// Hashtable.Clone is a shallow copy. The new item gets its own key table, but the
				// value objects are shared with the source.
				sNew.Info = s.Info.Clone();
				Add(sNew);
			}
			else
			{
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
		}

		/// <summary>
		/// 文字列データを複写
		/// </summary>
		/// <param name="source">複写元となる文字列データ</param>
		/// <param name="x">X座標移動量</param>
		/// <param name="y">Y座標移動量</param>
		public void Copy(StringObject source, float x, float y)
		{
			PointF leftTop = new PointF(source.LeftTop.X + x, source.LeftTop.Y + y);
			// Same as the index overload but takes the source item directly. The source need not
			// belong to this collection.
			StringObject s = new StringObject(source.Text, leftTop, source.Angle, source.Font, source.Color, source.Layer);
			s.Location = source.Location;
			s.Tag = source.Tag;
			s.Locked = source.Locked;
			s.Info = source.Info.Clone();
			Add(s);
		}

		/// <summary>
		/// 文字列データを削除
		/// </summary>
		/// <param name="index">ｲﾝﾃﾞｯｸｽ</param>
		public void Remove(int index)
		{
			// An out-of-range index throws. No change events are raised for a rejected call.
			if (0 <= index && index < Count)
			{
				OnBeforeChange();
				List.RemoveAt(index);
				OnChanged();
			}
			else
			{
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
		}

		/// <summary>
		/// 文字列データを削除
		/// </summary>
		/// <param name="s">文字列データ</param>
		public void Remove(StringObject s)
		{
			// An item that is not present is ignored silently, with no events and no exception.
			// This is what lets RemoveRange and Clear pass items that may not be here.
			if (List.Contains(s))
			{
				OnBeforeChange();
				List.Remove(s);
				OnChanged();
			}
		}

		/// <summary>
		/// 文字列データを削除
		/// </summary>
		/// <param name="strings">文字列データ群</param>
		public void RemoveRange(Strings strings)
		{
			for (int i = 0; i < strings.Count; i++)
			{
				Remove(strings[i]);
			}
		}

		/// <summary>
		/// 文字列データを削除
		/// </summary>
		/// <param name="strings">文字列データ群</param>
		public void RemoveRange(List<StringObject> strings)
		{
			for (int i = 0; i < strings.Count; i++)
			{
				Remove(strings[i]);
			}
		}

		/// <summary>
		/// 削除するかどうかを判定する文字列データの描画平面を指定して、文字列データをすべて削除。
		/// </summary>
		/// <param name="layer">描画平面</param>
		public void Clear(string[] layer)
		{
			// Walking backwards means a removal only shifts items that have already been checked.
			// Example: with three items where positions 0 and 2 match, position 2 is removed
			// first, then 1 is checked, then 0 is removed.
			for (int i = List.Count - 1; i >= 0; i--)
			{
				StringObject s = (StringObject)List[i];
				for (int j = 0; j < layer.Length; j++)
				{
					// The same item can match more than once when the array repeats a name. The
					// later Remove calls find it gone and do nothing. Each real removal raises its
					// own pair of events.
					if (s.Layer == layer[j]) Remove(s);
				}
			}
		}

		/// <summary>
		/// 指定した文字列データがあるかどうかを調べます。
		/// </summary>
		/// <param name="s">指定した文字列データ</param>
		/// <returns>成功ならtrue、失敗ならfalseを返す。</returns>
		public bool Contains(StringObject s)
		{
			// List.Contains compares with Equals.
			return (List.Contains(s));
		}

		/// <summary>
		/// 指定した文字列データが格納されている場所のｲﾝﾃﾞｯｸｽを取得します。
		/// </summary>
		/// <param name="s">指定した文字列データ</param>
		/// <returns>指定した文字列データのｲﾝﾃﾞｯｸｽ。見つからなければ-1。</returns>
		public int IndexOf(StringObject s)
		{
			// Returns the first position whose item Equals s, or -1 when nothing matches,
			// including on an empty collection.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Equals(s)) return i;
			}
			return (-1);
		}

		/// <summary>
		/// 指定した描画平面に存在する最初の文字列データが格納されている場所のｲﾝﾃﾞｯｸｽを取得します。
		/// </summary>
		/// <param name="layer">描画平面名</param>
		/// <returns>指定した文字列データのｲﾝﾃﾞｯｸｽ。見つからなければ-1。</returns>
		public int IndexOf(string layer)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Layer == layer) return i;
			}
			return (-1);
		}

		/// <summary>
		/// 指定した描画平面に存在する文字列データが格納されているすべての場所のｲﾝﾃﾞｯｸｽを取得します。
		/// </summary>
		/// <param name="layer">描画平面名</param>
		/// <returns>指定した文字列データのｲﾝﾃﾞｯｸｽ配列。見つからなければListのCountが0）。</returns>
		public int[] IndexesOf(string layer)
		{
			// Indexes are collected in ascending order. The comparison is exact and
			// case-sensitive, unlike ShowLayer(string).
			List<int> list = new List<int>();
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Layer == layer)
				{
					if (!list.Contains(i)) list.Add(i);
				}
			}
			return (list.ToArray());
		}

		/// <summary>
		/// 指定した描画平面に存在する文字列データが格納されているすべての場所のｲﾝﾃﾞｯｸｽを取得します。
		/// </summary>
		/// <param name="layers">描画平面名配列</param>
		/// <returns>指定した文字列データのｲﾝﾃﾞｯｸｽ</returns>
		public int[] IndexesOf(string[] layers)
		{
			List<int> list = new List<int>();
			for (int i = 0; i < Count; i++)
			{
				// Enumerable.Contains on the array is an exact, case-sensitive match. An empty
				// array yields an empty result.
				if (layers.Contains(this[i].Layer))
				{
					if (!list.Contains(i)) list.Add(i);
				}
			}
			return (list.ToArray());
		}

		/// <summary>
		/// 文字列データを回転移動
		/// </summary>
		/// <param name="center">回転中心</param>
		/// <param name="angle">角度</param>
		public void Rotate(PointF center, float angle)
		{
			// A zero angle returns early. Otherwise every item is rotated about the same center,
			// whatever its layer or visibility.
			if (angle == 0f) return;

			for (int i = 0; i < Count; i++)
			{
				this[i].Rotate(center, angle);
			}
		}

		/// <summary>
		/// 文字列データを反転
		/// </summary>
		/// <param name="line">線分データ</param>
		/// <param name="size">桁出し枠の矩形サイズ</param>
		public void Invert(LineObject line, SizeF size)
		{
			for (int i = 0; i < Count; i++)
			{
				// Each item is inverted about the same line. The size is passed through unchanged
				// to every item.
				this[i].Invert(line, size);
			}
		}

		/// <summary>
		/// すべての文字列データを表示
		/// </summary>
		public void ShowLayer()
		{
			// b only becomes true when the loop runs, so LayerStatusChanged fires whenever the
			// collection is not empty and never for an empty one.
			bool b = false;
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				s.Visible = true;
				b = true;
			}
			// Raised once after the whole loop rather than once per item.
			if (b) OnLayerStatusChanged();
		}

		/// <summary>
		/// 指定された描画平面に属する文字列データを表示
		/// </summary>
		/// <param name="layers">描画平面名配列</param>
		public void ShowLayer(string[] layers)
		{
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				if (layers.Contains(s.Layer))
				{
					s.Visible = true;
				}
			}
		}

		/// <summary>
		/// 指定された描画平面に属する文字列データを表示
		/// </summary>
		/// <param name="layer">描画平面名</param>
		/// <param name="partialMatch">部分一致ならtrue</param>
		public void ShowLayer(string layer, bool partialMatch = false)
		{
			bool b = false;
			if (!partialMatch)
			{
				for (int i = 0; i < Count; i++)
				{
					StringObject s = (StringObject)List[i];
					// Both sides are upper-cased, so "dim" matches "DIM". LayerStatusChanged is
					// raised only if at least one item matched.
					if (s.Layer.ToUpper() == layer.ToUpper())
					{
						s.Visible = true;
						b = true;
					}
				}
			}
			else
			{
				for (int i = 0; i < Count; i++)
				{
					StringObject s = (StringObject)List[i];
					// Substring match: "dim" matches "DIM_1" and "SUBDIM". An empty layer string
					// is found at position 0 of every name, so it matches all items.
					if (s.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1)
					{
						s.Visible = true;
						b = true;
					}
				}
			}
			if (b) OnLayerStatusChanged();
		}

		/// <summary>
		/// すべての文字列データを非表示
		/// </summary>
		public void HideLayer()
		{
			bool b = false;
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				s.Visible = false;
				b = true;
			}
			if (b) OnLayerStatusChanged();
		}

		/// <summary>
		/// 指定された描画平面に属する文字列データを非表示
		/// </summary>
		/// <param name="layers">描画平面名配列</param>
		public void HideLayer(string[] layers)
		{
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				if (layers.Contains(s.Layer))
				{
					s.Visible = false;
				}
			}
		}

		/// <summary>
		/// 指定された描画平面に属する文字列データを非表示
		/// </summary>
		/// <param name="layer">描画平面名</param>
		/// <param name="partialMatch">部分一致ならtrue</param>
		public void HideLayer(string layer, bool partialMatch = false)
		{
			bool b = false;
			if (!partialMatch)
			{
				for (int i = 0; i < Count; i++)
				{
					StringObject s = (StringObject)List[i];
					if (s.Layer.ToUpper() == layer.ToUpper())
					{
						s.Visible = false;
						b = true;
					}
				}
			}
			else
			{
				for (int i = 0; i < Count; i++)
				{
					StringObject s = (StringObject)List[i];
					if (s.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1)
					{
						s.Visible = false;
						b = true;
					}
				}
			}
			if (b) OnLayerStatusChanged();
		}

		/// <summary>
		/// すべての文字列データを有効にする
		/// </summary>
		/// <param name="enabled">有効ならtrue</param>
		public void SetEnabled(bool enabled)
		{
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				s.Enabled = enabled;
			}
		}

		/// <summary>
		/// 指定された描画平面に属する文字列データを有効にする
		/// </summary>
		/// <param name="layer">描画平面名</param>
		/// <param name="enabled">有効ならtrue</param>
		public void SetEnabled(string layer, bool enabled)
		{
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				// An empty layer string selects every item. Otherwise the match is
				// case-insensitive, unlike the array overload below.
				if (layer == string.Empty || s.Layer.ToUpper() == layer.ToUpper()) s.Enabled = enabled;
			}
		}

		/// <summary>
		/// 指定された描画平面に属する文字列データを有効にする
		/// </summary>
		/// <param name="layers">描画平面名配列</param>
		/// <param name="enabled">有効ならtrue</param>
		public void SetEnabled(string[] layers, bool enabled)
		{
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				if (layers.Contains(s.Layer))
				{
					s.Enabled = enabled;
				}
			}
		}

		/// <summary>
		/// すべての文字列データを固定化
		/// </summary>
		public void Lock()
		{
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				s.Locked = true;
			}
		}

		/// <summary>
		/// すべての文字列データを固定化
		/// </summary>
		/// <param name="layer">描画平面名</param>
		public void Lock(string layer)
		{
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				// Case-insensitive exact match. The overload without a layer locks every item.
				if (s.Layer.ToUpper() == layer.ToUpper()) s.Locked = true;
			}
		}

		/// <summary>
		/// すべての文字列データを固定解除
		/// </summary>
		public void UnLock()
		{
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				s.Locked = false;
			}
		}

		/// <summary>
		/// すべての文字列データを固定解除
		/// </summary>
		/// <param name="layer">描画平面名</param>
		public void UnLock(string layer)
		{
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				if (s.Layer.ToUpper() == layer.ToUpper()) s.Locked = false;
			}
		}

		/// <summary>
		/// 指定された ID を持つ要素を探して返却します
		/// </summary>
		/// <param name="id">検索する文字列データの ID</param>
		/// <returns>文字列データ</returns>
		public StringObject SearchById(int id)
		{
			for (int i = 0; i < Count; i++)
			{
				// Returns the first item with the id, or null when none matches.
				if (this[i].Id == id) return this[i];
			}
			return null;
		}

		/// <summary>
		/// 指定された Text プロパティを持つ要素を探して返却します
		/// </summary>
		/// <param name="text">検索する文字列データの Text</param>
		/// <returns>Strings コレクション</returns>
		public Strings SearchByText(string text)
		{
			Strings strings = new Strings();
			for (int i = 0; i < Count; i++)
			{
				// Results are a new Strings that hold the same item objects, not copies. They are
				// put in the list directly, so the result collection's handlers are not attached.
				if (this[i].Text == text) strings.List.Add(this[i]);
			}
			return strings;
		}

		/// <summary>
		/// 指定された Text プロパティを持つ要素を探して返却します
		/// </summary>
		/// <param name="layers">描画平面配列</param>
		/// <param name="text">検索する文字列データの Text</param>
		/// <returns>Strings コレクション</returns>
		public Strings SearchByText(string[] layers, string text)
		{
			Strings strings = new Strings();
			for (int i = 0; i < Count; i++)
			{
				if (layers.Contains(this[i].Layer))
				{
					// Layer membership is checked first, then the text, both as exact,
					// case-sensitive comparisons.
					if (this[i].Text == text) strings.List.Add(this[i]);
				}
			}
			return strings;
		}

		/// <summary>
		/// 指定された Layer プロパティを持つ要素を探して返却します
		/// </summary>
		/// <param name="layer">検索する文字列データの Layer</param>
		/// <returns>Strings コレクション</returns>
		public Strings SearchByLayer(string layer)
		{
			Strings strings = new Strings();
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Layer == layer) strings.List.Add(this[i]);
			}
			return strings;
		}

		/// <summary>
		/// 指定された Layer プロパティを持つ要素を探して返却します
		/// </summary>
		/// <param name="layers">検索する文字列データの Layer</param>
		/// <returns>Strings コレクション</returns>
		public Strings SearchByLayer(string[] layers)
		{
			Strings strings = new Strings();
			// Results are grouped by the order of names in the array, not by collection order. A
			// name repeated in the array adds its items again.
			for (int i = 0; i < layers.Length; i++)
			{
				// Each inner search builds its own temporary Strings. Only the found items are
				// moved into the combined result.
				foreach (StringObject found in SearchByLayer(layers[i])) strings.List.Add(found);
			}
			return strings;
		}

		/// <summary>
		/// 指定された Tag プロパティを持つ要素を探して返却します
		/// </summary>
		/// <param name="tag">検索する文字列データの Tag</param>
		/// <returns>Strings コレクション</returns>
		public Strings SearchByTag(string tag)
		{
			Strings strings = new Strings();
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				if (s.Tag == tag) strings.List.Add(s);
			}
			return strings;
		}

		/// <summary>
		/// 指定された Tag プロパティを持つ要素を探して返却します
		/// </summary>
		/// <param name="layer">描画平面配列</param>
		/// <param name="tag">検索する文字列データの Tag</param>
		/// <returns>Strings コレクション</returns>
		public Strings SearchByTag(string[] layer, string tag)
		{
			Strings strings = new Strings();
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				for (int j = 0; j < layer.Length; j++)
				{
					// A layer name repeated in the array adds the same item more than once.
					if (s.Layer == layer[j] && s.Tag == tag) strings.List.Add(s);
				}
			}
			return strings;
		}

		/// <summary>
		/// 指定された Info プロパティを持つ要素を探して返却します
		/// </summary>
		/// <param name="key">Info の key プロパティ</param>
		/// <param name="value">Info の value プロパティ</param>
		/// <returns>Strings コレクション</returns>
		public Strings SearchByInfo(string key, string value)
		{
			Strings strings = new Strings();
			// An empty value means "has the key, whatever its value". Any other value is compared
			// with the stored value's ToString result.
			if (value != string.Empty)
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i].Info.ContainsKey(key))
					{
						if (this[i].Info[key].ToString() == value) strings.List.Add(this[i]);
					}
				}
			}
			else
			{
			    // Key-only branch: every item whose Info contains the key is returned.
			    for (int i = 0; i < Count; i++)
			    {
			        if (this[i].Info.ContainsKey(key))
			        {
			            strings.List.Add(this[i]);
			        }
			    }
				
			}
			return strings;
		}

        /// <summary>
        /// 指定された Info プロパティを持つ要素を探して返却します
        /// </summary>
        /// <param name="layer">描画平面配列</param>
        /// <param name="key">文字列データの Info の key プロパティ</param>
        /// <param name="value">文字列データの Info の value プロパティ</param>
        /// <returns>Strings コレクション</returns>
        public Strings SearchByInfo(string[] layer, string key, string value)
		{
			Strings strings = new Strings();
			if (value != string.Empty)
			{
				for (int i = 0; i < Count; i++)
				{
					for (int j = 0; j < layer.Length; j++)
					{
						// Same rules as the single-list overload, restricted to the given layers.
						// Repeated layer names can add an item twice.
						if (this[i].Layer == layer[j] && this[i].Info.ContainsKey(key))
						{
							if (this[i].Info[key].ToString() == value) strings.List.Add(this[i]);
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < Count; i++)
				{
					for (int j = 0; j < layer.Length; j++)
					{
						if (this[i].Layer == layer[j] && this[i].Info.ContainsKey(key))
						{
							strings.List.Add(this[i]);
						}
					}
				}
			}
			return strings;
		}

		/// <summary>
		/// 指定された座標を始点として持つ文字列データを探して返却する
		/// </summary>
		/// <param name="point">座標</param>
		/// <param name="tolerance">許容誤差値</param>
		/// <returns>Strings コレクション</returns>
		public Strings SearchByPoint(PointF point, float tolerance = 1f)
		{
			Strings strings = new Strings();
			for (int i = 0; i < Count; i++)
			{
				// Only the top-left anchor is compared. The test is strict, so an item exactly at
				// the tolerance distance is not returned.
				float d = DrawingPanel.GetDistanceFromPtoP(this[i].LeftTop, point);
				if (d < tolerance) strings.List.Add(this[i]);
			}
			return strings;
		}

		/// <summary>
		/// 指定された座標を始点として持つ文字列データを探して返却する
		/// </summary>
		/// <param name="layer">描画平面配列</param>
		/// <param name="point">座標</param>
		/// <param name="tolerance">許容誤差値</param>
		/// <returns>Strings コレクション</returns>
		public Strings SearchByPoint(string[] layer, PointF point, float tolerance = 1f)
		{
			Strings strings = new Strings();
			for (int i = 0; i < Count; i++)
			{
				if (layer.Contains(this[i].Layer))
				{
					float d = DrawingPanel.GetDistanceFromPtoP(this[i].LeftTop, point);
					if (d < tolerance) strings.List.Add(this[i]);
				}
			}
			return strings;
		}

		/// <summary>
		/// 文字列データを複製
		/// </summary>
		/// <returns>文字列データ</returns>
		public Strings Clone()
		{
			// The clone starts with the same font, color and layer defaults. Location, visibility,
			// enabled state, excluded layers and RestrainChange fall back to their initial values.
			Strings strings = new Strings(m_Font, m_Color, m_Layer);
			for (int i = 0; i < Count; i++)
			{
				StringObject s = (StringObject)List[i];
				// Unlike Copy, Visible, Enabled and TextSize are carried over, so the cloned items
				// look the same as the originals.
				StringObject sNew = new StringObject(s.Text, s.LeftTop, s.Angle, s.Font, s.Color, s.Layer, s.Visible, s.Enabled);
				sNew.Location = s.Location;
				sNew.TextSize = s.TextSize;
				sNew.Tag = s.Tag;
				sNew.Locked = s.Locked;
				sNew.Info = s.Info.Clone();
				// Going through Add subscribes the clone to its own new items. Subscribers of this
				// collection are not copied.
				strings.Add(sNew);
			}
			return strings;
		}

		/// <summary>
		/// Stringsの内容をListに変換
		/// </summary>
		/// <returns>List&lt;StringObject&gt;</returns>
		public List<StringObject> ToList()
		{
			// A new List is filled in index order. It holds the same item objects, so edits
			// through it reach this collection.
			List<StringObject> list = new List<StringObject>();

			for (int i = 0; i < Count; i++)
			{
				list.Add((StringObject)List[i]);
			}

			return list;
		}

		/// <summary>
		/// レポート出力用のデータテーブルの形式で文字列データのプロパティを返却します
		/// </summary>
		/// <param name="isArgb">Trueの場合はArgb形式で色情報を出力する場合はtrue</param>
		/// <returns>データテーブル形式で格納されたプロパティ</returns>
		public System.Data.DataTable GetProperties(bool isArgb = false)
		{
			// Builds the schema first, then adds one row per item. Any failure in either phase is
			// rethrown as ConvertDataTableException.
			System.Data.DataTable dataTable = new System.Data.DataTable("String");
			System.Data.DataColumn dataColumn = null;
			try
			{
				dataColumn = new System.Data.DataColumn("Index", typeof(int));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("Id", typeof(int));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("Text", typeof(string));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("X", typeof(float));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("Y", typeof(float));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("Angle", typeof(float));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("FontName", typeof(string));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("FontSize", typeof(float));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("FontUnit", typeof(string));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("FontStyle", typeof(FontStyle));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("TextWidth", typeof(float));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("TextHeight", typeof(float));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("Color", typeof(int));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("Layer", typeof(string));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("Tag", typeof(string));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("Locked", typeof(bool));
				dataTable.Columns.Add(dataColumn);

				for (int i = 0; i < Count; i++)
				{
					StringObject s = this[i];
					// This side effect runs for every item, including those in excluded layers, so
					// exporting clears all highlighting.
					if (s.HighLight) s.HighLight = false;
					bool b = false;
					// An item is skipped when its layer exactly equals any name in ExcludedLayers.
					if (m_ExcludedLayers != null)
					{
						for (int j = 0; j < m_ExcludedLayers.Length; j++)
						{
							if (s.Layer == m_ExcludedLayers[j])
							{
								b = true;
								break;
							}
						}
					}
					if (!b)
					{
						System.Data.DataRow row = dataTable.NewRow();
						// Index is the collection position, not the row number, so excluded items
						// leave gaps. For example, if item 1 is excluded, the rows hold indexes 0
						// and 2.
						row["Index"] = i;
						row["Id"] = s.Id;
						row["Text"] = s.Text;
						row["X"] = s.LeftTop.X;
						row["Y"] = s.LeftTop.Y;
						row["Angle"] = s.Angle;
						row["FontName"] = s.Font.Name;
						row["FontSize"] = s.Font.Size;
						row["FontUnit"] = s.Font.Unit.ToString();
						row["FontStyle"] = s.Font.Style;
						row["TextWidth"] = s.TextSize.Width;
						row["TextHeight"] = s.TextSize.Height;
						// ToWin32 packs red in the low byte, so pure red becomes 255. ToArgb puts
						// alpha in the top byte, so opaque red becomes -65536.
						if (!isArgb) row["Color"] = ColorTranslator.ToWin32(s.Color);
						else row["Color"] = s.Color.ToArgb();
                        row["Layer"] = s.Layer;
						row["Tag"] = s.Tag;
						row["Locked"] = s.Locked;
						dataTable.Rows.Add(row);
					}
				}

				return dataTable;
			}
			catch (Exception e)
			{
                // Only the message and this class name are carried into the new exception.
                throw new ConvertDataTableException(e.Message, m_ClassName);
            }
			finally
			{
				if (dataColumn != null) dataColumn.Dispose();
			}
		}

		/// <summary>
		/// レポート出力用のデータテーブルの形式で文字列データのInfoプロパティを返却します
		/// </summary>
		/// <returns>レポート出力用のデータテーブル</returns>
		public System.Data.DataTable GetInfo()
		{
			// ExcludedLayers is not applied here. Each item yields one row per Info entry, and
			// items with empty Info yield none.
			System.Data.DataTable dataTable = new System.Data.DataTable("StringInfo");
			System.Data.DataColumn dataColumn = null;
			try
			{
				dataColumn = new System.Data.DataColumn("Index", typeof(int));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("Key", typeof(object));
				dataTable.Columns.Add(dataColumn);
				dataColumn = new System.Data.DataColumn("Value", typeof(object));
				dataTable.Columns.Add(dataColumn);

				for (int i = 0; i < Count; i++)
				{
					Hashtable ht = this[i].Info;
					// Hashtable enumeration order is not defined, so rows for one item may come
					// out in any key order.
					foreach (System.Collections.DictionaryEntry d in ht)
					{
						System.Data.DataRow row = dataTable.NewRow();
						row["Index"] = i;
						row["Key"] = d.Key;
						row["Value"] = d.Value;
						dataTable.Rows.Add(row);
					}
				}

				return dataTable;
			}
			catch (Exception e)
			{
                throw new ConvertDataTableException(e.Message, m_ClassName);
            }
			finally
			{
				if (dataColumn != null) dataColumn.Dispose();
			}
		}

		/// <summary>
		/// 変更前イベントを発生させる
		/// </summary>
		protected virtual void OnBeforeChange()
		{
			//状態変更通知を行わない場合
			if (m_RestrainChange) return;

			// Raised before the mutation, so subscribers can still read the previous state.
			if (BeforeChange != null) BeforeChange(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// 変更イベントを発生させる
		/// </summary>
		protected virtual void OnChanged()
		{
			//状態変更通知を行わない場合
			if (m_RestrainChange) return;

			// Raised after the mutation. Both this and OnBeforeChange return early while
			// RestrainChange is true.
			if (Changed != null) Changed(this, System.EventArgs.Empty);
		}

		/// <summary>
		///  表示状態が変更されたことを通知する
		/// </summary>
		protected virtual void OnLayerStatusChanged()
		{
			// Not gated by RestrainChange, so visibility updates are reported even while change
			// notices are muted.
			if (LayerStatusChanged != null) LayerStatusChanged(this, System.EventArgs.Empty);
		}

		/// <summary>
		///  個々のオブジェクト的変更前イベント
		/// </summary>
		/// <param name="sender">呼出元オブジェクト</param>
		/// <param name="e">イベント引数</param>
		private void BeforeDataChange(object sender, System.EventArgs e)
		{
			// Relays an item's pre-change notice as a collection notice. Because it goes through
			// OnBeforeChange, RestrainChange also mutes item edits.
			OnBeforeChange();
		}

		/// <summary>
		///	個々のオブジェクト的変更イベント
		/// </summary>
		/// <param name="sender">呼出元オブジェクト</param>
		/// <param name="e">イベント引数</param>
		private void DataChanged(object sender, System.EventArgs e)
		{
			OnChanged();
		}

		#endregion
	}
}
