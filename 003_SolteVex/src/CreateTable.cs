/*
 * A dialog that collects a table name and an optional alias. It only validates and returns them,
 * setting Accept and closing with OK; the calling form builds the table.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// DatabaseManage 新建表时的对话框：输入表名与表的别名；确定后 Accept 为 true，建表由 DatabaseManage 完成。
    /// </summary>
    public class CreateTable : Form
    {
        private TextBox txtTableName;
        private TextBox txtTableAliax;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>
        /// The caller reads these after the dialog closes.
        /// </summary>
        public bool Accept = false;
        public string TableName = "";
        public string TableAliax = "";

        public CreateTable()
        {
            Text = "创建表";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(300, 120);
            Controls.Add(new Label { Text = "表名：", Location = new Point(12, 15), AutoSize = true });
            txtTableName = new TextBox { Location = new Point(80, 12), Width = 200 };
            Controls.Add(txtTableName);
            Controls.Add(new Label { Text = "别名：", Location = new Point(12, 48), AutoSize = true });
            txtTableAliax = new TextBox { Location = new Point(80, 45), Width = 200 };
            Controls.Add(txtTableAliax);
            btnOk = new Button { Text = "确定", Location = new Point(124, 82), Width = 75 };
            // Cancel closes the dialog through its DialogResult alone, so no handler runs and
            // Accept stays false.
            btnCancel = new Button { Text = "取消", Location = new Point(205, 82), Width = 75, DialogResult = DialogResult.Cancel };
            btnOk.Click += new EventHandler(btnOk_Click);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Only the name is required; input made only of whitespace counts as empty and keeps
            // the dialog open.
            if (txtTableName.Text.Trim() == "")
            {
                MessageBox.Show("表名不能为空", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Both values are stored trimmed, so an alias made only of spaces becomes an empty
            // string.
            TableName = txtTableName.Text.Trim();
            TableAliax = txtTableAliax.Text.Trim();
            Accept = true;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
