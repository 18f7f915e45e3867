using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace SYRALIO {
    /// <summary>
    /// 円弧(ArcObject)のコレクションクラスです。
    /// </summary>
    public class Arcs : CollectionBase {

        private const string m_ClassName = "Arcs";

        /// <summary>変更前発生イベントです。</summary>
        public event EventHandler BeforeChange;
        /// <summary>変更後発生イベントです。</summary>
        public event EventHandler Changed;
        /// <summary>レイヤー状態変更後発生イベントです。</summary>
        public event EventHandler LayerStatusChanged;

        private Color m_Color = Color.Black;
        private float m_Width = 1.0F;
        private DashStyle m_Style = DashStyle.Solid;
        private string m_Layer = string.Empty;
        private bool m_Visible = true;
        private bool m_Enabled = true;

        private bool m_RestrainChange = false;

        private string[] m_ExcludedLayers = null;

        /// <summary>
        /// CNETライブラリ「Arcs」クラスの新しいインスタンスを初期化します。
        /// </summary>
        public Arcs() : base() {
        }

        /// <summary>
        /// CNETライブラリ「Arcs」クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="color">円弧色</param>
        /// <param name="width">円弧幅</param>
        /// <param name="style">円弧線種</param>
        /// <param name="layer">レイヤー</param>
        public Arcs(Color color, float width, DashStyle style, string layer) : base() {
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
            this.m_Layer = layer;
        }

        /// <summary>
        /// CNETライブラリ「Arcs」クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="color">円弧色</param>
        /// <param name="width">円弧幅</param>
        /// <param name="style">円弧線種</param>
        public Arcs(Color color, float width, DashStyle style) : base() {
            this.m_Color = color;
            this.m_Width = width;
            this.m_Style = style;
        }

        /// <summary>
        /// 指定したインデックスの「ArcObject」を取得・設定します。
        /// </summary>
        public ArcObject this[int index] {
            get {
                return (ArcObject)this.List[index];
            }
            set {
                this.OnBeforeChange();
                this.List[index] = value;
                this.OnChanged();
            }
        }

        /// <summary>
        /// 指定した名称の「ArcObject」を取得・設定します。
        /// </summary>
        public ArcObject this[string name] {
            get {
                for (int i = 0; i < this.Count; i++) {
                    if (this[i].Name == name) return this[i];
                }
                return null;
            }
            set {
                for (int i = 0; i < this.Count; i++) {
                    if (this[i].Name == name) {
                        this.OnBeforeChange();
                        this[i] = value;
                        this.OnChanged();
                    }
                }
            }
        }

        /// <summary>クラス名を取得します。</summary>
        public string ClassName {
            get { return m_ClassName; }
        }

        /// <summary>円弧色を取得・設定します。</summary>
        public Color Color {
            get { return this.m_Color; }
            set { this.m_Color = value; }
        }

        /// <summary>円弧幅を取得・設定します。</summary>
        public float Width {
            get { return this.m_Width; }
            set { this.m_Width = value; }
        }

        /// <summary>円弧線種を取得・設定します。</summary>
        public DashStyle Style {
            get { return this.m_Style; }
            set { this.m_Style = value; }
        }

        /// <summary>レイヤーを取得・設定します。</summary>
        public string Layer {
            get { return this.m_Layer; }
            set { this.m_Layer = value; }
        }

        /// <summary>表示状態を取得・設定します。</summary>
        public bool Visible {
            get { return this.m_Visible; }
            set {
                this.m_Visible = value;
                this.OnLayerStatusChanged();
            }
        }

        /// <summary>処理対象を取得・設定します。</summary>
        public bool Enabled {
            get { return this.m_Enabled; }
            set { this.m_Enabled = value; }
        }

        /// <summary>「ｽﾅｯﾌﾟ・ﾍﾄﾞｯﾄﾞ･ﾀﾞｯｼｭ」に係るﾚｲﾔｰ、ｽﾅｯﾌﾟ対象外のﾚｲﾔｰを取得・設定します。</summary>
        public string[] ExcludedLayers {
            get { return m_ExcludedLayers; }
            set { m_ExcludedLayers = value; }
        }

        /// <summary>
        /// 変更に係る禁止状態を取得・設定します。
        /// </summary>
        public bool RestrainChange {
            get { return this.m_RestrainChange; }
            set { this.m_RestrainChange = value; }
        }

        /// <summary>
        /// 円弧(ArcObject)コレクションの末尾に円弧(ArcObject)を追加します。
        /// </summary>
        /// <param name="arc">円弧オブジェクト</param>
        /// <example>
        /// 円弧(ArcObj)コレクションの末尾に円弧(ArcObject)を追加します。
        /// <code>
        /// ArcObj.Add(Arc);
        /// </code>
        /// </example>
        public void Add(ArcObject arc) {
            this.OnBeforeChange();
            this.List.Add(arc);
            this.OnChanged();
            if (arc != null) {
                arc.BeforeDataChange += new EventHandler(this.BeforeDataChange);
                arc.DataChanged += new EventHandler(this.DataChanged);
            }
        }

        /// <summary>
        /// 円弧(ArcObject)コレクションの末尾に円弧(ArcObject)を追加します。
        /// </summary>
        /// <param name="center">円弧中心座標</param>
        /// <param name="radius">円弧半径</param>
        /// <param name="startAngle">円弧開始角度</param>
        /// <param name="endAngle">円弧終了角度</param>
        /// <param name="name">円弧の名称</param>
        /// <param name="color">円弧色</param>
        /// <param name="width">円弧幅</param>
        /// <param name="style">円弧線種</param>
        /// <param name="layer">レイヤー</param>
        /// <example>
        /// 円弧(ArcObj)コレクションの末尾に円弧(ArcObject)を追加します。
        /// <code>
        /// ArcObj.Add(New PointF(0.0F, 0.0F), 100.0F, 0.0F, 180.0F, "円弧", Color.Black, 0.35F, DashStyle.Solid, "0");
        /// </code>
        /// </example>
        public void Add(PointF center, float radius, float startAngle, float endAngle, string name, Color color, float width, DashStyle style, string layer) {
            ArcObject arc = new ArcObject(center, radius, startAngle, endAngle, name, color, width, style, layer);
            this.OnBeforeChange();
            this.List.Add(arc);
            this.OnChanged();
            if (arc != null) {
                arc.BeforeDataChange += new EventHandler(this.BeforeDataChange);
                arc.DataChanged += new EventHandler(this.DataChanged);
            }
        }

        /// <summary>
        /// 円弧(ArcObject)コレクションの末尾に円弧(ArcObject)を追加します。
        /// </summary>
        /// <param name="center">円弧中心座標</param>
        /// <param name="radius">円弧半径</param>
        /// <param name="startAngle">円弧開始角度</param>
        /// <param name="endAngle">円弧終了角度</param>
        /// <param name="name">円弧の名称</param>
        /// <example>
        /// 円弧(ArcObj)コレクションの末尾に円弧(ArcObject)を追加します。
        /// <code>
        /// ArcObj.Add(New PointF(0.0F, 0.0F), 100.0F, 0.0F, 180.0F, "円弧");
        /// </code>
        /// </example>
        public void Add(PointF center, float radius, float startAngle, float endAngle, string name) {
            ArcObject arc = new ArcObject(center, radius, startAngle, endAngle, name);
            this.OnBeforeChange();
            this.List.Add(arc);
            this.OnChanged();
            if (arc != null) {
                arc.BeforeDataChange += new EventHandler(this.BeforeDataChange);
                arc.DataChanged += new EventHandler(this.DataChanged);
            }
        }

        /// <summary>
        /// 円弧(ArcObject)コレクションの末尾に円弧(ArcObject)を追加します。
        /// </summary>
        /// <param name="center">円弧中心座標</param>
        /// <param name="radius">円弧半径</param>
        /// <param name="startAngle">円弧開始角度</param>
        /// <param name="endAngle">円弧終了角度</param>
        /// <example>
        /// 円弧(ArcObj)コレクションの末尾に円弧(ArcObject)を追加します。
        /// <code>
        /// ArcObj.Add(New PointF(0.0F, 0.0F), 100.0F, 0.0F, 180.0F);
        /// </code>
        /// </example>
        public void Add(PointF center, float radius, float startAngle, float endAngle) {
            ArcObject arc = new ArcObject(center, radius, startAngle, endAngle);
            this.OnBeforeChange();
            this.List.Add(arc);
            this.OnChanged();
            if (arc != null) {
                arc.BeforeDataChange += new EventHandler(this.BeforeDataChange);
                arc.DataChanged += new EventHandler(this.DataChanged);
            }
        }

        /// <summary>
        /// 円弧(ArcObject)コレクションの末尾に円弧(ArcObject)のコレクションを加算します。
        /// </summary>
        /// <param name="arcs">円弧(ArcObject)のコレクション</param>
        public void AddArcs(Arcs arcs) {
            for (int i = 0; i < arcs.Count; i++) {
                ArcObject arc = (ArcObject)arcs[i];
                this.Add(arc);
            }
        }

        /// <summary>
        /// 円弧(ArcObject)コレクションの末尾に円弧(ArcObject)のコレクションを加算します。
        /// </summary>
        /// <param name="arcs">円弧(ArcObject)のコレクション</param>
        public void AddArcs(List<ArcObject> arcs) {
            for (int i = 0; i < arcs.Count; i++) {
                ArcObject arc = (ArcObject)arcs[i];
                this.Add(arc);
            }
        }

        /// <summary>
        /// 指定された円弧(ArcObject)を移動します。
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <example>
        /// 円弧(ArcObj)コレクションの2番目の円弧(ArcObject)を30ﾐﾘ左、40ﾐﾘ下に移動します。
        /// <code>
        /// ArcObj.Move(1, -30, -40);
        /// </code>
        /// </example>
        public void Move(int index, float x, float y) {
            if (0 <= index && index < this.Count) {
                ArcObject arc = (ArcObject)this.List[index];
                arc.Center = new PointF(arc.Center.X + x, arc.Center.Y + y);
                arc.Start = new PointF(arc.Sx + x, arc.Sy + y);
                arc.End = new PointF(arc.Ex + x, arc.Ey + y);
            } else {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// 指定された円弧(ArcObject)を移動します。
        /// </summary>
        /// <param name="arc">円弧(ArcObject)</param>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <example>
        /// 円弧(ArcObject)を30ﾐﾘ左、40ﾐﾘ下に移動します。
        /// <code>
        /// ArcObj.Move(Arc, -30, -40);
        /// </code>
        /// </example>
        public void Move(ArcObject arc, float x, float y) {
            arc.Center = new PointF(arc.Center.X + x, arc.Center.Y + y);
            arc.Start = new PointF(arc.Sx + x, arc.Sy + y);
            arc.End = new PointF(arc.Ex + x, arc.Ey + y);
        }

        /// <summary>
        /// 全ての円弧(ArcObject)を平行移動(母線に対してXY方向に移動)します。
        /// </summary>
        /// <param name="x">移動するX座標</param>
        /// <param name="y">移動するY座標</param>
        /// <param name="isVisibleOnly">「Visible」状態が「真」の図形のみ処理の対象とする場合は「true」、表示されていない図形も対象とする場合は「false」。既定値は「false」。</param>
        /// <example>
        /// 円弧(ArcObj)コレクションの全ての円弧(ArcObject)を30ﾐﾘ左、40ﾐﾘ下に移動します。
        /// <code>
        /// ArcObj.MoveAll(-30, -40);
        /// </code>
        /// </example>
        public void MoveAll(float x, float y, bool isVisibleOnly = false) {
            //数値(X座標、Y座標)に変更がない場合は処理を抜ける
            if (x == 0.0F && y == 0.0F) return;
            for (int i = 0; i < this.Count; i++) {
                ArcObject arc = (ArcObject)this[i];
                if (isVisibleOnly == false || arc.Visible == true) {
                    arc.Center = new PointF(arc.Cx + x, arc.Cy + y);
                    arc.Start = new PointF(arc.Sx + x, arc.Sy + y);
                    arc.End = new PointF(arc.Ex + x, arc.Ey + y);
                }
            }
        }

        /// <summary>
        /// 指定された円弧(ArcObject)を複写します。
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <example>
        /// 円弧(ArcObj)コレクションの2番目の円弧(ArcObject)の複写を30ﾐﾘ左、40ﾐﾘ下にコピーします。
        /// <code>
        /// ArcObj.Copy(1, -30, -40);
        /// </code>
        /// </example>
        public void Copy(int index, float x, float y) {
            if (0 <= index && index < this.Count) {
                //円弧(ArcObject)の複写によるコレクションへの追加
                ArcObject arcS = (ArcObject)this.List[index];
                PointF center = new PointF(arcS.Center.X + x, arcS.Center.Y + y);
                ArcObject arc = new ArcObject(
                    center, arcS.Radius, arcS.StartAngle, arcS.EndAngle,
                    arcS.Name, arcS.Color, arcS.Width, arcS.Style, arcS.Layer
                );
                PointF start = new PointF(arcS.Sx + x, arcS.Sy + y);
                PointF end = new PointF(arcS.Ex + x, arcS.Ey + y);
                arc.Start = start;
                arc.End = end;
                arc.RealWidth = arcS.RealWidth;
                arc.Tag = arcS.Tag;
                arc.Locked = arcS.Locked;
                arc.Info = arcS.Info.Clone();
                this.Add(arc);
            } else {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// 指定された円弧(ArcObject)を複写します。
        /// </summary>
        /// <param name="source">円弧(ArcObject)</param>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <example>
        /// 円弧(ArcObject)の複写を30ﾐﾘ左、40ﾐﾘ下にコピーします。
        /// <code>
        /// ArcObj.Copy(Arc, -30, -40);
        /// </code>
        /// </example>
        public void Copy(ArcObject source, float x, float y) {
            //円弧(ArcObject)の複写によるコレクションへの追加
            PointF center = new PointF(source.Center.X + x, source.Center.Y + y);
            ArcObject arc = new ArcObject(center, source.Radius, source.StartAngle, source.EndAngle,
                source.Name, source.Color, source.Width, source.Style, source.Layer
            );
            PointF start = new PointF(source.Sx + x, source.Sy + y);
            PointF end = new PointF(source.Ex + x, source.Ey + y);
            arc.Start = start;
            arc.End = end;
            arc.RealWidth = source.RealWidth;
            arc.Tag = source.Tag;
            arc.Locked = source.Locked;
            arc.Info = source.Info.Clone();
            this.Add(arc);
        }

        /// <summary>
        /// 指定したインデックスの円弧(ArcObject)を円弧(ArcObject)コレクションから削除します。
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <example>
        /// 円弧(ArcObj)コレクションの先頭から2番目の円弧(ArcObject)をコレクションから削除します。
        /// <code>
        /// ArcObj.Remove(1);
        /// </code>
        /// </example>
        public void Remove(int index) {
            if (0 <= index && index < this.Count) {
                this.OnBeforeChange();
                this.List.RemoveAt(index);
                this.OnChanged();
            } else {
                throw new InvalidIndexException("ｲﾝﾃﾞｯｸｽが無効です。", m_ClassName);
            }
        }

        /// <summary>
        /// 指定された円弧(ArcObject)を円弧(ArcObject)コレクションから削除します。
        /// </summary>
        /// <param name="arc">円弧(ArcObject)</param>
        /// <example>
        /// 円弧(ArcObj)コレクションから円弧(ArcObject)を削除します。
        /// <code>
        /// ArcObj.Remove(Arc);
        /// </code>
        /// </example>
        public void Remove(ArcObject arc) {
            if (this.List.Contains(arc)) {
                this.OnBeforeChange();
                this.List.Remove(arc);
                this.OnChanged();
            }
        }

        /// <summary>
        /// 円弧(ArcObject)コレクションに含まれている指定円弧(ArcObject)のコレクションを全て削除します。
        /// </summary>
        /// <param name="arcs">円弧(ArcObject)のコレクション</param>
        public void RemoveRange(Arcs arcs) {
            for (int i = 0; i < arcs.Count; i++) {
                this.Remove(arcs[i]);
            }
        }

        /// <summary>
        /// 円弧(ArcObject)コレクションに含まれている指定円弧(ArcObject)のコレクションを全て削除します。
        /// </summary>
        /// <param name="arcs">円弧(ArcObject)のコレクション</param>
        public void RemoveRange(List<ArcObject> arcs) {
            for (int i = 0; i < arcs.Count; i++) {
                this.Remove(arcs[i]);
            }
        }

        /// <summary>
        /// 指定されたレイヤーの円弧(ArcObject)を全て削除します。
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        /// <example>
        /// レイヤー「0.1」の円弧(ArcObject)を全て円弧(ArcObject)コレクションから削除します。
        /// <code>
        /// ArcObj.Clear(new string[] { "0.1" });
        /// </code>
        /// </example>
        public void Clear(string[] layer) {
            for (int i = this.List.Count - 1; i >= 0; i--) {
                ArcObject arc = (ArcObject)this.List[i];
                for (int k = 0; k < layer.Length; k++) {
                    if (arc.Layer == layer[k]) this.Remove(arc);
                }
            }
        }

        /// <summary>
        /// 円弧(ArcObject)コレクションの中に指定した円弧(ArcObject)が存在しているか判断します。
        /// </summary>
        /// <param name="arc">円弧(ArcObject)</param>
        /// <returns>円弧(ArcObject)コレクションの中に指定した円弧(ArcObject)が存在する場合は「True」、存在しない場合は「False」</returns>
        /// <example>
        /// 円弧(ArcObject)コレクションの中に円弧(ArcObject)が存在しているか判断します。
        /// <code>
        /// if (ArcObj.Contains(Arc) == true) { 存在している場合 }
        /// </code>
        /// </example>
        public bool Contains(ArcObject arc) {
            return this.List.Contains(arc);
        }

        /// <summary>
        /// 指定した円弧(ArcObject)の円弧(ArcObject)コレクション内でのインデックスを検索します。
        /// </summary>
        /// <param name="arc">円弧(ArcObject)</param>
        /// <returns>円弧(ArcObject)コレクション内で存在するインデックス、存在しない場合は「-1」</returns>
        public int IndexOf(ArcObject arc) {
            for (int i = 0; i < this.Count; i++) {
                if (this[i].Equals(arc)) return i;
            }
            return -1;
        }

        /// <summary>
        /// 指定したレイヤーを検索し、一致する最初のインデックスを取得します。
        /// </summary>
        /// <param name="layer">レイヤー</param>
        /// <returns>円弧(ArcObject)の最初のインデックス、一致しない場合は「-1」</returns>
        public int IndexOf(string layer) {
            for (int i = 0; i < this.Count; i++) {
                if (this[i].Layer == layer) return i;
            }
            return -1;
        }

        /// <summary>
        /// 指定したレイヤーを検索し、一致する全てのインデックスを配列にして取得します。
        /// </summary>
        /// <param name="layer">レイヤー</param>
        /// <returns>円弧(ArcObject)の全てのインデックスの配列</returns>
        public int[] IndexesOf(string layer) {
            List<int> rets = new List<int>();
            for (int i = 0; i < this.Count; i++) {
                if (this[i].Layer == layer) {
                    if (!rets.Contains(i))
                        rets.Add(i);
                }
            }
            return rets.ToArray();
        }

        /// <summary>
        /// 指定したレイヤーを検索し、一致する全てのインデックスを配列にして取得します。
        /// </summary>
        /// <param name="layers">検索対象のレイヤー</param>
        /// <returns>円弧(ArcObject)の全てのインデックスの配列</returns>
        public int[] IndexesOf(string[] layers) {
            List<int> rets = new List<int>();
            for (int i = 0; i < this.Count; i++) {
                if (layers.Contains(this[i].Layer)) {
                    if (!rets.Contains(i))
                        rets.Add(i);
                }
            }
            return rets.ToArray();
        }

        /// <summary>
        /// 全ての円弧(ArcObject)を回転します。
        /// </summary>
        /// <param name="center">中心座標</param>
        /// <param name="angle">回転角度</param>
        /// <example>
        /// 円弧(ArcObject)コレクションの中の全ての円弧(ArcObject)を「0,0」を中心に「90°」回転します。
        /// <code>
        /// ArcObj.Rotate(new PointF(0.0F, 0.0F), 90.0F);
        /// </code>
        /// </example>
        public void Rotate(PointF center, float angle) {
            if (angle == 0.0F) return;
            for (int i = 0; i < this.Count; i++) {
                this[i].Rotate(center, angle);
            }
        }

        /// <summary>
        /// 指定された直線に対して反転します。
        /// </summary>
        /// <param name="line">指定直線</param>
        /// <example>
        /// 円弧(ArcObject)コレクションの中の全ての円弧(ArcObject)を直線「Line」に対して反転します。
        /// <code>
        /// ArcObj.Invert(Line);
        /// </code>
        /// </example>
        public void Invert(LineObject line) {
            for (int i = 0; i < this.Count; i++) {
                this[i].Invert(line);
            }
        }

        /// <summary>
        /// 全てのレイヤーを可視状態にします。
        /// </summary>
        public void ShowLayer() {
            bool isChanged = false;
            for (int i = 0; i < this.Count; i++) {
                ArcObject arc = (ArcObject)this.List[i];
                arc.Visible = true;
                isChanged = true;
            }
            if (isChanged) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 指定されたレイヤーを可視状態にします。
        /// </summary>
        /// <param name="layers">レイヤー名コレクション</param>
        public void ShowLayer(string[] layers) {
            for (int i = 0; i < this.Count; i++) {
                ArcObject arc = (ArcObject)this.List[i];
                if (layers.Contains(arc.Layer)) {
                    arc.Visible = true;
                }
            }
        }

        /// <summary>
        /// 指定されたレイヤーを可視状態にします。
        /// </summary>
        /// <param name="layer">レイヤー名または部分レイヤー名</param>
        /// <param name="partialMatch">部分一致する場合は「True」、それ以外は「False」。既定値は「False」。</param>
        public void ShowLayer(string layer, bool partialMatch = false) {
            bool isChanged = false;
            if (partialMatch == false) {
                for (int i = 0; i < this.Count; i++) {
                    ArcObject arc = (ArcObject)this.List[i];
                    if (arc.Layer.ToUpper() == layer.ToUpper()) {
                        arc.Visible = true;
                        isChanged = true;
                    }
                }
            } else {
                for (int i = 0; i < this.Count; i++) {
                    ArcObject arc = (ArcObject)this.List[i];
                    if (arc.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1) {
                        arc.Visible = true;
                        isChanged = true;
                    }
                }
            }
            if (isChanged) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 全てのレイヤーを非表示状態にします。
        /// </summary>
        public void HideLayer() {
            bool isChanged = false;
            for (int i = 0; i < this.Count; i++) {
                ArcObject arc = (ArcObject)this.List[i];
                arc.Visible = false;
                isChanged = true;
            }
            if (isChanged) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 指定されたレイヤーを非表示状態にします。
        /// </summary>
        /// <param name="layers">レイヤー名コレクション</param>
        public void HideLayer(string[] layers) {
            for (int i = 0; i < this.Count; i++) {
                ArcObject arc = (ArcObject)this.List[i];
                if (layers.Contains(arc.Layer)) {
                    arc.Visible = false;
                }
            }
        }

        /// <summary>
        /// 指定されたレイヤーを非表示状態にします。
        /// </summary>
        /// <param name="layer">レイヤー名または部分レイヤー名</param>
        /// <param name="partialMatch">部分一致する場合は「True」、それ以外は「False」。既定値は「False」。</param>
        public void HideLayer(string layer, bool partialMatch = false) {
            bool isChanged = false;
            if (partialMatch == false) {
                for (int i = 0; i < this.Count; i++) {
                    ArcObject arc = (ArcObject)this.List[i];
                    if (arc.Layer.ToUpper() == layer.ToUpper()) {
                        arc.Visible = false;
                        isChanged = true;
                    }
                }
            } else {
                for (int i = 0; i < this.Count; i++) {
                    ArcObject arc = (ArcObject)this.List[i];
                    if (arc.Layer.ToUpper().IndexOf(layer.ToUpper()) != -1) {
                        arc.Visible = false;
                        isChanged = true;
                    }
                }
            }
            if (isChanged) this.OnLayerStatusChanged();
        }

        /// <summary>
        /// 全ての円弧(ArcObject)の処理対象状態を指定状態にします。
        /// </summary>
        /// <param name="enabled">「﻿処理対象﻿.Enabled﻿」が「有効」状態の場合は「true」、「無効」状態の場合は「false」</param>
        public void SetEnabled(bool enabled) {
            for (int i = 0; i < this.Count; i++) {
                ArcObject arc = (ArcObject)this.List[i];
                arc.Enabled = enabled;
            }
        }

        /// <summary>
        /// 指定されたレイヤーに属する図形状態(「Enabled」)を指定状態にします。
        /// </summary>
        /// <param name="layer">レイヤー名。「String.Empty」を指定すると無条件で処理対象となります。</param>
        /// <param name="enabled">「﻿処理対象﻿.Enabled﻿」が「有効」状態の場合は「true」、「無効」状態の場合は「false」</param>
        public void SetEnabled(string layer, bool enabled) {
            for (int i = 0; i < this.Count; i++) {
                ArcObject arc = (ArcObject)this.List[i];
                if (layer == string.Empty || arc.Layer.ToUpper() == layer.ToUpper()) arc.Enabled = enabled;
            }
        }

        /// <summary>
        /// 指定されたレイヤーに属する図形状態(「Enabled」)を指定状態にします。
        /// </summary>
        /// <param name="layers">レイヤー名コレクション</param>
        /// <param name="enabled">「﻿処理対象﻿.Enabled﻿」が「有効」状態の場合は「true」、「無効」状態の場合は「false」</param>
        public void SetEnabled(string[] layers, bool enabled) {
            for (int i = 0; i < this.Count; i++) {
                ArcObject arc = (ArcObject)this.List[i];
                if (layers.Contains(arc.Layer)) {
                    arc.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// 全ての円弧(ArcObject)を変更しないようにする
        /// </summary>
        public void Lock() {
            for (int i = 0; i < this.Count; i++) {
                ArcObject arc = (ArcObject)this.List[i];
                arc.Locked = true;
            }
        }

        /// <summary>
        /// 指定されたレイヤーに属する円弧(ArcObject)を変更しないようにする
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        public void Lock(string layer) {
            for (int i = 0; i < this.Count; i++) {
                ArcObject arc = (ArcObject)this.List[i];
                if (arc.Layer.ToUpper() == layer.ToUpper()) arc.Locked = true;
            }
        }

        /// <summary>
        /// 全ての円弧(ArcObject)を変更するようにする
        /// </summary>
        public void UnLock() {
            for (int i = 0; i < this.Count; i++) {
                ArcObject arc = (ArcObject)this.List[i];
                arc.Locked = false;
            }
        }

        /// <summary>
        /// 指定されたレイヤーに属する円弧(ArcObject)を変更するようにする
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        public void UnLock(string layer) {
            for (int i = 0; i < this.Count; i++) {
                ArcObject arc = (ArcObject)this.List[i];
                if (arc.Layer.ToUpper() == layer.ToUpper()) arc.Locked = false;
            }
        }

        /// <summary>
        /// 指定されたIDに一致する円弧(ArcObject)を返します。
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>
        /// 指定されたIDに一致する円弧(ArcObject)
        /// </returns>
        public ArcObject SearchById(int id) {
            for (int i = 0; i < this.Count; i++) {
                if (this[i].Id == id) return this[i];
            }
            return null;
        }

        /// <summary>
        /// 検索パターンに一致する円弧(ArcObject)を検索してコレクションで返します。
        /// </summary>
        /// <param name="name">検索パターン</param>
        /// <returns>
        /// 検索パターンに一致する円弧(ArcObject)のコレクション
        /// </returns>
        /// <example>
        /// 名称「Mold」の円弧(ArcObject)のコレクションを抽出します。
        /// <code>
        /// Dim Arcs As New Arcs();
        /// Arcs = ArcObj.SearchByName("Mold");
        /// </code>
        /// </example>
        public Arcs SearchByName(string name) {
            Arcs arcs = new Arcs();
            for (int i = 0; i < this.Count; i++) {
                if (this[i].Name == name) arcs.List.Add(this[i]);
            }
            return arcs;
        }

        /// <summary>
        /// 検索パターンに一致する円弧(ArcObject)を検索してコレクションで返します。
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        /// <param name="name">検索パターン</param>
        /// <returns>
        /// 検索パターンに一致する円弧(ArcObject)のコレクション
        /// </returns>
        /// <example>
        /// レイヤー「0.1」の名称「Mold」の円弧(ArcObject)のコレクションを抽出します。
        /// <code>
        /// Dim Arcs As New Arcs();
        /// Arcs = ArcObj.SearchByName(new string[] { "0.1" }, "Mold");
        /// </code>
        /// </example>
        public Arcs SearchByName(string[] layer, string name) {
            Arcs arcs = new Arcs();
            for (int i = 0; i < this.Count; i++) {
                if (layer.Contains(this[i].Layer)) {
                    if (this[i].Name == name) arcs.List.Add(this[i]);
                }
            }
            return arcs;
        }

        /// <summary>
        /// 検索パターンに一致する円弧(ArcObject)を検索してコレクションで返します。
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        /// <returns>
        /// 検索パターンに一致する円弧(ArcObject)のコレクション
        /// </returns>
        /// <example>
        /// レイヤー「0.1」の円弧(ArcObject)のコレクションを抽出します。
        /// <code>
        /// Dim Arcs As New Arcs();
        /// Arcs = ArcObj.SearchByLayer("0.1");
        /// </code>
        /// </example>
        public Arcs SearchByLayer(string layer) {
            Arcs arcs = new Arcs();
            for (int i = 0; i < this.Count; i++) {
                if (this[i].Layer == layer) arcs.List.Add(this[i]);
            }
            return arcs;
        }

        /// <summary>
        /// 検索パターンに一致する円弧(ArcObject)を検索してコレクションで返します。
        /// </summary>
        /// <param name="layers">レイヤー名コレクション</param>
        /// <returns>
        /// 検索パターンに一致する円弧(ArcObject)のコレクション
        /// </returns>
        /// <example>
        /// レイヤー「0.1」の円弧(ArcObject)のコレクションを抽出します。
        /// <code>
        /// Dim Arcs As New Arcs();
        /// Arcs = ArcObj.SearchByLayer(new string[] { "0.1" });
        /// </code>
        /// </example>
        public Arcs SearchByLayer(string[] layers) {
            Arcs arcs = new Arcs();
            for (int i = 0; i < layers.Length; i++) {
                foreach (ArcObject found in this.SearchByLayer(layers[i])) arcs.List.Add(found);
            }
            return arcs;
        }

        /// <summary>
        /// 検索パターンに一致する円弧(ArcObject)を検索してコレクションで返します。
        /// </summary>
        /// <param name="tag">タグ名称</param>
        /// <returns>
        /// 検索パターンに一致する円弧(ArcObject)のコレクション
        /// </returns>
        /// <example>
        /// タグ「Mold」の円弧(ArcObject)のコレクションを抽出します。
        /// <code>
        /// Dim Arcs As New Arcs();
        /// Arcs = ArcObj.SearchByTag("Mold");
        /// </code>
        /// </example>
        public Arcs SearchByTag(string tag) {
            Arcs arcs = new Arcs();
            for (int i = 0; i < this.Count; i++) {
                if (this[i].Tag == tag) arcs.List.Add(this[i]);
            }
            return arcs;
        }

        /// <summary>
        /// 検索パターンに一致する円弧(ArcObject)を検索してコレクションで返します。
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        /// <param name="tag">タグ名称</param>
        /// <returns>
        /// 検索パターンに一致する円弧(ArcObject)のコレクション
        /// </returns>
        /// <example>
        /// レイヤー「0.1」のタグ「Mold」の円弧(ArcObject)のコレクションを抽出します。
        /// <code>
        /// Dim Arcs As New Arcs();
        /// Arcs = ArcObj.SearchByTag(new string[] { "0.1" }, "Mold");
        /// </code>
        /// </example>
        public Arcs SearchByTag(string[] layer, string tag) {
            Arcs arcs = new Arcs();
            for (int i = 0; i < this.Count; i++) {
                if (layer.Contains(this[i].Layer)) {
                    if (this[i].Tag == tag) arcs.List.Add(this[i]);
                }
            }
            return arcs;
        }

        /// <summary>
        /// 検索パターンに一致する円弧(ArcObject)を検索してコレクションで返します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="value">値。「String.Empty」を指定した場合はキーを持つ全てを対象とする。</param>
        /// <returns>
        /// 検索パターンに一致する円弧(ArcObject)のコレクション
        /// </returns>
        /// <example>
        /// キー「Kind」の値が「Mold」の円弧(ArcObject)のコレクションを抽出します。
        /// <code>
        /// Dim Arcs As New Arcs();
        /// Arcs = ArcObj.SearchByInfo("Kind", "Mold");
        /// </code>
        /// </example>
        public Arcs SearchByInfo(string key, string value) {
            Arcs arcs = new Arcs();
            if (value != string.Empty) {
                for (int i = 0; i < this.Count; i++) {
                    if (this[i].Info.ContainsKey(key)) {
                        if (this[i].Info[key].ToString() == value) arcs.List.Add(this[i]);
                    }
                }
            } else {
                for (int i = 0; i < this.Count; i++) {
                    if (this[i].Info.ContainsKey(key)) {
                        arcs.List.Add(this[i]);
                    }
                }
            }
            return arcs;
        }

        /// <summary>
        /// 検索パターンに一致する円弧(ArcObject)を検索してコレクションで返します。
        /// </summary>
        /// <param name="layer">レイヤー名</param>
        /// <param name="key">キー</param>
        /// <param name="value">値。「String.Empty」を指定した場合はキーを持つ全てを対象とする。</param>
        /// <returns>
        /// 検索パターンに一致する円弧(ArcObject)のコレクション
        /// </returns>
        /// <example>
        /// レイヤー「0.1」のキー「Kind」の値が「Mold」の円弧(ArcObject)のコレクションを抽出します。
        /// <code>
        /// Dim Arcs As New Arcs();
        /// Arcs = ArcObj.SearchByInfo(new string[] { "0.1" }, "Kind", "Mold");
        /// </code>
        /// </example>
        public Arcs SearchByInfo(string[] layer, string key, string value) {
            Arcs arcs = new Arcs();
            if (value != string.Empty) {
                for (int i = 0; i < this.Count; i++) {
                    if (layer.Contains(this[i].Layer)) {
                        if (this[i].Info.ContainsKey(key)) {
                            if (this[i].Info[key].ToString() == value) arcs.List.Add(this[i]);
                        }
                    }
                }
            } else {
                for (int i = 0; i < this.Count; i++) {
                    if (layer.Contains(this[i].Layer)) {
                        if (this[i].Info.ContainsKey(key)) {
                            arcs.List.Add(this[i]);
                        }
                    }
                }
            }
            return arcs;
        }

        /// <summary>
        /// 指定した端点を持つ最初の円弧(ArcObject)を検索して返します。
        /// </summary>
        /// <param name="point">端点座標</param>
        /// <returns>
        /// 検索パターンに一致する最初の円弧(ArcObject)
        /// </returns>
        /// <example>
        /// 端点「-30,-40」を持つ円弧(ArcObject)を抽出します。
        /// <code>
        /// Dim Arc As New ArcObject();
        /// Arc = ArcObj.SearchByEnd(New PointF(-30, -40));
        /// </code>
        /// </example>
        public ArcObject SearchByEnd(PointF point) {
            for (int i = 0; i < this.Count; i++) {
                if (this[i].Start.Equals(point) || this[i].End.Equals(point)) return this[i];
            }
            return null;
        }

        /// <summary>
        /// 指定したレイヤーの中で指定した端点を持つ最初の円弧(ArcObject)を検索して返します。
        /// </summary>
        /// <param name="layer">レイヤー名(複数)。</param>
        /// <param name="point">端点座標</param>
        /// <returns>
        /// 検索パターンに一致する最初の円弧(ArcObject)
        /// </returns>
        /// <example>
        /// レイヤー「0.1」の中で端点「-30,-40」を持つ円弧(ArcObject)を抽出します。
        /// <code>
        /// Dim Arc As New ArcObject();
        /// Arc = ArcObj.SearchByEnd(new string[] { "0.1" }, New PointF(-30, -40));
        /// </code>
        /// </example>
        public ArcObject SearchByEnd(string[] layer, PointF point) {
            for (int i = 0; i < this.Count; i++) {
                if (layer.Contains(this[i].Layer)) {
                    if (this[i].Start.Equals(point) || this[i].End.Equals(point)) return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したレイヤーの中で指定した端点を持つ最初の円弧(ArcObject)を検索して返します。
        /// </summary>
        /// <param name="layer">レイヤー名(複数)。</param>
        /// <param name="point">端点座標</param>
        /// <param name="excludedArc">除外する円弧(ArcObject)</param>
        /// <returns>
        /// 検索パターンに一致する最初の円弧(ArcObject)
        /// </returns>
        /// <example>
        /// レイヤー「0.1」の中で「Arc」を除いて端点「-30,-40」を持つ円弧(ArcObject)を抽出します。
        /// <code>
        /// Dim Arc2 As New ArcObject();
        /// Arc2 = ArcObj.SearchByEnd(new string[] { "0.1" }, New PointF(-30, -40), Arc);
        /// </code>
        /// </example>
        public ArcObject SearchByEnd(string[] layer, PointF point, ArcObject excludedArc) {
            for (int i = 0; i < Count; i++) {
                for (int j = 0; j < layer.Length; j++) {
                    if (this[i].Layer == layer[j] && !this[i].Equals(excludedArc)) {
                        if (this[i].Start.Equals(point) || this[i].End.Equals(point)) return this[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 現在のインスタンスの複製を返します。
        /// </summary>
        /// <returns>
        /// 現在のインスタンスの複製
        /// </returns>
        public Arcs Clone() {
            Arcs arcs = new Arcs(m_Color, m_Width, m_Style, m_Layer);
            for (int i = 0; i < this.Count; i++) {
                ArcObject arcS = (ArcObject)this.List[i];
                ArcObject arc = new ArcObject(
                    arcS.Center, arcS.Radius, arcS.StartAngle, arcS.EndAngle,
                    arcS.Name, arcS.Color, arcS.Width, arcS.Style, arcS.Layer, arcS.Visible, arcS.Enabled
                );
                arc.Start = arcS.Start;
                arc.End = arcS.End;
                arc.RealWidth = arcS.RealWidth;
                arc.Tag = arcS.Tag;
                arc.Locked = arcS.Locked;
                arc.Info = arcS.Info.Clone();
                arcs.Add(arc);
            }
            return arcs;
        }

        /// <summary>
        /// 円弧(ArcObject)コレクションをジェネリックリストに変換して返します。
        /// </summary>
        /// <returns>
        /// 全ての円弧(ArcObject)のジェネリックリスト
        /// </returns>
        public List<ArcObject> ToList() {
            List<ArcObject> rets = new List<ArcObject>();
            for (int i = 0; i < this.Count; i++) {
                rets.Add((ArcObject)this.List[i]);
            }
            return rets;
        }

        /// <summary>
        /// 円弧(ArcObject)コレクションを「DataTable」に変換して返します。
        /// </summary>
        /// <param name="isArgb">色を「ARGB」形式で変換する際は「true」、「ABGR」形式で変換する際は「false」</param>
        /// <returns>
        /// 引数「ExcludedLayers」で指定したレイヤーを除く円弧(ArcObject)コレクションの「DataTable」
        /// </returns>
        public DataTable GetProperties(bool isArgb = false) {
            DataTable retB = new DataTable("Arc");

            DataColumn clmn = null;

            try {
                //列の作成
                //Index：「Arc」インデックス
                clmn = new DataColumn("Index", typeof(int));
                retB.Columns.Add(clmn);
                //Id
                clmn = new DataColumn("Id", typeof(int));
                retB.Columns.Add(clmn);
                //X：「Arc」X座標
                clmn = new DataColumn("X", typeof(float));
                retB.Columns.Add(clmn);
                //Y：「Arc」Y座標
                clmn = new DataColumn("Y", typeof(float));
                retB.Columns.Add(clmn);
                //Radius：「Arc」半径
                clmn = new DataColumn("Radius", typeof(float));
                retB.Columns.Add(clmn);
                //StartAngle：「Arc」開始角度
                clmn = new DataColumn("StartAngle", typeof(float));
                retB.Columns.Add(clmn);
                //EndAngle：「Arc」終了角度
                clmn = new DataColumn("EndAngle", typeof(float));
                retB.Columns.Add(clmn);
                //Name：「Arc」名称
                clmn = new DataColumn("Name", typeof(string));
                retB.Columns.Add(clmn);
                //Color：「Arc」色
                clmn = new DataColumn("Color", typeof(int));
                retB.Columns.Add(clmn);
                //LineWidth：「Arc」線幅
                clmn = new DataColumn("LineWidth", typeof(float));
                retB.Columns.Add(clmn);
                //RealWidth：「Arc」(面積を同じにした場合の)補正幅
                clmn = new DataColumn("RealWidth", typeof(float));
                retB.Columns.Add(clmn);
                //Style：「Arc」線種
                clmn = new DataColumn("LineStyle", typeof(DashStyle));
                retB.Columns.Add(clmn);
                //Layer：「Arc」レイヤー
                clmn = new DataColumn("Layer", typeof(string));
                retB.Columns.Add(clmn);
                //Tag：「Arc」タグ
                clmn = new DataColumn("Tag", typeof(string));
                retB.Columns.Add(clmn);
                //SX：「Arc」始点X座標
                clmn = new DataColumn("SX", typeof(float));
                retB.Columns.Add(clmn);
                //SY：「Arc」始点Y座標
                clmn = new DataColumn("SY", typeof(float));
                retB.Columns.Add(clmn);
                //EX：「Arc」終点X座標
                clmn = new DataColumn("EX", typeof(float));
                retB.Columns.Add(clmn);
                //EY：「Arc」終点Y座標
                clmn = new DataColumn("EY", typeof(float));
                retB.Columns.Add(clmn);
                //Locked
                clmn = new DataColumn("Locked", typeof(bool));
                retB.Columns.Add(clmn);

                //列の格納
                for (int i = 0; i < this.Count; i++) {
                    ArcObject arc = this[i];

                    //強調表示状態を解除する
                    if (arc.HighLight) arc.HighLight = false;

                    bool isExc = false;
                    if (m_ExcludedLayers != null) {
                        for (int j = 0; j < m_ExcludedLayers.Length; j++) {
                            if (arc.Layer == m_ExcludedLayers[j]) {
                                isExc = true;
                                break;
                            }
                        }
                    }

                    //「ExcludedLayers」で指定されたﾚｲﾔｰ以外の円弧(ArcObject)を追加する
                    if (!isExc) {
                        DataRow rs = retB.NewRow();
                        rs["Index"] = i;
                        rs["Id"] = arc.Id;
                        rs["X"] = arc.Center.X;
                        rs["Y"] = arc.Center.Y;
                        rs["Radius"] = arc.Radius;
                        rs["StartAngle"] = arc.StartAngle;
                        rs["EndAngle"] = arc.EndAngle;
                        rs["Name"] = arc.Name;
                        if (!isArgb)
                            rs["Color"] = ColorTranslator.ToWin32(arc.Color);
                        else
                            rs["Color"] = arc.Color.ToArgb();
                        rs["LineWidth"] = arc.Width;
                        rs["RealWidth"] = arc.RealWidth;
                        rs["LineStyle"] = arc.Style;
                        rs["Layer"] = arc.Layer;
                        if (!arc.Start.Equals(PointF.Empty) || !arc.End.Equals(PointF.Empty)) {
                            rs["SX"] = arc.Sx;
                            rs["SY"] = arc.Sy;
                            rs["EX"] = arc.Ex;
                            rs["EY"] = arc.Ey;
                        }
                        rs["Tag"] = arc.Tag;
                        rs["Locked"] = arc.Locked;
                        retB.Rows.Add(rs);
                    }
                }

                return retB;
            } catch (Exception exp) {
                throw new ConvertDataTableException(exp.Message, m_ClassName);
            } finally {
                if (clmn != null) clmn.Dispose();
            }
        }

        /// <summary>
        /// 円弧(ArcObject)のプロパティ格納「Hashtable」の内容のコレクションを「DataTable」に変換して返します。
        /// </summary>
        /// <returns>
        /// 円弧(ArcObject)のプロパティ格納「Hashtable」の内容を展開したコレクションの「DataTable」
        /// </returns>
        public DataTable GetInfo() {
            DataTable retB = new DataTable("ArcInfo");

            DataColumn clmn = null;

            try {
                //列の作成
                //Index：「Arc」インデックス
                clmn = new DataColumn("Index", typeof(int));
                retB.Columns.Add(clmn);
                //Key：「Info」キー
                clmn = new DataColumn("Key", typeof(object));
                retB.Columns.Add(clmn);
                //Value：「Info」値
                clmn = new DataColumn("Value", typeof(object));
                retB.Columns.Add(clmn);

                //列の格納
                for (int i = 0; i < this.Count; i++) {
                    Hashtable info = this[i].Info;

                    foreach (DictionaryEntry di in info) {
                        DataRow rs = retB.NewRow();
                        rs["Index"] = i;
                        rs["Key"] = di.Key;
                        rs["Value"] = di.Value;
                        retB.Rows.Add(rs);
                    }
                }

                return retB;
            } catch (Exception exp) {
                throw new ConvertDataTableException(exp.Message, m_ClassName);
            } finally {
                if (clmn != null) clmn.Dispose();
            }
        }

        /// <summary>
        /// 変更前イベントを発生させます。
        /// </summary>
        protected virtual void OnBeforeChange() {
            if (m_RestrainChange) return;
            if (this.BeforeChange != null) this.BeforeChange(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// 変更後事象を発生させる
        /// </summary>
        protected virtual void OnChanged() {
            if (m_RestrainChange) return;
            if (this.Changed != null) this.Changed(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// レイヤー状態変更事象を発生させる
        /// </summary>
        protected virtual void OnLayerStatusChanged() {
            if (this.LayerStatusChanged != null) this.LayerStatusChanged(this, System.EventArgs.Empty);
        }

        private void BeforeDataChange(object sender, System.EventArgs e) {
            this.OnBeforeChange();
        }

        private void DataChanged(object sender, System.EventArgs e) {
            this.OnChanged();
        }

    }
}
