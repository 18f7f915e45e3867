/*
 * Keeps an ordered list of PolygonObject shapes, plus default drawing settings: line color, width
 * and dash style, layer, fill, hatching and center cross lines. The Add overloads that take
 * coordinates stamp these defaults onto each new polygon. Additions, removals and index
 * replacements are wrapped in BeforeChange/Changed events. Add also subscribes to each polygon's
 * own BeforeDataChange/DataChanged, so edits made on a contained polygon come back out as the same
 * two collection events, and RestrainChange silences both. Visibility changes raise
 * LayerStatusChanged instead. Most other members are linear scans filtered by layer, name, tag,
 * Info key or geometry, and the Get* methods flatten the list into DataTables that share a polygon
 * index column.
 */
namespace SYRALIO
{
	/// <summary>
	/// 描画用ﾎﾟﾘｺﾞﾝｸﾗｽ
	/// </summary>
	public class Polygons : System.Collections.CollectionBase
	{
		#region ﾒﾝﾊﾞ変数
		/// <summary>
		/// Passed as the second argument of every InvalidIndexException and
		/// ConvertDataTableException thrown here, and returned by ClassName.
		/// </summary>
		private const string m_ClassName = "Polygons";

		/// <summary>
		/// The fields from m_Color to m_CrossStyle are defaults copied onto polygons built by the
		/// coordinate-taking Add overloads; which of them each overload uses differs, and changing
		/// a default later never alters polygons already in the list, because the setters only
		/// store the value.
		/// </summary>
		private System.Drawing.Color m_Color = System.Drawing.Color.Black;	// ﾎﾟﾘｺﾞﾝ色
		private float m_Width = 1.0f;						// ﾎﾟﾘｺﾞﾝ線幅
		private System.Drawing.Drawing2D.DashStyle m_Style = System.Drawing.Drawing2D.DashStyle.Solid;		// ﾎﾟﾘｺﾞﾝ線種
		/// <summary>
		/// Layer given to polygons created by Add(points) and Add(points, name); it stays empty
		/// unless the four-argument constructor or the Layer setter supplies one.
		/// </summary>
		private string m_Layer = string.Empty;				// ﾍﾟﾘｺﾞﾝのﾚｲﾔ
		private bool m_IsFill = false;						// 塗りつぶし
		private System.Drawing.Color m_FillColor = System.Drawing.Color.Black;	// 塗りつぶし色
		private bool m_IsHatching = false;					// ﾊｯﾁﾝｸﾞ表示
		private System.Drawing.Drawing2D.HatchStyle m_HatchingStyle = System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal;	// ﾊｯﾁﾝｸﾞ表示種類
		private System.Drawing.Color m_HatchingForeColor = System.Drawing.Color.Black;	// ﾊｯﾁﾝｸﾞ前景色
		private System.Drawing.Color m_HatchingBackColor = System.Drawing.Color.White;	// ﾊｯﾁﾝｸﾞ背景色
		private bool m_ShowCrossLine = false;				// 重心交差線表示
		/// <summary>
		/// Besides CrossColor, the Color setter also overwrites this field.
		/// </summary>
		private System.Drawing.Color m_CrossColor = System.Drawing.Color.Black;		// 重心交差線色
		private float m_CrossWidth = 0.5f;					// 重心交差線太さ
		private System.Drawing.Drawing2D.DashStyle m_CrossStyle = System.Drawing.Drawing2D.DashStyle.Solid;		// 重心交差線線種
		/// <summary>
		/// Only the Visible property reads or writes this; assigning it raises LayerStatusChanged
		/// but does not change any contained polygon.
		/// </summary>
		private bool m_Visible = true;						// 表示ｴﾝﾊﾞﾘ
		private bool m_Enabled = true;						// 無効ﾌﾗｸﾞ
		/// <summary>
		/// Null means nothing is excluded. Only GetProperties reads it, comparing each polygon's
		/// Layer with exact, case-sensitive equality.
		/// </summary>
		private string[]? m_ExcludedLayers = null;			// 編集対象外ﾚｲﾔ
		/// <summary>
		/// When true, OnBeforeChange and OnChanged return at once. That hides both direct list
		/// edits and edits forwarded from contained polygons, while LayerStatusChanged still fires.
		/// </summary>
		private bool m_RestrainChange = false;				// BeforeChange/Changedｲﾍﾞﾝﾄ抑止ﾌﾗｸﾞ(ﾄｯﾌﾟﾚﾍﾞﾙ:Structure)
		#endregion

		#region 独自イベント
		/// <summary>
		/// Raised just before the list content changes, and also whenever a polygon that was added
		/// through Add raises BeforeDataChange.
		/// </summary>
		public event System.EventHandler? BeforeChange;	// 変更前ｲﾍﾞﾝﾄ
		public event System.EventHandler? Changed;		// 変更後ｲﾍﾞﾝﾄ
		/// <summary>
		/// Raised by the Visible setter and by the all-layer and single-layer ShowLayer/HideLayer
		/// overloads; RestrainChange does not block it.
		/// </summary>
		public event System.EventHandler? LayerStatusChanged;		// ﾚｲﾔ状態変更ｲﾍﾞﾝﾄ
		#endregion

		#region ｺﾝｽﾄﾗｸﾀ
		/// <summary>
		/// Keeps the field defaults: a black solid line of width 1.0, an empty layer, no fill, no
		/// hatching and no cross lines.
		/// </summary>
		public Polygons() { }
		public Polygons(System.Drawing.Color color, float width, System.Drawing.Drawing2D.DashStyle style, string layer) 
		{
			m_Color = color;
			m_Width = width;
			m_Style = style;
			m_Layer = layer;
		}
		/// <summary>
		/// Same as the four-argument form but leaves the default layer empty.
		/// </summary>
		public Polygons(System.Drawing.Color color, float width, System.Drawing.Drawing2D.DashStyle style) 
		{
			m_Color = color;
			m_Width = width;
			m_Style = style;
		}
		#endregion

		#region ﾌﾟﾛﾊﾟﾃｨ
		/// <summary>
		/// 配列ＩＤｅｘのＰｏｌｙｇｏｎＯｂｊｅｃｔを取得
		/// </summary>
		public PolygonObject this[int index]
		{
			get
			{
				// The CollectionBase List indexer throws ArgumentOutOfRangeException for an index
				// outside 0..Count-1; there is no InvalidIndexException here, unlike Move, Copy
				// and Remove.
				return (PolygonObject)List[index];
			}
			set
			{
				// Replacing an element fires BeforeChange and Changed around the swap. The new
				// value is stored directly, without the handler subscription that Add performs.
				OnBeforeChange();
				List[index] = value;
				OnChanged();
			}
		}

		/// <summary>
		/// 名前に含まれる文字列のＰｏｌｙｇｏｎＯｂｊｅｃｔを取得
		/// </summary>
		public PolygonObject? this[string name]
		{
			get
			{
				// Name is compared with exact, case-sensitive equality, and the first match in
				// list order wins; null comes back when no element has that name.
				for(int i = 0; i < Count; i++)
				{
					if(this[i].Name == name) return this[i];
				}
				return null;
			}
			set
			{
				// Unlike the getter, the setter does not stop at the first match: every element
				// whose Name equals name is replaced by value.
				for(int i = 0; i < Count; i++)
				{
					if(this[i].Name == name)
					{
						OnBeforeChange();
						this[i] = value;
						OnChanged();
					}
				}
			}
		}

		/// <summary>
		/// クラス名を取得
		/// </summary>
		public string ClassName
		{
			get{ return m_ClassName; }
		}

		/// <summary>
		/// 描画色の取得/設定
		/// </summary>
		public System.Drawing.Color Color
		{
			get
			{
				return m_Color;
			}
			set
			{
				m_Color = value;
				// Setting Color also resets the cross line color to the same value, so a different
				// CrossColor has to be assigned after Color. For example, setting Color = Red and
				// then CrossColor = Blue leaves red lines with blue crosses, but the reverse order
				// leaves both red.
				m_CrossColor = value;
			}
		}

		/// <summary>
		/// 線幅の取得/設定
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
		/// 線種の取得/設定
		/// </summary>
		public System.Drawing.Drawing2D.DashStyle Style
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
		/// 重心交差線の取得/設定
		/// </summary>
		public bool ShowCrossLine
		{
			get
			{
				return m_ShowCrossLine;
			}
			set
			{
				m_ShowCrossLine = value;
			}
		}

		/// <summary>
		/// 重心交差線色の取得/設定
		/// </summary>
		public System.Drawing.Color CrossColor
		{
			get
			{
				return m_CrossColor;
			}
			set
			{
				m_CrossColor = value;
			}
		}

		/// <summary>
		/// 重心交差線幅の取得/設定
		/// </summary>
		public float CrossWidth
		{
			get
			{
				return m_CrossWidth;
			}
			set
			{
				m_CrossWidth = value;
			}
		}

