/*
 * A design-time UITypeEditor that lets a property be edited in a modal EimsToHtml dialog.
 * GetEditStyle asks the property grid for a modal editor whenever there is an object being edited,
 * and EditValue then opens the dialog with the current value and, when the user confirms, takes
 * the dialog's Text as the new value.
 */
using System;
using System.ComponentModel;
using System.Timers;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Drawing.Design; 
using System.Windows.Forms;
namespace SolteVex.BuildSite.Main
{
    /// <summary>
    /// 点击，生成相应HTML
    /// </summary>
    internal class EimsToHtmlClass : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {

            IWebFormsBuilderUIService builderService = null;
            if (context != null && context.Instance != null && provider != null)
            {
                // The dialog only opens when the host supplies IWebFormsBuilderUIService; the
                // service itself is used for nothing beyond this check.
                builderService = (IWebFormsBuilderUIService)provider.GetService(typeof(IWebFormsBuilderUIService));
                if (builderService != null)
                {
                    // A null value reaches the dialog as an empty string.
                    EimsToHtml frm = new EimsToHtml(value == null ? "" : value.ToString(),"");
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        value = frm.Text;
                        return value.ToString();
                    }
                }
            }
            // When the dialog is cancelled or any check above fails, the incoming value comes back
            // as a string, or as null if it was null.
            return value == null ? null : value.ToString();
        }
 
    }
}
