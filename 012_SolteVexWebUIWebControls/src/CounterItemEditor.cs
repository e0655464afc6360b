/*
 * Design-time collection editor whose new items are always created as CounterItem and whose item
 * list allows only one selected item at a time.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Shove;


namespace SolteVex.Web.UI.WebControls
{
    public class CounterItemEditor : CollectionEditor
    {
        public CounterItemEditor(Type type)
            : base(type)
        {
        }

        protected override bool CanSelectMultipleInstances()
        {
            // Returning false keeps selection in the designer's item list to a single item.
            return false;
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(CounterItem);
        }
    }
}
