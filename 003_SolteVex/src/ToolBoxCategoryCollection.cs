/*
 * A collection of ToolBoxCategory items that raises ItemChanged on every insert, remove, replace
 * and clear, and adds lookup by name. The constructor subscribes the virtual
 * OnToolBoxCategoryCollectionChanged handler, so ItemChanged has a handler when the overrides
 * invoke it directly. Subclasses react to changes by overriding that method.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
namespace SolteVex
{
    public class ToolBoxCategoryCollection : Collection<ToolBoxCategory>
    {
        public event CollectionChangeEventHandler ItemChanged;
        public ToolBoxCategoryCollection()
        {
            this.ItemChanged += OnToolBoxCategoryCollectionChanged;
        }
        protected override void InsertItem(int index, ToolBoxCategory item)
        {
            base.InsertItem(index, item);
            // Add is reported after the item is in the collection.
            this.ItemChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
        }
        protected override void RemoveItem(int index)
        {
            ToolBoxCategory tbcategory = this[index];
            // Remove is reported before the base removal, so handlers still find the item at its
            // index.
            this.ItemChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, tbcategory));
            base.RemoveItem(index);
        }
        protected override void SetItem(int index, ToolBoxCategory item)
        {
            base.SetItem(index, item);
            // A replacement is reported as Refresh with the new item; the replaced item is not
            // passed on.
            this.ItemChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, item));
        }
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clear is reported after all items are gone, as Refresh with a null element.
            this.ItemChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        public ToolBoxCategory this[string name]
        {
            get
            {
                // This is a linear scan with ordinal string equality that takes the first match.
                // It returns null when no category has that Name.
                int index = -1;
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Name == name) { index = i; break; }
                }
                if (index >= 0 && index < this.Count)
                {
                    return this[index];
                }
                return null;
            }
        }
        protected virtual void OnToolBoxCategoryCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
        }
    }
}
