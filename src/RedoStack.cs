using System;
using System.Collections;

namespace SYRALIO
{
    /// <summary>
    ///  Redo スタック CollectionBase 継承クラス
    /// </summary>
    /// <remarks>
    /// Each entry is a snapshot (a cloned collection or the redo file name) stored with its kind,
    /// so GetType reports it even when the snapshot is null. The top is the last entry
    /// (Count - 1). It has no limit; UndoStack adds one.
    /// </remarks>
    public class RedoStack : CollectionBase
    {
        /// <summary>
        ///  変更後イベント
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        public RedoStack()
        {
        }

        /// <summary>
        ///  指定位置の退避データ
        /// </summary>
        public object this[int index]
        {
            get { return ((DictionaryEntry)InnerList[index]).Value; }
        }

        /// <summary>
        ///  指定位置の退避データの種別
        /// </summary>
        public ObjectCollectionEnum GetType(int index)
        {
            return (ObjectCollectionEnum)((DictionaryEntry)InnerList[index]).Key;
        }

        public void Add(GridLines item) { Push(ObjectCollectionEnum.GridLines, item); }
        public void Add(BaseLines item) { Push(ObjectCollectionEnum.BaseLines, item); }
        public void Add(Points item) { Push(ObjectCollectionEnum.Points, item); }
        public void Add(Lines item) { Push(ObjectCollectionEnum.Lines, item); }
        public void Add(Polylines item) { Push(ObjectCollectionEnum.Polylines, item); }
        public void Add(Circles item) { Push(ObjectCollectionEnum.Circles, item); }
        public void Add(Arcs item) { Push(ObjectCollectionEnum.Arcs, item); }
        public void Add(Rectangles item) { Push(ObjectCollectionEnum.Rectangles, item); }
        public void Add(Polygons item) { Push(ObjectCollectionEnum.Polygons, item); }
        public void Add(Strings item) { Push(ObjectCollectionEnum.Strings, item); }
        public void Add(Dimensions item) { Push(ObjectCollectionEnum.Dimensions, item); }
        public void Add(Tables item) { Push(ObjectCollectionEnum.Tables, item); }
        /// <summary>ファイル名の追加</summary>
        public void Add(string fileName) { Push(ObjectCollectionEnum.FileName, fileName); }

        /// <summary>
        ///  指定位置の退避データを削除
        /// </summary>
        public void Remove(int index)
        {
            List.RemoveAt(index);
        }

        private void Push(ObjectCollectionEnum kind, object item)
        {
            InnerList.Add(new DictionaryEntry(kind, item));
            Trim();
            OnChanged();
        }

        /// <summary>
        ///  件数の上限を守る (Redo スタックには上限がない)
        /// </summary>
        protected virtual void Trim()
        {
        }

        protected override void OnRemoveComplete(int index, object value) { OnChanged(); }
        protected override void OnClearComplete() { OnChanged(); }

        /// <summary>
        ///  変更後イベント処理
        /// </summary>
        protected virtual void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
