using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace SolteVex
{
    /// <summary>
    /// The designer's code pane: an editing box for the code beside the page.
    /// </summary>
    public class DocCode : DockContent
    {
        public TextControl textControl1;

        public DocCode()
        {
            textControl1 = new TextControl();
            textControl1.Dock = DockStyle.Fill;
            Controls.Add(textControl1);
            Text = "代码";
            HideOnClose = true;
        }
    }
}
