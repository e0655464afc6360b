/*
 * A borderless pop-up tells the logged-in user their account is not activated and sits centered
 * over the desk form it is given. The load handler puts the current user's ID into the message and
 * computes the position. The OK button opens a SoftActive dialog owned by the display form, then
 * closes both forms. Cancel and the close picture close both forms without it, and the close
 * picture swaps its image on hover.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using TelviRen;
namespace SolteVex.SystemForms
{
    public partial class FrmActiveWarn : FrmPopupWindowBase
    {
        FrmApplicationDesk m_FrmApplicationDesk;
        /// <summary>
        /// Display form that is closed along with this one and owns the SoftActive dialog.
        /// </summary>
        FrmActiveDisplay m_FrmDisplay;
        public FrmActiveWarn(FrmApplicationDesk m_FrmApplicationDesk, FrmActiveDisplay m_FrmDisplay)
        {
            InitializeComponent();
            this.m_FrmApplicationDesk = m_FrmApplicationDesk;
            this.m_FrmDisplay = m_FrmDisplay;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Load += new EventHandler(FrmActiveWarn_Load);
            this.MouseDown += new MouseEventHandler(FrmActiveWarn_MouseDown);
            this.btnClose.Click += new EventHandler(btnClose_Click);
            this.btnClose.MouseLeave += new EventHandler(btnClose_MouseLeave);
            this.btnClose.MouseEnter += new EventHandler(btnClose_MouseEnter);
        }

        void btnClose_MouseEnter(object sender, EventArgs e)
        {
            this.btnClose.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_close_2;
        }
        void btnClose_MouseLeave(object sender, EventArgs e)
        {
            this.btnClose.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_close_1;            
        }
        void FrmActiveWarn_Load(object sender, EventArgs e)
        {
            lbUserID.Text = string.Format("       尊敬的 {0} 用户，您的犀牛云账号未激活，我们无法完成对您的身份校验，这将会影响您更好的使用犀牛云服务，请您前向用户设置中激活您的犀牛云账号。", PublicValue.currentLoginedUser.ID.ToString());
            // Offsets center this form on the desk, e.g. desk width 1000 and form width 436 give
            // (1000-436)/2 = 282; integer division drops the half pixel, and a larger form gives a
            // negative offset.
            int W1 = m_FrmApplicationDesk.Width - this.Width;
            int H1 = m_FrmApplicationDesk.Height - this.Height;
            W1 = (W1 / 2);
            H1 = (H1 / 2);
            this.Location = new Point(m_FrmApplicationDesk.Location.X + W1, m_FrmApplicationDesk.Location.Y + H1);
            
        }

        void FrmActiveWarn_MouseDown(object sender, MouseEventArgs e)
        {
            WinAPI.senderAPI(this.Handle, "M");
        }
        private void pnTop_MouseDown(object sender, MouseEventArgs e)
        {
            WinAPI.senderAPI(this.Handle, "M");
        }


        #region 一些简单方法

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void CloseWn()
        {
            // Every exit closes the display form before this one, either here or by repeating
            // these two calls.
            m_FrmDisplay.Close();
            this.Close();
        }
        #endregion

        private void btnCancel_Click(object sender, EventArgs e)
        {
            CloseWn();
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            CloseWn();
        }

        private void btnCancel_HandleClick(object sender, EventArgs e)
        {
            m_FrmDisplay.Close();
            this.Close();
        }

        private void btnOK_HandleClick(object sender, EventArgs e)
        {
            SoftActive act = new SoftActive();
            // ShowDialog blocks until SoftActive closes, so both forms close only afterwards,
            // whatever the dialog's result.
            act.ShowDialog(m_FrmDisplay);
            CloseWn();
        }
    }
}
