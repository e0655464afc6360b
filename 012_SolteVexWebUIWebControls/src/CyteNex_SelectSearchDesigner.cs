/*
 * Supplies the empty default template, a designer that draws a fixed placeholder and allows
 * template editing, and the container control that holds the template's output.
 */
namespace SolteVex.Web.UI.WebControls
{
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.WebControls;

    internal sealed class DefaultTemplate : ITemplate
    {
        public void InstantiateIn(Control container)
        {
        }
    }

    public class CyteNex_SelectSearchDesigner : ControlDesigner
    {
        public override string GetDesignTimeHtml()
        {
            return "<span>内容详情搜索控件</span>";
        }

        public override void Initialize(IComponent Component)
        {
            base.Initialize(Component);
            // Turns on template editing in the designer.
            base.SetViewFlags(ViewFlags.TemplateEditing, true);
        }
    }

    [ToolboxItem(false)]
    public class SelectSearchTemplater : WebControl
    {
    }
}
