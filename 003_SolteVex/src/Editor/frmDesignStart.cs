/*
 * Start dialog with two buttons, new site and open site. Each button closes this dialog and then
 * passes the choice to the FrmDesigner given to the constructor, whose CreateNewSite or OpenSite
 * does the work.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// The designer's start page: make a new site or open one.
    /// </summary>
    public class frmDesignStart : Form
    {
        private FrmApplicationDesk _desk;
        private FrmDesigner _designer;

        public frmDesignStart(FrmApplicationDesk desk, FrmDesigner designer)
        {
            _desk = desk;
            _designer = designer;
            Text = "开始";
            ClientSize = new Size(300, 120);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Button newSite = new Button();
            newSite.Text = "新建站点";
            newSite.Size = new Size(110, 40);
            newSite.Location = new Point(25, 40);
            // Close runs before CreateNewSite, so this dialog is already closed when the
            // designer's method runs. The open button keeps the same order.
            newSite.Click += delegate { Close(); _designer.CreateNewSite(); };
            Button openSite = new Button();
            openSite.Text = "打开站点";
            openSite.Size = new Size(110, 40);
            openSite.Location = new Point(165, 40);
            openSite.Click += delegate { Close(); _designer.OpenSite(); };
            Controls.Add(newSite);
            Controls.Add(openSite);
        }
    }
}
