/*
 * Shows a semi-transparent black borderless overlay sized to the desk and placed over it, opened
 * from the user or system settings form with a payment amount. Each time the mouse enters it, an
 * online payment request is built with a new order number and opened in the default browser, then
 * a detail dialog owned by the desk is shown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Shove;
using SolteVex.PublicClass;

namespace SolteVex.SystemForms
{
    public partial class FrmPayDisplay : Form
    {
        /// <summary>
        /// Amount kept as text and sent unchanged as the payvalue parameter.
        /// </summary>
        private String m_PayValue = "0.00";
        private FrmApplicationDesk m_FrmApplicationDesk;
        /// <summary>
        /// Only one of these two is set, depending on which constructor was used; the other stays
        /// null.
        /// </summary>
        public FrmDeskUserSetting _frmDeskUserSetting;
        public FrmDeskSystemSetting _frmDeskSystemSetting;

        public FrmPayDisplay(FrmApplicationDesk desk, FrmDeskUserSetting userSetting, String payValue)
        {
            InitializeComponent();

            m_PayValue = payValue;
            m_FrmApplicationDesk = desk;
            _frmDeskUserSetting = userSetting;

            ShowInTaskbar = false;
            this.Load += new EventHandler(FrmPayDisplay_Load);
            this.FormClosing += new FormClosingEventHandler(FrmPayDisplay_FormClosing);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Width = m_FrmApplicationDesk.Width;
            this.Height = m_FrmApplicationDesk.Height;
        }

        public FrmPayDisplay(FrmApplicationDesk desk, FrmDeskSystemSetting SystemSetting, String payValue)
        {
            InitializeComponent();

            m_PayValue = payValue;
            m_FrmApplicationDesk = desk;
            _frmDeskSystemSetting = SystemSetting;

            ShowInTaskbar = false;
            this.Load += new EventHandler(FrmPayDisplay_Load);
            this.FormClosing += new FormClosingEventHandler(FrmPayDisplay_FormClosing);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Width = m_FrmApplicationDesk.Width;
            this.Height = m_FrmApplicationDesk.Height;
        }

        private void FrmPayDisplay_Load(object sender, EventArgs e)
        {
            int intDifX, intDifY;

            // The overlay already has the desk's size, so intDifX is 0 unless the sizes differ.
            intDifX = m_FrmApplicationDesk.Width - this.Width;
            intDifY = m_FrmApplicationDesk.Height - this.Height;

            intDifX = intDifX / 2;
            intDifY = intDifY - 40 - 56;

            // The overlay lines up with the desk horizontally and sits 40 px below its top. For
            // example, a desk at (100,50) of the same width gives (100,90).
            this.Location = new Point(m_FrmApplicationDesk.Location.X + intDifX, m_FrmApplicationDesk.Location.Y + 40);
            this.MouseEnter += new EventHandler(FrmPayDisplay_MouseEnter);
        }

        private void FrmPayDisplay_MouseEnter(object sender, EventArgs e)
        {
            // SortedDictionary hands the parameters to BuildUrl in alphabetical key order. Each
            // mouse entry creates a new order number, so every entry opens another payment page
            // and another detail dialog.
            SortedDictionary<string, string> sParams = new SortedDictionary<string, string>();
            String orderNo = IsvClientFunction.CreatedSerialNumber();

            sParams.Add("orderno", orderNo);
            sParams.Add("payvalue", m_PayValue);
            sParams.Add("ver", "1.0");
            sParams.Add("action", "806");
            sParams.Add("name", PublicValue.currentLoginedUser.ID.ToString());
            sParams.Add("user", PublicValue.currentLoginedUser.ID.ToString());

            String url = EimsNet.PaySubmit.BuildUrl(EimsNet.PayConfig.OnlinePayUrl, sParams);
            System.Diagnostics.Process.Start(url);

            FrmPayDisplayDetail frmPayDisplayDetail = new FrmPayDisplayDetail(this);
            frmPayDisplayDetail.ShowDialog(m_FrmApplicationDesk);
        }

        private void FrmPayDisplay_FormClosing(Object sender, FormClosingEventArgs e)
        {
        }

        private void panel1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
