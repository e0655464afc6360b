using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// A tool bar button that carries the designer command it stands for.
    /// </summary>
    public class ShoveToolBarButton : ToolStripButton
    {
        public ShoveToolBarButton() { }
    }
}
