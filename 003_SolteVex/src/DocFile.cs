/*
 * Provides the docked site-directory panel whose toolbar buttons pass file and site creation,
 * single transfers and bulk transfers to FrmDesigner.mInitialize. Bulk upload and download start
 * on a new thread only after CheckVersion confirms matching versions. A 500 ms timer polls the
 * position of m_pFileStream to drive the progress bar, with GetPercent formatting the ratio. The
 * timer disposes itself as soon as any step of a tick throws.
 */
using System;
using SolteVex.PublicClass;
using System.IO;
using LumiSoft.Net.FTP.Client;
using System.Windows.Forms;
using System.Web;
using System.Threading;
using System.Management;

namespace SolteVex
{
    public partial class DocFile : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        public DocFile()
        {
            InitializeComponent();
        }

        //创建文件
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            FrmDesigner.mInitialize.CreateNewFile();
        }

        //创建目录
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            FrmDesigner.mInitialize.CreateNewSite();
        }

        /// <summary>
        /// timer1_Tick reads this stream's Position as the number of bytes moved so far.
        /// </summary>
        private FileStream m_pFileStream = null;

        private FTP_Client client = null;

        private String sourcePath = "";
        private String storePath = "";

        private String currFileName = "";
        private String errorMsg = "";




        private void tsbUpFile_Click(object sender, EventArgs e)
        {
            // Passing true selects upload; the download button calls the same method with false.
            FrmDesigner.mInitialize.UpFile(true);
        }



        private void UploadFile()
        {

            try
            {
                // A failure is stored in errorMsg instead of propagating, so callers must check
                // that field to detect it.
                client.StoreFile(storePath, m_pFileStream);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }
        }

        private void Complete()
        {
            timer1.Dispose();
        }

        //下载文件
        private void tsbDownFile_Click(object sender, EventArgs e)
        {
            FrmDesigner.mInitialize.UpFile(false);
        }

        //上传全部文件
        private void tsbUpAllFile_Click(object sender, EventArgs e)
        {
            // Returns before any thread is created when the versions differ.
            if (!CheckVersion())
                return;
            Thread tr = new System.Threading.Thread(FrmDesigner.mInitialize.UpAllFiles);
            Control.CheckForIllegalCrossThreadCalls = false;
            tr.Start();
        }

        //下载全部文件
        private void tsbDownAllFile_Click(object sender, EventArgs e)
        {
            if (!CheckVersion())
                return;
            Thread tr = new System.Threading.Thread(FrmDesigner.mInitialize.DownAllFiles);
            Control.CheckForIllegalCrossThreadCalls = false;
            tr.Start();
        }

        private System.Threading.Thread tr;
        //定时获取传送的数据量，刷新进度条
        private void timer1_Tick(object sender, EventArgs e)
        {

            try
            {
                // The bar value is the stream's byte position, and the percent is that position
                // over the bar's Maximum.
                processBar1.proBar.Value = (int)m_pFileStream.Position;
                processBar1.lblPercent.Text = GetPercent(processBar1.proBar.Maximum, processBar1.proBar.Value) + "%";
                processBar1.lblFileName.Text = "正在上传:" + currFileName;
                this.Update();
            }
            catch
            {
                // Any failure, such as a null or closed stream or a value above Maximum, is
                // treated as completion: the bar is filled and the timer is disposed, so it stops
                // ticking.
                processBar1.proBar.Value = processBar1.proBar.Maximum;
                timer1.Dispose();

            }
        }

        private string GetPercent(object totalValue, object currValue)
        {
            string result = "0";

            // A null total acts as 1 and a null current as 0, and a zero total skips the division,
            // so the result is "0.0". Example: 250 of 1000 gives 0.25, times 100 rounds to 25.0,
            // returned as "25.0".
            decimal tValue = 1, cValue = 0.0M;

            if (totalValue != null)
            {
                tValue = Convert.ToDecimal(totalValue);
            }

            if (currValue != null && tValue != 0)
            {
                decimal value = Convert.ToDecimal(currValue);

                cValue = value / tValue;

                cValue = decimal.Round(cValue * 100, 1);
            }

            result = cValue.ToString();

            return result;
        }

        private void linkLabel1_Click(object sender, EventArgs e)
        {
            FormCollection collection = Application.OpenForms;
            foreach (Form f in collection)
            {
                if (f.Name == "FrmPopupFtpThread")
                {
                    // Hiding and then showing and activating brings an already open transfer
                    // window back to the front.
                    f.Hide();
                    f.Show();
                    f.Activate();
                }
            }
        }

        private bool CheckVersion()
        {
            UpgradeClass upgrade = new UpgradeClass(this, null, null, true, true, true);
            UpgradeClass.GetVersionErrorMsg gMsg;

            // A mismatch returns false even when the user runs the upgrade, so the requested
            // transfer is cancelled either way.
            if (!UpgradeClass.CheckThreeVersionEquals(out gMsg))
            {
                ShoveMessageBox mbox = new ShoveMessageBox("您的网站管理平台、服务器网站版本、本地网站版本不一至,要升级吗？", "系统提示！", System.Windows.Forms.MessageBoxButtons.YesNo, ShoveMessageBoxIcon.Information);
                if (mbox.ShowDialog() == System.Windows.Forms.DialogResult.Yes)
                {
                    SolteVex.SystemForms.FrmUpgradeFirst upgradeFirst = new SolteVex.SystemForms.FrmUpgradeFirst();
                    upgradeFirst.ShowDialog(this);
                }
                return false;
            }
            return true;
        }
    }
}
