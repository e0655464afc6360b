/*
 * Collection of toolbox items that raises ItemChanged after every insert, remove, replace and
 * clear made through the Collection base, and adds a lookup by item name. The constructor
 * subscribes the protected virtual OnToolBoxItemCollectionChanged, which is empty here, so a
 * subclass can react to changes by overriding it rather than attaching its own handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace SolteVex
{
	/// <summary>
	/// 工具箱项集合对象
	/// </summary>
    public class ToolBoxItemCollection :  Collection<ToolBoxItem>
	{

        public event CollectionChangeEventHandler ItemChanged;

        public ToolBoxItemCollection()
            : base()
        {
            ItemChanged += new CollectionChangeEventHandler(OnToolBoxItemCollectionChanged);
        }

        protected override  void InsertItem(int index, ToolBoxItem item)
        {
            base.InsertItem(index, item);
            if (ItemChanged != null)
            {
                ItemChanged(this,new CollectionChangeEventArgs(CollectionChangeAction.Add,item));
            }
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before the base removal because afterwards the index points at the
            // next element or past the end.
            ToolBoxItem item = this[index];
            base.RemoveItem(index);
            if (ItemChanged != null)
            {
                ItemChanged(this,new CollectionChangeEventArgs(CollectionChangeAction.Remove,item));
            }
        }

        protected override void SetItem(int index, ToolBoxItem item)
        {
            base.SetItem(index, item);
            if (ItemChanged != null)
            {
                // A replacement reports Refresh with only the new item, so handlers never see the
                // item that was overwritten.
                ItemChanged(this,new CollectionChangeEventArgs(CollectionChangeAction.Refresh,item));
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            if (ItemChanged != null)
            {
                // Clearing also reports Refresh, but with a null element, so handlers must check
                // for null before using it.
                ItemChanged(this,new CollectionChangeEventArgs(CollectionChangeAction.Refresh,null));
            }
        }

         /// <summary>
         /// Linear search that compares Name with ordinal string equality and returns the first
         /// match, or null when nothing matches. With duplicate names, later items cannot be
         /// reached through this indexer.
         /// </summary>
         public ToolBoxItem this[string name]
        {
            get
            {
                int index = -1;
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Name == name)
                    {
                        index = i;
                        break;
                    }
                }

                if (index >= 0 && index < this.Count)
                {
                    return (this[index] as ToolBoxItem);
                }
                else
                {
                    return null;
                }
            }
        }

        protected virtual void OnToolBoxItemCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
        }
    }
}
