/*
 * Lists the signed-in user's payment records in a read-only grid. On load it requests them from
 * the message logic as XML, reads that into a DataSet and binds the first table. A failed request
 * shows the error in the title instead.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 账户消费明细：消息服务器上当前用户的收支记录（get_user_pay_details）。
    /// </summary>
    public class UC_PayList : UserControl
    {
        private Label lbTitle;
        private DataGridView dgvPays;
        private EventHandler goBack;

        public UC_PayList(FrmDeskUserSetting frm)
        {
            InitializeComponent();
            goBack = frm.GoBack;
            this.Load += new EventHandler(UC_PayList_Load);
        }

        public UC_PayList(FrmDeskSystemSetting frm)
        {
            InitializeComponent();
            goBack = frm.GoBack;
            this.Load += new EventHandler(UC_PayList_Load);
        }

        private void UC_PayList_Load(object sender, EventArgs e)
        {
            string xml = "";
            string error = "";
            // The arguments 0 and 100 are passed as given, along with the user id. A negative
            // return is treated as failure.
            if (PublicValue.messageLogics.get_user_pay_details(PublicValue.currentLoginedUser.ID, 0, 100, ref xml, ref error) < 0)
            {
                lbTitle.Text = "账户消费明细（获取失败：" + error + "）";
                return;
            }
            DataSet ds = new DataSet();
            ds.ReadXml(new StringReader(xml));
            // If the XML yields no tables, the grid stays empty.
            if (ds.Tables.Count > 0)
            {
                dgvPays.DataSource = ds.Tables[0];
            }
        }

        private void InitializeComponent()
        {
            this.lbTitle = new Label();
            this.dgvPays = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPays)).BeginInit();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold);
            this.lbTitle.ForeColor = Color.FromArgb(0, 53, 100);
            this.lbTitle.Location = new Point(20, 15);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Text = "账户消费明细";
            // 
            // dgvPays
            // 
            this.dgvPays.AllowUserToAddRows = false;
            this.dgvPays.AllowUserToDeleteRows = false;
            this.dgvPays.BackgroundColor = Color.White;
            this.dgvPays.Location = new Point(20, 50);
            this.dgvPays.Name = "dgvPays";
            this.dgvPays.ReadOnly = true;
            this.dgvPays.Size = new Size(560, 330);
            // 
            // UC_PayList
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.dgvPays);
            this.Name = "UC_PayList";
            this.Size = new Size(600, 400);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPays)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
