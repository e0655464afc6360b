/*
 * Lays out one transfer progress row: a file-name label on top, a percent label at the right and
 * the bar filling the space left.
 */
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
        public Label lblPercent;

        public ProcessBar()
        {
            lblFileName = new Label();
            lblFileName.Dock = DockStyle.Top;
            lblFileName.Height = 14;
            lblPercent = new Label();
            lblPercent.Dock = DockStyle.Right;
            lblPercent.Width = 40;
            lblPercent.TextAlign = ContentAlignment.MiddleRight;
            proBar = new ProgressBar();
            proBar.Dock = DockStyle.Fill;
            // Fill is added first because docking places the last-added control first, so the name
            // spans the top row, the percent takes the right of what remains, and the bar fills
            // the rest.
            Controls.Add(proBar);
            Controls.Add(lblPercent);
            Controls.Add(lblFileName);
        }
    }
}
