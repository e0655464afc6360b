using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;

namespace SolteVex
{
	/// <summary>
	/// 控件样式编辑器
	/// </summary>
	public sealed class ElementStyleEditor : UITypeEditor
	{
		public ElementStyleEditor()
		{
		}

		/// <summary>
		/// context must be non-null with an Instance castable to StyledElement, or the cast throws.
		/// A null value opens the dialog with null text. On Cancel the incoming value is returned
		/// unchanged.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceProvider, object value)
		{
			string cssText=null;

			if(value!=null)
			{
				cssText=(string)value;
			}

            // Gets the style object from this control.
            StyledElement control = ((StyledElement)(context.Instance));

            // 实例化 StyleBuilderDialog，并将由用户输入得到的 css 文本赋予 css 属性
            StyleBuilderDialog dialog = new StyleBuilderDialog(cssText);

            // Pops up the StyleBuilder as a modal dialog.
            System.Windows.Forms.DialogResult dlgResult = dialog.ShowDialog();

            //  Set the style to the value returned from the dialog.
            if (dlgResult == System.Windows.Forms.DialogResult.OK)
            {
                cssText = dialog.cssText;
            }

            return cssText;
		}

		/// <summary>
		/// Modal makes the property grid show an ellipsis button that calls EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
