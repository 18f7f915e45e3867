using System;
using System.Collections;

namespace SYRALIO
{
    /// <summary>
    /// Hashtable that raises DataChanged whenever its content changes, so that the object
    /// holding it as Info can report the change as its own.
    /// </summary>
    public class HashtableEx : Hashtable
    {
        public event EventHandler DataChanged;

        /// <summary>
        /// Adds the key, or replaces its value when it is already there.
        /// </summary>
        public void Set(object key, object value)
        {
            this[key] = value;
        }

        public override object this[object key]
        {
            get { return base[key]; }
            set { base[key] = value; OnDataChanged(); }
        }

        public override void Add(object key, object value)
        {
            base.Add(key, value);
            OnDataChanged();
        }

        public override void Remove(object key)
        {
            base.Remove(key);
            OnDataChanged();
        }

        public override void Clear()
        {
            base.Clear();
            OnDataChanged();
        }

        /// <summary>
        /// Shallow copy: keys and values are shared, the subscribers are not.
        /// </summary>
        public new HashtableEx Clone()
        {
            HashtableEx table = new HashtableEx();
            foreach (DictionaryEntry entry in this)
            {
                table.Add(entry.Key, entry.Value);
            }
            return table;
        }

        protected virtual void OnDataChanged()
        {
            if (DataChanged != null) DataChanged(this, EventArgs.Empty);
        }
    }
}
