using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// The file pane's transfer progress: the file's name, a bar and the percent done.
    /// </summary>
    public class ProcessBar : UserControl
    {
        public ProgressBar proBar;
        public Label lblFileName;
        public Label lblbfb;

        public ProcessBar()
        {
            lblFileName = new Label();
            lblFileName.Dock = DockStyle.Top;
            lblFileName.Height = 14;
            lblbfb = new Label();
            lblbfb.Dock = DockStyle.Right;
            lblbfb.Width = 40;
            lblbfb.TextAlign = ContentAlignment.MiddleRight;
            proBar = new ProgressBar();
            proBar.Dock = DockStyle.Fill;
            Controls.Add(proBar);
            Controls.Add(lblbfb);
            Controls.Add(lblFileName);
        }
    }
}
