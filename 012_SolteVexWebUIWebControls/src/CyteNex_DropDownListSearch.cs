/*
 * Two designer collection editors, each letting a property grid edit a collection one item at a
 * time: SearchEditor creates SearchItem entries, DropItemEditor creates QQDropItem entries, and
 * neither allows selecting several instances at once.
 */
using System;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace SolteVex.Web.UI.WebControls
{
    public class SearchEditor : CollectionEditor
    {
        public SearchEditor(Type type)
            : base(type)
        { }

        protected override bool CanSelectMultipleInstances()
        {
            return false;
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(SearchItem);
        }
    }

    public class DropItemEditor : CollectionEditor
    {
        public DropItemEditor(Type type)
            : base(type)
        { }

        protected override bool CanSelectMultipleInstances()
        {
            return false;
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(QQDropItem);
        }
    }
}
