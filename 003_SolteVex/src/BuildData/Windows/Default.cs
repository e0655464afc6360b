/*
 * A borderless window offering two site choices. Clicking the mobile panel or its label opens a
 * BuildCreate dialog, then sets flat and returns DialogResult OK. Clicking the EIMS panel or its
 * label clears flat and closes. The two-argument constructor skips the choice and runs BuildCreate
 * with page lists at once. close_create and create_submit close the active BuildCreate dialog, and
 * create_submit also sets flat; dragging the top bar is passed to TelviRen.WinAPI.
 */
using System;
using System.Windows.Forms;
using SolteVex.BuildData.AppCode;

namespace SolteVex.BuildData.Windows
{
    public partial class Default : Form
    {
        public bool flat = false;
        BuildCreate bc = null;
        public SourceDesignXml.OsEnum OsView = SourceDesignXml.OsEnum.PC;
        public Default()
        {
            InitializeComponent();
            lb_right.Click += new EventHandler(lb_right_Click);
            panel_top.MouseMove += new MouseEventHandler(panel_top_MouseMove);
            this.StartPosition = FormStartPosition.CenterScreen;
            lbMobile.Click += new EventHandler(create_mobile_site);
            panel_mobile.Click += new EventHandler(create_mobile_site);
            lbEims.Click += new EventHandler(create_eims_site);
            panel_eims.Click += new EventHandler(create_eims_site);
        }
        /// <summary>
        /// Chains to this() so the handlers are wired, then runs the dialog inside the constructor;
        /// flat and DialogResult are set only when BuildCreate returns OK.
        /// </summary>
        public Default(string _PageList, string _PageListMobild):this()
        {
            bc = new BuildCreate(AppConfig.SDUrlBuildCreate,this,_PageList, _PageListMobild);
            bc.IsShowControl = true;
            if (bc.ShowDialog() == DialogResult.OK){
                flat=true;
                this.DialogResult = DialogResult.OK;
            }
            this.Close();
        }
        
        private void create_eims_site(object sender, EventArgs e)
        {
            flat = false;
            this.Close();
        }
        public void close_create()
        {
            if (bc != null)
            {
                bc.Close();
            }
            
        }
        public void create_submit()
        {
            flat = true;
            if (bc != null)
            {
                bc.Close();
            }
            
        }
        /// <summary>
        /// Unlike the two-argument constructor, this sets flat and OK whatever
        /// BuildCreate.ShowDialog returns.
        /// </summary>
        private void create_mobile_site(object sender, EventArgs e)
        {
            bc = new BuildCreate(AppConfig.SDUrlBuildCreate, this);
            bc.ShowDialog();
            flat = true;
           
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void panel_top_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.WindowState!=FormWindowState.Maximized)
                TelviRen.WinAPI.senderAPI(this.Handle, "M");
        }

        private void lb_right_Click(object sender, EventArgs e)
        {
            this.Close();
        }
       
    }
    
}
