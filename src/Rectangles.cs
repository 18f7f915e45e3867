/*
 * Keeps an ordered list of RectangleObject items on CollectionBase, with default drawing settings
 * that the geometry-based Add overloads copy into each rectangle they create, while
 * Add(RectangleObject) stores the given instance unchanged. List edits go through OnBeforeChange
 * and OnChanged. Items added by Add or the index setter have their BeforeDataChange and
 * DataChanged events forwarded into the same pair, so BeforeChange and Changed report both kinds
 * of edit unless RestrainChange is set. The Visible setter and the flag-tracking ShowLayer and
 * HideLayer overloads raise LayerStatusChanged. Searches return new Rectangles that share the
 * found instances, and GetProperties and GetInfo flatten the items into DataTables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;

namespace SYRALIO
{
	/// <summary>
	/// CRectangleの集合クラスです。
	/// </summary>
	public class Rectangles : CollectionBase
	{
		#region 定数

		/// <summary>
		/// Passed as the second argument to every InvalidIndexException and
		/// ConvertDataTableException thrown in this class, and returned by ClassName.
		/// </summary>
		private	const	string	m_ClassName	= "Rectangles";		//クラス名

		#endregion

		#region デフォルトプロパティ

		// ********************************************************
		/// <summary>
		/// 指定位置のCRectangleクラスデータを返します。
		/// </summary>
		// ********************************************************
		public RectangleObject this[int index]
		{
			// Casts the raw CollectionBase entry. An index outside 0..Count-1 throws from the
			// underlying list rather than the InvalidIndexException that Move, Copy and Remove
			// use.
			get
			{
				return (RectangleObject)List[index];
			}

			set
			{
				// OnBeforeChange and OnChanged wrap the replace; the replaced object is unwired
				// from the child change events and the incoming one is wired as in the Add overloads.
				OnBeforeChange();
				RectangleObject old = (RectangleObject)List[index];
				if(old != null)
				{
					old.BeforeDataChange	-= new EventHandler(BeforeDataChange);
					old.DataChanged			-= new EventHandler(DataChanged);
				}
				// Replacing through List keeps the slot, so IndexOf and the Index column of
				// GetProperties report the new rectangle at the same number the old one had.
				List[index] = value;
				if(value != null)
				{
					value.BeforeDataChange	+= new EventHandler(BeforeDataChange);
					value.DataChanged		+= new EventHandler(DataChanged);
				}
				OnChanged();
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定名称の矩形オブジェクトを返します。
		/// </summary>
		// ********************************************************
		public RectangleObject this[string name]
		{
			// Linear scan with exact, case-sensitive ==. The first rectangle in list order with
			// that name wins, so later duplicates are reachable only by index or SearchByName.
			// Returns null when nothing matches, including on an empty collection.
			get
			{
				for(int i = 0; i < Count; ++i)
				{
					if(this[i].Name == name)
						return this[i];
				}

				return null;
			}
			
			// Replaces every rectangle whose name matches, not only the first, and raises nothing
			// when none matches. Each replacement goes through the integer index setter, which
			// raises its own BeforeChange/Changed pair inside the pair raised here, so listeners
			// receive nested notifications for each match.
			set
			{
				for(int i = 0; i < Count; ++i)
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

		#endregion

		#region イベントハンドラ

		/// <summary>
		/// 図形が変更される前に返されます。
		/// </summary>
		public event EventHandler BeforeChange;
		/// <summary>
		/// 図形が変更された後に返されます。
		/// </summary>
		public event EventHandler Changed;
		/// <summary>
		/// 矩形ﾚｲﾔｰ表示状態が変更された後に返されます。
		/// </summary>
		public event EventHandler LayerStatusChanged;

		#endregion

		#region 変数

		/// <summary>
		/// Collection-level defaults. The RectangleF and PointF Add overloads copy these into each
		/// RectangleObject they build, so changing one affects only rectangles added afterwards and
		/// never those already in the list.
		/// </summary>
		private	Color			m_Color				= Color.Black;				//図形描画色
		private	float			m_Width				= 1.0f;						//線の太さ
		private	DashStyle		m_Style				= DashStyle.Solid;			//線の種類
		private	string			m_Layer				= string.Empty;				//ﾚｲﾔｰ
		private	SizeF			m_MaxSize			= new SizeF(99999.0f, 99999.0f);	//最大ｻｲｽﾞ
		private	SizeF			m_MinSize			= new SizeF(0.0f, 0.0f);	//最小ｻｲｽﾞ
		private	bool			m_Visible			= true;						//表示状態はOKか
		private	bool			m_Enabled			= true;						//使用状態はOKか
		private	bool			m_IsFill			= false;					//塗潰すか
		private	Color			m_FillColor			= Color.Black;				//塗つぶし色
		private bool			m_IsHatching		= false;					//ハッチングするか
		private HatchStyle		m_HatchingStyle		= HatchStyle.DarkDownwardDiagonal;		//ハッチングスタイル
		private Color			m_HatchingForeColor	= Color.Black;				//ハッチング前景色
		private Color			m_HatchingBackColor = Color.White;				//ハッチング背景色
		private	bool			m_ShowCrossLine		= false;					//クロス線表示状態(右下がり+右上がり)
		private	bool			m_ShowUpwardLine	= false;					//右上がり線表示状態
		private	bool			m_ShowDownwardLine	= false;					//右下がり線表示状態
		private Color			m_CrossColor		= Color.Black;				//クロス線色
		private	float			m_CrossWidth		= 0.5f;						//クロス線の太さ
		private	DashStyle		m_CrossStyle		= DashStyle.Solid;			//クロス線の種類
		private	bool			m_ShowTestudinal	= false;					//水平線表示状態
		private Color			m_TestudinalColor	= Color.Black;				//水平線色
		private	float			m_TestudinalWidth	= 0.5f;						//水平線の太さ
		private	DashStyle		m_TestudinalStyle	= DashStyle.Solid;			//水平線の種類
		/// <summary>
		/// When true, OnBeforeChange and OnChanged return at once, which silences both list edits
		/// and forwarded item edits. LayerStatusChanged is not affected. Nothing is queued while it
		/// is set, so clearing it again does not replay the skipped notifications.
		/// </summary>
		private	bool			m_RestrainChange	= false;					//変更通知を抑制するか？
		/// <summary>
		/// Layers listed here are left out of the rows GetProperties produces, using exact,
		/// case-sensitive matching. Null means no layer is excluded.
		/// </summary>
		private	string[]		m_ExcludedLayers	= null;						//除外ﾚｲﾔ指定

		#endregion
		
		#region プロパティ

		// ********************************************************
		/// <summary>
		/// ｸﾗｽ名を返します。
		/// </summary>
		// ********************************************************
		public string ClassName
		{
			get{return m_ClassName;}
		}

		// ********************************************************
		/// <summary>
		/// 図形描画色を返したり設定します。
		/// </summary>
		// ********************************************************
		public Color Color
		{
			get{return m_Color;}
			// Setting Color also overwrites CrossColor with the same value. To give cross lines a
			// different colour, set CrossColor after Color.
			set{m_Color = value; m_CrossColor = value;}
		}

		// ********************************************************
		/// <summary>
		/// 線の太さを返したり設定したりします。
		/// </summary>
		// ********************************************************
		public float Width
		{
			get{return m_Width;}
			set{m_Width = value;}
		}

		// ********************************************************
		/// <summary>
		/// 線の種類を返したり設定したりします。
		/// </summary>
		// ********************************************************
		public DashStyle Style
		{
			get{return m_Style;}
			set{m_Style = value;}
		}

		// ********************************************************
		/// <summary>
		/// ｸﾛｽ線を表示するか返したり設定したりします。
		/// </summary>
		// ********************************************************
		public bool ShowCrossLine
		{
			get{return m_ShowCrossLine;}
			set{m_ShowCrossLine = value;}
		}

		// ********************************************************
		/// <summary>
		/// 右上がり線を表示するか返したり設定したりします。
		/// </summary>
		// ********************************************************
		public bool ShowUpwardLine
		{
			get{return m_ShowUpwardLine;}
			set{m_ShowUpwardLine = value;}
		}

		// ********************************************************
		/// <summary>
		/// 右下がり線を表示するか返したり設定したりします。
		/// </summary>
		// ********************************************************
		public bool ShowDownwardLine
		{
			get{return m_ShowDownwardLine;}
			set{m_ShowDownwardLine = value;}
		}

		// ********************************************************
		/// <summary>
		/// ｸﾛｽ線の描画色を返したり設定したりします。
		/// </summary>
		// ********************************************************
		public Color CrossColor
		{
			get{return m_CrossColor;}
			set{m_CrossColor = value;}
		}

		// ********************************************************
		/// <summary>
		/// ｸﾛｽ線の太さを返したり設定したりします。
		/// </summary>
		// ********************************************************
		public float CrossWidth
		{
			get{return m_CrossWidth;}
			set{m_CrossWidth = value;}
		}

		// ********************************************************
		/// <summary>
		/// ｸﾛｽ線の種類を返したり設定したりします。
		/// </summary>
		// ********************************************************
		public DashStyle CrossStyle
		{
			get{return m_CrossStyle;}
			set{m_CrossStyle = value;}
		}

		// ********************************************************
		/// <summary>
		/// 水平線を表示するか返したり設定したりします。
		/// </summary>
		// ********************************************************
		public bool ShowTestudinal
		{
			get{return m_ShowTestudinal;}
			set{m_ShowTestudinal = value;}
		}

		// ********************************************************
		/// <summary>
		/// 水平線の描画色を返したり設定したりします。
		/// </summary>
		// ********************************************************
		public Color TestudinalColor
		{
			get{return m_TestudinalColor;}
			set{m_TestudinalColor = value;}
		}

		// ********************************************************
		/// <summary>
		/// 水平線の太さを返したり設定したりします。
		/// </summary>
		// ********************************************************
		public float TestudinalWidth
		{
			get{return m_TestudinalWidth;}
			set{m_TestudinalWidth = value;}
		}

		// ********************************************************
		/// <summary>
		/// 水平線の種類を返したり設定したりします。
		/// </summary>
		// ********************************************************
		public DashStyle TestudinalStyle
		{
			get{return m_TestudinalStyle;}
			set{m_TestudinalStyle = value;}
		}

		// ********************************************************
		/// <summary>
		/// 塗つぶしするか返したり設定したりします。
		/// </summary>
		// ********************************************************
		public bool IsFill
		{
			get{return m_IsFill;}
			set{m_IsFill = value;}
		}

		// ********************************************************
		/// <summary>
		/// 塗りつぶし色を返したり設定したりします。
		/// </summary>
		// ********************************************************
		public Color FillColor
		{
			get{return m_FillColor;}
			set{m_FillColor = value;}
		}

		// ********************************************************
		/// <summary>
		/// ハッチングされるか返したり設定したりします。
		/// </summary>
		// ********************************************************
		public bool IsHatching
		{
			get{return m_IsHatching;}
			set{m_IsHatching = value;}
		}

		// ********************************************************
		/// <summary>
		/// ハッチングスタイルを返したり設定したりします。
		/// </summary>
		// ********************************************************
		public HatchStyle HatchingStyle
		{
			get{return m_HatchingStyle;}
			set{m_HatchingStyle = value;}
		}

		// ********************************************************
		/// <summary>
		/// ハッチング前景色を返したり設定したりします
		/// HatchBrushのとき有効です
		/// </summary>
		// ********************************************************
		public Color HatchingForeColor
		{
			get{return m_HatchingForeColor;}
			set{m_HatchingForeColor = value;}
		}

		// ********************************************************
		/// <summary>
		/// ハッチング背景色を返したり設定したりします
		/// HatchBrushのとき有効です
		/// </summary>
		// ********************************************************
		public Color HatchingBackColor
		{
			get{return m_HatchingBackColor;}
			set{m_HatchingBackColor = value;}
		}

		// ********************************************************
		/// <summary>
		/// 最大ｻｲｽﾞを返したり設定したりします。
		/// </summary>
		// ********************************************************
		public SizeF MaxSize
		{
			get{return m_MaxSize;}
			set{m_MaxSize = value;}
		}

		// ********************************************************
		/// <summary>
		/// 最小ｻｲｽﾞを返したり設定したりします。
		/// </summary>
		// ********************************************************
		public SizeF MinSize
		{
			get{return m_MinSize;}
			set{m_MinSize = value;}
		}

		// ********************************************************
		/// <summary>
		/// ﾚｲﾔｰを返したり設定したりします。
		/// </summary>
		// ********************************************************
		public string Layer
		{
			get{return m_Layer;}
			set{m_Layer = value;}
		}

		// ********************************************************
		/// <summary>
		/// 表示の有無を返したり設定したりします。
		/// </summary>
		// ********************************************************
		public bool Visible
		{
			get{return m_Visible;}
			// Raises LayerStatusChanged on every assignment, even when the value does not change,
			// and regardless of RestrainChange. It changes only the collection's own flag, not the
			// Visible of any item.
			set{m_Visible = value; OnLayerStatusChanged();}
		}

		// ********************************************************
		/// <summary>
		/// 使用の有無を返したり設定したりします。
		/// </summary>
		// ********************************************************
		public bool Enabled
		{
			get{return m_Enabled;}
			set{m_Enabled = value;}
		}

		// ********************************************************
		/// <summary>
		/// 使用除外指定を返したり設定したりします。
		/// </summary>
		// ********************************************************
		public string[] ExcludedLayers
		{
			get{return m_ExcludedLayers;}
			set{m_ExcludedLayers = value;}
		}

		// ********************************************************
		/// <summary>
		/// 変更通知を抑制するか返したり設定したりします。
		/// </summary>
		// ********************************************************
		public bool RestrainChange
		{
			get{return m_RestrainChange;}
			set{m_RestrainChange = value;}
		}

		#endregion

		#region メソッド

		// ********************************************************
		/// <summary>
		/// ｺﾝｽﾄﾗｸﾀ
		/// </summary>
		// ********************************************************
		public Rectangles()
		{
		}

		// ********************************************************
		/// <summary>
		/// ｺﾝｽﾄﾗｸﾀ
		/// </summary>
		/// <param name="color">矩形の描画色。</param> 
		/// <param name="width">矩形を描画するペンの太さ。</param> 
		/// <param name="style">矩形を描画するペンの種類</param> 
		/// <param name="layer">矩形のもつ層</param> 
		// ********************************************************
		public Rectangles(Color color, float width, DashStyle style, string layer)
		{
			// Writes m_Color directly, so unlike the Color setter it leaves m_CrossColor at its
			// initial black. Fill, hatching and the line overlays keep their field defaults until
			// set through the properties.
			m_Color = color;
			m_Width = width;
			m_Style = style;
			m_Layer = layer;
		}

		// ********************************************************
		/// <summary>
		/// ｺﾝｽﾄﾗｸﾀ
		/// </summary>
		/// <param name="color">矩形の描画色。</param> 
		/// <param name="width">矩形を描画するペンの太さ。</param> 
		/// <param name="style">矩形を描画するペンの種類</param> 
		// ********************************************************
		public Rectangles(Color color, float width, DashStyle style)
		{
			// Same as the four-argument form, except the layer default stays string.Empty.
			// Rectangles created by the short Add overloads therefore land on the empty layer
			// unless Layer is set.
			m_Color = color;
			m_Width = width;
			m_Style = style;
		}

		// ********************************************************
		/// <summary>
		/// 矩形を追加します。
		/// </summary>
		/// <param name="rectangle">矩形。</param>
		// ********************************************************
		public void Add(RectangleObject rectangle)
		{
			// The instance is stored as given, and none of the collection defaults are applied.
			// BeforeChange and Changed fire before the item's own events are wired, so a Changed
			// handler that edits the new item causes no forwarded notification. An instance
			// already held by another Rectangles ends up forwarding its edits to both collections.
			OnBeforeChange();
			List.Add(rectangle);
			OnChanged();

			// ｲﾍﾞﾝﾄﾊﾝﾄﾞﾗの設定
			if(rectangle != null)
			{
				rectangle.BeforeDataChange	+= new EventHandler(BeforeDataChange);
				rectangle.DataChanged		+= new EventHandler(DataChanged);
			}
		}

		// ********************************************************
		/// <summary>
		/// 矩形を追加します。
		/// </summary>
		/// <param name="rectangle">矩形。</param>
		/// <param name="name">名称。</param>
		/// <param name="color">矩形の描画色。</param> 
		/// <param name="width">矩形を描画するペンの太さ。</param> 
		/// <param name="style">矩形を描画するペンの種類。</param> 
		/// <param name="isFill">塗りつぶすか。</param> 
		/// <param name="fillColor">矩形を塗りつぶす色。</param> 
		/// <param name="layer">矩形のもつ層。</param> 
		// ********************************************************
		public void Add(RectangleF rectangle, string name, Color color, float width, DashStyle style, bool isFill, Color fillColor, string layer)
		{
			// Pen, name, layer and fill come from the arguments, while hatching, cross-line and
			// horizontal-line settings come from the collection defaults. Example: with the
			// collection's IsFill true, passing isFill false still gives an unfilled rectangle,
			// but the collection's IsHatching is copied regardless.
			RectangleObject obj = new RectangleObject(rectangle.Location, rectangle.Size, name, color, width, style, isFill, fillColor, layer);

			obj.IsHatching				= m_IsHatching;
			obj.HatchingStyle			= m_HatchingStyle;
			obj.HatchingForeColor		= m_HatchingForeColor;
			obj.HatchingBackColor		= m_HatchingBackColor;

			obj.ShowCrossLine			= m_ShowCrossLine;
			obj.ShowUpwardLine			= m_ShowUpwardLine;
			obj.ShowDownwardLine		= m_ShowDownwardLine;
			obj.CrossColor				= m_CrossColor;
			obj.CrossWidth				= m_CrossWidth;
			obj.CrossStyle				= m_CrossStyle;

			obj.ShowTestudinal			= m_ShowTestudinal;
			obj.TestudinalColor			= m_TestudinalColor;
			obj.TestudinalWidth			= m_TestudinalWidth;
			obj.TestudinalStyle			= m_TestudinalStyle;

			// The property assignments above happen before the events are wired, so they raise
			// nothing on this collection. Only this single BeforeChange/Changed pair announces the
			// addition, and listeners already see the final settings.
			OnBeforeChange();
			List.Add(obj);
			OnChanged();
			
			// ｲﾍﾞﾝﾄﾊﾝﾄﾞﾗの設定
			if(obj != null)
			{
				obj.BeforeDataChange	+= new EventHandler(BeforeDataChange);
				obj.DataChanged			+= new EventHandler(DataChanged);
			}
		}

		// ********************************************************
		/// <summary>
		/// 矩形を追加します
		/// </summary>
		/// <param name="rectangle">矩形</param> 
		/// <param name="name">名前</param>
		/// <param name="color">矩形の描画色</param> 
		/// <param name="width">矩形を描画するペンの太さ</param> 
		/// <param name="style">矩形を描画するペンの種類</param> 
		/// <param name="layer">矩形のもつ層</param> 
		// ********************************************************
		public void Add(RectangleF rectangle, string name, Color color, float width, DashStyle style, string layer)
		{
			// Differs from the previous overload only in taking IsFill and FillColor from the
			// collection instead of from arguments.
			RectangleObject obj = new RectangleObject(rectangle.Location, rectangle.Size, name, color, width, style, layer);

			obj.IsFill					= m_IsFill;
			obj.FillColor				= m_FillColor;
			obj.IsHatching				= m_IsHatching;
			obj.HatchingStyle			= m_HatchingStyle;
			obj.HatchingForeColor		= m_HatchingForeColor;
			obj.HatchingBackColor		= m_HatchingBackColor;

			obj.ShowCrossLine			= m_ShowCrossLine;
			obj.ShowUpwardLine			= m_ShowUpwardLine;
			obj.ShowDownwardLine		= m_ShowDownwardLine;
			obj.CrossColor				= m_CrossColor;
			obj.CrossWidth				= m_CrossWidth;
			obj.CrossStyle				= m_CrossStyle;

			obj.ShowTestudinal			= m_ShowTestudinal;
			obj.TestudinalColor			= m_TestudinalColor;
			obj.TestudinalWidth			= m_TestudinalWidth;
			obj.TestudinalStyle			= m_TestudinalStyle;

			OnBeforeChange();
			List.Add(obj);
			OnChanged();
			
			// ｲﾍﾞﾝﾄﾊﾝﾄﾞﾗの設定
			if(obj != null)
			{
				obj.BeforeDataChange	+= new EventHandler(BeforeDataChange);
				obj.DataChanged			+= new EventHandler(DataChanged);
			}
		}

		// ********************************************************
		/// <summary>
		/// 矩形を追加します
		/// </summary>
		/// <param name="rectangle">矩形</param> 
		/// <param name="name">名前</param>
		// ********************************************************
		public void Add(RectangleF rectangle, string name)
		{
			// Everything except position, size and name comes from the collection: pen colour,
			// width, style and layer via the constructor, and the rest via the assignments below.
			RectangleObject obj = new RectangleObject(rectangle.Location, rectangle.Size, name, m_Color, m_Width, m_Style, m_Layer);

			obj.IsFill					= m_IsFill;
			obj.FillColor				= m_FillColor;
			obj.IsHatching				= m_IsHatching;
			obj.HatchingStyle			= m_HatchingStyle;
			obj.HatchingForeColor		= m_HatchingForeColor;
			obj.HatchingBackColor		= m_HatchingBackColor;

			obj.ShowCrossLine			= m_ShowCrossLine;
			obj.ShowUpwardLine			= m_ShowUpwardLine;
			obj.ShowDownwardLine		= m_ShowDownwardLine;
			obj.CrossColor				= m_CrossColor;
			obj.CrossWidth				= m_CrossWidth;
			obj.CrossStyle				= m_CrossStyle;

			obj.ShowTestudinal			= m_ShowTestudinal;
			obj.TestudinalColor			= m_TestudinalColor;
			obj.TestudinalWidth			= m_TestudinalWidth;
			obj.TestudinalStyle			= m_TestudinalStyle;

			OnBeforeChange();
			List.Add(obj);
			OnChanged();
			
			// ｲﾍﾞﾝﾄﾊﾝﾄﾞﾗの設定
			if(obj != null)
			{
				obj.BeforeDataChange	+= new EventHandler(BeforeDataChange);
				obj.DataChanged			+= new EventHandler(DataChanged);
			}
		}

		// ********************************************************
		/// <summary>
		/// 矩形を追加します
		/// </summary>
		/// <param name="rectangle">矩形</param> 
		// ********************************************************
		public void Add(RectangleF rectangle)
		{
			// Same as Add(RectangleF, string) with an empty name. All rectangles added this way
			// share that name, so this[string.Empty] returns only the first of them.
			RectangleObject obj = new RectangleObject(rectangle.Location, rectangle.Size, string.Empty, m_Color, m_Width, m_Style, m_Layer);

			obj.IsFill					= m_IsFill;
			obj.FillColor				= m_FillColor;
			obj.IsHatching				= m_IsHatching;
			obj.HatchingStyle			= m_HatchingStyle;
			obj.HatchingForeColor		= m_HatchingForeColor;
			obj.HatchingBackColor		= m_HatchingBackColor;

			obj.ShowCrossLine			= m_ShowCrossLine;
			obj.ShowUpwardLine			= m_ShowUpwardLine;
			obj.ShowDownwardLine		= m_ShowDownwardLine;
			obj.CrossColor				= m_CrossColor;
			obj.CrossWidth				= m_CrossWidth;
			obj.CrossStyle				= m_CrossStyle;

			obj.ShowTestudinal			= m_ShowTestudinal;
			obj.TestudinalColor			= m_TestudinalColor;
			obj.TestudinalWidth			= m_TestudinalWidth;
			obj.TestudinalStyle			= m_TestudinalStyle;

			OnBeforeChange();
			List.Add(obj);
			OnChanged();
			
			// ｲﾍﾞﾝﾄﾊﾝﾄﾞﾗの設定
			if(obj != null)
			{
				obj.BeforeDataChange	+= new EventHandler(BeforeDataChange);
				obj.DataChanged			+= new EventHandler(DataChanged);
			}
		}

		// ********************************************************
		/// <summary>
		/// 矩形を追加します
		/// </summary>
		/// <param name="leftTop">左上座標</param> 
		/// <param name="size">矩形のｻｲｽﾞ</param> 
		/// <param name="name">名前</param>
		/// <param name="color">矩形の描画色</param> 
		/// <param name="width">矩形を描画するペンの太さ</param> 
		/// <param name="style">矩形を描画するペンの種類</param> 
		/// <param name="layer">矩形のもつ層</param> 
		// ********************************************************
		public void Add(PointF leftTop, SizeF size, string name, Color color, float width, DashStyle style, string layer)
		{
			// Same split of settings as Add(RectangleF, string, Color, float, DashStyle, string),
			// with position and size given separately. The RectangleF overloads pass
			// rectangle.Location and rectangle.Size to this same constructor.
			RectangleObject obj = new RectangleObject(leftTop, size, name, color, width, style, layer);

			obj.IsFill					= m_IsFill;
			obj.FillColor				= m_FillColor;
			obj.IsHatching				= m_IsHatching;
			obj.HatchingStyle			= m_HatchingStyle;
			obj.HatchingForeColor		= m_HatchingForeColor;
			obj.HatchingBackColor		= m_HatchingBackColor;

			obj.ShowCrossLine			= m_ShowCrossLine;
			obj.ShowUpwardLine			= m_ShowUpwardLine;
			obj.ShowDownwardLine		= m_ShowDownwardLine;
			obj.CrossColor				= m_CrossColor;
			obj.CrossWidth				= m_CrossWidth;
			obj.CrossStyle				= m_CrossStyle;

			obj.ShowTestudinal			= m_ShowTestudinal;
			obj.TestudinalColor			= m_TestudinalColor;
			obj.TestudinalWidth			= m_TestudinalWidth;
			obj.TestudinalStyle			= m_TestudinalStyle;

			OnBeforeChange();
			List.Add(obj);
			OnChanged();
			
			// ｲﾍﾞﾝﾄﾊﾝﾄﾞﾗの設定
			if(obj != null)
			{
				obj.BeforeDataChange	+= new EventHandler(BeforeDataChange);
				obj.DataChanged			+= new EventHandler(DataChanged);
			}
		}

		// ********************************************************
		/// <summary>
		/// 矩形を追加します
		/// </summary>
		/// <param name="leftTop">左上座標</param> 
		/// <param name="size">矩形のｻｲｽﾞ</param> 
		/// <param name="name">名前</param>
		// ********************************************************
		public void Add(PointF leftTop, SizeF size, string name)
		{
			// PointF counterpart of Add(RectangleF, string): pen, layer and all overlay settings
			// come from the collection defaults.
			RectangleObject obj = new RectangleObject(leftTop, size, name, m_Color, m_Width, m_Style, m_Layer);

			obj.IsFill					= m_IsFill;
			obj.FillColor				= m_FillColor;
			obj.IsHatching				= m_IsHatching;
			obj.HatchingStyle			= m_HatchingStyle;
			obj.HatchingForeColor		= m_HatchingForeColor;
			obj.HatchingBackColor		= m_HatchingBackColor;

			obj.ShowCrossLine			= m_ShowCrossLine;
			obj.ShowUpwardLine			= m_ShowUpwardLine;
			obj.ShowDownwardLine		= m_ShowDownwardLine;
			obj.CrossColor				= m_CrossColor;
			obj.CrossWidth				= m_CrossWidth;
			obj.CrossStyle				= m_CrossStyle;

			obj.ShowTestudinal			= m_ShowTestudinal;
			obj.TestudinalColor			= m_TestudinalColor;
			obj.TestudinalWidth			= m_TestudinalWidth;
			obj.TestudinalStyle			= m_TestudinalStyle;

			OnBeforeChange();
			List.Add(obj);
			OnChanged();
			
			// ｲﾍﾞﾝﾄﾊﾝﾄﾞﾗの設定
			if(obj != null)
			{
				obj.BeforeDataChange	+= new EventHandler(BeforeDataChange);
				obj.DataChanged			+= new EventHandler(DataChanged);
			}
		}

		// ********************************************************
		/// <summary>
		/// 矩形を追加します
		/// </summary>
		/// <param name="leftTop">左上座標</param> 
		/// <param name="size">矩形のｻｲｽﾞ</param> 
		// ********************************************************
		public void Add(PointF leftTop, SizeF size)
		{
			// Like the overload above, but the name is string.Empty.
			RectangleObject obj = new RectangleObject(leftTop, size, string.Empty, m_Color, m_Width, m_Style, m_Layer);

			obj.IsFill					= m_IsFill;
			obj.FillColor				= m_FillColor;
			obj.IsHatching				= m_IsHatching;
			obj.HatchingStyle			= m_HatchingStyle;
			obj.HatchingForeColor		= m_HatchingForeColor;
			obj.HatchingBackColor		= m_HatchingBackColor;

			obj.ShowCrossLine			= m_ShowCrossLine;
			obj.ShowUpwardLine			= m_ShowUpwardLine;
			obj.ShowDownwardLine		= m_ShowDownwardLine;
			obj.CrossColor				= m_CrossColor;
			obj.CrossWidth				= m_CrossWidth;
			obj.CrossStyle				= m_CrossStyle;

			obj.ShowTestudinal			= m_ShowTestudinal;
			obj.TestudinalColor			= m_TestudinalColor;
			obj.TestudinalWidth			= m_TestudinalWidth;
			obj.TestudinalStyle			= m_TestudinalStyle;

			OnBeforeChange();
			List.Add(obj);
			OnChanged();
			
			// ｲﾍﾞﾝﾄﾊﾝﾄﾞﾗの設定
			if(obj != null)
			{
				obj.BeforeDataChange	+= new EventHandler(BeforeDataChange);
				obj.DataChanged			+= new EventHandler(DataChanged);
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定した矩形群を集合に追加します。
		/// </summary>
		/// <param name="rectangles">矩形群クラス型配列。</param> 
		// ********************************************************
		public void AddRectangles(Rectangles rectangles)
		{
			// Each source instance goes through Add(RectangleObject), so it is shared, not copied.
			// It stays in the source collection, both collections forward its edits, and one
			// BeforeChange/Changed pair fires per item.
			for(int i = 0; i < rectangles.Count; ++i)
			{
				RectangleObject rect = rectangles[i];
				Add(rect);
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定した矩形群を集合に追加します。
		/// </summary>
		/// <param name="rectangles">矩形群クラス型配列。</param> 
		// ********************************************************
		public void AddRectangles(List<RectangleObject> rectangles)
		{
			// Same as the Rectangles overload. An empty list adds nothing and raises no events.
			for(int i = 0; i < rectangles.Count; ++i)
			{
				RectangleObject rect = rectangles[i];
				Add(rect);
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定した距離だけ矩形を移動します
		/// </summary>
		/// <param name="index">移動する矩形のｲﾝﾃﾞｯｸｽ</param> 
		/// <param name="x">X方向の移動距離</param> 
		/// <param name="y">Y方向の移動距離</param> 
		// ********************************************************
		public void Move(int index, float x, float y)
		{
			// Valid indexes are 0..Count-1, and anything else throws InvalidIndexException before
			// the list is touched. The offset is added to LeftTop while Size is kept: LeftTop (10,
			// 20) with x = 5, y = -3 becomes (15, 17). This method calls neither OnBeforeChange
			// nor OnChanged.
			if(0 <= index && index < Count)
			{
				RectangleObject rectData = (RectangleObject)List[index];
				rectData.LeftTop = new PointF(rectData.LeftTop.X + x, rectData.LeftTop.Y + y);
			}
			else
			{
				throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定した距離だけ矩形を移動します
		/// </summary>
		/// <param name="rect">移動する矩形</param> 
		/// <param name="x">X方向の移動距離</param> 
		/// <param name="y">Y方向の移動距離</param> 
		// ********************************************************
		public void Move(RectangleObject rect, float x, float y)
		{
			// Does not check that rect belongs to this collection, so any RectangleObject can be
			// moved this way. A null rect throws NullReferenceException when LeftTop is read.
			rect.LeftTop = new PointF(rect.LeftTop.X + x, rect.LeftTop.Y + y);
		}

		// ********************************************************
		/// <summary>
		/// すべての矩形を指定した移動量だけ移動させます。
		/// </summary>
		/// <param name="x">X方向の移動距離</param> 
		/// <param name="y">Y方向の移動距離</param> 
		/// <param name="isVisibleOnly">表示状態のみ対象にするか？</param> 
		// ********************************************************
		public void MoveAll(float x, float y, bool isVisibleOnly = false)
		{
			// A zero offset returns before the loop. With isVisibleOnly true, rectangles whose own
			// Visible is false keep their place: x = 2, y = 0 moves a visible rectangle at (0, 0)
			// to (2, 0) and leaves a hidden one at (0, 0).
			if(x == 0.0f && y == 0.0f) return;

			for(int i = 0; i < Count; ++i)
			{
				RectangleObject rectData = (RectangleObject)this[i];

				if(isVisibleOnly == true && rectData.Visible == false) continue;

				rectData.LeftTop = new PointF(rectData.LeftTop.X + x, rectData.LeftTop.Y + y);
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定した距離だけ矩形をｺﾋﾟｰします
		/// </summary>
		/// <param name="index">ｺﾋﾟｰする矩形のｲﾝﾃﾞｯｸｽ</param> 
		/// <param name="x">X方向の移動距離</param> 
		/// <param name="y">Y方向の移動距離</param> 
		// ********************************************************
		public void Copy(int index, float x, float y)
		{
			// An out-of-range index throws InvalidIndexException, as in Move.
			if(0 <= index && index < Count)
			{
				RectangleObject source = (RectangleObject)List[index];
				// The copy sits at the source position plus the offset: source LeftTop (10, 20)
				// with x = 5, y = 5 gives (15, 25). With a zero offset the copy repeats the
				// source's position, size, name and layer, which are the four fields
				// OverlappedIndex() compares.
				PointF leftTop = new PointF(source.LeftTop.X + x, source.LeftTop.Y + y);
				// Visible and Enabled are not among this constructor's arguments, so the copy
				// takes its values for them from the constructor. Tag and Locked are assigned from
				// the source below.
				RectangleObject rectData = new RectangleObject(leftTop, source.Size, source.Name, source.Color, source.Width, source.Style, source.Layer);
				rectData.Tag					= source.Tag;

				rectData.Locked					= source.Locked;
				rectData.IsFill					= source.IsFill;
				rectData.FillColor				= source.FillColor;
				rectData.IsHatching				= source.IsHatching;
				rectData.HatchingStyle			= source.HatchingStyle;
				rectData.HatchingForeColor		= source.HatchingForeColor;
				rectData.HatchingBackColor		= source.HatchingBackColor;

				rectData.ShowCrossLine			= source.ShowCrossLine;
				rectData.ShowUpwardLine			= source.ShowUpwardLine;
				rectData.ShowDownwardLine		= source.ShowDownwardLine;
				rectData.CrossColor				= source.CrossColor;
				rectData.CrossWidth				= source.CrossWidth;
				rectData.CrossStyle				= source.CrossStyle;

				rectData.ShowTestudinal			= source.ShowTestudinal;
				rectData.TestudinalColor		= source.TestudinalColor;
				rectData.TestudinalWidth		= source.TestudinalWidth;
				rectData.TestudinalStyle		= source.TestudinalStyle;
				rectData.Info					= source.Info.Clone();

				// Going through Add wires the copy's change events and raises one
				// BeforeChange/Changed pair. The copy is appended at the end of the list, not
				// placed next to the source.
				Add(rectData);
			}
			else
			{
				throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定した矩形を指定した距離だけずらしてｺﾋﾟｰします
		/// </summary>
		/// <param name="source">ｺﾋﾟｰする矩形</param> 
		/// <param name="x">X方向の移動距離</param> 
		/// <param name="y">Y方向の移動距離</param> 
		// ********************************************************
		public void Copy(RectangleObject source, float x, float y)
		{
			// Makes the same copy as the index overload, but without a range or membership check.
			// source may belong to another collection, and the copy is still appended here. A null
			// source throws NullReferenceException.
			PointF leftTop = new PointF(source.LeftTop.X + x, source.LeftTop.Y + y);
			RectangleObject rectData = new RectangleObject(leftTop, source.Size, source.Name, source.Color, source.Width, source.Style, source.Layer);
			rectData.Tag					= source.Tag;

			rectData.Locked					= source.Locked;
			rectData.IsFill					= source.IsFill;
			rectData.FillColor				= source.FillColor;
			rectData.IsHatching				= source.IsHatching;
			rectData.HatchingStyle			= source.HatchingStyle;
			rectData.HatchingForeColor		= source.HatchingForeColor;
			rectData.HatchingBackColor		= source.HatchingBackColor;

			rectData.ShowCrossLine			= source.ShowCrossLine;
			rectData.ShowUpwardLine			= source.ShowUpwardLine;
			rectData.ShowDownwardLine		= source.ShowDownwardLine;
			rectData.CrossColor				= source.CrossColor;
			rectData.CrossWidth				= source.CrossWidth;
			rectData.CrossStyle				= source.CrossStyle;

			rectData.ShowTestudinal			= source.ShowTestudinal;
			rectData.TestudinalColor		= source.TestudinalColor;
			rectData.TestudinalWidth		= source.TestudinalWidth;
			rectData.TestudinalStyle		= source.TestudinalStyle;
			rectData.Info					= source.Info.Clone();

			Add(rectData);
		}

		// ********************************************************
		/// <summary>
		/// 指定ｲﾝﾃﾞｯｸｽの矩形を削除します
		/// </summary>
		/// <param name="index">削除する矩形のｲﾝﾃﾞｯｸｽ</param> 
		// ********************************************************
		public void Remove(int index)
		{
			// Validates the index like Move, then raises BeforeChange/Changed around RemoveAt.
			// Later items shift down by one, so positions held by callers go stale: removing index
			// 2 of 5 moves the old index 4 to 3.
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

		// ********************************************************
		/// <summary>
		/// 指定した矩形を削除します
		/// </summary>
		/// <param name="rect">削除する矩形</param> 
		// ********************************************************
		public void Remove(RectangleObject rect)
		{
			// A rectangle not in the list is ignored and raises no events. List.Remove drops only
			// the first occurrence, so an instance added twice keeps one entry.
			if(List.Contains(rect))
			{
				OnBeforeChange();
				List.Remove(rect);
				OnChanged();
			}
		}

		// ********************************************************
		/// <summary>
		/// CRectanglesの集合を削除します。
		/// </summary>
		/// <param name="rectangles">削除する矩形のCRectangle型配列。</param>
		// ********************************************************
		public void RemoveRange(Rectangles rectangles)
		{
			// Each item goes through Remove(RectangleObject). Items not present are skipped
			// silently, and every removed item raises its own BeforeChange/Changed pair rather
			// than one pair for the whole batch.
			for(int i = 0; i < rectangles.Count; ++i)
			{
				Remove(rectangles[i]);
			}
		}

		// ********************************************************
		/// <summary>
		/// CRectanglesの集合を削除します。
		/// </summary>
		/// <param name="rectangles">削除する矩形のCRectangle型配列。</param>
		// ********************************************************
		public void RemoveRange(List<RectangleObject> rectangles)
		{
			// Same per-item removal and per-item events as the Rectangles overload.
			for(int i = 0; i < rectangles.Count; ++i)
			{
				Remove(rectangles[i]);
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定したﾚｲﾔｰに含まれる矩形をｸﾘｱします。
		/// </summary>
		/// <param name="layer">矩形群のﾚｲﾔｰを示す文字列型配列。</param> 
		// ********************************************************
		public void Clear(string[] layer)
		{
			// Walks from the end so that removing item j shifts only items already visited. Layer
			// matching is exact and case-sensitive. Example: layers {"A"} on items [A, B, A]
			// removes index 2 and then index 0, leaving [B]. An empty array removes nothing.
			for(int j = List.Count - 1; j >= 0; --j)
			{
				RectangleObject obj = (RectangleObject)List[j];

				for(int i = 0; i < layer.Length; ++i)
				{
					if(obj.Layer == layer[i]) Remove(obj);
				}
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定した矩形が含まれているか調べます。
		/// </summary>
		/// <param name="rect">矩形クラス型配列。</param> 
		// ********************************************************
		public bool Contains(RectangleObject rect)
		{
			// Delegates to the underlying list, which compares each entry with Equals.
			return List.Contains(rect);
		}
		
		// ********************************************************
		/// <summary>
		/// 指定した矩形のｲﾝﾃﾞｯｸｽを返します。
		/// </summary>
		/// <param name="rect">矩形クラス型配列。</param> 
		// ********************************************************
		public int IndexOf(RectangleObject rect)
		{
			// Scans in list order and returns the first position whose item Equals rect. Returns
			// -1 when nothing matches, including on an empty collection.
			for(int i = 0; i < Count; ++i)
			{
				if(this[i].Equals(rect)) return i;
			}

			return -1;
		}

		// ********************************************************
		/// <summary>
		/// 指定したﾚｲﾔｰの最初の矩形のｲﾝﾃﾞｯｸｽを返します。
		/// </summary>
		/// <param name="layer">矩形のﾚｲﾔｰ名。</param> 
		// ********************************************************
		public int IndexOf(string layer)
		{
			// Exact, case-sensitive layer match that returns only the first position. IndexesOf
			// returns all of them.
			for(int i = 0; i < Count; ++i)
			{
				if(this[i].Layer == layer) return i;
			}

			return -1;
		}

		// ********************************************************
		/// <summary>
		/// 指定した矩形のｲﾝﾃﾞｯｸｽのを返します。
		/// </summary>
		/// <param name="layer">矩形のﾚｲﾔｰ名。</param> 
		// ********************************************************
		public int[] IndexesOf(string layer)
		{
			// Collects positions in ascending order. Items on layers [A, B, A] with layer "A" give
			// {0, 2}, and no match gives an empty array, never null.
			List<int> indexes = new List<int>();

			for(int i = 0; i < Count; ++i)
			{
				if(this[i].Layer == layer)
				{
					if(indexes.Contains(i) == false) indexes.Add(i);
				}
			}

			return indexes.ToArray();
		}

		// ********************************************************
		/// <summary>
		/// 指定した矩形のｲﾝﾃﾞｯｸｽのを返します。
		/// </summary>
		/// <param name="layers">矩形のﾚｲﾔｰ名。</param> 
		// ********************************************************
		public int[] IndexesOf(string[] layers)
		{
			List<int> indexes = new List<int>();

			for(int i = 0; i < Count; ++i)
			{
				// layers.Contains is LINQ's Enumerable.Contains over the array, so matching is
				// exact and case-sensitive. Listing a layer twice does not duplicate any index.
				if(layers.Contains(this[i].Layer))
				{
					if(indexes.Contains(i) == false) indexes.Add(i);
				}
			}

			return indexes.ToArray();
		}

		// ********************************************************
		/// <summary>
		/// 指定した矩形群のﾌﾞﾛｯｸを指定した角度だけ回転します
		/// 注＞矩形のｻｲｽﾞは回転できません。
		/// </summary>
		/// <param name="center">回転の中心</param> 
		/// <param name="angle">回転角</param> 
		// ********************************************************
		public void Rotate(PointF center, float angle)
		{
			// A zero angle returns early. Otherwise every rectangle receives the same center and
			// angle, with no filtering by Visible or Locked here, and how each one moves is
			// decided by RectangleObject.Rotate.
			if(angle == 0.0f) return;

			for(int i = 0; i < Count; ++i)
			{
				this[i].Rotate(center, angle);
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定した位置で左右反転させます。
		/// 注＞矩形のｻｲｽﾞは反転できません。
		/// </summary>
		/// <param name="line">反転の中心軸</param> 
		// ********************************************************
		public void Invert(LineObject line)
		{
			// Unlike Rotate there is no early exit. Each rectangle mirrors itself about line
			// through RectangleObject.Invert.
			for(int i = 0; i < Count; ++i)
			{
				this[i].Invert(line);
			}
		}

		// ********************************************************
		/// <summary>
		/// すべての矩形のﾚｲﾔｰの表示状態をＯＮにします
		/// </summary>
		// ********************************************************
		public void ShowLayer()
		{
			// changed becomes true only when the loop body runs. An empty collection therefore
			// raises no LayerStatusChanged, and otherwise the event is raised once after all items
			// are shown.
			bool		changed		= false;

			for(int i = 0; i < Count; ++i)
			{
				RectangleObject obj = (RectangleObject)List[i];
				obj.Visible = true;
				changed		= true;
			}

			if(changed == true) OnLayerStatusChanged();
		}

		// ********************************************************
		/// <summary>
		/// 指定した矩形のﾚｲﾔｰの表示状態をＯＮにします
		/// </summary>
		/// <param name="layers">ﾚｲﾔｰ</param> 
		// ********************************************************
		public void ShowLayer(string[] layers)
		{
			for(int i = 0; i < Count; ++i)
			{
				RectangleObject obj = (RectangleObject)List[i];

				// Matching here is exact and case-sensitive through LINQ Contains. This overload
				// does not call OnLayerStatusChanged itself.
				if(layers.Contains(obj.Layer))
				{
					obj.Visible = true;
				}
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定した矩形のﾚｲﾔｰの表示状態をＯＮにします
		/// </summary>
		/// <param name="layer">ﾚｲﾔｰ</param> 
		// ********************************************************
		public void ShowLayer(string layer, bool partialMatch = false)
		{
			bool		changed		= false;

			// 完全一致
			if(partialMatch == false)
			{
				for(int i = 0; i < Count; ++i)
				{
					RectangleObject obj = (RectangleObject)List[i];

					// Both sides are upper-cased with ToUpper, which uses the current culture, so
					// matching ignores case. A rectangle whose Layer is null throws
					// NullReferenceException here.
					string	objLayer = obj.Layer.ToUpper();
					string	findLayer = layer.ToUpper();

					// Whole-name comparison: "wall" matches layers "WALL" and "Wall" but not
					// "WALL2".
					if(objLayer == findLayer)
					{
						obj.Visible = true;
						changed		= true;
					}
				}
			}

			// 部分一致
			else
			{
				for(int i = 0; i < Count; ++i)
				{
					RectangleObject obj = (RectangleObject)List[i];

					string	objLayer = obj.Layer.ToUpper();
					string	findLayer = layer.ToUpper();

					// Substring test on the upper-cased strings: "wall" matches "OUTER_WALL". An
					// empty layer argument matches every rectangle, because IndexOf of an empty
					// string returns 0.
					if(objLayer.IndexOf(findLayer) != -1)
					{
						obj.Visible = true;
						changed		= true;
					}
				}
			}

			// Raised once after the loop, and only when at least one rectangle matched.
			if(changed == true) OnLayerStatusChanged();
		}

		// ********************************************************
		/// <summary>
		/// すべての矩形のﾚｲﾔｰの表示状態をＯＦＦにします
		/// </summary>
		// ********************************************************
		public void HideLayer()
		{
			// Mirror of ShowLayer(): an empty collection raises no LayerStatusChanged, and
			// otherwise the event is raised once after all items are hidden.
			bool		changed		= false;

			for(int i = 0; i < Count; ++i)
			{
				RectangleObject obj = (RectangleObject)List[i];
				obj.Visible = false;
				changed		= true;
			}

			if(changed == true) OnLayerStatusChanged();
		}

		// ********************************************************
		/// <summary>
		/// 指定した矩形のﾚｲﾔｰの表示状態をＯＦＦにします
		/// </summary>
		/// <param name="layers">ﾚｲﾔｰ</param> 
		// ********************************************************
		public void HideLayer(string[] layers)
		{
			for(int i = 0; i < Count; ++i)
			{
				RectangleObject obj = (RectangleObject)List[i];

				// Exact, case-sensitive match like ShowLayer(string[]), and likewise no
				// OnLayerStatusChanged call here.
				if(layers.Contains(obj.Layer))
				{
					obj.Visible = false;
				}
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定した矩形のﾚｲﾔｰの表示状態をＯＦＦにします
		/// </summary>
		/// <param name="layer">ﾚｲﾔｰ</param> 
		// ********************************************************
		public void HideLayer(string layer, bool partialMatch = false)
		{
			bool		changed		= false;

			// 完全一致
			if(partialMatch == false)
			{
				for(int i = 0; i < Count; ++i)
				{
					RectangleObject obj = (RectangleObject)List[i];

					// Same case-insensitive rules as ShowLayer(string, bool): a whole-name match
					// when partialMatch is false, a substring match otherwise, with an empty
					// argument matching every layer in substring mode.
					string	objLayer = obj.Layer.ToUpper();
					string	findLayer = layer.ToUpper();

					if(objLayer == findLayer)
					{
						obj.Visible = false;
						changed		= true;
					}
				}
			}

			// 部分一致
			else
			{
				for(int i = 0; i < Count; ++i)
				{
					RectangleObject obj = (RectangleObject)List[i];

					string	objLayer = obj.Layer.ToUpper();
					string	findLayer = layer.ToUpper();

					if(objLayer.IndexOf(findLayer) != -1)
					{
						obj.Visible = false;
						changed		= true;
					}
				}
			}

			// Raised once, and only if some rectangle matched.
			if(changed == true) OnLayerStatusChanged();
		}

		// ********************************************************
		/// <summary>
		/// すべての矩形の使用可否を設定します
		/// </summary>
		/// <param name="enabled">使用可否</param> 
		// ********************************************************
		public void SetEnabled(bool enabled)
		{
			// Sets Enabled on each item without raising any collection event. The collection's own
			// Enabled flag is left as it is.
			for(int i = 0; i < Count; ++i)
			{
				RectangleObject obj = (RectangleObject)List[i];
				obj.Enabled = enabled;
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定したﾚｲﾔｰの矩形の使用可否を設定します
		/// </summary>
		/// <param name="layer">ﾚｲﾔｰ</param> 
		/// <param name="enabled">使用可否</param> 
		// ********************************************************
		public void SetEnabled(string layer, bool enabled)
		{
			for(int i = 0; i < Count; ++i)
			{
				RectangleObject obj = (RectangleObject)List[i];
				// An empty layer argument applies to every rectangle. Otherwise the match ignores
				// case through ToUpper: "Grid" matches layers "GRID" and "grid".
				if(layer == string.Empty || obj.Layer.ToUpper() == layer.ToUpper())
					obj.Enabled = enabled;
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定したﾚｲﾔｰの矩形の使用可否を設定します
		/// </summary>
		/// <param name="layers">ﾚｲﾔｰ</param> 
		/// <param name="enabled">使用可否</param> 
		// ********************************************************
		public void SetEnabled(string[] layers, bool enabled)
		{
			for(int i = 0; i < Count; ++i)
			{
				RectangleObject obj = (RectangleObject)List[i];

				// Exact, case-sensitive match, unlike the single-layer overload.
				if(layers.Contains(obj.Layer))
				{
					obj.Enabled = enabled;
				}
			}
		}

		// ********************************************************
		/// <summary>
		/// 描画できないようにﾛｯｸします。
		/// </summary>
		// ********************************************************
		public void Lock()
		{
			// Sets Locked on every item. No collection event is raised by this method.
			for(int i = 0; i < Count; ++i)
			{
				RectangleObject rect = (RectangleObject)List[i];
				rect.Locked = true;
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定したﾚｲﾔｰをﾛｯｸします。
		/// </summary>
		/// <param name="layer">ﾚｲﾔｰ</param> 
		// ********************************************************
		public void Lock(string layer)
		{
			for(int i = 0; i < Count; ++i)
			{
				RectangleObject rect = (RectangleObject)List[i];
				// Case-insensitive whole-name match. Unlike SetEnabled(string, bool), an empty
				// layer here locks only rectangles whose own layer is empty.
				if(rect.Layer.ToUpper() == layer.ToUpper()) rect.Locked = true;
			}
		}

		// ********************************************************
		/// <summary>
		/// 描画できないようにﾛｯｸを解除します。
		/// </summary>
		// ********************************************************
		public void UnLock()
		{
			// Clears Locked on every item, raising no collection event.
			for(int i = 0; i < Count; ++i)
			{
				RectangleObject rect = (RectangleObject)List[i];
				rect.Locked = false;
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定したﾚｲﾔｰのﾛｯｸを解除します。
		/// </summary>
		/// <param name="layer">ﾚｲﾔｰ</param> 
		// ********************************************************
		public void UnLock(string layer)
		{
			for(int i = 0; i < Count; ++i)
			{
				RectangleObject rect = (RectangleObject)List[i];
				// Same case-insensitive whole-name rule as Lock(string).
				if(rect.Layer.ToUpper() == layer.ToUpper()) rect.Locked = false;
			}
		}

		// ********************************************************
		/// <summary>
		/// 指定したIDで図形を検索し、CRectangleを返します。
		/// </summary>
		/// <param name="id">ID</param>
		/// <returns>矩形オブジェクト。見つからなかったときは null</returns>
		// ********************************************************
		public RectangleObject SearchById(int id)
		{
			// Returns the first item in list order whose Id equals id, or null when none does.
			for(int i = 0; i < Count; ++i)
			{
				if(this[i].Id == id) return this[i];
			}

			return null;
		}

		// ********************************************************
		/// <summary>
		/// 指定した図形名で図形を検索し、CRectanglesを返します。
		/// </summary>
		/// <param name="name">矩形名</param>
		/// <returns>矩形配列</returns>
		// ********************************************************
		public Rectangles SearchByName(string name)
		{
			// retRects is built with the parameterless constructor, so its defaults are the field
			// initial values, not this collection's.
			Rectangles retRects = new Rectangles();

			for(int i = 0; i < Count; ++i)
			{
				// The result shares the same RectangleObject instances but does not subscribe to
				// their change events.
				if(this[i].Name == name) retRects.List.Add(this[i]);
			}

			return retRects;
		}


		// ********************************************************
		/// <summary>
		/// 指定した図形名で図形を検索し、CRectanglesを返します。
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="name">矩形名</param>
		/// <returns>矩形配列</returns>
		// ********************************************************
		public Rectangles SearchByName(string[] layer, string name)
		{
			Rectangles retRects = new Rectangles();

			for(int i = 0; i < Count; ++i)
			{
				// Layer and name are both exact, case-sensitive matches, and the result keeps this
				// collection's order.
				if(layer.Contains(this[i].Layer))
				{
					if(this[i].Name == name) retRects.List.Add(this[i]);
				}
			}

			return retRects;
		}

		// ********************************************************
		/// <summary>
		/// 指定した図形名で図形を検索し、インデックスを返します。
		/// </summary>
		/// <param name="name">矩形名</param>
		/// <returns>インデックス。見つからなかったときは-1</returns>
		// ********************************************************
		public int SearchIndexByName(string name)
		{
			// Returns the index of the first exact name match, or -1.
			for(int i = 0; i < Count; ++i)
			{
				if(this[i].Name == name) return i;
			}

			return -1;
		}

		// ********************************************************
		/// <summary>
		/// 指定したﾚｲﾔｰで矩形を検索し、CRectanglesを返します。
		/// </summary>
		/// <param name="layer">矩形群のもつ層</param>
		/// <returns>矩形配列</returns>
		// ********************************************************
		public Rectangles SearchByLayer(string layer)
		{
			// Exact and case-sensitive: unlike ShowLayer(string), no case folding is applied.
			Rectangles retRects = new Rectangles();

			for(int i = 0; i < Count; ++i)
			{
				if(this[i].Layer == layer) retRects.List.Add(this[i]);
			}

			return retRects;
		}

		// ********************************************************
		/// <summary>
		/// 指定したﾚｲﾔｰ群で矩形を検索し、CRectanglesを返します。
		/// </summary>
		/// <param name="layer">矩形群のもつ層</param>
		/// <returns>矩形配列</returns>
		// ********************************************************
		public Rectangles SearchByLayer(string[] layer)
		{
			Rectangles retRects = new Rectangles();

			// Results are grouped in the order of the layer array, not list order: layers {"B",
			// "A"} over items [A, B] return [B, A]. A layer named twice in the array adds its
			// rectangles twice.
			for(int i = 0; i < layer.Length; ++i)
			{
				foreach(RectangleObject found in SearchByLayer(layer[i])) retRects.List.Add(found);
			}

			return retRects;
		}

		// ********************************************************
		/// <summary>
		/// 指定したﾀｸﾞで図形を検索し、CRectanglesを返します。
		/// </summary>
		/// <param name="tag">ﾀｸﾞ</param>
		/// <returns>矩形配列</returns>
		// ********************************************************
		public Rectangles SearchByTag(string tag)
		{
			Rectangles retRects = new Rectangles();

			for(int i = 0; i < Count; ++i)
			{
				// Compared with == against the given string, and the result keeps list order.
				if(this[i].Tag == tag) retRects.List.Add(this[i]);
			}

			return retRects;
		}

		// ********************************************************
		/// <summary>
		/// 指定したﾀｸﾞで図形を検索し、CRectanglesを返します。
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="tag">ﾀｸﾞ</param>
		/// <returns>矩形配列</returns>
		// ********************************************************
		public Rectangles SearchByTag(string[] layer, string tag)
		{
			Rectangles retRects = new Rectangles();

			for(int i = 0; i < Count; ++i)
			{
				if(layer.Contains(this[i].Layer))
				{
					if(this[i].Tag == tag) retRects.List.Add(this[i]);
				}
			}

			return retRects;
		}

		// ********************************************************
		/// <summary>
		/// 指定した情報で矩形を検索し、CRectanglesを返します。
		/// </summary>
		/// <param name="key">矩形情報のキー部</param>
		/// <param name="value">矩形情報のデータ部(""のときはキー部に一致するものを返す)</param>
		/// <returns>矩形配列</returns>
		// ********************************************************
		public Rectangles SearchByInfo(string key, string value)
		{
			Rectangles retObjs = new Rectangles();

			// A non-empty value requires the key to be present and its value's ToString() to equal
			// value exactly: Info["kind"] = 3 matches value "3". An empty value skips the
			// comparison and returns every rectangle that has the key at all.
			if(value != string.Empty)
			{
				for(int i = 0; i < Count; ++i)
				{
					if(this[i].Info.ContainsKey(key) == true)
					{
						if(this[i].Info[key].ToString() == value) retObjs.List.Add(this[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < Count; ++i)
				{
					if(this[i].Info.ContainsKey(key) == true)
					{
						retObjs.List.Add(this[i]);
					}
				}
			}

			return retObjs;
		}

		// ********************************************************
		/// <summary>
		/// 指定した情報で矩形を検索し、CRectanglesを返します。
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="key">矩形情報のキー部</param>
		/// <param name="value">矩形情報のデータ部(""のときはキー部に一致するものを返す)</param>
		/// <returns>矩形配列</returns>
		// ********************************************************
		public Rectangles SearchByInfo(string[] layer, string key, string value)
		{
			Rectangles retObjs = new Rectangles();

			if(value != string.Empty)
			{
				for(int i = 0; i < Count; ++i)
				{
					for(int j = 0; j < layer.Length; ++j)
					{
						// The layer array is scanned for each rectangle, and a rectangle is added
						// once for every array entry equal to its layer.
						if(this[i].Layer == layer[j] && this[i].Info.ContainsKey(key) == true)
						{
							if(this[i].Info[key].ToString() == value) retObjs.List.Add(this[i]);
						}
					}
				}
			}
			else
			{
				for(int i = 0; i < Count; ++i)
				{
					for(int j = 0; j < layer.Length; ++j)
					{
						if(this[i].Layer == layer[j] && this[i].Info.ContainsKey(key) == true)
						{
							retObjs.List.Add(this[i]);
						}
					}
				}
			}

			return retObjs;
		}

		// ********************************************************
		/// <summary>
		/// 指定した直線上にある矩形を検索し、CRectanglesを返します。
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="line">直線クラス</param>
		/// <returns>矩形配列</returns>
		// ********************************************************
		public Rectangles SearchOnLine(string[] layer, LineObject line)
		{
			Rectangles retRects = new Rectangles();

			// 指定直線と重なる矩形を調べます
			for(int i = 0; i < Count; ++i)
			{
				if(layer.Contains(this[i].Layer))
				{
					// Whether a rectangle counts as lying on line is decided by
					// RectangleObject.IsDuplicate. This method only limits the candidates to the
					// listed layers.
					if(this[i].IsDuplicate(line)) retRects.List.Add(this[i]);
				}
			}

			return retRects;
		}

		// ********************************************************
		/// <summary>
		/// 左上座標が指定された値と等しい矩形を探し、CRectangleを返します。見つからなかったときは null。
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="leftTop">左上座標値</param>
		/// <returns>矩形オブジェクト。見つからなかったときは null</returns>
		// ********************************************************
		public RectangleObject SearchByLeftTop(string[] layer, PointF leftTop)
		{
			for(int i = 0; i < Count; ++i)
			{
				for(int j = 0; j < layer.Length; ++j)
				{
					// PointF.Equals compares X and Y exactly with no tolerance, so (10f, 20f) does
					// not match (10.0001f, 20f). The first rectangle in list order on any listed
					// layer is returned.
					if(this[i].Layer == layer[j] && this[i].LeftTop.Equals(leftTop)) return this[i];
				}
			}

			return null;
		}

		// ********************************************************
		/// <summary>
		/// 左上座標が指定された値と等しい矩形を探し、ｲﾝﾃﾞｯｸｽを返します。見つからなかったときは -1。
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="leftTop">左上座標値</param>
		/// <returns>インデックス。見つからなかったときは -1</returns>
		// ********************************************************
		public int SearchIndexByLeftTop(string[] layer, PointF leftTop)
		{
			for(int i = 0; i < Count; ++i)
			{
				for(int j = 0; j < layer.Length; ++j)
				{
					// Returns the list index of the rectangle SearchByLeftTop would return, or -1.
					if(this[i].Layer == layer[j] && this[i].LeftTop.Equals(leftTop)) return i;
				}
			}

			return -1;
		}

		// ********************************************************
		/// <summary>
		/// 右上座標が指定された値と等しい矩形を探し、CRectangleを返します。見つからなかったときは null。
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="rightTop">右上座標値</param>
		/// <returns>矩形オブジェクト。見つからなかったときは null</returns>
		// ********************************************************
		public RectangleObject SearchByRightTop(string[] layer, PointF rightTop)
		{
			for(int i = 0; i < Count; ++i)
			{
				for(int j = 0; j < layer.Length; ++j)
				{
					// Same exact-equality rule as SearchByLeftTop, applied to the RightTop that
					// RectangleObject reports.
					if(this[i].Layer == layer[j] && this[i].RightTop.Equals(rightTop)) return this[i];
				}
			}

			return null;
		}

		// ********************************************************
		/// <summary>
		/// 右上座標が指定された値と等しい矩形を探し、ｲﾝﾃﾞｯｸｽを返します。見つからなかったときは -1。
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="rightTop">右上座標値</param>
		/// <returns>インデックス。見つからなかったときは -1</returns>
		// ********************************************************
		public int SearchIndexByRightTop(string[] layer, PointF rightTop)
		{
			for(int i = 0; i < Count; ++i)
			{
				for(int j = 0; j < layer.Length; ++j)
				{
					// Index form of SearchByRightTop, returning -1 when nothing matches.
					if(this[i].Layer == layer[j] && this[i].RightTop.Equals(rightTop)) return i;
				}
			}

			return -1;
		}

		// ********************************************************
		/// <summary>
		/// 左下座標が指定された値と等しい矩形を探し、CRectangleを返します。見つからなかったときは null。
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="leftBottom">左下座標値</param>
		/// <returns>矩形オブジェクト。見つからなかったときは null</returns>
		// ********************************************************
		public RectangleObject SearchByLeftBottom(string[] layer, PointF leftBottom)
		{
			for(int i = 0; i < Count; ++i)
			{
				for(int j = 0; j < layer.Length; ++j)
				{
					// Exact-equality search on LeftBottom, restricted to the listed layers.
					if(this[i].Layer == layer[j] && this[i].LeftBottom.Equals(leftBottom)) return this[i];
				}
			}

			return null;
		}

		// ********************************************************
		/// <summary>
		/// 左下座標が指定された値と等しい矩形を探し、ｲﾝﾃﾞｯｸｽを返します。見つからなかったときは -1。
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="leftBottom">左下座標値</param>
		/// <returns>インデックス。見つからなかったときは -1</returns>
		// ********************************************************
		public int SearchIndexByLeftBottom(string[] layer, PointF leftBottom)
		{
			for(int i = 0; i < Count; ++i)
			{
				for(int j = 0; j < layer.Length; ++j)
				{
					// Index form of SearchByLeftBottom, returning -1 when nothing matches.
					if(this[i].Layer == layer[j] && this[i].LeftBottom.Equals(leftBottom)) return i;
				}
			}

			return -1;
		}

		// ********************************************************
		/// <summary>
		/// 右下座標が指定された値と等しい矩形を探し、CRectangleを返します。見つからなかったときは null。
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="rightBottom">右下座標値</param>
		/// <returns>矩形オブジェクト。見つからなかったときは null</returns>
		// ********************************************************
		public RectangleObject SearchByRightBottom(string[] layer, PointF rightBottom)
		{
			for(int i = 0; i < Count; ++i)
			{
				for(int j = 0; j < layer.Length; ++j)
				{
					// Exact-equality search on RightBottom, restricted to the listed layers.
					if(this[i].Layer == layer[j] && this[i].RightBottom.Equals(rightBottom)) return this[i];
				}
			}

			return null;
		}

		// ********************************************************
		/// <summary>
		/// 右下座標が指定された値と等しい矩形を探し、ｲﾝﾃﾞｯｸｽを返します。見つからなかったときは -1。
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="rightBottom">右下座標値</param>
		/// <returns>インデックス。見つからなかったときは -1</returns>
		// ********************************************************
		public int SearchIndexByRightBottom(string[] layer, PointF rightBottom)
		{
			for(int i = 0; i < Count; ++i)
			{
				for(int j = 0; j < layer.Length; ++j)
				{
					// Index form of SearchByRightBottom, returning -1 when nothing matches.
					if(this[i].Layer == layer[j] && this[i].RightBottom.Equals(rightBottom)) return i;
				}
			}

			return -1;
		}

		// ********************************************************
		/// <summary>
		/// 左上座標、ｻｲｽﾞ、名前、図形ﾚｲﾔｰ、が同じ矩形が重複しているか調べます。
		/// 見つからなかったときは -1。
		/// </summary>
		/// <returns>重複している矩形のｲﾝﾃﾞｯｸｽ</returns>
		// ********************************************************
		public int OverlappedIndex()
		{
			// Compares every pair i < j once. With fewer than two items the outer loop does not
			// run and -1 is returned. The result is the later index j of the first duplicate pair
			// in i-major order: if items 1 and 4 are identical and nothing else is, it returns 4.
			for(int i = 0; i < Count - 1; ++i)
			{
				for(int j = i + 1; j < Count; ++j)
				{
					// Position and size use exact float equality through the == operators of
					// PointF and SizeF. Name and layer use case-sensitive string ==.
					if(this[i].LeftTop == this[j].LeftTop && this[i].Size == this[j].Size)
					{
						if(this[i].Name == this[j].Name && this[i].Layer == this[j].Layer) return j;
					}
				}
			}

			return -1;
		}

		// ********************************************************
		/// <summary>
		/// 指定した図形ﾚｲﾔｰの矩形が包含しているか調べます。
		/// 見つからなかったときは -1。
		/// </summary>
		/// <param name="layers">図形ﾚｲﾔｰ</param>
		/// <returns>包含している矩形のｲﾝﾃﾞｯｸｽ</returns>
		// ********************************************************
		public int OverlappedIndex(string[] layers)
		{
			// Layers are checked in array order, and only rectangles on the same layer are paired,
			// so a pair spanning two layers is never tested.
			for(int j = 0; j < layers.Length; ++j)
			{
				// 矩形
				string layer = layers[j];

				for(int i = 0; i < Count; ++i)
				{
					RectangleObject	rect = this[i];

					if(rect.Layer == layer)
					{
						for(int k = i + 1; k < Count; ++k)
						{
							RectangleObject	obj = this[k];

							if(obj.Layer == layer)
							{
								// Only the later rectangle's Points are tested against the earlier
								// one with IsInside, and the later index k is returned. Example:
								// items 0 and 1 on one layer, item 0 at (0, 0) with size (10, 10),
								// and item 1 having a point at (5, 5): returns 1 if IsInside
								// accepts that point.
								for(int l = 0; l < obj.Points.Length; ++l)
								{
									if(rect.IsInside(obj.Points[l])) return k;
								}
							}
						}
					}
				}
			}

			return -1;
		}

		// ********************************************************
		/// <summary>
		/// 指定したﾎﾟｲﾝﾄにもっとも近い矩形の辺をすべての矩形から探し LineObject を返します
		/// </summary>
		/// <param name="layer">矩形群のもつ層を示す文字列型配列</param>
		/// <param name="point">検査するﾎﾟｲﾝﾄ</param>
		/// <returns>ﾎﾟｲﾝﾄにもっとも近いCLine</returns>
		// ********************************************************
		public LineObject GetNearSide(string[] layer, PointF point)
		{
			LineObject line = null;
			// Starts at float.MaxValue so that the first side examined always becomes the
			// candidate. With no rectangle on the listed layers, the method returns null.
			float		lineDistance = float.MaxValue;

			for(int i = 0; i < Count; ++i)
			{
				for(int j = 0; j < layer.Length; ++j)
				{
					if(this[i].Layer == layer[j])
					{
						RectangleObject rect = this[i];

						for(int k = 0; k < rect.Side.Length; ++k)
						{
							LineObject sideLine = rect.Side[k];
							float distance = DrawingPanel.GetDistanceFromPtoL(point, sideLine);

							// Strict < keeps the earlier side on a tie, so equal distances favour
							// the lower list index and, within one rectangle, the lower Side
							// index.
							if(distance < lineDistance)
							{
								line = sideLine;
								lineDistance = distance;
							}
						}
					}
				}
			}

			return line;
		}


		// ********************************************************
		/// <summary>
		/// 指定オブジェクトを複写します
		/// </summary>
		/// <returns>複写したｄｎデータ・オブジェクト（ちゃんとデータ内容もコピーされてます）</returns>
		// ********************************************************
		public Rectangles Clone()
		{
			// Pen colour, width, style and layer pass through the constructor, and the defaults
			// assigned below follow. The clone starts with no subscribers to BeforeChange, Changed
			// or LayerStatusChanged.
			Rectangles newObj = new Rectangles(m_Color, m_Width, m_Style, m_Layer);

			newObj.MaxSize					= m_MaxSize;
			newObj.MinSize					= m_MinSize;
			newObj.IsFill					= m_IsFill;
			newObj.FillColor				= m_FillColor;
			newObj.IsHatching				= m_IsHatching;
			newObj.HatchingStyle			= m_HatchingStyle;
			newObj.HatchingForeColor		= m_HatchingForeColor;
			newObj.HatchingBackColor		= m_HatchingBackColor;
			newObj.ShowCrossLine			= m_ShowCrossLine;
			newObj.CrossColor				= m_CrossColor;
			newObj.CrossWidth				= m_CrossWidth;
			newObj.CrossStyle				= m_CrossStyle;

			for(int i = 0; i < Count; ++i)
			{
				RectangleObject orgObj = (RectangleObject)List[i];
				// Each item is rebuilt with the nine-argument constructor, which also carries
				// Visible and Enabled. The clone therefore holds new RectangleObject instances,
				// and moving one of them leaves the original in place.
				RectangleObject data = new RectangleObject(orgObj.LeftTop, orgObj.Size, orgObj.Name, orgObj.Color, orgObj.Width, orgObj.Style, orgObj.Layer, orgObj.Visible, orgObj.Enabled);
				data.Tag					= orgObj.Tag;
				data.Locked					= orgObj.Locked;
				data.IsFill					= orgObj.IsFill;
				data.FillColor				= orgObj.FillColor;
				data.IsHatching				= orgObj.IsHatching;
				data.HatchingStyle			= orgObj.HatchingStyle;
				data.HatchingForeColor		= orgObj.HatchingForeColor;
				data.HatchingBackColor		= orgObj.HatchingBackColor;
				data.ShowCrossLine			= orgObj.ShowCrossLine;
				data.ShowUpwardLine			= orgObj.ShowUpwardLine;
				data.ShowDownwardLine		= orgObj.ShowDownwardLine;
				data.CrossColor				= orgObj.CrossColor;
				data.CrossWidth				= orgObj.CrossWidth;
				data.CrossStyle				= orgObj.CrossStyle;
				data.ShowTestudinal			= orgObj.ShowTestudinal;
				data.TestudinalColor		= orgObj.TestudinalColor;
				data.TestudinalWidth		= orgObj.TestudinalWidth;
				data.TestudinalStyle		= orgObj.TestudinalStyle;
				data.Info					= orgObj.Info.Clone();

				// newObj.Add wires the new items to the clone's own events. The clone has no
				// subscribers yet, so the events raised while filling it reach nobody.
				newObj.Add(data);
			}

			return newObj;
		}

		// ********************************************************
		/// <summary>
		/// Listを返します
		/// </summary>
		/// <returns>Listに格納した矩形群のList</returns>
		// ********************************************************
		public List<RectangleObject> ToList()
		{
			// Returns a new List holding the same instances. Adding or removing entries in it does
			// not change this collection, but editing a RectangleObject through it does.
			List<RectangleObject> rectangles = new List<RectangleObject>();

			for(int i = 0; i < Count; ++i)
			{
				rectangles.Add((RectangleObject)List[i]);
			}

			return rectangles;
		}

		// ********************************************************
		/// <summary>
		/// 保存されている矩形ﾃﾞｰﾀ一覧のDataTableを返します
		/// </summary>
		/// <param name="isArgb">argb形式か</param>
		// ********************************************************
		public DataTable GetProperties(bool isArgb = false)
		{
			// Both branches build the same 29 columns and rows and differ only in how colours are
			// encoded in the int colour columns: Win32 values when isArgb is false, ARGB values
			// when it is true.
			DataTable		dt	= new DataTable("Rectangle");
			DataColumn		dc	= null;

			if(isArgb == false)
			{
				// Dataに型をセットします
				try
				{
					dc = new DataColumn("Index",				typeof(int));				dt.Columns.Add(dc);		//ｲﾝﾃﾞｯｸｽ
					dc = new DataColumn("Id",					typeof(int));				dt.Columns.Add(dc);		//ID
					dc = new DataColumn("X",					typeof(float));				dt.Columns.Add(dc);		//X
					dc = new DataColumn("Y",					typeof(float));				dt.Columns.Add(dc);		//Y
					dc = new DataColumn("Width",				typeof(float));				dt.Columns.Add(dc);		//Width
					dc = new DataColumn("Height",				typeof(float));				dt.Columns.Add(dc);		//Height
					dc = new DataColumn("Name",					typeof(string));			dt.Columns.Add(dc);		//Name
					dc = new DataColumn("Color",				typeof(int));				dt.Columns.Add(dc);		//Color
					dc = new DataColumn("LineWidth",			typeof(float));				dt.Columns.Add(dc);		//LineWidth
					dc = new DataColumn("LineStyle",			typeof(DashStyle));			dt.Columns.Add(dc);		//LineStyle
					dc = new DataColumn("Layer",				typeof(string));			dt.Columns.Add(dc);		//Layer
					dc = new DataColumn("Tag",					typeof(string));			dt.Columns.Add(dc);		//Tag
					dc = new DataColumn("IsFill",				typeof(bool));				dt.Columns.Add(dc);		//IsFill
					dc = new DataColumn("FillColor",			typeof(int));				dt.Columns.Add(dc);		//FillColor
					dc = new DataColumn("IsHatching",			typeof(bool));				dt.Columns.Add(dc);		//IsHatching
					dc = new DataColumn("HatchingStyle",		typeof(HatchStyle));		dt.Columns.Add(dc);		//HatchingStyle
					dc = new DataColumn("HatchingForeColor",	typeof(int));				dt.Columns.Add(dc);		//HatchingForeColor
					dc = new DataColumn("HatchingBackColor",	typeof(int));				dt.Columns.Add(dc);		//HatchingBackColor
					dc = new DataColumn("ShowCrossLine",		typeof(bool));				dt.Columns.Add(dc);		//ShowCrossLine
					dc = new DataColumn("ShowUpwardLine",		typeof(bool));				dt.Columns.Add(dc);		//ShowUpwardLine
					dc = new DataColumn("ShowDownwardLine",		typeof(bool));				dt.Columns.Add(dc);		//ShowDownwardLine
					dc = new DataColumn("CrossColor",			typeof(int));				dt.Columns.Add(dc);		//CrossColor
					dc = new DataColumn("CrossWidth",			typeof(float));				dt.Columns.Add(dc);		//CrossWidth
					dc = new DataColumn("CrossStyle",			typeof(DashStyle));			dt.Columns.Add(dc);		//CrossStyle
					dc = new DataColumn("ShowTestudinal",		typeof(bool));				dt.Columns.Add(dc);		//ShowTestudinal
					dc = new DataColumn("TestudinalColor",		typeof(int));				dt.Columns.Add(dc);		//TestudinalColor
					dc = new DataColumn("TestudinalWidth",		typeof(float));				dt.Columns.Add(dc);		//TestudinalWidth
					dc = new DataColumn("TestudinalStyle",		typeof(DashStyle));			dt.Columns.Add(dc);		//TestudinalStyle
					dc = new DataColumn("Locked",				typeof(bool));				dt.Columns.Add(dc);		//Locked
				
					// 内容の作成
					for(int i = 0; i < Count; ++i)
					{
						// Highlight is cleared on every rectangle before the exclusion check. Even
						// rectangles on excluded layers lose it as a side effect of building the
						// table.
						RectangleObject obj = this[i];

						// ﾊｲﾗｲﾄ表示されていたら解除
						if(obj.HighLight) obj.HighLight = false;

						// 除外ﾚｲﾔ群にあるか
						bool IsExcludedLayer = false;
						if(m_ExcludedLayers != null)
						{
							// Exact, case-sensitive match against ExcludedLayers, and the first
							// hit stops the scan.
							for(int j = 0; j < m_ExcludedLayers.Length; ++j)
							{
								if(obj.Layer == m_ExcludedLayers[j])
								{
									IsExcludedLayer = true;
									break;
								}
							}
						}

						if(IsExcludedLayer == false)
						{
							DataRow	row = dt.NewRow();
							// Index holds the position in this collection, not the row number.
							// With item 1 excluded, the rows carry Index 0, 2, 3 and can be mapped
							// back with this[index].
							row["Index"]				= i;
							row["Id"]					= obj.Id;
							row["X"]					= obj.LeftTop.X;
							row["Y"]					= obj.LeftTop.Y;
							row["Width"]				= obj.Size.Width;
							row["Height"]				= obj.Size.Height;
							row["Name"]					= obj.Name;
							// ToWin32 gives a COLORREF with red in the low byte and no alpha:
							// Color.Red becomes 255 (0x000000FF), and any transparency is lost.
							row["Color"]				= System.Drawing.ColorTranslator.ToWin32(obj.Color);
							row["LineWidth"]			= obj.Width;
							row["LineStyle"]			= obj.Style;
							row["Layer"]				= obj.Layer;
							row["Tag"]					= obj.Tag;
							row["IsFill"]				= obj.IsFill;
							row["FillColor"]			= System.Drawing.ColorTranslator.ToWin32(obj.FillColor);
							row["IsHatching"]			= obj.IsHatching;
							row["HatchingStyle"]		= obj.HatchingStyle;
							row["HatchingForeColor"]	= System.Drawing.ColorTranslator.ToWin32(obj.HatchingForeColor);
							row["HatchingBackColor"]	= System.Drawing.ColorTranslator.ToWin32(obj.HatchingBackColor);
							row["ShowCrossLine"]		= obj.ShowCrossLine;
							row["ShowUpwardLine"]		= obj.ShowUpwardLine;
							row["ShowDownwardLine"]		= obj.ShowDownwardLine;
							row["CrossColor"]			= System.Drawing.ColorTranslator.ToWin32(obj.CrossColor);
							row["CrossWidth"]			= obj.CrossWidth;
							row["CrossStyle"]			= obj.CrossStyle;
							row["ShowTestudinal"]		= obj.ShowTestudinal;
							row["TestudinalColor"]		= System.Drawing.ColorTranslator.ToWin32(obj.TestudinalColor);
							row["TestudinalWidth"]		= obj.TestudinalWidth;
							row["TestudinalStyle"]		= obj.TestudinalStyle;
							row["Locked"]				= obj.Locked;
							dt.Rows.Add(row);
						}
					}

					return dt;
				}
				catch(Exception ex)
				{
					// Any failure while building columns or rows is rethrown as
					// ConvertDataTableException, carrying only the original message and this class
					// name.
					throw new ConvertDataTableException(ex.Message, m_ClassName);
				}
				finally
				{
					if(dc != null)				dc.Dispose();
				}
			}
			else
			{
				// Dataに型をセットします
				try
				{
					dc = new DataColumn("Index",				typeof(int));				dt.Columns.Add(dc);		//ｲﾝﾃﾞｯｸｽ
					dc = new DataColumn("Id",					typeof(int));				dt.Columns.Add(dc);		//ID
					dc = new DataColumn("X",					typeof(float));				dt.Columns.Add(dc);		//X
					dc = new DataColumn("Y",					typeof(float));				dt.Columns.Add(dc);		//Y
					dc = new DataColumn("Width",				typeof(float));				dt.Columns.Add(dc);		//Width
					dc = new DataColumn("Height",				typeof(float));				dt.Columns.Add(dc);		//Height
					dc = new DataColumn("Name",					typeof(string));			dt.Columns.Add(dc);		//Name
					dc = new DataColumn("Color",				typeof(int));				dt.Columns.Add(dc);		//Color
					dc = new DataColumn("LineWidth",			typeof(float));				dt.Columns.Add(dc);		//LineWidth
					dc = new DataColumn("LineStyle",			typeof(DashStyle));			dt.Columns.Add(dc);		//LineStyle
					dc = new DataColumn("Layer",				typeof(string));			dt.Columns.Add(dc);		//Layer
					dc = new DataColumn("Tag",					typeof(string));			dt.Columns.Add(dc);		//Tag
					dc = new DataColumn("IsFill",				typeof(bool));				dt.Columns.Add(dc);		//IsFill
					dc = new DataColumn("FillColor",			typeof(int));				dt.Columns.Add(dc);		//FillColor
					dc = new DataColumn("IsHatching",			typeof(bool));				dt.Columns.Add(dc);		//IsHatching
					dc = new DataColumn("HatchingStyle",		typeof(HatchStyle));		dt.Columns.Add(dc);		//HatchingStyle
					dc = new DataColumn("HatchingForeColor",	typeof(int));				dt.Columns.Add(dc);		//HatchingForeColor
					dc = new DataColumn("HatchingBackColor",	typeof(int));				dt.Columns.Add(dc);		//HatchingBackColor
					dc = new DataColumn("ShowCrossLine",		typeof(bool));				dt.Columns.Add(dc);		//ShowCrossLine
					dc = new DataColumn("ShowUpwardLine",		typeof(bool));				dt.Columns.Add(dc);		//ShowUpwardLine
					dc = new DataColumn("ShowDownwardLine",		typeof(bool));				dt.Columns.Add(dc);		//ShowDownwardLine
					dc = new DataColumn("CrossColor",			typeof(int));				dt.Columns.Add(dc);		//CrossColor
					dc = new DataColumn("CrossWidth",			typeof(float));				dt.Columns.Add(dc);		//CrossWidth
					dc = new DataColumn("CrossStyle",			typeof(DashStyle));			dt.Columns.Add(dc);		//CrossStyle
					dc = new DataColumn("ShowTestudinal",		typeof(bool));				dt.Columns.Add(dc);		//ShowTestudinal
					dc = new DataColumn("TestudinalColor",		typeof(int));				dt.Columns.Add(dc);		//TestudinalColor
					dc = new DataColumn("TestudinalWidth",		typeof(float));				dt.Columns.Add(dc);		//TestudinalWidth
					dc = new DataColumn("TestudinalStyle",		typeof(DashStyle));			dt.Columns.Add(dc);		//TestudinalStyle
					dc = new DataColumn("Locked",				typeof(bool));				dt.Columns.Add(dc);		//Locked
				
					// 内容の作成
					for(int i = 0; i < Count; ++i)
					{
						// Same row building as the Win32 branch, including clearing highlights and
						// skipping excluded layers. Only the colour encoding differs.
						RectangleObject obj = this[i];

						// ﾊｲﾗｲﾄ表示されていたら解除
						if(obj.HighLight) obj.HighLight = false;

						// 除外ﾚｲﾔ群にあるか
						bool IsExcludedLayer = false;
						if(m_ExcludedLayers != null)
						{
							for(int j = 0; j < m_ExcludedLayers.Length; ++j)
							{
								if(obj.Layer == m_ExcludedLayers[j])
								{
									IsExcludedLayer = true;
									break;
								}
							}
						}

						if(IsExcludedLayer == false)
						{
							DataRow	row = dt.NewRow();
							row["Index"]				= i;
							row["Id"]					= obj.Id;
							row["X"]					= obj.LeftTop.X;
							row["Y"]					= obj.LeftTop.Y;
							row["Width"]				= obj.Size.Width;
							row["Height"]				= obj.Size.Height;
							row["Name"]					= obj.Name;
							// The line colour is written through ToArgb in the ARGB branch, like
							// the fill, hatching, cross and horizontal-line colours below.
							row["Color"]				= obj.Color.ToArgb();
							row["LineWidth"]			= obj.Width;
							row["LineStyle"]			= obj.Style;
							row["Layer"]				= obj.Layer;
							row["Tag"]					= obj.Tag;
							row["IsFill"]				= obj.IsFill;
							// ToArgb packs alpha, red, green and blue from the high byte to the
							// low byte: an opaque red fill is stored as 0xFFFF0000, which is
							// -65536 in the int column.
							row["FillColor"]			= obj.FillColor.ToArgb();
							row["IsHatching"]			= obj.IsHatching;
							row["HatchingStyle"]		= obj.HatchingStyle;
							row["HatchingForeColor"]	= obj.HatchingForeColor.ToArgb();
							row["HatchingBackColor"]	= obj.HatchingBackColor.ToArgb();
							row["ShowCrossLine"]		= obj.ShowCrossLine;
							row["ShowUpwardLine"]		= obj.ShowUpwardLine;
							row["ShowDownwardLine"]		= obj.ShowDownwardLine;
							row["CrossColor"]			= obj.CrossColor.ToArgb();
							row["CrossWidth"]			= obj.CrossWidth;
							row["CrossStyle"]			= obj.CrossStyle;
							row["ShowTestudinal"]		= obj.ShowTestudinal;
							row["TestudinalColor"]		= obj.TestudinalColor.ToArgb();
							row["TestudinalWidth"]		= obj.TestudinalWidth;
							row["TestudinalStyle"]		= obj.TestudinalStyle;
							row["Locked"]				= obj.Locked;
							dt.Rows.Add(row);
						}
					}

					return dt;
				}
				catch(Exception ex)
				{
					throw new ConvertDataTableException(ex.Message, m_ClassName);
				}
				finally
				{
					if(dc != null)				dc.Dispose();
				}
			}
		}

		// ********************************************************
		/// <summary>
		/// 保存されている矩形のInfoﾃﾞｰﾀ一覧のDataTableを返します
		/// </summary>
		// ********************************************************
		public DataTable GetInfo()
		{
			// Builds one row per Info entry, with Index linking back to the rectangle's position.
			// Rectangles with an empty Info contribute no rows, and ExcludedLayers is not applied
			// here. Rows for one rectangle follow Hashtable enumeration order, which need not
			// match insertion order.
			DataTable		dt	= new DataTable("RectangleInfo");
			DataColumn		dc	= null;

			// Dataに型をセットします
			try
			{
				dc = new DataColumn("Index",				typeof(int));				dt.Columns.Add(dc);		//ｲﾝﾃﾞｯｸｽ
				// Key and Value columns are typed object, so entries of any type are stored as
				// they are, without conversion to string.
				dc = new DataColumn("Key",					typeof(object));			dt.Columns.Add(dc);		//キー情報
				dc = new DataColumn("Value",				typeof(object));			dt.Columns.Add(dc);		//属性情報

				for(int i = 0; i < Count; ++i)
				{
					Hashtable	hashTable	= this[i].Info;

					foreach(DictionaryEntry entry in hashTable)
					{
						DataRow		row = dt.NewRow();

						row["Index"]		= i;
						row["Key"]			= entry.Key;
						row["Value"]		= entry.Value;
						dt.Rows.Add(row);
					}
				}

				return dt;
			}
			catch(Exception ex)
			{
				throw new ConvertDataTableException(ex.Message, m_ClassName);
			}
			finally
			{
				if(dc != null)				dc.Dispose();
			}
		}

		// ********************************************************
		/// <summary>
		/// 図形が変更される前のｲﾍﾞﾝﾄに通知します。
		/// </summary>
		// ********************************************************
		protected virtual void OnBeforeChange()
		{
			// Returns without raising anything while RestrainChange is set. The null check covers
			// the case where nobody has subscribed.
			if(m_RestrainChange == true) return;

			if(BeforeChange != null) BeforeChange(this, EventArgs.Empty);
		}

		// ********************************************************
		/// <summary>
		/// 図形が変更された後のｲﾍﾞﾝﾄに通知します。
		/// </summary>
		// ********************************************************
		protected virtual void OnChanged()
		{
			// Same RestrainChange gate as OnBeforeChange, applied to the after-change event.
			if(m_RestrainChange == true) return;

			if(Changed != null) Changed(this, EventArgs.Empty);
		}

		// ********************************************************
		/// <summary>
		/// 矩形ﾚｲﾔｰ表示状態が変更された後のｲﾍﾞﾝﾄに通知します。
		/// </summary>
		// ********************************************************
		protected virtual void OnLayerStatusChanged()
		{
			// Not gated by RestrainChange, so layer visibility changes still notify listeners
			// while list and item edits are silenced.
			if(LayerStatusChanged != null) LayerStatusChanged(this, EventArgs.Empty);
		}

		// ********************************************************
		/// <summary>
		/// 矩形が変更される前のｲﾍﾞﾝﾄに通知します。
		/// </summary>
		// ********************************************************
		private void BeforeDataChange(object sender, EventArgs e)
		{
			// Handler attached to each wired item. The sender item is dropped, and listeners
			// receive this collection as sender, so they cannot tell which rectangle is about to
			// change.
			OnBeforeChange();		// 子供からのｲﾍﾞﾝﾄを親に流します
		}

		// ********************************************************
		/// <summary>
		/// 矩形が変更された後のｲﾍﾞﾝﾄに通知します。
		/// </summary>
		// ********************************************************
		private void DataChanged(object sender, EventArgs e)
		{
			// Forwards an item's DataChanged in the same way. RestrainChange applies because the
			// call goes through OnChanged.
			OnChanged();		// 子供からのｲﾍﾞﾝﾄを親に流します
		}

		#endregion
	}
}
