/*
 * Shows a borderless dialog over a FrmPayDisplay window and centres it on that window when
 * loading. The success button opens a UC_Account panel and the fail button opens a UC_PayHelp
 * panel. Each opens in whichever of the display's two settings forms is set, with the system form
 * checked first. Every button then closes both the display and this dialog through CloseWn. The
 * stored display is read by the handlers without a null check, so it must be non-null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.Properties;

namespace SolteVex.SystemForms
{
    public partial class FrmPayDisplayDetail : Form
    {       
        public FrmPayDisplayDetail(FrmPayDisplay disp)
        {
            InitializeComponent();
            m_disp = disp;
            ShowInTaskbar = false;
            // Load fires after the constructor finishes, so the centring below sees the final
            // 530x200 size set here.
            this.Load+=new EventHandler(FrmPayDisplayDetail_Load);
            this.panel_success.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_fail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Width = 530;
            this.Height = 200;

            
        }
        FrmPayDisplay m_disp=null;

        /// <summary>
        /// 窗体位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmPayDisplayDetail_Load(object sender, EventArgs e)
        {
            // Example: a display of 800x600 gives offsets (800-530)/2=135 and (600-200)/2=200 from
            // the display's location; a display smaller than the dialog gives negative offsets, so
            // the dialog overhangs it evenly.
            int setX = m_disp.Width - this.Width;
            int setY = m_disp.Height - this.Height;

            setX = setX / 2;
            setY = setY / 2;

            this.Location = new System.Drawing.Point(m_disp.Location.X + setX, m_disp.Location.Y + setY);
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmPayDisplayDetail_MouseDown(object sender, MouseEventArgs e)
        {           
            // Both this handler and panel1_MouseDown send the same handle and "M" to
            // TelviRen.WinAPI.senderAPI.
            TelviRen.WinAPI.senderAPI(this.Handle, "M");
        }

        /// <summary>
        /// 支付失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel_fail_Click(object sender, EventArgs e)
        {
            UC_PayHelp u = new UC_PayHelp();
            // If neither settings form is set, the panel is created but never shown, yet both
            // windows still close.
            if (m_disp._frmDeskSystemSetting != null)
                m_disp._frmDeskSystemSetting.DisplayPanel(u);
            else if (m_disp._frmDeskUserSetting != null)
                m_disp._frmDeskUserSetting.DisplayPanel(u);
            CloseWn();

        }

        /// <summary>
        /// 支付成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel_success_Click(object sender, EventArgs e)
        {
            UC_Account u = new UC_Account();
            if (m_disp._frmDeskSystemSetting != null)
                m_disp._frmDeskSystemSetting.DisplayPanel(u);
            else if (m_disp._frmDeskUserSetting != null)
                m_disp._frmDeskUserSetting.DisplayPanel(u);
            CloseWn();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel2_Click(object sender, EventArgs e)
        {
            CloseWn();
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            TelviRen.WinAPI.senderAPI(this.Handle, "M");
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void CloseWn()
        {
            // The display window is closed before this dialog.
            m_disp.Close();
            this.Close();
        }


    }
}
