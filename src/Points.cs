/*
 * Holds an ordered collection of PointObject items and provides editing, layer visibility, search
 * and table export over them. Additions, replacements and removals go through OnBeforeChange and
 * OnChanged, which raise BeforeChange and Changed unless RestrainChange is set. The Add overloads
 * also subscribe to each added point's own change events, so edits made on a point surface as the
 * collection's events. Visibility methods raise LayerStatusChanged instead, and RestrainChange
 * does not suppress that event. The Shape, Size, Color, Width, Style, IsFill and Layer defaults
 * feed the short Add overloads and Clone, while most search methods fill a new Points through its
 * inner list, so results raise no events and share the same point objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;

using Drawing2D = System.Drawing.Drawing2D;

namespace SYRALIO
{
	/// <summary>
	///  Points CollectionBase 継承クラス
	/// </summary>
	public class Points : CollectionBase
	{
		/// <summary>
		///  クラス名
		/// </summary>
		private const string m_ClassName = "Points";

		/// <summary>
		///  変更前イベント
		/// </summary>
		public event EventHandler BeforeChange;

		/// <summary>
		///  変更後イベント
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		///  レイヤステータス変更後イベント
		/// </summary>
		public event EventHandler LayerStatusChanged;

		/// <summary>
		///  フィールド変数
		/// </summary>
		private PointShapeEnum m_Shape = PointShapeEnum.Circle;
		/// <summary>
		/// Default point size used by the Add overloads that take no size; the parameterless
		/// constructor leaves it at 0 by 0.
		/// </summary>
		private SizeF m_Size = new SizeF();
		private Color m_Color = Color.Black;
		private float m_Width = 1.0f;
		private Drawing2D.DashStyle m_Style = Drawing2D.DashStyle.Solid;
		/// <summary>
		/// Default fill flag; it is also used by the Add overloads that take a style and a layer
		/// but no isFill argument.
		/// </summary>
		private bool m_IsFill = false;
		private bool m_ShowRect1 = false;
		private bool m_ShowRect2 = false;
		/// <summary>
		/// Default layer for Add(PointF) and Add(PointF, string); it stays empty unless a
		/// constructor or the Layer setter changes it.
		/// </summary>
		private string m_Layer = string.Empty;
		/// <summary>
		/// Collection-level flag set through Visible; setting it raises LayerStatusChanged but does
		/// not change the Visible value of any contained point.
		/// </summary>
		private bool m_Visible = true;
		/// <summary>
		/// Collection-level flag; unlike Visible, setting it raises no event and leaves the points'
		/// own Enabled values untouched.
		/// </summary>
		private bool m_Enabled = true;
		/// <summary>
		/// When true, OnBeforeChange and OnChanged return without raising their events, so bulk
		/// edits run silently; LayerStatusChanged is not affected.
		/// </summary>
		private bool m_RestrainChange = false;
		/// <summary>
		/// Layer names whose points GetProperties leaves out of its table; null means nothing is
		/// excluded.
		/// </summary>
		private string[] m_ExcludedLayers = null;

		/// <summary>
		///  コンストラクタ
		/// </summary>
		public Points()
		{
		}

		/// <summary>
		///  コンストラクタ
		///  パラメータ指定
		/// </summary>
		public Points(PointShapeEnum shape, SizeF size, Color color,
			float width, Drawing2D.DashStyle style, bool isFill, string layer)
		{
			// Sets the defaults that the short Add overloads use later and that Clone copies;
			// Visible and Enabled stay true.
			m_Shape = shape;
			m_Size = size;
			m_Color = color;
			m_Width = width;
			m_Style = style;
			m_IsFill = isFill;
			m_Layer = layer;
		}

		/// <summary>
		///  コンストラクタ
		///  パラメータ指定
		/// </summary>
		public Points(PointShapeEnum shape, SizeF size, Color color,
			float width, Drawing2D.DashStyle style, string layer)
		{
			// Same as the previous overload, but IsFill keeps its default of false.
			m_Shape = shape;
			m_Size = size;
			m_Color = color;
			m_Width = width;
			m_Style = style;
			m_Layer = layer;
		}

		/// <summary>
		///  コンストラクタ
		///  パラメータ指定
		/// </summary>
		public Points(PointShapeEnum shape, SizeF size, Color color,
			float width, Drawing2D.DashStyle style)
		{
			// Layer stays empty and IsFill stays false.
			m_Shape = shape;
			m_Size = size;
			m_Color = color;
			m_Width = width;
			m_Style = style;
		}

		/// <summary>
		///  プロパティ
		///  ポイントを取得及び変更する
		/// </summary>
		public PointObject this[int index]
		{
			get
			{
				// Casts the stored item; an index outside 0 to Count-1 throws from the inner list.
				return (PointObject)List[index];
			}
			set
			{
				// Replacing an item raises BeforeChange and Changed around the store. The new item
				// is not subscribed to here, so later edits made directly on it do not surface the
				// way they do for items added through Add.
				OnBeforeChange();
				List[index] = value;
				OnChanged();
			}
		}

		/// <summary>
		///  プロパティ
		///  点名にマッチした最初のポイントを取得、変更する
		/// </summary>
		public PointObject this[string name]
		{
			get
			{
				// Linear scan with a case-sensitive == comparison; it returns the first match, or
				// null when nothing matches, including when Count is 0.
				for (int i = 0; i < Count; i++)
				{
					if (this[i].Name == name)
						return this[i];
				}
				return null;
			}
			set
			{
				// Replaces every item whose Name matches, not only the first. Each replacement
				// goes through the integer indexer, so each match raises BeforeChange twice and
				// then Changed twice, with the outer pair wrapped around the inner pair. Nothing
				// happens when no name matches.
				for (int i = 0; i < Count; i++)
				{
					if (this[i].Name == name)
					{
						OnBeforeChange();
						this[i] = value;
						OnChanged();
					}
				}
			}
		}

		/// <summary>
		///  プロパティ
		///  クラス名
		/// </summary>
		public string ClassName
		{
			get { return m_ClassName; }
		}

		/// <summary>
		///  プロパティ
		///  点形状
		/// </summary>
		public PointShapeEnum Shape
		{
			get { return m_Shape; }
			// Changing a default does not alter points already in the collection; it only affects
			// later short Add calls and Clone.
			set { m_Shape = value; }
		}

		/// <summary>
		///  プロパティ
		///  点サイズ
		/// </summary>
		public SizeF Size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		/// <summary>
		///  プロパティ
		///  色
		/// </summary>
		public Color Color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		/// <summary>
		///  プロパティ
		///  線幅
		/// </summary>
		public float Width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		/// <summary>
		///  プロパティ
		///  線種
		/// </summary>
		public Drawing2D.DashStyle Style
		{
			get { return m_Style; }
			set { m_Style = value; }
		}

		/// <summary>
		///  プロパティ
		///  塗りつぶし
		/// </summary>
		public bool IsFill
		{
			get { return m_IsFill; }
			set { m_IsFill = value; }
		}

		/// <summary>
		///  プロパティ
		///  矩形１表示
		/// </summary>
		public bool ShowRect1
		{
			get { return m_ShowRect1; }
			set { m_ShowRect1 = value; }
		}

		/// <summary>
		///  プロパティ
		///  矩形２表示
		/// </summary>
		public bool ShowRect2
		{
			get { return m_ShowRect2; }
			set { m_ShowRect2 = value; }
		}

		/// <summary>
		///  プロパティ
		///  レイヤ
		/// </summary>
		public string Layer
		{
			get { return m_Layer; }
			set { m_Layer = value; }
		}

		/// <summary>
		///  プロパティ
		///  可視ステータス
		/// </summary>
		public bool Visible
		{
			get { return m_Visible; }
			set
			{
				// LayerStatusChanged is raised on every set, even when the value does not change.
				m_Visible = value;
				OnLayerStatusChanged();
			}
		}

		/// <summary>
		///  プロパティ
		///  使用可能ステータス
		/// </summary>
		public bool Enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
			}
		}

		/// <summary>
		///  プロパティ
		///  変更除外レイヤ
		///  変更を除外するレイヤ名
		/// </summary>
		public string[] ExcludedLayers
		{
			// The array reference is stored as given, and GetProperties reads it at call time.
			get { return m_ExcludedLayers; }
			set { m_ExcludedLayers = value; }
		}

		/// <summary>
		///  プロパティ
		///  変更制限
		/// </summary>
		public bool RestrainChange
		{
			get { return m_RestrainChange; }
			set { m_RestrainChange = value; }
		}

		/// <summary>
		///  変更前イベント処理
		/// </summary>
		protected virtual void OnBeforeChange()
		{
			// RestrainChange is checked before the subscriber test, so a suppressed change never
			// reaches any handler.
			if (m_RestrainChange)
				return;
			if (BeforeChange != null)
				BeforeChange(this, EventArgs.Empty);
		}

		/// <summary>
		///  変更後イベント処理
		/// </summary>
		protected virtual void OnChanged()
		{
			// Callers pair OnBeforeChange and OnChanged around each mutation. Both read
			// RestrainChange at call time, so toggling it between the two calls can produce an
			// unmatched event.
			if (m_RestrainChange)
				return;

			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		/// <summary>
		///  レイヤステータス変更後イベント処理
		/// </summary>
		protected virtual void OnLayerStatusChanged()
		{
			// There is no RestrainChange check here, so visibility changes always notify.
			if (LayerStatusChanged != null)
				LayerStatusChanged(this, EventArgs.Empty);
		}

		/// <summary>
		///  点幾何情報の追加
		/// </summary>
		public void Add(PointObject point)
		{
			// BeforeChange is raised before the list changes and Changed after it, so handlers see
			// the old state and then the new state.
			OnBeforeChange();

			List.Add(point);

			OnChanged();

			// Subscribing after the add makes the point's change events arrive as this
			// collection's BeforeChange and Changed. Adding the same point twice subscribes twice,
			// so each of its edits then raises the collection events twice.
			if (point != null)
			{
				point.BeforeDataChange += new EventHandler(BeforeDataChange);
				point.DataChanged += new EventHandler(DataChanged);
			}
		}

		/// <summary>
		///  以下のパラメータを指定して点幾何情報の追加
		/// </summary>
		public void Add(PointF point, float angle, string name, PointLocationEnum location,
			PointShapeEnum shape, SizeF size, Color color,
			float width, Drawing2D.DashStyle style, bool isFill, string layer)
		{
			// Builds the point entirely from the arguments; this overload does not use the
			// collection's defaults.
			PointObject tearPoint = new PointObject(point, angle, name, location,
				shape, size, color, width, style, isFill, layer);

			OnBeforeChange();

			List.Add(tearPoint);

			OnChanged();

			if (tearPoint != null)
			{
				tearPoint.BeforeDataChange += new EventHandler(BeforeDataChange);
				tearPoint.DataChanged += new EventHandler(DataChanged);
			}
		}

		/// <summary>
		///  以下のパラメータを指定して点幾何情報の追加
		/// </summary>
		public void Add(PointF point, float angle, string name,
			PointShapeEnum shape, SizeF size, Color color,
			float width, Drawing2D.DashStyle style, bool isFill, string layer)
		{
			// Like the previous overload, but no location is passed.
			PointObject tearPoint = new PointObject(point, angle, name, shape,
				size, color, width, style, isFill, layer);

			OnBeforeChange();

			List.Add(tearPoint);

			OnChanged();

			if (tearPoint != null)
			{
				tearPoint.BeforeDataChange += new EventHandler(BeforeDataChange);
				tearPoint.DataChanged += new EventHandler(DataChanged);
			}
		}

		/// <summary>
		///  以下のパラメータを指定して点幾何情報の追加
		/// </summary>
		public void Add(PointF point, float angle, string name,
			PointShapeEnum shape, SizeF size, Color color,
			float width, Drawing2D.DashStyle style, string layer)
		{
			// Takes the fill flag from m_IsFill; every other style value comes from the arguments.
			PointObject tearPoint = new PointObject(point, angle, name, shape,
				size, color, width, style, m_IsFill, layer);

			OnBeforeChange();

			List.Add(tearPoint);

			OnChanged();

			if (tearPoint != null)
			{
				tearPoint.BeforeDataChange += new EventHandler(BeforeDataChange);
				tearPoint.DataChanged += new EventHandler(DataChanged);
			}
		}

		/// <summary>
		///  以下のパラメータを指定して点幾何情報の追加
		/// </summary>
		public void Add(PointF point, string name,
			PointShapeEnum shape, SizeF size, Color color,
			float width, Drawing2D.DashStyle style, string layer)
		{
			// No angle is passed, and the fill flag comes from m_IsFill.
			PointObject tearPoint = new PointObject(point, name, shape,
				size, color, width, style, m_IsFill, layer);

			OnBeforeChange();

			List.Add(tearPoint);

			OnChanged();

			if (tearPoint != null)
			{
				tearPoint.BeforeDataChange += new EventHandler(BeforeDataChange);
				tearPoint.DataChanged += new EventHandler(DataChanged);
			}
		}

		/// <summary>
		///  以下のパラメータを指定して点幾何情報の追加
		/// </summary>
		public void Add(PointF point, PointShapeEnum shape, SizeF size)
		{
			// Only position, shape and size are given; the remaining attributes are whatever this
			// PointObject constructor sets, not this collection's defaults.
			PointObject tearPoint = new PointObject(point, shape, size);

			OnBeforeChange();

			List.Add(tearPoint);

			OnChanged();

			if (tearPoint != null)
			{
				tearPoint.BeforeDataChange += new EventHandler(BeforeDataChange);
				tearPoint.DataChanged += new EventHandler(DataChanged);
			}
		}

		/// <summary>
		///  以下のパラメータを指定して点幾何情報の追加
		/// </summary>
		public void Add(PointF point, string name)
		{
			// Every attribute except position and name comes from the collection defaults, so
			// changing Shape, Color or Layer beforehand changes what this adds.
			PointObject tearPoint = new PointObject(point, name, m_Shape,
				m_Size, m_Color, m_Width, m_Style, m_IsFill, m_Layer);

			OnBeforeChange();

			List.Add(tearPoint);

			OnChanged();

			if (tearPoint != null)
			{
				tearPoint.BeforeDataChange += new EventHandler(BeforeDataChange);
				tearPoint.DataChanged += new EventHandler(DataChanged);
			}
		}

		/// <summary>
		///  以下のパラメータを指定して点幾何情報の追加
		/// </summary>
		public void Add(PointF point)
		{
			// Same as Add(PointF, string) with an empty name.
			PointObject tearPoint = new PointObject(point, string.Empty,
				m_Shape, m_Size, m_Color, m_Width, m_Style, m_IsFill, m_Layer);

			OnBeforeChange();

			List.Add(tearPoint);

			OnChanged();

			if (tearPoint != null)
			{
				tearPoint.BeforeDataChange += new EventHandler(BeforeDataChange);
				tearPoint.DataChanged += new EventHandler(DataChanged);
			}
		}

		/// <summary>
		///  ポイント情報コレクションのポイント情報全てを追加
		///  IDは引き継がれない
		/// </summary>
		public void AddPoints(Points points)
		{
			// Adds the same PointObject instances, not copies, so a point then belongs to both
			// collections and its edits also reach this collection's events. Each point goes
			// through Add, so BeforeChange and Changed fire once per point.
			for (int i = 0; i < points.Count; i++)
			{
				PointObject point = points[i];
				Add(point);
			}
		}

		/// <summary>
		///  ポイント情報リストのポイント情報全てを追加
		///  IDは引き継がれない
		/// </summary>
		public void AddPoints(List<PointObject> points)
		{
			// Same behaviour as the Points overload, for a generic list.
			for (int i = 0; i < points.Count; i++)
			{
				PointObject point = points[i];
				Add(point);
			}
		}

		/// <summary>
		///  インデックスを指定してポイントを移動させる
		/// </summary>
		public void Move(int index, float x, float y)
		{
			// Offsets are added to the current coordinates; for example, a point at (2,3) moved by
			// x=1 and y=-1 ends at (3,2). This method raises no collection event itself.
			if (0 <= index && index < Count)
			{
				PointObject tearPoint = (PointObject)List[index];

				tearPoint.X += x;
				tearPoint.Y += y;
			}
			else
				throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
		}

		/// <summary>
		///  ポイント情報をを指定して移動させる
		/// </summary>
		public void Move(PointObject point, float x, float y)
		{
			// Does not check that the point belongs to this collection, so any PointObject is
			// moved.
			point.X += x;
			point.Y += y;
		}

		/// <summary>
		///  全てのポイントを移動させる
		/// </summary>
		public void MoveAll(float x, float y, bool isVisibleOnly = false)
		{
			// Returns early when both offsets are 0, so no point is reassigned.
			if (x == 0.0f && y == 0.0f)
				return;

			for (int i = 0; i < Count; i++)
			{
				PointObject point = this[i];

				// With isVisibleOnly false every point moves; with it true, hidden points keep
				// their place. The whole Point is replaced in one assignment rather than by
				// setting X and Y separately.
				if (!isVisibleOnly || point.Visible)
					point.Point = new PointF(point.X + x, point.Y + y);
			}
		}

		/// <summary>
		///  インデックスを指定してポイントを複写する
		/// </summary>
		public void Copy(int index, float x, float y)
		{
			// The copy keeps the source's attributes apart from position, Visible and Enabled,
			// which are not passed. It is appended at the end through Add, so it raises
			// BeforeChange and Changed and gets subscribed.
			if (0 <= index && index < Count)
			{
				PointObject source = (PointObject)List[index];

				PointF point = new PointF(source.X + x, source.Y + y);

				PointObject tearPoint = new PointObject(point, source.Angle, source.Name,
					source.Location, source.Shape, source.Size, source.Color,
					source.Width, source.Style, source.IsFill, source.Layer);
				tearPoint.Tag = source.Tag;
				tearPoint.SubLayer = source.SubLayer;
				tearPoint.Locked = source.Locked;
				// Info is given its own clone instead of sharing the source's instance.
				tearPoint.Info = source.Info.Clone();
				Add(tearPoint);
			}
			else
				throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
		}

		/// <summary>
		///  ポイント情報を指定してポイントを複写する
		/// </summary>
		public void Copy(PointObject source, float x, float y)
		{
			// The source need not be in this collection; the copy is still added here. For
			// example, a source at (5,5) with x=2 and y=0 gives a copy at (7,5).
			PointF point = new PointF(source.X + x, source.Y + y);

			PointObject newPoint = new PointObject(point, source.Angle, source.Name,
				source.Location, source.Shape, source.Size, source.Color,
				source.Width, source.Style, source.IsFill, source.Layer);
			newPoint.Tag = source.Tag;
			newPoint.SubLayer = source.SubLayer;
			newPoint.Locked = source.Locked;
			newPoint.Info = source.Info.Clone();
			Add(newPoint);
		}

		/// <summary>
		///  ポイント情報のコレクションからポイント情報を削除する
		/// </summary>
		public void Remove(int index)
		{
			// An index outside 0 to Count-1 throws InvalidIndexException before any event is
			// raised.
			if (0 <= index && index < Count)
			{
				OnBeforeChange();

				List.RemoveAt(index);

				OnChanged();
			}
			else
				throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
		}

		/// <summary>
		///  ポイント情報のコレクションからポイント情報を削除する
		/// </summary>
		public void Remove(PointObject point)
		{
			// Membership is tested with Equals, so a different object that Equals the argument can
			// be the one removed. When nothing matches, no event fires. The subscriptions made in
			// Add are not detached here.
			if (List.Contains(point))
			{
				OnBeforeChange();

				List.Remove(point);

				OnChanged();
			}
		}

		/// <summary>
		///  ポイント情報のコレクション内にある指定した点コレクションの点を削除する
		/// </summary>
		public void RemoveRange(Points points)
		{
			// Each point is removed through Remove, so events fire once for each point actually
			// found; points that are not present are skipped.
			for (int i = 0; i < points.Count; i++)
			{
				Remove(points[i]);
			}
		}

		/// <summary>
		///  ポイント情報のコレクション内にある指定した点リストの点を削除する
		/// </summary>
		public void RemoveRange(List<PointObject> points)
		{
			for (int i = 0; i < points.Count; i++)
			{
				Remove(points[i]);
			}
		}

		/// <summary>
		///  指定したレイヤ名の点をすべて削除する
		/// </summary>
		public void Clear(string[] layer)
		{
			// Walks from the end so that removing an item does not shift the indices still to be
			// visited. Layer names match case-sensitively.
			for (int i = List.Count - 1; i >= 0; i--)
			{
				PointObject tearPoint = (PointObject)List[i];
				for (int j = 0; j < layer.Length; j++)
				{
					if (tearPoint.Layer == layer[j])
						Remove(tearPoint);
				}
			}
		}

		/// <summary>
		///  指定したポイント情報がポイント情報のコレクション内に存在するかどうかを調べる
		///  ポイントが同じかの判断はポイント情報クラスのオーバーライドしている
		///  Equalsメソッドに依存
		/// </summary>
		public bool Contains(PointObject point)
		{
			return List.Contains(point);
		}

		/// <summary>
		///  指定した点がポイント情報のコレクション内に存在するかどうかを調べる
		/// </summary>
		public bool ContainsPoint(PointObject point)
		{
			// Compares coordinates only, with exact float equality. A point at (1,2) matches any
			// item at exactly that position, whatever its name or layer.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Point.Equals(point.Point))
					return true;
			}
			return false;
		}

		/// <summary>
		///  ポイント情報のコレクション内にある指定したポイント情報を検索し、
		///  見つかった最初の場所のインデックスを返す
		/// </summary>
		public int IndexOf(PointObject point)
		{
			// Calls each item's Equals with the argument and returns the first matching index, or
			// -1.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Equals(point))
					return i;
			}

			return -1;
		}

		/// <summary>
		///  ポイント情報のコレクション内にある指定したレイヤを検索し、
		///  見つかった最初の場所のインデックスを返す
		/// </summary>
		public int IndexOf(string layer)
		{
			for (int i = 0; i < Count; i++)
			{
				// Exact, case-sensitive layer comparison; returns -1 when no item is on that
				// layer.
				if (this[i].Layer == layer)
					return i;
			}

			return -1;
		}

		/// <summary>
		///  ポイント情報のコレクション内にある指定したレイヤを検索し、
		///  見つかった全ての場所のインデックスを返す
		/// </summary>
		public int[] IndexesOf(string layer)
		{
			// Indices come out in ascending collection order.
			var list = new List<int>();

			for (int i = 0; i < Count; i++)
			{
				if (this[i].Layer == layer)
				{
					if (!(list.Contains(i)))
						list.Add(i);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		///  ポイント情報のコレクション内にある指定したレイヤを検索し、
		///  見つかった全ての場所のインデックスを返す
		/// </summary>
		public int[] IndexesOf(string[] layers)
		{
			var list = new List<int>();

			for (int i = 0; i < Count; i++)
			{
				// A point matches when its layer equals any of the given names, using a
				// case-sensitive LINQ Contains.
				if (layers.Contains(this[i].Layer))
				{
					if (!(list.Contains(i)))
						list.Add(i);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		///  指定した回転中心と回転角度でポイントを回転する
		/// </summary>
		public void Rotate(PointF center, float angle)
		{
			// Skips the loop for a zero angle. Otherwise every point, visible or not, is rotated
			// about the same center by its own Rotate.
			if (angle == 0.0f)
				return;

			for (int i = 0; i < Count; i++)
				this[i].Rotate(center, angle);
		}

		/// <summary>
		///  線を挟んでポイントを左右反転する
		/// </summary>
		public void Invert(LineObject line)
		{
			// Every point is mirrored by its own Invert with the given line; there is no shortcut
			// for any input.
			for (int i = 0; i < Count; i++)
				this[i].Invert(line);
		}

		/// <summary>
		///  点情報を可視化する
		/// </summary>
		public void ShowLayer()
		{
			// isVisible becomes true as soon as there is any item, so LayerStatusChanged fires
			// once at the end when Count is above 0 and not at all on an empty collection.
			bool isVisible = false;
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				tearPoint.Visible = true;
				isVisible = true;
			}

			if (isVisible)
				OnLayerStatusChanged();
		}

		/// <summary>
		///  指定レイヤの点情報を可視化する
		/// </summary>
		public void ShowLayer(string[] layers)
		{
			// Matching against the array is case-sensitive, and unlike the other overloads this
			// one raises no LayerStatusChanged.
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				if (layers.Contains(tearPoint.Layer))
				{
					tearPoint.Visible = true;
				}
			}
		}

		/// <summary>
		///  指定レイヤの点情報を可視化する
		/// </summary>
		public void ShowLayer(string layer, bool partialMatch = false)
		{
			bool isVisible = false;
			// Full match compares upper-cased names, so "base" matches "BASE". Partial match shows
			// any layer that contains the text, so "ase" also matches "BASE2". LayerStatusChanged
			// fires only if at least one point matched.
			if (!partialMatch)
			{
				for (int i = 0; i < Count; i++)
				{
					PointObject tearPoint = (PointObject)List[i];
					if (tearPoint.Layer.ToUpper() == layer.ToUpper())
					{
						tearPoint.Visible = true;
						isVisible = true;
					}
				}
			}
			else
			{
				for (int i = 0; i < Count; i++)
				{
					PointObject tearPoint = (PointObject)List[i];
					if (tearPoint.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1)
					{
						tearPoint.Visible = true;
						isVisible = true;
					}
				}
			}
			if (isVisible)
				OnLayerStatusChanged();
		}

		/// <summary>
		///  点情報を不可視化する
		/// </summary>
		public void HideLayer()
		{
			// Same flag pattern as ShowLayer(): the event fires once if the collection is not
			// empty.
			bool isVisible = false;
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				tearPoint.Visible = false;
				isVisible = true;
			}

			if (isVisible)
				OnLayerStatusChanged();
		}

		/// <summary>
		///  指定レイヤの点情報を不可視化する
		/// </summary>
		public void HideLayer(string[] layers)
		{
			// Raises no LayerStatusChanged, matching ShowLayer(string[]).
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				if (layers.Contains(tearPoint.Layer))
				{
					tearPoint.Visible = false;
				}
			}
		}

		/// <summary>
		///  指定レイヤの点情報を不可視化する
		/// </summary>
		public void HideLayer(string layer, bool partialMatch = false)
		{
			// Mirror of ShowLayer(string, bool) that sets Visible to false.
			bool isVisible = false;
			if (!partialMatch)
			{
				for (int i = 0; i < Count; i++)
				{
					PointObject tearPoint = (PointObject)List[i];
					if (tearPoint.Layer.ToUpper() == layer.ToUpper())
					{
						tearPoint.Visible = false;
						isVisible = true;
					}
				}
			}
			else
			{
				for (int i = 0; i < Count; i++)
				{
					PointObject tearPoint = (PointObject)List[i];
					if (tearPoint.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1)
					{
						tearPoint.Visible = false;
						isVisible = true;
					}
				}
			}
			if (isVisible)
				OnLayerStatusChanged();
		}

		/// <summary>
		///  指定サブレイヤの点情報を可視化する
		/// </summary>
		public void ShowSubLayer(string subLayer)
		{
			// SubLayer is a comma-separated list that is split without trimming. An item whose
			// SubLayer is "A,B" matches "B", while "A, B" yields " B" and does not match. The
			// comparison is case-sensitive.
			bool isVisible = false;
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				string[] subLayers = tearPoint.SubLayer.Split(',');
				if (subLayers.Contains(subLayer))
				{
					tearPoint.Visible = true;
					isVisible = true;
				}
			}
			if (isVisible)
				OnLayerStatusChanged();
		}

		/// <summary>
		///  指定サブレイヤの点情報を不可視化する
		/// </summary>
		public void HideSubLayer(string subLayer)
		{
			// Same matching as ShowSubLayer, but the matched points are hidden.
			bool isVisible = false;
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				string[] subLayers = tearPoint.SubLayer.Split(',');
				if (subLayers.Contains(subLayer))
				{
					tearPoint.Visible = false;
					isVisible = true;
				}
			}
			if (isVisible)
				OnLayerStatusChanged();
		}

		/// <summary>
		///  点情報の使用可能/不可能を設定する
		/// </summary>
		public void SetEnabled(bool enabled)
		{
			// Sets each point's Enabled; the collection's own Enabled property is left alone and
			// no event is raised.
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				tearPoint.Enabled = enabled;
			}
		}

		/// <summary>
		///  指定レイヤ名の点情報の使用可能/不可能を設定する
		/// </summary>
		public void SetEnabled(string layer, bool enabled)
		{
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				string[] subLayers = tearPoint.SubLayer.Split(',');
				// When layer equals string.Empty every point is set. Otherwise the main layer is
				// compared case-insensitively but sub-layer entries case-sensitively, so "road"
				// matches a Layer of "ROAD" but not a SubLayer entry "ROAD".
				if (layer == string.Empty || tearPoint.Layer.ToUpper() == layer.ToUpper()
					|| subLayers.Contains(layer))
					tearPoint.Enabled = enabled;
			}
		}

		/// <summary>
		///  指定レイヤ名の点情報の使用可能/不可能を設定する
		/// </summary>
		public void SetEnabled(string[] layers, bool enabled)
		{
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				string[] subLayers = tearPoint.SubLayer.Split(',');
				// A point is set when its main layer, or any one of its comma-separated
				// sub-layers, is in the array; every comparison is case-sensitive. A point that
				// matches through several sub-layers is simply set again to the same value.
				if (layers.Contains(tearPoint.Layer))
				{
					tearPoint.Enabled = enabled;
				}
				else if (subLayers.Length > 0)
				{
					for (int j = 0; j < subLayers.Length; j++)
					{
						if (layers.Contains(subLayers[j]))
							tearPoint.Enabled = enabled;
					}
				}
			}
		}

		/// <summary>
		///  全ての点情報をロック状態にする
		///  オブジェクト情報パネルで色の変更不可を表す
		/// </summary>
		public void Lock()
		{
			// Sets Locked on every point; no event is raised.
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				tearPoint.Locked = true;
			}
		}

		/// <summary>
		///  指定レイヤの点情報をロック状態にする
		///  オブジェクト情報パネルで色の変更不可を表す
		/// </summary>
		public void Lock(string layer)
		{
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				// Case-insensitive layer comparison, unlike the array-based methods.
				if (tearPoint.Layer.ToUpper() == layer.ToUpper())
					tearPoint.Locked = true;
			}
		}

		/// <summary>
		///  全ての点情報をロック解除状態にする
		///  オブジェクト情報パネルで色を変更可を表す
		/// </summary>
		public void UnLock()
		{
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				tearPoint.Locked = false;
			}
		}

		/// <summary>
		///  指定レイヤの点情報をロック解除状態にする
		///  オブジェクト情報パネルで色を変更可を表す
		/// </summary>
		public void UnLock(string layer)
		{
			for (int i = 0; i < Count; i++)
			{
				PointObject tearPoint = (PointObject)List[i];
				if (tearPoint.Layer.ToUpper() == layer.ToUpper())
					tearPoint.Locked = false;
			}
		}

		/// <summary>
		///  点郡の位置情報を取得する
		/// </summary>
		public PointF[] GetPointArray()
		{
			// Returns a fresh array of positions in collection order. Writing to it moves no
			// point, because PointF is a value type.
			PointF[] point = new PointF[Count];
			for (int i = 0; i < Count; i++)
			{
				point[i] = this[i].Point;
			}
			return point;
		}

		/// <summary>
		///  指定した位置情報がポイント情報のコレクション内に存在するかどうかを調べる
		/// </summary>
		public int SearchIndex(PointF point)
		{
			for (int i = 0; i < Count; i++)
			{
				// Uses exact float equality: an item at (1.0000001, 2) does not match (1, 2).
				if (this[i].Point.Equals(point))
					return i;
			}

			return -1;
		}

		/// <summary>
		///  指定した位置情報がポイント情報のコレクション内に存在するかどうかを調べる
		///  指定レイヤのみ
		/// </summary>
		public int SearchIndex(string[] layer, PointF point)
		{
			// Tests each item against every listed layer; the first item in collection order that
			// is on one of those layers at exactly that position wins.
			for (int i = 0; i < Count; i++)
			{
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j] && this[i].Point.Equals(point))
						return i;
				}
			}
			return -1;
		}

		/// <summary>
		///  指定した位置情報がポイント情報のコレクション内に存在するかどうかを調べる
		/// </summary>
		public PointObject Search(PointF point)
		{
			// Same test as SearchIndex, but returns the item itself or null.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Point.Equals(point))
					return this[i];
			}

			return null;
		}

		/// <summary>
		///  指定した位置情報がポイント情報のコレクション内に存在するかどうかを調べる
		///  指定レイヤのみ
		/// </summary>
		public PointObject Search(string[] layer, PointF point)
		{
			for (int i = 0; i < Count; i++)
			{
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j] && this[i].Point.Equals(point))
						return this[i];
				}
			}
			return null;
		}

		/// <summary>
		///  指定した位置情報がポイント情報のコレクション内の位置が
		///  同じポイントのリストを作成する
		///  指定レイヤのみ
		///  同じオブジェクトは対象としない
		/// </summary>
		public Points Search(string[] layer, PointF point, PointObject excluded)
		{
			// The result is a new Points holding the same objects, added through its inner list,
			// so no events fire and no subscriptions are made. Excluded is checked with each
			// item's Equals.
			Points points = new Points();

			for (int i = 0; i < Count; i++)
			{
				if (layer.Contains(this[i].Layer))
				{
					if (!(this[i].Equals(excluded)) && this[i].Point.Equals(point))
						points.List.Add(this[i]);
				}
			}

			return points;
		}

		/// <summary>
		///  指定されたIDのポイントを取得する
		/// </summary>
		public PointObject SearchById(int id)
		{
			// Returns the first item with that Id, or null.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Id == id)
					return this[i];
			}
			return null;
		}

		/// <summary>
		///  指定された名称のポイントのリストを取得する
		/// </summary>
		public Points SearchByName(string name)
		{
			// Case-sensitive name match; the result is empty when nothing matches, never null.
			Points points = new Points();

			for (int i = 0; i < Count; i++)
			{
				if (this[i].Name == name)
					points.List.Add(this[i]);
			}

			return points;
		}

		/// <summary>
		///  指定された名称のポイントのリストを取得する
		/// </summary>
		public Points SearchByName(string[] layer, string name)
		{
			Points points = new Points();

			for (int i = 0; i < Count; i++)
			{
				if (layer.Contains(this[i].Layer))
				{
					if (this[i].Name == name)
						points.List.Add(this[i]);
				}
			}

			return points;
		}

		/// <summary>
		///  指定されたレイヤのポイントのリストを取得する
		/// </summary>
		public Points SearchByLayer(string layer)
		{
			Points points = new Points();

			for (int i = 0; i < Count; i++)
			{
				if (this[i].Layer == layer)
					points.List.Add(this[i]);
			}

			return points;
		}

		/// <summary>
		///  指定されたレイヤのポイントのリストを取得する
		/// </summary>
		public Points SearchByLayer(string[] layers)
		{
			Points points = new Points();

			// Results are grouped by the order of the layers array rather than by collection
			// order, and a layer named twice adds its points twice. For example, layers {"B","A"}
			// over items A1, B1, A2 give B1, A1, A2.
			for (int j = 0; j < layers.Length; j++)
			{
				foreach (PointObject found in SearchByLayer(layers[j])) points.List.Add(found);
			}

			return points;
		}

		/// <summary>
		///  指定されたタグのポイントを取得する
		/// </summary>
		public Points SearchByTag(string tag)
		{
			Points points = new Points();

			for (int i = 0; i < Count; i++)
			{
				// Compares with == and keeps collection order.
				if (this[i].Tag == tag)
					points.List.Add(this[i]);
			}

			return points;
		}

		/// <summary>
		///  指定されたレイヤ及びタグのポイントを取得する
		/// </summary>
		public Points SearchByTag(string[] layer, string tag)
		{
			Points points = new Points();

			for (int i = 0; i < Count; i++)
			{
				// A point is added once for each matching entry in layer, so a repeated layer name
				// duplicates it.
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j] && this[i].Tag == tag)
						points.List.Add(this[i]);
				}
			}

			return points;
		}

		/// <summary>
		///  指定されたキー等のポイントのリストを取得する
		/// </summary>
		public Points SearchByInfo(string key, string value)
		{
			Points points = new Points();

			// A non-empty value requires the key to exist and its value's ToString() to equal
			// value exactly. With value equal to string.Empty, only the presence of the key is
			// tested. For example, an Info entry "kind" holding the integer 3 matches "3" but not
			// "03".
			if (value != string.Empty)
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i].Info.ContainsKey(key))
					{
						if (this[i].Info[key].ToString() == value)
							points.List.Add(this[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i].Info.ContainsKey(key))
					{
						points.List.Add(this[i]);
					}
				}
			}

			return points;
		}

		/// <summary>
		///  指定されたキー等のポイントのリストを取得する
		/// </summary>
		public Points SearchByInfo(string[] layer, string key, string value)
		{
			Points points = new Points();

			// Same rules as the two-argument overload, limited to the given layers.
			if (value != string.Empty)
			{
				for (int i = 0; i < Count; i++)
				{
					for (int j = 0; j < layer.Length; j++)
					{
						if (this[i].Layer == layer[j] && this[i].Info.ContainsKey(key))
						{
							if (this[i].Info[key].ToString() == value)
								points.List.Add(this[i]);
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
							points.List.Add(this[i]);
						}
					}
				}
			}

			return points;
		}

		/// <summary>
		///  指定した位置情報がポイント情報のコレクション内の points で指定された
		///  位置より左側の一番近いポイントを取得する
		///  指定レイヤのみ
		/// </summary>
		public PointObject SearchLeft(string[] layer, PointF point)
		{
			// Considers only items on one of the layers whose Y equals point.Y exactly and whose X
			// is smaller, keeping the one with the smallest gap; on a tie the earlier item stays.
			// From (10,5), items at (3,5) and (7,5) give (7,5) with dx 3, while (8,5.01) is
			// ignored.
			PointObject pointInfo = null;

			float dx = float.MaxValue;

			for (int i = 0; i < Count; i++)
			{
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j])
					{
						if (this[i].Y == point.Y && this[i].X < point.X)
						{
							if (point.X - this[i].X < dx)
							{
								pointInfo = this[i];
								dx = point.X - this[i].X;
							}
						}
						// The break stops checking further layer names once the item's layer has
						// matched, so each item is weighed at most once.
						break;
					}
				}
			}

			return pointInfo;
		}

		/// <summary>
		///  指定した位置情報がポイント情報のコレクション内の points で指定された
		///  位置より右側の一番近いポイントを取得する
		///  指定レイヤのみ
		/// </summary>
		public PointObject SearchRight(string[] layer, PointF point)
		{
			// Mirror of SearchLeft for larger X; the gap is the item's X minus point.X.
			PointObject pointInfo = null;

			float dx = float.MaxValue;

			for (int i = 0; i < Count; i++)
			{
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j])
					{
						if (this[i].Y == point.Y && this[i].X > point.X)
						{
							if (this[i].X - point.X < dx)
							{
								pointInfo = this[i];
								dx = this[i].X - point.X;
							}
						}
						break;
					}
				}
			}

			return pointInfo;
		}

		/// <summary>
		///  指定した位置情報がポイント情報のコレクション内の points で指定された
		///  位置の下側の一番近いポイントを取得する
		///  指定レイヤのみ
		/// </summary>
		public PointObject SearchBottom(string[] layer, PointF point)
		{
			// Here bottom means a smaller Y on exactly the same X, nearest first; returns null if
			// there is none.
			PointObject pointInfo = null;

			float dy = float.MaxValue;

			for (int i = 0; i < Count; i++)
			{
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j])
					{
						if (this[i].X == point.X && this[i].Y < point.Y)
						{
							if (point.Y - this[i].Y < dy)
							{
								pointInfo = this[i];
								dy = point.Y - this[i].Y;
							}
						}
						break;
					}
				}
			}

			return pointInfo;
		}

		/// <summary>
		///  指定した位置情報がポイント情報のコレクション内の points で指定された
		///  位置の上側の一番近いポイントを取得する
		///  指定レイヤのみ
		/// </summary>
		public PointObject SearchTop(string[] layer, PointF point)
		{
			// Top means a larger Y on exactly the same X, nearest first.
			PointObject pointInfo = null;

			float dy = float.MaxValue;

			for (int i = 0; i < Count; i++)
			{
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j])
					{
						if (this[i].X == point.X && this[i].Y > point.Y)
						{
							if (this[i].Y - point.Y < dy)
							{
								pointInfo = this[i];
								dy = this[i].Y - point.Y;
							}
						}
						break;
					}
				}
			}

			return pointInfo;
		}

		/// <summary>
		///  line上にあるポイントのリストを作成する
		///  指定レイヤのみ
		/// </summary>
		public Points SearchOnLine(string[] layer, LineObject line)
		{
			// Passes true as the second argument of LineObject.Contains, which the overload below
			// exposes as includeEnd. A repeated layer name adds a point twice.
			Points points = new Points();
			for (int i = 0; i < Count; i++)
			{
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j])
					{
						if (line.Contains(this[i].Point, true))
							points.List.Add(this[i]);
					}
				}
			}
			return points;
		}

		/// <summary>
		///  line上にあるポイントのリストを作成する
		///  指定レイヤのみ
		/// </summary>
		public Points SearchOnLine(string[] layer, LineObject line, bool includeEnd)
		{
			// Same as the overload above, with the end handling chosen by the caller.
			Points points = new Points();
			for (int i = 0; i < Count; i++)
			{
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j])
					{
						if (line.Contains(this[i].Point, includeEnd))
							points.List.Add(this[i]);
					}
				}
			}
			return points;
		}

		/// <summary>
		///  line上より左側のポイントのリストを作成する
		///  指定レイヤのみ
		/// </summary>
		public Points GetLeftOnLinePoints(string[] layer, LineObject line)
		{
			// Keeps points that are off the segment itself but on its extension beyond the end
			// with the smaller X, or the smaller Y for a vertical line. For line (0,0)-(2,2) and a
			// point at (-1,-1), dSlope = -1/-1 = 1 equals lineSlope 1, and -1 is below both 0 and
			// 2, so the point is kept; (3,3) is not kept.
			Points points = new Points();
			for (int i = 0; i < Count; i++)
			{
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j])
					{
						if (!line.Contains(this[i].Point, false))
						{
							PointObject point = this[i];

							// Float division does not throw. A point whose X equals Sx gives an
							// infinite or NaN slope, which never equals a finite line slope; for a
							// vertical line the X test is used instead.
							float dSlope = (point.Y - line.Sy) / (point.X - line.Sx);
							float lineSlope = (line.Ey - line.Sy) / (line.Ex - line.Sx);
							// Exact float equality of slopes (of X for a vertical line), so only points
							// lying exactly on the line's extension pass; a point that is off by
							// rounding is left out.
							if (line.IsVertical ? point.X == line.Sx : dSlope == lineSlope)
							{
								if (!line.IsVertical)
								{
									if (point.X < line.Sx && point.X < line.Ex)
									{
										// Adds a new PointObject built from the position alone
										// with the result collection's defaults, so the returned
										// items are not the originals and lose their name, layer
										// and style. The break ends the layer loop so the point is
										// added only once.
										points.Add(point.Point);
										break;
									}
								}
								else
								{
									if (point.Y < line.Sy && point.Y < line.Ey)
									{
										points.Add(point.Point);
										break;
									}
								}
							}
						}
					}
				}
			}
			return points;
		}

		/// <summary>
		///  line上より右側のポイントのリストを作成する
		///  指定レイヤのみ
		/// </summary>
		public Points GetRightOnLinePoints(string[] layer, LineObject line)
		{
			// Mirror of GetLeftOnLinePoints for the side with the larger X, or the larger Y when
			// the line is vertical; the results are likewise new points that carry only the
			// position.
			Points points = new Points();
			for (int i = 0; i < Count; i++)
			{
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j])
					{
						if (!line.Contains(this[i].Point, false))
						{
							PointObject point = this[i];

							float dSlope = (point.Y - line.Sy) / (point.X - line.Sx);
							float lineSlope = (line.Ey - line.Sy) / (line.Ex - line.Sx);
							if (line.IsVertical ? point.X == line.Sx : dSlope == lineSlope)
							{
								if (!line.IsVertical)
								{
									if (point.X > line.Sx && point.X > line.Ex)
									{
										points.Add(point.Point);
										break;
									}
								}
								else
								{
									if (point.Y > line.Sy && point.Y > line.Ey)
									{
										points.Add(point.Point);
										break;
									}
								}
							}
						}
					}
				}
			}
			return points;
		}

		/// <summary>
		/// 同名ポイントのリストを作成する
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public Points GetSameNamePoints(string name)
		{
			// Gives the same result as SearchByName(string).
			Points points = new Points();
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Name == name)
					points.List.Add(this[i]);
			}
			return points;
		}

		/// <summary>
		/// 同名ポイントのリストを作成する
		/// 指定レイヤのみ
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public Points GetSameNamePoints(string[] layer, string name)
		{
			// A repeated layer name adds a matching point twice.
			Points points = new Points();
			for (int i = 0; i < Count; i++)
			{
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j])
					{
						if (this[i].Name == name)
							points.List.Add(this[i]);
					}
				}
			}
			return points;
		}

		/// <summary>
		///  同位置のポイントがあれば
		///  後回りポイントを1つ取得
		/// </summary>
		public PointObject GetOverlapped(string[] layer)
		{
			// Returns the later point of the first overlapping pair found by OverlappedIndex, or
			// null.
			int index = OverlappedIndex(layer);
			if (index >= 0)
				return this[index];
			return null;
		}

		/// <summary>
		///  同位置のポイントがあれば
		///  後回りポイントのインデックスを取得
		/// </summary>
		public int OverlappedIndex(string[] layer)
		{
			// For each item i on one of the layers, scans every later item j on those layers and
			// returns the first j at exactly the same position; i stops at Count-1 because the
			// last item has no later partner. Items P0(1,1), P1(2,2), P2(1,1), P3(2,2) give 2.
			// Returns -1 when nothing overlaps.
			for (int i = 0; i < Count - 1; i++)
			{
				bool same = false;
				for (int j = 0; j < layer.Length; j++)
				{
					if (this[i].Layer == layer[j])
					{
						same = true;
						break;
					}
				}
				if (same)
				{
					for (int j = i + 1; j < Count; j++)
					{
						same = false;
						for (int k = 0; k < layer.Length; k++)
						{
							if (this[j].Layer == layer[k])
							{
								same = true;
								break;
							}
						}
						if (same)
						{
							if (this[j].Point.Equals(this[i].Point))
								return j;
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		///  ポイントを複製する
		/// </summary>
		public Points Clone()
		{
			// The clone takes the style defaults and the layer, but not Visible, Enabled,
			// ShowRect1, ShowRect2, ExcludedLayers, RestrainChange or any event subscribers.
			Points newPoints = new Points(m_Shape, m_Size, m_Color,
				m_Width, m_Style, m_IsFill, m_Layer);

			for (int i = 0; i < Count; i++)
			{
				PointObject point = (PointObject)List[i];

				// Each point is rebuilt field by field, keeping its own Visible and Enabled, and
				// is added through Add, so the new points forward their change events to the clone
				// rather than to this collection.
				PointObject newPoint = new PointObject(point.Point, point.Angle, point.Name,
					point.Location, point.Shape, point.Size, point.Color, point.Width,
					point.Style, point.IsFill, point.Layer, point.Visible,
					point.Enabled);
				newPoint.Tag = point.Tag;
				newPoint.SubLayer = point.SubLayer;
				newPoint.Locked = point.Locked;
				newPoint.Info = point.Info.Clone();

				newPoints.Add(newPoint);
			}

			return newPoints;
		}

		/// <summary>
		///  ポイントリスト取得
		/// </summary>
		public List<PointObject> ToList()
		{
			// Returns a new list holding the same point objects; adding to it or removing from it
			// leaves this collection unchanged, but editing a point in it does not.
			List<PointObject> points = new List<PointObject>();
			for (int i = 0; i < Count; i++)
			{
				points.Add((PointObject)List[i]);
			}

			return points;
		}

		/// <summary>
		///  ポイント座標リスト取得
		/// </summary>
		public List<PointF> ToPointFList()
		{
			List<PointF> points = new List<PointF>();
			for (int i = 0; i < Count; i++)
			{
				points.Add(this[i].Point);
			}

			return points;
		}

		/// <summary>
		///  ポイント座標配列取得
		/// </summary>
		public PointF[] ToPointFArray()
		{
			// Same content as GetPointArray.
			PointF[] points = new PointF[Count];
			for (int i = 0; i < Count; i++)
			{
				points[i] = this[i].Point;
			}

			return points;
		}

		/// <summary>
		///  ポイント情報の表を取得する
		/// </summary>
		public DataTable GetProperties(bool isArgb = false)
		{
			// The schema is built before any rows, so an empty or fully excluded collection still
			// returns a table with every column and no rows.
			DataTable dataTable = new DataTable("Point");
			DataColumn column = null;
			try
			{
				column = new DataColumn("Index", typeof(int));
				dataTable.Columns.Add(column);
				column = new DataColumn("Id", typeof(int));
				dataTable.Columns.Add(column);
				column = new DataColumn("X", typeof(float));
				dataTable.Columns.Add(column);
				column = new DataColumn("Y", typeof(float));
				dataTable.Columns.Add(column);
				column = new DataColumn("Angle", typeof(float));
				dataTable.Columns.Add(column);
				column = new DataColumn("Name", typeof(string));
				dataTable.Columns.Add(column);
				column = new DataColumn("Location", typeof(string));
				dataTable.Columns.Add(column);
				column = new DataColumn("Shape", typeof(string));
				dataTable.Columns.Add(column);
				column = new DataColumn("Width", typeof(float));
				dataTable.Columns.Add(column);
				column = new DataColumn("Height", typeof(float));
				dataTable.Columns.Add(column);
				column = new DataColumn("Color", typeof(int));
				dataTable.Columns.Add(column);
				column = new DataColumn("LineWidth", typeof(float));
				dataTable.Columns.Add(column);
				column = new DataColumn("LineStyle", typeof(Drawing2D.DashStyle));
				dataTable.Columns.Add(column);
				column = new DataColumn("IsFill", typeof(bool));
				dataTable.Columns.Add(column);
				column = new DataColumn("Layer", typeof(string));
				dataTable.Columns.Add(column);
				column = new DataColumn("SubLayer", typeof(string));
				dataTable.Columns.Add(column);
				column = new DataColumn("Tag", typeof(string));
				dataTable.Columns.Add(column);
				column = new DataColumn("Locked", typeof(bool));
				dataTable.Columns.Add(column);

				for (int i = 0; i < Count; i++)
				{
					PointObject point = this[i];

					// Building the table has a side effect: every point, excluded or not, loses
					// its HighLight state.
					if (point.HighLight)
						point.HighLight = false;

					bool isExcluded = false;
					// 指定レイヤを除外する
					if (m_ExcludedLayers != null)
					{
						for (int j = 0; j < m_ExcludedLayers.Length; j++)
						{
							if (point.Layer == m_ExcludedLayers[j])
							{
								isExcluded = true;
								break;
							}
						}
					}
					if (!isExcluded)
					{
						DataRow row = dataTable.NewRow();
						// Index stores the position in this collection, not the row number, so
						// with exclusions the values skip; three points whose middle one is
						// excluded give Index 0 and 2.
						row["Index"] = i;
						row["Id"] = point.Id;
						row["X"] = point.X;
						row["Y"] = point.Y;
						row["Angle"] = point.Angle;
						row["Name"] = point.Name;
						row["Location"] = point.Location.ToString();
						row["Shape"] = point.Shape.ToString();
						row["Width"] = point.Size.Width;
						row["Height"] = point.Size.Height;
						// By default Color is stored as a Win32 COLORREF, which puts red in the
						// low byte; with isArgb it is the ARGB integer. Pure red gives 255 in
						// Win32 form and -65536 (0xFFFF0000) in ARGB form.
						if (!isArgb)
							row["Color"] = ColorTranslator.ToWin32(point.Color);
						else
							row["Color"] = point.Color.ToArgb();
						row["LineWidth"] = point.Width;
						row["LineStyle"] = point.Style;
						row["IsFill"] = point.IsFill;
						row["Layer"] = point.Layer;
						row["SubLayer"] = point.SubLayer;
						row["Tag"] = point.Tag;
						row["Locked"] = point.Locked;
						dataTable.Rows.Add(row);
					}
				}

				return dataTable;
			}
			catch (Exception ex)
			{
				// Any failure while building the table is rethrown as ConvertDataTableException
				// carrying the original message and this class name.
				throw new ConvertDataTableException(ex.Message, m_ClassName);
			}
			finally
			{
				if (column != null)
					column.Dispose();
			}
		}

		/// <summary>
		///  ポイント付加情報の表を取得する
		/// </summary>
		public DataTable GetInfo()
		{
			// Produces one row per Info entry, with Index linking back to the point's position;
			// points with no entries add no rows, and ExcludedLayers is not applied here. Rows
			// follow Hashtable enumeration order, which is not insertion order.
			DataTable dataTable = new DataTable("PointInfo");
			DataColumn column = null;
			try
			{
				column = new DataColumn("Index", typeof(int));
				dataTable.Columns.Add(column);
				column = new DataColumn("Key", typeof(Object));
				dataTable.Columns.Add(column);
				column = new DataColumn("Value", typeof(Object));
				dataTable.Columns.Add(column);

				for (int i = 0; i < Count; i++)
				{
					Hashtable hashTable = this[i].Info;
					foreach (DictionaryEntry entry in hashTable)
					{
						DataRow row = dataTable.NewRow();
						row["Index"] = i;
						row["Key"] = entry.Key;
						row["Value"] = entry.Value;

						dataTable.Rows.Add(row);
					}
				}

				return dataTable;
			}
			catch (Exception ex)
			{
				throw new ConvertDataTableException(ex.Message, m_ClassName);
			}
			finally
			{
				if (column != null)
					column.Dispose();
			}
		}

		/// <summary>
		///  変更前イベント連鎖
		/// </summary>
		private void BeforeDataChange(object sender, EventArgs e)
		{
			// Passes a contained point's before-change notification on as this collection's
			// BeforeChange. The sender becomes this collection, so handlers cannot tell which
			// point changed.
			OnBeforeChange();
		}

		/// <summary>
		///  変更後イベント連鎖
		/// </summary>
		private void DataChanged(object sender, EventArgs e)
		{
			// Passes the point's completed change on as Changed; RestrainChange suppresses it just
			// as it does for direct edits.
			OnChanged();
		}

	}
}
