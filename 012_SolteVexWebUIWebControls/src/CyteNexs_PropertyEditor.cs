/*
 * Provides two design-time editors for the web controls. CodeEditor opens an ExecutionCode dialog
 * to edit a string value inside the Web Forms designer; AttributeItemEditor is a collection editor
 * whose Add command creates AttributeItem entries, with one item selectable at a time.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace SolteVex.Web.UI.WebControls
{
    #region Code编辑器

    /// <summary>
    /// Code编辑器
    /// </summary>
    public class CodeEditor : System.Drawing.Design.UITypeEditor
    {
        //获取编辑器样式
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The modal style is offered only when there is an instance being edited; otherwise
            // the base style applies.
            if (context != null && context.Instance != null)
            {
                return System.Drawing.Design.UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }

        //弹出窗体
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            //显示的窗体 需要将这个使用到的程序集添加到设计类库的引用中。
            IWebFormsBuilderUIService svc = null;

            // The dialog appears only in a host that supplies IWebFormsBuilderUIService. Anywhere
            // else, the value is returned unchanged and no UI is shown.
            if ((context != null) && (context.Instance != null) && (provider != null))
            {
                svc = (IWebFormsBuilderUIService)provider.GetService(typeof(IWebFormsBuilderUIService));
                if (svc != null)
                {
                    // A null value is turned into an empty string before it is handed to the
                    // dialog.
                    ExecutionCode ss = new ExecutionCode(value == null ? "" : value.ToString());
                    if (ss.ShowDialog() == DialogResult.OK)
                    {
                        //Desc: 将代码编辑窗体的属性赋给control

                        value = ss.ExecCode;
                        return value;
                    }
                }
            }
            // If the dialog is cancelled or any precondition fails, the original value comes back,
            // so the property keeps its previous content.
            return value;
        }
    }
    #endregion

    #region 自定义属性类集合编辑器

    /// <summary>
    ///  自定义属性类集合编辑器
    /// </summary>
    public class AttributeItemEditor : CollectionEditor
    {
        public AttributeItemEditor(Type type)
            : base(type)
        {
        }

        protected override bool CanSelectMultipleInstances()
        {
            // Limits the collection dialog's list to one selected item at a time.
            return false;
        }

        protected override Type CreateCollectionItemType()
        {
            // Every item added through the collection dialog is an AttributeItem.
            return typeof(AttributeItem);
        }
    }
    #endregion

}
