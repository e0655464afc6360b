/*
 * A design-time property editor for the search control's DataSource that opens DataSourceDialog
 * modally when the property grid has an instance. The dialog starts from the current value as a
 * string, using "" for null. On OK the editor returns DataSourceText, and on cancel or missing
 * context, provider or designer service it returns the original value unchanged.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
	public class DataBindEditor : UITypeEditor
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
				// The builder service is only tested for presence; the dialog is shown directly
				// rather than through the service.
				if(service!= null)
				{
					DataSourceDialog dlg = new DataSourceDialog(value==null?"":value.ToString());
					if(dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// The dialog's text replaces the value, and GetSqlCondition in the search
						// control later parses it into condition and table parts.
						value=dlg.DataSourceText;
						return value;
					}
				}
			}
			return value;
		}
	}
}
