/*
 * A design-time property editor that opens a modal CSS class dialog whenever the property grid
 * supplies an instance to edit. EditValue seeds CssClassName with the current value, using "" for
 * null, and returns its CssClassList on OK. On cancel, or without a context, provider or designer
 * service, the incoming value comes back unchanged.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
	public class CssClassEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if( context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWebFormsBuilderUIService service = null;

			if(context != null && context.Instance != null && provider != null)
			{
				service=(IWebFormsBuilderUIService)provider.GetService(typeof(IWebFormsBuilderUIService));//Type引用System是System.Web.UI.Design.IWebFormsBuilderUIService
				// The builder service is only checked for presence as a sign of a designer host;
				// the dialog itself is shown directly through ShowDialog.
				if(service!= null)
				{
					CssClassName dlg = new CssClassName(value==null?"":value.ToString());
					if(dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						value=dlg.CssClassList;
						return value;
					}
				}
			}
			return value;
		}
	}
}
