using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace SolteVex
{
    /// <summary>
    /// The designer's property pane: a property grid of the selected object.
    /// </summary>
    public class DocPro : DockContent
    {
        public PropertyGrid propertyGrid1;

        public DocPro()
        {
            propertyGrid1 = new PropertyGrid();
            propertyGrid1.Dock = DockStyle.Fill;
            Controls.Add(propertyGrid1);
            Text = "属性";
            HideOnClose = true;
        }
    }
}
