using System;
using System.ComponentModel.Design;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// Design-time collection editor of a button's FormActionItemList: one FormActionItem per bound
    /// form control.
    /// </summary>
    public class FormActionItemEditor : CollectionEditor
    {
        public FormActionItemEditor(Type type)
            : base(type)
        {
        }

        protected override bool CanSelectMultipleInstances()
        {
            return false;
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(FormActionItem);
        }
    }
}