		/// <summary>
		/// 重心交差線種の取得/設定
		/// </summary>
		public System.Drawing.Drawing2D.DashStyle CrossStyle
		{
			get
			{
				return m_CrossStyle;
			}
			set
			{
				m_CrossStyle = value;
			}
		}

		/// <summary>
		/// 塗りつぶしの取得/設定
		/// </summary>
		public bool IsFill
		{
			get
			{
				return m_IsFill;
			}
			set
			{
				m_IsFill = value;
			}
		}

		/// <summary>
		/// 塗りつぶし色の取得/設定
		/// </summary>
		public System.Drawing.Color FillColor
		{
			get
			{
				return m_FillColor;
			}
			set
			{
				m_FillColor = value;
			}
		}

		/// <summary>
		/// ハッチング表示の取得/設定
		/// </summary>
		public bool IsHatching
		{
			get
			{
				return m_IsHatching;
			}
			set
			{
				m_IsHatching = value;
			}
		}

		/// <summary>
		/// ハッチング表示種類の取得/設定
		/// </summary>
		public System.Drawing.Drawing2D.HatchStyle HatchingStyle
		{
			get
			{
				return m_HatchingStyle;
			}
			set
			{
				m_HatchingStyle = value;
			}
		}

		/// <summary>
		/// ハッチング前景色の取得/設定
		/// </summary>
		public System.Drawing.Color HatchingForeColor
		{
			get
			{
				return m_HatchingForeColor;
			}
			set
			{
				m_HatchingForeColor = value;
			}
		}

		/// <summary>
		/// ハッチング背景色の取得/設定
		/// </summary>
		public System.Drawing.Color HatchingBackColor
		{
			get
			{
				return m_HatchingBackColor;
			}
			set
			{
				m_HatchingBackColor = value;
			}
		}
		/// <summary>
		/// ﾚｲﾔの取得/設定
		/// </summary>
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

		/// <summary>
		/// 表示ｴﾝﾊﾞﾘの取得/設定
		/// </summary>
		public bool Visible
		{
			get
			{
				return m_Visible;
			}
			set
			{
				m_Visible = value;
				// Fires LayerStatusChanged on every assignment, even when the value is unchanged.
				OnLayerStatusChanged();
			}
		}

		/// <summary>
		/// 無効ﾌﾗｸﾞの取得/設定
		/// </summary>
		public bool Enabled
		{
			get
			{
				return m_Enabled;
			}
			set
			{
				// Only stores the flag; SetEnabled is what changes the Enabled state of the
				// contained polygons.
				m_Enabled = value;
			}
		}

		/// <summary>
		/// 編集対象外ﾚｲﾔ文字列配列の取得/設定
		/// </summary>
		public string[]? ExcludedLayers
		{
			get
			{
				return m_ExcludedLayers;
			}
			set
			{
				// The array reference itself is kept, so later changes to the caller's array
				// elements affect which layers GetProperties skips.
				m_ExcludedLayers = value;
			}
		}

		/// <summary>
		/// BeforeChange/Changedｲﾍﾞﾝﾄ抑止ﾌﾗｸﾞを設定(ﾄｯﾌﾟﾚﾍﾞﾙ:Structure)
		/// </summary>
		public bool RestrainChange
		{
			set
			{
				// Write-only, so callers cannot read the current suppression state back.
				m_RestrainChange = value;
			}
		}

		#endregion

