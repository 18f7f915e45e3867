/*
 * Collects point and line objects in one list and re-raises their change notifications as its own.
 * Each Add raises BeforeChange, stores the item, raises Changed, then subscribes to the item's
 * BeforeDataChange and DataChanged events. Later edits to a member therefore surface as the
 * block's own BeforeChange and Changed. Points and lines share the one untyped CollectionBase
 * list, so they keep a single index order.
 */
using System;
using System.Drawing.Imaging;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SYRALIO
{
    public class BlockObject : CollectionBase
    {
        #region "定数"

        private const string m_ClassName = "BlockObject";

        #endregion

        #region "構築・破棄"
        public BlockObject()
        {

        }
        #endregion

        #region "公開メソッド"

        public void Add(PointObject point)
        {
            // BeforeChange is raised before the insert and Changed after it, so listeners can
            // observe the list in both states.
            OnBeforeChange();
            List.Add(point);

            OnChanged();

            // A null item is stored like any other but gets no handlers, since there are no events
            // to hook.
            if (point != null)
            {
                point.BeforeDataChange += new System.EventHandler(this.BeforeDataChange);
                point.DataChanged += new System.EventHandler(this.DataChanged);
            }
        }

        public void Add(LineObject line)
        {
            // Same raise, store, raise, subscribe sequence as the point overload.
            OnBeforeChange();
            List.Add(line);

            OnChanged();

            if (line != null)
            {
                line.BeforeDataChange += new System.EventHandler(this.BeforeDataChange);
                line.DataChanged += new System.EventHandler(this.DataChanged);
            }
        }

        #endregion

        #region "イベント"

        public event System.EventHandler BeforeChange;
        public event System.EventHandler Changed;

        #endregion

        #region "イベント発行"
        /// <summary>
        /// Raises with EventArgs.Empty, and does nothing when no handler is attached.
        /// </summary>
        protected virtual void OnBeforeChange()
        {
            if (BeforeChange != null)
            {
                BeforeChange(this, EventArgs.Empty);
            }
        }

        protected virtual void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
        #endregion

        #region "イベントハンドラ"

        /// <summary>
        /// Forwards a member's pre-change notice; the block, not the member, is passed on as the
        /// sender.
        /// </summary>
        private void BeforeDataChange(Object sender, EventArgs e)
        {
            OnBeforeChange();
        }

        private void DataChanged(Object sender, EventArgs e)
        {
            OnChanged();
        }
        #endregion
    }
}
