/*
 * A Collection of ToolBoxItem objects that raises ItemChanged after each insert, remove, replace
 * and clear, and lets callers find an item by name. The overrides let the base Collection change
 * the list first and raise the event afterwards, so handlers already see the new contents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SolteVex
{
    public class ToolBoxItemCollection : Collection<ToolBoxItem>
    {
        #region  构造函数

        public ToolBoxItemCollection()
            : base()
        {   
            // Subscribing its own handler keeps ItemChanged non-null, which lets the overrides
            // invoke the event without a null check.
            this.ItemChanged += new CollectionChangeEventHandler(OnToolBoxItemCollectionChanged);
        }

        #endregion

        #region 函数

        protected override void InsertItem(int index,ToolBoxItem item)
        {
            base.InsertItem(index, item);
            ItemChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
        }
        protected override void RemoveItem(int index)
        {
            // The item is read before the base removal so the event can still carry the removed
            // item.
            ToolBoxItem _ToolBoxItem = this[index];
            base.RemoveItem(index);
            ItemChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, _ToolBoxItem));
        }
        protected override void SetItem(int index,ToolBoxItem item)
        {
            base.SetItem(index, item);
            // A replacement is reported as Refresh with the new item; the item that was replaced
            // is not passed on.
            ItemChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, item));
        }
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clearing is reported as Refresh with a null element, because no single item applies.
            ItemChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        #endregion

        #region 属性

        //根据 Name 获取子项
        public ToolBoxItem this[string name]
        {
            get
            {
                // A linear search that returns the first item whose Name is equal to name, using
                // ordinal string equality. It returns null when nothing matches or the collection
                // is empty.
                int _Index = -1;
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Name == name)
                    {
                        _Index = i;
                        break;
                    }
                }
                if (_Index >= 0 && _Index < this.Count)
                {
                    return this[_Index];
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region  事件和处理函数

        public event CollectionChangeEventHandler ItemChanged;
        /// <summary>
        /// This empty virtual method is the handler the constructor attaches; derived classes
        /// override it to react to every change.
        /// </summary>
        protected virtual void OnToolBoxItemCollectionChanged(object sender,CollectionChangeEventArgs e)
        {

        }
        #endregion 
    }
}