		#region ﾎﾟﾘｺﾞﾝの追加
		/// <summary>
		/// ﾎﾟﾘｺﾞﾝの追加
		/// </summary>
		/// <param name="polygon">ﾎﾟﾘｺﾞﾝ</param>
		public void Add(PolygonObject polygon)
		{
			// The change events wrap the list insertion. The handlers are subscribed afterwards,
			// so from then on the polygon's own BeforeDataChange/DataChanged are re-raised as this
			// collection's events. Adding the same instance twice leaves two list entries and two
			// subscriptions, so each of its edits is then reported twice.
			OnBeforeChange();
			List.Add(polygon);
			OnChanged();
			if (polygon != null)
			{
				polygon.BeforeDataChange += new System.EventHandler(this.BeforeDataChange);
				polygon.DataChanged += new System.EventHandler(this.DataChanged);
			}
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝの追加
		/// </summary>
		/// <param name="points">座標配列</param>
		/// <param name="name">名前</param>
		/// <param name="color">色</param>
		/// <param name="width">線幅</param>
		/// <param name="style">線種</param>
		/// <param name="isFill">塗りつぶし</param>
		/// <param name="fillColor">塗りつぶし色</param>
		/// <param name="layer">ﾚｲﾔ</param>
		public void Add(System.Drawing.PointF[] points, string name, System.Drawing.Color color, float width, System.Drawing.Drawing2D.DashStyle style, bool isFill, System.Drawing.Color fillColor, string layer)
		{
			// Fill settings come from the arguments, while hatching and cross line settings come
			// from this collection's current defaults.
			PolygonObject polygon = new PolygonObject(points, name, color, width, style, isFill, fillColor, layer);
			polygon.IsHatching = m_IsHatching;
			polygon.HatchingStyle = m_HatchingStyle;
			polygon.HatchingForeColor = m_HatchingForeColor;
			polygon.HatchingBackColor = m_HatchingBackColor;
			polygon.ShowCrossLine = m_ShowCrossLine;
			polygon.CrossColor = m_CrossColor;
			polygon.CrossWidth = m_CrossWidth;
			polygon.CrossStyle = m_CrossStyle;
			OnBeforeChange();
			List.Add(polygon);
			OnChanged();
			if (polygon != null)
			{
				polygon.BeforeDataChange += new System.EventHandler(this.BeforeDataChange);
				polygon.DataChanged += new System.EventHandler(this.DataChanged);
			}
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝの追加
		/// </summary>
		/// <param name="points">座標配列</param>
		/// <param name="name">名前</param>
		/// <param name="color">色</param>
		/// <param name="width">線幅</param>
		/// <param name="style">線種</param>
		/// <param name="layer">ﾚｲﾔ</param>
		public void Add(System.Drawing.PointF[] points, string name, System.Drawing.Color color, float width, System.Drawing.Drawing2D.DashStyle style, string layer) 
		{
			// Line settings and layer come from the arguments; fill, hatching and cross line
			// settings all come from this collection's defaults.
			PolygonObject polygon = new PolygonObject(points, name, color, width, style, layer);
			polygon.IsFill = m_IsFill;
			polygon.FillColor = m_FillColor;
			polygon.IsHatching = m_IsHatching;
			polygon.HatchingStyle = m_HatchingStyle;
			polygon.HatchingForeColor = m_HatchingForeColor;
			polygon.HatchingBackColor = m_HatchingBackColor;
			polygon.ShowCrossLine = m_ShowCrossLine;
			polygon.CrossColor = m_CrossColor;
			polygon.CrossWidth = m_CrossWidth;
			polygon.CrossStyle = m_CrossStyle;
			OnBeforeChange();
			List.Add(polygon);
			OnChanged();
			if (polygon != null)
			{
				polygon.BeforeDataChange += new System.EventHandler(this.BeforeDataChange);
				polygon.DataChanged += new System.EventHandler(this.DataChanged);
			}
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝの追加
		/// </summary>
		/// <param name="points">座標配列</param>
		/// <param name="name">名前</param>
		public void Add(System.Drawing.PointF[] points, string name) 
		{
			// Only the points and the name come from the caller; every drawing setting and the
			// layer are the collection defaults at the time of the call.
			PolygonObject polygon = new PolygonObject(points, name, m_Color, m_Width, m_Style, m_Layer);
			polygon.IsFill = m_IsFill;
			polygon.FillColor = m_FillColor;
			polygon.IsHatching = m_IsHatching;
			polygon.HatchingStyle = m_HatchingStyle;
			polygon.HatchingForeColor = m_HatchingForeColor;
			polygon.HatchingBackColor = m_HatchingBackColor;			
			polygon.ShowCrossLine = m_ShowCrossLine;
			polygon.CrossColor = m_CrossColor;
			polygon.CrossWidth = m_CrossWidth;
			polygon.CrossStyle = m_CrossStyle;
			OnBeforeChange();
			List.Add(polygon);
			OnChanged();
			if (polygon != null)
			{
				polygon.BeforeDataChange += new System.EventHandler(this.BeforeDataChange);
				polygon.DataChanged += new System.EventHandler(this.DataChanged);
			}
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝの追加
		/// </summary>
		/// <param name="points">座標配列</param>
		public void Add(System.Drawing.PointF[] points) 
		{
			// The name is string.Empty, so SearchByName(string.Empty) and the string indexer with
			// an empty name find polygons added this way.
			PolygonObject polygon = new PolygonObject(points, string.Empty, m_Color, m_Width, m_Style, m_Layer);
			polygon.IsFill = m_IsFill;
			polygon.FillColor = m_FillColor;
			polygon.IsHatching = m_IsHatching;
			polygon.HatchingStyle = m_HatchingStyle;
			polygon.HatchingForeColor = m_HatchingForeColor;
			polygon.HatchingBackColor = m_HatchingBackColor;			
			polygon.ShowCrossLine = m_ShowCrossLine;
			polygon.CrossColor = m_CrossColor;
			polygon.CrossWidth = m_CrossWidth;
			polygon.CrossStyle = m_CrossStyle;
			OnBeforeChange();
			List.Add(polygon);
			OnChanged();
			if (polygon != null)
			{
				polygon.BeforeDataChange += new System.EventHandler(this.BeforeDataChange);
				polygon.DataChanged += new System.EventHandler(this.DataChanged);
			}
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝの追加
		/// </summary>
		/// <param name="polygons">ﾎﾟﾘｺﾞﾝｸﾗｽ</param>
		public void AddPolygons(Polygons polygons)
		{
			// The same instances are added, not copies, so afterwards they also belong to the
			// source collection and forward their edits to this one. Each element goes through
			// Add, so adding 3 polygons raises 3 separate BeforeChange/Changed pairs.
			for(int i = 0; i < polygons.Count; i++)
			{
				PolygonObject polygon = polygons[i];
				Add(polygon);
			}
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝの追加
		/// </summary>
		/// <param name="polygons">List<PolygonObject></param>
		public void AddPolygons(System.Collections.Generic.List<PolygonObject> polygons)
		{
			// Works like the Polygons overload: the same instances are added one by one through
			// Add, each with its own event pair and handler subscription.
			for (int index = 0; index < polygons.Count; index++)
			{
				PolygonObject polygon = polygons[index];
				Add(polygon);
			}
		}
		#endregion

		#region ﾎﾟﾘｺﾞﾝの移動
		/// <summary>
		/// ﾎﾟﾘｺﾞﾝの移動
		/// </summary>
		/// <param name="index">ｲﾝﾃﾞｯｸｽ</param>
		/// <param name="x">X軸移動量</param>
		/// <param name="y">Y軸移動量</param>
		public void Move(int index, float x, float y) 
		{
			// An index outside 0..Count-1 throws InvalidIndexException instead of moving anything.
			if(0 <= index && index < Count)
			{
				PolygonObject polygon = (PolygonObject)List[index];
				// The shifted points go into a new array that is assigned through the Points
				// setter, rather than editing the existing array in place. For example, vertex
				// (10, 5) moved by x = 2, y = -3 becomes (12, 2). No collection events are raised
				// here directly.
				System.Drawing.PointF[] points = new System.Drawing.PointF[polygon.Points.Length];
				for(int i = 0; i < polygon.Points.Length; i++)
				{
					points[i].X = polygon.Points[i].X + x;
					points[i].Y = polygon.Points[i].Y + y;
				}
				polygon.Points = points;
				// SetSide runs only after the new points are in place, so anything it derives sees
				// the shifted coordinates.
				polygon.SetSide();
				return;
			}
			else
			{
				throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
			}
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝの移動
		/// </summary>
		/// <param name="polygon">ﾎﾟﾘｺﾞﾝ</param>
		/// <param name="x">X軸移動量</param>
		/// <param name="y">Y軸移動量</param>
		public void Move(PolygonObject polygon, float x, float y) 
		{
			// There is no membership check, so this works on any polygon, including one outside
			// this collection.
			System.Drawing.PointF[] points = new System.Drawing.PointF[polygon.Points.Length];
			for(int i = 0; i < polygon.Points.Length; i++)
			{
				points[i].X = polygon.Points[i].X + x;
				points[i].Y = polygon.Points[i].Y + y;
			}
			polygon.Points = points;
			polygon.SetSide();
			return;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝの移動
		/// </summary>
		/// <param name="x">X軸移動量</param>
		/// <param name="y">Y軸移動量</param>
		public void MoveAll(float x, float y, bool isVisibleOnly = false)
		{
			// A zero offset on both axes returns before any polygon is touched, so SetSide is not
			// called either.
			if((x == 0) && (y == 0)) return;

			for (int i = 0; i < Count; i++)
			{
				PolygonObject polygon = this[i];
				if (isVisibleOnly && !polygon.Visible) continue;
				// Points are overwritten in place through the returned array. No change events
				// happen here, unlike Move.
				for(int j = 0; j < polygon.Points.Length; j++)
				{
					polygon.Points[j] = new System.Drawing.PointF(polygon.Points[j].X + x, polygon.Points[j].Y + y);
				}
				polygon.SetSide();
			}
		}
		#endregion

		#region ﾎﾟﾘｺﾞﾝのｺﾋﾟｰ
		/// <summary>
		/// ﾎﾟﾘｺﾞﾝのｺﾋﾟｰ
		/// </summary>
		/// <param name="index">ｲﾝﾃﾞｯｸｽ</param>
		/// <param name="x">X軸移動量</param>
		/// <param name="y">Y軸移動量</param>
		public void Copy(int index, float x, float y) 
		{
			// An index outside 0..Count-1 throws InvalidIndexException. Otherwise a shifted
			// duplicate is appended to the end of the list through Add, so change events fire and
			// handlers are attached. With x = y = 0 the copy lies exactly on top of the source.
			if(0 <= index && index < Count)
			{
				PolygonObject source = (PolygonObject)List[index];
				System.Drawing.PointF[] points = new System.Drawing.PointF[source.Points.Length];
				for(int i = 0; i < source.Points.Length; i++)
				{
					points[i].X = source.Points[i].X + x;
					points[i].Y = source.Points[i].Y + y;
				}
				// Name, line settings and layer come from the source; Visible and Enabled are not
				// passed here, unlike Clone, so the copy gets whatever the constructor defaults
				// them to.
				PolygonObject dest = new PolygonObject(points, source.Name, source.Color, source.Width, source.Style, source.Layer);
				dest.Tag = source.Tag;
				dest.Locked = source.Locked;
				dest.IsFill = source.IsFill;
				dest.FillColor = source.FillColor;
				dest.IsHatching = source.IsHatching;
				dest.HatchingStyle = source.HatchingStyle;
				dest.HatchingForeColor = source.HatchingForeColor;
				dest.HatchingBackColor = source.HatchingBackColor;
				dest.ShowCrossLine = source.ShowCrossLine;
				dest.CrossColor = source.CrossColor;
				dest.CrossWidth = source.CrossWidth;
				dest.CrossStyle = source.CrossStyle;
				// Hashtable.Clone makes a new table holding the same key and value objects, so
				// adding or removing keys on the copy leaves the source alone, but mutable values
				// are shared.
				dest.Info = source.Info.Clone();
				Add(dest);
				return;
			}
			else
			{
				throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
			}
		}
		
		/// <summary>
		/// ﾎﾟﾘｺﾞﾝのｺﾋﾟｰ
		/// </summary>
		/// <param name="source">ｺﾋﾟｰ元ﾎﾟﾘｺﾞﾝ</param>
		/// <param name="x">X軸移動量</param>
		/// <param name="y">X軸移動量</param>
		public void Copy(PolygonObject source, float x, float y) 
		{
			// Same as the index overload, without a range check, and the source need not belong to
			// this collection.
			System.Drawing.PointF[] points = new System.Drawing.PointF[source.Points.Length];
			for(int i = 0; i < source.Points.Length; i++)
			{
				points[i].X = source.Points[i].X + x;
				points[i].Y = source.Points[i].Y + y;
			}
			PolygonObject dest = new PolygonObject(points, source.Name, source.Color, source.Width, source.Style, source.Layer);
			dest.Tag = source.Tag;
			dest.Locked = source.Locked;
			dest.IsFill = source.IsFill;
			dest.FillColor = source.FillColor;
			dest.IsHatching = source.IsHatching;
			dest.HatchingStyle = source.HatchingStyle;
			dest.HatchingForeColor = source.HatchingForeColor;
			dest.HatchingBackColor = source.HatchingBackColor;			
			dest.ShowCrossLine = source.ShowCrossLine;
			dest.CrossColor = source.CrossColor;
			dest.CrossWidth = source.CrossWidth;
			dest.CrossStyle = source.CrossStyle;
			dest.Info = source.Info.Clone();
			Add(dest);
			return;
		}
		#endregion

		#region ﾎﾟﾘｺﾞﾝの検索
		/// <summary>
		/// ﾎﾟﾘｺﾞﾝのｲﾝﾃﾞｯｸｽを取得
		/// </summary>
		/// <param name="polygon">ﾎﾟﾘｺﾞﾝ</param>
		public int IndexOf(PolygonObject polygon)
		{
			// Uses Equals on each element and returns the first matching position, or -1 when none
			// matches.
			for(int i = 0; i < Count; i++)
			{
				if(this[i].Equals(polygon)) return i;
			}
			return -1;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝのｲﾝﾃﾞｯｸｽを取得
		/// </summary>
		/// <param name="layer">描画ﾚｲﾔ</param>
		public int IndexOf(string layer)
		{
			// Returns the position of the first polygon whose Layer exactly equals layer,
			// case-sensitive; this differs from ShowLayer and Lock, which ignore case.
			for(int i = 0; i < Count; i++)
			{
				if(this[i].Layer == layer) return i;
			}
			return -1;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝのｲﾝﾃﾞｯｸｽ配列を取得
		/// </summary>
		/// <param name="layer">描画ﾚｲﾔ</param>
		public int[] IndexesOf(string layer)
		{
			System.Collections.Generic.List<int> indexList = new System.Collections.Generic.List<int>();
			for(int i = 0; i < Count; i++)
			{
				if(this[i].Layer == layer)
				{
					// Each i is visited once, so the result lists matching indexes once each, in
					// ascending order.
					if(!indexList.Contains(i)) indexList.Add(i);
				}
			}
			return indexList.ToArray();
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝのｲﾝﾃﾞｯｸｽ配列を取得
		/// </summary>
		/// <param name="layers">描画ﾚｲﾔ</param>
		public int[] IndexesOf(string[] layers)
		{
			System.Collections.Generic.List<int> indexList = new System.Collections.Generic.List<int>();
			for(int i = 0; i < Count; i++)
			{
				// Enumerable.Contains on a string array uses ordinal, case-sensitive equality;
				// with layers ["A", "B"], a polygon on "a" is not matched.
				if(System.Linq.Enumerable.Contains(layers, this[i].Layer))
				{
					if(!indexList.Contains(i)) indexList.Add(i);
				}
			}
			return indexList.ToArray();
		}
		#endregion

		#region 基本操作
		/// <summary>
		/// 回転
		/// </summary>
		/// <param name="center">中心座標</param>
		/// <param name="angle">回転角度</param>
        public void Rotate(System.Drawing.PointF center, float angle)
		{
			// An angle of zero returns at once; otherwise every polygon turns about the same
			// center, whatever its layer or visibility, and no collection events are raised here
			// directly.
			if(angle == 0) return;
			for (int i = 0; i < Count; i++)
			{
                this[i].Rotate(center, angle);
			}
			return;
		}

		/// <summary>
		/// 線対称移動
		/// </summary>
		/// <param name="line">線対称移動線</param>
		public void Invert(LineObject line)
		{
			// Mirrors every polygon across the same line, with no filtering by layer or
			// visibility.
			for (int i = 0; i < Count; i++)
			{
				this[i].Invert(line);
			}
			return;
		}
		#endregion

		#region ﾎﾟﾘｺﾞﾝの削除
		/// <summary>
		/// ﾎﾟﾘｺﾞﾝの削除
		/// </summary>
		/// <param name="index">ｲﾝﾃﾞｯｸｽ</param>
		public void Remove(int index)
		{
			// Out-of-range indexes throw InvalidIndexException, and valid ones are removed between
			// BeforeChange and Changed.
			if(0 <= index && index < Count)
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
		/// ﾎﾟﾘｺﾞﾝの削除
		/// </summary>
		/// <param name="polygon">ﾎﾟﾘｺﾞﾝ</param>
		public void Remove(PolygonObject polygon)
		{
			// A polygon that is not in the list is ignored silently, and no events fire for it.
			if(List.Contains(polygon))
			{
				OnBeforeChange();
				List.Remove(polygon);
				OnChanged();
			}
		}

		/// <summary>
		/// 範囲のﾎﾟﾘｺﾞﾝ削除
		/// </summary>
		/// <param name="polygons">ﾎﾟﾘｺﾞﾝｸﾗｽ</param>
		public void RemoveRange(Polygons polygons)
		{
			// Each element is passed to Remove(PolygonObject), so elements not in this collection
			// are skipped, and each removal raises its own event pair.
			for(int i = 0; i < polygons.Count; i++)
			{
				Remove(polygons[i]);
			}
			return;
		}

		/// <summary>
		/// 範囲のﾎﾟﾘｺﾞﾝ削除
		/// </summary>
		/// <param name="polygons">List<PolygonObject></param>
		public void RemoveRange(System.Collections.Generic.List<PolygonObject> polygons)
		{
			for (int index = 0; index < polygons.Count; index++)
			{
				Remove(polygons[index]);
			}
			return;
		}

		/// <summary>
		/// 選択ﾚｲﾔのﾎﾟﾘｺﾞﾝを小ﾚﾍﾞﾙ削除
		/// </summary>
		/// <param name="layer">選択ﾚｲﾔ</param>
		public void Clear(string[] layer)
		{
			// The loop runs from the end toward the start, so removing an element never shifts the
			// positions still to be visited. For example, with [A on L1, B on L2, C on L1] and
			// layer [L1], C is removed at i = 2, B stays at i = 1, and A is removed at i = 0.
			for(int i = List.Count - 1; i >= 0; i--)
			{
				PolygonObject polygon = (PolygonObject)List[i];
				for(int j = 0; j < layer.Length; j++)
				{					
					// Matching is exact and case-sensitive. If the array names the same layer
					// twice, the second Remove finds the polygon already gone and does nothing.
					if(polygon.Layer == layer[j]) Remove(polygon);
				}
			}
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝが含まれているかを取得
		/// </summary>
		/// <param name="polygon">ﾎﾟﾘｺﾞﾝ</param>
		public bool Contains(PolygonObject polygon)
		{
			// Relies on the list's Contains, so membership is judged by Equals.
			return List.Contains(polygon);
		}
		#endregion

		#region ﾚｲﾔの表示/非表示
		/// <summary>
		/// 全ﾚｲﾔ表示
		/// </summary>
		public void ShowLayer()
		{
			// The flag is set for any polygon at all, so LayerStatusChanged fires once after the
			// loop whenever the list is non-empty, and not at all for an empty list.
			bool statusChanged = false;
			for(int i = 0; i < Count; i++)
			{
				PolygonObject polygon = (PolygonObject)List[i];
				polygon.Visible = true;
				statusChanged = true;
			}
			if(statusChanged) OnLayerStatusChanged();
		}

		/// <summary>
		/// ﾚｲﾔ表示
		/// </summary>
		public void ShowLayer(string[] layers)
		{
			// Uses exact, case-sensitive layer equality and raises no LayerStatusChanged, unlike
			// the single-layer and all-layer overloads.
			for(int i = 0; i < Count; i++)
			{
				PolygonObject polygon = (PolygonObject)List[i];
				if(System.Linq.Enumerable.Contains(layers, polygon.Layer))
				{
					polygon.Visible = true;
				}
			}			
		}

		/// <summary>
		/// ﾚｲﾔ表示
		/// </summary>
		public void ShowLayer(string layer, bool partialMatch = false)
		{
			bool statusChanged = false;
			if(!partialMatch)
			{
				for(int i = 0; i < Count; i++)
				{
					PolygonObject polygon = (PolygonObject)List[i];
					// Both sides are upper-cased, so "road" and "ROAD" match. LayerStatusChanged
					// fires once at the end only when at least one polygon matched.
					if(polygon.Layer.ToUpper() == layer.ToUpper())
					{
						polygon.Visible = true;
						statusChanged = true;
					}
				}
			}
			else
			{
				for(int i = 0; i < Count; i++)
				{
					PolygonObject polygon = (PolygonObject)List[i];
					// Partial mode is a substring test after upper-casing: "road" matches
					// "MainRoad". An empty layer matches every polygon, because IndexOf of an
					// empty string returns 0.
					if(polygon.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1)
					{
						polygon.Visible = true;
						statusChanged = true;
					}
				}
			}
			if(statusChanged) OnLayerStatusChanged();
		}

		/// <summary>
		/// 全ﾚｲﾔ非表示
		/// </summary>
		public void HideLayer()
		{
			// Hides every polygon, and like the all-layer ShowLayer it fires LayerStatusChanged
			// once when the list is non-empty.
			bool statusChanged = false;
			for(int i = 0; i < Count; i++)
			{
				PolygonObject polygon = (PolygonObject)List[i];
				polygon.Visible = false;
				statusChanged = true;
			}
			if(statusChanged) OnLayerStatusChanged();
		}

		/// <summary>
		/// ﾚｲﾔ非表示
		/// </summary>
		public void HideLayer(string[] layers)
		{
			// Uses exact, case-sensitive equality and raises no LayerStatusChanged, like the array
			// overload of ShowLayer.
			for(int i = 0; i < Count; i++)
			{
				PolygonObject polygon = (PolygonObject)List[i];
				if(System.Linq.Enumerable.Contains(layers, polygon.Layer))
				{
					polygon.Visible = false;
				}
			}
		}

		/// <summary>
		/// ﾚｲﾔ非表示
		/// </summary>
		public void HideLayer(string layer, bool partialMatch = false)
		{
			bool isLayerStatusChanged = false;

			// Mirrors ShowLayer(string, bool): case-insensitive exact or substring matching, with
			// one LayerStatusChanged at the end when anything matched.
			if(!partialMatch)
			{
				for(int i = 0; i < Count; i++)
				{
					PolygonObject polygon = (PolygonObject)List[i];
					if(polygon.Layer.ToUpper() == layer.ToUpper())
					{
						polygon.Visible = false;
						isLayerStatusChanged = true;
					}
				}
			}
			else
			{
				for(int i = 0; i < Count; i++)
				{
					PolygonObject polygon = (PolygonObject)List[i];
					if(polygon.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1)
					{
						polygon.Visible = false;
						isLayerStatusChanged = true;
					}
				}
			}
			if(isLayerStatusChanged) OnLayerStatusChanged();
		}
		#endregion

		#region 有効/無効ﾌﾗｸﾞｾｯﾄ
		/// <summary>
		/// 有効/無効ﾌﾗｸﾞｾｯﾄ
		/// </summary>
		public void SetEnabled(bool enabled)
		{
			// Sets the flag on every polygon and raises no events.
			for(int i = 0; i < Count; i++)
			{
				PolygonObject polygon = (PolygonObject)List[i];
				polygon.Enabled = enabled;
			}
		}

		/// <summary>
		/// 有効/無効ﾌﾗｸﾞｾｯﾄ
		/// </summary>
		public void SetEnabled(string layer, bool enabled, bool partialMatch = false)
		{
			if(!partialMatch)
			{
				for(int i = 0; i < Count; i++)
				{
					PolygonObject polygon = (PolygonObject)List[i];
					// In exact mode an empty layer selects every polygon. Otherwise the comparison
					// ignores case, so "Base" and "BASE" are treated as the same layer.
					if((layer == string.Empty) || (polygon.Layer.ToUpper() == layer.ToUpper())) polygon.Enabled = enabled;
				}
			}
			else
			{
				for(int i = 0; i < Count; i++)
				{
					PolygonObject polygon = (PolygonObject)List[i];
					// In partial mode an empty layer also matches every polygon, since every
					// string contains the empty string.
					if(polygon.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1) polygon.Enabled = enabled;
				}
			}
		}

		/// <summary>
		/// 有効/無効ﾌﾗｸﾞｾｯﾄ
		/// </summary>
		public void SetEnabled(string[] layers, bool enabled)
		{
			for(int i = 0; i < Count; i++)
			{
				PolygonObject polygon = (PolygonObject)List[i];
				// Array matching here is exact and case-sensitive, unlike the string overload.
				if(System.Linq.Enumerable.Contains(layers, polygon.Layer))
				{
					polygon.Enabled = enabled;
				}
			}
		}
		#endregion

		#region ﾛｯｸ/ｱﾝﾛｯｸ
		/// <summary>
		/// 全ﾎﾟﾘｺﾞﾝをﾛｯｸ
		/// </summary>
		public void Lock()
		{
			// Locks every polygon regardless of layer; no events are raised.
			for(int i = 0; i < Count; i++)
			{
				PolygonObject polygon = (PolygonObject)List[i];
				polygon.Locked = true;
			}
		}
		
		/// <summary>
		/// 選択ﾚｲﾔのﾎﾟﾘｺﾞﾝをﾛｯｸ
		/// </summary>
		/// <param name="layer">編集対象ﾚｲﾔ</param>
		public void Lock(string layer)
		{
			for(int i = 0; i < Count; i++)
			{
				PolygonObject polygon = (PolygonObject)List[i];
				// Layer names are compared after upper-casing both sides, so the match ignores
				// case.
				if(polygon.Layer.ToUpper() == layer.ToUpper()) polygon.Locked = true;
			}
		}

		/// <summary>
		/// 全ﾎﾟﾘｺﾞﾝをｱﾝﾛｯｸ
		/// </summary>
		public void UnLock()
		{
			for(int i = 0; i < Count; i++)
			{
				PolygonObject polygon = (PolygonObject)List[i];
				polygon.Locked = false;
			}
		}

		/// <summary>
		/// 選択ﾚｲﾔのﾎﾟﾘｺﾞﾝをｱﾝﾛｯｸ
		/// </summary>
		/// <param name="layer">編集対象ﾚｲﾔ</param>
		public void UnLock(string layer)
		{
			for(int i = 0; i < Count; i++)
			{
				PolygonObject polygon = (PolygonObject)List[i];
				// Case-insensitive exact layer match, the same rule as Lock(string).
				if(polygon.Layer.ToUpper() == layer.ToUpper()) polygon.Locked = false;
			}
		}
		#endregion

		#region ﾎﾟﾘｺﾞﾝの検索
		/// <summary>
		/// ﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="id">ﾎﾟﾘｺﾞﾝのID</param>
		public PolygonObject? SearchById(int id)
		{
			for(int i = 0; i < Count; i++)
			{
				// Returns the first polygon in list order whose Id equals id, or null when none
				// does.
				if(this[i].Id == id) return this[i];
			}
			return null;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝのｲﾝﾃﾞｯｸｽを検索
		/// </summary>
		/// <param name="name">ﾎﾟﾘｺﾞﾝ名</param>
		public int SearchIndexByName(string name)
		{
			for(int i = 0; i < Count; i++)
			{
				// Returns the position of the first exact, case-sensitive name match, or -1.
				if(this[i].Name == name) return i;
			}
			return -1;
		}
		
		/// <summary>
		/// ﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="name">ﾎﾟﾘｺﾞﾝ名称</param>
		public Polygons? SearchByName(string name)
		{
			// The result is a new collection holding the same instances, not copies. They are
			// put in the list directly, so the result's handlers are not attached to them. The
			// result is never null; it is empty when nothing matches.
			Polygons ret = new Polygons();
			for(int i = 0; i < Count; i++)
			{
				if(this[i].Name == name) ret.List.Add(this[i]);
			}
			return ret;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="layer">選択ﾚｲﾔの文字列配列</param>
		/// <param name="name">ﾎﾟﾘｺﾞﾝ名称</param>
		public Polygons SearchByName(string[] layer, string name)
		{
			// Builds the result the same way as SearchByName(string): shared instances, stored
			// without handlers, with an empty collection when nothing matches both the layer list
			// and the name.
			Polygons ret = new Polygons();
			for(int i = 0; i < Count; i++)
			{
				if(System.Linq.Enumerable.Contains(layer, this[i].Layer))
				{
					if(this[i].Name == name) ret.List.Add(this[i]);
				}
			}
			return ret;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝのｲﾝﾃﾞｯｸｽを検索
		/// </summary>
		/// <param name="layer">選択ﾚｲﾔの文字列配列</param>
		/// <param name="name">ﾎﾟﾘｺﾞﾝ名称</param>
		public int SearchIndexByName(string[] layer, string name)
		{
			for(int i = 0; i < Count; i++)
			{
				for(int j = 0; j < layer.Length; j++)
				{
					// The loop returns on the first hit, so the result is the lowest matching
					// index, and repeated entries in the layer array make no difference.
					if(this[i].Layer == layer[j])
					{
						if(this[i].Name == name) return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="layer">ﾚｲﾔ</param>
		public Polygons? SearchByLayer(string layer)
		{
			Polygons ret = new Polygons();
			for(int i = 0; i < Count; i++)
			{
				// Exact, case-sensitive layer match; the result shares instances with this
				// collection and is empty, never null, when nothing matches.
				if(this[i].Layer == layer) ret.List.Add(this[i]);
			}
			return ret;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="layers">ﾚｲﾔ</param>
		public Polygons? SearchByLayer(string[] layers)
		{
			Polygons ret = new Polygons();
			for(int j = 0; j < layers.Length; j++)
			{
				// Results are grouped in the order of the layers array, not by list position, and
				// a layer named twice adds its polygons twice. With layers ["B", "A"], every
				// polygon on B comes before any on A.
				foreach(PolygonObject found in SearchByLayer(layers[j])) ret.List.Add(found);
			}
			return ret;
		}
		
		/// <summary>
		/// ﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="tag">ﾎﾟﾘｺﾞﾝTag</param>
		public Polygons? SearchByTag(string tag)
		{
			Polygons ret = new Polygons();
			for(int i = 0; i < Count; i++)
			{
				// The Tag property is compared with ==, and matching polygons are collected in
				// list order.
				if(this[i].Tag == tag) ret.List.Add(this[i]);
			}
			return ret;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="layer">選択ﾚｲﾔ</param>
		/// <param name="tag">ﾎﾟﾘｺﾞﾝTag</param>
		public Polygons? SearchByTag(string[] layer, string tag)
		{
			Polygons ret = new Polygons();
			for(int i = 0; i < Count; i++)
			{
				if(System.Linq.Enumerable.Contains(layer, this[i].Layer))
				{
					if(this[i].Tag == tag) ret.List.Add(this[i]);
				}
			}
			return ret;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="key">ﾎﾟﾘｺﾞﾝKey</param>
		/// <param name="value">ﾎﾟﾘｺﾞﾝInfo</param>
		public Polygons SearchByInfo(string key, string value)
		{
			Polygons retInfo = new Polygons();	// 戻り値ｸﾛｰﾝ用
			// An empty value turns this into a key-presence test. Otherwise the stored value's
			// ToString() must equal value exactly; for example, Info["kind"] = 5 matches value
			// "5", and with an empty value it matches as soon as the key exists.
			if(value != string.Empty)
			{
				for(int i = 0; i < Count; i++)
				{
					if(this[i].Info.ContainsKey(key))
					{
						if(this[i].Info[key].ToString() == value) retInfo.List.Add(this[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < Count; i++)
				{
					if(this[i].Info.ContainsKey(key))
					{
						retInfo.List.Add(this[i]);
					}
				}
			}
			return retInfo;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="layer">選択ﾚｲﾔ</param>
		/// <param name="key">ﾎﾟﾘｺﾞﾝKey</param>
		/// <param name="value">ﾎﾟﾘｺﾞﾝInfo</param>
		public Polygons SearchByInfo(string[] layer, string key, string value)
		{
			Polygons retInfo = new Polygons();	// 戻り値ｸﾛｰﾝ用
			// Same two modes as SearchByInfo(key, value), but only polygons whose layer is in the
			// array, by exact, case-sensitive equality, are tested.
			if(value != string.Empty)
			{
				for(int i = 0; i < Count; i++)
				{
					if(System.Linq.Enumerable.Contains(layer, this[i].Layer))
					{
						if(this[i].Info.ContainsKey(key))
						{
							if(this[i].Info[key].ToString() == value) retInfo.List.Add(this[i]);
						}
					}
				}
			}
			else
			{
				for(int i = 0; i < Count; i++)
				{
					if(System.Linq.Enumerable.Contains(layer, this[i].Layer))
					{
						if(this[i].Info.ContainsKey(key))
						{
							retInfo.List.Add(this[i]);
						}
					}
				}
			}
			return retInfo;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="line">線対象判定直線</param>
		public Polygons? SearchOnLine(LineObject line)
		{
			Polygons ret = new Polygons();
			for(int i = 0; i < Count; i++)
			{
				// Collects every polygon whose IsDuplicate returns true for the given line, in
				// list order.
				if(this[i].IsDuplicate(line)) ret.List.Add(this[i]);
			}
			return ret;
		}

		/// <summary>
		/// ﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="layer">選択ﾚｲﾔ</param>
		/// <param name="line">線対象判定直線</param>
		public Polygons? SearchOnLine(string[] layer, LineObject line)
		{
			Polygons ret = new Polygons();
			for(int i = 0; i < Count; i++)
			{
				if(System.Linq.Enumerable.Contains(layer, this[i].Layer))
				{
					// Same as SearchOnLine(line), limited to the given layers.
					if(this[i].IsDuplicate(line)) ret.List.Add(this[i]);
				}
			}
			return ret;
		}

		/// <summary>
		/// 左上位置でﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="layer">ﾚｲﾔ</param>
		/// <param name="point">座標</param>
		public PolygonObject? SearchByLeftTop(string[] layer, System.Drawing.PointF point)
		{
			for(int i = 0; i < Count; i++)
			{
				for(int j = 0; j < layer.Length; j++)
				{					
					if(this[i].Layer == layer[j])
					{
						// Corner matches use exact PointF equality with no tolerance, so a corner
						// off by 0.001 is not found; the first polygon in list order wins.
						if(this[i].LeftTop.Equals(point)) return this[i];
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// 右上位置でﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="layer">ﾚｲﾔ</param>
		/// <param name="point">座標</param>
		public PolygonObject? SearchByRightTop(string[] layer, System.Drawing.PointF point)
		{
			for(int i = 0; i < Count; i++)
			{
				for(int j = 0; j < layer.Length; j++)
				{
					if(this[i].Layer == layer[j])
					{
						// Same rule as SearchByLeftTop: exact equality on the RightTop corner,
						// first match wins.
						if(this[i].RightTop.Equals(point)) return this[i];
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// 左下位置でﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="layer">ﾚｲﾔ</param>
		/// <param name="point">座標</param>
		public PolygonObject? SearchByLeftBottom(string[] layer, System.Drawing.PointF point)
		{
			for(int i = 0; i < Count; i++)
			{
				for(int j = 0; j < layer.Length; j++)
				{
					if(this[i].Layer == layer[j])
					{
						// Same rule as SearchByLeftTop, applied to the LeftBottom corner.
						if(this[i].LeftBottom.Equals(point)) return this[i];
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// 右下位置でﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="layer">ﾚｲﾔ</param>
		/// <param name="point">座標</param>
		public PolygonObject? SearchByRightBottom(string[] layer, System.Drawing.PointF point)
		{
			for(int i = 0; i < Count; i++)
			{
				for(int j = 0; j < layer.Length; j++)
				{
					if(this[i].Layer == layer[j])
					{
						// Same rule as SearchByLeftTop, applied to the RightBottom corner.
						if(this[i].RightBottom.Equals(point)) return this[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 下辺でﾎﾟﾘｺﾞﾝを検索(点)
		/// </summary>
		/// <param name="layer">ﾚｲﾔ</param>
		/// <param name="point">座標</param>
		/// <param name="includeVertex">端点を含む場合はtrue</param>
		public PolygonObject? SearchByBottomSide(string[] layer, System.Drawing.PointF point, bool includeVertex)
		{
			for(int i = 0; i < Count; i++)
			{
				for(int j = 0; j < layer.Length; j++)
				{
					if(this[i].Layer == layer[j])
					{
						// includeVertex is passed straight to LineObject.Contains. The first
						// polygon in list order whose bottom side contains the point is returned.
						if(this[i].BottomSide.Contains(point, includeVertex)) return this[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 上辺でﾎﾟﾘｺﾞﾝを検索(点)
		/// </summary>
		/// <param name="layer">ﾚｲﾔ</param>
		/// <param name="point">座標</param>
		/// <param name="includeVertex">端点を含む場合はtrue</param>
		public PolygonObject? SearchByTopSide(string[] layer, System.Drawing.PointF point, bool includeVertex)
		{
			for(int i = 0; i < Count; i++)
			{
				for(int j = 0; j < layer.Length; j++)
				{
					if(this[i].Layer == layer[j])
					{
						// Same as SearchByBottomSide, tested against TopSide.
						if(this[i].TopSide.Contains(point, includeVertex)) return this[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 左辺でﾎﾟﾘｺﾞﾝを検索(点)
		/// </summary>
		/// <param name="layer">ﾚｲﾔ</param>
		/// <param name="point">座標</param>
		/// <param name="includeVertex">端点を含む場合はtrue</param>
		public PolygonObject? SearchByLeftSide(string[] layer, System.Drawing.PointF point, bool includeVertex)
		{
			for(int i = 0; i < Count; i++)
			{
				for(int j = 0; j < layer.Length; j++)
				{
					if(this[i].Layer == layer[j])
					{
						// Same as SearchByBottomSide, tested against LeftSide.
						if(this[i].LeftSide.Contains(point, includeVertex)) return this[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 右辺でﾎﾟﾘｺﾞﾝを検索(点)
		/// </summary>
		/// <param name="layer">ﾚｲﾔ</param>
		/// <param name="point">座標</param>
		/// <param name="includeVertex">端点を含む場合はtrue</param>
		public PolygonObject? SearchByRightSide(string[] layer, System.Drawing.PointF point, bool includeVertex)
		{
			for(int i = 0; i < Count; i++)
			{
				for(int j = 0; j < layer.Length; j++)
				{
					if(this[i].Layer == layer[j])
					{
						// Same as SearchByBottomSide, tested against RightSide.
						if(this[i].RightSide.Contains(point, includeVertex)) return this[i];
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// 矩形枠中心でﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="layer">ﾚｲﾔ</param>
		/// <param name="point">座標</param>
		public PolygonObject? SearchByCenter(string[] layer, System.Drawing.PointF point)
		{
			for(int i = 0; i < Count; i++)
			{
				if(System.Linq.Enumerable.Contains(layer, this[i].Layer))
				{
					float distance = DrawingPanel.GetDistanceFromPtoP(this[i].Center, point);
					// A polygon matches when GetDistanceFromPtoP returns less than 0.1. The first
					// such polygon in list order is returned, not the closest: if two centers lie
					// 0.05 and 0.01 away, the earlier one in the list wins.
					if(distance < 0.1f) return this[i];
				}
			}
			return null;
		}
		
		/// <summary>
		/// 重心でﾎﾟﾘｺﾞﾝを検索
		/// </summary>
		/// <param name="layer">ﾚｲﾔ</param>
		/// <param name="point">座標</param>
		public PolygonObject? SearchByGravityCenter(string[] layer, System.Drawing.PointF point)
		{
			for(int i = 0; i < Count; i++)
			{
				if(System.Linq.Enumerable.Contains(layer, this[i].Layer))
				{
					float distance = DrawingPanel.GetDistanceFromPtoP(this[i].GravityCenter, point);
					// Same tolerance and first-match rule as SearchByCenter, applied to
					// GravityCenter.
					if(distance < 0.1f) return this[i];
				}
			}
			return null;
		}

		/// <summary>
		/// 輪郭線上のﾎﾟﾘｺﾞﾝを取得(辺上でも可)
		/// </summary>
		/// <param name="layer">編集対象ﾚｲﾔ文字列配列</param>
		/// <param name="point">座標</param>
		/// <param name="includeVertex">端点を含む場合はtrue</param>
		public System.Collections.Generic.List<PolygonObject> GetOnOutlinePolygons(string[] layer, System.Drawing.PointF point, bool includeVertex)
		{
			System.Collections.Generic.List<PolygonObject>	polygonsList = new System.Collections.Generic.List<PolygonObject>();
			for(int i = 0; i < Count; i++)
			{
				for(int j = 0; j < layer.Length; j++)
				{
					if(this[i].Layer == layer[j])
					{
						PolygonObject polygon = this[i];
						for(int k = 0; k < polygon.Side.Length; k++)
						{
							LineObject line = polygon.Side[k];
							if(line.Contains(point, includeVertex))
							{
								if(!polygonsList.Contains(polygon)) polygonsList.Add(polygon);
								// The loop stops at the first side that contains the point, and
								// the Contains check keeps a polygon from being listed twice when
								// the layer array repeats its layer.
								break;
							}
						}
					}
				}
			}
			return polygonsList;
		}	
		
		/// <summary>
		/// 内包ﾎﾟﾘｺﾞﾝを取得
		/// </summary>
		/// <param name="layer">編集対象ﾚｲﾔ</param>
		/// <param name="polygon">判定ﾎﾟﾘｺﾞﾝ</param>
		public System.Collections.Generic.List<PolygonObject> GetInnerPolygon(string[] layer, PolygonObject polygon)
		{
			System.Collections.Generic.List<PolygonObject>	polygons = new System.Collections.Generic.List<PolygonObject>();
			for(int i = 0; i < Count; i++)
			{
				// The polygon being tested is skipped by Equals. Each candidate on the given
				// layers is passed to polygon.IsInsideOrOnline, and the candidates for which it
				// returns true are collected.
				if(System.Linq.Enumerable.Contains(layer, this[i].Layer) && !this[i].Equals(polygon))
				{
					if(polygon.IsInsideOrOnline(this[i])) polygons.Add(this[i]);
				}
			}
			return polygons;
		}	
		
		/// <summary>
		/// 含有ﾎﾟﾘｺﾞﾝを取得
		/// </summary>
		/// <param name="layer">編集対象ﾚｲﾔ</param>
		/// <param name="polygon">判定ﾎﾟﾘｺﾞﾝ</param>
		public System.Collections.Generic.List<PolygonObject> GetIncludePolygon(string[] layer, PolygonObject polygon)
		{
			System.Collections.Generic.List<PolygonObject>	polygons = new System.Collections.Generic.List<PolygonObject>();
			for(int i = 0; i < Count; i++)
			{
				if(System.Linq.Enumerable.Contains(layer, this[i].Layer) && !this[i].Equals(polygon))
				{
					// The roles are reversed compared with GetInnerPolygon: each candidate's
					// IsInsideOrOnline is called with the given polygon.
					if(this[i].IsInsideOrOnline(polygon)) polygons.Add(this[i]);
				}
			}
			return polygons;
		}
		
		/// <summary>
		/// 最寄ﾎﾟﾘｺﾞﾝを取得
		/// </summary>
		/// <param name="layer">編集対象ﾚｲﾔ</param>
		/// <param name="point">指定座標</param>
		public PolygonObject? GetNearPolygon(string[] layer, System.Drawing.PointF point)
		{
			PolygonObject? retPolygon = null;
			// The search starts from float.MaxValue and replaces the best match only on a strictly
			// smaller distance, so on a tie the side met first keeps the win. The result is null
			// when no polygon on the given layers has any side.
			float distanceMin = float.MaxValue;
			for(int i = 0; i < Count; i++)
			{
				for(int j = 0; j < layer.Length; j++)
				{
					if(this[i].Layer == layer[j])
					{
						PolygonObject polygon = this[i];
						for(int k = 0; k < polygon.Side.Length; k++)
						{
							LineObject line = polygon.Side[k];
							float distance = DrawingPanel.GetDistanceFromPtoL(point, line);
							if(distance < distanceMin)
							{
								distanceMin = distance;
								retPolygon = polygon;
							}
						}
					}
				}
			}
			return retPolygon;
		}

		/// <summary>
		/// 最寄辺を取得
		/// </summary>
		/// <param name="layer">編集対象ﾚｲﾔ</param>
		/// <param name="point">指定座標</param>
		public LineObject? GetNearSide(string[] layer, System.Drawing.PointF point)
		{
			// Same scan as GetNearPolygon, but it returns the nearest LineObject itself, the same
			// instance held in that polygon's Side array.
			LineObject? retLine = null;
			float distanceMin = float.MaxValue;
			for(int i = 0; i < Count; i++)
			{
				for(int j = 0; j < layer.Length; j++)
				{
					if(this[i].Layer == layer[j])
					{
						PolygonObject polygon = this[i];
						for(int k = 0; k < polygon.Side.Length; k++)
						{
							LineObject line = polygon.Side[k];
							float distance = DrawingPanel.GetDistanceFromPtoL(point, line);
							if(distance < distanceMin)
							{
								distanceMin = distance;
								retLine = line;
							}
						}
					}
				}
			}
			return retLine;
		}
		#endregion

		#region ﾎﾟﾘｺﾞﾝｸﾗｽ複製
		/// <summary>
		/// ﾎﾟﾘｺﾞﾝｸﾗｽ複製
		/// </summary>
		public Polygons Clone()
		{
			// Only color, width, style and layer carry over to the new collection. Fill, hatching
			// and cross defaults, ExcludedLayers, RestrainChange and event subscribers do not.
			// Each copied polygon goes through Add, so the clone's handlers are attached to the
			// copies rather than to the source polygons.
			Polygons ret = new Polygons(m_Color, m_Width, m_Style, m_Layer);
			for(int i = 0; i < Count; i++)
			{
				PolygonObject source = (PolygonObject)List[i];
				// Visible and Enabled are passed here, unlike Copy, so hidden or disabled polygons
				// stay that way in the clone.
				PolygonObject dest = new PolygonObject(source.Points, source.Name, source.Color, source.Width, source.Style, source.Layer, source.Visible, source.Enabled);
				dest.Tag = source.Tag;
				dest.Locked = source.Locked;
				dest.IsFill = source.IsFill;
				dest.FillColor = source.FillColor;
				dest.IsHatching = source.IsHatching;
				dest.HatchingStyle = source.HatchingStyle;
				dest.HatchingForeColor = source.HatchingForeColor;
				dest.HatchingBackColor = source.HatchingBackColor;
				dest.ShowCrossLine = source.ShowCrossLine;
				dest.CrossColor = source.CrossColor;
				dest.CrossWidth = source.CrossWidth;
				dest.CrossStyle = source.CrossStyle;
				dest.Info = source.Info.Clone();
				ret.Add(dest);
			}
			return ret;
		}

		/// <summary>
		/// List<PolygonObject>クルラスに変換
		/// </summary>
		public System.Collections.Generic.List<PolygonObject> ToList()
		{
			// The new List holds the same PolygonObject instances, so editing an element through
			// it edits this collection's element.
			System.Collections.Generic.List<PolygonObject> ret = new System.Collections.Generic.List<PolygonObject>();
			for (int i = 0; i < Count; i++)
			{
				ret.Add((PolygonObject)List[i]);
			}
			return ret;
		}
		#endregion

		#region DataTableに変換
		/// <summary>
		/// DataTableに変換
		/// </summary>
        /// <param name="isArgb">Argbをする場合はtrue</param>
        public System.Data.DataTable GetProperties(bool isArgb = false)
		{
			// One row per polygon, with columns in the fixed order created below. Color columns
			// are stored as Int32, in the encoding chosen by isArgb.
			System.Data.DataTable table = new System.Data.DataTable("Polygon");
			System.Data.DataColumn column = null;
			try
			{
				column = new System.Data.DataColumn("Index", typeof(System.Int32));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("Id", typeof(System.Int32));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("Name", typeof(System.String));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("Color", typeof(System.Int32));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("LineWidth", typeof(System.Single));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("LineStyle", typeof(System.Drawing.Drawing2D.DashStyle));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("Layer", typeof(System.String));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("Tag", typeof(System.String));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("IsFill", typeof(System.Boolean));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("FillColor", typeof(System.Int32));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("IsHatching", typeof(System.Boolean));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("HatchingStyle", typeof(System.Drawing.Drawing2D.HatchStyle));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("HatchingForeColor", typeof(System.Int32));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("HatchingBackColor", typeof(System.Int32));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("ShowCrossLine", typeof(System.Boolean));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("CrossColor", typeof(System.Int32));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("CrossWidth", typeof(System.Single));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("CrossStyle", typeof(System.Drawing.Drawing2D.DashStyle));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("Locked", typeof(System.Boolean));
				table.Columns.Add(column);

				for(int i = 0; i < Count; i++)
				{
					PolygonObject polygon = this[i];
					// Clears HighLight on every polygon, including those later skipped as
					// excluded, so calling this changes polygon state.
					if(polygon.HighLight) polygon.HighLight = false;

					bool isExcluded = false;
					// A polygon is skipped when its Layer exactly equals any entry of
					// ExcludedLayers; with a null array nothing is skipped.
					if(m_ExcludedLayers != null)
					{
						for(int j = 0; j < m_ExcludedLayers.Length; j++)
						{
							if(polygon.Layer == m_ExcludedLayers[j])
							{
								isExcluded = true;
								break;
							}
						}
					}
					if(!isExcluded)
					{
						System.Data.DataRow row = table.NewRow();
						// Index is the polygon's position in this collection, not the row number,
						// so exclusions leave gaps. With three polygons where index 1 is excluded,
						// the rows carry Index 0 and 2.
						row["Index"] = i;
						row["Id"] = polygon.Id;
						row["Name"] = polygon.Name;
                        if (!isArgb)
                        {
                            // ToWin32 gives a COLORREF-style value with no alpha, while ToArgb
                            // includes alpha. For Color.Red, ToWin32 gives 255 and ToArgb gives
                            // -65536 (0xFFFF0000).
                            row["Color"] = System.Drawing.ColorTranslator.ToWin32(polygon.Color);
                            row["FillColor"] = System.Drawing.ColorTranslator.ToWin32(polygon.FillColor);
                            row["HatchingForeColor"] = System.Drawing.ColorTranslator.ToWin32(polygon.HatchingForeColor);
                            row["HatchingBackColor"] = System.Drawing.ColorTranslator.ToWin32(polygon.HatchingBackColor);
                            row["CrossColor"] = System.Drawing.ColorTranslator.ToWin32(polygon.CrossColor);
                        }
                        else
                        {
                            row["Color"] = polygon.Color.ToArgb();
                            row["FillColor"] = polygon.FillColor.ToArgb();
                            row["HatchingForeColor"] = polygon.HatchingForeColor.ToArgb();
                            row["HatchingBackColor"] = polygon.HatchingBackColor.ToArgb();
                            row["CrossColor"] = polygon.CrossColor.ToArgb();
                        }
						row["LineWidth"] = polygon.Width;
						row["LineStyle"] = polygon.Style;
						row["Layer"] = polygon.Layer;
						row["Tag"] = polygon.Tag;
						row["IsFill"] = polygon.IsFill;
						row["IsHatching"] = polygon.IsHatching;
						row["HatchingStyle"] = polygon.HatchingStyle;
						row["ShowCrossLine"] = polygon.ShowCrossLine;
						row["CrossWidth"] = polygon.CrossWidth;
						row["CrossStyle"] = polygon.CrossStyle;
						row["Locked"] = polygon.Locked;
						table.Rows.Add(row);
					}
				}
				return table;
			}
			catch(System.Exception e)
			{
				// Only the message of the original exception is passed on; its type and stack
				// trace are not carried into ConvertDataTableException.
				throw new ConvertDataTableException(e.Message, m_ClassName);
			}
			finally
			{
				if(column != null) column.Dispose();
			}
		}

		/// <summary>
		/// DataTableに変換
		/// </summary>
		public System.Data.DataTable GetPoints()
		{
			// One row per vertex, keyed by the polygon's list position and the vertex position. A
			// polygon at index 2 with four points gives rows (2,0) to (2,3). ExcludedLayers is not
			// applied here, so every polygon has rows.
			System.Data.DataTable table = new System.Data.DataTable("PolygonPoints");
			System.Data.DataColumn column = null;
			try
			{
				column = new System.Data.DataColumn("Index", typeof(System.Int32));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("PointIndex", typeof(System.Int32));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("X", typeof(System.Single));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("Y", typeof(System.Single));
				table.Columns.Add(column);

				for(int i = 0; i < Count; i++)
				{
					System.Drawing.PointF[] points = this[i].Points;
					for(int j = 0; j < points.Length; j++)
					{						
						System.Data.DataRow row = table.NewRow();
						row["Index"] = i;
						row["PointIndex"] = j;
						row["X"] = points[j].X;
						row["Y"] = points[j].Y;
						table.Rows.Add(row);
					}
				}
				return table;
			}
			catch(System.Exception e)
			{
				throw new ConvertDataTableException(e.Message, m_ClassName);
			}
			finally
			{
				if(column != null) column.Dispose();
			}
		}

		/// <summary>
		/// DataTableに変換
		/// </summary>
		public System.Data.DataTable GetInfo()
		{
			// One row per Info entry, with Key and Value typed as Object. Rows for each polygon
			// follow the Hashtable's enumeration order, which is not defined.
			System.Data.DataTable table = new System.Data.DataTable("PolygonInfo");
			System.Data.DataColumn column = null;
			try
			{
				column = new System.Data.DataColumn("Index", typeof(System.Int32));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("Key", typeof(System.Object));
				table.Columns.Add(column);

				column = new System.Data.DataColumn("Value", typeof(System.Object));
				table.Columns.Add(column);

				for(int i = 0; i < Count; i++)
				{
					System.Collections.Hashtable hashTable = this[i].Info;
					foreach(System.Collections.DictionaryEntry entry in hashTable)
					{
						System.Data.DataRow row = table.NewRow();
						row["Index"] = i;
						row["Key"] = entry.Key;
						row["Value"] = entry.Value;
						table.Rows.Add(row);
					}
				}
				return table;
			}
			catch(System.Exception e)
			{
				throw new ConvertDataTableException(e.Message, m_ClassName);
			}
			finally
			{
				if(column != null) column.Dispose();
			}
		}
		#endregion

		#region 独自ｲﾍﾞﾝﾄ発生
		/// <summary>
		/// BeforeChangeｲﾍﾞﾝﾄ発生
		/// </summary>
		protected virtual void OnBeforeChange()
		{
			// RestrainChange stops the event here, before any subscriber check.
			if(m_RestrainChange) return;

			if(BeforeChange != null) BeforeChange(this, System.EventArgs.Empty);
		}
		
		/// <summary>
		/// Changedｲﾍﾞﾝﾄ発生
		/// </summary>
		protected virtual void OnChanged()
		{
			if(m_RestrainChange) return;

			if(Changed != null) Changed(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// LayerStatusChangedｲﾍﾞﾝﾄ発生
		/// </summary>
		protected virtual void OnLayerStatusChanged()
		{
			// No RestrainChange check here, so visibility changes are reported even while
			// BeforeChange/Changed are suppressed.
			if(LayerStatusChanged != null) LayerStatusChanged(this, System.EventArgs.Empty);
		}
		#endregion
		#region ﾎﾟﾘｺﾞﾝｸﾗｽのｲﾍﾞﾝﾄ処理
		/// <summary>
		/// 変更前ｲﾍﾞﾝﾄ処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BeforeDataChange(object sender, System.EventArgs e)
		{
			// Subscribed in Add; re-raises a contained polygon's BeforeDataChange as this
			// collection's BeforeChange, subject to RestrainChange.
			OnBeforeChange();
		}
		/// <summary>
		/// 変更後ｲﾍﾞﾝﾄ処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DataChanged(object sender, System.EventArgs e)
		{
			// Subscribed in Add; re-raises a contained polygon's DataChanged as this collection's
			// Changed, subject to RestrainChange.
			OnChanged();
		}
		#endregion
	}
}
