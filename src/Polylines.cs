/*
 * Keeps an ordered collection of polyline objects on top of CollectionBase, together with default
 * style and line-end settings that the point-based Add overloads copy onto each polyline they
 * create. It also offers bulk operations by layer (show, hide, enable, lock), searches, moves,
 * rotations, copies, and export to DataTables. Add, Remove and the indexer setters raise
 * BeforeChange before the list changes and Changed after it, and both are silenced while
 * RestrainChange is true. Each polyline added through Add also forwards its own BeforeDataChange
 * and DataChanged events into that same pair. Visibility changes raise LayerStatusChanged instead,
 * which RestrainChange does not silence. Search results are new Polylines holding the same object
 * references, while Copy and Clone build new PolylineObject instances.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Data;
using System.Linq;
namespace SYRALIO
{
	/// <summary>
	/// 多角線オブジェクトのコレクションクラス
	/// </summary>
	public class Polylines:CollectionBase
	{
		#region 変数宣言
		/// <summary>
		/// クラス名定義
		/// </summary>
		const string m_ClassName = "Polylines";

		/// <summary>
		/// コレクション変更前イベント
		/// </summary>
		public event EventHandler BeforeChange;
		/// <summary>
		/// コレクション変更後イベント
		/// </summary>
		public event EventHandler Changed;
		/// <summary>
		/// 可視状態変更後イベント
		/// </summary>
		public event EventHandler LayerStatusChanged;

		/// <summary>
		/// 色
		/// </summary>
		private Color m_Color = Color.Black;
		/// <summary>
		/// 線の幅
		/// </summary>
		private float m_Width = 1.0F;
		/// <summary>
		/// 点線の形状
		/// </summary>
		private DashStyle m_Style = DashStyle.Solid;
		/// <summary>
		/// レイヤー
		/// </summary>
		private string m_Layer = string.Empty;
		/// <summary>
		/// 可視性
		/// </summary>
		private bool m_Visible = true;
		/// <summary>
		/// 有効性
		/// </summary>
		private bool m_Enabled = true;
		/// <summary>
		/// 始点形状
		/// </summary>
		private LineEndShapeEnum m_StartShape = LineEndShapeEnum.Nothing;
		/// <summary>
		/// 終点形状
		/// </summary>
		private LineEndShapeEnum m_EndShape = LineEndShapeEnum.Nothing;
		/// <summary>
		/// 始点サイズ
		/// </summary>
		private SizeF m_StartSize = new SizeF(150,150);
		/// <summary>
		/// 終点サイズ
		/// </summary>
		private SizeF m_EndSize = new SizeF(150,150);
		/// <summary>
		/// 始点色
		/// </summary>
		private Color m_StartColor = Color.Blue;
		/// <summary>
		/// 終点色
		/// </summary>
		private Color m_EndColor = Color.Blue;
		/// <summary>
		/// 始点線塗潰
		/// </summary>
		private bool m_StartFill = true;
		/// <summary>
		/// 終点線塗潰
		/// </summary>
		private bool m_EndFill = true;
		/// <summary>
		/// 始点線の幅
		/// </summary>
		private float m_StartWidth = 1.0F;
		/// <summary>
		/// 終点線の幅
		/// </summary>
		private float m_EndWidth = 1.0F;
		/// <summary>
		/// 変更イベント抑制フラグ
		/// </summary>
		private bool m_RestrainChange = false;
		/// <summary>
		/// 検索除外レイヤー
		/// </summary>
		private string[] m_ExcludedLayers = null;
		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Polylines()
		{
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="color">色</param>
		/// <param name="width">幅</param>
		/// <param name="style">点線の形状</param>
		/// <param name="layer">レイヤー</param>
		public Polylines(Color color, float width, DashStyle style, string layer)
		{
			// These four values become the defaults that Add(points, name) and Add(points) give to
			// each polyline they create; polylines already in the collection keep their own
			// settings.
			this.m_Color = color;
			this.m_Width = width;
			this.m_Style = style;
			this.m_Layer = layer;
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="color">色</param>
		/// <param name="width">幅</param>
		/// <param name="style">点線の形状</param>
		public Polylines(Color color, float width, DashStyle style)
		{
			// The layer is not set here, so m_Layer stays string.Empty and polylines created by
			// the short Add overloads land on the empty layer.
			this.m_Color = color;
			this.m_Width = width;
			this.m_Style = style;
		}
		#endregion

		#region プロパティ

		/// <summary>
		/// コレクションにパブリックでアクセスするプロパティ
		/// Listで宣言されているのでPrivateだがPublicに定義しなおしている
		/// メンバとしてにアクセスするとき使用
		/// Polylines[i]
		/// </summary>
		public PolylineObject this[int index]
		{
			// The getter casts each entry to PolylineObject, and an out-of-range index throws from
			// the underlying list. The setter raises the change pair around the replacement but
			// does not subscribe the new object to data events as Add does.
			get{return (PolylineObject)List[index];}
			set{this.OnBeforeChange();List[index] = value;this.OnChanged();}
		}

		/// <summary>
		/// ポリラインオブジェクトのNameでアクセスする
		/// </summary>
		public PolylineObject this[string name]
		{
			get
			{
				// A linear scan that returns the first polyline whose Name matches exactly
				// (case-sensitive), or null when none does.
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].Name == name)return this[i];
				}
				return null;
			}
			set
			{
				// Every element with a matching name is replaced, not only the first. Each
				// replacement goes through the int indexer, which raises its own pair, so
				// BeforeChange and Changed fire twice per match. If nothing matches, nothing
				// happens and no event is raised.
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].Name == name)
					{
						this.OnBeforeChange();
						this[i] = value;
						this.OnChanged();
					}
				}
			}
		}

        /// <summary>
        /// このクラスの名称
        /// </summary>
        public string ClassName
		{
			// The constant is also passed as the source name in the InvalidIndexException and
			// ConvertDataTableException instances thrown below.
			get{return m_ClassName;}
		}
		/// <summary>
		/// 色
		/// </summary>
		public Color Color
		{
			// This is a default for polylines created later through Add; setting it does not
			// recolour existing polylines.
			get{return m_Color;}
			set{m_Color = value;}
		}
		/// <summary>
		/// 線の幅
		/// </summary>
		public float Width
		{
			get{return m_Width;}
			set{m_Width = value;}
		}
		/// <summary>
		/// 点線の形状
		/// </summary>
		public DashStyle Style
		{
			get{return m_Style;}
			set{m_Style = value;}
		}
		/// <summary>
		/// 始点線先端形状
		/// </summary>
		public LineEndShapeEnum StartShape
		{
			get{return m_StartShape;}
			set{m_StartShape = value;}
		}
		/// <summary>
		/// 終点線先端形状
		/// </summary>
		public LineEndShapeEnum EndShape
		{
			get{return m_EndShape;}
			set{m_EndShape = value;}
		}
		/// <summary>
		/// 始点先端形状サイズ
		/// </summary>
		public SizeF StartSize
		{
			get{return m_StartSize;}
			set{m_StartSize = value;}
		}
		/// <summary>
		/// 終点先端形状サイズ
		/// </summary>
		public SizeF EndSize
		{
			get{return m_EndSize;}
			set{m_EndSize = value;}
		}
		/// <summary>
		/// 始点色
		/// </summary>
		public Color StartColor
		{
			get{return m_StartColor;}
			set{m_StartColor = value;}
		}
		/// <summary>
		/// 終点色
		/// </summary>
		public Color EndColor
		{
			get{return m_EndColor;}
			set{m_EndColor = value;}
		}
		/// <summary>
		/// 始点線塗潰
		/// </summary>
		public bool StartFill
		{
			get{return m_StartFill;}
			set{m_StartFill = value;}
		}
		/// <summary>
		/// 終点線塗潰
		/// </summary>
		public bool EndFill
		{
			get{return m_EndFill;}
			set{m_EndFill = value;}
		}
		/// <summary>
		/// 始点線の幅
		/// </summary>
		public float StartWidth
		{
			get{return m_StartWidth;}
			set{m_StartWidth = value;}
		}
		/// <summary>
		/// 終点線の幅
		/// </summary>
		public float EndWidth
		{
			get{return m_EndWidth;}
			set{m_EndWidth = value;}
		}
		/// <summary>
		/// 変更イベント抑制フラグ
		/// </summary>
		public bool RestrainChange
		{
			// While true, OnBeforeChange and OnChanged return at once, which also silences the
			// events forwarded from member polylines; LayerStatusChanged is unaffected.
			get{return m_RestrainChange;}
			set{m_RestrainChange = value;}
		}
		/// <summary>
		/// 検索除外レイヤー
		/// </summary>
		public string[] ExcludedLayers
		{
			// Among the methods shown, only GetProperties reads this list; the comparison there is
			// exact, and null means nothing is excluded.
			get{return m_ExcludedLayers;}
			set{m_ExcludedLayers = value;}
		}
		/// <summary>
		/// レイヤー
		/// </summary>
		public string Layer
		{
			get{return m_Layer;}
			set{m_Layer = value;}
		}
		/// <summary>
		/// 可視プロパティ
		/// </summary>
		public bool Visible
		{
			get{return m_Visible;}
			// The event is raised on every set, even when the value does not change. The flag is
			// not pushed down to the contained polylines; ShowLayer and HideLayer do that.
			set{m_Visible = value;this.OnLayerStatusChanged();}
		}
		/// <summary>
		/// 有効プロパティ
		/// </summary>
		public bool Enabled
		{
			get{return m_Enabled;}
			// The value is only stored; SetEnabled is what changes the polylines themselves.
			set{m_Enabled = value;}
		}
		#endregion

		#region パブリックメソッド
		/// <summary>
		/// オブジェクトを登録する
		/// </summary>
		public void Add(PolylineObject polyline)
		{
			// The events fire around the list insertion, and subscription follows it. There is no
			// duplicate check, so adding the same object twice subscribes it twice and each of its
			// data changes is then forwarded twice.
			this.OnBeforeChange();
			List.Add(polyline);
			this.OnChanged();
			if (polyline != null)
			{
				polyline.BeforeDataChange += new EventHandler(this.BeforeDataChange);
				polyline.DataChanged += new EventHandler(this.DataChanged);
			}
		}
		/// <summary>
		/// オブジェクトを登録する
		/// </summary>
		public void Add(PointF[] points, string name, Color color, float width, DashStyle style, string layer)
		{
			// Colour, width, style and layer come from the arguments, while the start and end
			// settings come from this collection's defaults.
			PolylineObject polyline = new PolylineObject(points, name, color, width, style, layer);
			polyline.StartShape = this.m_StartShape;
			polyline.StartSize = this.m_StartSize;
			polyline.StartColor = this.m_StartColor;
			polyline.StartFill = this.m_StartFill;
			polyline.StartWidth = this.m_StartWidth;
			polyline.EndShape = this.m_EndShape;
			polyline.EndSize = this.m_EndSize;
			polyline.EndColor = this.m_EndColor;
			polyline.EndFill = this.m_EndFill;
			polyline.EndWidth = this.m_EndWidth;
			this.OnBeforeChange();
			List.Add(polyline);
			this.OnChanged();
			if (polyline != null)
			{
				polyline.BeforeDataChange += new EventHandler(this.BeforeDataChange);
				polyline.DataChanged += new EventHandler(this.DataChanged);
			}
		}
		/// <summary>
		/// オブジェクトを登録する
		/// </summary>
		public void Add(PointF[] points, string name)
		{
			// Every style value comes from the collection defaults, so the constructor and
			// property settings chosen earlier decide how the new polyline looks.
			PolylineObject polyline = new PolylineObject(points, name, this.m_Color, this.m_Width, this.m_Style, this.m_Layer);
			polyline.StartShape = this.m_StartShape;
			polyline.StartSize = this.m_StartSize;
			polyline.StartColor = this.m_StartColor;
			polyline.StartFill = this.m_StartFill;
			polyline.StartWidth = this.m_StartWidth;
			polyline.EndShape = this.m_EndShape;
			polyline.EndSize = this.m_EndSize;
			polyline.EndColor = this.m_EndColor;
			polyline.EndFill = this.m_EndFill;
			polyline.EndWidth = this.m_EndWidth;
			this.OnBeforeChange();
			List.Add(polyline);
			this.OnChanged();
			if (polyline != null)
			{
				polyline.BeforeDataChange += new EventHandler(this.BeforeDataChange);
				polyline.DataChanged += new EventHandler(this.DataChanged);
			}
		}
		/// <summary>
		/// オブジェクトを登録する
		/// </summary>
		public void Add(PointF[] points)
		{
			// Same as the overload above but with an empty name, so lookups by name will not tell
			// these polylines apart.
			PolylineObject polyline = new PolylineObject(points, string.Empty, this.m_Color, this.m_Width, this.m_Style, this.m_Layer);
			polyline.StartShape = this.m_StartShape;
			polyline.StartSize = this.m_StartSize;
			polyline.StartColor = this.m_StartColor;
			polyline.StartFill = this.m_StartFill;
			polyline.StartWidth = this.m_StartWidth;
			polyline.EndShape = this.m_EndShape;
			polyline.EndSize = this.m_EndSize;
			polyline.EndColor = this.m_EndColor;
			polyline.EndFill = this.m_EndFill;
			polyline.EndWidth = this.m_EndWidth;
			this.OnBeforeChange();
			List.Add(polyline);
			this.OnChanged();
			if (polyline != null)
			{
				polyline.BeforeDataChange += new EventHandler(this.BeforeDataChange);
				polyline.DataChanged += new EventHandler(this.DataChanged);
			}
		}

		/// <summary>
		/// 多角線コレクションを登録する
		/// </summary>
		/// <param name="polylines">多角線コレクション</param>
		public void AddPolylines(Polylines polylines)
		{
			// The objects are shared, not copied: after this call the same PolylineObject sits in
			// both collections, and both collections forward its data events. Each item raises its
			// own BeforeChange/Changed pair.
			for (int i = 0; i < polylines.Count; ++i)
			{
				PolylineObject polyline = polylines[i];
				this.Add(polyline);
			}
		}

		/// <summary>
		/// 多角線コレクションを登録する
		/// </summary>
		/// <param name="polylines">多角線リスト</param>
		public void AddPolylines(List<PolylineObject> polylines)
		{
			for (int i = 0; i < polylines.Count; ++i)
			{
				PolylineObject polyline = polylines[i];
				this.Add(polyline);
			}
		}

		/// <summary>
		/// 多角線を移動する
		/// </summary>
		/// <param name="index">ｲﾝﾃﾞｯｸｽ</param>
		/// <param name="x">X方向移動量</param>
		/// <param name="y">Y方向移動量</param>
		public void Move(int index, float x, float y)
		{
			// The point array is rebuilt and assigned as a whole, so the Points setter runs.
			// Example: with x=5 and y=-3, the point (10,20) becomes (15,17). An index outside
			// 0..Count-1 throws InvalidIndexException.
			if(0 <= index && index < this.Count)
			{
				var polyline = (PolylineObject)List[index];
				PointF[] points = new PointF[polyline.Points.Length];
				for (int i = 0; i < polyline.Points.Length; ++i)
				{
					points[i].X = polyline.Points[i].X + x;
					points[i].Y = polyline.Points[i].Y + y;
				}
				polyline.Points = points;
			}
			else
			{
				throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
			}
		}

		/// <summary>
		/// 多角線を移動する
		/// </summary>
		/// <param name="polyline">多角線オブジェクト</param>
		/// <param name="x">X方向移動量</param>
		/// <param name="y">Y方向移動量</param>
		public void Move(PolylineObject polyline, float x, float y)
		{
			// The polyline need not belong to this collection, and no range check or event is
			// applied here.
			PointF[] points = new PointF[polyline.Points.Length];
			for (int i = 0; i < polyline.Points.Length; ++i)
			{
				points[i].X = polyline.Points[i].X + x;
				points[i].Y = polyline.Points[i].Y + y;
			}
			polyline.Points = points;
		}

		/// <summary>
		/// すべての多角線を移動する
		/// </summary>
		/// <param name="x">X方向移動量</param>
		/// <param name="y">Y方向移動量</param>
		/// <param name="isVisibleOnly">可視のオブジェクトのみ移動するか</param>
		public void MoveAll(float x, float y,bool isVisibleOnly=false)
		{
			// A zero offset returns early. Unlike Move, this writes each element into the array
			// returned by Points instead of assigning a new array, so the Points setter is not
			// invoked.
			if (x == 0 && y == 0)return;

			for (int i = 0; i < this.Count; ++i)
			{
				var polyline = this[i];
				if (isVisibleOnly && !polyline.Visible)continue;
				for (int j = 0; j < polyline.Points.Length; ++j)
				{
					polyline.Points[j] = new PointF(polyline.Points[j].X + x, polyline.Points[j].Y + y);
				}
			}		
		}

		/// <summary>
		/// 多角線をコピーして、移動する
		/// </summary>
		/// <param name="index">ｲﾝﾃﾞｯｸｽ</param>
		/// <param name="x">X方向移動量</param>
		/// <param name="y">Y方向移動量</param>
		public void Copy(int index, float x, float y)
		{
			// The copy gets freshly offset points, the listed style and state properties, and a
			// cloned Info, so later Info edits on either object do not reach the other. Visible
			// and Enabled are not passed to the constructor, unlike in Clone. The copy goes
			// through Add, so it is subscribed and raises the change pair. An x and y of 0 gives
			// an exact overlapping duplicate.
			if(0 <= index && index < this.Count)
			{
				var polyline = (PolylineObject)List[index];
				PointF[] points = new PointF[polyline.Points.Length];
				for (int i = 0; i < polyline.Points.Length; ++i)
				{
					points[i].X = polyline.Points[i].X + x;
					points[i].Y = polyline.Points[i].Y + y;
				}
				var newPolyline = new PolylineObject(points, polyline.Name, polyline.Color, polyline.Width, polyline.Style, polyline.Layer);
				newPolyline.RealWidth = polyline.RealWidth;
				newPolyline.Tag = polyline.Tag;
				newPolyline.Thickness = polyline.Thickness;
				newPolyline.IsFill = polyline.IsFill;
				newPolyline.FillColor = polyline.FillColor;
				newPolyline.StartShape = polyline.StartShape;
				newPolyline.EndShape = polyline.EndShape;
				newPolyline.StartSize = polyline.StartSize;
				newPolyline.EndSize = polyline.EndSize;
				newPolyline.StartColor = polyline.StartColor;
				newPolyline.EndColor = polyline.EndColor;
				newPolyline.StartFill = polyline.StartFill;
				newPolyline.EndFill = polyline.EndFill;
				newPolyline.StartWidth = polyline.StartWidth;
				newPolyline.EndWidth = polyline.EndWidth;
				newPolyline.Locked = polyline.Locked;
				newPolyline.Info = polyline.Info.Clone();
				this.Add(newPolyline);
			}
			else
			{
				throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
			}
		}

		/// <summary>
		/// 多角線をコピーして、移動する
		/// </summary>
		/// <param name="source">多角線オブジェクト</param>
		/// <param name="x">X方向移動量</param>
		/// <param name="y">Y方向移動量</param>
		public void Copy(PolylineObject source, float x, float y)
		{
			// This is the same copy logic as the index overload, but the source can come from any
			// collection. The copy is always added to this one.
			PointF[] points = new PointF[source.Points.Length];
			for (int i = 0; i < source.Points.Length; ++i)
			{
				points[i].X = source.Points[i].X + x;
				points[i].Y = source.Points[i].Y + y;
			}
			var newPolyline = new PolylineObject(points, source.Name, source.Color, source.Width, source.Style, source.Layer);
			newPolyline.RealWidth = source.RealWidth;
			newPolyline.Tag = source.Tag;
			newPolyline.Thickness = source.Thickness;
			newPolyline.IsFill = source.IsFill;
			newPolyline.FillColor = source.FillColor;
			newPolyline.StartShape = source.StartShape;
			newPolyline.EndShape = source.EndShape;
			newPolyline.StartSize = source.StartSize;
			newPolyline.EndSize = source.EndSize;
			newPolyline.StartColor = source.StartColor;
			newPolyline.EndColor = source.EndColor;
			newPolyline.StartFill = source.StartFill;
			newPolyline.EndFill = source.EndFill;
			newPolyline.StartWidth = source.StartWidth;
			newPolyline.EndWidth = source.EndWidth;
			newPolyline.Locked = source.Locked;
			newPolyline.Info = source.Info.Clone();
			this.Add(newPolyline);
		}

		/// <summary>
		/// 多角線を削除する
		/// </summary>
		/// <param name="index">ｲﾝﾃﾞｯｸｽ</param>
		public void Remove(int index)
		{
			// The removed polyline stays subscribed to this collection's handlers, so later data
			// changes on it still raise BeforeChange and Changed here.
			if(0 <= index && index < this.Count)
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
		/// 多角線を削除する
		/// </summary>
		/// <param name="polyline">多角線オブジェクト</param>
		public void Remove(PolylineObject polyline)
		{
			// An absent object is ignored with no events. List.Remove takes out only the first
			// occurrence, so a polyline added twice leaves one entry behind.
			if(List.Contains(polyline))
			{
				OnBeforeChange();
				List.Remove(polyline);
				OnChanged();
			}
		}

		/// <summary>
		/// 多角線コレクションを除外する
		/// </summary>
		/// <param name="polylines">多角線コレクション</param>
		public void RemoveRange(Polylines polylines)
		{
			// Each item is removed through Remove(PolylineObject), so missing items are skipped
			// and every removal raises its own event pair.
			for (int i = 0; i < polylines.Count; ++i)
			{
				this.Remove(polylines[i]);
			}
		}

		/// <summary>
		/// 多角線コレクションを除外する
		/// </summary>
		/// <param name="polylines">多角線コレクション</param>
		public void RemoveRange(List<PolylineObject> polylines)
		{
			for (int i = 0; i < polylines.Count; ++i)
			{
				this.Remove(polylines[i]);
			}
		}

		/// <summary>
		/// コレクションをクリアする
		/// </summary>
		/// <param name="layer">レイヤー</param>
		public void Clear(string[] layer)
		{
			// The loop runs backwards so that a removal only shifts entries already visited.
			// Example: with [A on L1, B on L2, C on L1] and layers {"L1"}, i=2 removes C, i=1
			// keeps B, and i=0 removes A. Layer names must match exactly, and a repeated name in
			// the array is harmless because Remove checks Contains.
			for (int i = List.Count - 1; i >= 0; --i)
			{
				var polyline = (PolylineObject)List[i];
				for (int j = 0; j < layer.Length; ++j)
				{
					if(polyline.Layer == layer[j])Remove(polyline);
				}
			}
		}
		/// <summary>
		/// 多角線コレクションに指定した多角線があるか調べる
		/// </summary>
		/// <param name="polyline">多角線</param>
		/// <returns>多角線があればtrue</returns>
		public bool Contains(PolylineObject polyline)
		{
			// List.Contains compares entries with each element's Equals, the same test IndexOf
			// uses.
			return List.Contains(polyline);
		}
		/// <summary>
		/// 指定した多角線がコレクション内で最初に登場するインデックスを取得する
		/// </summary>
		/// <param name="polyline">多角線</param>
		/// <returns>多角線があるインデックス</returns>
		/// <remarks>多角線が見つからないときは-1を返す</remarks>
		public int IndexOf(PolylineObject polyline)
		{
			for (int i = 0; i < this.Count; i++)
			{
				// Returns the position of the first element whose Equals accepts the argument, or
				// -1 if none does.
				if (this[i].Equals(polyline))return i;
			}
			return -1;
		}
		/// <summary>
		/// 指定したレイヤー上の最初の多角線のインデックスを取得する
		/// </summary>
		/// <param name="layer">レイヤー</param>
		/// <returns>多角線があるインデックス</returns>
		/// <remarks>多角線が見つからないときは-1を返す</remarks>
		public int IndexOf(string layer)
		{
			for (int i = 0; i < this.Count; i++)
			{
				// This comparison is exact and case-sensitive, unlike the single-layer ShowLayer,
				// HideLayer, Lock and SetEnabled, which compare upper-cased names.
				if (this[i].Layer == layer)return i;
			}
			return -1;
		}
		/// <summary>
		/// 指定したレイヤー上の多角線のインデックスを取得する
		/// </summary>
		/// <param name="layer">レイヤー</param>
		/// <returns>多角線があるインデックス配列</returns>
		/// <remarks>多角線が見つからないときは空の配列を返す</remarks>
		public int[] IndexesOf(string layer)
		{
			// The indexes are collected in ascending order. An unknown layer gives an empty array,
			// not null.
			List<int> index = new List<int>();
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Layer == layer)
				{
					if (!index.Contains(i))index.Add(i);
				}
			}
			return index.ToArray();
		}
		/// <summary>
		/// 指定したレイヤー上の多角線のインデックスを取得する
		/// </summary>
		/// <param name="layers">レイヤー</param>
		/// <returns>多角線があるインデックス配列</returns>
		/// <remarks>多角線が見つからないときは空の配列を返す</remarks>
		public int[] IndexesOf(string[] layers)
		{
			List<int> index = new List<int>();
			for (int i = 0; i < this.Count; i++)
			{
				// Enumerable.Contains on the array does an exact string match, and a null layers
				// array throws ArgumentNullException.
				if (layers.Contains(this[i].Layer))
				{
					if (!index.Contains(i))index.Add(i);
				}
			}
			return index.ToArray();
		}

		/// <summary>
		/// すべての多角線を回転する
		/// </summary>
		/// <param name="center">回転中心</param>
		/// <param name="angle">角度(0～180、0～-180)</param>
		public void Rotate(PointF center, float angle)
		{
			// A zero angle skips the whole loop. Otherwise each polyline rotates itself about the
			// shared centre.
			if (angle == 0.0F)return;
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Rotate(center, angle);
			}
		}
		/// <summary>
		/// すべての多角線を反転する
		/// </summary>
		public void Invert(LineObject line)
		{
			// Each polyline is mirrored by its own Invert using the same line. No collection
			// events are raised here.
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Invert(line);
			}
		}

		/// <summary>
		/// すべての多角線を表示する
		/// </summary>
		public void ShowLayer()
		{
			// The flag only becomes true when at least one polyline exists, so an empty collection
			// raises no LayerStatusChanged. The collection's own Visible flag is left unchanged.
			bool raiseEvent = false;
			for (int i = 0; i < this.Count; i++)
			{
				var polyline = (PolylineObject)this.List[i];
				polyline.Visible = true;
				raiseEvent = true;
			}
			if(raiseEvent)this.OnLayerStatusChanged();
		}
		/// <summary>
		/// 複数の指定したレイヤーの多角線を表示する
		/// </summary>
		public void ShowLayer(string[] layers)
		{
			// Unlike the single-layer and no-argument overloads, this one matches case-sensitively
			// and raises no LayerStatusChanged.
			for (int i = 0; i < this.Count; i++)
			{
				var polyline = (PolylineObject)this.List[i];
				if (layers.Contains(polyline.Layer))
				{
					polyline.Visible = true;
				}
			}
		}
		/// <summary>
		/// 指定したレイヤーの多角線を表示する
		/// </summary>
		public void ShowLayer(string layer,bool partialMatch=false)
		{
			// Matching ignores case in both modes. In partial mode the argument only has to occur
			// inside the layer name: "grid" matches "MainGrid" and "GRID_2". An empty argument in
			// partial mode matches every polyline, because IndexOf of an empty string returns 0.
			// The event fires only when something matched.
			bool raiseEvent = false;
			if (!partialMatch)
			{
				for (int i = 0; i < this.Count; i++)
				{
					var polyline = (PolylineObject)this.List[i];
					if (polyline.Layer.ToUpper() == layer.ToUpper())
					{
						polyline.Visible = true;
						raiseEvent = true;
					}
				}
			}
			else
			{
				for (int i = 0; i < this.Count; i++)
				{
					var polyline = (PolylineObject)this.List[i];
					if (polyline.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1)
					{
						polyline.Visible = true;
						raiseEvent = true;
					}
				}
			}
			if(raiseEvent)this.OnLayerStatusChanged();
		}

		/// <summary>
		/// すべての多角線を非表示にする
		/// </summary>
		public void HideLayer()
		{
			// This mirrors ShowLayer(): every polyline is hidden, and the event is raised only
			// when the collection is not empty.
			bool raiseEvent = false;
			for (int i = 0; i < this.Count; i++)
			{
				var polyline = (PolylineObject)this.List[i];
				polyline.Visible = false;
				raiseEvent = true;
			}
			if(raiseEvent)this.OnLayerStatusChanged();
		}
		/// <summary>
		/// 複数の指定したレイヤーの多角線を非表示にする
		/// </summary>
		public void HideLayer(string[] layers)
		{
			// Exact, case-sensitive matching and no LayerStatusChanged, as in ShowLayer(string[]).
			for (int i = 0; i < this.Count; i++)
			{
				var polyline = (PolylineObject)this.List[i];
				if (layers.Contains(polyline.Layer))
				{
					polyline.Visible = false;
				}
			}
		}
		/// <summary>
		/// 指定したレイヤーの多角線を非表示にする
		/// </summary>
		public void HideLayer(string layer, bool partialMatch=false)
		{
			// The matching rules are the same as in ShowLayer(string, bool), including that an
			// empty argument in partial mode hides everything.
			bool raiseEvent = false;
			if (!partialMatch)
			{
				for (int i = 0; i < this.Count; i++)
				{
					var polyline = (PolylineObject)this.List[i];
					if (polyline.Layer.ToUpper() == layer.ToUpper())
					{
						polyline.Visible = false;
						raiseEvent = true;
					}
				}
			}
			else
			{
				for (int i = 0; i < this.Count; i++)
				{
					var polyline = (PolylineObject)this.List[i];
					if (polyline.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1)
					{
						polyline.Visible = false;
						raiseEvent = true;
					}
				}
			}
			if(raiseEvent)this.OnLayerStatusChanged();
		}

		/// <summary>
		/// すべての多角線の有効を設定する
		/// </summary>
		public void SetEnabled(bool enabled)
		{
			// This sets each polyline's own Enabled and leaves the collection's Enabled property
			// as it is.
			for (int i = 0; i < this.Count; i++)
			{
				var polyline = (PolylineObject)this.List[i];
				polyline.Enabled = enabled;
			}
		}
		/// <summary>
		/// 指定したレイヤーの多角線の有効を設定する
		/// </summary>
		public void SetEnabled(string layer, bool enabled)
		{
			for (int i = 0; i < this.Count; i++)
			{
				var polyline = (PolylineObject)this.List[i];
				// An empty layer name works as a wildcard and changes every polyline; otherwise
				// names are compared without regard to case.
				if (layer == string.Empty || polyline.Layer.ToUpper() == layer.ToUpper())
					polyline.Enabled = enabled;
			}
		}
		/// <summary>
		/// 指定したレイヤーの多角線の有効を設定する
		/// </summary>
		public void SetEnabled(string[] layers, bool enabled)
		{
			for (int i = 0; i < this.Count; i++)
			{
				var polyline = (PolylineObject)this.List[i];
				// Layer names must match exactly here, and an empty string in the array only
				// matches polylines on the empty layer.
				if (layers.Contains(polyline.Layer))
				{
					polyline.Enabled = enabled;
				}
			}
		}

		/// <summary>
		/// すべての多角線をロック状態にする
		/// </summary>
		public void Lock()
		{
			// Only the polylines' Locked flags change; no collection event is raised.
			for (int i = 0; i < this.Count; i++)
			{
				var polyline = (PolylineObject)this.List[i];
				polyline.Locked = true;
			}
		}
		/// <summary>
		/// 指定したレイヤーの多角線をロック状態にする
		/// </summary>
		/// <param name="layer">レイヤー名</param>
		public void Lock(string layer)
		{
			for (int i = 0; i < this.Count; i++)
			{
				var polyline = (PolylineObject)this.List[i];
				// The layer name is compared without regard to case, and polylines on other layers
				// keep their current lock state.
				if (polyline.Layer.ToUpper() == layer.ToUpper())polyline.Locked = true;
			}
		}
		/// <summary>
		/// すべての多角線のロック状態を解除する
		/// </summary>
		public void UnLock()
		{
			for (int i = 0; i < this.Count; i++)
			{
				var polyline = (PolylineObject)this.List[i];
				// All locks are cleared whatever the layer. Lock and UnLock raise no events.
				polyline.Locked = false;
			}
		}
		/// <summary>
		/// 指定したレイヤーの多角線のロック状態を解除する
		/// </summary>
		/// <param name="layer">レイヤー名</param>
		public void UnLock(string layer)
		{
			for (int i = 0; i < this.Count; i++)
			{
				var polyline = (PolylineObject)this.List[i];
				// Case-insensitive, like Lock(string).
				if (polyline.Layer.ToUpper() == layer.ToUpper())polyline.Locked = false;
			}
		}

		/// <summary>
		/// IDが一致する多角線を検索する
		/// </summary>
		/// <param name="id">ID</param>
		public PolylineObject SearchById(int id)
		{
			for (int i = 0; i < this.Count; i++)
			{
				// Returns the first polyline with that Id, or null. Uniqueness of Id is not
				// checked here.
				if (this[i].Id == id)return this[i];
			}
			return null;
		}
		/// <summary>
		/// 多角線オブジェクト名検索(全レイヤー)
		/// </summary>
		/// <param name="name">多角線オブジェクト名></param>
		public Polylines SearchByName(string name)
		{
			// The results are new Polylines that hold the same objects. They are put in the list
			// directly, so the result collection is not subscribed to their data events.
			Polylines find = new Polylines();
			// Names are compared exactly; an empty result collection means no match.
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Name == name)find.List.Add(this[i]);
			}
			return find;
		}
		/// <summary>
		/// 多角線オブジェクト名検索(指定レイヤー)
		/// </summary>
		/// <param name="layer">レイヤー></param>
		/// <param name="name">多角線オブジェクト名></param>
		public Polylines SearchByName(string[] layer, string name)
		{
			// A polyline must be on one of the given layers and also carry the exact name.
			Polylines find = new Polylines();
			for (int i = 0; i < this.Count; i++)
			{
				if (layer.Contains(this[i].Layer))
				{
					if (this[i].Name == name)find.List.Add(this[i]);
				}
			}
			return find;
		}
		/// <summary>
		/// 多角線オブジェクト名のインデックス検索(全レイヤー)
		/// </summary>
		/// <param name="name">多角線オブジェクト名></param>
		public int SearchIndexByName(string name)
		{
			// Gives the same first match as the string indexer but returns its position, with -1
			// for none.
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Name == name)return i;
			}
			return -1;
		}

		/// <summary>
		/// レイヤー検索
		/// </summary>
		/// <param name="layer">レイヤー></param>
		public Polylines SearchByLayer(string layer)
		{
			// The layer comparison here is exact and case-sensitive.
			Polylines find = new Polylines();
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Layer == layer)find.List.Add(this[i]);
			}
			return find;
		}
		/// <summary>
		/// レイヤー検索
		/// </summary>
		/// <param name="layers">レイヤー></param>
		public Polylines SearchByLayer(string[] layers)
		{
			// The results are grouped by the order of the layers array, not by collection order.
			// With {"B","A"}, every B polyline comes before any A polyline. A layer listed twice
			// adds its polylines twice.
			Polylines find = new Polylines();
			for (int i = 0; i < layers.Length; i++)
			{
				foreach (PolylineObject found in SearchByLayer(layers[i])) find.List.Add(found);
			}
			return find;
		}

		/// <summary>
		/// 多角線オブジェクトのタグ名検索(全レイヤー)
		/// </summary>
		/// <param name="tag">多角線オブジェクトのタグ名></param>
		public Polylines SearchByTag(string tag)
		{
			// Each polyline's Tag is compared to the argument with ==, over all layers.
			Polylines find = new Polylines();
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Tag == tag)find.List.Add(this[i]);
			}
			return find;
		}

		/// <summary>
		/// 多角線オブジェクトのタグ名検索(指定レイヤー)
		/// </summary>
		/// <param name="layer">レイヤー></param>
		/// <param name="tag">多角線オブジェクトのタグ名></param>
		public Polylines SearchByTag(string[] layer, string tag)
		{
			Polylines find = new Polylines();
			for (int i = 0; i < this.Count; i++)
			{
				if (layer.Contains(this[i].Layer))
				{
					if (this[i].Tag == tag)find.List.Add(this[i]);
				}
			}
			return find;
		}
		/// <summary>
		/// 多角線オブジェクトのインフォ検索(全レイヤー)
		/// </summary>
		/// <param name="key">キー></param>
		/// <param name="value">値</param>
		public Polylines SearchByInfo(string key, string value)
		{
			Polylines find = new Polylines();
			// An empty value means only the presence of the key is tested. Otherwise the stored
			// value's ToString must equal the argument, so Info["No"]=5 is found with value "5".
			if (value != string.Empty)
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].Info.ContainsKey(key))
					{
						if (this[i].Info[key].ToString() == value)
							find.List.Add(this[i]);
					}
				}		
			}
			else
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].Info.ContainsKey(key))
					{
						find.List.Add(this[i]);
					}
				}
			}
			return find;
		}

		/// <summary>
		/// 多角線オブジェクトのインフォ検索(指定レイヤー)
		/// </summary>
		/// <param name="layer">レイヤー></param>
		/// <param name="key">キー></param>
		/// <param name="value">値</param>
		public Polylines SearchByInfo(string[] layer, string key, string value)
		{
			// The same two modes as the overload above, limited to polylines on the listed layers.
			Polylines find = new Polylines();
			if (value != string.Empty)
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (layer.Contains(this[i].Layer))
					{
						if (this[i].Info.ContainsKey(key))
						{
							if (this[i].Info[key].ToString() == value)
								find.List.Add(this[i]);
						}
					}
				}		
			}
			else
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (layer.Contains(this[i].Layer))
					{
						if (this[i].Info.ContainsKey(key))
						{
							find.List.Add(this[i]);
						}
					}
				}
			}
			return find;
		}
		/// <summary>
		/// インスタンスを複製する
		/// </summary>
		public Polylines Clone()
		{
			// The new collection takes over only colour, width, style and layer. Line-end
			// defaults, Visible, Enabled, RestrainChange and ExcludedLayers start at their field
			// initialisers, and event handlers on the original are not carried over.
			Polylines newPolylines = new Polylines(
				this.m_Color,
				this.m_Width,
				this.m_Style,
				this.m_Layer);
			for (int i = 0; i < this.Count; ++i)
			{
				var polyline = (PolylineObject)this.List[i];
				// Unlike Copy, Visible and Enabled are passed, so hidden or disabled polylines
				// stay that way in the clone. Info is cloned per polyline, and each copy is added
				// through Add so the clone subscribes to it.
				var newPolyline = new PolylineObject(
					polyline.Points,
					polyline.Name,
					polyline.Color,
					polyline.Width,
					polyline.Style,
					polyline.Layer,
					polyline.Visible,
					polyline.Enabled);
				newPolyline.RealWidth = polyline.RealWidth;
				newPolyline.Tag = polyline.Tag;
				newPolyline.Thickness = polyline.Thickness;
				newPolyline.IsFill = polyline.IsFill;
				newPolyline.FillColor = polyline.FillColor;
				newPolyline.StartShape = polyline.StartShape;
				newPolyline.EndShape = polyline.EndShape;
				newPolyline.StartSize = polyline.StartSize;
				newPolyline.EndSize = polyline.EndSize;
				newPolyline.StartColor = polyline.StartColor;
				newPolyline.EndColor = polyline.EndColor;
				newPolyline.StartFill = polyline.StartFill;
				newPolyline.EndFill = polyline.EndFill;
				newPolyline.StartWidth = polyline.StartWidth;
				newPolyline.EndWidth = polyline.EndWidth;
				newPolyline.Locked = polyline.Locked;
				newPolyline.Info = polyline.Info.Clone();
				newPolylines.Add(newPolyline);
			}
			return newPolylines;
		}
		/// <summary>
		/// Listに変換する
		/// </summary>
		public List<PolylineObject> ToList()
		{
			// This is a snapshot list of the same object references, so later Add or Remove calls
			// on the collection do not change it, while edits to the polylines show in both.
			List<PolylineObject> list = new List<PolylineObject>();
			for (int i = 0; i < this.Count; ++i)
			{
				list.Add((PolylineObject)this.List[i]);
			}
			return list;
		}

		/// <summary>
		/// プロパティ情報をテーブルに格納する
		/// </summary>
		public DataTable GetProperties(bool isArgb = false)
		{
			// Builds one row per polyline whose layer is not excluded. Any exception while
			// building is rethrown as ConvertDataTableException that carries only the original
			// message.
			DataTable dt = new DataTable("Polyline");
			DataColumn col = null;

			try
			{
				col = new DataColumn("Index", typeof(int));
				dt.Columns.Add(col);
				col = new DataColumn("Id", typeof(int));
				dt.Columns.Add(col);
				col = new DataColumn("Name", typeof(string));
				dt.Columns.Add(col);
				col = new DataColumn("Color", typeof(int));
				dt.Columns.Add(col);
				col = new DataColumn("LineWidth", typeof(float));
				dt.Columns.Add(col);
				col = new DataColumn("RealWidth", typeof(float));
				dt.Columns.Add(col);
				col = new DataColumn("LineStyle", typeof(DashStyle));
				dt.Columns.Add(col);
				col = new DataColumn("Layer", typeof(string));
				dt.Columns.Add(col);
				col = new DataColumn("Thickness", typeof(float));
				dt.Columns.Add(col);
				col = new DataColumn("IsFill", typeof(bool));
				dt.Columns.Add(col);
				col = new DataColumn("FillColor", typeof(int));
				dt.Columns.Add(col);
				col = new DataColumn("StartShape", typeof(string));
				dt.Columns.Add(col);
				col = new DataColumn("EndShape", typeof(string));
				dt.Columns.Add(col);
				col = new DataColumn("StartWidth", typeof(float));
				dt.Columns.Add(col);
				col = new DataColumn("EndWidth", typeof(float));
				dt.Columns.Add(col);
				col = new DataColumn("StartHeight", typeof(float));
				dt.Columns.Add(col);
				col = new DataColumn("EndHeight", typeof(float));
				dt.Columns.Add(col);
				col = new DataColumn("StartColor", typeof(int));
				dt.Columns.Add(col);
				col = new DataColumn("EndColor", typeof(int));
				dt.Columns.Add(col);
				col = new DataColumn("StartFill", typeof(bool));
				dt.Columns.Add(col);
				col = new DataColumn("EndFill", typeof(bool));
				dt.Columns.Add(col);
				col = new DataColumn("StartLineWidth", typeof(float));
				dt.Columns.Add(col);
				col = new DataColumn("EndLineWidth", typeof(float));
				dt.Columns.Add(col);
				col = new DataColumn("Tag", typeof(string));
				dt.Columns.Add(col);
				col = new DataColumn("Locked", typeof(bool));
				dt.Columns.Add(col);

				for (int i = 0; i < this.Count; ++i)
				{
					var polyline = this[i];
					// This side effect clears the highlight on every polyline, including ones on
					// excluded layers, because it runs before the exclusion check.
					if(polyline.HighLight)polyline.HighLight=false;	//ハイライトを解除する

					// A polyline is skipped when its layer equals, case-sensitively, any entry of
					// ExcludedLayers.
					bool ignore = false;
					if (m_ExcludedLayers != null)
					{
						for (int j = 0; j < m_ExcludedLayers.Length; j++)
						{
							if (polyline.Layer == m_ExcludedLayers[j])
							{
								ignore = true;
								break;
							}
						}
					}
					if (!ignore)
					{
						DataRow row = dt.NewRow();
						// Index is the position in this collection, not the row number, so when
						// layers are excluded the values have gaps. This is the key that rows from
						// GetPoints and GetInfo refer to.
						row["Index"] = i;
						row["Id"] = polyline.Id;
						row["Name"] = polyline.Name;
						// ToWin32 gives a Win32 COLORREF without alpha, while ToArgb keeps alpha.
						// For Color.Red these are 255 (0x0000FF) and -65536 (0xFFFF0000)
						// respectively.
						if (!isArgb)
						{
							row["Color"] = ColorTranslator.ToWin32(polyline.Color);
							row["FillColor"] = ColorTranslator.ToWin32(polyline.FillColor);
							row["StartColor"] = ColorTranslator.ToWin32(polyline.StartColor);
							row["EndColor"] = ColorTranslator.ToWin32(polyline.EndColor);
						}
						else
						{
							row["Color"] = polyline.Color.ToArgb();
							row["FillColor"] = polyline.FillColor.ToArgb();
							row["StartColor"] = polyline.StartColor.ToArgb();
							row["EndColor"] = polyline.EndColor.ToArgb();
						}
						row["LineWidth"] = polyline.Width;
						row["RealWidth"] = polyline.RealWidth;
						row["LineStyle"] = polyline.Style;
						row["Layer"] = polyline.Layer;
						row["Tag"] = polyline.Tag;
						row["Thickness"] = polyline.Thickness;
						row["IsFill"] = polyline.IsFill;
						row["StartShape"] = polyline.StartShape.ToString();
						row["EndShape"] = polyline.EndShape.ToString();
						// The StartWidth and EndWidth columns hold the line-end shape size. The
						// properties named StartWidth and EndWidth go into StartLineWidth and
						// EndLineWidth below.
						row["StartWidth"] = polyline.StartSize.Width;
						row["EndWidth"] = polyline.EndSize.Width;
						row["StartHeight"] = polyline.StartSize.Height;
						row["EndHeight"] = polyline.EndSize.Height;
						row["StartFill"] = polyline.StartFill;
						row["EndFill"] = polyline.EndFill;
						row["StartLineWidth"] = polyline.StartWidth;
						row["EndLineWidth"] = polyline.EndWidth;
						row["Locked"] = polyline.Locked;
						dt.Rows.Add(row);
					}
				}
				return dt;
				
			}
			catch (Exception e)
			{
				throw new ConvertDataTableException(e.Message, m_ClassName);
			}
			finally
			{
				if (col != null)col.Dispose(); 
			}
		}

		/// <summary>
		/// 座標情報をテーブルに格納する
		/// </summary>
		public DataTable GetPoints()
		{
			// Builds one row per point, keyed by the polyline's collection index and the point's
			// position within it. For example, polylines with 3 and 2 points give 5 rows: (0,0..2)
			// and (1,0..1). ExcludedLayers is not applied here, unlike in GetProperties.
			DataTable dt = new DataTable("PolylinePoints");
			DataColumn col = null;

			try
			{
				col = new DataColumn("Index", typeof(int));
				dt.Columns.Add(col);
				col = new DataColumn("PointIndex", typeof(int));
				dt.Columns.Add(col);
				col = new DataColumn("X", typeof(float));
				dt.Columns.Add(col);
				col = new DataColumn("Y", typeof(float));
				dt.Columns.Add(col);

				for (int i = 0; i < this.Count; ++i)
				{
					var points = this[i].Points;
					for (int j = 0; j < points.Length; ++j)
					{
						DataRow row = dt.NewRow();
						row["Index"] = i;
						row["PointIndex"] = j;
						row["X"] = points[j].X;
						row["Y"] = points[j].Y;
						dt.Rows.Add(row);
					}
				}
				return dt;
				
			}
			catch (Exception e)
			{
				throw new ConvertDataTableException(e.Message, m_ClassName);
			}
			finally
			{
				if (col != null)col.Dispose(); 
			}
		}
		/// <summary>
		/// Info情報をテーブルに格納する
		/// </summary>
		public DataTable GetInfo()
		{
			// Builds one row per Info entry, so a polyline with an empty Info adds no rows. Key
			// and Value keep their original object types, and their order follows the dictionary's
			// enumeration.
			DataTable dt = new DataTable("PolylineInfo");
			DataColumn col = null;
			try
			{
				col = new DataColumn("Index", typeof(int));
				dt.Columns.Add(col);
				col = new DataColumn("Key", typeof(object));
				dt.Columns.Add(col);
				col = new DataColumn("Value", typeof(object));
				dt.Columns.Add(col);

				for (int i = 0; i < this.Count; ++i)
				{
					var info = this[i].Info;
					foreach (DictionaryEntry pair in info)
					{
						DataRow row = dt.NewRow();
						row["Index"] = i;
						row["Key"] = pair.Key;
						row["Value"] = pair.Value;
						dt.Rows.Add(row);
					}
				}
				return dt;
				
			}
			catch (Exception e)
			{
				throw new ConvertDataTableException(e.Message, m_ClassName);
			}
			finally
			{
				if (col != null)col.Dispose(); 
			}
		}
		#endregion

		#region 保護メソッド

		/// <summary>
		/// 変更前処理
		/// </summary>
		protected virtual void OnBeforeChange()
		{
			// Polyline-level changes also pass through here, via BeforeDataChange. Being virtual,
			// the method lets a subclass change or extend the behaviour.
			if(m_RestrainChange)return;
			if(BeforeChange!=null)BeforeChange(this, EventArgs.Empty);
		}
		/// <summary>
		/// 変更時処理
		/// </summary>
		protected virtual void OnChanged()
		{
			if(m_RestrainChange)return;
			if(Changed!=null)Changed(this, EventArgs.Empty);
		}
		/// <summary>
		/// 可視変更時処理
		/// </summary>
		protected virtual void OnLayerStatusChanged()
		{
			// This check ignores RestrainChange, so visibility events still fire while change
			// events are suppressed.
			if(LayerStatusChanged != null)LayerStatusChanged(this, EventArgs.Empty);
		}
		/// <summary>
		/// データ変更前
		/// </summary>
		private void BeforeDataChange(object sender, EventArgs e)
		{
			// The polyline sender is discarded, so handlers of BeforeChange always receive this
			// collection as the sender and cannot tell which polyline changed.
			OnBeforeChange();
		}
		/// <summary>
		/// データ変更後
		/// </summary>
		private void DataChanged(object sender, EventArgs e)
		{
			// The same forwarding for DataChanged: handlers see the collection, not the polyline
			// that changed.
			OnChanged();
		}
		#endregion
	}
}
