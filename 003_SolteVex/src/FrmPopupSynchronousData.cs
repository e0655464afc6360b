/*
 * Offers eight site transfer choices as radio buttons built from ItemNames, laid out in two
 * columns of four with the first one selected, and on Confirm turns the selected index into flag
 * before closing with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// Dialog that picks which site data to transfer over FTP. After OK, the caller reads flag:
    /// 1-4 are uploads (whole site, pages, admin files, database), 5-8 the same downloads, in the
    /// order of SiteOptionHelp.TransfType.
    /// </summary>
    public class FrmPopupSynchronousData : FrmPopupWindowBase
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton[] rbItems;
        /// <summary>
        /// Stays 0 when the dialog is cancelled, since only btnSubmit_Click writes it.
        /// </summary>
        public int flag;

        private static readonly string[] ItemNames = new string[]
        {
            "上传整站文件", "上传网页文件", "上传后台管理文件", "上传数据库文件",
            "下载整站文件", "下载页面文件", "下载后台管理文件", "下载数据库文件"
        };

        public FrmPopupSynchronousData()
        {
            InitializeComponent();
            this.btnConfirm.HandleClick += new EventHandler<EventArgs>(btnSubmit_Click);
            this.btnCencel.HandleClick += new EventHandler<EventArgs>(btnCanel_Click);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Item i goes to column i / 4 and row i % 4: i = 5 lands at x 220, y 36, the second row of
        /// the download column.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbItems = new System.Windows.Forms.RadioButton[ItemNames.Length];
            this.pContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pContent (the content area; pContentTop lies under it)
            // 
            for (int i = 0; i < ItemNames.Length; i++)
            {
                this.rbItems[i] = new System.Windows.Forms.RadioButton();
                this.rbItems[i].AutoSize = true;
                this.rbItems[i].Location = new System.Drawing.Point(20 + (i / 4) * 200, 10 + (i % 4) * 26);
                this.rbItems[i].Name = "rbItem" + (i + 1).ToString();
                this.rbItems[i].Text = ItemNames[i];
                this.pContent.Controls.Add(this.rbItems[i]);
            }
            this.rbItems[0].Checked = true;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Text = "确 定";
            // 
            // FrmPopupSynchronousData
            // 
            this.ClientSize = new System.Drawing.Size(432, 230);
            this.Name = "FrmPopupSynchronousData";
            this.Text = "同步数据";
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The buttons share pContent, so at most one is checked, and flag becomes its index plus
        /// one; with i = 6 checked, flag is 7.
        /// </summary>
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.rbItems.Length; i++)
            {
                if (this.rbItems[i].Checked)
                {
                    this.flag = i + 1;
                }
            }
            this.DialogResult = DialogResult.OK;
        }

        private void btnCanel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
