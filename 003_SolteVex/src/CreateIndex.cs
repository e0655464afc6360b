/*
 * A dialog for adding or replacing an index on a table in the database opened by DatabaseManage.
 * The constructor takes the database path from an open DatabaseManage form, builds the controls,
 * and lists the table's columns, pre-checking those of the index being edited. On OK, a single
 * script drops the old index and creates the new one. Only when that script succeeds are IndexName
 * and Accept set and the dialog closed with OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shove.Database;

namespace SolteVex
{
    /// <summary>
    /// DatabaseManage 新建或修改索引的对话框：选表中的列、填索引名；确定后在打开的站点数据库上建索引
    /// （修改时先删去原索引），Accept 为 true，IndexName 为新索引名。
    /// </summary>
    public class CreateIndex : Form
    {
        private string _tableName;
        private string _oldIndexName;
        private string _dbPath;
        private TextBox txtIndexName;
        private CheckedListBox clbColumns;
        private CheckBox chkUnique;
        private Button btnOk;
        private Button btnCancel;

        public bool Accept = false;
        public string IndexName = "";

        public CreateIndex(string tableName, string indexName)
        {
            _tableName = tableName;
            _oldIndexName = indexName ?? "";
            // When several DatabaseManage forms are open, the last one found wins; when there are
            // none, _dbPath stays null and the column list stays empty.
            foreach (Form f in Application.OpenForms)
            {
                if (f is DatabaseManage)
                {
                    _dbPath = ((DatabaseManage)f).DatabasePath;
                }
            }

            Text = _oldIndexName == "" ? "创建索引 - " + tableName : "修改索引 - " + _oldIndexName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(300, 260);
            Controls.Add(new Label { Text = "索引名：", Location = new Point(12, 15), AutoSize = true });
            // A new index gets a suggested name, such as "IX_orders" for table "orders".
            txtIndexName = new TextBox { Location = new Point(80, 12), Width = 200, Text = _oldIndexName == "" ? "IX_" + tableName : _oldIndexName };
            Controls.Add(txtIndexName);
            clbColumns = new CheckedListBox { Location = new Point(12, 42), Size = new Size(268, 150), CheckOnClick = true };
            Controls.Add(clbColumns);
            chkUnique = new CheckBox { Text = "唯一", Location = new Point(12, 200), AutoSize = true };
            Controls.Add(chkUnique);
            btnOk = new Button { Text = "确定", Location = new Point(124, 225), Width = 75 };
            btnCancel = new Button { Text = "取消", Location = new Point(205, 225), Width = 75, DialogResult = DialogResult.Cancel };
            btnOk.Click += new EventHandler(btnOk_Click);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            LoadColumns();
        }

        /// <summary>
        /// Brackets an identifier and doubles any closing bracket inside it, so "a]b" becomes
        /// "[a]]b]".
        /// </summary>
        private static string Quote(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        private void LoadColumns()
        {
            if (string.IsNullOrEmpty(_dbPath)) return;
            string conn = SQLite.BuildConnectString(_dbPath);
            List<string> used = new List<string>();
            if (_oldIndexName != "")
            {
                // The columns of the index being edited are collected so that they start checked
                // below.
                DataTable dtIndex = SQLite.Select(conn, "pragma index_info(" + Quote(_oldIndexName) + ")");
                foreach (DataRow dr in dtIndex.Rows) used.Add(dr["name"].ToString());
                object sql = SQLite.ExecuteScalar(conn, "select sql from sqlite_master where type = 'index' and name = @name", new System.Data.SQLite.SQLiteParameter("@name", _oldIndexName));
                // Uniqueness comes from the stored CREATE statement: text that begins with "create
                // unique", in any letter case, checks the box.
                chkUnique.Checked = sql != null && sql.ToString().TrimStart().StartsWith("create unique", StringComparison.OrdinalIgnoreCase);
            }
            // Every table column is listed in table order; its check state comes from the old
            // index's columns.
            DataTable dt = SQLite.Select(conn, "pragma table_info(" + Quote(_tableName) + ")");
            foreach (DataRow dr in dt.Rows)
            {
                string col = dr["name"].ToString();
                clbColumns.Items.Add(col, used.Contains(col));
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string name = txtIndexName.Text.Trim();
            if (name == "")
            {
                MessageBox.Show("索引名不能为空", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (clbColumns.CheckedItems.Count == 0)
            {
                MessageBox.Show("请选择索引的列", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            List<string> cols = new List<string>();
            // Columns go into the index in list order, which is table order, not the order in
            // which they were checked.
            foreach (object item in clbColumns.CheckedItems) cols.Add(Quote(item.ToString()));
            string sql = "begin transaction;";
            // When editing, the old index is dropped before the create, so the new index may reuse
            // the same name.
            if (_oldIndexName != "") sql += "drop index " + Quote(_oldIndexName) + ";";
            sql += "create " + (chkUnique.Checked ? "unique " : "") + "index " + Quote(name) + " on " + Quote(_tableName) + " (" + string.Join(",", cols.ToArray()) + ");commit;";
            // A negative result counts as failure: the dialog stays open and Accept stays false.
            if (SQLite.ExecuteNonQuery(SQLite.BuildConnectString(_dbPath), sql) < 0)
            {
                MessageBox.Show("索引保存失败", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            IndexName = name;
            Accept = true;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
