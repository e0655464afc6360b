/*
 * Lets the user build a data-source string of six '&'-separated fields, in this order: navigate
 * id, comma list of checked type ids, table name, comma list of output columns, comma list of
 * Boolean condition columns, and order text. The constructor parses the incoming string into
 * fields. It then fills the navigate tree, the type tree for the stored navigate, the table combo,
 * and finally the column list, condition checkboxes and order box. Choosing a navigate reloads the
 * type tree from that navigate's key table, and choosing a table reloads the column lists and
 * condition grid from its schema. OK rebuilds the string from the controls into DataSourceText,
 * keeping the same field order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Shove.DatabaseFactory;
using System.Data.Common;
using System.Collections;
using ListItem = System.Web.UI.WebControls.ListItem;

namespace SolteVex.Web.UI.WebControls
{
    public partial class DataSourceDialog : Form
    {
        /// <summary>
        /// Fields parsed from the incoming string by SplitDataSourceText; each stays empty unless
        /// the string splits into exactly six parts.
        /// </summary>
        string navigateId = "";
        string typeList = "";
        string tableName = "";
        string columns = "";
        string condition = "";
        string order = "";

        /// <summary>
        /// Holds the incoming string until OK replaces it with the rebuilt one; callers read it
        /// back through DataSourceText.
        /// </summary>
        string dataSourceText = "";
        /// <summary>
        /// 要素设定
        /// </summary>
        /// <param name="text"></param>
        public DataSourceDialog(string text)
        {
            InitializeComponent();
            // al must exist before SplitDataSourceText runs, because that method fills it with the
            // stored type ids that AddTreeNode later ticks.
            al = new ArrayList();
            dataSourceText = text;
            SplitDataSourceText(text);
            GetNavigates();
            Factory factory = new FactoryManager(PublicFunction.DataPath).factory;
            long navigateIdValue;
            // The type tree is loaded only when the stored navigate id parses as a number; the
            // navigate's type row supplies the key table name that GetTypes walks.
            if (navigateId != "" && long.TryParse(navigateId, out navigateIdValue))
            {
                DataTable navigateTable = factory.Open("T_NavigateTypes", new Shove.DatabaseFactory.Factory.FieldCollect("KeyTable"),
                   "[Id] = (select [TypeId] from T_Navigates where [Id] = " + navigateIdValue.ToString() + ")", "", 0, 1);
                if (navigateTable != null && navigateTable.Rows.Count > 0)
                {
                    GetTypes(navigateId, navigateTable.Rows[0][0].ToString());
                }
            }

            factory.Close();
            // GetTables must run before Bind. Selecting the stored table fires
            // cbTables_SelectedIndexChanged, which builds the grid and clears lbRight; Bind then
            // refills lbRight and ticks the condition cells on that grid.
            GetTables();
            Bind();
        }
        /// <summary>
        /// Example: "5&amp;7,9&amp;T_Articles&amp;Id,Title,&amp;IsTop,&amp;Id" gives navigateId 5,
        /// al {7, 9}, tableName T_Articles, columns "Id,Title,", condition "IsTop," and order "Id";
        /// any other part count leaves every field at its default.
        /// </summary>
        private void SplitDataSourceText(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {

                string[] strs = text.Split('&');
                if (strs != null && strs.Length == 6)
                {
                    navigateId = strs[0];
                    typeList = strs[1];
                    if (typeList != "")
                    {
                        string[] tms = typeList.Split(',');
                        if (tms != null && tms.Length > 0)
                        {
                            foreach (string t in tms)
                            {
                                // Empty pieces, such as the one after a trailing comma, are
                                // skipped.
                                if (!string.IsNullOrEmpty(t))
                                {
                                    al.Add(t);
                                }
                            }
                        }
                    }
                    tableName = strs[2];
                    columns = strs[3];
                    condition = strs[4];
                    order = strs[5];
                }
            }
        }

        /// <summary>
        /// 绑定栏目字段
        /// </summary>
        private void GetNavigates()
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(" SELECT a.[MasterId] AS [Id],a.[Name] AS [Name],a.[Order] AS [Order],a.[IsShow] AS IsShow,c.[KeyTable] FROM(T_NavigateExtends a");
            sbSql.Append("\tJOIN T_Navigates b");
            sbSql.Append("\tJOIN  T_NavigateTypes c)");
            sbSql.Append(" WHERE(");
            sbSql.Append("\t(b.Id = a.MasterId) AND (b.TypeID= c.Id) AND (a.DeviceType = 1) AND b.DeviceP AND a.IsShow =1");
            sbSql.Append(")");
            sbSql.Append(" ORDER BY [Order]");
            Factory factory = new FactoryManager(PublicFunction.DataPath).factory;
            DataTable dtTable = factory.ExecuteQuery(sbSql.ToString());
            // The tree gets one root node with empty Name and Tag. Each shown navigate becomes a
            // child whose Name is its id and whose Tag is its key table name, and
            // tvNavigates_AfterSelect passes both to GetTypes.
            if (dtTable != null)
            {
                tvNavigates.Nodes.Clear();
                TreeNode tn = new TreeNode();
                tn.Text = "栏目导航";
                tn.Tag = "";
                tvNavigates.Nodes.Add(tn);
                tvNavigates.Nodes[0].ExpandAll();

                foreach (DataRow dr in dtTable.Rows)
                {
                    tn = new TreeNode();
                    tn.Name = dr["Id"].ToString();
                    tn.Text = dr["Name"].ToString();
                    tn.Tag = dr["KeyTable"].ToString();
                    tvNavigates.Nodes[0].Nodes.Add(tn);
                    // Reselecting the stored navigate lets btnOk_Click write it back unchanged
                    // unless the user picks another.
                    if (navigateId != "" && dr["Id"].ToString() == navigateId)
                    {
                        tvNavigates.SelectedNode = tn;
                    }
                }

            }

            factory.Close();
        }


        /// <summary>
        /// Restores the saved output columns and condition ticks onto the controls that
        /// cbTables_SelectedIndexChanged built for the selected table.
        /// </summary>
        private void Bind()
        {
            //绑定字段及字段约束
            lbRight.Items.Clear();
            string[] clms = columns.Split(',');
            if (clms != null && clms.Length > 0)
            {
                foreach (string s in clms)
                {
                    if (s != "")
                    {
                        lbRight.Items.Add(s);
                    }
                }
            }
            string[] clos = condition.Split(',');
            if (clos != null && clos.Length > 0)
            {
                foreach (string s in clos)
                {
                    // A condition name is ticked only when it matches a grid column whose cell in
                    // the single blank row is Boolean; with no table selected the grid has no
                    // columns, so nothing is ticked.
                    if (!string.IsNullOrEmpty(s))
                    {
                        //绑定字段
                        for (int i = 0; i < dgTable.Columns.Count; i++)
                        {
                            if (s == dgTable.Columns[i].Name)
                            {
                                //绑定约束
                                Type t = dgTable.Rows[0].Cells[i].ValueType;
                                if (t.FullName == typeof(System.Boolean).FullName)
                                {
                                    dgTable.Rows[0].Cells[i].Value = true;
                                }
                            }
                        }
                    }
                }
            }
            //绑定排序约束
            tbOrderName.Text = order;

        }
        /// <summary>
        /// 绑定主要数据表
        /// </summary>
        private void GetTables()
        {
            // Lists every table flagged isDataBind = 1. The entry matching the stored table name
            // is selected, and its schema is loaded at once by calling the change handler
            // directly.
            Factory factory = new FactoryManager(PublicFunction.DataPath).factory;

            DataTable dt = factory.Open("T_Tables", new Shove.DatabaseFactory.Factory.FieldCollect("Name"), "[isDataBind] = 1", "", 0, 0);
            if (dt != null && dt.Rows.Count > 0)
            {
                ListItem li = null;
                foreach (DataRow dr in dt.Rows)
                {
                    li = new ListItem();
                    li.Text = dr["Name"].ToString();
                    li.Value = dr["Name"].ToString();
                    cbTables.Items.Add(li);
                    if (dr["Name"].ToString() == tableName)
                    {
                        cbTables.SelectedIndex = cbTables.Items.Count - 1;
                        cbTables_SelectedIndexChanged(null, null);
                    }
                }
            }
            factory.Close();
        }

        #region 绑定数据类型
        /// <summary>
        /// 绑定数据类型
        /// </summary>
        private void GetTypes(string nId, string tbName)
        {
            // Clearing first means an empty navigate id or table name leaves the type tree blank,
            // as happens when the root navigate node is chosen.
            tvTypes.Nodes.Clear();

            if (!string.IsNullOrEmpty(nId) && !string.IsNullOrEmpty(tbName))
            {
                // "-1" is the ParentId of top-level types; AddTreeNode recurses down from there.
                AddTreeNode(nId, tbName, "-1", null);
                tvTypes.ExpandAll();
            }
        }
        #endregion

        private void tvNavigates_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // For the root node, Name and Tag are empty, so GetTypes only clears the type tree.
            GetTypes(tvNavigates.SelectedNode.Name, tvNavigates.SelectedNode.Tag.ToString());
        }

        private void cbTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cbTables.Text))
            {
                Factory factory = new FactoryManager(PublicFunction.DataPath).factory;
                DataTable dt = null;
                try
                {
                    // The 1<>1 filter returns no rows, so only the column schema is fetched. A
                    // failure is shown in a message and leaves the previous grid and lists in
                    // place.
                    dt = factory.Open(cbTables.Text, new Shove.DatabaseFactory.Factory.FieldCollect("*"), "1<>1", "", 0, 0);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
                // One blank row is added so the grid has a row 0 whose Boolean cells serve as the
                // condition checkboxes read by Bind and btnOk_Click.
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
                dgTable.DataSource = dt;
                // Both lists are reset because saved columns belong to the previous table; lbLeft
                // then gets every column of the new one.
                lbLeft.Items.Clear();
                lbRight.Items.Clear();
                foreach (DataColumn dc in dt.Columns)
                {
                    lbLeft.Items.Add(dc.ColumnName);
                }
                factory.Close();
            }
        }

        /// <summary>
        /// Rebuilds the six-field string in the order SplitDataSourceText reads it, and the
        /// designer's DialogResult.OK then closes the dialog. Example: navigate 5, checked types 7
        /// and 9, table T_Articles, columns Id and Title, IsTop ticked and order Id give
        /// "5&amp;7,9&amp;T_Articles&amp;Id,Title,&amp;IsTop,&amp;Id".
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            dataSourceText = "";
            if (tvNavigates.SelectedNode != null)
            {
                dataSourceText = dataSourceText + tvNavigates.SelectedNode.Name + "&";
            }
            else
            {
                dataSourceText += "&";
            }
            string nodeList = "";
            // Type ids are collected depth-first, parent before children. The trailing comma is
            // removed afterwards, unlike the column and condition lists, which keep theirs.
            foreach (TreeNode tn in tvTypes.Nodes)
            {
                if (tn.Checked)
                    nodeList += tn.Name + ",";
                GetCheckNodes(ref nodeList, tn);
            }
            if (nodeList != "")
            {
                dataSourceText = dataSourceText + nodeList.Substring(0, nodeList.Length - 1) + "&";
            }
            else
            {
                dataSourceText = dataSourceText + "&";
            }
            dataSourceText = dataSourceText + cbTables.Text + "&";

            //获取输出字段
            if (lbRight.Items.Count > 0)
            {
                for (int i = 0; i < lbRight.Items.Count; i++)
                {
                    if (lbRight.Items[i].ToString() != "")
                    {
                        dataSourceText = dataSourceText + lbRight.Items[i].ToString() + ",";
                    }
                }
            }
            dataSourceText = dataSourceText + "&";
            //获取条件字段值
            for (int i = 0; i < dgTable.Columns.Count; i++)
            {
                Type t = dgTable.Columns[i].ValueType;
                // Only Boolean columns count as conditions, and a cell is taken when its value
                // reads TRUE in any letter case.
                if (t.FullName == typeof(System.Boolean).FullName)
                {
                    if (dgTable.Rows[0].Cells[i].Value != null && dgTable.Rows[0].Cells[i].Value.ToString().ToUpper() == "TRUE")
                        dataSourceText = dataSourceText + dgTable.Columns[i].Name + ",";
                }
            }
            dataSourceText = dataSourceText + "&";
            //获取排序字段值
            if (tbOrderName.Text != "")
            {
                dataSourceText = dataSourceText + tbOrderName.Text.Trim();
            }

        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Hides every non-Boolean column, so the grid shows only the checkboxes used as
        /// conditions.
        /// </summary>
        private void dgTable_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewColumn dc in dgTable.Columns)
            {
                if (dc.ValueType.FullName != typeof(System.Boolean).FullName)
                {
                    dc.Visible = false;
                }
            }
        }

        public string DataSourceText
        {
            get { return dataSourceText; }
            set { dataSourceText = value; }
        }



        /// <summary>
        /// Adds the selected column to the output list; a column already there is not added again.
        /// </summary>
        private void lbLeft_DoubleClick(object sender, EventArgs e)
        {
            string text = ((ListBox)sender).Text;
            if (text != "" && !lbRight.Items.Contains(text))
            {
                lbRight.Items.Add(text);
            }
        }

        private void lbRight_DoubleClick(object sender, EventArgs e)
        {
            string text = ((ListBox)sender).Text;
            if (text != "")
            {
                lbRight.Items.Remove(text);
            }
        }

        /// <summary>
        /// Type ids parsed from the incoming string; AddTreeNode ticks each node whose id appears
        /// here.
        /// </summary>
        ArrayList al;
        /// <param name="nId">栏目ID</param>
        /// <param name="tbName">栏目内容表</param>
        /// <param name="pId">栏目类别节点</param>
        /// <param name="pNode">栏目类别根节点，默认为null</param>
        private void AddTreeNode(string nId, string tbName, string pId, TreeNode pNode)
        {
            string eName = string.Empty;
            if (!string.IsNullOrEmpty(nId) && !string.IsNullOrEmpty(tbName))
            {
                Factory factory = new FactoryManager(PublicFunction.DataPath).factory;
                try
                {
                    // When tbName contains an 's' anywhere, its last character is dropped to form
                    // the extends table prefix, so T_Types joins T_TypeExtends; otherwise eName
                    // stays empty.
                    if (tbName.LastIndexOf('s') > -1)
                    {
                        eName = tbName.Substring(0, tbName.Length - 1);
                    }
                    // Loads the direct children of pId for this navigate, taking each name from
                    // the extends table rows whose DeviceType is 1.
                    string tsql = string.Format("select a.Id,b.Name ,a.ParentId,a.ParentIDList from {0}  a JOIN {1}Extends b  where  (a.Id =b.MasterId) and a.NavigateId={2} and a.ParentId ={3}  and b.DeviceType = 1", tbName, eName, nId, pId);
                    TreeNode tn = null;
                    DataTable navigateTable = factory.ExecuteQuery(tsql);
                    if (navigateTable == null) { return; }
                    foreach (DataRow dr in navigateTable.Rows)
                    {
                        tn = new TreeNode();
                        tn.Name = dr["Id"].ToString();
                        tn.Text = dr["Name"].ToString();
                        // A null pNode means top-level rows go straight onto the tree.
                        if (pNode == null)
                        {
                            tvTypes.Nodes.Add(tn);
                        }
                        else
                        {
                            pNode.Nodes.Add(tn);
                        }
                        if (al.Contains(dr["Id"].ToString()))
                        {
                            tn.Checked = true;
                        }
                        // Recursing with the row's id as the new parent builds the whole subtree.
                        // Each level opens and closes its own factory, and an exception ends that
                        // level's loading without a message.
                        AddTreeNode(nId, tbName, dr["Id"].ToString(), tn);
                    }
                }
                catch
                {
                }
                finally
                {
                    factory.Close();
                }
            }
        }
        /// <summary>
        /// GetCheckNodes and GetChildNodes both append each checked descendant's id plus a comma to
        /// Nodes in depth-first order; the caller handles the node it passes in.
        /// </summary>
        private void GetCheckNodes(ref string Nodes, TreeNode pNode)
        {
            foreach (TreeNode tn in pNode.Nodes)
            {
                if (tn.Checked)
                    Nodes += tn.Name + ",";
                GetChildNodes(ref Nodes, tn);
            }
        }
        private void GetChildNodes(ref string Nodes, TreeNode tn)
        {
            foreach (TreeNode tn1 in tn.Nodes)
            {
                if (tn1.Checked)
                    Nodes += tn1.Name + ",";
                GetChildNodes(ref Nodes, tn1);
            }

        }
    }
}
